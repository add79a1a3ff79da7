using System.Resources;

namespace TormeTix.Commons.Localization
{
    /// <summary>
    /// Strongly typed access to the texts in resCommon.resx.
    /// </summary>
    internal class resCommon
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("TormeTix.Commons.Localization.resCommon", typeof(resCommon).Assembly);
                return resourceMan;
            }
        }

        internal static string ALARMEVENTCODE_0
        {
            get { return ResourceManager.GetString("ALARMEVENTCODE_0"); }
        }

        internal static string ALARMEVENTCODE_1
        {
            get { return ResourceManager.GetString("ALARMEVENTCODE_1"); }
        }

        internal static string ALARMEVENTCODE_2
        {
            get { return ResourceManager.GetString("ALARMEVENTCODE_2"); }
        }

        internal static string ALARMTYPE_NORMAL
        {
            get { return ResourceManager.GetString("ALARMTYPE_NORMAL"); }
        }

        internal static string ALARMTYPE_SILENT
        {
            get { return ResourceManager.GetString("ALARMTYPE_SILENT"); }
        }

        internal static string ALARMTYPE_TECHNO
        {
            get { return ResourceManager.GetString("ALARMTYPE_TECHNO"); }
        }

        internal static string ALARMTYPE_ALARMNETINTERFACEFAILURE
        {
            get { return ResourceManager.GetString("ALARMTYPE_ALARMNETINTERFACEFAILURE"); }
        }

        internal static string ALARMTYPE_ALARMSENSORINTERFACEFAILURE
        {
            get { return ResourceManager.GetString("ALARMTYPE_ALARMSENSORINTERFACEFAILURE"); }
        }

        internal static string ALARMTYPE_SERVICENOTAVAILABLE
        {
            get { return ResourceManager.GetString("ALARMTYPE_SERVICENOTAVAILABLE"); }
        }

        internal static string ALARMTYPE_NOCAMERALINK
        {
            get { return ResourceManager.GetString("ALARMTYPE_NOCAMERALINK"); }
        }

        internal static string ALARMTYPE_DISKFULL
        {
            get { return ResourceManager.GetString("ALARMTYPE_DISKFULL"); }
        }

        internal static string ALARMTYPE_NOTCONFIG
        {
            get { return ResourceManager.GetString("ALARMTYPE_NOTCONFIG"); }
        }

        internal static string ALARMTYPE_EVENT
        {
            get { return ResourceManager.GetString("ALARMTYPE_EVENT"); }
        }

        internal static string ALARMTYPE_CAMERATAMPER
        {
            get { return ResourceManager.GetString("ALARMTYPE_CAMERATAMPER"); }
        }

        internal static string ALARMTYPE_CAMERAFAILURE
        {
            get { return ResourceManager.GetString("ALARMTYPE_CAMERAFAILURE"); }
        }

        internal static string ALARMTYPE_POWERSUPPLYFAILURE
        {
            get { return ResourceManager.GetString("ALARMTYPE_POWERSUPPLYFAILURE"); }
        }

        internal static string ALARMTYPE_DEVICEMISSING
        {
            get { return ResourceManager.GetString("ALARMTYPE_DEVICEMISSING"); }
        }

        internal static string ALARMTYPE_ACCESSGRANTEDEVENT
        {
            get { return ResourceManager.GetString("ALARMTYPE_ACCESSGRANTEDEVENT"); }
        }

        internal static string ALARMTYPE_ACCESSDENIEDEVENT
        {
            get { return ResourceManager.GetString("ALARMTYPE_ACCESSDENIEDEVENT"); }
        }

        internal static string ALARMTYPE_ACCESSDENIEDALARM
        {
            get { return ResourceManager.GetString("ALARMTYPE_ACCESSDENIEDALARM"); }
        }

        internal static string ALARMTYPE_AREAARMED
        {
            get { return ResourceManager.GetString("ALARMTYPE_AREAARMED"); }
        }

        internal static string ALARMTYPE_AREADISARMED
        {
            get { return ResourceManager.GetString("ALARMTYPE_AREADISARMED"); }
        }

        internal static string ALARMTYPE_GENERICEVENT
        {
            get { return ResourceManager.GetString("ALARMTYPE_GENERICEVENT"); }
        }

        internal static string Area_SetMode_0
        {
            get { return ResourceManager.GetString("Area_SetMode_0"); }
        }

        internal static string Area_SetMode_1
        {
            get { return ResourceManager.GetString("Area_SetMode_1"); }
        }

        internal static string Area_SetMode_2
        {
            get { return ResourceManager.GetString("Area_SetMode_2"); }
        }

        internal static string ACTION_EnableSensor
        {
            get { return ResourceManager.GetString("ACTION_EnableSensor"); }
        }

        internal static string ACTION_DisableSensor
        {
            get { return ResourceManager.GetString("ACTION_DisableSensor"); }
        }
    }
}
