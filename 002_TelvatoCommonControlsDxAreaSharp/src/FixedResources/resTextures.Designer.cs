using System.Drawing;
using System.Resources;

namespace Telvato.CommonControls.DxAreaSharp.FixedResources
{
    /// <summary>
    /// Strongly typed access to the images in resTextures.resx. Every entry is an image, since the
    /// textures manager turns the whole set into textures.
    /// </summary>
    internal class resTextures
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Telvato.CommonControls.DxAreaSharp.FixedResources.resTextures", typeof(resTextures).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// One white pixel, stretched to fill rectangles.
        /// </summary>
        internal static Bitmap WhitePixel
        {
            get { return (Bitmap)ResourceManager.GetObject("WhitePixel"); }
        }

        internal static Bitmap GameControl16
        {
            get { return (Bitmap)ResourceManager.GetObject("GameControl16"); }
        }

        internal static Bitmap Led_Fixed
        {
            get { return (Bitmap)ResourceManager.GetObject("Led_Fixed"); }
        }

        internal static Bitmap Led_Variable
        {
            get { return (Bitmap)ResourceManager.GetObject("Led_Variable"); }
        }

        internal static Bitmap Led_Halo
        {
            get { return (Bitmap)ResourceManager.GetObject("Led_Halo"); }
        }
    }
}
