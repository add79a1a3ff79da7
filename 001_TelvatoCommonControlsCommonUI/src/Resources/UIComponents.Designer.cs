namespace Telvato.CommonControls.CommonUI.Resources
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The bundled theme library and the images that the glyph builders draw on top of.
    /// </summary>
    internal class UIComponents
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Telvato.CommonControls.CommonUI.Resources.UIComponents", typeof(UIComponents).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The theme library that ACUI.LoadTheme hands to the style manager.
        /// </summary>
        internal static byte[] IGTheme
        {
            get { return (byte[])ResourceManager.GetObject("IGTheme"); }
        }

        /// <summary>
        /// The 16x16 tick of the classic checked glyph.
        /// </summary>
        internal static Bitmap Tick16
        {
            get { return (Bitmap)ResourceManager.GetObject("Tick16"); }
        }

        /// <summary>
        /// The 10x10 knob of the modern glyph.
        /// </summary>
        internal static Bitmap CheckCircle
        {
            get { return (Bitmap)ResourceManager.GetObject("CheckCircle"); }
        }
    }
}
