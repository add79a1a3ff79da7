/*
 * Tests mefManager's plug-in loading against sample assemblies. SamplePlugins copies the built
 * driver and custom-command DLLs into a new temporary tree once per run, and its Load points
 * mefManager's driver and command folders there before calling LoadPlugins. Since mefManager is
 * used through static members, each plug-in test loads again before asserting on the drivers,
 * messages, extensions, commands, module flags and action texts it exposes, or on what init and
 * DisposePlugins do to the drivers. The last test compiles a tiny host with mcs and runs it with
 * mono to see where ManufacturerFeaturesManager finds a feature assembly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telvato.Extensibility.Ui;
using Telvato.Extensibility.Ui.PluginInterfaces;
using TormeTix.Commons;
using TormeTix.Commons.Classes;
using Xunit;

namespace Telvato.Tests
{
    /// <summary>
    /// Lays out the sample plug-ins as a host installs them and loads them with mefManager.
    /// </summary>
    static class SamplePlugins
    {
        /// <summary>
        /// Has to match the UUID the sample panel reports, since the panel is looked up by it.
        /// </summary>
        public static readonly Guid PanelUuid = new Guid("5d0b7c3e-2f4a-4e8b-9a61-0c7d2b9e4f10");
        public static readonly string Built = Path.Combine(Path.GetDirectoryName(typeof(SamplePlugins).Assembly.Location), "SamplePlugins");
        /// <summary>
        /// A new folder name for each run, so the copies never meet files left by an earlier run.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "tormetix-plugins-" + Guid.NewGuid().ToString("N"));
        public static string DriverFolder => Path.Combine(Root, "Drivers", "SamplePanel");

        /// <summary>
        /// Runs once, before the first use of SamplePlugins and after the field initialisers, so
        /// the DLLs are copied a single time per run; File.Copy would throw on an existing target.
        /// </summary>
        static SamplePlugins()
        {
            Directory.CreateDirectory(DriverFolder);
            Directory.CreateDirectory(Path.Combine(Root, "Commands"));
            File.Copy(Path.Combine(Built, "PluginSamplePanel.dll"), Path.Combine(DriverFolder, "PluginSamplePanel.dll"));
            File.Copy(Path.Combine(Built, "ScCustomCommands_Sample.dll"), Path.Combine(Root, "Commands", "ScCustomCommands_Sample.dll"));
        }

        public static void Load(bool init = true)
        {
            mefManager.PluginsFoldersBase = new List<string> { Path.Combine(Root, "Drivers") };
            // The Missing folder is never created, so loading must cope with an absent folder
            // listed before the real one.
            mefManager.PluginsCustomCommandsFoldersBase = new List<string> { Path.Combine(Root, "Missing"), Path.Combine(Root, "Commands") };
            mefManager.LoadPlugins(init);
        }
    }

    public class PluginLoadingTests
    {
        [Fact]
        public void LoadPluginsFindsDriversCommandsMessagesAndExtensionsAndStartsTheDrivers()
        {
            SamplePlugins.Load();

            Assert.Equal(new[] { "Sample alarm panel", "Sample I/O module" }, mefManager.GetAllPlugins().Select(o => o.VisibleName));
            Assert.Equal(2, mefManager.PluginDrivers.Count());
            Assert.Equal(new[] { "Files", "Files" }, mefManager.PluginCommands.Select(o => o.FamilyName));
            // The panel is device 999 and the I/O module 998; only the panel handles messages and
            // acts as an extension.
            var panel = mefManager.getPlugin(999);
            Assert.Same(panel, Assert.Single(mefManager.PluginMessages));
            Assert.Same(panel, mefManager.getPluginMessage(999));
            Assert.Null(mefManager.getPluginMessage(998));
            Assert.Same(panel, mefManager.getPlugin(SamplePlugins.PanelUuid));
            Assert.Same(panel, mefManager.getExtension(SamplePlugins.PanelUuid));
            Assert.Same(panel, Assert.Single(mefManager.getExtensionsList()));
            Assert.Equal("PluginSampleIoModule", ((IPlugin)mefManager.getPlugin(998)).Name);
            Assert.Null(mefManager.getPlugin(1));

            // With these two drivers the alarm and digital I/O flags are set and the analog and
            // video ones are not.
            Assert.True(mefManager.Modules.Alarm);
            Assert.True(mefManager.Modules.DigitalIO);
            Assert.False(mefManager.Modules.Analog);
            Assert.False(mefManager.Modules.Video);

            // Loading puts the driver folder and its native subfolder at the head of PATH; sorting
            // the first two entries by length makes their order irrelevant.
            var pathHead = Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator).Take(2).OrderBy(o => o.Length);
            Assert.Equal(new[] { SamplePlugins.DriverFolder, Path.Combine(SamplePlugins.DriverFolder, "native") }, pathHead);
            // Non-empty capabilities mark a driver that init has started.
            Assert.All(mefManager.PluginDrivers.OfType<IPluginDevice>(), o => Assert.NotEmpty(o.Capabilities));
        }

        [Fact]
        public void LoadPluginsWithoutInitLeavesTheDriversStopped()
        {
            SamplePlugins.Load(false);

            Assert.Equal(2, mefManager.PluginDrivers.Count());
            // Without init the drivers load but report no capabilities.
            Assert.All(mefManager.PluginDrivers.OfType<IPluginDevice>(), o => Assert.Empty(o.Capabilities));
        }

        [Fact]
        public void SpecificMessageGivesThePluginTextByNumberOrNameEmptyForAnUnknownDeviceAndErrWithoutDash()
        {
            SamplePlugins.Load();

            // Keys are a device and a code joined by a dash, the code a number or a name: an
            // unknown code or device gives an empty string, and a key without a dash gives "Err".
            Assert.Equal("Mains power lost", mefManager.getSpecificMessage("999-1"));
            Assert.Equal("Zone tamper", mefManager.getSpecificMessage("999-ZoneTamper"));
            Assert.Equal("", mefManager.getSpecificMessage("999-404"));
            Assert.Equal("", mefManager.getSpecificMessage("12-1"));
            Assert.Equal("Err", mefManager.getSpecificMessage("999"));
        }

        [Fact]
        public void ExecuteCommandGoesToTheFirstPluginOfTheFamilyThatTakesIt()
        {
            SamplePlugins.Load();
            string file = Path.Combine(SamplePlugins.Root, "touched.txt");

            // Family names match regardless of case.
            Assert.True(mefManager.ExecuteCommand("FILES", "touch " + file));
            Assert.True(File.Exists(file));
            Assert.True(mefManager.ExecuteCommand("files", "delete " + file));
            Assert.False(File.Exists(file));
            // Deleting a file that is gone, an unknown verb and an unknown family all return
            // false.
            Assert.False(mefManager.ExecuteCommand("Files", "delete " + file));
            Assert.False(mefManager.ExecuteCommand("Files", "rename " + file));
            Assert.False(mefManager.ExecuteCommand("Doors", "touch " + file));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void ExistAnswersThatTheFamilyIsInstalled()
        {
            SamplePlugins.Load();
            var shown = new List<string>();
            // Closes every visible form every 200 ms, recording its title, so a message box shown
            // by a command can't block the test.
            var closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.OfType<Form>().Where(o => o.Visible).ToList())
                {
                    shown.Add(form.Text);
                    form.Close();
                }
            };
            closer.Start();
            try
            {
                Assert.True(mefManager.ExecuteCommand("files", "exist"));
                Assert.False(mefManager.ExecuteCommand("Doors", "exist"));
            }
            finally
            {
                // Disposed in finally so it can't close forms in later tests.
                closer.Dispose();
            }
            // Only the installed family showed a form, titled Info.
            Assert.Equal(new[] { "Info" }, shown);
        }

        [Fact]
        public void UserPoliciesReachEachExtensionWithItsOwnNode()
        {
            SamplePlugins.Load();
            // One Plugin node has a fresh UUID that no plugin owns and sets CustomModes true; the
            // panel's own node sets it false.
            string xml = "<Policies><Plugin UUID=\"" + Guid.NewGuid() + "\" CustomModes=\"true\" /><Plugin UUID=\"" + SamplePlugins.PanelUuid + "\" CustomModes=\"false\" /></Policies>";

            mefManager.SetUserPolicies(xml);
            // Area actions are reloaded after each policy change before they are read.
            mefManager.LoadAreaActionsForAllPlugins();
            // With custom modes off for the panel, Custom_1 shows just its enum name; the true on
            // the other node does not reach it.
            Assert.Equal("Custom_1", mefManager.GetAreaActionItem(999, enumScheduleActionArea.Custom_1).actionDescription);

            mefManager.SetUserPoliciesSuperuser();
            mefManager.LoadAreaActionsForAllPlugins();
            // Superuser policies bring back the panel's own text, Night.
            Assert.Equal("Night", mefManager.GetAreaActionItem(999, enumScheduleActionArea.Custom_1).actionDescription);
        }

        [Fact]
        public void AreaAndSensorActionsCarryTheirTexts()
        {
            SamplePlugins.Load();
            mefManager.LoadAreaActionsForAllPlugins();

            Assert.Equal("Disarm", mefManager.GetAreaActionItem(999, enumScheduleActionArea.Disarm).actionDescription);
            // Device 0 gives texts of its own, such as Timed for AreaTiming and Partial A for
            // Partial_1.
            Assert.Equal("Arm", mefManager.GetAreaActionItem(0, enumScheduleActionArea.Arm).actionDescription);
            Assert.Equal("Timed", mefManager.GetAreaActionItem(0, enumScheduleActionArea.AreaTiming).actionDescription);
            var partial = mefManager.GetAreaActionItem(999, enumScheduleActionArea.Partial_2);
            Assert.Equal("Partial B", partial.actionDescription);
            Assert.Equal(999, partial.deviceId);
            Assert.Equal("Night", mefManager.GetAreaActionItem(999, enumScheduleActionArea.Custom_1).actionDescription);
            Assert.Equal("Partial A", mefManager.GetAreaActionItem(0, enumScheduleActionArea.Partial_1).actionDescription);

            // A mode the panel lacks, and device 5, both fall back to the enum name.
            var missing = mefManager.GetAreaActionItem(999, enumScheduleActionArea.Partial_3);
            Assert.Equal("Partial_3", missing.actionDescription);
            Assert.Equal("Partial_1", mefManager.GetAreaActionItem(5, enumScheduleActionArea.Partial_1).actionDescription);

            var enable = mefManager.GetSensorActionItem(7, enumScheduleActionSensor.Enable);
            Assert.Equal("Enable sensor", enable.actionDescription);
            // The device number asked for comes back in the item.
            Assert.Equal(7, enable.deviceId);
            Assert.Equal("Disable sensor", mefManager.GetSensorActionItem(7, enumScheduleActionSensor.Disable).actionDescription);
        }

        [Fact]
        public void DisposePluginsStopsEachPluginAndClosesTheWaitForm()
        {
            SamplePlugins.Load();
            // Collected before disposing, so the same driver objects can be checked afterwards.
            var drivers = mefManager.PluginDrivers.OfType<IPluginDevice>().ToList();

            mefManager.DisposePlugins();

            Assert.All(drivers, o => Assert.Empty(o.Capabilities));
            // No visible form remains open, the wait form included.
            Assert.DoesNotContain(Application.OpenForms.OfType<Form>(), o => o.Visible);
        }

        /// <summary>
        /// Runs a tool with MONO_PATH set to the given folder, returns its standard output and
        /// requires exit code 0; the output is read to the end before waiting so a full pipe can't
        /// stall the child.
        /// </summary>
        static string Run(string program, string arguments, string monoPath)
        {
            var info = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["MONO_PATH"] = monoPath;
            using (var process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        [Fact]
        public void ManufacturerFeaturesAreFoundInTheStartupFolderOrItsPluginsFolder()
        {
            // A small host program of its own, so that its start-up folder is a temporary one.
            string outDir = Path.GetDirectoryName(typeof(PluginLoadingTests).Assembly.Location);
            // A fresh temporary folder holding the host and an empty Plugins subfolder, deleted
            // with its contents at the end.
            string dir = Path.Combine(Path.GetTempPath(), "tormetix-host-" + Guid.NewGuid().ToString("N"));
            string host = Path.Combine(dir, "Host.exe");
            Directory.CreateDirectory(Path.Combine(dir, "Plugins"));
            try
            {
                File.WriteAllText(Path.Combine(dir, "Host.cs"), "class Host { static void Main() { var m = new TormeTix.Commons.Classes.ManufacturerFeaturesManager(); m.LoadManufacturerFeatures(); System.Console.Write(m.Mf == null ? \"none\" : m.Mf.GetType().Name); } }");
                Run("mcs", "-r:" + Path.Combine(outDir, "TormeTix.Commons.dll") + " -out:" + host + " " + Path.Combine(dir, "Host.cs"), outDir);
                // No feature DLL anywhere yet, so none.
                Assert.Equal("none", Run("mono", host, outDir));

                File.Copy(Path.Combine(SamplePlugins.Built, "ScMfSample.dll"), Path.Combine(dir, "Plugins", "ScMfSample.dll"));
                // Found in the Plugins subfolder of the start-up folder.
                Assert.Equal("SampleFeatures", Run("mono", host, outDir));

                // Moved into the start-up folder itself, with Plugins removed, and still found.
                File.Move(Path.Combine(dir, "Plugins", "ScMfSample.dll"), Path.Combine(dir, "ScMfSample.dll"));
                Directory.Delete(Path.Combine(dir, "Plugins"));
                Assert.Equal("SampleFeatures", Run("mono", host, outDir));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
