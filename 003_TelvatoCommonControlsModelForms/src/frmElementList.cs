/*
 * Shows a list window whose list control is placed in pnlListViewHost by the caller, and turns
 * toolbar and search-box input into events. Clicks on the four built-in tools (Add, Edit, Delete,
 * Refresh) raise ItemAction with the matching action type. Clicks on any other tool key, such as
 * tools added through AddTool or AddStateButtonTool, raise ItemCustomAction with that key. Typing
 * in the search box starts a timer that raises SearchRequest after a pause, while Enter or the
 * box's Search and Clear buttons raise it at once. The Show and Enable properties read and write
 * toolbar tools by key, so they depend on the keys set up in InitializeComponent.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Windows.Forms;

namespace Telvato.CommonControls.ModelForms
{
    [global::System.Serializable]
    public class frmElementList : frmSecondaryForm
    {
        /// <summary>
        /// Ticks every 50 ms while a search is pending. It is created in components, so Dispose
        /// releases it.
        /// </summary>
        private System.Windows.Forms.Timer _tSearch;
        /// <summary>
        /// Counts ticks since the last text change. txtSearch_TextChanged resets it and
        /// _tSearch_Tick compares it with 10.
        /// </summary>
        private int _searchCont = 0;
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraPanel ClientArea_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ClientArea_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ClientArea_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ClientArea_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ClientArea_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtSearch;
        /// <summary>
        /// Raised with the action type for Add, Edit, Delete or Refresh, and only when a handler is
        /// attached.
        /// </summary>
        public event ListItemActionEventHandler ItemAction;
        /// <summary>
        /// Receives the key of any clicked toolbar tool that is not one of the four built-in ones.
        /// </summary>
        public event ListItemCustomActionEventHandler ItemCustomAction;
        /// <summary>
        /// Receives the current search text. It can fire from the delay timer and also immediately
        /// from Enter or the editor buttons.
        /// </summary>
        public event SearchRequestEventHandler SearchRequest;
        /// <summary>
        /// Public so callers can place their own list control inside it.
        /// </summary>
        public Infragistics.Win.Misc.UltraPanel pnlListViewHost;
        public frmElementList()
        {
            InitializeComponent();

            //Actualizar porque el diseñador ya no lo toma del base
            this.Load += (s, e) =>
            {
                if (Statics.DefaultWindowIcon != null)
                {
                    this.Icon = Statics.DefaultWindowIcon;
                }
            };

            // The search box starts hidden and the bottom area off, and callers switch them on
            // through the properties.
            ShowSearch = false;
            BottomVisible = false;

            // With no accept button, Enter in the search box reaches txtSearch_KeyDown instead of
            // clicking a form button.
            AcceptButton = null;

            _tSearch = new System.Windows.Forms.Timer(components);
            // Ten ticks of 50 ms give the delay described in txtSearch_TextChanged.
            _tSearch.Interval = 50;
            _tSearch.Tick += _tSearch_Tick;

            // All four built-in tools start visible and enabled.
            ShowButtonAdd = true;
            ShowButtonDelete = true;
            ShowButtonEdit = true;
            ShowButtonRefresh = true;

            EnableButtonAdd = true;
            EnableButtonDelete = true;
            EnableButtonEdit = true;
            EnableButtonRefresh = true;
            DialogButtons = enumDialogButtons.Close;
        }

        /// <summary>
        /// Raises the same Add action as the toolbar's Add tool, and the Edit, Delete and Refresh
        /// handlers below follow the same pattern.
        /// </summary>
        private void cmdAdd_Click(object sender, EventArgs e)
        {
            if (ItemAction != null)
            {
                ItemAction(this, enumListItemActionType.Add);
            }
        }

        private void cmdEdit_Click(object sender, EventArgs e)
        {
            if (ItemAction != null)
            {
                ItemAction(this, enumListItemActionType.Edit);
            }
        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            if (ItemAction != null)
            {
                ItemAction(this, enumListItemActionType.Delete);
            }
        }

        private void cmdRefresh_Click(object sender, EventArgs e)
        {
            if (ItemAction != null)
            {
                ItemAction(this, enumListItemActionType.Refresh);
            }

        }

        /// <summary>
        /// Reads and writes the visibility of the tool keyed "Search", which hosts txtSearch. The
        /// key must match the one given in InitializeComponent.
        /// </summary>
        public bool ShowSearch
        {
            get
            {
                return this.ultraToolbarsManager1.Tools["Search"].SharedProps.Visible;
            }
            set
            {
                this.ultraToolbarsManager1.Tools["Search"].SharedProps.Visible = value;
            }
        }

        /// <summary>
        /// This and the other Show and Enable properties write SharedProps, which apply to every
        /// instance of the tool with that key.
        /// </summary>
        public bool ShowButtonAdd
        {
            get
            {
                return this.ultraToolbarsManager1.Tools["Add"].SharedProps.Visible;
            }
            set
            {
                this.ultraToolbarsManager1.Tools["Add"].SharedProps.Visible = value;
            }
        }


        public bool ShowButtonEdit
        {
            get
            {
                return this.ultraToolbarsManager1.Tools["Edit"].SharedProps.Visible;
            }
            set
            {
                this.ultraToolbarsManager1.Tools["Edit"].SharedProps.Visible = value;
            }
        }

        public bool ShowButtonDelete
        {
            get
            {
                return this.ultraToolbarsManager1.Tools["Delete"].SharedProps.Visible;
            }
            set
            {
                this.ultraToolbarsManager1.Tools["Delete"].SharedProps.Visible = value;
            }
        }

        public bool ShowButtonRefresh
        {
            get
            {
                return this.ultraToolbarsManager1.Tools["Refresh"].SharedProps.Visible;
            }
            set
            {
                this.ultraToolbarsManager1.Tools["Refresh"].SharedProps.Visible = value;
            }
        }

        public bool EnableButtonAdd
        {
            get
            {
                return this.ultraToolbarsManager1.Tools["Add"].SharedProps.Enabled;
            }
            set
            {
                this.ultraToolbarsManager1.Tools["Add"].SharedProps.Enabled = value;
            }
        }

        public bool EnableButtonEdit
        {
            get
            {
                return this.ultraToolbarsManager1.Tools["Edit"].SharedProps.Enabled;
            }
            set
            {
                this.ultraToolbarsManager1.Tools["Edit"].SharedProps.Enabled = value;
            }
        }

        public bool EnableButtonDelete
        {
            get
            {
                return this.ultraToolbarsManager1.Tools["Delete"].SharedProps.Enabled;
            }
            set
            {
                this.ultraToolbarsManager1.Tools["Delete"].SharedProps.Enabled = value;
            }
        }

        public bool EnableButtonRefresh
        {
            get
            {
                return this.ultraToolbarsManager1.Tools["Refresh"].SharedProps.Enabled;
            }
            set
            {
                this.ultraToolbarsManager1.Tools["Refresh"].SharedProps.Enabled = value;
            }
        }
        /// <summary>
        /// Routes clicks by tool key. Any key outside the four named cases, including tools added
        /// at run time, goes to ItemCustomAction.
        /// </summary>
        private void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
        {

            switch (e.Tool.Key)
            {
                case "Add":
                    if (ItemAction != null)
                    {
                        ItemAction(this, enumListItemActionType.Add);
                    }
                    break;
                case "Edit":
                    if (ItemAction != null)
                    {
                        ItemAction(this, enumListItemActionType.Edit);
                    }
                    break;
                case "Delete":
                    if (ItemAction != null)
                    {
                        ItemAction(this, enumListItemActionType.Delete);
                    }
                    break;
                case "Refresh":
                    if (ItemAction != null)
                    {
                        ItemAction(this, enumListItemActionType.Refresh);
                    }
                    break;
                default:
                    if (ItemCustomAction != null)
                    {
                        ItemCustomAction(this, e.Tool.Key);
                    }
                    break;
            }
        }

        /// <summary>
        /// Registers the tool with the manager first, then places an instance on the main toolbar
        /// at index 4. The designer order is Add, Edit, Delete, Refresh, Filler, Search, so index 4
        /// lands after Refresh and before the Filler spring. Each later call inserts at 4 again, so
        /// the newest added tool appears leftmost among the added ones.
        /// </summary>
        public void AddTool(string Key, string Text, System.Drawing.Image Icon, bool StartNewGroup)
        {

            ButtonTool myTool = new Infragistics.Win.UltraWinToolbars.ButtonTool(Key);
            myTool.SharedProps.Caption = Text;
            myTool.SharedProps.AppearancesSmall.Appearance.Image = Icon;
            // A true StartNewGroup starts a new group at this tool.
            myTool.InstanceProps.IsFirstInGroup = StartNewGroup;
            myTool.CustomizedDisplayStyle = ToolDisplayStyle.ImageAndText;

            this.ultraToolbarsManager1.Tools.Add(myTool);

            ultraToolbarsManager1.Toolbars["tlbElementListMain"].Tools.InsertTool(4, Key);
        }

        /// <summary>
        /// The key must name a StateButtonTool, because the cast throws InvalidCastException for
        /// any other tool type. A null lookup returns false.
        /// </summary>
        public bool GetStateButtonState(string key)
        {
            StateButtonTool myTool = (StateButtonTool)ultraToolbarsManager1.Tools[key];
            if (myTool == null)
                return false;
            else
            {
                return myTool.Checked;
            }

        }
        /// <summary>
        /// Uses the same placement as AddTool. Clicks reach ItemCustomAction, and the checked state
        /// can be read later with GetStateButtonState.
        /// </summary>
        public void AddStateButtonTool(string Key, string Text, System.Drawing.Image Icon, bool StartNewGroup, bool checkedState)
        {

            StateButtonTool myTool = new Infragistics.Win.UltraWinToolbars.StateButtonTool(Key);
            myTool.SharedProps.Caption = Text;
            myTool.SharedProps.AppearancesSmall.Appearance.Image = Icon;
            myTool.InstanceProps.IsFirstInGroup = StartNewGroup;
            myTool.CustomizedDisplayStyle = ToolDisplayStyle.ImageAndText;
            myTool.Checked = checkedState;
            this.ultraToolbarsManager1.Tools.Add(myTool);

            ultraToolbarsManager1.Toolbars["tlbElementListMain"].Tools.InsertTool(4, Key);
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // The Clear button shows only while the box holds text.
            this.txtSearch.ButtonsRight["Clear"].Visible = this.txtSearch.Text != "";
            // Each change restarts the count, so SearchRequest follows about 500 ms after the
            // last change.
            _searchCont = 0;
            _tSearch.Start();
        }

        /// <summary>
        /// For example, once typing stops, ticks 1 to 9 only count up, and tick 10 stops the timer
        /// and raises SearchRequest once with the text at that moment.
        /// </summary>
        private void _tSearch_Tick(object sender, EventArgs e)
        {
            _searchCont += 1;
            if (_searchCont >= 10)
            {
                _tSearch.Stop();
                if (SearchRequest != null)
                {
                    SearchRequest(this, this.txtSearch.Text);
                }
            }
        }

        /// <summary>
        /// Setting this updates the Clear button through TextChanged, which also raises the delayed
        /// SearchRequest.
        /// </summary>
        public string SearchText
        {
            get
            {
                return this.txtSearch.Text;
            }
            set
            {
                this.txtSearch.Text = value;
            }
        }

        /// <summary>
        /// Raises the request at once without stopping _tSearch, so a request pending from typing
        /// still fires when the count reaches 10.
        /// </summary>
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (SearchRequest != null)
                {
                    SearchRequest(this, this.txtSearch.Text);
                }
            }
        }

        private void txtSearch_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            switch (e.Button.Key)
            {
                case "Search":
                    {
                        if (SearchRequest != null)
                            SearchRequest(this, this.txtSearch.Text);
                    }
                    break;
                case "Clear":
                    {
                        // Emptying the text runs txtSearch_TextChanged, which hides the Clear
                        // button and restarts the timer. A second SearchRequest with empty text
                        // therefore follows the immediate one below.
                        this.txtSearch.Text = "";
                        if (SearchRequest != null)
                            SearchRequest(this, this.txtSearch.Text);
                    }

                    break;
            }

        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds _tSearch and ultraToolbarsManager1, so both are released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmElementList));
            Infragistics.Win.UltraWinEditors.EditorButton EditorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton("Clear");
            Infragistics.Win.Appearance Appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton EditorButton2 = new Infragistics.Win.UltraWinEditors.EditorButton("Search");
            Infragistics.Win.Appearance Appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            UltraToolbar UltraToolbar4 = new UltraToolbar("tlbElementListMain");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Edit");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Refresh");
            Infragistics.Win.UltraWinToolbars.LabelTool LabelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool("Filler");
            Infragistics.Win.UltraWinToolbars.ControlContainerTool ControlContainerTool2 = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("Search");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool5SharedProps = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool6SharedProps = new Infragistics.Win.UltraWinToolbars.ButtonTool("Edit");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool7SharedProps = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool8SharedProps = new Infragistics.Win.UltraWinToolbars.ButtonTool("Refresh");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ControlContainerTool ControlContainerTool2SharedProps = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("Search");
            Infragistics.Win.UltraWinToolbars.LabelTool LabelTool2SharedProps = new Infragistics.Win.UltraWinToolbars.LabelTool("Filler");
            this.ClientArea_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            this.pnlListViewHost = new Infragistics.Win.Misc.UltraPanel();
            this.txtSearch = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._ClientArea_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ClientArea_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ClientArea_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ClientArea_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.pnlBottomCustomButtonArea.SuspendLayout();
            this.pnlMyHost.ClientArea.SuspendLayout();
            this.pnlMyHost.SuspendLayout();
            this.ClientArea_Fill_Panel.ClientArea.SuspendLayout();
            this.ClientArea_Fill_Panel.SuspendLayout();
            this.pnlListViewHost.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottomCustomButtonArea
            // 
            resources.ApplyResources(this.pnlBottomCustomButtonArea, "pnlBottomCustomButtonArea");
            // 
            // pnlMyHost.ClientArea
            // 
            this.pnlMyHost.ClientArea.Controls.Add(this.ClientArea_Fill_Panel);
            this.pnlMyHost.ClientArea.Controls.Add(this._ClientArea_Toolbars_Dock_Area_Left);
            this.pnlMyHost.ClientArea.Controls.Add(this._ClientArea_Toolbars_Dock_Area_Right);
            this.pnlMyHost.ClientArea.Controls.Add(this._ClientArea_Toolbars_Dock_Area_Bottom);
            this.pnlMyHost.ClientArea.Controls.Add(this._ClientArea_Toolbars_Dock_Area_Top);
            resources.ApplyResources(this.pnlMyHost, "pnlMyHost");
            // 
            // ClientArea_Fill_Panel.ClientArea
            // 
            this.ClientArea_Fill_Panel.ClientArea.Controls.Add(this.pnlListViewHost);
            this.ClientArea_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.ClientArea_Fill_Panel, "ClientArea_Fill_Panel");
            this.ClientArea_Fill_Panel.Name = "ClientArea_Fill_Panel";
            resources.ApplyResources(this.pnlListViewHost, "pnlListViewHost");
            this.pnlListViewHost.Name = "pnlListViewHost";
            // 
            // EditorButton1
            // 
            Appearance12.Image = global::Telvato.CommonControls.ModelForms.Properties.Resources.Delete16d;
            Appearance12.ImageHAlign = Infragistics.Win.HAlign.Center;
            EditorButton1.Appearance = Appearance12;
            EditorButton1.Key = "Clear";
            EditorButton1.Visible = false;
            // 
            // EditorButton2
            // 
            Appearance14.Image = global::Telvato.CommonControls.ModelForms.Properties.Resources.Search;
            Appearance14.ImageHAlign = Infragistics.Win.HAlign.Center;
            EditorButton2.Appearance = Appearance14;
            EditorButton2.Key = "Search";
            // 
            // txtSearch
            // 
            this.txtSearch.ButtonsRight.AddRange(new Infragistics.Win.UltraWinEditors.EditorButtonBase[] {
            EditorButton1,
            EditorButton2});
            this.txtSearch.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2013;
            resources.ApplyResources(this.txtSearch, "txtSearch");
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.StyleSetName = "Var_1";
            this.txtSearch.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.txtSearch_EditorButtonClick);
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            // 
            // ultraToolbarsManager1
            // 
            appearance27.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.ultraToolbarsManager1.Appearance = appearance27;
            this.ultraToolbarsManager1.DesignerFlags = 1;
            this.ultraToolbarsManager1.DockWithinContainer = this.pnlMyHost.ClientArea;
            this.ultraToolbarsManager1.LockToolbars = true;
            UltraToolbar4.DockedColumn = 0;
            UltraToolbar4.DockedRow = 0;
            ButtonTool8.InstanceProps.IsFirstInGroup = true;
            LabelTool2.InstanceProps.Spring = Infragistics.Win.DefaultableBoolean.True;
            ControlContainerTool2.ControlName = "txtSearch";
            ControlContainerTool2.InstanceProps.Width = 196;
            UltraToolbar4.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ButtonTool5,
            ButtonTool6,
            ButtonTool7,
            ButtonTool8,
            LabelTool2,
            ControlContainerTool2});
            UltraToolbar4.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            this.ultraToolbarsManager1.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            UltraToolbar4});
            this.ultraToolbarsManager1.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
            // 
            // ButtonTool5SharedProps
            // 
            appearance7.Image = global::Telvato.CommonControls.ModelForms.Properties.Resources.AddNew16d;
            ButtonTool5SharedProps.SharedPropsInternal.AppearancesSmall.Appearance = appearance7;
            resources.ApplyResources(ButtonTool5SharedProps.SharedPropsInternal, "buttonTool5.SharedPropsInternal");
            ButtonTool5SharedProps.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            ButtonTool5SharedProps.ForceApplyResources = "SharedPropsInternal";
            // 
            // ButtonTool6SharedProps
            // 
            appearance8.Image = global::Telvato.CommonControls.ModelForms.Properties.Resources.DataEdit16w;
            ButtonTool6SharedProps.SharedPropsInternal.AppearancesSmall.Appearance = appearance8;
            resources.ApplyResources(ButtonTool6SharedProps.SharedPropsInternal, "buttonTool6.SharedPropsInternal");
            ButtonTool6SharedProps.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            ButtonTool6SharedProps.ForceApplyResources = "SharedPropsInternal";
            // 
            // ButtonTool7SharedProps
            // 
            appearance10.Image = global::Telvato.CommonControls.ModelForms.Properties.Resources.Delete16d;
            ButtonTool7SharedProps.SharedPropsInternal.AppearancesSmall.Appearance = appearance10;
            resources.ApplyResources(ButtonTool7SharedProps.SharedPropsInternal, "buttonTool7.SharedPropsInternal");
            ButtonTool7SharedProps.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            ButtonTool7SharedProps.ForceApplyResources = "SharedPropsInternal";
            // 
            // ButtonTool8SharedProps
            // 
            appearance13.Image = global::Telvato.CommonControls.ModelForms.Properties.Resources.DataSynchronize16d;
            ButtonTool8SharedProps.SharedPropsInternal.AppearancesSmall.Appearance = appearance13;
            resources.ApplyResources(ButtonTool8SharedProps.SharedPropsInternal, "buttonTool8.SharedPropsInternal");
            ButtonTool8SharedProps.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            ButtonTool8SharedProps.ForceApplyResources = "SharedPropsInternal";
            // 
            // ControlContainerTool2SharedProps
            // 
            ControlContainerTool2SharedProps.ControlName = "txtSearch";
            resources.ApplyResources(ControlContainerTool2SharedProps.SharedPropsInternal, "controlContainerTool2.SharedPropsInternal");
            ControlContainerTool2SharedProps.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            ControlContainerTool2SharedProps.SharedPropsInternal.Width = 196;
            ControlContainerTool2SharedProps.ForceApplyResources = "SharedPropsInternal";
            // 
            // LabelTool2SharedProps
            // 
            LabelTool2SharedProps.SharedPropsInternal.AllowMultipleInstances = false;
            resources.ApplyResources(LabelTool2SharedProps.SharedPropsInternal, "labelTool2.SharedPropsInternal");
            LabelTool2SharedProps.ForceApplyResources = "SharedPropsInternal";
            this.ultraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ButtonTool5SharedProps,
            ButtonTool6SharedProps,
            ButtonTool7SharedProps,
            ButtonTool8SharedProps,
            ControlContainerTool2SharedProps,
            LabelTool2SharedProps});
            this.ultraToolbarsManager1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager1_ToolClick);
            // 
            // _ClientArea_Toolbars_Dock_Area_Left
            // 
            this._ClientArea_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ClientArea_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this._ClientArea_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ClientArea_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            resources.ApplyResources(this._ClientArea_Toolbars_Dock_Area_Left, "_ClientArea_Toolbars_Dock_Area_Left");
            this._ClientArea_Toolbars_Dock_Area_Left.Name = "_ClientArea_Toolbars_Dock_Area_Left";
            this._ClientArea_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _ClientArea_Toolbars_Dock_Area_Right
            // 
            this._ClientArea_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ClientArea_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this._ClientArea_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ClientArea_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            resources.ApplyResources(this._ClientArea_Toolbars_Dock_Area_Right, "_ClientArea_Toolbars_Dock_Area_Right");
            this._ClientArea_Toolbars_Dock_Area_Right.Name = "_ClientArea_Toolbars_Dock_Area_Right";
            this._ClientArea_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _ClientArea_Toolbars_Dock_Area_Top
            // 
            this._ClientArea_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ClientArea_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this._ClientArea_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ClientArea_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            resources.ApplyResources(this._ClientArea_Toolbars_Dock_Area_Top, "_ClientArea_Toolbars_Dock_Area_Top");
            this._ClientArea_Toolbars_Dock_Area_Top.Name = "_ClientArea_Toolbars_Dock_Area_Top";
            this._ClientArea_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _ClientArea_Toolbars_Dock_Area_Bottom
            // 
            this._ClientArea_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ClientArea_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this._ClientArea_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ClientArea_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            resources.ApplyResources(this._ClientArea_Toolbars_Dock_Area_Bottom, "_ClientArea_Toolbars_Dock_Area_Bottom");
            this._ClientArea_Toolbars_Dock_Area_Bottom.Name = "_ClientArea_Toolbars_Dock_Area_Bottom";
            this._ClientArea_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // frmElementList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BottomVisible = false;
            this.Controls.Add(this.txtSearch);
            this.Name = "frmElementList";
            this.Controls.SetChildIndex(this.pnlMyHost, 0);
            this.Controls.SetChildIndex(this.txtSearch, 0);
            this.pnlBottomCustomButtonArea.ResumeLayout(false);
            this.pnlMyHost.ClientArea.ResumeLayout(false);
            this.pnlMyHost.ResumeLayout(false);
            this.ClientArea_Fill_Panel.ClientArea.ResumeLayout(false);
            this.ClientArea_Fill_Panel.ResumeLayout(false);
            this.pnlListViewHost.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

}
