/*
 * Loads plugin assemblies through MEF and answers lookups, localized text and icons over them.
 * mefManager.LoadPlugins builds a catalog from the configured folders and composes a fresh
 * mefResults. It then replaces any null import with an empty list, copies the collections into
 * static properties and sets the PluginModules flags from which device interfaces are present.
 * When asked, it also extends PATH and calls Init on every plugin. Lookups, policy setup, command
 * execution, area-action building and DisposePlugins all read the static MefResults, so
 * LoadPlugins has to run before them, while ManufacturerFeaturesManager composes itself separately
 * from ScMf*.dll files and EnumFunctions turns alarm enums into resource strings and bitmaps.
 */
using Telvato.CommonControls.ModelForms;
using Telvato.Extensibility.PluginMessages;
using Telvato.Extensibility.Ui;
using Telvato.Extensibility.Ui.PluginInterfaces;
using ScCustomCommands;
using ScManufacturerFeatures_Generic;
using TormeTix.Commons.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
 

namespace TormeTix.Commons.Classes
{
    /// <summary>
    /// Extension and helper methods that map alarm enums to localized resCommon strings and
    /// resModernUI bitmaps; each method is a plain switch with no shared state.
    /// </summary>
    public static class EnumFunctions
    {
        /// <summary>
        /// Obtiene el texto de los códigos de evento de los Log
        /// </summary>
        /// <param name="eventCode"></param>
        /// <returns></returns>
        public static string getAlarmEventCodeResource(this enumAlarmEventCode eventCode)
        {

            // Any code other than the three listed yields an empty string rather than a resource,
            // so callers get blank text for unknown values.
            switch (eventCode)
            {
                case enumAlarmEventCode.Alarm:
                    return resCommon.ALARMEVENTCODE_0;
                case enumAlarmEventCode.AlarmClosed:
                    return resCommon.ALARMEVENTCODE_1;
                case enumAlarmEventCode.Event:
                    return resCommon.ALARMEVENTCODE_2;
                default:
                    return "";
            }
        }
        /// <summary>
        /// Maps an alarm type to its localized label. Several resource keys do not share the enum
        /// member's wording, e.g. Tamper returns ALARMTYPE_TECHNO and RecorderFailure returns
        /// ALARMTYPE_DISKFULL, so the pairing lives only in this switch.
        /// </summary>
        public static string getAlarmTypeResource(this enumAlarmType alarmType)
        {

            switch (alarmType)
            {
                case enumAlarmType.Normal:
                    return resCommon.ALARMTYPE_NORMAL;
                case enumAlarmType.Silent:
                    return resCommon.ALARMTYPE_SILENT;
                case enumAlarmType.Tamper:
                    return resCommon.ALARMTYPE_TECHNO;
                case enumAlarmType.NetworkFailure:
                    return resCommon.ALARMTYPE_ALARMNETINTERFACEFAILURE;
                case enumAlarmType.SystemDeviceFailure:
                    return resCommon.ALARMTYPE_ALARMSENSORINTERFACEFAILURE;
                case enumAlarmType.HardwareFailure:
                    return resCommon.ALARMTYPE_SERVICENOTAVAILABLE;
                case enumAlarmType.NoCameraLink:
                    return resCommon.ALARMTYPE_NOCAMERALINK;
                case enumAlarmType.RecorderFailure:
                    return resCommon.ALARMTYPE_DISKFULL;
                case enumAlarmType.NotConfig:
                    return resCommon.ALARMTYPE_NOTCONFIG;
                case enumAlarmType.Event:
                    return resCommon.ALARMTYPE_EVENT;
                case enumAlarmType.CameraTamper:
                    return resCommon.ALARMTYPE_CAMERATAMPER;
                case enumAlarmType.AlarmCameraFailure:
                    return resCommon.ALARMTYPE_CAMERAFAILURE;
                case enumAlarmType.PowerSupplyFailure:
                    return resCommon.ALARMTYPE_POWERSUPPLYFAILURE;
                case enumAlarmType.DeviceMissing:
                    return resCommon.ALARMTYPE_DEVICEMISSING;
                case enumAlarmType.AccessGrantedEvent:
                    return resCommon.ALARMTYPE_ACCESSGRANTEDEVENT;
                case enumAlarmType.AccessDeniedEvent:
                    return resCommon.ALARMTYPE_ACCESSDENIEDEVENT;
                case enumAlarmType.AccessDeniedAlarm:
                    return resCommon.ALARMTYPE_ACCESSDENIEDALARM;
                case enumAlarmType.AlarmEventArmedArea:
                    return resCommon.ALARMTYPE_AREAARMED;
                case enumAlarmType.AlarmEventDisarmedArea:
                    return resCommon.ALARMTYPE_AREADISARMED;
                // Undefined and any value not listed above fall to the generic event label.
                case enumAlarmType.Undefined:
                default:
                    return resCommon.ALARMTYPE_GENERICEVENT;
            }

        }

        /// <summary>
        /// Provisiona de un icono para cada tipo de evento en log
        /// </summary>
        /// <param name="alarmType"></param>
        /// <returns></returns>
        public static Bitmap getAlarmTypeImage_Light(enumAlarmType alarmType)
        {
            // Light theme icon. NetworkFailure, SystemDeviceFailure, HardwareFailure and
            // DeviceMissing share the warning icon. The access granted and denied types have no
            // case here, so they fall to the default event icon.
            switch (alarmType)
            {
                case enumAlarmType.Normal:
                    return resModernUI.Log_AlarmBell16r;
                case enumAlarmType.Silent:
                    return resModernUI.Log_Silent;
                case enumAlarmType.Tamper:
                    return resModernUI.Log_Tamper;
                case enumAlarmType.NetworkFailure:
                    return resModernUI.WarningMessage16;
                case enumAlarmType.SystemDeviceFailure:
                    return resModernUI.WarningMessage16;
                case enumAlarmType.HardwareFailure:
                    return resModernUI.WarningMessage16;
                case enumAlarmType.NoCameraLink:
                    return resModernUI.Log_Camera;
                case enumAlarmType.RecorderFailure:
                    return resModernUI.Log_Hdd;
                case enumAlarmType.NotConfig:
                    return resModernUI.Log_Event;
                case enumAlarmType.Event:
                    return resModernUI.Log_Event;
                case enumAlarmType.CameraTamper:
                    return resModernUI.Log_Tamper;
                case enumAlarmType.AlarmCameraFailure:
                    return resModernUI.Log_Failure;
                case enumAlarmType.PowerSupplyFailure:
                    return resModernUI.AlarmType_PowerSupplyFailure;
                case enumAlarmType.DeviceMissing:
                    return resModernUI.WarningMessage16;
                case enumAlarmType.AlarmEventArmedArea:
                    return resModernUI.ZoneOn;
                case enumAlarmType.AlarmEventDisarmedArea:
                    return resModernUI.ZoneOff;
                case enumAlarmType.Undefined:
                default:
                    return resModernUI.Log_Event;
            }
        }
        /// <summary>
        /// Dark theme counterpart of getAlarmTypeImage_Light with the same keys; here
        /// HardwareFailure gets the warning icon while the other failure types get the failure
        /// icon. Both methods need a new case when an alarm type gains its own icon.
        /// </summary>
        public static Bitmap getAlarmTypeImage_Dark(enumAlarmType alarmType)
        {

            switch (alarmType)
            {
                case enumAlarmType.Normal:
                    return resModernUI.Log_AlarmDark;
                case enumAlarmType.Silent:
                    return resModernUI.Log_SilentDark;
                case enumAlarmType.Tamper:
                    return resModernUI.Log_TamperDark;
                case enumAlarmType.NetworkFailure:
                    return resModernUI.Log_FailureDark;
                case enumAlarmType.SystemDeviceFailure:
                    return resModernUI.Log_FailureDark;
                case enumAlarmType.HardwareFailure:
                    return resModernUI.Log_WarningDark;
                case enumAlarmType.NoCameraLink:
                    return resModernUI.Log_CameraDark;
                case enumAlarmType.RecorderFailure:
                    return resModernUI.Log_HddDark;
                case enumAlarmType.NotConfig:
                    return resModernUI.Log_EventDark;
                case enumAlarmType.Event:
                    return resModernUI.Log_EventDark;
                case enumAlarmType.CameraTamper:
                    return resModernUI.Log_TamperDark;
                case enumAlarmType.AlarmCameraFailure:
                    return resModernUI.Log_FailureDark;
                case enumAlarmType.PowerSupplyFailure:
                    return resModernUI.AlarmType_PowerSupplyFailureDark;
                case enumAlarmType.DeviceMissing:
                    return resModernUI.Log_FailureDark;
                case enumAlarmType.AlarmEventArmedArea:
                    return resModernUI.ZoneOn_Dark;
                case enumAlarmType.AlarmEventDisarmedArea:
                    return resModernUI.ZoneOff_Dark;
                case enumAlarmType.Undefined:
                default:
                    return resModernUI.Log_EventDark;
            }
        }
    }

    /// <summary>
    /// Manager para cargar los plugins de fabricante del sistema. Este módulo busca en el path de ejecución
    /// las librerias que empiezan por ScMf.
    /// </summary>
    public class ManufacturerFeaturesManager
    {
        /// <summary>
        /// Filled by ComposeParts in LoadManufacturerFeatures with every export of
        /// IScManufacturerFeatures found in the catalogs; it stays null until that call runs.
        /// </summary>
        [ImportMany(typeof(ScManufacturerFeatures_Generic.IScManufacturerFeatures))]
        IEnumerable<ScManufacturerFeatures_Generic.IScManufacturerFeatures> _mf;

        /// <summary>
        /// Devuelve la primera librería de fabricante encontrada
        /// </summary>
        public ScManufacturerFeatures_Generic.IScManufacturerFeatures Mf => _mf != null ? _mf.FirstOrDefault() : null;

        /// <summary>
        /// Carga las librerias de fabricante 
        /// </summary>
        public void LoadManufacturerFeatures()
        {
            // The catalog combines ScMf*.dll from the startup folder and, only when it exists,
            // from its Plugins subfolder. DirectoryCatalog matches the pattern within that single
            // folder, not its subfolders.
            var catalog = new AggregateCatalog();
            catalog.Catalogs.Add(new AggregateCatalog());
            catalog.Catalogs.Add(new DirectoryCatalog(Application.StartupPath, "ScMf*.dll"));

            var pluginDir = Path.Combine(Application.StartupPath, "Plugins");
            if (Directory.Exists(pluginDir)) catalog.Catalogs.Add(new DirectoryCatalog(pluginDir, "ScMf*.dll"));
            var container = new CompositionContainer(catalog);
            try
            {
                // A composition error is written to debug output; _mf then stays null and Mf
                // returns null.
                container.ComposeParts(this);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
    }

    /// <summary>
    /// Estructura principal donde se almacenan los plugins cargados
    /// </summary>
    public class mefResults
    {
        /// <summary>
        /// Each import list here is set by mefManager.LoadPlugins through ComposeParts. A member
        /// stays null if composition fails, and LoadPlugins then swaps each null for an empty list.
        /// </summary>
        [ImportMany(typeof(ScCustomCommands.IScCustomCommand))]
        public IEnumerable<ScCustomCommands.IScCustomCommand> Commands;

        [ImportMany(typeof(Telvato.Extensibility.PluginMessages.IPluginMsgManager))]
        public IEnumerable<Telvato.Extensibility.PluginMessages.IPluginMsgManager> MessageItems;

        [ImportMany(typeof(Telvato.Extensibility.Ui.IPlugin))]
        public IEnumerable<Telvato.Extensibility.Ui.IPlugin> Plugins;

        [ImportMany(typeof(Telvato.Extensibility.Ui.IExtensibility))]
        public IEnumerable<Telvato.Extensibility.Ui.IExtensibility> PluginExtensions;
    }

    /// <summary>
    /// Indica que módulos tiene activados en el sistema.
    /// </summary>
    public class PluginModules
    {
        /// <summary>
        /// All four flags start false; LoadPlugins overwrites each one from the plugins it loaded.
        /// </summary>
        public PluginModules()
        {
            this.Video = false;
            this.Analog = false;
            this.DigitalIO = false;
            this.Alarm = false;
        }

        public bool Video { get; set; }
        public bool Analog { get; set; }

        public bool DigitalIO { get; set; }
        public bool Alarm { get; set; }
    }

    /// <summary>
    /// Gestiona la carga de plugins. Busca en las carpetas de plugins configuradas
    /// así como en las carpetas configuradas para los comandos personalizados.
    /// </summary>
    public class mefManager
    {
        /// <summary>
        /// Holds the container built by the latest LoadPlugins call; each call replaces it with a
        /// new one.
        /// </summary>
        private static CompositionContainer container;

        #region metodos

        /// <summary>
        /// Este metodo toma el mensaje de un mensaje de sistema en función del código de tabla
        /// </summary>
        /// <param name="AlarmSubtypeCode"></param>
        /// <returns></returns>
        public static string getSpecificMessage(string AlarmSubtypeCode)
        {
            int DeviceId;
            // The code is split at its first dash into a device code and a resource key. E.g.
            // "12-340" asks the device plugin with DeviceCode 12 for numeric resource 340,
            // "12-DOOR" asks for the string key "DOOR", and "12-3-4" passes "3-4" as a string key.
            // With no dash, or a dash at index 0, the method returns "Err".
            int dashIndex = AlarmSubtypeCode.IndexOf('-');
            if (dashIndex > 0)
            {
                string[] stringData = new String[2];
                stringData[0] = AlarmSubtypeCode.Substring(0, dashIndex);
                stringData[1] = AlarmSubtypeCode.Substring(dashIndex + 1);
                // A failed parse leaves DeviceId at 0, so "abc-5" searches for a plugin whose
                // DeviceCode is 0.
                int.TryParse(stringData[0], out DeviceId);

                bool isNumericResource = int.TryParse(stringData[1], out int resourceId);
                // Needs MefResults filled by LoadPlugins; only plugins that also implement
                // IPluginDevice can answer.
                var ioDevice = MefResults.Plugins.OfType<Telvato.Extensibility.Ui.PluginInterfaces.IPluginDevice>()
                    .Where(o => o.DeviceCode == DeviceId).FirstOrDefault();

                if (ioDevice != null)
                {
                    string message;
                    if (isNumericResource)
                        message = (ioDevice as Telvato.Extensibility.Ui.IPlugin).getResource(resourceId, null);
                    else
                        message = (ioDevice as Telvato.Extensibility.Ui.IPlugin).getResource(stringData[1], null);

                    return message;
                }
                // An empty string means the text had a valid shape but no device plugin has that
                // code.
                return "";
            }
            return "Err";
        }

        /// <summary>
        /// Returns plugins ordered by VisibleName. The query is deferred, so each enumeration reads
        /// MefResults.Plugins again; before MefResults exists an empty list is returned.
        /// </summary>
        public static IEnumerable<IPlugin> GetAllPlugins()
        {
            if (MefResults != null)
                if (MefResults.Plugins != null)
                    return (from o in MefResults.Plugins orderby o.VisibleName select o);
            return new List<IPlugin>();
        }


        /// <summary>
        /// Searches loaded plugins that implement IExtensibility, through getExtensionsList, for
        /// the given UUID, and returns null if none matches. This differs from getPlugin(Guid),
        /// which searches the separately imported PluginExtensions collection.
        /// </summary>
        public static IExtensibility getExtension(Guid UUID)
        {
            return (from o in getExtensionsList() where o.UUID == UUID select o).FirstOrDefault();
        }

        /// <summary>
        /// LoadPlugins scans each folder listed here for Plugin*.dll and ScCustomCommands_*.dll,
        /// and its direct subfolders for Plugin*.dll; folders that do not exist are skipped. The
        /// list must be filled before LoadPlugins runs.
        /// </summary>
        public static List<string> PluginsFoldersBase { get; set; } = new List<string>();
        /// <summary>
        /// These folders are scanned only for ScCustomCommands_*.dll and are not checked for
        /// existence first. A failure to build a catalog is written to debug output and that folder
        /// is skipped.
        /// </summary>
        public static List<string> PluginsCustomCommandsFoldersBase { get; set; } = new List<string>();

        /// <summary>
        /// Replaced with a new instance at the start of every LoadPlugins call; it is null before
        /// the first call.
        /// </summary>
        public static mefResults MefResults { get; private set; }


        /// <summary>
        /// Steps run in a fixed order: build catalogs, compose, fill nulls with empty lists,
        /// publish the static collections, set the Modules flags, log, then, with init true, extend
        /// PATH and call Init. With init false, plugins are composed and published but neither PATH
        /// nor Init is touched.
        /// </summary>
        public static void LoadPlugins(bool init = true)
        {
            MefResults = new mefResults();

            var catalog = new AggregateCatalog();
            catalog.Catalogs.Clear();

            catalog.Catalogs.Add(new AggregateCatalog());
            string assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            List<string> subFolders = new List<string>();

            foreach (string basePluginsFolders in PluginsFoldersBase)
            {
                if (Directory.Exists(basePluginsFolders))
                {
                    // Only the immediate subfolders are listed, so a Plugin*.dll two levels down
                    // is not found. A catalog failure for this base folder is caught, so the
                    // remaining folders still load.
                    subFolders = Directory.GetDirectories(basePluginsFolders).ToList();
                    try
                    {
                        catalog.Catalogs.Add(new DirectoryCatalog(basePluginsFolders, "Plugin*.dll"));
                        catalog.Catalogs.Add(new DirectoryCatalog(basePluginsFolders, "ScCustomCommands_*.dll"));
                        foreach (string subFolder in subFolders)
                        {
                            catalog.Catalogs.Add(new DirectoryCatalog(subFolder, "Plugin*.dll"));
                        }
                    }
                    catch (Exception ex) { Debug.WriteLine(ex.Message); }
                }
            }
            foreach (string basePluginsCustomCommandsFolders in PluginsCustomCommandsFoldersBase)
            {
                try { catalog.Catalogs.Add(new DirectoryCatalog(basePluginsCustomCommandsFolders, "ScCustomCommands_*.dll")); }
                catch (Exception ex) { Debug.WriteLine(ex.Message); }
            }

            try
            {
                // If composition throws, imports not yet set stay null; a
                // ReflectionTypeLoadException has each of its loader failures written to debug
                // output.
                container = new CompositionContainer(catalog);
                container.ComposeParts(MefResults);
                PluginMessages = MefResults.MessageItems;
            }
            catch (ReflectionTypeLoadException ex)
            {
                foreach (var exInner in ex.LoaderExceptions)
                {
                    Debug.WriteLine("Error loading plugins {0}", exInner);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(string.Format("Error loading plugins {0}", ex.Message));
            }


            // Replacing nulls with empty lists lets every lookup below, and in the other methods,
            // enumerate without a null check after a failed composition.
            if (MefResults.Commands == null) MefResults.Commands = new List<ScCustomCommands.IScCustomCommand>();
            if (MefResults.Plugins == null) MefResults.Plugins = new List<Telvato.Extensibility.Ui.IPlugin>();
            if (MefResults.MessageItems == null) MefResults.MessageItems = new List<Telvato.Extensibility.PluginMessages.IPluginMsgManager>();
            if (MefResults.PluginExtensions == null) MefResults.PluginExtensions = new List<Telvato.Extensibility.Ui.IExtensibility>();
            PluginMessages = MefResults.MessageItems;
            PluginDrivers = MefResults.Plugins;
            PluginCommands = MefResults.Commands;
            PluginExtensions = MefResults.PluginExtensions;

            var ioDevices = PluginDrivers.OfType<Telvato.Extensibility.Ui.PluginInterfaces.IPluginDevice>();
            if (ioDevices == null) ioDevices = new List<IPluginDevice>();

            // Each flag is true when at least one loaded plugin implements that device interface.
            // E.g. a single plugin implementing IAlarmDevice and IVideoDevice sets Alarm and
            // Video, while Analog and DigitalIO stay false.
            Modules.Analog = (from dev in GetAllPlugins().OfType<Telvato.Extensibility.Ui.PluginInterfaces.IAnalogDevice>() select dev).Count() != 0;
            Modules.Video = (from dev in GetAllPlugins().OfType<Telvato.Extensibility.Ui.PluginInterfaces.IVideoDevice>() select dev).Count() != 0;
            Modules.Alarm = (from dev in GetAllPlugins().OfType<Telvato.Extensibility.Ui.PluginInterfaces.IAlarmDevice>() select dev).Count() != 0;
            Modules.DigitalIO = (from dev in GetAllPlugins().OfType<Telvato.Extensibility.Ui.PluginInterfaces.IDigitalOutputDevice>() select dev).Count() != 0;

            Debug.WriteLine(string.Format(String.Format("{0} Plugins loaded", PluginDrivers.Count())));
            foreach (var plugin in ioDevices)
            {
                // The device code is padded to four digits before styling, e.g. 42 prints as 0042.
                Debug.WriteLine(String.Format("- [{0}] {1}", plugin.DeviceCode.ToString("0000").EncapsuleStyle("CornflowerBlue"), (plugin as Telvato.Extensibility.Ui.IPlugin).Name));
            }

            if (init)
            {
                // Folders from every device plugin's GetPaths are joined with the platform path
                // separator and placed before this process's existing PATH, so they are searched
                // first; this happens before any Init call. Each LoadPlugins call with init true
                // prepends them again.
                var pathsList = new List<string>();
                foreach (var plugin in MefResults.Plugins.OfType<Telvato.Extensibility.Ui.PluginInterfaces.IPluginDevice>())
                {
                    pathsList.AddRange(plugin.GetPaths());
                }
                string libPathNew = string.Join(Path.PathSeparator.ToString(), pathsList.ToArray());
                string libPathOld = Environment.GetEnvironmentVariable("PATH");
                Environment.SetEnvironmentVariable("PATH", libPathNew + Path.PathSeparator + libPathOld);

                // Init is called on every plugin, not only device plugins. An exception from Init
                // is not caught here and ends LoadPlugins.
                foreach (var plugin in MefResults.Plugins)
                {
                    plugin.Init();
                }
                Debug.WriteLine(String.Format("{0} Extensions loaded", PluginCommands.Count()));
                // cont only numbers the log lines.
                int cont = 0;
                foreach (var plugin in PluginCommands)
                {
                    Debug.WriteLine("- [" + cont.ToString("0000").EncapsuleStyle("Magenta") + "] " + plugin.FamilyName);
                    cont++;
                }
            }
        }

        /// <summary>
        /// Looks in PluginExtensions, the IExtensibility exports imported on their own, and returns
        /// null when no UUID matches. It needs LoadPlugins to have run, because MefResults is null
        /// before that.
        /// </summary>
        public static Telvato.Extensibility.Ui.IExtensibility getPlugin(Guid uuid)
        {
            return MefResults.PluginExtensions.Where(o => o.UUID == uuid).FirstOrDefault();
        }

        /// <summary>
        /// Returns the first device plugin whose DeviceCode matches, or null; with duplicate codes
        /// the earlier one in import order wins.
        /// </summary>
        public static Telvato.Extensibility.Ui.PluginInterfaces.IPluginDevice getPlugin(int PluginDeviceCode)
        {
            return MefResults.Plugins.OfType<Telvato.Extensibility.Ui.PluginInterfaces.IPluginDevice>().Where(o => o.DeviceCode == PluginDeviceCode).FirstOrDefault();
        }

        /// <summary>
        /// Returns the first message manager for the device code, or null.
        /// </summary>
        public static Telvato.Extensibility.PluginMessages.IPluginMsgManager getPluginMessage(int deviceCode)
        {
            return MefResults.MessageItems.Where(o => o.DeviceCode == deviceCode).FirstOrDefault();
        }

        /// <summary>
        /// Returns exactly what getPlugin(deviceCode) returns.
        /// </summary>
        public static Telvato.Extensibility.Ui.PluginInterfaces.IPluginDevice getPluginIoDeviceInterface(int deviceCode)
        {
            return getPlugin(deviceCode);
        }

        /// <summary>
        /// Returns exactly what getPlugin(deviceCode) returns.
        /// </summary>
        public static Telvato.Extensibility.Ui.PluginInterfaces.IPluginDevice getPluginPanel(int deviceCode)
        {
            return getPlugin(deviceCode);
        }

        /// <summary>
        /// Family names are compared case-insensitively through ToLower. The command "exist" shows
        /// an info box and returns true at the first match without running anything. Any other
        /// command is offered to each matching plugin in turn until one returns true. False means
        /// no family matched or none handled the command.
        /// </summary>
        public static bool ExecuteCommand(string familyName, string command)
        {

            var list = PluginCommands.Where(o => o.FamilyName.ToLower() == familyName.ToLower());

            foreach (var item in list)
            {
                if (command == "exist")
                {
                    MyMessageBox.Show(string.Format("Plugin '{0}' is installed", familyName), "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return true;
                }
                else
                {
                    if (item.ExecuteCommand(command))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a new list on each call from loaded plugins that also implement IExtensibility;
        /// exports imported only through PluginExtensions are not included.
        /// </summary>
        public static List<IExtensibility> getExtensionsList()
        {
            if (MefResults.Plugins != null)
            {
                return MefResults.Plugins.OfType<Telvato.Extensibility.Ui.IExtensibility>().ToList();
            }
            return new List<IExtensibility>();
        }

        public static void DisposePlugins()
        {

            // frmWait shows progress while each plugin is disposed in VisibleName order.
            frmWait frm = new frmWait();
            frm.TopMost = true;
            frm.CanCancel = false;
            IEnumerable<IPlugin> plugins = GetAllPlugins();

            frm.SetTitle("Please wait. Closing....");
            frm.Show();
            int i = 0;
            int pluginCount = plugins.Count();
            if (plugins != null)
            {
                foreach (var plugin in plugins)
                {
                    // The percent is computed before each Dispose. E.g. with 4 plugins the bar
                    // shows 0, 25, 50 and 75; integer division truncates, so 3 plugins give 0, 33
                    // and 66. The loop body never runs when the count is 0, so that division is
                    // not reached.
                    frm.SetValue((i * 100) / pluginCount);
                    frm.SetSubtitle(plugin.VisibleName);
                    // A plugin whose Dispose throws is logged to the console, and the loop carries
                    // on with the rest.
                    try
                    {
                        plugin.Dispose();
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("Error closing " + plugin.VisibleName);
                    }
                    i++;
                }
            }
            frm.Close();
        }

        /// <summary>
        /// Not assigned in this class; callers set it.
        /// </summary>
        public static ManufacturerFeaturesManager ManufacturerFeatures { get; set; }

        /// <summary>
        /// The flags are overwritten by every LoadPlugins call from the plugins loaded at that
        /// time.
        /// </summary>
        public static PluginModules Modules { get; set; } = new PluginModules();

        /// <summary>
        /// These four collections are set only by LoadPlugins from the current MefResults, and are
        /// null before the first call.
        /// </summary>
        public static IEnumerable<IExtensibility> PluginExtensions { get; private set; }


        public static IEnumerable<IPluginMsgManager> PluginMessages { get; private set; }

        public static IEnumerable<IScCustomCommand> PluginCommands { get; private set; }


        public static IEnumerable<IPlugin> PluginDrivers { get; private set; }

        /// <summary>
        /// Metodo para establecer los permisos de las extensiones para un usuario con perfil superuser. En este caso los permisos 
        /// necesarios no se especifican por extensión sino a nivel de clase genérica para superuser
        /// </summary>
        public static void SetUserPoliciesSuperuser()
        {
            // Applies the superuser profile to each plugin that implements IExtensibility; no
            // policy XML is involved.
            foreach (var plugin in getExtensionsList())
            {
                plugin.SetSuperuser();
            }
        }

        /// <summary>
        /// Método para establecer los permisos de las extensiones para un usuario que no sea superuser. 
        /// Cada extensión recibe el nodo "Plugin" cuyo atributo UUID coincide con el suyo.
        /// </summary>
        /// <param name="XmlPolicies">Nodos creados en la base de datos si está definido en el sistema de permisos</param>
        public static void SetUserPolicies(string XmlPolicies)
        {
            // XmlPolicies must be well-formed XML, since XDocument.Parse throws otherwise. Only
            // direct Plugin children of the root are read.
            XDocument xPolicies = XDocument.Parse(XmlPolicies);

            XElement xPolicy;
            foreach (var plugin in getExtensionsList())
            {
                // The UUID attribute is compared as a string with Guid.ToString(), which gives the
                // lowercase hyphenated form, so the attribute text must match that form exactly.
                // An extension without a matching node receives no call, and with duplicate nodes
                // only the first is used.
                xPolicy = (from o in xPolicies.Root.Elements("Plugin") where o.Attribute("UUID").Value == plugin.UUID.ToString() select o).
                                              FirstOrDefault();
                if (xPolicy != null)
                {
                    // The whole Plugin element, children included, is passed as XML text.
                    plugin.SetPolicyValues(xPolicy.ToString());
                }
            }
        }


        /// <summary>
        /// Este método crea la lista de acciones de programación de área disponibles en el sistema
        /// y dependientes de los drivers cargados
        /// </summary>
        public static void LoadAreaActionsForAllPlugins()
        {
            // Rebuilds the list from scratch: three generic area actions with deviceId 0 come
            // first, then the partial and custom modes that each alarm driver reports.
            _areaActions = new List<clsAreaActionItem>();
            _areaActions.Add(new clsAreaActionItem()
            {
                deviceId = 0,
                actionType = enumScheduleActionArea.AreaTiming,
                actionDescription = resCommon.Area_SetMode_2
            });
            _areaActions.Add(new clsAreaActionItem()
            {
                deviceId = 0,
                actionType = enumScheduleActionArea.Disarm,
                actionDescription = resCommon.Area_SetMode_0
            });
            _areaActions.Add(new clsAreaActionItem()
            {
                deviceId = 0,
                actionType = enumScheduleActionArea.Arm,
                actionDescription = resCommon.Area_SetMode_1
            });

            foreach (var alarmDriver in GetAllPlugins().OfType<IAlarmDevice>())
            {
                // Zone capability keys 3 to 6 are partial modes and keys 7 to 14 are custom modes.
                // Key i maps to Partial_(i-2) or Custom_(i-6), e.g. key 5 becomes Partial_3 and
                // key 9 becomes Custom_3; keys outside those ranges are ignored. The enum must
                // define those names, since Enum.Parse throws for an unknown one.
                var caps = alarmDriver.GetAlarmZoneCaps();
                
                //primero comprobamos las acciones de parcializado
                for (int i = 3; i < 7; i++)
                {
                    // The description comes from the driver's own dictionary, so the same action
                    // type can appear once per driver, each time with that driver's DeviceCode and
                    // text.
                    if (caps.ZoneModesPartial.ContainsKey(i))
                        _areaActions.Add(new clsAreaActionItem()
                        {
                            actionType = (enumScheduleActionArea)Enum.Parse(typeof(enumScheduleActionArea), string.Format("Partial_{0}", i - 2)),
                            actionDescription = caps.ZoneModesPartial[i],
                            deviceId = (alarmDriver as IPluginDevice).DeviceCode
                        });
                }
                //comprobamos las acciones de custom operationessi es que hay
                for (int i = 7; i < 15; i++)
                {
                    if (caps.ZoneModesCustom.ContainsKey(i))
                         _areaActions.Add(new clsAreaActionItem()
                        {
                            actionType = (enumScheduleActionArea)Enum.Parse(typeof(enumScheduleActionArea), string.Format("Custom_{0}", i - 6)),
                            actionDescription = caps.ZoneModesCustom[i],
                            deviceId = (alarmDriver as IPluginDevice).DeviceCode
                        });
                }
            }
            
        }

        /// <summary>
        /// Every sensor action becomes an item carrying the given deviceId. Only Enable and Disable
        /// get localized text; any other action keeps its enum name as the description. Nothing is
        /// looked up in _areaActions.
        /// </summary>
        public static clsSensorActionItem GetSensorActionItem(int pluginId, enumScheduleActionSensor action)
        {
            clsSensorActionItem item = new clsSensorActionItem()
            {
                actionDescription = action.ToString(),
                actionType = action,
                deviceId = pluginId
            };

            switch (action)
            {
                case enumScheduleActionSensor.Enable:
                    item.actionDescription = resCommon.ACTION_EnableSensor;
                    break;
                case enumScheduleActionSensor.Disable:
                    item.actionDescription = resCommon.ACTION_DisableSensor;
                    break;
            }
            return item;
        }

        /// <summary>
        /// Needs LoadAreaActionsForAllPlugins to have run first, since _areaActions is null before
        /// it.
        /// </summary>
        public static clsAreaActionItem GetAreaActionItem(int pluginId, enumScheduleActionArea action)
        {
            clsAreaActionItem filter = new clsAreaActionItem()
            {
                actionDescription = action.ToString(),
                deviceId = pluginId,
                actionType = action
            };

            // An action whose enum value exceeds AreaTiming, asked for with a nonzero plugin, is
            // matched on both device and action, so plugin 12 gets only driver 12's entry and
            // never another driver's. Otherwise the first entry for that action from any device is
            // taken. With no match, a new item carrying the enum name as description is returned.
            if (pluginId != 0 && action > enumScheduleActionArea.AreaTiming)
            {
                clsAreaActionItem item = _areaActions
                     .Where(o => o.deviceId == pluginId && o.actionType == action)
                     .FirstOrDefault();
                if (item != null)
                    return item;
                else
                    return filter;
            }
            else
            {
                clsAreaActionItem item = _areaActions
                      .Where(o => o.actionType == action).FirstOrDefault();
                if (item != null)
                    return item;
                else
                    return filter;
            }
        }

        /// <summary>
        /// Filled only by LoadAreaActionsForAllPlugins and read by GetAreaActionItem.
        /// </summary>
        static List<clsAreaActionItem> _areaActions;

        #endregion
    }
}
