using System.Drawing;
using System.Windows.Forms;
using Telvato.CommonControls.ProgressRings;

namespace Telvato.CommonControls.ModelForms
{
    /// <summary>
    /// Top-most wait window: the title and subtitle fill the header, the bar shows the percentage
    /// and the dots run while the message loop does. Callers work on the UI thread between the
    /// calls, so each Set call paints its change at once.
    /// </summary>
    public class frmWait : frmSecondaryFormVintage
    {
        private ProgressBar _bar;
        private LinearBar _dots;

        public frmWait()
        {
            _dots = new LinearBar();
            _dots.Dock = DockStyle.Fill;
            _bar = new ProgressBar();
            _bar.Dock = DockStyle.Bottom;
            _bar.Height = 10;
            pnlMyHost.ClientArea.Controls.Add(_dots);
            pnlMyHost.ClientArea.Controls.Add(_bar);

            Text = "";
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 200);
            Header_Caption = "";
            Header_SubCaption = "";
            DialogButtons = enumDialogButtons.Close;

            Shown += (s, e) => _dots.Start();
            FormClosed += (s, e) => _dots.Stop();
        }

        /// <summary>
        /// Shows the Close button, which closes the wait window.
        /// </summary>
        public bool CanCancel
        {
            get { return BottomVisible; }
            set { BottomVisible = value; }
        }

        /// <summary>
        /// Paints what has changed now. Mono gives each child control a window of its own, which
        /// the form's own Update leaves unpainted.
        /// </summary>
        private static void PaintNow(Control control)
        {
            control.Update();
            foreach (Control child in control.Controls)
            {
                PaintNow(child);
            }
        }

        public void SetTitle(string title)
        {
            Header_Caption = title;
            PaintNow(this);
        }

        public void SetSubtitle(string subtitle)
        {
            Header_SubCaption = subtitle;
            PaintNow(this);
        }

        public void SetValue(int percent)
        {
            _bar.Value = percent;
            PaintNow(this);
        }
    }
}
