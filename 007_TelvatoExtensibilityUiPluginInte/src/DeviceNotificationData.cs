/*
 * Carries one device notification: a driver number, a notification identifier and an XmlData
 * string.
 */
namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    public class DeviceNotificationData
    {
        public int DriverId { get; set; }
        public string NotificationId { get; set; }
        public string XmlData { get; set; }
    }
}
