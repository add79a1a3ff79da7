namespace Telvato.CommonControls.ModelForms
{
    using Infragistics.Win;
    using Infragistics.Win.AppStyling;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinForm;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmSecondaryForm : Form
    {
        private bool _cancelClose;
        private enumDialogButtons _dialogButtons;
        private bool _bottomVisible;
        private IContainer components;
        private UltraPanel pnlBottom;
        private UltraButton cmdCancel;
        private UltraButton cmdOk;
        protected UltraPanel pnlBottomCustomButtonArea;
        private UltraButton cmdClose;
        public UltraPanel pnlMyHost;
        private UltraFormManager ultraFormManager1;
        private UltraFormDockArea _frmSecondaryForm_UltraFormManager_Dock_Area_Left;
        private UltraFormDockArea _frmSecondaryForm_UltraFormManager_Dock_Area_Right;
        private UltraFormDockArea _frmSecondaryForm_UltraFormManager_Dock_Area_Top;
        private UltraFormDockArea _frmSecondaryForm_UltraFormManager_Dock_Area_Bottom;

        public event EventHandler CancelClick;

        public event EventHandler OkClick;

        public frmSecondaryForm()
        {
            InitializeComponent();

            Load += (s, e) =>
            {
                if (Statics.DefaultWindowIcon != null)
                {
                    Icon = Statics.DefaultWindowIcon;
                }
            };

            Load += new EventHandler(frmSecondaryForm_Load);
            this.pnlBottom.Visible = this._bottomVisible = true;
            this.DialogButtons = enumDialogButtons.OkCancel;

            this.cmdOk.Appearance.BackColor = Color.Transparent;
            this.cmdCancel.Appearance.BackColor = Color.Transparent;
            this.cmdClose.Appearance.BackColor = Color.Transparent;
            FormClosing += new FormClosingEventHandler(FrmSecondaryForm_FormClosing);

        }

        private void FrmSecondaryForm_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            if (CancelClick != null)
                this.CancelClick(this, new EventArgs());
            this.Close();
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            if (OkClick != null)
                this.OkClick(this, new EventArgs());
            this.Close();
        }



        [Category("Aspect")]
        [Description("Indicates which dialog button to show")]
        public enumDialogButtons DialogButtons
        {
            get { return this._dialogButtons; }
            set
            {
                this._dialogButtons = value;
                // Close and OkCancel show the bottom bar; set BottomVisible after DialogButtons to
                // hide it.
                if (value != enumDialogButtons.None)
                    this._bottomVisible = true;
                this.ShowButtons();
            }
        }



        private void ShowButtons()
        {
            switch (this._dialogButtons)
            {
                case enumDialogButtons.None:
                    this.cmdOk.Hide();
                    this.cmdCancel.Hide();
                    this.cmdClose.Hide();
                    break;
                case enumDialogButtons.Close:
                    this.cmdOk.Hide();
                    this.cmdCancel.Hide();
                    this.cmdClose.Show();
                    this.pnlBottom.Visible = this._bottomVisible;
                    break;
                case enumDialogButtons.OkCancel:
                default:
                    this.cmdClose.Hide();
                    this.cmdOk.Show();
                    this.cmdCancel.Show();
                    this.pnlBottom.Visible = this._bottomVisible;
                    break;
            }
        }



        public bool OkEnabled
        {
            get
            {
                return this.cmdOk.Enabled;
            }
            set
            {
                this.cmdOk.Enabled = value;
            }
        }



        public bool BottomVisible
        {
            get { return this._bottomVisible; }
            set
            {
                this.pnlBottom.Visible = this._bottomVisible = value;
            }
        }

        void frmSecondaryForm_Load(object sender, EventArgs e)
        {
            this.ShowButtons();
        }

        public enum enumDialogButtons
        {
            None,
            Close,
            OkCancel
        }

        public void SetStyleSetName(string styleSet)
        {
        }

        public void SetContainerStyle(string styleSet, Control item)
        {
            if (item is ISupportAppStyling)
            {
                (item as ISupportAppStyling).ComponentRole.StyleSetName = styleSet;
            }

            if (item is UltraPanel)
            {
                foreach (Control finalItem in (item as UltraPanel).ClientArea.Controls)
                {
                    if (finalItem is Control)
                    {
                        this.SetContainerStyle(styleSet, finalItem);
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmSecondaryForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.pnlBottom = new UltraPanel();
            this.pnlBottomCustomButtonArea = new UltraPanel();
            this.cmdOk = new UltraButton();
            this.cmdCancel = new UltraButton();
            this.cmdClose = new UltraButton();
            this.pnlMyHost = new UltraPanel();
            this.ultraFormManager1 = new UltraFormManager(this.components);
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left = new UltraFormDockArea();
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right = new UltraFormDockArea();
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top = new UltraFormDockArea();
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom = new UltraFormDockArea();
            this.pnlBottom.ClientArea.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlBottomCustomButtonArea.SuspendLayout();
            this.pnlMyHost.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            appearance1.BackColor = Color.FromArgb(15, 15, 15);
            appearance1.ImageBackgroundStyle = ImageBackgroundStyle.ScaledOnly;
            resources.ApplyResources(appearance1, "appearance1");
            this.pnlBottom.Appearance = appearance1;
            // 
            // pnlBottom.ClientArea
            // 
            resources.ApplyResources(this.pnlBottom.ClientArea, "pnlBottom.ClientArea");
            this.pnlBottom.ClientArea.Controls.Add(this.pnlBottomCustomButtonArea);
            this.pnlBottom.ClientArea.Controls.Add(this.cmdOk);
            this.pnlBottom.ClientArea.Controls.Add(this.cmdCancel);
            this.pnlBottom.ClientArea.Controls.Add(this.cmdClose);
            this.pnlBottom.Cursor = Cursors.Default;
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.UseAppStyling = false;
            // 
            // pnlBottomCustomButtonArea
            // 
            resources.ApplyResources(this.pnlBottomCustomButtonArea, "pnlBottomCustomButtonArea");
            // 
            // pnlBottomCustomButtonArea.ClientArea
            // 
            resources.ApplyResources(this.pnlBottomCustomButtonArea.ClientArea, "pnlBottomCustomButtonArea.ClientArea");
            this.pnlBottomCustomButtonArea.Name = "pnlBottomCustomButtonArea";
            this.pnlBottomCustomButtonArea.UseAppStyling = false;
            // 
            // cmdOk
            // 
            resources.ApplyResources(this.cmdOk, "cmdOk");
            appearance2.BackColor = Color.Transparent;
            resources.ApplyResources(appearance2, "appearance2");
            this.cmdOk.Appearance = appearance2;
            this.cmdOk.DialogResult = DialogResult.OK;
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.ShowFocusRect = false;
            this.cmdOk.Click += new EventHandler(this.cmdOk_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            appearance3.BackColor = Color.Transparent;
            resources.ApplyResources(appearance3, "appearance3");
            this.cmdCancel.Appearance = appearance3;
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.ShowFocusRect = false;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // cmdClose
            // 
            resources.ApplyResources(this.cmdClose, "cmdClose");
            appearance4.BackColor = Color.Transparent;
            resources.ApplyResources(appearance4, "appearance4");
            this.cmdClose.Appearance = appearance4;
            this.cmdClose.DialogResult = DialogResult.OK;
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.ShowFocusRect = false;
            this.cmdClose.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // pnlMyHost
            // 
            resources.ApplyResources(this.pnlMyHost, "pnlMyHost");
            appearance5.BackColor = Color.FromArgb(30, 30, 30);
            resources.ApplyResources(appearance5, "appearance5");
            this.pnlMyHost.Appearance = appearance5;
            // 
            // pnlMyHost.ClientArea
            // 
            resources.ApplyResources(this.pnlMyHost.ClientArea, "pnlMyHost.ClientArea");
            this.pnlMyHost.Name = "pnlMyHost";
            // 
            // ultraFormManager1
            // 
            this.ultraFormManager1.Form = this;
            this.ultraFormManager1.UseFlatMode = DefaultableBoolean.True;
            this.ultraFormManager1.UseOsThemes = DefaultableBoolean.False;
            // 
            // _frmSecondaryForm_UltraFormManager_Dock_Area_Left
            // 
            resources.ApplyResources(this._frmSecondaryForm_UltraFormManager_Dock_Area_Left, "_frmSecondaryForm_UltraFormManager_Dock_Area_Left");
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.AccessibleRole = AccessibleRole.Grouping;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.BackColor = Color.FromArgb(191, 219, 255);
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Left;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.FormManager = this.ultraFormManager1;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.InitialResizeAreaExtent = 8;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.Name = "_frmSecondaryForm_UltraFormManager_Dock_Area_Left";
            // 
            // _frmSecondaryForm_UltraFormManager_Dock_Area_Right
            // 
            resources.ApplyResources(this._frmSecondaryForm_UltraFormManager_Dock_Area_Right, "_frmSecondaryForm_UltraFormManager_Dock_Area_Right");
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.AccessibleRole = AccessibleRole.Grouping;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.BackColor = Color.FromArgb(191, 219, 255);
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Right;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.FormManager = this.ultraFormManager1;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.InitialResizeAreaExtent = 8;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.Name = "_frmSecondaryForm_UltraFormManager_Dock_Area_Right";
            // 
            // _frmSecondaryForm_UltraFormManager_Dock_Area_Top
            // 
            resources.ApplyResources(this._frmSecondaryForm_UltraFormManager_Dock_Area_Top, "_frmSecondaryForm_UltraFormManager_Dock_Area_Top");
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.BackColor = Color.FromArgb(191, 219, 255);
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Top;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.FormManager = this.ultraFormManager1;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.Name = "_frmSecondaryForm_UltraFormManager_Dock_Area_Top";
            // 
            // _frmSecondaryForm_UltraFormManager_Dock_Area_Bottom
            // 
            resources.ApplyResources(this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom, "_frmSecondaryForm_UltraFormManager_Dock_Area_Bottom");
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.AccessibleRole = AccessibleRole.Grouping;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.BackColor = Color.FromArgb(191, 219, 255);
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Bottom;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.FormManager = this.ultraFormManager1;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.InitialResizeAreaExtent = 8;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.Name = "_frmSecondaryForm_UltraFormManager_Dock_Area_Bottom";
            // 
            // frmSecondaryForm
            // 
            this.AcceptButton = this.cmdOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(30, 30, 30);
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.pnlMyHost);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this._frmSecondaryForm_UltraFormManager_Dock_Area_Left);
            this.Controls.Add(this._frmSecondaryForm_UltraFormManager_Dock_Area_Right);
            this.Controls.Add(this._frmSecondaryForm_UltraFormManager_Dock_Area_Top);
            this.Controls.Add(this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom);
            this.Name = "frmSecondaryForm";
            this.Load += new EventHandler(this.frmSecondaryForm_Load);
            this.pnlBottom.ClientArea.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottomCustomButtonArea.ResumeLayout(false);
            this.pnlMyHost.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
