/*
 * Plain data holder for a map view: rectangular bounds, 3D center point, default flag, key and
 * name.
 */
using SharpDX;
using System;
using System.Windows;
namespace Telvato.CommonControls.DxAreaSharp
{
	public class MapView
	{
		public System.Windows.Rect Bounds
		{
			get;
			set;
		}
		public Vector3 CenterPoint
		{
			get;
			set;
		}
		public bool DefaultView
		{
			get;
			set;
		}
		public Guid Key
		{
			get;
			set;
		}
		public string Name
		{
			get;
			set;
		}
	}
}
