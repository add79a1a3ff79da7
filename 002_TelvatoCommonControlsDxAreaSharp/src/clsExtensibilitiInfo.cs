/*
 * Plain data holder pairing an arbitrary payload with an extension key, external flag and device
 * code.
 */
using System;
namespace Telvato.CommonControls.DxAreaSharp
{
	public class clsExtensibilitiInfo
	{
		public object Data
		{
			get;
			set;
		}
		public Guid ExtensionGuidKey
		{
			get;
			set;
		}
		public bool ExternalComponent
		{
			get;
			set;
		}
		public int PluginDeviceCode
		{
			get;
			set;
		}
	}
}
