using System;
using System.Collections;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;

namespace Borland.Vcl.Units
{
	/// <summary>
	/// The Controls unit: the window procedures every control window goes through, the
	/// handle-to-control map, the pool of control canvases holding device contexts, dock sites,
	/// capture and the IME calls.
	/// </summary>
	[TUnitName("Borland.Vcl.Controls")]
	public sealed class Controls
	{
		public const TCursor crDefault = (TCursor)0;
		public const TCursor crNone = (TCursor)(-1);
		public const TCursor crArrow = (TCursor)(-2);
		public const TCursor crDrag = (TCursor)(-12);
		public const TCursor crNoDrop = (TCursor)(-13);

		/// <summary>
		/// Window handle (boxed uint) to the TWinControl that owns the window.
		/// </summary>
		public static Hashtable ControlHash = new Hashtable();
		/// <summary>
		/// Control canvases that hold a device context, oldest first.
		/// </summary>
		public static TThreadList CanvasList = new TThreadList();
		/// <summary>
		/// The control whose window is being created; its first message binds the new handle to it.
		/// </summary>
		public static TWinControl CreationControl;
		/// <summary>
		/// The graphic or windowed control that has the mouse captured, or null.
		/// </summary>
		public static TControl CaptureControl;
		public static TDockTree.DockTreeClass DefaultDockTreeClass;
		public static TList DockSiteList;
		/// <summary>
		/// The anchors an aligned control gets by default, by TAlign ordinal.
		/// </summary>
		public static TAnchors[] AnchorAlign = new TAnchors[]
		{
			TAnchors.akLeft | TAnchors.akTop,
			TAnchors.akLeft | TAnchors.akTop | TAnchors.akRight,
			TAnchors.akLeft | TAnchors.akRight | TAnchors.akBottom,
			TAnchors.akLeft | TAnchors.akTop | TAnchors.akBottom,
			TAnchors.akRight | TAnchors.akTop | TAnchors.akBottom,
			TAnchors.akLeft | TAnchors.akTop | TAnchors.akRight | TAnchors.akBottom,
			TAnchors.akLeft | TAnchors.akTop
		};
		/// <summary>
		/// The default window procedure of control windows (CreateParams' WndProc).
		/// </summary>
		public static TFNWndProc WindowProcDelegate;
		/// <summary>
		/// The procedure control window classes are registered with: it binds a new window to
		/// CreationControl and routes every message to the control's MainWndProc.
		/// </summary>
		public static TFNWndProc InitProcDelegate;

		static Controls()
		{
			WindowProcDelegate = new TFNWndProc(DefaultWindowProc);
			InitProcDelegate = new TFNWndProc(InitWndProc);
			DefaultDockTreeClass = TDockTree.DockTreeClass.Instance;
		}

		private static int DefaultWindowProc([HWND] uint hWnd, uint Msg, int WParam, int LParam)
		{
			return Borland.Vcl.Units.Windows.DefWindowProc(hWnd, Msg, WParam, LParam);
		}

		private static int InitWndProc([HWND] uint hWnd, uint Msg, int WParam, int LParam)
		{
			TWinControl Control = FindControl(hWnd);
			if (Control == null && CreationControl != null)
			{
				Control = CreationControl;
				CreationControl = null;
				ControlHash[hWnd] = Control;
				Control.WindowHandle = hWnd;
			}
			if (Control == null)
				return Borland.Vcl.Units.Windows.DefWindowProc(hWnd, Msg, WParam, LParam);
			// The control's object instance hands the message on to its MainWndProc.
			if (Control.FHandle != null && Control.FHandle.FObjInstance != null)
				return Control.FHandle.FObjInstance(hWnd, Msg, WParam, LParam);
			TMessage Message = new TMessage(Msg, WParam, LParam);
			Control.MainWndProc(ref Message);
			return Message.Result;
		}

		/// <summary>
		/// The control that owns the window Handle, or null.
		/// </summary>
		public static TWinControl FindControl([HWND] uint Handle)
		{
			if (Handle == 0)
				return null;
			return ControlHash[Handle] as TWinControl;
		}

		/// <summary>
		/// The control under the screen point Pos: the window there, or its graphic child at Pos.
		/// </summary>
		public static TControl FindDragTarget(TPoint Pos, bool AllowDisabled)
		{
			TWinControl Window = FindControl(Borland.Vcl.Units.Windows.WindowFromPoint(Pos));
			if (Window == null)
				return null;
			TControl Control = Window.ControlAtPos(Window.ScreenToClient(Pos), AllowDisabled, false, false);
			return Control ?? Window;
		}

		public static void ListAdd(ref TList List, TControl Item)
		{
			if (List == null)
				List = new TList();
			List.Add(Item);
		}

		/// <summary>
		/// An emptied list is freed and set to null.
		/// </summary>
		public static void ListRemove(ref TList List, TControl Item)
		{
			if (List == null)
				return;
			List.Remove(Item);
			if (List.Count == 0)
			{
				List.Free();
				List = null;
			}
		}

		public static void RegisterDockSite(TWinControl Site, bool DoRegister)
		{
			if (Site == null)
				return;
			if (DoRegister)
			{
				if (DockSiteList == null)
					DockSiteList = new TList();
				if (DockSiteList.IndexOf(Site) < 0)
					DockSiteList.Add(Site);
			}
			else if (DockSiteList != null)
				DockSiteList.Remove(Site);
		}

		/// <summary>
		/// Frees the device context of the oldest control canvas.
		/// </summary>
		public static void FreeDeviceContext()
		{
			TControlCanvas Canvas = null;
			TList List = CanvasList.LockList();
			try
			{
				if (List.Count > 0)
					Canvas = List[0] as TControlCanvas;
			}
			finally
			{
				CanvasList.UnlockList();
			}
			if (Canvas != null)
				Canvas.FreeHandle();
		}

		/// <summary>
		/// Frees the device contexts of all control canvases.
		/// </summary>
		public static void FreeDeviceContexts()
		{
			TList List = CanvasList.LockList();
			try
			{
				for (int I = List.Count - 1; I >= 0; I--)
					(List[I] as TControlCanvas).FreeHandle();
			}
			finally
			{
				CanvasList.UnlockList();
			}
		}

		/// <summary>
		/// Sends Msg to the application window; 0 when there is none.
		/// </summary>
		public static int SendAppMessage(uint Msg, int WParam, int LParam)
		{
			uint Handle = Borland.Vcl.Units.Forms.Application.Handle;
			if (Handle == 0)
				return 0;
			return Borland.Vcl.Units.Windows.SendMessage(Handle, Msg, WParam, LParam);
		}

		/// <summary>
		/// Hands a notification to the control owning ControlHandle as its CN_ counterpart
		/// (message + 0xBC00); false when no control owns that window.
		/// </summary>
		public static bool DoControlMsg([HWND] uint ControlHandle, ref object Message)
		{
			TWinControl Control = FindControl(ControlHandle);
			if (Control == null)
				return false;
			TMessage M = Borland.Vcl.Units.Messages.UnwrapMessage(Message);
			M.Result = Control.Perform((uint)(M.Msg + Borland.Vcl.Units.Messages.CN_BASE), M.WParam, M.LParam);
			return true;
		}

		/// <summary>
		/// Lets Control's parent erase its background into DC, shifted so that it lines up under
		/// Control.
		/// </summary>
		public static void PerformEraseBackground(TControl Control, [HDC] uint DC)
		{
			MoveWindowOrg(DC, -Control.Left, -Control.Top);
			try
			{
				Control.Parent.Perform(Borland.Vcl.Units.Messages.WM_ERASEBKGND, (int)DC, (int)DC);
			}
			finally
			{
				MoveWindowOrg(DC, Control.Left, Control.Top);
			}
		}

		/// <summary>
		/// Shifts the DC's window origin so that drawing at (0,0) lands at (DX,DY).
		/// </summary>
		public static void MoveWindowOrg([HDC] uint DC, int DX, int DY)
		{
			TPoint P;
			TPoint Old;
			Borland.Vcl.Units.Windows.GetWindowOrgEx(DC, out P);
			Borland.Vcl.Units.Windows.SetWindowOrgEx(DC, P.X - DX, P.Y - DY, out Old);
		}

		public static int SendMessage([HWND] uint hWnd, uint Msg, int WParam, int LParam)
		{
			return Borland.Vcl.Units.Windows.SendMessage(hWnd, Msg, WParam, LParam);
		}

		public static int DefWindowProc([HWND] uint hWnd, uint Msg, int WParam, int LParam)
		{
			return Borland.Vcl.Units.Windows.DefWindowProc(hWnd, Msg, WParam, LParam);
		}

		public static int CallWindowProc(TFNWndProc Proc, [HWND] uint hWnd, uint Msg, int WParam, int LParam)
		{
			if (Proc == null)
				return DefWindowProc(hWnd, Msg, WParam, LParam);
			return Proc(hWnd, Msg, WParam, LParam);
		}

		/// <summary>
		/// The window procedure behind a class's procedure pointer; the default one for none.
		/// </summary>
		public static TFNWndProc IntPtrToWndProc(IntPtr Proc)
		{
			if (Proc == IntPtr.Zero)
				return WindowProcDelegate;
			return (TFNWndProc)Marshal.GetDelegateForFunctionPointer(Proc, typeof(TFNWndProc));
		}

		public static tagWNDCLASS WndClassFromWndClassInfo(TWndClassInfo Info)
		{
			tagWNDCLASS Result = default(tagWNDCLASS);
			Result.style = Info.style;
			Result.lpfnWndProc = IntPtrToWndProc(Info.lpfnWndProc);
			Result.cbClsExtra = Info.cbClsExtra;
			Result.cbWndExtra = Info.cbWndExtra;
			Result.hInstance = Info.hInstance;
			Result.hIcon = Info.hIcon;
			Result.hCursor = Info.hCursor;
			Result.hbrBackground = Info.hbrBackground;
			Result.lpszMenuName = Info.lpszMenuName;
			return Result;
		}

		// Input-method calls: where imm32 is not there they answer 0 / false.

		public static int Imm32GetContext([HWND] uint hWnd)
		{
			try { return Imm.ImmGetContext(hWnd); }
			catch (DllNotFoundException) { return 0; }
			catch (EntryPointNotFoundException) { return 0; }
		}

		public static bool Imm32ReleaseContext([HWND] uint hWnd, int hImc)
		{
			try { return Imm.ImmReleaseContext(hWnd, hImc); }
			catch (DllNotFoundException) { return false; }
			catch (EntryPointNotFoundException) { return false; }
		}

		public static bool Imm32NotifyIME(int hImc, uint dwAction, uint dwIndex, uint dwValue)
		{
			try { return Imm.ImmNotifyIME(hImc, dwAction, dwIndex, dwValue); }
			catch (DllNotFoundException) { return false; }
			catch (EntryPointNotFoundException) { return false; }
		}

		public static bool Imm32SetCompositionWindow(int hImc, tagCOMPOSITIONFORM CompForm)
		{
			try { return Imm.ImmSetCompositionWindow(hImc, ref CompForm); }
			catch (DllNotFoundException) { return false; }
			catch (EntryPointNotFoundException) { return false; }
		}

		public static bool Imm32SetCompositionFont(int hImc, ref tagLOGFONT LogFont)
		{
			try { return Imm.ImmSetCompositionFont(hImc, ref LogFont); }
			catch (DllNotFoundException) { return false; }
			catch (EntryPointNotFoundException) { return false; }
		}

		public static bool Win32NLSEnableIME([HWND] uint hWnd, bool Enable)
		{
			try { return Imm.WINNLSEnableIME(hWnd, Enable ? (LongBool)1 : (LongBool)0); }
			catch (DllNotFoundException) { return false; }
			catch (EntryPointNotFoundException) { return false; }
		}

		/// <summary>
		/// Opens, closes or disables the window's IME and sets its conversion mode for Mode.
		/// </summary>
		public static void SetImeMode([HWND] uint hWnd, TImeMode Mode)
		{
			if (Mode == TImeMode.imDontCare)
				return;
			Win32NLSEnableIME(hWnd, Mode != TImeMode.imDisable);
			if (Mode == TImeMode.imDisable)
				return;
			int Context = Imm32GetContext(hWnd);
			if (Context == 0)
				return;
			try
			{
				Imm.ImmSetOpenStatus(Context, Mode != TImeMode.imClose);
				// IME_CMODE_NATIVE 1, KATAKANA 2, FULLSHAPE 8; 0 is alphanumeric.
				uint Conversion;
				switch (Mode)
				{
					case TImeMode.imSAlpha: Conversion = 0; break;
					case TImeMode.imAlpha: Conversion = 8; break;
					case TImeMode.imHira: Conversion = 9; break;
					case TImeMode.imSKata: Conversion = 3; break;
					case TImeMode.imKata: Conversion = 11; break;
					case TImeMode.imChinese: Conversion = 9; break;
					case TImeMode.imSHanguel: Conversion = 1; break;
					case TImeMode.imHanguel: Conversion = 9; break;
					default: return;
				}
				uint Current, Sentence;
				if (Imm.ImmGetConversionStatus(Context, out Current, out Sentence))
					Imm.ImmSetConversionStatus(Context, Conversion, Sentence);
			}
			catch (DllNotFoundException) { }
			catch (EntryPointNotFoundException) { }
			finally
			{
				Imm32ReleaseContext(hWnd, Context);
			}
		}
	}
}
