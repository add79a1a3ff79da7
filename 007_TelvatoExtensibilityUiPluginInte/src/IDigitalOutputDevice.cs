/*
 * Supplies the digital-outputs panel and decides from an XML string whether an output toggles.
 */
namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    public interface IDigitalOutputDevice
    {
        pnlPropsPanel getPanel_DigitalOutputs();
        bool IsToggle(string xml);
    }
}
