// Stand-in for Infragistics.Win.UltraMessageBox (Infragistics WinForms, which no registry serves): a
// real modal message box with a header, the text, the icon and the buttons asked for.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraMessageBox
{
    public class UltraMessageBoxInfo
    {
        public string Header { get; set; }
        public string Text { get; set; }
        public string Caption { get; set; }
        public MessageBoxButtons Buttons { get; set; }
        public MessageBoxIcon Icon { get; set; }
    }

    public class UltraMessageBoxManager : Component
    {
        public string StyleSetName { get; set; }
        /// <summary>
        /// DrawFilter and StyleSetName are only stored, and ShowMessageBox never reads them, so
        /// this stub always shows a plain WinForms dialog, unlike Infragistics, where the manager's
        /// draw filter and style set shape how the box is drawn.
        /// </summary>
        public IUIElementDrawFilter DrawFilter { get; set; }

        /// <summary>Shows the message box modally and returns the result of the button pressed.</summary>
        public DialogResult ShowMessageBox(UltraMessageBoxInfo info)
        {
            using (Form form = new Form())
            {
                form.Text = info.Caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                TableLayoutPanel table = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Padding = new Padding(10), Dock = DockStyle.Fill };
                Icon icon = IconOf(info.Icon);
                if (icon != null)
                {
                    table.Controls.Add(new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);
                    table.SetRowSpan(table.GetControlFromPosition(0, 0), 2);
                }
                if (!string.IsNullOrEmpty(info.Header))
                    table.Controls.Add(new Label { Text = info.Header, AutoSize = true, Font = new Font(form.Font, FontStyle.Bold) }, 1, 0);
                table.Controls.Add(new Label { Text = info.Text, AutoSize = true, MaximumSize = new Size(420, 0) }, 1, 1);

                FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
                DialogResult[] results = ResultsOf(info.Buttons);
                for (int i = results.Length - 1; i >= 0; i--)
                {
                    Button button = new Button { Text = results[i].ToString(), DialogResult = results[i] };
                    buttons.Controls.Add(button);
                    if (i == 0) form.AcceptButton = button;
                    if (results[i] == DialogResult.Cancel) form.CancelButton = button;
                }
                table.Controls.Add(buttons, 0, 2);
                table.SetColumnSpan(buttons, 2);
                form.Controls.Add(table);
                return form.ShowDialog(Form.ActiveForm);
            }
        }

        private static DialogResult[] ResultsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }

        private static Icon IconOf(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Hand: return SystemIcons.Error;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Exclamation: return SystemIcons.Warning;
                case MessageBoxIcon.Asterisk: return SystemIcons.Information;
                default: return null;
            }
        }
    }
}
