// Stand-in for Infragistics.Win.UltraWinEditors (Infragistics WinForms, which no registry serves): a
// text box with editor buttons on its right, and a radio button.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    public class EditorButtonEventArgs : EventArgs
    {
        internal EditorButtonEventArgs(EditorButtonBase button) { Button = button; }
        public EditorButtonBase Button { get; }
    }

    /// <summary>A button shown inside the right edge of its editor.</summary>
    public class EditorButtonBase
    {
        private Appearance _appearance;
        internal readonly Button Control = new Button { Dock = DockStyle.Right, Cursor = Cursors.Default, TabStop = false, BackColor = SystemColors.Control };

        public string Key { get; set; }
        public bool Visible { get { return Control.Visible; } set { Control.Visible = value; } }

        public Appearance Appearance
        {
            get { return _appearance; }
            set { _appearance = Appearance.Bind(Control, _appearance, value); }
        }
    }

    public class EditorButton : EditorButtonBase
    {
        public EditorButton() { }
        public EditorButton(string key) { Key = key; }
    }

    public class EditorButtonsCollection : Collection<EditorButtonBase>
    {
        private readonly UltraTextEditor _editor;

        internal EditorButtonsCollection(UltraTextEditor editor) { _editor = editor; }

        public EditorButtonBase this[string key] { get { return this.FirstOrDefault(b => b.Key == key); } }

        public void AddRange(EditorButtonBase[] buttons)
        {
            foreach (EditorButtonBase button in buttons) Add(button);
        }

        protected override void InsertItem(int index, EditorButtonBase item)
        {
            base.InsertItem(index, item);
            item.Control.Width = Math.Max(_editor.ClientSize.Height, 16);
            item.Control.Click += (s, e) => _editor.OnEditorButtonClick(new EditorButtonEventArgs(item));
            _editor.Controls.Add(item.Control);
        }
    }

    /// <summary>A text box whose ButtonsRight raise EditorButtonClick.</summary>
    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        public UltraTextEditor()
        {
            ButtonsRight = new EditorButtonsCollection(this);
        }

        public EditorButtonsCollection ButtonsRight { get; }
        public event EditorButtonEventHandler EditorButtonClick;

        public object Value { get { return Text; } set { Text = value?.ToString(); } }
        public ScrollBars Scrollbars { get { return ScrollBars; } set { ScrollBars = value; } }
        /// <summary>
        /// DisplayStyle, StyleLibraryName and StyleSetName are only stored and nothing in this stub
        /// reads them, unlike Infragistics, where they choose how the editor is styled and drawn.
        /// </summary>
        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }

        /// <summary>Keeps the width it is given, also where a tool strip lays it out.</summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return new Size(Width, base.GetPreferredSize(proposedSize).Height);
        }

        internal void OnEditorButtonClick(EditorButtonEventArgs e)
        {
            EditorButtonClick?.Invoke(this, e);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class UltraRadioButton : RadioButton, ISupportInitialize
    {
        private Appearance _appearance;

        public UltraRadioButton()
        {
            Appearance = null;
        }

        public new Appearance Appearance
        {
            get { return _appearance; }
            set { _appearance = Infragistics.Win.Appearance.Bind(this, _appearance, value); }
        }

        public Color BackColorInternal { get { return BackColor; } set { BackColor = value; } }
        /// <summary>
        /// StyleSetName is kept but never applied here, unlike Infragistics, where it picks the
        /// application style set for the control.
        /// </summary>
        public string StyleSetName { get; set; }

        /// <summary>Button draws the option as a push button.</summary>
        public EditCheckStyle Style
        {
            get { return base.Appearance == System.Windows.Forms.Appearance.Button ? EditCheckStyle.Button : EditCheckStyle.Default; }
            set { base.Appearance = value == EditCheckStyle.Button ? System.Windows.Forms.Appearance.Button : System.Windows.Forms.Appearance.Normal; }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
