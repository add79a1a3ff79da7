/*
 * Accepts a DeviceNotificationData; DeviceNotificationEventHandler names an implementer as its
 * sender.
 */
namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    public interface INotificationReceiver
    {
        void SetDeviceNotificationData(DeviceNotificationData data);
    }
}
