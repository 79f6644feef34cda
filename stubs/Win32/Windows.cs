// Stand-in for the Win32 API (user32, gdi32, kernel32) in managed code, for machines without a
// Windows window manager or GDI. It keeps state and draws nothing: windows with their class,
// procedure, parent, styles, longs, rectangles, text, focus, capture and z-order; the message
// queue; GDI objects and device contexts; menus and scroll bars; one plain 1024x768 32-bit screen
// at 96 dpi. Every handle lives in one table of handle -> object.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Borland.Delphi;

namespace Borland.Vcl.Units
{
	public sealed partial class Windows
	{
		static Windows()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			// The system classes, with DefWindowProc as their procedure.
			foreach (string S in new[] { "STATIC", "BUTTON", "EDIT" })
				Classes[S] = new WndClass { Info = new tagWNDCLASS { lpszClassName = S, lpfnWndProc = DefWindowProc } };
		}

		const int ScreenWidth = 1024, ScreenHeight = 768;

		static readonly object Lock = new object();
		static readonly Dictionary<uint, object> Handles = new Dictionary<uint, object>();
		static uint NextHandle = 0x10000;
		static uint LastError;

		static uint AddHandle(object O)
		{
			lock (Lock)
			{
				uint H = NextHandle;
				NextHandle += 4;
				Handles[H] = O;
				return H;
			}
		}

		static T Get<T>(uint H) where T : class
		{
			object O;
			lock (Lock)
				return H != 0 && Handles.TryGetValue(H, out O) ? O as T : null;
		}

		static void FreeHandle(uint H)
		{
			lock (Lock)
				Handles.Remove(H);
		}

		public static uint GetLastError() { return LastError; }
		public static uint GetTickCount() { return (uint)Environment.TickCount; }

		/// <summary>A * B / C rounded half away from zero; -1 when C is 0.</summary>
		public static int MulDiv(int A, int B, int C)
		{
			if (C == 0)
				return -1;
			long P = (long)A * B;
			long Q = P / C, R = P % C;
			if (Math.Abs(R) * 2 >= Math.Abs((long)C))
				Q += ((P < 0) != (C < 0)) ? -1 : 1;
			return (int)Q;
		}

		// ---------------------------------------------------------------- rectangles

		public static LongBool SetRect(out TRect R, int Left, int Top, int Right, int Bottom)
		{
			R = new TRect(Left, Top, Right, Bottom);
			return true;
		}

		public static LongBool InflateRect(ref TRect R, int DX, int DY)
		{
			R.Left -= DX; R.Top -= DY; R.Right += DX; R.Bottom += DY;
			return true;
		}

		static LongBool IntersectRect(out TRect R, ref TRect A, ref TRect B)
		{
			R = new TRect(Math.Max(A.Left, B.Left), Math.Max(A.Top, B.Top), Math.Min(A.Right, B.Right), Math.Min(A.Bottom, B.Bottom));
			if (R.Left >= R.Right || R.Top >= R.Bottom)
				R = default(TRect);
			return R.Right > R.Left;
		}

		static TRect Union(TRect A, TRect B)
		{
			if (A.Right <= A.Left || A.Bottom <= A.Top) return B;
			if (B.Right <= B.Left || B.Bottom <= B.Top) return A;
			return new TRect(Math.Min(A.Left, B.Left), Math.Min(A.Top, B.Top), Math.Max(A.Right, B.Right), Math.Max(A.Bottom, B.Bottom));
		}

		// ---------------------------------------------------------------- system

		static readonly int[] SysColors = {
			0xC8D0D4, 0x6E4A3A, 0x6A240A, 0x808080, 0xC8D0D4, 0xFFFFFF, 0x000000, 0x000000, 0x000000, 0xFFFFFF,
			0xC8D0D4, 0xC8D0D4, 0x808080, 0x6A240A, 0xFFFFFF, 0xC8D0D4, 0x808080, 0x808080, 0x000000, 0xC8D0D4,
			0xFFFFFF, 0x404040, 0xC8D0D4, 0x000000, 0xE1FFFF, 0xB5B5B5, 0x800000, 0xF0CAA6, 0xC0C0C0, 0xFF9933, 0xC8D0D4 };

		public static uint GetSysColor(int Index)
		{
			return Index >= 0 && Index < SysColors.Length ? (uint)SysColors[Index] : 0u;
		}

		public static int GetSystemMetrics(int Index)
		{
			switch (Index)
			{
				case 0: case 16: case 78: return ScreenWidth;      // SM_CXSCREEN, SM_CXFULLSCREEN, SM_CXVIRTUALSCREEN
				case 1: case 79: return ScreenHeight;               // SM_CYSCREEN, SM_CYVIRTUALSCREEN
				case 17: return ScreenHeight - 19 - 30;             // SM_CYFULLSCREEN: less caption and task bar
				case 2: case 3: case 9: case 10: case 20: case 21: return 16; // scroll bar arrows and thumbs
				case 4: return 19;                                  // SM_CYCAPTION
				case 5: case 6: return 1;                           // SM_CXBORDER, SM_CYBORDER
				case 7: case 8: return 3;                           // SM_CXDLGFRAME, SM_CYDLGFRAME
				case 11: case 12: case 13: case 14: return 32;      // icons and cursors
				case 15: return 19;                                 // SM_CYMENU
				case 28: return 112;                                // SM_CXMIN
				case 29: return 27;                                 // SM_CYMIN
				case 30: case 31: return 18;                        // SM_CXSIZE, SM_CYSIZE
				case 32: case 33: return 4;                         // SM_CXFRAME, SM_CYFRAME
				case 34: return 112; case 35: return 27;            // SM_CXMINTRACK, SM_CYMINTRACK
				case 36: case 37: case 68: case 69: return 4;       // double-click and drag distances
				case 38: return 75; case 39: return 75;             // icon spacing
				case 43: return 3;                                  // SM_CMOUSEBUTTONS
				case 45: case 46: return 2;                         // SM_CXEDGE, SM_CYEDGE
				case 49: case 50: return 16;                        // small icons
				case 51: return 15;                                 // SM_CYSMCAPTION
				case 59: return ScreenWidth + 12; case 60: return ScreenHeight + 12; // max track size
				case 61: return ScreenWidth + 8; case 62: return ScreenHeight - 30 + 8; // maximized size
				case 75: return 1;                                  // SM_MOUSEWHEELPRESENT
				case 80: return 1;                                  // SM_CMONITORS
				case 81: return 1;                                  // SM_SAMEDISPLAYFORMAT
				default: return 0;
			}
		}

		// ---------------------------------------------------------------- keyboard, cursor

		static readonly byte[] KeyState = new byte[256];
		static uint KbLayout = 0x04070407, CursorHandle;
		static TPoint CursorPos;
		static readonly Dictionary<int, uint> Cursors = new Dictionary<int, uint>();

		public static short GetKeyState(int VirtKey)
		{
			byte S = KeyState[VirtKey & 255];
			return (short)(((S & 0x80) != 0 ? 0xFF80 : 0) | (S & 1));
		}

		public static LongBool GetKeyboardState(byte[] KeyData)
		{
			Array.Copy(KeyState, KeyData, Math.Min(KeyData.Length, 256));
			return true;
		}

		/// <summary>Takes a layout name of hex digits such as "00000409"; its language id is used twice.</summary>
		[return: HKL]
		public static uint LoadKeyboardLayout(string KLID, uint Flags)
		{
			uint Id;
			if (!uint.TryParse(KLID, System.Globalization.NumberStyles.HexNumber, null, out Id))
				return 0;
			Id &= 0xFFFF;
			uint Layout = Id | (Id << 16);
			if ((Flags & 1) != 0)
				KbLayout = Layout;
			return Layout;
		}

		[return: HKL]
		public static uint ActivateKeyboardLayout([HKL] uint hkl, uint Flags)
		{
			uint Old = KbLayout;
			if (hkl > 1)
				KbLayout = hkl;
			return Old;
		}

		[return: HKL]
		public static uint GetKeyboardLayout(uint ThreadId) { return KbLayout; }

		public static LongBool GetCursorPos(out TPoint P)
		{
			P = CursorPos;
			return true;
		}

		/// <summary>Cursors are plain handles, one for each resource id.</summary>
		public static uint LoadCursor(int hInstance, int CursorName)
		{
			uint H;
			lock (Lock)
				if (!Cursors.TryGetValue(CursorName, out H))
					Cursors[CursorName] = H = AddHandle("Cursor");
			return H;
		}

		public static uint SetCursor(uint hCursor)
		{
			uint Old = CursorHandle;
			CursorHandle = hCursor;
			return Old;
		}

	}
}
