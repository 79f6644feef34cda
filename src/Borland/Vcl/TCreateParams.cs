using System;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// What CreateParams fills in and CreateWnd turns into a window class and a window.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct TCreateParams
	{
		public string Caption;
		public uint Style;
		public uint ExStyle;
		public int X;
		public int Y;
		public int Width;
		public int Height;
		[HWND]
		public uint WndParent;
		public IntPtr Param;
		public TWndClassInfo WindowClass;
		/// <summary>
		/// Null after CreateSubClass: the window class's own procedure is then the default one.
		/// </summary>
		public TFNWndProc WndProc;
		public string WinClassName;
	}
}
