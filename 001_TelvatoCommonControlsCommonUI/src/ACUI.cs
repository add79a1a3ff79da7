/*
 * Applies a dark Infragistics application style at runtime, then rewrites parts of it. Each
 * LoadTheme overload records the profile, loads a theme stored as embedded bytes into
 * StyleManager, and calls the customizer. The customizer copies the loaded styles into an
 * ApplicationStyleLibrary and recolors shared resources and role states with accent and foreground
 * colors from GDIComponents. It adds many missing role, component and state entries, sets view
 * styles, glyphs and images, and pushes the library back. The load must come before the
 * customizer, because the library is filled from whatever StyleManager holds at that moment.
 */
namespace Telvato.CommonControls.CommonUI
{
    using Telvato.CommonControls.CommonUI.Classes;
    using Infragistics.Win;
    using Infragistics.Win.AppStyling;
    using Infragistics.Win.AppStyling.Runtime;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// All members are static, so a load here replaces the application-wide style that StyleManager
    /// serves to every styled control rather than one form's style.
    /// </summary>
    public static class ACUI
    {
        /// <summary>
        /// Holds the profile passed to the named-profile loader, or Custom after the color
        /// overload; this class only writes it and never reads it back.
        /// </summary>
        public static enumProfile Profile { get; set; }

        /// <summary>
        /// Loads the theme with caller-chosen accent and hover colors instead of a named profile.
        /// Any exception from loading or customizing propagates to the caller, so the method
        /// returns true whenever it returns at all and never returns false.
        /// </summary>
        public static bool LoadTheme(Color cAccent, Color cHover)
        {
            // Both colors are stored before the theme is rebuilt, because CustomizeTheme draws its
            // accent and over colors from GDIComponents getters after this point.
            GDIComponents.CustomAccent = cAccent;
            GDIComponents.CustomHover = cHover;
            // Marks the profile as Custom so it agrees with the two colors just stored.
            ACUI.Profile = enumProfile.Custom;
            // The embedded theme bytes are wrapped in a MemoryStream that is disposed right after
            // loading. Each call starts again from that embedded theme, so the customizing below
            // is always applied to a fresh load.
            using (Stream stream = new MemoryStream(Resources.UIComponents.IGTheme))
            {
                StyleManager.Load(stream, true, "");
            }
            // No style set name is passed here, so the set-specific edits land in the Default
            // style set.
            CustomizeTheme();
            return true;
        }

        /// <summary>
        /// Loads the theme for a named profile. materialStyle names the style set whose role and
        /// component entries get customized; the Default, Modern and Var_1 sets are edited by name
        /// whatever value is passed.
        /// </summary>
        public static bool LoadTheme(enumProfile profile, string materialStyle = "Default")
        {
            ACUI.Profile = profile;
            // Unlike the color overload, this one first switches the Office 2007, 2010 and 2013
            // color tables to dark schemes. These are static settings, so they stay in effect
            // after a later call to the color overload, which leaves them as they are.
            Office2007ColorTable.ColorScheme = Infragistics.Win.Office2007ColorScheme.Black;
            Office2010ColorTable.ColorScheme = Infragistics.Win.Office2010ColorScheme.Black;
            Office2013ColorTable.ColorScheme = Infragistics.Win.Office2013ColorScheme.DarkGray;

            using (Stream stream = new MemoryStream(Resources.UIComponents.IGTheme))
            {
                StyleManager.Load(stream, true, "");
            }
            // materialStyle is passed straight through; with its default argument both overloads
            // customize the same Default set.
            CustomizeTheme(materialStyle);
            return true;
        }

        /// <summary>
        /// Recolors only the Accent resource with the accent color and the over foreground, using
        /// the same load, edit and update cycle as CustomizeTheme.
        /// </summary>
        private static void CustomizeTheme2()
        {
            ApplicationStyleLibrary library = new ApplicationStyleLibrary();
            // Copies the styles StyleManager currently holds into the local library; edits made to
            // the library affect nothing on screen until UpdateStyleManager runs.
            library.LoadFromStyleManager();
            ((AppearanceSettings)library.Resources["Accent"]).Appearance.BackColor = GDIComponents.GetAccentColor();
            ((AppearanceSettings)library.Resources["Accent"]).Appearance.ForeColor = GDIComponents.GetOverForecolor();
            // Pushes the edited library back into StyleManager, which is where styled controls
            // pick the change up.
            library.UpdateStyleManager();
        }

        /// <summary>
        /// Rewrites the loaded theme in one pass. Shared resources are recolored first. Entries for
        /// the chosen set are then reset or added and given view styles and per-state appearances.
        /// Fixed glyphs and the Var_1 list items come last, and then the library is pushed back.
        /// When the same state is assigned twice, the later value wins, so the order of the lines
        /// matters.
        /// </summary>
        private static void CustomizeTheme(string materialStyle = "Default")
        {
            // Each call builds a fresh library holding a copy of the styles, so nothing changes on
            // screen before the final UpdateStyleManager.
            ApplicationStyleLibrary library = new ApplicationStyleLibrary();
            // Needs a theme already loaded in StyleManager, which both loaders ensure by loading
            // first. The resource names indexed in this method, such as Hover, Highlight, SelTab,
            // Background2 and Forecolor Active, are looked up in that theme and cast to
            // AppearanceSettings.
            library.LoadFromStyleManager();
            ((AppearanceSettings)library.Resources["Forecolor Inactive"]).Appearance.ForeColor = Color.FromArgb(160, 160, 160); //disabled arrow color of unfocused scrollbars
            ((AppearanceSettings)library.Resources["Hover"]).Appearance.BackColor = GDIComponents.GetAccentColor();
            ((AppearanceSettings)library.Resources["Hover"]).Appearance.ForeColor = GDIComponents.GetOverForecolor();
            ((AppearanceSettings)library.Resources["Highlight"]).Appearance.BackColor = GDIComponents.GetAccentColor();
            ((AppearanceSettings)library.Resources["Highlight"]).Appearance.ForeColor = GDIComponents.GetOverForecolor();
            ((AppearanceSettings)library.Resources["SelTab"]).Appearance.ImageBackground = GDIComponents.GetSelTabBackground();
            ((AppearanceSettings)library.StyleSets["Default"].RoleStyles["link"].States[RoleState.HotTracked]).Appearance.ForeColor = GDIComponents.GetAccentColor();
            ((AppearanceSettings)library.StyleSets["Default"].RoleStyles["link"].States[RoleState.Normal]).Appearance.ForeColor = GDIComponents.GetAccentColor();
            ((AppearanceSettings)library.StyleSets["Default"].RoleStyles["MessageBoxButton"].States[RoleState.Pressed]).Appearance.BackColor = ControlPaint.Dark(GDIComponents.GetAccentColor());


            // Local copy of the set name, used as the key for every set-specific edit below.
            string _materialStyle = materialStyle;

            //Add control styles
            if (!library.StyleSets[_materialStyle].RoleStyles.Exists("UltraTextEditor")) library.StyleSets[_materialStyle].RoleStyles.Add("UltraTextEditor");
            // Throughout the method, existence is checked before Add, so later indexer lookups
            // find an entry and a repeated load does not try to add one that is already there.
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraTextEditor")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraTextEditor");
            // Both UltraTextEditor entries are reset right after they are ensured, which clears
            // whatever the embedded theme defined for them. Only the component entry is touched
            // again below, to set its view style.
            library.StyleSets[_materialStyle].RoleStyles["UltraTextEditor"].Reset();
            library.StyleSets[_materialStyle].ComponentStyles["UltraTextEditor"].Reset();

            // EditorControl's states and settings in the chosen set are cleared before its states
            // are re-added and filled below, so only the values set in this method remain. The
            // Modern set's EditorControl is cleared as well, whatever set was passed.
            library.StyleSets[_materialStyle].RoleStyles["EditorControl"].ResetStates();
            library.StyleSets[_materialStyle].RoleStyles["EditorControl"].Reset();
            library.StyleSets["Modern"].RoleStyles["EditorControl"].Reset();
            library.StyleSets["Modern"].RoleStyles["EditorControl"].ResetStates();

            // Ensures the role entries that later lines index by name.
            if (!library.StyleSets[_materialStyle].RoleStyles.Exists("EditorControl")) library.StyleSets[_materialStyle].RoleStyles.Add("EditorControl");
            if (!library.StyleSets[_materialStyle].RoleStyles.Exists("UltraProgressBar")) library.StyleSets[_materialStyle].RoleStyles.Add("UltraProgressBar");
            if (!library.StyleSets[_materialStyle].RoleStyles.Exists("DockPaneCaptionButton")) library.StyleSets[_materialStyle].RoleStyles.Add("DockPaneCaptionButton");

            // A state is added only when it is missing, because the casts further down index
            // States by RoleState and need the entry to be there. EditorControl gets Normal,
            // HotTracked and Focused, the three states that receive colors below.
            if (!library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States.Exists(RoleState.Normal)) library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States.Add(RoleState.Normal);
            if (!library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States.Exists(RoleState.HotTracked)) library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States.Add(RoleState.HotTracked);
            if (!library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States.Exists(RoleState.Focused)) library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States.Add(RoleState.Focused);
            if (!library.StyleSets[_materialStyle].RoleStyles.Exists("UltraComboEditor")) library.StyleSets[_materialStyle].RoleStyles.Add("UltraComboEditor");
            if (!library.StyleSets[_materialStyle].RoleStyles["UltraComboEditor"].States.Exists(RoleState.Normal)) library.StyleSets[_materialStyle].RoleStyles["UltraComboEditor"].States.Add(RoleState.Normal);
            if (!library.StyleSets[_materialStyle].RoleStyles.Exists("ComboDropDownButton")) library.StyleSets[_materialStyle].RoleStyles.Add("ComboDropDownButton");
            if (!library.StyleSets[_materialStyle].RoleStyles["ComboDropDownButton"].States.Exists(RoleState.Normal)) library.StyleSets[_materialStyle].RoleStyles["ComboDropDownButton"].States.Add(RoleState.Normal);

            // The drop-down main button gets the same three states as EditorControl, and its
            // Normal state is later styled like the editor so the two look alike.
            if (!library.StyleSets[_materialStyle].RoleStyles.Exists("UltraDropDownButtonMainButton")) library.StyleSets[_materialStyle].RoleStyles.Add("UltraDropDownButtonMainButton");
            if (!library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States.Exists(RoleState.Normal)) library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States.Add(RoleState.Normal);
            if (!library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States.Exists(RoleState.HotTracked)) library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States.Add(RoleState.HotTracked);
            if (!library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States.Exists(RoleState.Focused)) library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States.Add(RoleState.Focused);


            // The Normal state is ensured so the check editor's background image can be replaced
            // further down.
            if (!library.StyleSets[_materialStyle].RoleStyles.Exists("UltraCheckEditor")) library.StyleSets[_materialStyle].RoleStyles.Add("UltraCheckEditor");
            if (!library.StyleSets[_materialStyle].RoleStyles["UltraCheckEditor"].States.Exists(RoleState.Normal)) library.StyleSets[_materialStyle].RoleStyles["UltraCheckEditor"].States.Add(RoleState.Normal);


            // The dark gray HotTracked foreground given to the caption button further down does
            // not last. The Close Buttons section assigns the same state again, and that later
            // value is the one pushed to StyleManager.
            if (!library.StyleSets[_materialStyle].RoleStyles["UltraProgressBar"].States.Exists(RoleState.Normal)) library.StyleSets[_materialStyle].RoleStyles["UltraProgressBar"].States.Add(RoleState.Normal);
            if (!library.StyleSets[_materialStyle].RoleStyles["DockPaneCaptionButton"].States.Exists(RoleState.Normal)) library.StyleSets[_materialStyle].RoleStyles["DockPaneCaptionButton"].States.Add(RoleState.Normal);
            if (!library.StyleSets[_materialStyle].RoleStyles["DockPaneCaptionButton"].States.Exists(RoleState.HotTracked)) library.StyleSets[_materialStyle].RoleStyles["DockPaneCaptionButton"].States.Add(RoleState.HotTracked);

            // Component entries for the editor family, progress bar, radio button and drop-down
            // main button; the view style lines below index each of them.
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraTextEditor")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraTextEditor");
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraComboEditor")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraComboEditor");
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraTimeSpanEditor")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraTimeSpanEditor");
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraZoneTimeEditor")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraZoneTimeEditor");
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraNumericEditor")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraNumericEditor");
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraDateTimeEditor")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraDateTimeEditor");
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraFontNameEditor")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraFontNameEditor");
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraCurrencyEditor")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraCurrencyEditor");
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraMaskedEdit")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraMaskedEdit");
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraColorPicker")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraColorPicker");
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraProgressBar")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraProgressBar");
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("RadioButton")) library.StyleSets[_materialStyle].ComponentStyles.Add("RadioButton");
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("UltraDropDownButtonMainButton")) library.StyleSets[_materialStyle].ComponentStyles.Add("UltraDropDownButtonMainButton");

            // UltraTextEditor alone uses the Office2003 view style. The other editors, the radio
            // button and the drop-down main button use VisualStudio2005, the same view style the
            // whole set receives near the end of the method.
            library.StyleSets[_materialStyle].ComponentStyles["UltraTextEditor"].ViewStyle = ViewStyle.Office2003;
            library.StyleSets[_materialStyle].ComponentStyles["UltraComboEditor"].ViewStyle = ViewStyle.VisualStudio2005;
            library.StyleSets[_materialStyle].ComponentStyles["UltraTimeSpanEditor"].ViewStyle = ViewStyle.VisualStudio2005;
            library.StyleSets[_materialStyle].ComponentStyles["UltraZoneTimeEditor"].ViewStyle = ViewStyle.VisualStudio2005;
            library.StyleSets[_materialStyle].ComponentStyles["UltraNumericEditor"].ViewStyle = ViewStyle.VisualStudio2005;
            library.StyleSets[_materialStyle].ComponentStyles["UltraDateTimeEditor"].ViewStyle = ViewStyle.VisualStudio2005;
            library.StyleSets[_materialStyle].ComponentStyles["UltraFontNameEditor"].ViewStyle = ViewStyle.VisualStudio2005;
            library.StyleSets[_materialStyle].ComponentStyles["UltraCurrencyEditor"].ViewStyle = ViewStyle.VisualStudio2005;
            library.StyleSets[_materialStyle].ComponentStyles["UltraMaskedEdit"].ViewStyle = ViewStyle.VisualStudio2005;
            library.StyleSets[_materialStyle].ComponentStyles["UltraColorPicker"].ViewStyle = ViewStyle.VisualStudio2005;
            library.StyleSets[_materialStyle].ComponentStyles["RadioButton"].ViewStyle = ViewStyle.VisualStudio2005;
            // In the block after this line, the Normal state of EditorControl and of the drop-down
            // main button copies the Background2 color and stretches getEditorBg from the border
            // area. Its stretch margins are (0, 0, 0, 2) in left, top, right, bottom order, so the
            // bottom 2 pixels of the image are not stretched. The hover and focus borders use the
            // accent color, and the button's hover also fills with it.
            library.StyleSets[_materialStyle].ComponentStyles["UltraDropDownButtonMainButton"].ViewStyle = ViewStyle.VisualStudio2005;

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States[RoleState.Normal]).Appearance.BorderColor = GDIComponents.GetAccentColor();

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States[RoleState.Normal]).Appearance.BackColor = ((AppearanceSettings)library.Resources["Background2"]).Appearance.BackColor;
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States[RoleState.Normal]).Appearance.ForeColor = ((AppearanceSettings)library.Resources["Forecolor Active"]).Appearance.ForeColor;
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States[RoleState.Normal]).Appearance.ImageBackground = GDIComponents.getEditorBg();
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States[RoleState.Normal]).Appearance.ImageBackgroundStyle = ImageBackgroundStyle.Stretched;
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States[RoleState.Normal]).Appearance.ImageBackgroundOrigin = ImageBackgroundOrigin.BorderArea;
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States[RoleState.Normal]).Appearance.ImageBackgroundStretchMargins = new ImageBackgroundStretchMargins(0, 0, 0, 2);

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States[RoleState.HotTracked]).Appearance.BackColor = ((AppearanceSettings)library.Resources["Background2"]).Appearance.BackColor;
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States[RoleState.HotTracked]).Appearance.BorderColor = GDIComponents.GetAccentColor();

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["EditorControl"].States[RoleState.Focused]).Appearance.BorderColor = GDIComponents.GetAccentColor();

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States[RoleState.Normal]).Appearance.BackColor = ((AppearanceSettings)library.Resources["Background2"]).Appearance.BackColor;
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States[RoleState.Normal]).Appearance.ImageBackground = GDIComponents.getEditorBg();
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States[RoleState.Normal]).Appearance.ImageVAlign = VAlign.Bottom;
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States[RoleState.Normal]).Appearance.ImageBackgroundStyle = ImageBackgroundStyle.Stretched;
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States[RoleState.Normal]).Appearance.ImageBackgroundOrigin = ImageBackgroundOrigin.BorderArea;
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States[RoleState.Normal]).Appearance.ImageBackgroundStretchMargins = new ImageBackgroundStretchMargins(0, 0, 0, 2);

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States[RoleState.HotTracked]).Appearance.ForeColor = GDIComponents.GetOverForecolor();
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States[RoleState.HotTracked]).Appearance.BackColor = GDIComponents.GetAccentColor();
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States[RoleState.HotTracked]).Appearance.BorderColor = GDIComponents.GetAccentColor();

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraDropDownButtonMainButton"].States[RoleState.Focused]).Appearance.BorderColor = GDIComponents.GetAccentColor();

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraComboEditor"].States[RoleState.Normal]).Appearance.ImageBackground = GDIComponents.getEditorBg();

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["ComboDropDownButton"].States[RoleState.Normal]).Appearance.ForeColor = GDIComponents.GetAccentColor();

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraCheckEditor"].States[RoleState.Normal]).Appearance.ImageBackground = new Bitmap(1, 1);

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraProgressBar"].States[RoleState.Normal]).Appearance.ImageBackground = new Bitmap(1, 1);

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["DockPaneCaptionButton"].States[RoleState.HotTracked]).Appearance.ForeColor = Color.FromArgb(38, 38, 38);

            // Glyphs go to fixed set names whatever set materialStyle names: Modern gets the
            // modern check box glyphs, and Default gets the classic check box and the radio button
            // glyphs.
            library.StyleSets["Modern"].ComponentStyles["UltraCheckEditor"].CheckBoxGlyphInfo = GDIComponents.GetCheckBoxImageGlyphInfo_Modern();


            library.StyleSets["Default"].ComponentStyles["UltraCheckEditor"].CheckBoxGlyphInfo = GDIComponents.GetCheckBoxImageGlyphInfo_Classic();

            library.StyleSets["Default"].ComponentStyles["UltraOptionSet"].RadioButtonGlyphInfo = GDIComponents.GetRadioButtonImageGlyphInfo();

            //Close Buttons
            if (library.StyleSets[_materialStyle].RoleStyles.Exists("DockPaneCaptionButton")) library.StyleSets[_materialStyle].RoleStyles["DockPaneCaptionButton"].Reset(); else library.StyleSets[_materialStyle].RoleStyles.Add("DockPaneCaptionButton");
            // After the reset or add, HotTracked is re-created if it is missing, because the next
            // line writes to it. Its over foreground replaces the dark gray that was set earlier
            // for the same state.
            if (!library.StyleSets[_materialStyle].RoleStyles["DockPaneCaptionButton"].States.Exists(RoleState.HotTracked)) library.StyleSets[_materialStyle].RoleStyles["DockPaneCaptionButton"].States.Add(RoleState.HotTracked);
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["DockPaneCaptionButton"].States[RoleState.HotTracked]).Appearance.ForeColor = GDIComponents.GetOverForecolor();

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraStatusBar"].States[RoleState.Normal]).Appearance.ForeColor = GDIComponents.GetOverForecolor();

            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["TrackBarTickmarks"].States[RoleState.Normal]).Appearance.ImageBackground = new Bitmap(1, 1);

            // TrackBarThumb is reset, then reset again or added, so its appearance is rebuilt from
            // the values below. Each of three states gets a thumb image drawn in the accent color:
            // HotTracked maps to MouseOver and Pressed to MouseDown. Only Normal sets the
            // transparent back color and the centered alignment.
            library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].Reset();
            if (library.StyleSets[_materialStyle].RoleStyles.Exists("TrackBarThumb")) library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].Reset(); else library.StyleSets[_materialStyle].RoleStyles.Add("TrackBarThumb");
            if (!library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].States.Exists(RoleState.Normal)) library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].States.Add(RoleState.Normal);
            if (!library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].States.Exists(RoleState.HotTracked)) library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].States.Add(RoleState.HotTracked);
            if (!library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].States.Exists(RoleState.Pressed)) library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].States.Add(RoleState.Pressed);
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].States[RoleState.Normal]).Appearance.BackColor = Color.Transparent;
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].States[RoleState.Normal]).Appearance.Image = GDIComponents.GetTrackBarThumb(enumRoleState.Normal, GDIComponents.GetAccentColor());
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].States[RoleState.HotTracked]).Appearance.Image = GDIComponents.GetTrackBarThumb(enumRoleState.MouseOver, GDIComponents.GetAccentColor());
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].States[RoleState.Pressed]).Appearance.Image = GDIComponents.GetTrackBarThumb(enumRoleState.MouseDown, GDIComponents.GetAccentColor());
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].States[RoleState.Normal]).Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["TrackBarThumb"].States[RoleState.Normal]).Appearance.ImageVAlign = VAlign.Middle;
            // The component entry is ensured after the role entry; nothing later in this method
            // writes to it.
            if (!library.StyleSets[_materialStyle].ComponentStyles.Exists("TrackBarThumb")) library.StyleSets[_materialStyle].ComponentStyles.Add("TrackBarThumb");

            // Sets the whole chosen set to VisualStudio2005. The next line, like the check editor,
            // progress bar and tick-mark lines above, replaces the theme's background image with a
            // new 1x1 bitmap. GDI+ creates that bitmap as one transparent 32bpp ARGB pixel, so no
            // theme image shows.
            library.StyleSets[_materialStyle].ViewStyle = ViewStyle.VisualStudio2005;
            ((AppearanceSettings)library.StyleSets[_materialStyle].RoleStyles["UltraTrackBar"].States[RoleState.Normal]).Appearance.ImageBackground = new Bitmap(1, 1);

            // In the Var_1 set, list view items get a black background when normal. When active
            // they get a transparent background, white text and a transparent border, with both
            // states ensured first.
            if (!library.StyleSets["Var_1"].RoleStyles.Exists("ListViewItem")) library.StyleSets["Var_1"].RoleStyles.Add("ListViewItem");
            if (!library.StyleSets["Var_1"].RoleStyles["ListViewItem"].States.Exists(RoleState.Active)) library.StyleSets["Var_1"].RoleStyles["ListViewItem"].States.Add(RoleState.Active);
            if (!library.StyleSets["Var_1"].RoleStyles["ListViewItem"].States.Exists(RoleState.Normal)) library.StyleSets["Var_1"].RoleStyles["ListViewItem"].States.Add(RoleState.Normal);
            ((AppearanceSettings)library.StyleSets["Var_1"].RoleStyles["ListViewItem"].States[RoleState.Normal]).Appearance.BackColor = Color.Black;
            ((AppearanceSettings)library.StyleSets["Var_1"].RoleStyles["ListViewItem"].States[RoleState.Active]).Appearance.BackColor = Color.Transparent;
            ((AppearanceSettings)library.StyleSets["Var_1"].RoleStyles["ListViewItem"].States[RoleState.Active]).Appearance.ForeColor = Color.White;
            ((AppearanceSettings)library.StyleSets["Var_1"].RoleStyles["ListViewItem"].States[RoleState.Active]).Appearance.BorderAlpha = Alpha.Transparent;

            // Without this call, every edit above would stay in the local library copy and the
            // loaded theme would show unchanged.
            library.UpdateStyleManager();
        }
    }
}
