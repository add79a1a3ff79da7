namespace Telvato.Extensibility.DeviceCommands
{
	/// <summary>
	/// Where the XML handed to pnlPropsPanel.setXml comes from.
	/// </summary>
	public enum enumXmlSourceType
	{
	}
}
