namespace Telvato.Extensibility.PluginCommands
{
    /// <summary>
    /// One device interface of a device code, as getDeviceInterfaces returns it.
    /// </summary>
    public class DeviceInterfaceData
    {
    }
}
