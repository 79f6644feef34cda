using System.Runtime.InteropServices;

namespace Borland.Vcl
{
	/// <summary>
	/// Carried by CM_DRAG: the screen position, the drag object and, once found, the target.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct TDragRec
	{
		public TPoint Pos;
		public TDragObject Source;
		public object Target;
		public bool Docking;
	}
}
