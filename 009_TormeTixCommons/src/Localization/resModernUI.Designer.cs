using System.Drawing;
using System.Resources;

namespace TormeTix.Commons.Localization
{
    /// <summary>
    /// Strongly typed access to the images in resModernUI.resx.
    /// </summary>
    internal class resModernUI
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("TormeTix.Commons.Localization.resModernUI", typeof(resModernUI).Assembly);
                return resourceMan;
            }
        }

        internal static Bitmap AlarmType_PowerSupplyFailure
        {
            get { return (Bitmap)ResourceManager.GetObject("AlarmType_PowerSupplyFailure"); }
        }

        internal static Bitmap AlarmType_PowerSupplyFailureDark
        {
            get { return (Bitmap)ResourceManager.GetObject("AlarmType_PowerSupplyFailureDark"); }
        }

        internal static Bitmap Log_AlarmBell16r
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_AlarmBell16r"); }
        }

        internal static Bitmap Log_AlarmDark
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_AlarmDark"); }
        }

        internal static Bitmap Log_Camera
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_Camera"); }
        }

        internal static Bitmap Log_CameraDark
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_CameraDark"); }
        }

        internal static Bitmap Log_Event
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_Event"); }
        }

        internal static Bitmap Log_EventDark
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_EventDark"); }
        }

        internal static Bitmap Log_Failure
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_Failure"); }
        }

        internal static Bitmap Log_FailureDark
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_FailureDark"); }
        }

        internal static Bitmap Log_Hdd
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_Hdd"); }
        }

        internal static Bitmap Log_HddDark
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_HddDark"); }
        }

        internal static Bitmap Log_Silent
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_Silent"); }
        }

        internal static Bitmap Log_SilentDark
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_SilentDark"); }
        }

        internal static Bitmap Log_Tamper
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_Tamper"); }
        }

        internal static Bitmap Log_TamperDark
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_TamperDark"); }
        }

        internal static Bitmap Log_WarningDark
        {
            get { return (Bitmap)ResourceManager.GetObject("Log_WarningDark"); }
        }

        internal static Bitmap WarningMessage16
        {
            get { return (Bitmap)ResourceManager.GetObject("WarningMessage16"); }
        }

        internal static Bitmap ZoneOff
        {
            get { return (Bitmap)ResourceManager.GetObject("ZoneOff"); }
        }

        internal static Bitmap ZoneOff_Dark
        {
            get { return (Bitmap)ResourceManager.GetObject("ZoneOff_Dark"); }
        }

        internal static Bitmap ZoneOn
        {
            get { return (Bitmap)ResourceManager.GetObject("ZoneOn"); }
        }

        internal static Bitmap ZoneOn_Dark
        {
            get { return (Bitmap)ResourceManager.GetObject("ZoneOn_Dark"); }
        }
    }
}
