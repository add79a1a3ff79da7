using System.Drawing;

namespace Telvato.CommonControls.ModelForms
{
    public static class Statics
    {
        /// <summary>
        /// The icon that the secondary forms take on Load. Null until the host program sets it.
        /// </summary>
        public static Icon DefaultWindowIcon { get; set; }
    }
}
