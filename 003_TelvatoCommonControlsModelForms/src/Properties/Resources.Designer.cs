namespace Telvato.CommonControls.ModelForms.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The images that the forms and controls of this part show.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Telvato.CommonControls.ModelForms.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap NoteInformation
        {
            get { return (Bitmap)ResourceManager.GetObject("NoteInformation"); }
        }

        internal static Bitmap WindowInformation48
        {
            get { return (Bitmap)ResourceManager.GetObject("WindowInformation48"); }
        }

        internal static Bitmap EyeLight
        {
            get { return (Bitmap)ResourceManager.GetObject("EyeLight"); }
        }

        internal static Bitmap Delete16d
        {
            get { return (Bitmap)ResourceManager.GetObject("Delete16d"); }
        }

        internal static Bitmap Search
        {
            get { return (Bitmap)ResourceManager.GetObject("Search"); }
        }

        internal static Bitmap AddNew16d
        {
            get { return (Bitmap)ResourceManager.GetObject("AddNew16d"); }
        }

        internal static Bitmap DataEdit16w
        {
            get { return (Bitmap)ResourceManager.GetObject("DataEdit16w"); }
        }

        internal static Bitmap DataSynchronize16d
        {
            get { return (Bitmap)ResourceManager.GetObject("DataSynchronize16d"); }
        }
    }
}
