// Stand-in for a custom-command plug-in written by others: two commands of the "Files" family,
// each taking only its own verb ("touch <path>", "delete <path>").
using System;
using System.ComponentModel.Composition;
using System.IO;
using ScCustomCommands;

namespace ScCustomCommands_Sample
{
    /// <summary>
    /// "touch &lt;path&gt;" creates the file, or sets its write time to now.
    /// </summary>
    [Export(typeof(IScCustomCommand))]
    public class TouchCommand : IScCustomCommand
    {
        public string FamilyName => "Files";

        public bool ExecuteCommand(string command)
        {
            if (!command.StartsWith("touch ")) return false;
            string path = command.Substring(6);
            if (File.Exists(path)) File.SetLastWriteTime(path, DateTime.Now);
            else File.WriteAllText(path, "");
            return true;
        }
    }

    /// <summary>
    /// "delete &lt;path&gt;" deletes the file; false when there is none.
    /// </summary>
    [Export(typeof(IScCustomCommand))]
    public class DeleteCommand : IScCustomCommand
    {
        public string FamilyName => "Files";

        public bool ExecuteCommand(string command)
        {
            if (!command.StartsWith("delete ")) return false;
            string path = command.Substring(7);
            if (!File.Exists(path)) return false;
            File.Delete(path);
            return true;
        }
    }
}
