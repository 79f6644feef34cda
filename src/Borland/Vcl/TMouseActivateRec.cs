using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// Carried by CM_MOUSEACTIVATE to the control under the cursor; MousePos is in that control's
	/// client coordinates.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct TMouseActivateRec
	{
		public TPoint MousePos;
		public int HitTest;
		[HWND]
		public uint TopLevel;
		public TMouseButton Button;
		public TShiftState ShiftState;
	}
}
