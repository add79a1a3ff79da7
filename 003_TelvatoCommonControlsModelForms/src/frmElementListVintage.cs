/*
 * Shows a list form with four standard buttons (add, edit, delete, refresh) and custom buttons
 * added at runtime. The form acts on no click itself; it only reports clicks to subscribers. The
 * standard buttons raise ItemAction with an enumListItemActionType value. Custom buttons raise
 * ItemCustomAction with the key held in the button's Tag. The Show and Enable properties read and
 * write the buttons' Visible and Enabled directly, so the form keeps no separate state for them.
 * mainExplorerBar_ItemClick turns explorer-bar item keys into the same two events.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.Misc;

namespace Telvato.CommonControls.ModelForms
{
    public partial class frmElementListVintage : frmSecondaryFormVintage
    {
        

        public frmElementListVintage()
        {
            // The buttons must exist before the properties below can touch them, so
            // InitializeComponent runs first. Setting all eight to true then overrides whatever
            // the resource file applied.
            this.InitializeComponent();
            this.ShowButtonAdd = true;
            this.ShowButtonDelete = true;
            this.ShowButtonEdit = true;
            this.ShowButtonRefresh = true;
            this.EnableButtonAdd = true;
            this.EnableButtonDelete = true;
            this.EnableButtonEdit = true;
            this.EnableButtonRefresh = true;
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            // With no subscriber the click does nothing, because the event is raised only when a
            // handler is attached.
            if (ItemAction != null)
                ItemAction(this, enumListItemActionType.Add);
        }

        private void cmdEdit_Click(object sender, EventArgs e)
        {
            if (ItemAction != null)
                ItemAction(this, enumListItemActionType.Edit);
        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            if (ItemAction != null)
                ItemAction(this, enumListItemActionType.Delete);
        }

        
        #region Public Properties
        public bool ShowButtonAdd
        {
            get { return cmdAdd.Visible; }
            set { cmdAdd.Visible = value; }
        }
        public bool ShowButtonEdit
        {
            get { return cmdEdit.Visible; }
            set { cmdEdit.Visible = value; }
        }
        public bool ShowButtonDelete
        {
            get { return cmdDelete.Visible; }
            set { cmdDelete.Visible = value; }
        }
        public bool ShowButtonRefresh
        {
            get { return cmdRefresh.Visible; }
            set { cmdRefresh.Visible = value; }
        }

        private void cmdRefresh_Click(object sender, EventArgs e)
        {
            if (ItemAction != null)
                ItemAction(this, enumListItemActionType.Refresh);
        }

        public bool EnableButtonAdd
        {
            get { return cmdAdd.Enabled; }
            set { cmdAdd.Enabled = value; }
        }
        public bool EnableButtonEdit
        {
            get { return cmdEdit.Enabled; }
            set { cmdEdit.Enabled = value; }
        }
        public bool EnableButtonDelete
        {
            get { return cmdDelete.Enabled; }
            set { cmdDelete.Enabled = value; }
        }
        public bool EnableButtonRefresh
        {
            get { return cmdRefresh.Enabled; }
            set { cmdRefresh.Enabled = value; }
        }

        #endregion

        #region Public Events
        public event ListItemActionEventHandler ItemAction;
        public event ListItemCustomActionEventHandler ItemCustomAction;
        #endregion

        #region Public Methods
        /// <summary>
        /// Key is stored in Tag so that tool_Click can hand it back through ItemCustomAction. Each
        /// button is placed in pnlBottomCustomButtonArea and docked left.
        /// </summary>
        public void AddTool(string Key, string Text, Image Icon, bool StartNewGroup)
        {
            UltraButton customButton = new UltraButton();
            customButton.Text = Text;
            customButton.Tag = Key;
            customButton.Appearance.Image = Icon;
            customButton.Dock = System.Windows.Forms.DockStyle.Left;
            customButton.Click+=new EventHandler(tool_Click);
            pnlBottomCustomButtonArea.Controls.Add(customButton);
        }
        #endregion

        #region Private Methods
        private void tool_Click(object sender, EventArgs e)
        {
            // The cast relies on this handler being attached only to the UltraButtons built in
            // AddTool.
            UltraButton button = (UltraButton)sender;

            // Tag holds the Key passed to AddTool, so a null Key would throw here on click.
            if (ItemCustomAction != null)
                ItemCustomAction(this, button.Tag.ToString());
        }

        private void mainExplorerBar_ItemClick(object sender, ItemEventArgs e)
        {
            // Keys are matched exactly and case-sensitively. For example, "Delete" raises
            // ItemAction with Delete, while "delete" or "Export" falls to the default branch and
            // reaches ItemCustomAction unchanged.
            switch (e.Item.Key)
            {
                case "Add":
                    if (ItemAction != null)
                        ItemAction(this, enumListItemActionType.Add);
                    break;
                case "Edit":
                    if (ItemAction != null)
                        ItemAction(this, enumListItemActionType.Edit);
                    break;
                case "Delete":
                    if (ItemAction != null)
                        ItemAction(this, enumListItemActionType.Delete);
                    break;
                case "Refresh":
                    if (ItemAction != null)
                        ItemAction(this, enumListItemActionType.Refresh);
                    break;
                default:
                    if (ItemCustomAction != null)
                        ItemCustomAction(this, e.Item.Key);
                    break;
            }

        }
        #endregion

    }
}
