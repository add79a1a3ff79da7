/*
 * Folder kind passed to ICommands.GetFolder, with fixed values 0 to 3.
 */
namespace Telvato.Extensibility.PluginCommands
{
    public enum enumFolderType
    {
        ImageSnapshot=0,
        VideoExported=1,
        DocumentsXls=2,
        DocumentsPdf=3,
    }
}
