/*
 * Handler signature taking the sender and one int value.
 */
namespace Telvato.Extensibility.DeviceCommands
{
	public delegate void AlarmSensorsNumberSelectedEventHandler(object sender, int value);
}
