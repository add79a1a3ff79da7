/*
 * Output formats that Parameters.OutputFormat can select.
 */
namespace Telvato.Extensibility.PluginMessages
{
	public enum enumOutputFormat
	{
		/// <summary>
		/// As the first member with value 0, it is the default when OutputFormat is never set.
		/// </summary>
		TextPlain,
		RichTextFormat
	}
}
