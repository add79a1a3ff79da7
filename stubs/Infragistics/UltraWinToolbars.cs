// Stand-in for Infragistics.Win.UltraWinToolbars (Infragistics WinForms, which no registry serves): the
// manager shows its toolbars as ToolStrips in its top dock area and raises ToolClick for their tools.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum DockedPosition { Left, Right, Top, Bottom }
    public enum GrabHandleStyle { None }
    public enum ToolDisplayStyle { ImageAndText }

    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    public class ToolClickEventArgs : EventArgs
    {
        internal ToolClickEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }

    public class AppearancesSmall
    {
        public Appearance Appearance { get; set; } = new Appearance();
    }

    /// <summary>The settings that every instance of a tool shares; a change shows at once.</summary>
    public class SharedProps
    {
        private bool _visible = true, _enabled = true;
        private string _caption;
        internal bool Checked;
        internal UltraToolbarsManager Manager;

        public bool Visible { get { return _visible; } set { _visible = value; Manager?.Sync(); } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; Manager?.Sync(); } }
        public string Caption { get { return _caption; } set { _caption = value; Manager?.Sync(); } }
        public AppearancesSmall AppearancesSmall { get; } = new AppearancesSmall();
        public ToolDisplayStyle DisplayStyle { get; set; }
        public int Width { get; set; }
        public bool AllowMultipleInstances { get; set; }
    }

    public class InstanceProps
    {
        public bool IsFirstInGroup { get; set; }
        public DefaultableBoolean Spring { get; set; }
        public int Width { get; set; }
    }

    /// <summary>
    /// A tool. The one in the manager's Tools holds the shared settings; an instance on a toolbar
    /// reads them from the manager's tool of the same key.
    /// </summary>
    public abstract class ToolBase
    {
        private readonly SharedProps _sharedProps = new SharedProps();
        internal UltraToolbar Toolbar;

        protected ToolBase(string key) { Key = key; }

        public string Key { get; }
        public SharedProps SharedProps { get { return Toolbar?.Manager?.Tools[Key]?.SharedPropsInternal ?? _sharedProps; } }
        public SharedProps SharedPropsInternal { get { return _sharedProps; } }
        public InstanceProps InstanceProps { get; private set; } = new InstanceProps();
        public ToolDisplayStyle CustomizedDisplayStyle { get; set; }
        public string ForceApplyResources { get; set; }

        internal ToolBase CreateInstance()
        {
            ToolBase instance = (ToolBase)MemberwiseClone();
            instance.InstanceProps = new InstanceProps();
            return instance;
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }
    }

    public class StateButtonTool : ToolBase
    {
        public StateButtonTool(string key) : base(key) { }
        public bool Checked { get { return SharedProps.Checked; } set { SharedProps.Checked = value; SharedProps.Manager?.Sync(); } }
    }

    public class LabelTool : ToolBase
    {
        public LabelTool(string key) : base(key) { }
    }

    /// <summary>Hosts the form's control named by ControlName.</summary>
    public class ControlContainerTool : ToolBase
    {
        public ControlContainerTool(string key) : base(key) { }
        public string ControlName { get; set; }
    }

    public class ToolsCollection : Collection<ToolBase>
    {
        private readonly UltraToolbarsManager _manager;
        private readonly UltraToolbar _toolbar;

        internal ToolsCollection(UltraToolbarsManager manager, UltraToolbar toolbar) { _manager = manager; _toolbar = toolbar; }

        public ToolBase this[string key] { get { return this.FirstOrDefault(t => t.Key == key); } }

        public void AddRange(ToolBase[] tools)
        {
            foreach (ToolBase tool in tools) Add(tool);
        }

        /// <summary>Puts an instance of the manager's tool with this key on the toolbar at index.</summary>
        public void InsertTool(int index, string key)
        {
            Insert(index, _toolbar.Manager.Tools[key].CreateInstance());
        }

        protected override void InsertItem(int index, ToolBase item)
        {
            base.InsertItem(index, item);
            if (_toolbar != null) item.Toolbar = _toolbar;
            else item.SharedPropsInternal.Manager = _manager;
            (_manager ?? _toolbar.Manager)?.Sync();
        }
    }

    public class UltraToolbarSettings
    {
        public DefaultableBoolean FillEntireRow { get; set; }
    }

    public class UltraToolbar
    {
        internal UltraToolbarsManager Manager;

        public UltraToolbar(string key)
        {
            Key = key;
            Tools = new ToolsCollection(null, this);
        }

        public string Key { get; }
        public ToolsCollection Tools { get; }
        public ToolsCollection NonInheritedTools { get { return Tools; } }
        public UltraToolbarSettings Settings { get; } = new UltraToolbarSettings();
        /// <summary>
        /// DockedColumn and DockedRow are stored but ignored: Sync stacks the strips in toolbar
        /// order in the top area, unlike Infragistics, which places a toolbar by its docked row and
        /// column.
        /// </summary>
        public int DockedColumn { get; set; }
        public int DockedRow { get; set; }
    }

    public class UltraToolbarsCollection : Collection<UltraToolbar>
    {
        private readonly UltraToolbarsManager _manager;

        internal UltraToolbarsCollection(UltraToolbarsManager manager) { _manager = manager; }

        public UltraToolbar this[string key] { get { return this.FirstOrDefault(t => t.Key == key); } }

        public void AddRange(UltraToolbar[] toolbars)
        {
            foreach (UltraToolbar toolbar in toolbars) Add(toolbar);
        }

        protected override void InsertItem(int index, UltraToolbar item)
        {
            base.InsertItem(index, item);
            item.Manager = _manager;
            _manager.Sync();
        }
    }

    public class ToolbarSettingsBase
    {
        public DefaultableBoolean AllowCustomize { get; set; }
        public DefaultableBoolean AllowFloating { get; set; }
        public DefaultableBoolean AllowHiding { get; set; }
        /// <summary>
        /// The manager never reads these settings, and its strips always have a hidden grip, so
        /// toolbars here cannot be customized, floated or hidden by the user, whereas Infragistics
        /// lets each of these be switched on or off.
        /// </summary>
        public GrabHandleStyle GrabHandleStyle { get; set; }
    }

    /// <summary>A strip docked on the side its DockedPosition names; the top one shows the toolbars.</summary>
    public class UltraToolbarsDockArea : Panel
    {
        private DockedPosition _dockedPosition;

        public DockedPosition DockedPosition
        {
            get { return _dockedPosition; }
            set
            {
                _dockedPosition = value;
                Dock = (DockStyle)Enum.Parse(typeof(DockStyle), value.ToString());
            }
        }

        public UltraToolbarsManager ToolbarsManager { get; set; }
    }

    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private readonly Dictionary<ToolBase, ToolStripItem> _items = new Dictionary<ToolBase, ToolStripItem>();
        private readonly List<ToolStrip> _strips = new List<ToolStrip>();
        private bool _initializing;

        public UltraToolbarsManager(IContainer container)
        {
            container.Add(this);
            Tools = new ToolsCollection(this, null);
            Toolbars = new UltraToolbarsCollection(this);
        }

        public ToolsCollection Tools { get; }
        public UltraToolbarsCollection Toolbars { get; }
        public ToolbarSettingsBase ToolbarSettings { get; } = new ToolbarSettingsBase();
        public Control DockWithinContainer { get; set; }
        public Appearance Appearance { get; set; }
        public int DesignerFlags { get; set; }
        /// <summary>
        /// LockToolbars is only stored; this stub gives the user no way to move a toolbar anyway,
        /// while in Infragistics the flag stops the user from dragging toolbars.
        /// </summary>
        public bool LockToolbars { get; set; }
        public event ToolClickEventHandler ToolClick;

        void ISupportInitialize.BeginInit() { _initializing = true; }

        void ISupportInitialize.EndInit()
        {
            _initializing = false;
            Sync();
        }

        /// <summary>Brings the strips in line with the toolbars, their tools and the tools' shared settings.</summary>
        internal void Sync()
        {
            UltraToolbarsDockArea area = DockWithinContainer?.Controls.OfType<UltraToolbarsDockArea>()
                .FirstOrDefault(a => a.ToolbarsManager == this && a.DockedPosition == DockedPosition.Top);
            // Only the manager's top dock area ever receives strips, so in this stub toolbars
            // never appear in the left, right or bottom areas, as they can in Infragistics.
            if (_initializing || area == null) return;

            for (int t = 0; t < Toolbars.Count; t++)
            {
                if (_strips.Count <= t)
                {
                    ToolStrip newStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top, RenderMode = ToolStripRenderMode.System };
                    newStrip.BackColor = area.BackColor;
                    if (Appearance != null && !Appearance.ForeColor.IsEmpty) newStrip.ForeColor = Appearance.ForeColor;
                    _strips.Add(newStrip);
                    area.Controls.Add(newStrip);
                }
                ToolStrip strip = _strips[t];
                List<ToolStripItem> items = new List<ToolStripItem>();
                foreach (ToolBase tool in Toolbars[t].Tools)
                {
                    if (tool.InstanceProps.IsFirstInGroup && items.Count > 0) items.Add(new ToolStripSeparator());
                    items.Add(ItemOf(tool));
                }
                foreach (ToolStripItem separator in strip.Items.OfType<ToolStripSeparator>().ToList())
                    strip.Items.Remove(separator);
                for (int i = 0; i < items.Count; i++)
                    if (strip.Items.IndexOf(items[i]) != i) strip.Items.Insert(i, items[i]);
            }
            area.Height = _strips.Sum(s => s.Height);
        }

        private ToolStripItem ItemOf(ToolBase tool)
        {
            ToolStripItem item;
            if (!_items.TryGetValue(tool, out item))
            {
                if (tool is LabelTool)
                    item = new ToolStripLabel();
                else if (tool is ControlContainerTool container)
                {
                    Control hosted = DockWithinContainer.FindForm()?.Controls.Find(container.ControlName, true).FirstOrDefault();
                    item = new ToolStripControlHost(hosted ?? new Control());
                    int width = tool.InstanceProps.Width > 0 ? tool.InstanceProps.Width : tool.SharedProps.Width;
                    if (width > 0) ((ToolStripControlHost)item).Control.Width = width;
                }
                else
                {
                    item = new ToolStripButton();
                    item.Click += (s, e) => OnToolClick(tool);
                }
                _items[tool] = item;
            }
            SharedProps shared = tool.SharedProps;
            item.Available = shared.Visible;
            item.Enabled = shared.Enabled;
            if (!(item is ToolStripControlHost))
            {
                item.Text = shared.Caption;
                item.Image = shared.AppearancesSmall.Appearance?.Image as Image;
                // The display style is always image and text here; SharedProps.DisplayStyle and
                // CustomizedDisplayStyle are never read, unlike Infragistics, which honours them.
                item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            }
            if (item is ToolStripButton button) button.Checked = tool is StateButtonTool state && state.Checked;
            return item;
        }

        private void OnToolClick(ToolBase tool)
        {
            if (tool is StateButtonTool state) state.Checked = !state.Checked;
            ToolClick?.Invoke(this, new ToolClickEventArgs(tool));
        }
    }
}
