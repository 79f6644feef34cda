// Stand-in for the Win32 API: the structs, callbacks and the stream interface that the
// user32/gdi32/kernel32 calls of Borland.Vcl.Units.Windows and the P/Invoke units take.
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>A window procedure: window, message, wParam, lParam; returns the message result.</summary>
	public delegate int TFNWndProc([HWND] uint hWnd, uint Msg, int wParam, int lParam);

	/// <summary>EnumChildWindows/EnumThreadWindows callback; false stops the enumeration.</summary>
	public delegate bool TFNWndEnumProc([HWND] uint hWnd, int lParam);

	/// <summary>The COM stream interface (IStream) that the image-list calls take.</summary>
	[ComImport, Guid("0000000C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IStream { }

	[StructLayout(LayoutKind.Sequential)]
	public struct tagBITMAP
	{
		public int bmType;
		public int bmWidth;
		public int bmHeight;
		public int bmWidthBytes;
		public ushort bmPlanes;
		public ushort bmBitsPixel;
		public IntPtr bmBits;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagBITMAPINFOHEADER
	{
		public uint biSize;
		public int biWidth;
		public int biHeight;
		public ushort biPlanes;
		public ushort biBitCount;
		public uint biCompression;
		public uint biSizeImage;
		public int biXPelsPerMeter;
		public int biYPelsPerMeter;
		public uint biClrUsed;
		public uint biClrImportant;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagRGBQUAD
	{
		public byte rgbBlue;
		public byte rgbGreen;
		public byte rgbRed;
		public byte rgbReserved;
	}

	/// <summary>A BITMAPINFO with room for a full 256-entry colour table.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct tagBITMAPINFO
	{
		public tagBITMAPINFOHEADER bmiHeader;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
		public tagRGBQUAD[] bmiColors;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagDIBSECTION
	{
		public tagBITMAP dsBm;
		public tagBITMAPINFOHEADER dsBmih;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public uint[] dsBitfields;
		public uint dshSection;
		public uint dsOffset;

		public void __Initialize__()
		{
			dsBitfields = new uint[3];
		}

		/// <summary>Gives this copy its own bitfield array.</summary>
		public void DeepCopy()
		{
			dsBitfields = dsBitfields == null ? new uint[3] : (uint[])dsBitfields.Clone();
		}
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct tagLOGFONT
	{
		public int lfHeight;
		public int lfWidth;
		public int lfEscapement;
		public int lfOrientation;
		public int lfWeight;
		public byte lfItalic;
		public byte lfUnderline;
		public byte lfStrikeOut;
		public byte lfCharSet;
		public byte lfOutPrecision;
		public byte lfClipPrecision;
		public byte lfQuality;
		public byte lfPitchAndFamily;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string lfFaceName;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagLOGPEN
	{
		public uint lopnStyle;
		public TPoint lopnWidth;
		public uint lopnColor;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagLOGBRUSH
	{
		public uint lbStyle;
		public uint lbColor;
		public uint lbHatch;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagPALETTEENTRY
	{
		public byte peRed;
		public byte peGreen;
		public byte peBlue;
		public byte peFlags;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagCOMPOSITIONFORM
	{
		public uint dwStyle;
		public TPoint ptCurrentPos;
		public TRect rcArea;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct _IMAGEINFO
	{
		[HBITMAP] public uint hbmImage;
		[HBITMAP] public uint hbmMask;
		public int Unused1;
		public int Unused2;
		public TRect rcImage;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagSCROLLINFO
	{
		public uint cbSize;
		public uint fMask;
		public int nMin;
		public int nMax;
		public uint nPage;
		public int nPos;
		public int nTrackPos;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagWINDOWPLACEMENT
	{
		public uint length;
		public uint flags;
		public uint showCmd;
		public TPoint ptMinPosition;
		public TPoint ptMaxPosition;
		public TRect rcNormalPosition;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagWINDOWPOS
	{
		[HWND] public uint hwnd;
		[HWND] public uint hwndInsertAfter;
		public int x;
		public int y;
		public int cx;
		public int cy;
		public uint flags;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagPAINTSTRUCT
	{
		[HDC] public uint hdc;
		public LongBool fErase;
		public TRect rcPaint;
		public LongBool fRestore;
		public LongBool fIncUpdate;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] rgbReserved;

		public void __Initialize__()
		{
			rgbReserved = new byte[32];
		}
	}

	/// <summary>dwTypeData points to UTF-16 text of cch characters.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct tagMENUITEMINFO
	{
		public uint cbSize;
		public uint fMask;
		public uint fType;
		public uint fState;
		public uint wID;
		[HMENU] public uint hSubMenu;
		[HBITMAP] public uint hbmpChecked;
		[HBITMAP] public uint hbmpUnchecked;
		public int dwItemData;
		public IntPtr dwTypeData;
		public uint cch;
		[HBITMAP] public uint hbmpItem;
	}

	/// <summary>A window class as GetClassInfo reports it; lpfnWndProc is the procedure's address.</summary>
	public struct TWndClassInfo
	{
		public uint style;
		public IntPtr lpfnWndProc;
		public int cbClsExtra;
		public int cbWndExtra;
		public int hInstance;
		[HICON] public uint hIcon;
		public uint hCursor;
		[HBRUSH] public uint hbrBackground;
		public string lpszMenuName;
		public string lpszClassName;
	}

	/// <summary>A window class as RegisterClass takes it.</summary>
	public struct tagWNDCLASS
	{
		public uint style;
		public TFNWndProc lpfnWndProc;
		public int cbClsExtra;
		public int cbWndExtra;
		public int hInstance;
		[HICON] public uint hIcon;
		public uint hCursor;
		[HBRUSH] public uint hbrBackground;
		public string lpszMenuName;
		public string lpszClassName;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct tagNMHDR
	{
		[HWND] public uint hwndFrom;
		public uint idFrom;
		public int code;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagDRAWITEMSTRUCT
	{
		public uint CtlType;
		public uint CtlID;
		public uint itemID;
		public uint itemAction;
		public uint itemState;
		[HWND] public uint hwndItem;
		[HDC] public uint hDC;
		public TRect rcItem;
		public int itemData;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagMEASUREITEMSTRUCT
	{
		public uint CtlType;
		public uint CtlID;
		public uint itemID;
		public uint itemWidth;
		public uint itemHeight;
		public int itemData;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagDELETEITEMSTRUCT
	{
		public uint CtlType;
		public uint CtlID;
		public uint itemID;
		[HWND] public uint hwndItem;
		public int itemData;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct tagCOMPAREITEMSTRUCT
	{
		public uint CtlType;
		public uint CtlID;
		[HWND] public uint hwndItem;
		public uint itemID1;
		public int itemData1;
		public uint itemID2;
		public int itemData2;
		public uint dwLocaleId;
	}
}
