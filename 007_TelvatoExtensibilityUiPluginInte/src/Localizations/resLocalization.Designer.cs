using System.Resources;

namespace Telvato.Extensibility.Ui.PluginInterfaces.Localizations
{
    /// <summary>
    /// Strongly typed access to the texts in resLocalization.resx.
    /// </summary>
    internal class resLocalization
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Telvato.Extensibility.Ui.PluginInterfaces.Localizations.resLocalization", typeof(resLocalization).Assembly);
                return resourceMan;
            }
        }

        internal static string InterfaceStatus_On
        {
            get { return ResourceManager.GetString("InterfaceStatus_On"); }
        }

        internal static string InterfaceStatus_Off
        {
            get { return ResourceManager.GetString("InterfaceStatus_Off"); }
        }

        internal static string InterfaceStatus_Disabled
        {
            get { return ResourceManager.GetString("InterfaceStatus_Disabled"); }
        }

        internal static string InterfaceStatus_Maintenance
        {
            get { return ResourceManager.GetString("InterfaceStatus_Maintenance"); }
        }

        internal static string InterfaceStatus_Unknown
        {
            get { return ResourceManager.GetString("InterfaceStatus_Unknown"); }
        }
    }
}
