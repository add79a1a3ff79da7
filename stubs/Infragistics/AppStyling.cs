// Stand-in for Infragistics.Win.AppStyling (Infragistics WinForms, which no registry serves): a plain
// in-memory style library. Entries are created on demand and keep what is set; nothing is restyled.
using System.Collections.Generic;
using System.IO;

namespace Infragistics.Win.AppStyling
{
    public enum RoleState { Normal, Active, Focused, HotTracked, Pressed }

    /// <summary>Named entries; the indexer creates a missing entry, as the callers index without checking.</summary>
    public class NamedCollection<TKey, T> where T : new()
    {
        private readonly Dictionary<TKey, T> _items = new Dictionary<TKey, T>();

        public T this[TKey name] { get { return Exists(name) ? _items[name] : Add(name); } }
        public bool Exists(TKey name) { return _items.ContainsKey(name); }
        public T Add(TKey name) { return _items[name] = new T(); }
        internal void Clear() { _items.Clear(); }
    }

    public class AppearanceSettings
    {
        public Appearance Appearance { get; } = new Appearance();
    }

    public class RoleStyleSettings
    {
        public NamedCollection<RoleState, AppearanceSettings> States { get; } = new NamedCollection<RoleState, AppearanceSettings>();
        /// <summary>A role holds only its states here, so a reset drops them.</summary>
        public void Reset() { States.Clear(); }
        public void ResetStates() { States.Clear(); }
    }

    public class ComponentStyleSettings
    {
        public ViewStyle ViewStyle { get; set; }
        public CheckBoxImageGlyphInfo CheckBoxGlyphInfo { get; set; }
        public RadioButtonImageGlyphInfo RadioButtonGlyphInfo { get; set; }
        public void Reset()
        {
            ViewStyle = ViewStyle.Default;
            CheckBoxGlyphInfo = null;
            RadioButtonGlyphInfo = null;
        }
    }

    public class StyleSetSettings
    {
        public NamedCollection<string, RoleStyleSettings> RoleStyles { get; } = new NamedCollection<string, RoleStyleSettings>();
        public NamedCollection<string, ComponentStyleSettings> ComponentStyles { get; } = new NamedCollection<string, ComponentStyleSettings>();
        public ViewStyle ViewStyle { get; set; }
    }

    /// <summary>
    /// A working copy of the style manager's library: LoadFromStyleManager takes the manager's
    /// entries and UpdateStyleManager hands them back.
    /// </summary>
    public class ApplicationStyleLibrary
    {
        public NamedCollection<string, AppearanceSettings> Resources { get; private set; } = new NamedCollection<string, AppearanceSettings>();
        public NamedCollection<string, StyleSetSettings> StyleSets { get; private set; } = new NamedCollection<string, StyleSetSettings>();

        public void LoadFromStyleManager()
        {
            Resources = Runtime.StyleManager.Library.Resources;
            StyleSets = Runtime.StyleManager.Library.StyleSets;
        }

        public void UpdateStyleManager()
        {
            Runtime.StyleManager.Library = this;
        }
    }

    public class AppStyleComponentRole
    {
        public string StyleSetName { get; set; }
    }

    public interface ISupportAppStyling
    {
        AppStyleComponentRole ComponentRole { get; }
    }
}

namespace Infragistics.Win.AppStyling.Runtime
{
    /// <summary>Holds the application's style library.</summary>
    public static class StyleManager
    {
        internal static ApplicationStyleLibrary Library { get; set; } = new ApplicationStyleLibrary();

        /// <summary>Starts again from an empty library; the stream's styles are not read.</summary>
        public static void Load(Stream stream, bool raiseEvents, string fileName)
        {
            Library = new ApplicationStyleLibrary();
        }
    }
}
