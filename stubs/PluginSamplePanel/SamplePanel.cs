// Stand-in for a device plug-in written by others (an alarm-panel driver): a sample that the host
// loads with MEF. It talks to no panel; its answers come from its own tables and from its inputs.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Xml.Linq;
using Telvato.Extensibility.PluginCommands;
using Telvato.Extensibility.PluginMessages;
using Telvato.Extensibility.Ui;
using Telvato.Extensibility.Ui.PluginInterfaces;

namespace PluginSamplePanel
{
    /// <summary>
    /// An alarm panel with two partial modes, one custom (night) mode and a small table of panel
    /// messages.
    /// </summary>
    [Export(typeof(IPlugin))]
    [Export(typeof(IExtensibility))]
    [Export(typeof(IPluginMsgManager))]
    public class SamplePanel : IPlugin, IPluginDevice, IAlarmDevice, IExtensibility, IPluginMsgManager
    {
        static readonly ResourceManager Messages = new ResourceManager("PluginSamplePanel.Messages", typeof(SamplePanel).Assembly);

        /// <summary>
        /// Custom modes need the "CustomModes" policy, which a superuser always holds.
        /// </summary>
        bool _customModesAllowed = true;

        public string Name => "PluginSamplePanel";

        public string VisibleName => "Sample alarm panel";

        public int DeviceCode => 999;

        public Guid UUID => new Guid("5d0b7c3e-2f4a-4e8b-9a61-0c7d2b9e4f10");

        public ICommands Command { get; set; }

        /// <summary>
        /// Known once the driver is started by Init; empty before Init and after Dispose.
        /// </summary>
        public Dictionary<enumPluginCapabilities, object> Capabilities { get; } = new Dictionary<enumPluginCapabilities, object>();

        public int DefaultSensorStatus => 0;

        public void Init()
        {
            Capabilities[enumPluginCapabilities.CanHaveSensors] = true;
            Capabilities[enumPluginCapabilities.CanHaveZones] = true;
        }

        public void Dispose()
        {
            Capabilities.Clear();
        }

        /// <summary>
        /// The folder of its native libraries, beside the plug-in.
        /// </summary>
        public List<string> GetPaths()
        {
            return new List<string> { Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "native") };
        }

        public AlarmZoneCaps GetAlarmZoneCaps()
        {
            var caps = new AlarmZoneCaps();
            caps.ZoneModesPartial.Add(3, "Partial A");
            caps.ZoneModesPartial.Add(4, "Partial B");
            caps.PartialZoneReadySupportedInfo.Add(3, true);
            caps.PartialZoneReadySupportedInfo.Add(4, false);
            caps.ZoneReadySupported = true;
            if (_customModesAllowed)
                caps.ZoneModesCustom.Add(7, "Night");
            return caps;
        }

        public void SetSuperuser()
        {
            _customModesAllowed = true;
        }

        /// <summary>
        /// xmlPolicy is this plug-in's own Plugin node, e.g. &lt;Plugin UUID="..." CustomModes="true" /&gt;.
        /// </summary>
        public void SetPolicyValues(string xmlPolicy)
        {
            _customModesAllowed = (bool?)XElement.Parse(xmlPolicy).Attribute("CustomModes") ?? false;
        }

        public pnlPropsPanel getPanel_ZoneDetails() => new pnlPropsPanel(this);

        public pnlPropsPanel getPanel_SystemManager() => new pnlPropsPanel(this);

        public pnlPropsPanel getPanel_SensorProperties() => new pnlPropsPanel(this);

        public string getResource(int key, Parameters parameters) => getResource(key.ToString(CultureInfo.InvariantCulture), parameters?.SpecificCulture, parameters);

        public string getResource(string key, Parameters parameters) => getResource(key, parameters?.SpecificCulture, parameters);

        public string getResource(int key, CultureInfo cultureInfo, Parameters parameters) => getResource(key.ToString(CultureInfo.InvariantCulture), cultureInfo, parameters);

        /// <summary>
        /// An unknown key gives an empty text.
        /// </summary>
        public string getResource(string key, CultureInfo cultureInfo, Parameters parameters)
        {
            return Messages.GetString(key, cultureInfo) ?? "";
        }

        public ResourceSet getResourceSet(CultureInfo cultureInfo, bool createIfNotExists, bool tryParents)
        {
            return Messages.GetResourceSet(cultureInfo, createIfNotExists, tryParents);
        }
    }
}
