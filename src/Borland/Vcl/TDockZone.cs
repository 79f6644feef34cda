using System;
using System.Collections.Generic;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// One node of a dock tree. A leaf holds a docked control; an inner zone splits its rectangle
	/// among its children: doHorizontal stacks them top to bottom, doVertical puts them side by
	/// side.
	/// </summary>
	[TUnitName("Borland.Vcl.Controls")]
	public class TDockZone
	{
		internal TDockTree FTree;
		internal TDockZone FParentZone;
		internal List<TDockZone> FChildZones = new List<TDockZone>();
		internal TControl FChildControl;
		internal TDockOrientation FOrientation;
		internal TRect FBounds;

		public TDockZone(TDockTree Tree)
		{
			FTree = Tree;
		}

		public TDockTree Tree
		{
			get { return FTree; }
		}

		public TDockZone ParentZone
		{
			get { return FParentZone; }
		}

		public TControl ChildControl
		{
			get { return FChildControl; }
		}

		public TDockOrientation Orientation
		{
			get { return FOrientation; }
		}

		public int ChildCount
		{
			get { return FChildZones.Count; }
		}

		public TDockZone get_ChildZones(int Index)
		{
			return FChildZones[Index];
		}

		/// <summary>
		/// A leaf is visible while its control is; an inner zone while any child is.
		/// </summary>
		public bool Visible
		{
			get
			{
				if (FChildControl != null)
					return FChildControl.Visible;
				foreach (TDockZone Zone in FChildZones)
					if (Zone.Visible)
						return true;
				return false;
			}
		}

		public int VisibleChildCount
		{
			get
			{
				int Result = 0;
				foreach (TDockZone Zone in FChildZones)
					if (Zone.Visible)
						Result++;
				return Result;
			}
		}

		/// <summary>
		/// The zone's rectangle in the dock site's client coordinates, as last laid out.
		/// </summary>
		public TRect Bounds
		{
			get { return FBounds; }
		}

		public int Left { get { return FBounds.Left; } }
		public int Top { get { return FBounds.Top; } }
		public int Width { get { return FBounds.Right - FBounds.Left; } }
		public int Height { get { return FBounds.Bottom - FBounds.Top; } }

		internal void InsertZone(int Index, TDockZone Zone)
		{
			Zone.FParentZone = this;
			FChildZones.Insert(Index, Zone);
		}

		internal void RemoveZone(TDockZone Zone)
		{
			FChildZones.Remove(Zone);
			Zone.FParentZone = null;
		}

		/// <summary>
		/// Takes the rectangle R and shares it equally among the visible children along the
		/// zone's orientation; the last one takes what rounding leaves.
		/// </summary>
		internal void LayOut(TRect R)
		{
			FBounds = R;
			int Count = VisibleChildCount;
			if (Count == 0)
				return;
			bool Stacked = FOrientation != TDockOrientation.doVertical;
			int Total = Stacked ? R.Bottom - R.Top : R.Right - R.Left;
			int Pos = Stacked ? R.Top : R.Left;
			int Done = 0;
			foreach (TDockZone Zone in FChildZones)
			{
				if (!Zone.Visible)
					continue;
				Done++;
				int Size = Done == Count ? (Stacked ? R.Bottom : R.Right) - Pos : Total / Count;
				TRect ZR = R;
				if (Stacked)
				{
					ZR.Top = Pos;
					ZR.Bottom = Pos + Size;
				}
				else
				{
					ZR.Left = Pos;
					ZR.Right = Pos + Size;
				}
				Zone.LayOut(ZR);
				Pos += Size;
			}
		}
	}
}
