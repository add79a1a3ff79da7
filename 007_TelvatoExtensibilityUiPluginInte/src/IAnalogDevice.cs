/*
 * Supplies a single pnlPropsPanel that holds the analog device's property settings.
 */
namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    public interface IAnalogDevice
    {
        pnlPropsPanel getPanel_AnalogDeviceProperties();

    }
}
