/*
 * Name and XML configuration pair, used as dictionary values by the ICommands Get…List methods.
 */
namespace Telvato.Extensibility.PluginCommands
{
    public class AlarmPanelDeviceConfig
    {
        public string Name { get; set; }
        public string XmlConfig { get; set; }
    }
}
