namespace Telvato.Extensibility.PluginCommands
{
    /// <summary>
    /// One camera, as the camera queries of ICommands return it.
    /// </summary>
    public class VideoDeviceData
    {
    }
}
