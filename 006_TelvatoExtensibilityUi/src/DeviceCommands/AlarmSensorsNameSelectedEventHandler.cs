/*
 * Handler signature taking the sender and one string value.
 */
namespace Telvato.Extensibility.DeviceCommands
{
	public delegate void AlarmSensorsNameSelectedEventHandler(object sender, string value);
}
