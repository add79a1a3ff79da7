using System.Windows.Forms;
using System.Xml.Linq;

namespace Telvato.Extensibility.DeviceCommands
{
	/// <summary>
	/// A settings panel that gives its parameters as XML and tells how it docks.
	/// </summary>
	public interface IXmlPanel
	{
		XDocument getParamXml();
		DockStyle DefaultDockMode { get; }
	}
}
