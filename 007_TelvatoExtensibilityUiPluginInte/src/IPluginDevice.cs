using System.Collections.Generic;

namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    /// <summary>
    /// This is a minimal interface to read/set the states of one of our drivers.
    /// We will force every .dll to implement this interface...
    /// </summary>
    public interface IPluginDevice
    {
        /// <summary>
        /// DeviceCode identifies the driver model, matching an enumPluginIds value.
        /// </summary>
        int DeviceCode { get; }

        /// <summary>
        /// Keys say what the device supports; the value type depends on each capability.
        /// </summary>
        Dictionary<enumPluginCapabilities, object> Capabilities { get; }

        pnlPropsPanel getPanel_ZoneDetails();

        pnlPropsPanel getPanel_SystemManager();

        List<string> GetPaths();

        /// <summary>
        /// Status assigned to a sensor before the device reports one.
        /// </summary>
        int DefaultSensorStatus { get; }

    }
}
