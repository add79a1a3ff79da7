// Stand-in for Infragistics.Win.Misc (Infragistics WinForms, which no registry serves): panel, button
// and label built on the matching WinForms controls.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    /// <summary>A panel whose children go into ClientArea, a panel docked to fill it.</summary>
    public class UltraPanel : Panel
    {
        private Appearance _appearance;

        public UltraPanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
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
        public UltraPanelClientArea()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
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
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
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
    }
}
