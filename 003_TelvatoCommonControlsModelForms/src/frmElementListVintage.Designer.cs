namespace Telvato.CommonControls.ModelForms
{
    partial class frmElementListVintage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmElementListVintage));
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.pnlCustomButtons = new Infragistics.Win.Misc.UltraPanel();
            this.cmdRefresh = new Infragistics.Win.Misc.UltraButton();
            this.cmdDelete = new Infragistics.Win.Misc.UltraButton();
            this.cmdEdit = new Infragistics.Win.Misc.UltraButton();
            this.cmdAdd = new Infragistics.Win.Misc.UltraButton();
            this.pnlListViewHost = new System.Windows.Forms.Panel();
            this.pnlMyHost.ClientArea.SuspendLayout();
            this.pnlMyHost.SuspendLayout();
            this.pnlBottomCustomButtonArea.SuspendLayout();
            this.pnlHeaderCustomArea.SuspendLayout();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            this.pnlCustomButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMyHost
            // 
            resources.ApplyResources(this.pnlMyHost, "pnlMyHost");
            // 
            // pnlMyHost.ClientArea
            // 
            resources.ApplyResources(this.pnlMyHost.ClientArea, "pnlMyHost.ClientArea");
            this.pnlMyHost.ClientArea.Controls.Add(this.pnlListViewHost);
            // 
            // pnlBottomCustomButtonArea
            // 
            resources.ApplyResources(this.pnlBottomCustomButtonArea, "pnlBottomCustomButtonArea");
            // 
            // pnlBottomCustomButtonArea.ClientArea
            // 
            resources.ApplyResources(this.pnlBottomCustomButtonArea.ClientArea, "pnlBottomCustomButtonArea.ClientArea");
            // 
            // pnlHeaderCustomArea
            // 
            resources.ApplyResources(this.pnlHeaderCustomArea, "pnlHeaderCustomArea");
            // 
            // pnlHeaderCustomArea.ClientArea
            // 
            resources.ApplyResources(this.pnlHeaderCustomArea.ClientArea, "pnlHeaderCustomArea.ClientArea");
            // 
            // ultraPanel1
            // 
            resources.ApplyResources(this.ultraPanel1, "ultraPanel1");
            // 
            // ultraPanel1.ClientArea
            // 
            resources.ApplyResources(this.ultraPanel1.ClientArea, "ultraPanel1.ClientArea");
            this.ultraPanel1.ClientArea.Controls.Add(this.pnlCustomButtons);
            this.ultraPanel1.ClientArea.Controls.Add(this.cmdRefresh);
            this.ultraPanel1.ClientArea.Controls.Add(this.cmdDelete);
            this.ultraPanel1.ClientArea.Controls.Add(this.cmdEdit);
            this.ultraPanel1.ClientArea.Controls.Add(this.cmdAdd);
            this.ultraPanel1.Name = "ultraPanel1";
            // 
            // pnlCustomButtons
            // 
            resources.ApplyResources(this.pnlCustomButtons, "pnlCustomButtons");
            // 
            // pnlCustomButtons.ClientArea
            // 
            resources.ApplyResources(this.pnlCustomButtons.ClientArea, "pnlCustomButtons.ClientArea");
            this.pnlCustomButtons.Name = "pnlCustomButtons";
            // 
            // cmdRefresh
            // 
            resources.ApplyResources(this.cmdRefresh, "cmdRefresh");
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Click += new System.EventHandler(this.cmdRefresh_Click);
            // 
            // cmdDelete
            // 
            resources.ApplyResources(this.cmdDelete, "cmdDelete");
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // cmdEdit
            // 
            resources.ApplyResources(this.cmdEdit, "cmdEdit");
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Click += new System.EventHandler(this.cmdEdit_Click);
            // 
            // cmdAdd
            // 
            resources.ApplyResources(this.cmdAdd, "cmdAdd");
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // pnlListViewHost
            // 
            resources.ApplyResources(this.pnlListViewHost, "pnlListViewHost");
            this.pnlListViewHost.Name = "pnlListViewHost";
            // 
            // frmElementListVintage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BottomVisible = true;
            this.Controls.Add(this.ultraPanel1);
            this.HeaderVisible = true;
            this.Name = "frmElementListVintage";
            this.ShowHeader = true;
            this.ShowHeaderCustomArea = true;
            this.Controls.SetChildIndex(this.ultraPanel1, 0);
            this.Controls.SetChildIndex(this.pnlMyHost, 0);
            this.pnlMyHost.ClientArea.ResumeLayout(false);
            this.pnlMyHost.ResumeLayout(false);
            this.pnlBottomCustomButtonArea.ResumeLayout(false);
            this.pnlHeaderCustomArea.ResumeLayout(false);
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ResumeLayout(false);
            this.pnlCustomButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraPanel ultraPanel1;
        private Infragistics.Win.Misc.UltraButton cmdAdd;
        private Infragistics.Win.Misc.UltraButton cmdDelete;
        private Infragistics.Win.Misc.UltraButton cmdEdit;
        private Infragistics.Win.Misc.UltraButton cmdRefresh;
        public Infragistics.Win.Misc.UltraPanel pnlCustomButtons;
        public System.Windows.Forms.Panel pnlListViewHost;
    }
}
