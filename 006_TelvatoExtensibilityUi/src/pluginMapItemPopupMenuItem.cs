/*
 * Holds one popup menu entry for a plugin map item: image, text, key, tag and a list of nested
 * child entries.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Telvato.Extensibility.Ui
{
    public class pluginMapItemPopupMenuItem
	{
		public List<pluginMapItemPopupMenuItem> Items { get; set; }

		public pluginMapItemPopupMenuItem()
		{
			Items = new List<pluginMapItemPopupMenuItem>();
		}

		public Image Image { get; set; }
		public string Text { get; set; }
		public string Key { get; set; }
		public object Tag { get; set; }

	}

}
