// Stand-in for the Win32 window manager (user32): window classes, windows, focus, activation,
// capture, painting and the message queue, kept in managed code; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Borland.Delphi;

namespace Borland.Vcl.Units
{
	public sealed partial class Windows
	{
		const uint WS_CHILD = 0x40000000, WS_VISIBLE = 0x10000000, WS_DISABLED = 0x08000000, WS_CAPTION = 0xC00000,
			WS_BORDER = 0x800000, WS_DLGFRAME = 0x400000, WS_THICKFRAME = 0x40000, WS_VSCROLL = 0x200000, WS_HSCROLL = 0x100000,
			WS_EX_CLIENTEDGE = 0x200, WS_EX_STATICEDGE = 0x20000, WS_EX_NOPARENTNOTIFY = 4;
		const uint SWP_NOSIZE = 1, SWP_NOMOVE = 2, SWP_NOZORDER = 4, SWP_NOACTIVATE = 0x10, SWP_FRAMECHANGED = 0x20,
			SWP_SHOWWINDOW = 0x40, SWP_HIDEWINDOW = 0x80, SWP_NOSENDCHANGING = 0x400;

		sealed class WndClass
		{
			public tagWNDCLASS Info;
		}

		sealed class Wnd
		{
			public WndClass Class;
			public TFNWndProc Proc;
			public uint Parent, Owner, Style, ExStyle, Menu;
			public int Id, UserData, Instance, X, Y, W, H;
			public string Text = "";
			public readonly List<uint> Kids = new List<uint>();   // z-order, topmost first
			public readonly Dictionary<int, int> Extra = new Dictionary<int, int>();
			public bool Iconic, Zoomed, Dirty, Erase, Dying;
			public TRect Normal, Update;
			public readonly tagSCROLLINFO[] Bars = new tagSCROLLINFO[2];
			public bool Topmost;
		}

		static readonly Dictionary<string, WndClass> Classes = new Dictionary<string, WndClass>(StringComparer.OrdinalIgnoreCase);
		static readonly List<uint> TopLevel = new List<uint>();
		static readonly LinkedList<tagMSG> Queue = new LinkedList<tagMSG>();
		static uint FocusWnd, ActiveWnd, CaptureWnd;
		static bool QuitPosted;
		static int QuitCode, LastMsgPos;
		static uint LastMsgTime;

		static Wnd W(uint H) { return Get<Wnd>(H); }

		static List<uint> Siblings(Wnd Wd) { Wnd P = W(Wd.Parent); return (Wd.Style & WS_CHILD) != 0 && P != null ? P.Kids : TopLevel; }

		// ---------------------------------------------------------------- classes

		/// <summary>Registers a class; the result is a nonzero atom, or 0 when the name is taken.</summary>
		public static ushort RegisterClass(ref tagWNDCLASS WndClass)
		{
			lock (Lock)
			{
				if (WndClass.lpszClassName == null || Classes.ContainsKey(WndClass.lpszClassName))
				{
					LastError = 1410; // ERROR_CLASS_ALREADY_EXISTS
					return 0;
				}
				Classes[WndClass.lpszClassName] = new WndClass { Info = WndClass };
				return (ushort)(0xC000 + Classes.Count);
			}
		}

		/// <summary>
		/// hInstance is ignored, so any registered name is found whatever instance is passed. Win32
		/// looks the class up for that instance, or among the system classes when the instance is
		/// null.
		/// </summary>
		public static LongBool GetClassInfo(int hInstance, string ClassName, out TWndClassInfo WndClass)
		{
			WndClass = default(TWndClassInfo);
			WndClass C;
			lock (Lock)
				if (ClassName == null || !Classes.TryGetValue(ClassName, out C))
				{
					LastError = 1411; // ERROR_CLASS_DOES_NOT_EXIST
					return false;
				}
			WndClass.style = C.Info.style;
			WndClass.lpfnWndProc = C.Info.lpfnWndProc == null ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(C.Info.lpfnWndProc);
			WndClass.cbClsExtra = C.Info.cbClsExtra;
			WndClass.cbWndExtra = C.Info.cbWndExtra;
			WndClass.hInstance = C.Info.hInstance;
			WndClass.hIcon = C.Info.hIcon;
			WndClass.hCursor = C.Info.hCursor;
			WndClass.hbrBackground = C.Info.hbrBackground;
			WndClass.lpszMenuName = C.Info.lpszMenuName;
			WndClass.lpszClassName = C.Info.lpszClassName;
			return true;
		}

		// ---------------------------------------------------------------- creation and destruction

		/// <summary>
		/// A child goes to the bottom of its parent's z-order, a top-level window to the top.
		/// </summary>
		[return: HWND]
		public static uint CreateWindowEx(uint ExStyle, string ClassName, string WindowName, uint Style, int X, int Y,
			int Width, int Height, [HWND] uint WndParent, [HMENU] uint Menu, int hInstance, IntPtr Param)
		{
			WndClass C;
			lock (Lock)
			{
				if (ClassName == null || !Classes.TryGetValue(ClassName, out C))
				{
					LastError = 1407; // ERROR_CANNOT_FIND_WND_CLASS
					return 0;
				}
			}
			bool Child = (Style & WS_CHILD) != 0;
			if (Child && W(WndParent) == null)
			{
				LastError = 1406; // ERROR_TLW_WITH_WSCHILD
				return 0;
			}
			// When X or Width is int.MinValue (CW_USEDEFAULT), this stub always uses position 0,0
			// and size 400 by 300, whereas Win32 lets the system choose for overlapped windows.
			if (X == int.MinValue) { X = 0; Y = 0; }
			if (Width == int.MinValue) { Width = 400; Height = 300; }
			Wnd Wd = new Wnd
			{
				Class = C, Proc = C.Info.lpfnWndProc, Style = Style & ~WS_VISIBLE, ExStyle = ExStyle, Instance = hInstance,
				X = X, Y = Y, W = Math.Max(0, Width), H = Math.Max(0, Height), Text = WindowName ?? ""
			};
			if (Child) { Wd.Parent = WndParent; Wd.Id = (int)Menu; } else { Wd.Owner = WndParent; Wd.Menu = Menu; }
			Wd.Normal = new TRect(X, Y, X + Wd.W, Y + Wd.H);
			uint H = AddHandle(Wd);
			lock (Lock)
			{
				if (Child) Siblings(Wd).Add(H); else TopLevel.Insert(0, H);
			}
			// WM_NCCREATE and WM_CREATE arrive with LParam 0, and Param is never passed on,
			// whereas Win32 sends a pointer to a CREATESTRUCT that carries lpCreateParams.
			// WM_GETMINMAXINFO and WM_NCCALCSIZE are not sent here at all.
			if (Send(H, Messages.WM_NCCREATE, 0, 0) == 0 || Send(H, Messages.WM_CREATE, 0, 0) == -1)
			{
				DestroyWindow(H);
				return 0;
			}
			if (W(H) == null)
				return 0;
			SendSizeMove(H, Wd);
			if (Child && (ExStyle & WS_EX_NOPARENTNOTIFY) == 0)
				Send(Wd.Parent, Messages.WM_PARENTNOTIFY, Messages.WM_CREATE | (Wd.Id << 16), (int)H);
			if ((Style & WS_VISIBLE) != 0)
				ShowWindow(H, 5);
			return H;
		}

		static void SendSizeMove(uint H, Wnd Wd)
		{
			TRect R;
			GetClientRect(H, out R);
			Send(H, Messages.WM_SIZE, Wd.Iconic ? 1 : Wd.Zoomed ? 2 : 0, (R.Right & 0xFFFF) | (R.Bottom << 16));
			TPoint P = new TPoint(0, 0);
			ClientToScreen(H, ref P);
			if (Wd.Parent != 0 && (Wd.Style & WS_CHILD) != 0)
				ScreenToClient(Wd.Parent, ref P);
			Send(H, Messages.WM_MOVE, 0, (P.X & 0xFFFF) | (P.Y << 16));
		}

		/// <summary>
		/// Hides the window, destroys the windows it owns, sends WM_DESTROY to it and then to its
		/// children, and WM_NCDESTROY to each after its children are gone.
		/// </summary>
		public static LongBool DestroyWindow([HWND] uint hWnd)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null || Wd.Dying) return false;
			Wd.Dying = true;
			if ((Wd.Style & WS_VISIBLE) != 0)
				SetWindowPos(hWnd, 0, 0, 0, 0, 0, SWP_HIDEWINDOW | SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE);
			uint[] Tops;
			lock (Lock) Tops = TopLevel.ToArray();
			foreach (uint O in Tops)
				if (W(O) != null && W(O).Owner == hWnd) DestroyWindow(O);
			if ((Wd.Style & WS_CHILD) != 0 && (Wd.ExStyle & WS_EX_NOPARENTNOTIFY) == 0 && W(Wd.Parent) != null && !W(Wd.Parent).Dying)
				Send(Wd.Parent, Messages.WM_PARENTNOTIFY, Messages.WM_DESTROY | (Wd.Id << 16), (int)hWnd);
			DestroyTree(hWnd);
			return true;
		}

		static void DestroyTree(uint H)
		{
			Wnd Wd = W(H);
			Wd.Dying = true;
			if (IsChild(H, FocusWnd) || FocusWnd == H) FocusWnd = 0;
			if (CaptureWnd == H) CaptureWnd = 0;
			Send(H, Messages.WM_DESTROY, 0, 0);
			uint[] Kids;
			lock (Lock) Kids = Wd.Kids.ToArray();
			foreach (uint K in Kids)
				if (W(K) != null) DestroyTree(K);
			Send(H, Messages.WM_NCDESTROY, 0, 0);
			lock (Lock)
			{
				Siblings(Wd).Remove(H);
				FreeHandle(H);
			}
			if (Wd.Menu != 0 && (Wd.Style & WS_CHILD) == 0)
				DestroyMenu(Wd.Menu);
			if (ActiveWnd == H)
			{
				ActiveWnd = 0;
				if (W(Wd.Owner) != null && IsWindowVisible(Wd.Owner)) SetActiveWindow(Wd.Owner);
			}
		}

		public static LongBool IsWindow([HWND] uint hWnd) { return W(hWnd) != null; }

		// ---------------------------------------------------------------- tree

		[return: HWND]
		public static uint GetParent([HWND] uint hWnd)
		{
			Wnd Wd = W(hWnd);
			return Wd == null ? 0 : (Wd.Style & WS_CHILD) != 0 ? Wd.Parent : Wd.Owner;
		}

		/// <summary>Moves the window under NewParent (0: the desktop) at the top of its z-order; its position stays in client coordinates.</summary>
		[return: HWND]
		public static uint SetParent([HWND] uint hWndChild, [HWND] uint hWndNewParent)
		{
			Wnd Wd = W(hWndChild);
			if (Wd == null || (hWndNewParent != 0 && W(hWndNewParent) == null)) return 0;
			uint Old = (Wd.Style & WS_CHILD) != 0 ? Wd.Parent : 0;
			lock (Lock)
			{
				Siblings(Wd).Remove(hWndChild);
				Wd.Parent = hWndNewParent;
				// This stub clears WS_CHILD when the window moves to the desktop, while Win32
				// SetParent leaves the style to the caller. Siblings goes by the style, so a
				// window without WS_CHILD that is given a parent stays in the top-level list
				// rather than joining the new parent's children.
				if (hWndNewParent == 0) Wd.Style &= ~WS_CHILD;
				Siblings(Wd).Insert(0, hWndChild);
			}
			return Old;
		}

		public static LongBool IsChild([HWND] uint hWndParent, [HWND] uint hWnd)
		{
			for (Wnd Wd = W(hWnd); Wd != null && (Wd.Style & WS_CHILD) != 0; Wd = W(Wd.Parent))
				if (Wd.Parent == hWndParent) return hWndParent != 0;
			return false;
		}

		/// <summary>Calls Func for every descendant, each parent before its children, until it returns false.</summary>
		public static LongBool EnumChildWindows([HWND] uint hWndParent, TFNWndEnumProc Func, int Param)
		{
			Wnd Wd = W(hWndParent);
			if (Wd == null) return false;
			uint[] Kids;
			lock (Lock) Kids = Wd.Kids.ToArray();
			foreach (uint K in Kids)
				if (W(K) != null && (!Func(K, Param) || !EnumChildWindows(K, Func, Param))) return false;
			return true;
		}

		// ---------------------------------------------------------------- longs, text, state

		/// <summary>GWL_WNDPROC -4, GWL_HINSTANCE -6, GWL_HWNDPARENT -8, GWL_ID -12, GWL_STYLE -16, GWL_EXSTYLE -20, GWL_USERDATA -21, extra bytes from 0.</summary>
		public static int GetWindowLong([HWND] uint hWnd, int Index)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) { LastError = 1400; return 0; }
			switch (Index)
			{
				case -4: return Wd.Proc == null ? 0 : (int)Marshal.GetFunctionPointerForDelegate(Wd.Proc).ToInt64();
				case -6: return Wd.Instance;
				case -8: return (int)GetParent(hWnd);
				case -12: return Wd.Id;
				case -16: return (int)Wd.Style;
				case -20: return (int)Wd.ExStyle;
				case -21: return Wd.UserData;
				default: int V; return Wd.Extra.TryGetValue(Index, out V) ? V : 0;
			}
		}

		public static int SetWindowLong([HWND] uint hWnd, int Index, int NewLong)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) { LastError = 1400; return 0; }
			int Old = GetWindowLong(hWnd, Index);
			// Setting -4 (GWL_WNDPROC) changes nothing here, so a window cannot be subclassed this
			// way as in Win32. Setting the style sends no WM_STYLECHANGING or WM_STYLECHANGED, and
			// an index beyond cbWndExtra is stored instead of failing.
			switch (Index)
			{
				case -6: Wd.Instance = NewLong; break;
				case -8: if ((Wd.Style & WS_CHILD) == 0) Wd.Owner = (uint)NewLong; break;
				case -12: Wd.Id = NewLong; break;
				case -16: Wd.Style = (uint)NewLong; break;
				case -20: Wd.ExStyle = (uint)NewLong; break;
				case -21: Wd.UserData = NewLong; break;
				default: if (Index >= 0) Wd.Extra[Index] = NewLong; break;
			}
			return Old;
		}

		public static LongBool IsWindowVisible([HWND] uint hWnd)
		{
			for (Wnd Wd = W(hWnd); Wd != null; Wd = (Wd.Style & WS_CHILD) != 0 ? W(Wd.Parent) : null)
				if ((Wd.Style & WS_VISIBLE) == 0) return false;
			return W(hWnd) != null;
		}

		public static LongBool IsIconic([HWND] uint hWnd) { Wnd Wd = W(hWnd); return Wd != null && Wd.Iconic; }

		/// <summary>Sends WM_ENABLE when the state changes; a disabled window loses the focus. Returns whether it was disabled.</summary>
		public static LongBool EnableWindow([HWND] uint hWnd, LongBool Enable)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) return false;
			bool WasDisabled = (Wd.Style & WS_DISABLED) != 0;
			if (WasDisabled == (bool)Enable)
			{
				if (Enable) Wd.Style &= ~WS_DISABLED; else Wd.Style |= WS_DISABLED;
				if (!Enable && (FocusWnd == hWnd || IsChild(hWnd, FocusWnd))) SetFocus(0);
				if (!Enable && (CaptureWnd == hWnd)) ReleaseCapture();
				Send(hWnd, Messages.WM_ENABLE, Enable ? 1 : 0, 0);
			}
			return WasDisabled;
		}

		// ---------------------------------------------------------------- geometry

		/// <summary>The frame around the client area: borders, caption, menu bar and scroll bars.</summary>
		static void Frame(Wnd Wd, out int L, out int T, out int R, out int B)
		{
			// The border, caption, menu and scroll-bar sizes are fixed numbers in this stub, not
			// system metrics.
			int E = (Wd.Style & WS_THICKFRAME) != 0 ? 4 : (Wd.Style & WS_DLGFRAME) != 0 ? 3 : (Wd.Style & WS_BORDER) != 0 ? 1 : 0;
			if ((Wd.ExStyle & WS_EX_CLIENTEDGE) != 0) E += 2;
			if ((Wd.ExStyle & WS_EX_STATICEDGE) != 0) E += 1;
			L = T = R = B = E;
			if ((Wd.Style & WS_CAPTION) == WS_CAPTION) T += (Wd.ExStyle & 0x80) != 0 ? 15 : 19; // 0x80: small caption
			if ((Wd.Style & WS_CHILD) == 0 && Wd.Menu != 0) T += 19;
			if ((Wd.Style & WS_VSCROLL) != 0) R += 16;
			if ((Wd.Style & WS_HSCROLL) != 0) B += 16;
		}

		/// <summary>Top-left corner of the window on the screen.</summary>
		static TPoint ScreenPos(Wnd Wd)
		{
			TPoint P = new TPoint(Wd.X, Wd.Y);
			Wnd Pa = (Wd.Style & WS_CHILD) != 0 ? W(Wd.Parent) : null;
			if (Pa != null)
			{
				TPoint O = ClientOrigin(Pa);
				P.X += O.X; P.Y += O.Y;
			}
			return P;
		}

		static TPoint ClientOrigin(Wnd Wd)
		{
			int L, T, R, B;
			Frame(Wd, out L, out T, out R, out B);
			TPoint P = ScreenPos(Wd);
			return new TPoint(P.X + L, P.Y + T);
		}

		public static LongBool GetWindowRect([HWND] uint hWnd, out TRect Rect)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) { Rect = default(TRect); return false; }
			TPoint P = ScreenPos(Wd);
			Rect = new TRect(P.X, P.Y, P.X + Wd.W, P.Y + Wd.H);
			return true;
		}

		public static LongBool GetClientRect([HWND] uint hWnd, out TRect Rect)
		{
			Wnd Wd = W(hWnd);
			Rect = default(TRect);
			if (Wd == null) return false;
			int L, T, R, B;
			Frame(Wd, out L, out T, out R, out B);
			Rect.Right = Math.Max(0, Wd.W - L - R);
			Rect.Bottom = Math.Max(0, Wd.H - T - B);
			return true;
		}

		public static LongBool ClientToScreen([HWND] uint hWnd, ref TPoint Point)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) return false;
			TPoint O = ClientOrigin(Wd);
			Point.X += O.X; Point.Y += O.Y;
			return true;
		}

		public static LongBool ScreenToClient([HWND] uint hWnd, ref TPoint Point)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) return false;
			TPoint O = ClientOrigin(Wd);
			Point.X -= O.X; Point.Y -= O.Y;
			return true;
		}

		/// <summary>Client coordinates of From to those of To (0 is the screen); returns the offset, X in the low word.</summary>
		public static int MapWindowPoints([HWND] uint hWndFrom, [HWND] uint hWndTo, ref TPoint Point, uint Points)
		{
			TPoint O = new TPoint(0, 0);
			if (hWndFrom != 0) ClientToScreen(hWndFrom, ref O);
			if (hWndTo != 0) ScreenToClient(hWndTo, ref O);
			Point.X += O.X; Point.Y += O.Y;
			return (O.X & 0xFFFF) | (O.Y << 16);
		}

		public static int MapWindowPoints([HWND] uint hWndFrom, [HWND] uint hWndTo, ref TRect Rect, uint Points)
		{
			TPoint P = Rect.TopLeft;
			int Result = MapWindowPoints(hWndFrom, hWndTo, ref P, 1);
			Rect.Right += P.X - Rect.Left; Rect.Bottom += P.Y - Rect.Top;
			Rect.Left = P.X; Rect.Top = P.Y;
			return Result;
		}

		/// <summary>The deepest visible, enabled-or-not window under a screen point.</summary>
		[return: HWND]
		public static uint WindowFromPoint(TPoint Point)
		{
			// A disabled window that is visible is returned like any other. Win32 WindowFromPoint
			// skips hidden and disabled windows.
			uint[] L;
			lock (Lock) L = TopLevel.ToArray();
			return Hit(L, Point);
		}

		static uint Hit(uint[] L, TPoint P)
		{
			foreach (uint H in L)
			{
				Wnd Wd = W(H);
				TRect R;
				if (Wd == null || !IsWindowVisible(H) || !GetWindowRect(H, out R) || P.X < R.Left || P.X >= R.Right || P.Y < R.Top || P.Y >= R.Bottom)
					continue;
				uint[] K;
				lock (Lock) K = Wd.Kids.ToArray();
				uint C = Hit(K, P);
				return C != 0 ? C : H;
			}
			return 0;
		}

		// ---------------------------------------------------------------- position, size, z-order, showing

		/// <summary>
		/// Sends WM_WINDOWPOSCHANGING (the handler may change the struct), applies it and sends
		/// WM_WINDOWPOSCHANGED; DefWindowProc turns that into WM_SIZE and WM_MOVE. The LParam of both
		/// is a GCHandle of the boxed tagWINDOWPOS. WM_WINDOWPOSCHANGED is not sent when nothing changes.
		/// </summary>
		public static LongBool SetWindowPos([HWND] uint hWnd, [HWND] uint hWndInsertAfter, int X, int Y, int cx, int cy, uint Flags)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) { LastError = 1400; return false; }
			if ((Flags & SWP_NOSENDCHANGING) == 0)
			{
				// Sent before the request is compared, so the window can change even a request that
				// would change nothing (a control pushing its size to apply its constraints).
				tagWINDOWPOS Req = new tagWINDOWPOS { hwnd = hWnd, hwndInsertAfter = hWndInsertAfter, x = X, y = Y, cx = cx, cy = cy, flags = Flags };
				GCHandle RG = GCHandle.Alloc(Req);
				try { Send(hWnd, Messages.WM_WINDOWPOSCHANGING, 0, (int)GCHandle.ToIntPtr(RG)); Req = (tagWINDOWPOS)RG.Target; }
				finally { RG.Free(); }
				if (W(hWnd) == null) return false;
				hWndInsertAfter = Req.hwndInsertAfter; X = Req.x; Y = Req.y; cx = Req.cx; cy = Req.cy; Flags = Req.flags;
			}
			bool Vis = (Wd.Style & WS_VISIBLE) != 0;
			if ((Flags & SWP_NOMOVE) == 0 && X == Wd.X && Y == Wd.Y) Flags |= SWP_NOMOVE;
			if ((Flags & SWP_NOSIZE) == 0 && cx == Wd.W && cy == Wd.H) Flags |= SWP_NOSIZE;
			if (Vis) Flags &= ~SWP_SHOWWINDOW; else Flags &= ~SWP_HIDEWINDOW;
			bool ZChange = (Flags & SWP_NOZORDER) == 0 && ZTarget(Wd, hWnd, hWndInsertAfter) >= 0;
			if (!ZChange) Flags |= SWP_NOZORDER;
			bool Activate = (Flags & SWP_NOACTIVATE) == 0 && (Wd.Style & WS_CHILD) == 0 && ActiveWnd != hWnd && (Vis || (Flags & SWP_SHOWWINDOW) != 0);
			if ((Flags & (SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER)) == (SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER)
				&& (Flags & (SWP_SHOWWINDOW | SWP_HIDEWINDOW | SWP_FRAMECHANGED)) == 0 && !Activate)
				return true;
			tagWINDOWPOS Pos = new tagWINDOWPOS { hwnd = hWnd, hwndInsertAfter = hWndInsertAfter, x = X, y = Y, cx = cx, cy = cy, flags = Flags };
			GCHandle G = GCHandle.Alloc(Pos);
			try
			{
				TRect OldR;
				GetWindowRect(hWnd, out OldR);
				if ((Pos.flags & SWP_NOMOVE) == 0) { Wd.X = Pos.x; Wd.Y = Pos.y; }
				if ((Pos.flags & SWP_NOSIZE) == 0) { Wd.W = Math.Max(0, Pos.cx); Wd.H = Math.Max(0, Pos.cy); }
				if (!Wd.Iconic && !Wd.Zoomed) Wd.Normal = new TRect(Wd.X, Wd.Y, Wd.X + Wd.W, Wd.Y + Wd.H);
				if ((Pos.flags & SWP_NOZORDER) == 0) Restack(Wd, hWnd, Pos.hwndInsertAfter);
				if ((Pos.flags & SWP_SHOWWINDOW) != 0) Wd.Style |= WS_VISIBLE;
				if ((Pos.flags & SWP_HIDEWINDOW) != 0)
				{
					Wd.Style &= ~WS_VISIBLE;
					if (FocusWnd == hWnd || IsChild(hWnd, FocusWnd)) SetFocus(0);
				}
				if ((Pos.flags & (SWP_NOMOVE | SWP_NOSIZE)) != (SWP_NOMOVE | SWP_NOSIZE) || (Pos.flags & (SWP_SHOWWINDOW | SWP_HIDEWINDOW | SWP_FRAMECHANGED)) != 0)
				{
					if ((Pos.flags & 8) == 0) // not SWP_NOREDRAW
					{
						InvalidateTree(hWnd);
						if ((Wd.Style & WS_CHILD) != 0 && W(Wd.Parent) != null)
						{
							MapWindowPoints(0, Wd.Parent, ref OldR, 2);
							InvalidateRect(Wd.Parent, ref OldR, true);
						}
					}
				}
				G.Target = Pos;
				if (Activate && (Wd.Style & WS_VISIBLE) != 0) SetActiveWindow(hWnd);
				Send(hWnd, Messages.WM_WINDOWPOSCHANGED, 0, (int)GCHandle.ToIntPtr(G));
			}
			finally { G.Free(); }
			return true;
		}

		/// <summary>The index the window would move to among its siblings, or -1 for no change.</summary>
		static int ZTarget(Wnd Wd, uint H, uint After)
		{
			lock (Lock)
			{
				List<uint> L = Siblings(Wd);
				int Cur = L.IndexOf(H);
				int I;
				if (After == 0 || After == 0xFFFFFFFF || After == 0xFFFFFFFE) I = 0;   // HWND_TOP, HWND_TOPMOST, HWND_NOTOPMOST
				else if (After == 1) I = L.Count - 1;                                   // HWND_BOTTOM
				else
				{
					I = L.IndexOf(After);
					if (I < 0 || After == H) return -1;
					if (I < Cur) I++;
				}
				// HWND_TOPMOST and HWND_NOTOPMOST only set the Topmost flag and move the window to
				// the top. Later restacking ignores the flag, so a topmost window does not stay
				// above the others as it does in Win32.
				if (After == 0xFFFFFFFF) Wd.Topmost = true;
				if (After == 0xFFFFFFFE) Wd.Topmost = false;
				return I == Cur ? -1 : I;
			}
		}

		static void Restack(Wnd Wd, uint H, uint After)
		{
			int I = ZTarget(Wd, H, After);
			if (I < 0) return;
			lock (Lock)
			{
				List<uint> L = Siblings(Wd);
				L.Remove(H);
				L.Insert(Math.Min(I, L.Count), H);
			}
		}

		/// <summary>
		/// SW_HIDE 0, SW_SHOWNORMAL 1, SW_SHOWMINIMIZED 2, SW_SHOWMAXIMIZED 3, SW_SHOWNOACTIVATE 4,
		/// SW_SHOW 5, SW_MINIMIZE 6, SW_SHOWMINNOACTIVE 7, SW_SHOWNA 8, SW_RESTORE 9. Sends
		/// WM_SHOWWINDOW when the visibility changes; returns whether the window was visible.
		/// </summary>
		public static LongBool ShowWindow([HWND] uint hWnd, int CmdShow)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) return false;
			bool Was = (Wd.Style & WS_VISIBLE) != 0;
			bool Show = CmdShow != 0;
			uint NoAct = (CmdShow == 4 || CmdShow == 7 || CmdShow == 8 || (CmdShow == 0)) ? SWP_NOACTIVATE : 0;
			if (Show != Was)
				Send(hWnd, Messages.WM_SHOWWINDOW, Show ? 1 : 0, 0);
			if (W(hWnd) == null) return Was;
			uint Vis = Show ? SWP_SHOWWINDOW : SWP_HIDEWINDOW;
			int OldState = Wd.Iconic ? 1 : Wd.Zoomed ? 2 : 0, NewState = OldState;
			TRect N = Wd.Normal;
			switch (CmdShow)
			{
				case 2: case 6: case 7: NewState = 1; break;
				case 3: NewState = 2; break;
				case 1: case 9: NewState = 0; break;
			}
			// Only top-level windows change state here, so a child such as an MDI child cannot be
			// minimized or maximized, which Win32 allows. The minimized and maximized rectangles
			// are fixed values taken from the screen size.
			if (NewState != OldState && (Wd.Style & WS_CHILD) == 0)
			{
				Wd.Iconic = NewState == 1;
				Wd.Zoomed = NewState == 2;
				if (NewState == 1)
					SetWindowPos(hWnd, 0, 0, ScreenHeight - 30, 160, 24, Vis | SWP_NOZORDER | SWP_NOACTIVATE | SWP_FRAMECHANGED);
				else if (NewState == 2)
					SetWindowPos(hWnd, 0, -4, -4, ScreenWidth + 8, ScreenHeight - 30 + 8, Vis | NoAct | SWP_FRAMECHANGED);
				else
					SetWindowPos(hWnd, 0, N.Left, N.Top, N.Right - N.Left, N.Bottom - N.Top, Vis | NoAct | SWP_FRAMECHANGED);
				Wd.Normal = N;
			}
			else
				SetWindowPos(hWnd, 0, 0, 0, 0, 0, Vis | NoAct | SWP_NOMOVE | SWP_NOSIZE | ((Wd.Style & WS_CHILD) != 0 || NoAct != 0 ? SWP_NOZORDER : 0));
			if (!Show && ActiveWnd == hWnd)
				SetActiveWindow(W(Wd.Owner) != null && IsWindowVisible(Wd.Owner) ? Wd.Owner : 0);
			return Was;
		}

		public static LongBool GetWindowPlacement([HWND] uint hWnd, out tagWINDOWPLACEMENT Placement)
		{
			Placement = default(tagWINDOWPLACEMENT);
			Wnd Wd = W(hWnd);
			if (Wd == null) return false;
			Placement.length = (uint)Marshal.SizeOf(typeof(tagWINDOWPLACEMENT));
			Placement.showCmd = Wd.Iconic ? 2u : Wd.Zoomed ? 3u : (Wd.Style & WS_VISIBLE) != 0 ? 1u : 0u;
			// The minimized and maximized positions are always reported as -1,-1, and
			// SetWindowPlacement below ignores them along with the flags.
			Placement.ptMinPosition = new TPoint(-1, -1);
			Placement.ptMaxPosition = new TPoint(-1, -1);
			Placement.rcNormalPosition = Wd.Normal;
			return true;
		}

		/// <summary>Stores the normal position; it is applied at once unless the window is minimized or maximized.</summary>
		public static LongBool SetWindowPlacement([HWND] uint hWnd, ref tagWINDOWPLACEMENT Placement)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) return false;
			TRect R = Placement.rcNormalPosition;
			Wd.Normal = R;
			if (!Wd.Iconic && !Wd.Zoomed)
				SetWindowPos(hWnd, 0, R.Left, R.Top, R.Right - R.Left, R.Bottom - R.Top, SWP_NOZORDER | SWP_NOACTIVATE);
			if (Placement.showCmd != 0 && Placement.showCmd != (Wd.Iconic ? 2u : Wd.Zoomed ? 3u : 1u))
				ShowWindow(hWnd, (int)Placement.showCmd);
			return true;
		}

		/// <summary>Moves the child windows by the offset and invalidates the client area.</summary>
		public static LongBool ScrollWindow([HWND] uint hWnd, int XAmount, int YAmount, IntPtr Rect, IntPtr ClipRect)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) return false;
			if (Rect == IntPtr.Zero)
			{
				uint[] K;
				lock (Lock) K = Wd.Kids.ToArray();
				foreach (uint C in K)
				{
					Wnd Cw = W(C);
					if (Cw != null)
						SetWindowPos(C, 0, Cw.X + XAmount, Cw.Y + YAmount, 0, 0, SWP_NOSIZE | SWP_NOZORDER | SWP_NOACTIVATE);
				}
			}
			// Nothing is scrolled on screen and ClipRect is ignored. The whole client area is
			// invalidated, where Win32 invalidates only the part that was uncovered.
			InvalidateRect(hWnd, IntPtr.Zero, true);
			return true;
		}

		// ---------------------------------------------------------------- focus, activation, capture

		/// <summary>Sends WM_KILLFOCUS to the old and WM_SETFOCUS to the new window, activating its top-level window first.</summary>
		[return: HWND]
		public static uint SetFocus([HWND] uint hWnd)
		{
			uint Old = FocusWnd;
			if (hWnd == Old) return Old;
			if (hWnd != 0)
			{
				Wnd Wd = W(hWnd);
				if (Wd == null) return 0;
				uint Top = hWnd;
				while (W(Top) != null && (W(Top).Style & WS_CHILD) != 0) Top = W(Top).Parent;
				if (Top != ActiveWnd) SetActiveWindow(Top);
				if (FocusWnd != Old) Old = FocusWnd;
				if (hWnd == FocusWnd) return Old;
			}
			FocusWnd = hWnd;
			if (Old != 0 && W(Old) != null) Send(Old, Messages.WM_KILLFOCUS, (int)hWnd, 0);
			if (hWnd != 0 && FocusWnd == hWnd) Send(hWnd, Messages.WM_SETFOCUS, (int)Old, 0);
			return Old;
		}

		[return: HWND]
		public static uint GetFocus() { return FocusWnd; }

		/// <summary>
		/// Makes a top-level window the active one, at the top of the z-order: WM_NCACTIVATE and
		/// WM_ACTIVATE to the old and the new window, WM_ACTIVATEAPP when the application gains or loses activation.
		/// </summary>
		[return: HWND]
		public static uint SetActiveWindow([HWND] uint hWnd)
		{
			uint Old = ActiveWnd;
			Wnd Wd = W(hWnd);
			if (hWnd == Old || (hWnd != 0 && (Wd == null || (Wd.Style & WS_CHILD) != 0))) return Old;
			if (Old != 0 && W(Old) != null)
			{
				Send(Old, Messages.WM_NCACTIVATE, 0, 0);
				Send(Old, Messages.WM_ACTIVATE, 0, (int)hWnd); // WA_INACTIVE
				if (hWnd == 0) AppActivate(false);
			}
			ActiveWnd = hWnd;
			if (hWnd == 0) return Old;
			if (Old == 0 || W(Old) == null) AppActivate(true);
			lock (Lock) { TopLevel.Remove(hWnd); TopLevel.Insert(0, hWnd); }
			Send(hWnd, Messages.WM_NCACTIVATE, 1, 0);
			Send(hWnd, Messages.WM_ACTIVATE, 1 | ((Wd.Iconic ? 1 : 0) << 16), (int)Old); // WA_ACTIVE
			return Old;
		}

		static void AppActivate(bool Active)
		{
			uint[] Tops;
			lock (Lock) Tops = TopLevel.ToArray();
			foreach (uint T in Tops)
				if (W(T) != null) Send(T, Messages.WM_ACTIVATEAPP, Active ? 1 : 0, 0);
		}

		[return: HWND]
		public static uint GetForegroundWindow() { return ActiveWnd; }

		public static LongBool SetForegroundWindow([HWND] uint hWnd)
		{
			if (W(hWnd) == null) return false;
			while ((W(hWnd).Style & WS_CHILD) != 0) hWnd = W(hWnd).Parent;
			// This always succeeds. Win32 restricts which process may bring a window to the
			// foreground.
			SetActiveWindow(hWnd);
			return true;
		}

		/// <summary>The active window when hWnd owns it, else hWnd.</summary>
		[return: HWND]
		public static uint GetLastActivePopup([HWND] uint hWnd)
		{
			// Only the window that is active now is found. Win32 returns the most recently active
			// owned popup even when it is no longer active.
			for (Wnd Wd = W(ActiveWnd); Wd != null; Wd = W(Wd.Owner))
				if (Wd.Owner == hWnd) return ActiveWnd;
			return hWnd;
		}

		/// <summary>WM_CAPTURECHANGED goes to the window that loses the capture.</summary>
		[return: HWND]
		public static uint SetCapture([HWND] uint hWnd)
		{
			uint Old = CaptureWnd;
			CaptureWnd = hWnd;
			if (Old != 0 && Old != hWnd) Send(Old, 0x215, 0, (int)hWnd);
			return Old;
		}

		public static LongBool ReleaseCapture()
		{
			uint Old = CaptureWnd;
			CaptureWnd = 0;
			if (Old != 0) Send(Old, 0x215, 0, 0);
			return true;
		}

		[return: HWND]
		public static uint GetCapture() { return CaptureWnd; }

		// ---------------------------------------------------------------- painting

		static void InvalidateTree(uint H)
		{
			InvalidateRect(H, IntPtr.Zero, true);
			Wnd Wd = W(H);
			uint[] K;
			lock (Lock) K = Wd.Kids.ToArray();
			foreach (uint C in K) if (W(C) != null) InvalidateTree(C);
		}

		public static LongBool InvalidateRect([HWND] uint hWnd, ref TRect Rect, LongBool Erase)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) return hWnd == 0 ? InvalidateRect(0, IntPtr.Zero, Erase) : false;
			TRect C;
			GetClientRect(hWnd, out C);
			TRect R = Rect;
			if (!IntersectRect(out R, ref R, ref C)) return true;
			Wd.Update = Wd.Dirty ? Union(Wd.Update, R) : R;
			Wd.Dirty = true;
			Wd.Erase |= Erase;
			return true;
		}

		/// <summary>A null rectangle means the whole client area; window 0 means every window.</summary>
		public static LongBool InvalidateRect([HWND] uint hWnd, IntPtr Rect, LongBool Erase)
		{
			if (hWnd == 0)
			{
				uint[] Tops;
				lock (Lock) Tops = TopLevel.ToArray();
				foreach (uint T in Tops) if (W(T) != null) InvalidateTree(T);
				return true;
			}
			TRect R;
			if (Rect == IntPtr.Zero) GetClientRect(hWnd, out R); else R = (TRect)Marshal.PtrToStructure(Rect, typeof(TRect));
			return InvalidateRect(hWnd, ref R, Erase);
		}

		/// <summary>Sends WM_PAINT at once when the window has something to paint.</summary>
		public static LongBool UpdateWindow([HWND] uint hWnd)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) return false;
			if (Wd.Dirty && IsWindowVisible(hWnd)) Send(hWnd, Messages.WM_PAINT, 0, 0);
			return true;
		}

		/// <summary>Sends WM_ERASEBKGND when erasing was asked for, validates the window and returns a DC for it.</summary>
		[return: HDC]
		public static uint BeginPaint([HWND] uint hWnd, out tagPAINTSTRUCT Paint)
		{
			Paint = default(tagPAINTSTRUCT);
			Paint.__Initialize__();
			Wnd Wd = W(hWnd);
			if (Wd == null) return 0;
			uint DC = GetDC(hWnd);
			Paint.hdc = DC;
			Paint.rcPaint = Wd.Dirty ? Wd.Update : default(TRect);
			bool Erase = Wd.Erase;
			Wd.Dirty = Wd.Erase = false;
			Paint.fErase = Erase && Send(hWnd, Messages.WM_ERASEBKGND, (int)DC, 0) == 0;
			return DC;
		}

		public static LongBool EndPaint([HWND] uint hWnd, ref tagPAINTSTRUCT Paint)
		{
			ReleaseDC(hWnd, Paint.hdc);
			return true;
		}

		static uint FindDirty(List<uint> L)
		{
			foreach (uint H in L.ToArray())
			{
				Wnd Wd = W(H);
				if (Wd == null || (Wd.Style & WS_VISIBLE) == 0) continue;
				if (Wd.Dirty) return H;
				uint K = FindDirty(Wd.Kids);
				if (K != 0) return K;
			}
			return 0;
		}

		// ---------------------------------------------------------------- messages

		static int Send(uint H, uint Msg, int WParam, int LParam)
		{
			Wnd Wd = W(H);
			TFNWndProc P = Wd == null ? null : Wd.Proc;
			return P == null ? 0 : P(H, Msg, WParam, LParam);
		}

		/// <summary>Calls the window procedure at once and returns its result; 0 for no window.</summary>
		public static int SendMessage([HWND] uint hWnd, uint Msg, int WParam, int LParam)
		{
			if (hWnd == 0xFFFF) // HWND_BROADCAST
			{
				uint[] Tops;
				lock (Lock) Tops = TopLevel.ToArray();
				foreach (uint T in Tops) Send(T, Msg, WParam, LParam);
				return 0;
			}
			// The window procedure runs on the calling thread. Win32 hands a message sent to
			// another thread's window over to that thread.
			return Send(hWnd, Msg, WParam, LParam);
		}

		/// <summary>Puts the message at the end of the queue; 0 as window makes it a thread message.</summary>
		public static LongBool PostMessage([HWND] uint hWnd, uint Msg, int WParam, int LParam)
		{
			if (hWnd != 0 && W(hWnd) == null) { LastError = 1400; return false; }
			TPoint P = CursorPos;
			// One queue serves every thread in this stub, whereas Win32 gives each thread its own
			// queue.
			lock (Queue)
			{
				Queue.AddLast(new tagMSG { hwnd = hWnd, message = Msg, wParam = WParam, lParam = LParam, time = GetTickCount(), pt = P });
				Monitor.PulseAll(Queue);
			}
			return true;
		}

		/// <summary>WM_QUIT is returned once the queue holds no other posted message.</summary>
		public static void PostQuitMessage(int ExitCode)
		{
			lock (Queue)
			{
				QuitPosted = true;
				QuitCode = ExitCode;
				Monitor.PulseAll(Queue);
			}
		}

		static bool Match(uint H, uint Filter, uint Msg, uint Min, uint Max)
		{
			if (Filter != 0 && Filter != 0xFFFFFFFF && H != Filter && !IsChild(Filter, H)) return false;
			if (Filter == 0xFFFFFFFF && H != 0) return false;
			return (Min == 0 && Max == 0) || (Msg >= Min && Msg <= Max);
		}

		/// <summary>Posted messages first, then WM_QUIT, then WM_PAINT for a window that needs painting.</summary>
		static bool Take(out tagMSG Msg, uint hWnd, uint Min, uint Max, bool Remove)
		{
			Msg = default(tagMSG);
			lock (Queue)
			{
				for (LinkedListNode<tagMSG> N = Queue.First; N != null; N = N.Next)
					if (Match(N.Value.hwnd, hWnd, N.Value.message, Min, Max))
					{
						Msg = N.Value;
						if (Remove) Queue.Remove(N);
						break;
					}
				if (Msg.message == 0 && QuitPosted && Match(0, 0, Messages.WM_QUIT, Min, Max))
				{
					Msg = new tagMSG { message = Messages.WM_QUIT, wParam = QuitCode, time = GetTickCount(), pt = CursorPos };
					if (Remove) QuitPosted = false;
				}
			}
			if (Msg.message == 0 && Match(0, 0, Messages.WM_PAINT, Min, Max))
			{
				uint D;
				lock (Lock) D = FindDirty(TopLevel);
				if (D != 0 && Match(D, hWnd, Messages.WM_PAINT, Min, Max))
					Msg = new tagMSG { hwnd = D, message = Messages.WM_PAINT, time = GetTickCount(), pt = CursorPos };
			}
			if (Msg.message == 0 && Msg.hwnd == 0)
				return false;
			if (Remove)
			{
				LastMsgTime = Msg.time;
				LastMsgPos = (Msg.pt.X & 0xFFFF) | (Msg.pt.Y << 16);
				if (Msg.message == Messages.WM_KEYDOWN || Msg.message == Messages.WM_SYSKEYDOWN) KeyState[Msg.wParam & 255] = (byte)(0x80 | ((KeyState[Msg.wParam & 255] & 1) ^ 1));
				if (Msg.message == Messages.WM_KEYUP || Msg.message == Messages.WM_SYSKEYUP) KeyState[Msg.wParam & 255] &= 1;
			}
			return true;
		}

		/// <summary>
		/// Waits for a message; false when it is WM_QUIT. With nothing queued and no window to paint
		/// it waits for a message posted from another thread.
		/// </summary>
		public static LongBool GetMessage(out tagMSG Msg, [HWND] uint hWnd, uint MsgFilterMin, uint MsgFilterMax)
		{
			while (!Take(out Msg, hWnd, MsgFilterMin, MsgFilterMax, true))
				lock (Queue)
					if (Queue.Count == 0 && !QuitPosted)
						Monitor.Wait(Queue, 100);
			return Msg.message != Messages.WM_QUIT;
		}

		/// <summary>PM_REMOVE (1) takes the message out of the queue.</summary>
		public static LongBool PeekMessage(out tagMSG Msg, [HWND] uint hWnd, uint MsgFilterMin, uint MsgFilterMax, uint RemoveMsg)
		{
			return Take(out Msg, hWnd, MsgFilterMin, MsgFilterMax, (RemoveMsg & 1) != 0);
		}

		/// <summary>Posts WM_CHAR (WM_SYSCHAR) after a key-down of a key that gives a character.</summary>
		public static LongBool TranslateMessage(ref tagMSG Msg)
		{
			if (Msg.message != Messages.WM_KEYDOWN && Msg.message != Messages.WM_SYSKEYDOWN) return false;
			// Characters come from a fixed table: letters, unshifted digits, keypad digits and a
			// few control keys. Shifted digits and punctuation give no WM_CHAR, unlike Win32,
			// which uses the keyboard layout.
			int K = Msg.wParam & 255, C = 0;
			bool Shift = (KeyState[0x10] & 0x80) != 0, Ctrl = (KeyState[0x11] & 0x80) != 0;
			if (K >= 0x41 && K <= 0x5A) C = Ctrl ? K - 0x40 : Shift ^ ((KeyState[0x14] & 1) != 0) ? K : K + 32;
			else if (K >= 0x30 && K <= 0x39 && !Shift) C = K;
			else if (K >= 0x60 && K <= 0x69) C = K - 0x30;
			else if (K == 8 || K == 9 || K == 13 || K == 27 || K == 32) C = K;
			if (C == 0) return false;
			PostMessage(Msg.hwnd, Msg.message == Messages.WM_SYSKEYDOWN ? (uint)Messages.WM_SYSCHAR : Messages.WM_CHAR, C, Msg.lParam);
			return true;
		}

		/// <summary>Calls the window procedure of the message's window; a WM_TIMER with a callback in LParam is not used.</summary>
		public static int DispatchMessage(ref tagMSG Msg)
		{
			if (Msg.hwnd == 0) return 0;
			return Send(Msg.hwnd, Msg.message, Msg.wParam, Msg.lParam);
		}

		public static int GetMessagePos() { return LastMsgPos; }

		/// <summary>
		/// The default handling: WM_NCCREATE accepts, WM_SETTEXT/WM_GETTEXTLENGTH keep the text,
		/// WM_CLOSE destroys, WM_PAINT validates, WM_WINDOWPOSCHANGED sends WM_SIZE and WM_MOVE,
		/// WM_ACTIVATE focuses the window, WM_NCHITTEST reports the client area, WM_MOUSEACTIVATE activates.
		/// </summary>
		public static int DefWindowProc([HWND] uint hWnd, uint Msg, int WParam, int LParam)
		{
			Wnd Wd = W(hWnd);
			if (Wd == null) return 0;
			// Unlike Win32, WM_GETTEXT is not handled and returns 0, WM_ERASEBKGND paints no
			// background, and WM_NCHITTEST reports the client area even over the frame. Other
			// messages such as WM_SYSCOMMAND fall through to 0.
			switch (Msg)
			{
				case Messages.WM_NCCREATE: return 1;
				case Messages.WM_SETTEXT:
					if (LParam != 0) Wd.Text = Messages.GetLParamObject(LParam) as string ?? "";
					return 1;
				case Messages.WM_GETTEXTLENGTH: return Wd.Text.Length;
				case Messages.WM_CLOSE: DestroyWindow(hWnd); return 0;
				case Messages.WM_PAINT:
					{
						tagPAINTSTRUCT PS;
						BeginPaint(hWnd, out PS);
						EndPaint(hWnd, ref PS);
						return 0;
					}
				case Messages.WM_ERASEBKGND: return 1;
				case Messages.WM_WINDOWPOSCHANGED:
					{
						object O = Messages.GetLParamObject(LParam);
						uint F = O is tagWINDOWPOS ? ((tagWINDOWPOS)O).flags : 0;
						if ((F & SWP_NOSIZE) == 0 || (F & SWP_FRAMECHANGED) != 0)
						{
							TRect R;
							GetClientRect(hWnd, out R);
							Send(hWnd, Messages.WM_SIZE, Wd.Iconic ? 1 : Wd.Zoomed ? 2 : 0, (R.Right & 0xFFFF) | (R.Bottom << 16));
						}
						if ((F & SWP_NOMOVE) == 0 || (F & SWP_FRAMECHANGED) != 0)
						{
							TPoint P = new TPoint(0, 0);
							ClientToScreen(hWnd, ref P);
							if ((Wd.Style & WS_CHILD) != 0) ScreenToClient(Wd.Parent, ref P);
							Send(hWnd, Messages.WM_MOVE, 0, (P.X & 0xFFFF) | (P.Y << 16));
						}
						return 0;
					}
				case Messages.WM_ACTIVATE:
					if ((WParam & 0xFFFF) != 0 && (WParam >> 16) == 0 && FocusWnd != hWnd && !IsChild(hWnd, FocusWnd)) SetFocus(hWnd);
					return 0;
				case Messages.WM_NCHITTEST: return 1;     // HTCLIENT
				case Messages.WM_MOUSEACTIVATE: return 1; // MA_ACTIVATE
				case Messages.WM_NCACTIVATE: return 1;
				case Messages.WM_CONTEXTMENU:             // goes to the parent
				case Messages.WM_SETCURSOR:
					if ((Wd.Style & WS_CHILD) != 0) return Send(Wd.Parent, Msg, WParam, LParam);
					return 0;
			}
			return 0;
		}
	}
}
