/*
 * Supplies the sensor-properties panel and the zone options gathered in AlarmZoneCaps.
 */
namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    public interface IAlarmDevice
    {
        pnlPropsPanel getPanel_SensorProperties();
        AlarmZoneCaps GetAlarmZoneCaps();
    }
}
