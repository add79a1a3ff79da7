/*
 * Declares what a plugin message manager offers: a settable command, a read-only device code, and
 * resource lookups by string or integer key that take an explicit culture or none.
 */
using Telvato.Extensibility.PluginCommands;
using System;

namespace Telvato.Extensibility.PluginMessages
{
	public interface IPluginMsgManager
	{
		ICommands Command { set; get; }
		int DeviceCode { get; }

		String getResource(String key, Parameters parameters);
		/// <summary>
		/// Parameters also carries a SpecificCulture, and this contract leaves open which culture
		/// takes precedence.
		/// </summary>
		String getResource(String key, System.Globalization.CultureInfo cultureInfo, Parameters parameters);
		String getResource(Int32 key, Parameters parameters);
		String getResource(Int32 key, System.Globalization.CultureInfo cultureInfo, Parameters parameters);
		System.Resources.ResourceSet getResourceSet(System.Globalization.CultureInfo cultureInfo, Boolean createIfNotExists, Boolean tryParents);

	}
}
