using System.Drawing;
using System.Resources;

namespace Telvato.CommonControls.DxAreaSharp.Properties
{
    /// <summary>
    /// Strongly typed access to the images in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Telvato.CommonControls.DxAreaSharp.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// The 64 x 64 wait spinner.
        /// </summary>
        internal static Bitmap Loading64
        {
            get { return (Bitmap)ResourceManager.GetObject("Loading64"); }
        }
    }
}
