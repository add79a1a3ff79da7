/*
 * Turns an integer interface status into display text by casting it to enumInterfaceStatus and
 * returning the matching resLocalization string.
 */
using Telvato.Extensibility.Ui.PluginInterfaces.Localizations;


namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    /// <summary>
    /// Some helpers, may be used by an hmi (HW-Test)
    /// </summary>
    public static class Globals
    {
        public static string getStatusDescription(int status)
        {
            // The cast accepts any int without checking it, so any value without a case falls to
            // default; for example, -1 (Unknown) and 7 both return InterfaceStatus_Unknown.
            switch ( (enumInterfaceStatus)status)
            {
                case enumInterfaceStatus.On:
                    return resLocalization.InterfaceStatus_On;
                case enumInterfaceStatus.Off:
                    return resLocalization.InterfaceStatus_Off;
                case enumInterfaceStatus.Disabled:
                    return resLocalization.InterfaceStatus_Disabled;
                case enumInterfaceStatus.Maintenance:
                    return resLocalization.InterfaceStatus_Maintenance;
                default:
                    return resLocalization.InterfaceStatus_Unknown;
            }
        }
    }
}
