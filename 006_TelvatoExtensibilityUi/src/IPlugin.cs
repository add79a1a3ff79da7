using Telvato.Extensibility.PluginMessages;

namespace Telvato.Extensibility.Ui
{
	/// <summary>
	/// A device plugin as the host loads it: named, started by Init, closed by Dispose, and
	/// asked for its message texts by int or string key.
	/// </summary>
	public interface IPlugin
	{
		string Name { get; }
		string VisibleName { get; }
		void Init();
		void Dispose();
		string getResource(int key, Parameters parameters);
		string getResource(string key, Parameters parameters);
	}
}
