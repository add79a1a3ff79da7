/*
 * Family argument for ICommands.GetSensor. Its members take the default values 0 and 1.
 */
namespace Telvato.Extensibility.PluginCommands
{
    public enum enumSensorPluginFamilyType
    {
        alarmPanel,
        ioDeviceInterface
    }
}
