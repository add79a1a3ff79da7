using System;

namespace Telvato.Extensibility.Ui
{
	/// <summary>
	/// A plugin extension with user policies: a superuser gets all of them, any other user the
	/// "Plugin" policy node whose UUID matches.
	/// </summary>
	public interface IExtensibility
	{
		Guid UUID { get; }
		void SetSuperuser();
		void SetPolicyValues(string xmlPolicy);
	}
}
