/*
 * Holds a selected Item with an OriginalItem, an InitialLocation and Vector3 nodes, and defines
 * how selections compare: == by Item alone, Equals also by OriginalItem and InitialLocation, and
 * CompareTo by Item's own order.
 */
using System;
using System.Collections.Generic;

namespace Telvato.CommonControls.DxAreaSharp
{
	public class strucSelection : IComparable
	{
		#region Private variables
		private SharpDX.Vector3 m_InitialLocation;
		private Classes.GenericObject m_Item;
		private Classes.GenericObject m_OriginalItem;
		#endregion

		#region Public fields
		/// <summary>
		/// None of the comparisons below look at this list, so selections with different nodes can
		/// still match.
		/// </summary>
		public List<SharpDX.Vector3> nodes = new List<SharpDX.Vector3>();
		#endregion

		#region Constructor
		public strucSelection()
		{}
		#endregion

		#region Properties
		public SharpDX.Vector3 InitialLocation
		{
			get{return m_InitialLocation;}
			set{m_InitialLocation = value;}
		}

		public Classes.GenericObject Item
		{
			get{return m_Item;}
			set{m_Item = value;}
		}

		public Classes.GenericObject OriginalItem
		{
			get{return m_OriginalItem;}
			set{m_OriginalItem = value;}
		}
		#endregion

		#region Operators
		public static bool operator !=(strucSelection a, strucSelection b)
		{
			return !(a == b);
		}

		public static bool operator ==(strucSelection a, strucSelection b)
		{
			if (ReferenceEquals(a,b))
				return true;

			// Casting to object keeps these null checks from calling this operator again.
			if (((object)a == null) || ((object)b == null))
				return false;

			// Uses the equality defined for Classes.GenericObject.
			return a.m_Item == b.m_Item;
		}
		#endregion

		#region Interface IComparable
		public int CompareTo(object obj)
		{
			if (obj is strucSelection)
			{
				var other = obj as strucSelection;
				return Item.CompareTo(other.Item);
			}
			// Any argument that is not a selection yields -1, placing this instance first.
			return -1;
		}
		#endregion

		#region Overrides
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null,obj))
				return false;

			// Exact runtime types must match, so a derived instance never equals a base one.
			if (GetType() != obj.GetType())
				return false;

			var other = (strucSelection)obj;
			if (!object.Equals(m_Item,other.m_Item))
				return false;

			if (!object.Equals(m_OriginalItem,other.m_OriginalItem))
				return false;

			// The Vector3 locations are compared by value.
			if (!object.Equals(m_InitialLocation,other.m_InitialLocation))
				return false;

			return true;
		}
		#endregion

	}
}
