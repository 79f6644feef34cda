using System;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// A drag that docks: the control being moved, the rectangle it would take, and where in the
	/// target's dock tree it would go.
	/// </summary>
	[TUnitName("Borland.Vcl.Controls")]
	public class TDragDockObject : TDragObject
	{
		internal TControl FControl;
		internal TRect FDockRect;
		internal TAlign FDropAlign;
		internal TControl FDropOnControl;
		internal bool FFloating;

		public TDragDockObject(TControl AControl)
		{
			FControl = AControl;
		}

		/// <summary>
		/// A drop that no dock site accepts leaves the control floating.
		/// </summary>
		public override void Finished(object Target, int X, int Y, bool Accepted)
		{
			FFloating = Target == null || !(Target is TWinControl);
			base.Finished(Target, X, Y, Accepted);
		}

		public override TCursor GetDragCursor(bool Accepted, int X, int Y)
		{
			return Borland.Vcl.Units.Controls.crDefault;
		}

		public TControl Control
		{
			get { return FControl; }
			set { FControl = value; }
		}

		/// <summary>
		/// The rectangle, in screen coordinates, the control would take if dropped now.
		/// </summary>
		public TRect DockRect
		{
			get { return FDockRect; }
			set { FDockRect = value; }
		}

		public TAlign DropAlign
		{
			get { return FDropAlign; }
			set { FDropAlign = value; }
		}

		/// <summary>
		/// The docked control the drop is beside, or null for the site as a whole.
		/// </summary>
		public TControl DropOnControl
		{
			get { return FDropOnControl; }
			set { FDropOnControl = value; }
		}

		public bool Floating
		{
			get { return FFloating; }
			set { FFloating = value; }
		}
	}
}
