// Stand-in for Infragistics.Win.UltraWinForm (Infragistics WinForms, which no registry serves): the form
// manager keeps its settings and the form keeps its own caption; its dock areas are plain docked borders.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinForm
{
    public enum DockedPosition { Left, Right, Top, Bottom }
    public enum UltraFormStyle { }

    public class UltraFormStyleSettings
    {
        public Appearance CaptionAreaAppearance { get; set; }
        public UltraFormStyle Style { get; set; }
    }

    public class UltraFormManager : Component, ISupportInitialize
    {
        public UltraFormManager(IContainer container)
        {
            container.Add(this);
        }

        public Form Form { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public UltraFormStyleSettings FormStyleSettings { get; } = new UltraFormStyleSettings();

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A border strip docked on the side its DockedPosition names.</summary>
    public class UltraFormDockArea : Control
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

        public UltraFormManager FormManager { get; set; }
        public int InitialResizeAreaExtent { get; set; }
    }
}
