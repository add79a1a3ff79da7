/*
 * Exercises the theme and glyph drawing of the common UI library. LoadTheme writes a profile or a
 * custom accent into shared static state, which GDIComponents reads back and which also reaches
 * the Infragistics style manager, where the Resource helper reads it. The glyph test sets
 * ACUI.Profile first, because every glyph takes its accent from the current profile. Both tests
 * change that global profile, so each sets the one it needs before asserting.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.AppStyling;
using Telvato.CommonControls.CommonUI;
using Telvato.CommonControls.CommonUI.Classes;
using Xunit;

namespace Telvato.Tests
{
    public class CommonUITests
    {
        /// <summary>A resource of the style library as the theme left it in the style manager.</summary>
        static Infragistics.Win.Appearance Resource(string name)
        {
            // A fresh library is loaded on every call, so it shows whatever the latest LoadTheme
            // left in the style manager.
            var library = new ApplicationStyleLibrary();
            library.LoadFromStyleManager();
            return library.Resources[name].Appearance;
        }

        [Fact]
        public void LoadThemeSetsTheProfileColours()
        {
            // A named profile brings its fixed accent and black over-text, and the Hover resource
            // takes that accent as its back colour.
            Assert.True(ACUI.LoadTheme(enumProfile.Lamina));
            Assert.Equal(GDIComponents.AccentLamina, GDIComponents.GetAccentColor());
            Assert.Equal(Color.Black, GDIComponents.GetOverForecolor());
            Assert.Equal(GDIComponents.AccentLamina, Resource("Hover").BackColor);

            var accent = Color.FromArgb(10, 120, 200);
            // Passing two colours switches the profile to Custom; the first fills Highlight's back
            // colour and the second its fore colour.
            Assert.True(ACUI.LoadTheme(accent, Color.White));
            Assert.Equal(enumProfile.Custom, ACUI.Profile);
            Assert.Equal(accent, GDIComponents.GetAccentColor());
            Assert.Equal(Color.White, GDIComponents.GetOverForecolor());
            Assert.Equal(accent, Resource("Highlight").BackColor);
            Assert.Equal(Color.White, Resource("Highlight").ForeColor);

            // An unlisted profile falls back to the Integro accent.
            ACUI.Profile = (enumProfile)99;
            // Reading the accent goes through the profile each time, so changing ACUI.Profile
            // alone changes the result.
            Assert.Equal(GDIComponents.AccentIntegro, GDIComponents.GetAccentColor());
        }

        [Fact]
        public void GlyphsHaveTheirSizesAndTheAccentOfTheirState()
        {
            ACUI.Profile = enumProfile.Enumero;
            var accent = GDIComponents.AccentEnumero;
            // The grey an off modern glyph is drawn in, compared against below.
            var grey = Color.FromArgb(204, 204, 204);

            var radio = (Bitmap)GDIComponents.GetRadioGlyph(enumRoleState.Normal, true);
            Assert.Equal(new Size(18, 18), radio.Size);
            // Pixel (8, 8) is near the middle of the 18 x 18 radio glyph, which a selected radio
            // fills with the accent.
            Assert.Equal(accent.ToArgb(), radio.GetPixel(8, 8).ToArgb());

            var classic = (Bitmap)GDIComponents.GetCheckGlyph_Classic(enumRoleState.Normal, CheckState.Checked);
            Assert.Equal(new Size(18, 18), classic.Size);
            Assert.Equal(accent.ToArgb(), classic.GetPixel(0, 0).ToArgb());
            var hover = (Bitmap)GDIComponents.GetCheckGlyph_Classic(enumRoleState.MouseOver, CheckState.Indeterminate);
            // On mouse-over the box is the accent darkened by 10% (ControlPaint.Dark with 0.1),
            // and the indeterminate mark at the centre is white.
            Assert.Equal(ControlPaint.Dark(accent, 0.1f).ToArgb(), hover.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.White.ToArgb(), hover.GetPixel(8, 8).ToArgb());

            var modern = (Bitmap)GDIComponents.GetCheckGlyph_Modern(enumRoleState.Normal, CheckState.Checked, accent);
            // The modern glyph is 30 x 18 rather than square; its pixel (8, 9) takes the accent
            // only when on.
            Assert.Equal(new Size(30, 18), modern.Size);
            Assert.Equal(accent.ToArgb(), modern.GetPixel(8, 9).ToArgb());
            // The modern glyph counts only Checked as on: Indeterminate stays grey.
            var modernIndeterminate = (Bitmap)GDIComponents.GetCheckGlyph_Modern(enumRoleState.Normal, CheckState.Indeterminate, accent);
            Assert.Equal(grey.ToArgb(), modernIndeterminate.GetPixel(8, 9).ToArgb());
            var disabled = (Bitmap)GDIComponents.GetCheckGlyph_Modern(enumRoleState.Disabled, CheckState.Unchecked, accent);
            // Disabled and off, that pixel is a lighter grey, 230 against 204.
            Assert.Equal(Color.FromArgb(230, 230, 230).ToArgb(), disabled.GetPixel(8, 9).ToArgb());

            var thumb = (Bitmap)GDIComponents.GetTrackBarThumb(enumRoleState.Normal, accent);
            Assert.Equal(new Size(16, 20), thumb.Size);
            Assert.Equal(accent.ToArgb(), thumb.GetPixel(7, 10).ToArgb());
            // Alpha 0 at (7, 1): the top of the 16 x 20 thumb stays transparent outside the accent
            // shape.
            Assert.Equal(0, thumb.GetPixel(7, 1).A);

            var tab = (Bitmap)GDIComponents.GetSelTabBackground();
            Assert.Equal(new Size(1, 20), tab.Size);
            Assert.Equal(accent.ToArgb(), tab.GetPixel(0, 18).ToArgb());
            // The selected-tab background is a strip one pixel wide: transparent at row 10, the
            // accent at row 18.
            Assert.Equal(0, tab.GetPixel(0, 10).A);

            var underline = GDIComponents.getEditorBg();
            Assert.Equal(new Size(1, 12), underline.Size);
            // The editor underline's last row, row 11 of 12, is the accent darkened by 20%.
            Assert.Equal(ControlPaint.Dark(accent, 0.2f).ToArgb(), underline.GetPixel(0, 11).ToArgb());
        }
    }
}
