using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// The default dock manager: keeps the controls docked in a site as a tree of zones and lays
	/// them out over the site's client area.
	/// </summary>
	[TUnitName("Borland.Vcl.Controls")]
	public class TDockTree : IDockManager
	{
		internal TWinControl FDockSite;
		internal TDockZone FTopZone;
		internal int FUpdateCount;
		internal bool FDirty;
		internal TRect FOldRect;

		public TDockTree(TWinControl DockSite)
		{
			FDockSite = DockSite;
			FTopZone = new TDockZone(this);
			FTopZone.FOrientation = TDockOrientation.doVertical;
		}

		public TWinControl DockSite
		{
			get { return FDockSite; }
		}

		public TDockZone TopZone
		{
			get { return FTopZone; }
		}

		public void BeginUpdate()
		{
			FUpdateCount++;
		}

		/// <summary>
		/// The last EndUpdate lays the tree out again if it changed meanwhile.
		/// </summary>
		public void EndUpdate()
		{
			if (FUpdateCount > 0)
				FUpdateCount--;
			if (FUpdateCount == 0 && FDirty)
				ResetBounds(true);
		}

		/// <summary>
		/// Calls Proc for Zone and every zone below it, parents before children.
		/// </summary>
		public void ForEachAt(TDockZone Zone, TForEachZoneProc Proc)
		{
			ForEachZoneState State = default(ForEachZoneState);
			State.Proc = Proc;
			Walk(Zone ?? FTopZone, ref State);
		}

		private static void Walk(TDockZone Zone, ref ForEachZoneState State)
		{
			State.Proc(Zone);
			for (int I = 0; I < Zone.ChildCount; I++)
				Walk(Zone.get_ChildZones(I), ref State);
		}

		/// <summary>
		/// The leaf zone holding Control, or null.
		/// </summary>
		public TDockZone FindControlZone(TControl Control)
		{
			CtlZoneHolder Holder = default(CtlZoneHolder);
			if (Control != null)
				ForEachAt(null, delegate (TDockZone Zone)
				{
					if (Holder.CtlZone == null && object.Equals(Zone.FChildControl, Control))
						Holder.CtlZone = Zone;
				});
			return Holder.CtlZone;
		}

		/// <summary>
		/// Adds Control beside DropCtl (or along the whole site when DropCtl is not docked here):
		/// alLeft/alRight put it side by side, alTop/alBottom above or below, anything else after
		/// the existing zones.
		/// </summary>
		public virtual void InsertControl(TControl Control, TAlign InsertAt, TControl DropCtl)
		{
			if (Control == null)
				return;
			if (FindControlZone(Control) != null)
				RemoveControl(Control);
			TDockZone NewZone = new TDockZone(this);
			NewZone.FChildControl = Control;
			TDockZone Target = FindControlZone(DropCtl);
			if (Target == null)
			{
				if (FTopZone.FChildControl != null)
					Wrap(FTopZone);
				Target = FTopZone;
			}
			if (Target.ChildCount == 0 && Target.FChildControl == null)
			{
				// An empty tree: the new leaf is the root's first child.
				Target.InsertZone(0, NewZone);
			}
			else
			{
				bool Before = InsertAt == TAlign.alLeft || InsertAt == TAlign.alTop;
				TDockOrientation Orient = (InsertAt == TAlign.alTop || InsertAt == TAlign.alBottom) ? TDockOrientation.doHorizontal : TDockOrientation.doVertical;
				TDockZone Parent = Target.FChildControl != null ? Target.FParentZone : null;
				if (Target.FChildControl == null)
				{
					// The whole site: with one child or the same orientation the root just takes
					// one more child, else the root's content moves one level down.
					if (Target.ChildCount > 1 && Target.FOrientation != Orient)
						Wrap(Target);
					Target.FOrientation = Orient;
					Target.InsertZone(Before ? 0 : Target.ChildCount, NewZone);
				}
				else if (Parent.ChildCount == 1 || Parent.FOrientation == Orient)
				{
					Parent.FOrientation = Orient;
					int Index = Parent.FChildZones.IndexOf(Target);
					Parent.InsertZone(Before ? Index : Index + 1, NewZone);
				}
				else
				{
					// Split the target leaf: an inner zone of the new orientation takes its place
					// and holds both leaves.
					TDockZone Split = new TDockZone(this);
					Split.FOrientation = Orient;
					int Index = Parent.FChildZones.IndexOf(Target);
					Parent.RemoveZone(Target);
					Parent.InsertZone(Index, Split);
					Split.InsertZone(0, Target);
					Split.InsertZone(Before ? 0 : 1, NewZone);
				}
			}
			FDirty = true;
			if (FUpdateCount == 0)
				ResetBounds(true);
		}

		/// <summary>
		/// Moves the content of Zone into a new single child of it.
		/// </summary>
		private void Wrap(TDockZone Zone)
		{
			TDockZone Inner = new TDockZone(this);
			Inner.FOrientation = Zone.FOrientation;
			Inner.FChildControl = Zone.FChildControl;
			Zone.FChildControl = null;
			while (Zone.ChildCount > 0)
			{
				TDockZone Child = Zone.get_ChildZones(0);
				Zone.RemoveZone(Child);
				Inner.InsertZone(Inner.ChildCount, Child);
			}
			Zone.InsertZone(0, Inner);
		}

		/// <summary>
		/// Takes Control's leaf out; an inner zone left with a single child is replaced by it.
		/// </summary>
		public virtual void RemoveControl(TControl Control)
		{
			TDockZone Zone = FindControlZone(Control);
			if (Zone == null)
				return;
			TDockZone Parent = Zone.FParentZone;
			Parent.RemoveZone(Zone);
			while (Parent != null && Parent.ChildCount == 1)
			{
				TDockZone Only = Parent.get_ChildZones(0);
				if (Parent.FParentZone != null)
				{
					TDockZone Grand = Parent.FParentZone;
					int Index = Grand.FChildZones.IndexOf(Parent);
					Grand.RemoveZone(Parent);
					Parent.RemoveZone(Only);
					Grand.InsertZone(Index, Only);
					Parent = Grand;
				}
				else if (Only.ChildCount > 0)
				{
					// The root takes over the content of its only inner child.
					Parent.RemoveZone(Only);
					Parent.FOrientation = Only.FOrientation;
					while (Only.ChildCount > 0)
					{
						TDockZone Child = Only.get_ChildZones(0);
						Only.RemoveZone(Child);
						Parent.InsertZone(Parent.ChildCount, Child);
					}
				}
				else
					break;
			}
			FDirty = true;
			if (FUpdateCount == 0)
				ResetBounds(true);
		}

		private TRect SiteClientRect()
		{
			if (FDockSite.HandleAllocated())
				return FDockSite.GetClientRect();
			return Borland.Vcl.Units.Types.Rect(0, 0, FDockSite.Width, FDockSite.Height);
		}

		/// <summary>
		/// Lays the zones out over the site's client area and moves each docked control into its
		/// zone; without Force this happens only when the tree or the client area changed.
		/// </summary>
		public void ResetBounds(bool Force)
		{
			if (FUpdateCount > 0)
			{
				FDirty = true;
				return;
			}
			TRect R = SiteClientRect();
			if (!Force && !FDirty && R.Left == FOldRect.Left && R.Top == FOldRect.Top && R.Right == FOldRect.Right && R.Bottom == FOldRect.Bottom)
				return;
			FOldRect = R;
			FDirty = false;
			FTopZone.LayOut(R);
			ForEachAt(null, delegate (TDockZone Zone)
			{
				if (Zone.FChildControl != null && Zone.Visible)
				{
					TRect B = Zone.FBounds;
					Zone.FChildControl.SetBounds(B.Left, B.Top, B.Right - B.Left, B.Bottom - B.Top);
				}
			});
		}

		/// <summary>
		/// Control's zone in the site's client coordinates; false when it is not docked here.
		/// </summary>
		public bool GetControlBounds(TControl Control, out TRect CtlBounds)
		{
			TDockZone Zone = FindControlZone(Control);
			CtlBounds = Zone != null ? Zone.FBounds : default(TRect);
			return Zone != null;
		}

		/// <summary>
		/// The screen rectangle Client would take if dropped at DropAlign of DropCtl: that half of
		/// DropCtl's zone, or the site's whole client area when DropCtl is not docked here.
		/// </summary>
		public virtual void PositionDockRect(TControl Client, TControl DropCtl, TAlign DropAlign, ref TRect DockRect)
		{
			TRect R;
			if (!GetControlBounds(DropCtl, out R))
				R = SiteClientRect();
			else
			{
				switch (DropAlign)
				{
					case TAlign.alLeft: R.Right = R.Left + (R.Right - R.Left) / 2; break;
					case TAlign.alRight: R.Left = R.Left + (R.Right - R.Left) / 2; break;
					case TAlign.alTop: R.Bottom = R.Top + (R.Bottom - R.Top) / 2; break;
					case TAlign.alBottom: R.Top = R.Top + (R.Bottom - R.Top) / 2; break;
				}
			}
			if (FDockSite.HandleAllocated())
				Borland.Vcl.Units.Windows.MapWindowPoints(FDockSite.Handle, 0u, ref R, 2u);
			DockRect = R;
		}

		/// <summary>
		/// Draws an edge around each docked control's zone.
		/// </summary>
		public void PaintSite([HDC] uint DC)
		{
			ForEachAt(null, delegate (TDockZone Zone)
			{
				if (Zone.FChildControl != null && Zone.Visible)
				{
					TRect R = Zone.FBounds;
					// EDGE_ETCHED, BF_RECT
					Borland.Vcl.Units.Windows.DrawEdge(DC, ref R, 6u, 15u);
				}
			});
		}

		/// <summary>
		/// Writes the tree: per zone its kind (0 inner, 1 leaf), orientation, then the docked
		/// control's name or the child count and the children.
		/// </summary>
		public void SaveToStream(TStream Stream)
		{
			using (BinaryWriter Writer = new BinaryWriter(Stream, Encoding.UTF8, true))
				WriteZone(Writer, FTopZone);
		}

		private static void WriteZone(BinaryWriter Writer, TDockZone Zone)
		{
			Writer.Write((byte)(Zone.FChildControl != null ? 1 : 0));
			Writer.Write((byte)Zone.FOrientation);
			if (Zone.FChildControl != null)
				Writer.Write(Zone.FChildControl.Name ?? "");
			else
			{
				Writer.Write(Zone.ChildCount);
				for (int I = 0; I < Zone.ChildCount; I++)
					WriteZone(Writer, Zone.get_ChildZones(I));
			}
		}

		/// <summary>
		/// Reads a tree written by SaveToStream; each name is resolved by the site's
		/// ReloadDockedControl, and names that no longer resolve are left out.
		/// </summary>
		public void LoadFromStream(TStream Stream)
		{
			using (BinaryReader Reader = new BinaryReader(Stream, Encoding.UTF8, true))
			{
				FTopZone = ReadZone(Reader) ?? new TDockZone(this);
				if (FTopZone.FChildControl != null)
					Wrap(FTopZone);
			}
			FDirty = true;
			ResetBounds(true);
		}

		private TDockZone ReadZone(BinaryReader Reader)
		{
			TDockZone Zone = new TDockZone(this);
			bool Leaf = Reader.ReadByte() == 1;
			Zone.FOrientation = (TDockOrientation)Reader.ReadByte();
			if (Leaf)
			{
				TControl Control = null;
				FDockSite.ReloadDockedControl(Reader.ReadString(), ref Control);
				if (Control == null)
					return null;
				Zone.FChildControl = Control;
			}
			else
			{
				int Count = Reader.ReadInt32();
				for (int I = 0; I < Count; I++)
				{
					TDockZone Child = ReadZone(Reader);
					if (Child != null)
						Zone.InsertZone(Zone.ChildCount, Child);
				}
			}
			return Zone;
		}

		[CLSCompliant(false), ComVisible(false)]
		public class DockTreeClass : ClassFactoryBase
		{
			public static DockTreeClass Instance;

			public DockTreeClass()
			{
				FInstanceTypeHandle = typeof(TDockTree).TypeHandle;
			}

			static DockTreeClass()
			{
				Instance = new DockTreeClass();
				RuntimeHelpers.RunClassConstructor(typeof(TDockTree).TypeHandle);
			}

			/// <summary>
			/// Creates a dock tree of this class for DockSite.
			/// </summary>
			public virtual object __n44d8890f883820620ec58307(TWinControl DockSite)
			{
				return new TDockTree(DockSite);
			}
		}
	}
}
