// Stand-in for a device plug-in written by others (a digital-output module driver), in the same
// sample assembly as the panel. It drives no hardware.
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Xml.Linq;
using Telvato.Extensibility.PluginMessages;
using Telvato.Extensibility.Ui;
using Telvato.Extensibility.Ui.PluginInterfaces;

namespace PluginSamplePanel
{
    /// <summary>
    /// A module of digital outputs; it has no message table.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class SampleIoModule : IPlugin, IPluginDevice, IDigitalOutputDevice
    {
        public string Name => "PluginSampleIoModule";

        public string VisibleName => "Sample I/O module";

        public int DeviceCode => 998;

        /// <summary>
        /// Known once the driver is started by Init; empty before Init and after Dispose.
        /// </summary>
        public Dictionary<enumPluginCapabilities, object> Capabilities { get; } = new Dictionary<enumPluginCapabilities, object>();

        public int DefaultSensorStatus => 0;

        public void Init()
        {
            Capabilities[enumPluginCapabilities.CanHaveDigitalOutputs] = true;
        }

        public void Dispose()
        {
            Capabilities.Clear();
        }

        public List<string> GetPaths()
        {
            return new List<string> { Path.GetDirectoryName(GetType().Assembly.Location) };
        }

        /// <summary>
        /// An output toggles when its xml says Mode="Toggle".
        /// </summary>
        public bool IsToggle(string xml)
        {
            return (string)XElement.Parse(xml).Attribute("Mode") == "Toggle";
        }

        public pnlPropsPanel getPanel_ZoneDetails() => new pnlPropsPanel(this);

        public pnlPropsPanel getPanel_SystemManager() => new pnlPropsPanel(this);

        public pnlPropsPanel getPanel_DigitalOutputs() => new pnlPropsPanel(this);

        public string getResource(int key, Parameters parameters) => "";

        public string getResource(string key, Parameters parameters) => "";
    }
}
