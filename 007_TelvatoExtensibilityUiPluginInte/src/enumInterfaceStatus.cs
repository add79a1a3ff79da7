/*
 * Status codes that Globals.getStatusDescription maps to text; Unknown is handled by its default
 * case.
 */
namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    public enum enumInterfaceStatus
    {
        Unknown = -1,
        Off = 0,
        On = 1,
        Disabled = 2,
        Maintenance = 3               
    }
}
