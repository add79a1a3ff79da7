/*
 * Values are powers of two, so features combine with bitwise OR; for example,
 * PtzPresets|ManualRecording gives 6.
 */
namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    public enum enumVideoFeatures
    {
        None = 0,
        EventRecording = 1,
        PtzPresets = 2,
        ManualRecording = 4,
        Uploading = 8,
        CreateTimeLapse = 16,
        CreateAlarmClip = 32
    }
}
