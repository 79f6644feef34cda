using System;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// The state of one drag operation: where the mouse is, what it is over, and how it ended.
	/// </summary>
	[TUnitName("Borland.Vcl.Controls")]
	public class TDragObject
	{
		internal TPoint FDragPos;
		internal TPoint FDragTargetPos;
		internal object FDragTarget;
		[HWND]
		internal uint FDragHandle;
		internal bool FCancelling;
		internal bool FDropped;
		internal double FMouseDeltaX;
		internal double FMouseDeltaY;

		/// <summary>
		/// Called once the drag ends; Accepted tells whether a target took the drop.
		/// </summary>
		public virtual void Finished(object Target, int X, int Y, bool Accepted)
		{
			FDropped = Accepted;
		}

		/// <summary>
		/// The cursor shown over a target: crDrag where a drop is accepted, crNoDrop elsewhere.
		/// </summary>
		public virtual TCursor GetDragCursor(bool Accepted, int X, int Y)
		{
			return Accepted ? Borland.Vcl.Units.Controls.crDrag : Borland.Vcl.Units.Controls.crNoDrop;
		}

		public bool Cancelling
		{
			get { return FCancelling; }
			set { FCancelling = value; }
		}

		[HWND]
		public uint DragHandle
		{
			get { return FDragHandle; }
			set { FDragHandle = value; }
		}

		/// <summary>
		/// The mouse position in screen coordinates.
		/// </summary>
		public TPoint DragPos
		{
			get { return FDragPos; }
			set { FDragPos = value; }
		}

		public object DragTarget
		{
			get { return FDragTarget; }
			set { FDragTarget = value; }
		}

		/// <summary>
		/// The mouse position in the target's client coordinates.
		/// </summary>
		public TPoint DragTargetPos
		{
			get { return FDragTargetPos; }
			set { FDragTargetPos = value; }
		}

		public bool Dropped
		{
			get { return FDropped; }
		}

		/// <summary>
		/// Where the drag started inside the dragged control, as a fraction of its width.
		/// </summary>
		public double MouseDeltaX
		{
			get { return FMouseDeltaX; }
		}

		public double MouseDeltaY
		{
			get { return FMouseDeltaY; }
		}
	}
}
