// Stand-in for Infragistics.Win (Infragistics WinForms, which no registry serves): the appearance bag
// that the stand-in controls apply to themselves, and the enums and glyph sets that the callers name.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum Alpha { Transparent }
    public enum DefaultableBoolean { True, False }
    public enum EditCheckStyle { Default, Button }
    public enum EmbeddableElementDisplayStyle { Office2013 }
    public enum HAlign { Center }
    public enum VAlign { Middle, Bottom }
    public enum ImageBackgroundOrigin { BorderArea }
    public enum ImageBackgroundStyle { Stretched, ScaledOnly }
    public enum ViewStyle { Default, Office2003, VisualStudio2005 }
    public enum Office2007ColorScheme { Black }
    public enum Office2010ColorScheme { Black }
    public enum Office2013ColorScheme { DarkGray }

    public static class Office2007ColorTable { public static Office2007ColorScheme ColorScheme { get; set; } }
    public static class Office2010ColorTable { public static Office2010ColorScheme ColorScheme { get; set; } }
    public static class Office2013ColorTable { public static Office2013ColorScheme ColorScheme { get; set; } }

    /// <summary>Filters the drawing of UI elements; kept by the message box manager.</summary>
    public interface IUIElementDrawFilter { }

    /// <summary>The margins of a stretched background image; nothing draws it here.</summary>
    public struct ImageBackgroundStretchMargins
    {
        public ImageBackgroundStretchMargins(int left, int top, int right, int bottom) { }
    }

    public class FontData
    {
        public float SizeInPoints { get; set; }
    }

    /// <summary>
    /// A settable bag of colours and images. A control that holds it takes its back colour, fore
    /// colour and image from it whenever one of those is set.
    /// </summary>
    public class Appearance
    {
        private Color _backColor, _foreColor;
        private object _image;
        internal event EventHandler Changed;

        public Color BackColor { get { return _backColor; } set { _backColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Color ForeColor { get { return _foreColor; } set { _foreColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public object Image { get { return _image; } set { _image = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Color BorderColor { get; set; }
        public Alpha BorderAlpha { get; set; }
        public FontData FontData { get; } = new FontData();
        public Image ImageBackground { get; set; }
        public ImageBackgroundStyle ImageBackgroundStyle { get; set; }
        public ImageBackgroundOrigin ImageBackgroundOrigin { get; set; }
        public ImageBackgroundStretchMargins ImageBackgroundStretchMargins { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }

        /// <summary>
        /// Applies the set colours (and the image, to buttons and labels) to the control now and on
        /// each change; a fully transparent back colour leaves the control's own.
        /// </summary>
        internal static Appearance Bind(Control control, Appearance old, Appearance value)
        {
            if (old != null) old.Changed -= control.ApplyAppearance;
            value = value ?? new Appearance();
            value.Changed += control.ApplyAppearance;
            control.ApplyAppearance(value, EventArgs.Empty);
            return value;
        }
    }

    internal static class AppearanceExtensions
    {
        internal static void ApplyAppearance(this Control control, object sender, EventArgs e)
        {
            Appearance appearance = (Appearance)sender;
            if (appearance.BackColor.A > 0) control.BackColor = appearance.BackColor;
            if (!appearance.ForeColor.IsEmpty) control.ForeColor = appearance.ForeColor;
            if (appearance.Image is Image image)
            {
                if (control is ButtonBase button) button.Image = image;
                else if (control is Label label) label.Image = image;
            }
        }
    }

    /// <summary>The check box glyphs of each state, which the style library holds; nothing draws them here.</summary>
    public class CheckBoxImageGlyphInfo
    {
        public CheckBoxImageGlyphInfo(Size glyphSize, Image disabledUnchecked, Image disabledChecked, Image disabledIndeterminate,
            Image normalUnchecked, Image normalChecked, Image normalIndeterminate, Image hotUnchecked, Image hotChecked, Image hotIndeterminate,
            Image pressedUnchecked, Image pressedChecked, Image pressedIndeterminate, Image hotPressedUnchecked, Image hotPressedChecked,
            Image hotPressedIndeterminate, string name)
        {
        }
    }

    /// <summary>The radio button glyphs of each state, which the style library holds; nothing draws them here.</summary>
    public class RadioButtonImageGlyphInfo
    {
        public RadioButtonImageGlyphInfo(Size glyphSize, Image disabledUnchecked, Image disabledChecked, Image normalUnchecked, Image normalChecked,
            Image hotUnchecked, Image hotChecked, Image pressedUnchecked, Image pressedChecked, Image hotPressedUnchecked, Image hotPressedChecked,
            string name)
        {
        }
    }
}
