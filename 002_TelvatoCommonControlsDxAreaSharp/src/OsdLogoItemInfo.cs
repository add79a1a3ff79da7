/*
 * A plain data holder that pairs a file name with a horizontal and a vertical alignment and a
 * margin; it has no logic of its own.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Telvato.CommonControls.DxAreaSharp
{
    public class OsdLogoItemInfo
    {
        public string FileName { get; set; }
        public HorizontalAlignment HAlign { get; set; }
        public VerticalAlignment VAlign { get; set; }
        public Padding Margin { get; set; }
    }
}
