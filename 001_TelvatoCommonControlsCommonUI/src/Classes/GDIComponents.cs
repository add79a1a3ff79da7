/*
 * Builds small in-memory bitmaps used as glyphs and backgrounds for radio buttons, check boxes,
 * track bars, editors and selected tabs, all tinted from one accent color. GetAccentColor maps
 * ACUI.Profile to one of the static accent fields. GetTrackBarThumb and GetCheckGlyph_Modern take
 * the accent as a parameter; every other drawing method reads GetAccentColor when it is called, so
 * a profile change or a new CustomAccent shows only in images built afterwards. The three
 * Get...GlyphInfo methods call a per-state glyph builder once for each role state and check state,
 * and pass the images to RadioButtonImageGlyphInfo or CheckBoxImageGlyphInfo. Each builder creates
 * its Bitmap, draws on it, disposes its own GDI objects and returns the bitmap, which the caller
 * then owns.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Infragistics.Win;
using Telvato.CommonControls.CommonUI.Resources;

namespace Telvato.CommonControls.CommonUI.Classes
{
    public static class GDIComponents
    {
        /// <summary>
        /// Builds ten 18x18 radio images. They are passed in the state order Disabled, Normal,
        /// MouseOver, MouseDown, MouseDownAndOver, with the unchecked image before the checked one
        /// for each state, followed by a name string.
        /// </summary>
        public static RadioButtonImageGlyphInfo GetRadioButtonImageGlyphInfo()
        {
            return new RadioButtonImageGlyphInfo(
                new Size(18, 18),
                GetRadioGlyph(enumRoleState.Disabled, false),
                GetRadioGlyph(enumRoleState.Disabled, true),
                GetRadioGlyph(enumRoleState.Normal, false),
                GetRadioGlyph(enumRoleState.Normal, true),
                GetRadioGlyph(enumRoleState.MouseOver, false),
                GetRadioGlyph(enumRoleState.MouseOver, true),
                GetRadioGlyph(enumRoleState.MouseDown, false),
                GetRadioGlyph(enumRoleState.MouseDown, true),
                GetRadioGlyph(enumRoleState.MouseDownAndOver, false),
                GetRadioGlyph(enumRoleState.MouseDownAndOver, true),
                "EnumeroCustomGlyphsRadio");
        }

        /// <summary>
        /// Reads the accent once and passes it to all fifteen modern glyphs, so they share one
        /// color even if the profile changes while they are built. The 30x18 size matches the pill
        /// bitmap that GetCheckGlyph_Modern draws. For each state the order is Unchecked, Checked,
        /// Indeterminate.
        /// </summary>
        public static CheckBoxImageGlyphInfo GetCheckBoxImageGlyphInfo_Modern()
        {
            Color accentColor = GetAccentColor();
            return new CheckBoxImageGlyphInfo(
                new Size(30, 18),
                GetCheckGlyph_Modern(enumRoleState.Disabled, CheckState.Unchecked, accentColor),
                GetCheckGlyph_Modern(enumRoleState.Disabled, CheckState.Checked, accentColor),
                GetCheckGlyph_Modern(enumRoleState.Disabled, CheckState.Indeterminate, accentColor),
                GetCheckGlyph_Modern(enumRoleState.Normal, CheckState.Unchecked, accentColor),
                GetCheckGlyph_Modern(enumRoleState.Normal, CheckState.Checked, accentColor),
                GetCheckGlyph_Modern(enumRoleState.Normal, CheckState.Indeterminate, accentColor),
                GetCheckGlyph_Modern(enumRoleState.MouseOver, CheckState.Unchecked, accentColor),
                GetCheckGlyph_Modern(enumRoleState.MouseOver, CheckState.Checked, accentColor),
                GetCheckGlyph_Modern(enumRoleState.MouseOver, CheckState.Indeterminate, accentColor),
                GetCheckGlyph_Modern(enumRoleState.MouseDown, CheckState.Unchecked, accentColor),
                GetCheckGlyph_Modern(enumRoleState.MouseDown, CheckState.Checked, accentColor),
                GetCheckGlyph_Modern(enumRoleState.MouseDown, CheckState.Indeterminate, accentColor),
                GetCheckGlyph_Modern(enumRoleState.MouseDownAndOver, CheckState.Unchecked, accentColor),
                GetCheckGlyph_Modern(enumRoleState.MouseDownAndOver, CheckState.Checked, accentColor),
                GetCheckGlyph_Modern(enumRoleState.MouseDownAndOver, CheckState.Indeterminate, accentColor),
                "EnumeroCustomGlyphs");
        }

        /// <summary>
        /// The classic counterpart uses the same state order at 18x18. Here each glyph reads the
        /// accent for itself instead of receiving a shared value.
        /// </summary>
        public static CheckBoxImageGlyphInfo GetCheckBoxImageGlyphInfo_Classic()
        {
            return new CheckBoxImageGlyphInfo(
                new Size(18, 18),
                GetCheckGlyph_Classic(enumRoleState.Disabled, CheckState.Unchecked),
                GetCheckGlyph_Classic(enumRoleState.Disabled, CheckState.Checked),
                GetCheckGlyph_Classic(enumRoleState.Disabled, CheckState.Indeterminate),
                GetCheckGlyph_Classic(enumRoleState.Normal, CheckState.Unchecked),
                GetCheckGlyph_Classic(enumRoleState.Normal, CheckState.Checked),
                GetCheckGlyph_Classic(enumRoleState.Normal, CheckState.Indeterminate),
                GetCheckGlyph_Classic(enumRoleState.MouseOver, CheckState.Unchecked),
                GetCheckGlyph_Classic(enumRoleState.MouseOver, CheckState.Checked),
                GetCheckGlyph_Classic(enumRoleState.MouseOver, CheckState.Indeterminate),
                GetCheckGlyph_Classic(enumRoleState.MouseDown, CheckState.Unchecked),
                GetCheckGlyph_Classic(enumRoleState.MouseDown, CheckState.Checked),
                GetCheckGlyph_Classic(enumRoleState.MouseDown, CheckState.Indeterminate),
                GetCheckGlyph_Classic(enumRoleState.MouseDownAndOver, CheckState.Unchecked),
                GetCheckGlyph_Classic(enumRoleState.MouseDownAndOver, CheckState.Checked),
                GetCheckGlyph_Classic(enumRoleState.MouseDownAndOver, CheckState.Indeterminate),
                "EnumeroCustomGlyphs");
        }

        /// <summary>
        /// Returns a 1x12 strip whose only painted pixel is the bottom one (y = 11), filled with
        /// the accent darkened by 0.2. The other eleven pixels are left unpainted.
        /// </summary>
        public static Bitmap getEditorBg()
        {
            Bitmap editorBg = new Bitmap(1, 12);
            Graphics g = Graphics.FromImage(editorBg);
            Brush editorForeBorder = new SolidBrush(ControlPaint.Dark(GetAccentColor(), 0.2f));
            g.FillRectangle(editorForeBorder, 0, editorBg.Size.Height - 1, 1, 1);
            editorForeBorder.Dispose();
            g.Dispose();
            return editorBg;
        }

        /// <summary>
        /// Maps ACUI.Profile to an accent. Custom returns CustomAccent, which nothing in this class
        /// assigns, so it must be set before any image is built under that profile. Any value
        /// outside the four listed falls back to the Integro accent.
        /// </summary>
        public static Color GetAccentColor()
        {
            Color accentColor;
            switch (ACUI.Profile)
            {
                case enumProfile.Integro:
                    accentColor = GDIComponents.AccentIntegro;
                    break;
                case enumProfile.Lamina:
                    accentColor = GDIComponents.AccentLamina;
                    break;
                case enumProfile.Enumero:
                    accentColor = GDIComponents.AccentEnumero;
                    break;
                case enumProfile.Custom:
                    accentColor = GDIComponents.CustomAccent;
                    break;
                default:
                    accentColor = GDIComponents.AccentIntegro;
                    break;
            }
            return accentColor;
        }

        /// <summary>
        /// Only the Custom profile varies here, returning CustomHover; every other profile, and any
        /// unlisted value, gives black.
        /// </summary>
        public static Color GetOverForecolor()
        {
            switch(ACUI.Profile)
            { 
                case enumProfile.Integro:
                    return Color.Black;
                case enumProfile.Lamina:
                    return Color.Black;
                case enumProfile.Enumero:
                    return Color.Black;
                case enumProfile.Custom:
                    return GDIComponents.CustomHover;
                default:
                    return Color.Black;
            
            }
        }

        /// <summary>
        /// Fixed RGB accents, one per profile. The fields are public and not readonly, so callers
        /// can overwrite them, and GetAccentColor uses the new value on its next call.
        /// </summary>
        public static Color AccentIntegro = Color.FromArgb(0, 191, 178);
        public static Color AccentLamina = Color.FromArgb(239, 66, 111);
        public static Color AccentEnumero = Color.FromArgb(255, 158, 27);
        /// <summary>
        /// Set by callers for enumProfile.Custom: CustomAccent is read by GetAccentColor and
        /// CustomHover by GetOverForecolor.
        /// </summary>
        public static Color CustomAccent;
        public static Color CustomHover;

        /// <summary>
        /// Returns a 1x20 strip whose bottom three rows (y = 17 to 19) are filled with the accent,
        /// leaving rows 0 to 16 unpainted.
        /// </summary>
        public static Image GetSelTabBackground()
        {
            Color accentColor = GetAccentColor();
            Bitmap imgBase = new Bitmap(1, 20);
            SolidBrush accentBrush = new SolidBrush(accentColor);
            Graphics g = Graphics.FromImage(imgBase);
            g.FillRectangle(accentBrush, 0, 17, 1, 3);
            accentBrush.Dispose();
            g.Dispose();
            return imgBase;
        }

        /// <summary>
        /// Uses one color for both the ring and the dot. A checked glyph uses the accent, darkened
        /// by 0.1 when hovered or pressed and lightened when disabled. An unchecked glyph uses a
        /// gray that is darkest when hovered or pressed and palest when disabled.
        /// </summary>
        public static Image GetRadioGlyph(enumRoleState roleState, bool checkState)
        {
            Color accentColor = GetAccentColor();
            Color baseColor = Color.FromArgb(204, 204, 204);
            Color borderColor = Color.FromArgb(152, 152, 152);
            Color disabledBaseColor = Color.FromArgb(230, 230, 230);
            Bitmap imgBase = new Bitmap(18, 18);
            Graphics gr = Graphics.FromImage(imgBase);
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            Color gbColor;
            switch (roleState)
            {
                case enumRoleState.MouseOver:
                case enumRoleState.MouseDown:
                case enumRoleState.MouseDownAndOver:
                    if (checkState)
                        gbColor = ControlPaint.Dark(accentColor, 0.1f);
                    else
                        gbColor = borderColor;
                    break;
                case enumRoleState.Disabled:
                    if (checkState)
                        gbColor = ControlPaint.Light(accentColor);
                    else
                        gbColor = disabledBaseColor;
                    break;
                case enumRoleState.Normal:
                default:
                    if (checkState)
                        gbColor = accentColor;
                    else
                        gbColor = baseColor;
                    break;
            }
            Pen mainBorder = new Pen(gbColor, 1);
            Brush gbBrush = new SolidBrush(gbColor);
            // The ellipse box is 17x17 rather than 18x18 so the 1-pixel pen stays inside the
            // bitmap. Its centre is at 8.5,8.5; the dot at 4,4 with size 9 has its centre at 4 +
            // 4.5 = 8.5, so the dot sits concentric with the ring.
            gr.DrawEllipse(mainBorder, new RectangleF(0, 0, 17, 17));
            if (checkState)
            {
                gr.FillEllipse(gbBrush, new RectangleF(4, 4, 9, 9));
            }
            gbBrush.Dispose();
            mainBorder.Dispose();
            gr.Dispose();
            return imgBase;
        }

        /// <summary>
        /// Fills the whole 18x18 square with one color. Checked and Indeterminate both get the
        /// accent variants and Unchecked gets the grays, with the same hover, pressed and disabled
        /// mapping as GetRadioGlyph.
        /// </summary>
        public static Image GetCheckGlyph_Classic(enumRoleState roleState, CheckState checkState)
        {
            Color accentColor = GetAccentColor();
            Color baseColor = Color.FromArgb(204, 204, 204);
            Color borderColor = Color.FromArgb(152, 152, 152);
            Color disabledBaseColor = Color.FromArgb(230, 230, 230);
            Bitmap imgBase = new Bitmap(18, 18);
            Graphics gr = Graphics.FromImage(imgBase);
            Rectangle gbRect = new Rectangle(0, 0, 18, 18);
            // Stays the light gray when roleState matches none of the cases below, because this
            // switch has no default.
            Color gbColor = baseColor;

            switch (roleState)
            {
                case enumRoleState.Normal:
                    if (checkState == CheckState.Checked || checkState == CheckState.Indeterminate)
                        gbColor = accentColor;
                    else
                        gbColor = baseColor;
                    break;
                case enumRoleState.MouseOver:
                case enumRoleState.MouseDown:
                case enumRoleState.MouseDownAndOver:
                    if (checkState == CheckState.Checked || checkState == CheckState.Indeterminate)
                        gbColor = ControlPaint.Dark(accentColor, 0.1f);
                    else
                        gbColor = borderColor;
                    break;
                case enumRoleState.Disabled:
                    if (checkState == CheckState.Checked || checkState == CheckState.Indeterminate)
                        gbColor = ControlPaint.Light(accentColor);
                    else
                        gbColor = disabledBaseColor;
                    break;
            }
            SolidBrush gbBrush = new SolidBrush(gbColor);
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            gr.FillRectangle(gbBrush, gbRect);

            // Checked draws the Tick16 resource at 1,1. Indeterminate draws a white bar 9 wide and
            // 1 high on row 8, running from x = 4 to 12. Unchecked adds nothing over the fill.
            switch (checkState)
            {
                case CheckState.Checked:
                    gr.DrawImage(Telvato.CommonControls.CommonUI.Resources.UIComponents.Tick16, new PointF(1, 1));
                    break;
                case CheckState.Indeterminate:
                    gr.FillRectangle(Brushes.White, new RectangleF(4, 8, 9, 1));
                    break;
                default:
                    break;
            }

            gbBrush.Dispose();
            gr.Dispose();
            return imgBase;
        }

        /// <summary>
        /// Draws a 14x14 disc at 0,3 in a 16x20 bitmap, leaving three rows above and below it (3 +
        /// 14 = 17, 20 - 17 = 3) and two empty columns on the right. The pressed states reuse the
        /// Normal accent; only hover changes it, lightening it by 0.7.
        /// </summary>
        public static Image GetTrackBarThumb(enumRoleState roleState, Color accentColor)
        {
            Bitmap imgBase = new Bitmap(16, 20);
            Graphics g = Graphics.FromImage(imgBase);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle r = new Rectangle(0, 3, 14, 14);
            SolidBrush b = new SolidBrush(Color.Transparent);
            // Each branch disposes the transparent brush before replacing it. An unlisted state
            // paints a transparent circle.
            switch (roleState)
            {
                case enumRoleState.Normal:
                    b.Dispose();
                    b = new SolidBrush(accentColor);
                    break;
                case enumRoleState.MouseOver:
                    b.Dispose();
                    b = new SolidBrush(ControlPaint.Light(accentColor, 0.7f));
                    break;
                case enumRoleState.MouseDown:
                case enumRoleState.MouseDownAndOver:
                    b.Dispose();
                    b = new SolidBrush(accentColor);
                    break;
                case enumRoleState.Disabled:
                    b.Dispose();
                    b = new SolidBrush(Color.Gray);
                    break;
            }
            g.FillEllipse(b, r);
            b.Dispose();
            g.Dispose();
            return imgBase;
        }

        /// <summary>
        /// Draws a pill shape. The first arc is the left half-circle (90 to 270 degrees) in a
        /// 15-wide box at x = 1, and the second is the right half (270 through 450) in a box at x =
        /// 14. GraphicsPath links the two arcs with a straight top edge between their centres at x
        /// = 8.5 and 21.5, and CloseFigure adds the matching bottom edge. The outline spans x = 1
        /// to 29 inside the 30x18 bitmap.
        /// </summary>
        public static Image GetCheckGlyph_Modern(enumRoleState roleState, CheckState checkState, Color accentColor)
        {
            Color baseColor = Color.FromArgb(204, 204, 204);
            Color borderColor = Color.FromArgb(152, 152, 152);
            Color disabledBaseColor = Color.FromArgb(230, 230, 230);
            Bitmap imgBase = new Bitmap(30, 18);
            Graphics gr = Graphics.FromImage(imgBase);
            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(1, 1, 15, 15, 90, 180);
            gp.AddArc(14, 1, 15, 15, 270, 180);
            gp.CloseFigure();
            Color gbColor = baseColor;

            // Unlike the classic glyph, only Checked takes the accent; Indeterminate is colored
            // like Unchecked. An unmatched roleState keeps the base gray.
            switch (roleState)
            {
                case enumRoleState.Normal:
                    if (checkState == CheckState.Checked)
                        gbColor = accentColor;
                    else
                        gbColor = baseColor;
                    break;
                case enumRoleState.MouseOver:
                case enumRoleState.MouseDown:
                case enumRoleState.MouseDownAndOver:
                    if (checkState == CheckState.Checked)
                        gbColor = ControlPaint.Dark(accentColor, 0.1f);
                    else
                        gbColor = borderColor;
                    break;
                case enumRoleState.Disabled:
                    if (checkState == CheckState.Checked)
                        gbColor = ControlPaint.Light(accentColor);
                    else
                        gbColor = disabledBaseColor;
                    break;
            }
            SolidBrush gbBrush = new SolidBrush(gbColor);
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            gr.FillPath(gbBrush, gp);

            // The CheckCircle knob is drawn at x = 4 (left end) when unchecked and at x = 16
            // (right end) when checked. Indeterminate gets no knob, so it shows a bare gray pill.
            switch (checkState)
            {
                case CheckState.Unchecked:
                    gr.DrawImage(Telvato.CommonControls.CommonUI.Resources.UIComponents.CheckCircle, new PointF(4, 4));
                    break;
                case CheckState.Checked:
                    gr.DrawImage(Telvato.CommonControls.CommonUI.Resources.UIComponents.CheckCircle, new PointF(16, 4));
                    break;
                default:
                    break;
            }

            gbBrush.Dispose();
            gp.Dispose();
            gr.Dispose();
            return imgBase;
        }
    }
}
