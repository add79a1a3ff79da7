/*
 * Event signature that passes the receiving INotificationReceiver together with its
 * DeviceNotificationData.
 */
namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    public delegate void DeviceNotificationEventHandler(INotificationReceiver sender, DeviceNotificationData data);
}
