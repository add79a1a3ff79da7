// Stand-in for Infragistics.Win.Misc (Infragistics WinForms, which no registry serves): panel, button
// and label built on the matching WinForms controls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    /// <summary>A panel whose children go into ClientArea, a panel docked to fill it.</summary>
    public class UltraPanel : Panel
    {
        private Appearance _appearance;

        public UltraPanel()
        {
            ClientArea = new UltraPanelClientArea { Dock = DockStyle.Fill };
            Controls.Add(ClientArea);
            Appearance = null;
        }

        public UltraPanelClientArea ClientArea { get; }

        public Appearance Appearance
        {
            get { return _appearance; }
            set { _appearance = Appearance.Bind(this, _appearance, value); }
        }

        public bool UseAppStyling { get; set; }
    }

    public class UltraPanelClientArea : Panel
    {
    }

    /// <summary>
    /// A button that, as on .NET, runs its Click handlers before it hands its DialogResult to the
    /// form (Mono's Button closes a modal form first).
    /// </summary>
    public class UltraButton : Button
    {
        private Appearance _appearance;

        public UltraButton()
        {
            BackColor = SystemColors.Control;
            ForeColor = SystemColors.ControlText;
            Appearance = null;
        }

        public Appearance Appearance
        {
            get { return _appearance; }
            set { _appearance = Appearance.Bind(this, _appearance, value); }
        }

        public bool ShowFocusRect { get; set; } = true;

        protected override bool ShowFocusCues { get { return ShowFocusRect && base.ShowFocusCues; } }

        protected override void OnClick(EventArgs e)
        {
            DialogResult result = DialogResult;
            DialogResult = DialogResult.None;
            try
            {
                base.OnClick(e);
            }
            finally
            {
                DialogResult = result;
            }
            Form form = FindForm();
            if (form != null && result != DialogResult.None && !form.IsDisposed)
                form.DialogResult = result;
        }
    }

    public class UltraLabel : Label
    {
        private Appearance _appearance;

        public UltraLabel()
        {
            Appearance = null;
        }

        public Appearance Appearance
        {
            get { return _appearance; }
            set { _appearance = Appearance.Bind(this, _appearance, value); }
        }

        /// <summary>Mono sizes a label by GDI+ measuring but draws it by GDI, which is wider.</summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = base.GetPreferredSize(proposedSize);
            Size text = TextRenderer.MeasureText(Text, Font);
            return new Size(Math.Max(size.Width, text.Width + Padding.Horizontal), size.Height);
        }
    }
}
