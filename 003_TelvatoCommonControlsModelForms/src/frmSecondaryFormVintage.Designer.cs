namespace Telvato.CommonControls.ModelForms
{
    partial class frmSecondaryFormVintage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSecondaryFormVintage));
            this.pnlMyHost = new Infragistics.Win.Misc.UltraPanel();
            this.pnlBottom = new Infragistics.Win.Misc.UltraPanel();
            this.pnlBottomCustomButtonArea = new Infragistics.Win.Misc.UltraPanel();
            this.cmdOk = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.cmdClose = new Infragistics.Win.Misc.UltraButton();
            this.pnlHeaderVintage = new Infragistics.Win.Misc.UltraPanel();
            this.pnlHeaderCustomArea = new Infragistics.Win.Misc.UltraPanel();
            this.picHeaderLogo = new System.Windows.Forms.PictureBox();
            this.lblSubCaption = new Infragistics.Win.Misc.UltraLabel();
            this.lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.ultraFormManager1 = new Infragistics.Win.UltraWinForm.UltraFormManager(this.components);
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this.pnlMyHost.SuspendLayout();
            this.pnlBottom.ClientArea.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlBottomCustomButtonArea.SuspendLayout();
            this.pnlHeaderVintage.ClientArea.SuspendLayout();
            this.pnlHeaderVintage.SuspendLayout();
            this.pnlHeaderCustomArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHeaderLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMyHost
            // 
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.pnlMyHost.Appearance = appearance1;
            this.pnlMyHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMyHost.Location = new System.Drawing.Point(1, 107);
            this.pnlMyHost.Name = "pnlMyHost";
            this.pnlMyHost.Size = new System.Drawing.Size(642, 304);
            this.pnlMyHost.TabIndex = 17;
            // 
            // pnlBottom
            // 
            appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(15)))), ((int)(((byte)(15)))));
            appearance2.ImageBackgroundStyle = (Infragistics.Win.ImageBackgroundStyle)3;
            this.pnlBottom.Appearance = appearance2;
            // 
            // pnlBottom.ClientArea
            // 
            this.pnlBottom.ClientArea.Controls.Add(this.pnlBottomCustomButtonArea);
            this.pnlBottom.ClientArea.Controls.Add(this.cmdOk);
            this.pnlBottom.ClientArea.Controls.Add(this.cmdCancel);
            this.pnlBottom.ClientArea.Controls.Add(this.cmdClose);
            this.pnlBottom.Cursor = System.Windows.Forms.Cursors.Default;
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(1, 411);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(642, 42);
            this.pnlBottom.TabIndex = 16;
            this.pnlBottom.UseAppStyling = false;
            // 
            // pnlBottomCustomButtonArea
            // 
            this.pnlBottomCustomButtonArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBottomCustomButtonArea.Location = new System.Drawing.Point(0, 0);
            this.pnlBottomCustomButtonArea.Name = "pnlBottomCustomButtonArea";
            this.pnlBottomCustomButtonArea.Size = new System.Drawing.Size(417, 42);
            this.pnlBottomCustomButtonArea.TabIndex = 4;
            this.pnlBottomCustomButtonArea.UseAppStyling = false;
            // 
            // cmdOk
            // 
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.cmdOk.Appearance = appearance3;
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmdOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdOk.Location = new System.Drawing.Point(417, 0);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.ShowFocusRect = false;
            this.cmdOk.Size = new System.Drawing.Size(75, 42);
            this.cmdOk.TabIndex = 0;
            this.cmdOk.Text = "OK";
            this.cmdOk.Visible = false;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdCancel
            // 
            appearance4.BackColor = System.Drawing.Color.Transparent;
            this.cmdCancel.Appearance = appearance4;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCancel.Location = new System.Drawing.Point(492, 0);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.ShowFocusRect = false;
            this.cmdCancel.Size = new System.Drawing.Size(75, 42);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Visible = false;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdClose
            // 
            appearance5.BackColor = System.Drawing.Color.Transparent;
            this.cmdClose.Appearance = appearance5;
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmdClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdClose.Location = new System.Drawing.Point(567, 0);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.ShowFocusRect = false;
            this.cmdClose.Size = new System.Drawing.Size(75, 42);
            this.cmdClose.TabIndex = 5;
            this.cmdClose.Text = "Close";
            this.cmdClose.Visible = false;
            this.cmdClose.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // pnlHeaderVintage
            // 
            appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(15)))), ((int)(((byte)(15)))));
            this.pnlHeaderVintage.Appearance = appearance6;
            // 
            // pnlHeaderVintage.ClientArea
            // 
            this.pnlHeaderVintage.ClientArea.Controls.Add(this.pnlHeaderCustomArea);
            this.pnlHeaderVintage.ClientArea.Controls.Add(this.picHeaderLogo);
            this.pnlHeaderVintage.ClientArea.Controls.Add(this.lblSubCaption);
            this.pnlHeaderVintage.ClientArea.Controls.Add(this.lblCaption);
            this.pnlHeaderVintage.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeaderVintage.Location = new System.Drawing.Point(1, 31);
            this.pnlHeaderVintage.Name = "pnlHeaderVintage";
            this.pnlHeaderVintage.Size = new System.Drawing.Size(642, 76);
            this.pnlHeaderVintage.TabIndex = 18;
            // 
            // pnlHeaderCustomArea
            // 
            this.pnlHeaderCustomArea.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlHeaderCustomArea.Location = new System.Drawing.Point(462, 0);
            this.pnlHeaderCustomArea.Name = "pnlHeaderCustomArea";
            this.pnlHeaderCustomArea.Size = new System.Drawing.Size(180, 76);
            this.pnlHeaderCustomArea.TabIndex = 2;
            // 
            // picHeaderLogo
            // 
            this.picHeaderLogo.BackgroundImage = global::Telvato.CommonControls.ModelForms.Properties.Resources.WindowInformation48;
            this.picHeaderLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picHeaderLogo.Dock = System.Windows.Forms.DockStyle.Left;
            this.picHeaderLogo.Location = new System.Drawing.Point(0, 0);
            this.picHeaderLogo.Name = "picHeaderLogo";
            this.picHeaderLogo.Size = new System.Drawing.Size(76, 76);
            this.picHeaderLogo.TabIndex = 1;
            this.picHeaderLogo.TabStop = false;
            // 
            // lblSubCaption
            // 
            appearance7.ForeColor = System.Drawing.Color.White;
            this.lblSubCaption.Appearance = appearance7;
            this.lblSubCaption.AutoSize = true;
            this.lblSubCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSubCaption.Location = new System.Drawing.Point(87, 47);
            this.lblSubCaption.Name = "lblSubCaption";
            this.lblSubCaption.Size = new System.Drawing.Size(63, 14);
            this.lblSubCaption.TabIndex = 0;
            this.lblSubCaption.Text = "Window title";
            // 
            // lblCaption
            // 
            appearance8.ForeColor = System.Drawing.Color.White;
            this.lblCaption.Appearance = appearance8;
            this.lblCaption.AutoSize = true;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(87, 17);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(115, 24);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "Window title";
            // 
            // ultraFormManager1
            // 
            this.ultraFormManager1.Form = this;
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            appearance9.FontData.SizeInPoints = 15F;
            appearance9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(171)))), ((int)(((byte)(171)))));
            this.ultraFormManager1.FormStyleSettings.CaptionAreaAppearance = appearance9;
            this.ultraFormManager1.FormStyleSettings.Style = (Infragistics.Win.UltraWinForm.UltraFormStyle)9;
            // 
            // _frmSecondaryForm_UltraFormManager_Dock_Area_Top
            // 
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Top;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.FormManager = this.ultraFormManager1;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.Name = "_frmSecondaryForm_UltraFormManager_Dock_Area_Top";
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Top.Size = new System.Drawing.Size(644, 31);
            // 
            // _frmSecondaryForm_UltraFormManager_Dock_Area_Bottom
            // 
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Bottom;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.FormManager = this.ultraFormManager1;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.InitialResizeAreaExtent = 1;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 453);
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.Name = "_frmSecondaryForm_UltraFormManager_Dock_Area_Bottom";
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom.Size = new System.Drawing.Size(644, 1);
            // 
            // _frmSecondaryForm_UltraFormManager_Dock_Area_Left
            // 
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Left;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.FormManager = this.ultraFormManager1;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.InitialResizeAreaExtent = 1;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.Location = new System.Drawing.Point(0, 31);
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.Name = "_frmSecondaryForm_UltraFormManager_Dock_Area_Left";
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Left.Size = new System.Drawing.Size(1, 422);
            // 
            // _frmSecondaryForm_UltraFormManager_Dock_Area_Right
            // 
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Right;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.FormManager = this.ultraFormManager1;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.InitialResizeAreaExtent = 1;
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.Location = new System.Drawing.Point(643, 31);
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.Name = "_frmSecondaryForm_UltraFormManager_Dock_Area_Right";
            this._frmSecondaryForm_UltraFormManager_Dock_Area_Right.Size = new System.Drawing.Size(1, 422);
            // 
            // frmSecondaryFormVintage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(644, 454);
            this.Controls.Add(this.pnlMyHost);
            this.Controls.Add(this.pnlHeaderVintage);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this._frmSecondaryForm_UltraFormManager_Dock_Area_Left);
            this.Controls.Add(this._frmSecondaryForm_UltraFormManager_Dock_Area_Right);
            this.Controls.Add(this._frmSecondaryForm_UltraFormManager_Dock_Area_Top);
            this.Controls.Add(this._frmSecondaryForm_UltraFormManager_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmSecondaryFormVintage";
            this.Text = "frmSecondaryFormVintage";
            this.pnlMyHost.ResumeLayout(false);
            this.pnlBottom.ClientArea.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottomCustomButtonArea.ResumeLayout(false);
            this.pnlHeaderVintage.ClientArea.ResumeLayout(false);
            this.pnlHeaderVintage.ClientArea.PerformLayout();
            this.pnlHeaderVintage.ResumeLayout(false);
            this.pnlHeaderCustomArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picHeaderLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected Infragistics.Win.Misc.UltraPanel pnlMyHost;
        private Infragistics.Win.Misc.UltraPanel pnlBottom;
        protected Infragistics.Win.Misc.UltraPanel pnlBottomCustomButtonArea;
        private Infragistics.Win.Misc.UltraButton cmdOk;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private Infragistics.Win.Misc.UltraButton cmdClose;
        private Infragistics.Win.Misc.UltraPanel pnlHeaderVintage;
        private System.Windows.Forms.PictureBox picHeaderLogo;
        private Infragistics.Win.Misc.UltraLabel lblSubCaption;
        private Infragistics.Win.Misc.UltraLabel lblCaption;
        public Infragistics.Win.Misc.UltraPanel pnlHeaderCustomArea;
        private Infragistics.Win.UltraWinForm.UltraFormManager ultraFormManager1;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _frmSecondaryForm_UltraFormManager_Dock_Area_Left;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _frmSecondaryForm_UltraFormManager_Dock_Area_Right;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _frmSecondaryForm_UltraFormManager_Dock_Area_Top;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _frmSecondaryForm_UltraFormManager_Dock_Area_Bottom;
    }
}
