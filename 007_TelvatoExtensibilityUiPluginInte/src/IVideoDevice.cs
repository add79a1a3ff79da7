/*
 * Supplies a camera property panel plus WinForms controls for live video and for playback.
 */
using System.Windows.Forms;

namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    public interface IVideoDevice
    {
        pnlPropsPanel getPanelCamera();
        Control getLiveVideoPanel();
        Control getVideoPlayerPanel();
    }
}
