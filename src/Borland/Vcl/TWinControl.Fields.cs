using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Borland.Vcl
{
	public partial class TWinControl
	{
		#region Fields
		internal int FAlignLevel;
		internal TBevelEdges FBevelEdges;
		internal TBevelCut FBevelInner;
		internal TBevelCut FBevelOuter;
		internal TBevelKind FBevelKind;
		internal TBevelWidth FBevelWidth;
		internal TBorderWidth FBorderWidth;
		internal TBrush FBrush;
		/// <summary>
		/// Graphic children; windowed ones are in FWinControls and, in tab order, FTabList.
		/// </summary>
		internal TList FControls;
		internal TList FWinControls;
		internal TList FTabList;
		internal bool FCtl3D;
		internal bool FParentCtl3D;
		internal TFNWndProc FDefWndProc;
		internal TPoint FDesignSize;
		internal TList FDockClients;
		internal IDockManager FDockManager;
		internal bool FDockSite;
		internal bool FDoubleBuffered;
		internal THwndWrapper FHandle;
		internal TImeMode FImeMode;
		internal string FImeName;
		internal bool FInImeComposition;
		[HWND]
		internal uint FParentWindow;
		/// <summary>
		/// The parent window CreateParented hands to the constructor it reaches via the factory.
		/// </summary>
		[ThreadStatic]
		internal static uint FPendingParentWindow;
		internal bool FShowing;
		internal int FTabOrder;
		internal bool FTabStop;
		internal bool FUseDockManager;
		internal TAlignInsertBeforeEvent FOnAlignInsertBefore;
		internal TAlignPositionEvent FOnAlignPosition;
		internal TDockDropEvent FOnDockDrop;
		internal TDockOverEvent FOnDockOver;
		internal TNotifyEvent FOnEnter;
		internal TNotifyEvent FOnExit;
		internal TGetSiteInfoEvent FOnGetSiteInfo;
		internal TKeyEvent FOnKeyDown;
		internal TKeyPressEvent FOnKeyPress;
		internal TKeyEvent FOnKeyUp;
		internal TUnDockEvent FOnUnDock;
		#endregion

		/// <summary>
		/// Destroys the window and forgets its handle.
		/// </summary>
		protected internal void DestroyWindowHandle()
		{
			FControlState |= TControlState.csDestroyingHandle;
			try
			{
				if (WindowHandle != 0 && Borland.Vcl.Units.Windows.DestroyWindow(WindowHandle) == (LongBool)0)
					Borland.Vcl.Units.SysUtils.RaiseLastWin32Error();
			}
			finally
			{
				FControlState &= ~TControlState.csDestroyingHandle;
			}
			if (WindowHandle != 0)
				Borland.Vcl.Units.Controls.ControlHash.Remove(WindowHandle);
			WindowHandle = 0;
			FShowing = false;
		}

		/// <summary>
		/// Sets Source.DockRect, in screen coordinates, to where the dragged control would go: with
		/// a dock manager on the target, the part of the site the manager gives it; otherwise the
		/// control's own size at the drag position, kept at the grab point.
		/// </summary>
		protected internal void PositionDockRect(TDragDockObject Source)
		{
			TWinControl Target = Source.DragTarget as TWinControl;
			if (Target != null && Target.FUseDockManager && Target.FDockManager != null)
			{
				TRect R = Source.FDockRect;
				Target.FDockManager.PositionDockRect(Source.Control, Source.DropOnControl, Source.DropAlign, ref R);
				Source.FDockRect = R;
			}
			else
			{
				int W = Source.Control.Width;
				int H = Source.Control.Height;
				int L = Source.DragPos.X - (int)Math.Round(W * Source.MouseDeltaX);
				int T = Source.DragPos.Y - (int)Math.Round(H * Source.MouseDeltaY);
				Source.FDockRect = Borland.Vcl.Units.Types.Rect(L, T, L + W, T + H);
			}
		}

		/// <summary>
		/// WM_PAINT: this window, then its graphic children (PaintHandler).
		/// </summary>
		[MessageMethod(Borland.Vcl.Units.Messages.WM_PAINT)]
		public virtual void WMPaint(ref TWMPaint Message)
		{
			PaintHandler(ref Message);
		}

		/// <summary>
		/// WM_CHAR where characters are single bytes: key-press handling (form preview first), and
		/// the default procedure when nothing took the key.
		/// </summary>
		private static void kc(TWinControl Self, ref TWMKey Message)
		{
			if (!Self.DoKeyPress(ref Message))
			{
				object TempMessage = Message;
				Self.DefaultHandler(ref TempMessage);
				Message = TempMessage as TWMKey;
			}
		}

		/// <summary>
		/// WM_IME_CHAR where characters are single bytes: the composed character is handled as a
		/// typed one.
		/// </summary>
		private static void kd(TWinControl Self, ref TWMKey Message)
		{
			kc(Self, ref Message);
		}

		/// <summary>
		/// Lays out the children over the client area, AControl first among its alignment. While
		/// alignment is disabled it is only noted (EnableAlign catches up); without a window there
		/// is no client area yet and WMSize realigns once there is.
		/// </summary>
		protected internal void AlignControl(TControl AControl)
		{
			if (!HandleAllocated() || (TComponentHelper.get_ComponentState(this) & TComponentState.csDestroying) != 0)
				return;
			if (FAlignLevel != 0)
			{
				FControlState |= TControlState.csAlignmentNeeded;
				return;
			}
			DisableAlign();
			try
			{
				TRect R = GetClientRect();
				AlignControls(AControl, ref R);
			}
			finally
			{
				FControlState &= ~TControlState.csAlignmentNeeded;
				EnableAlign();
			}
		}

		/// <summary>
		/// Paints the visible graphic children into DC, each through its own origin and clip,
		/// starting with First (or the first child when First is null), then the dock site.
		/// </summary>
		protected internal void PaintControls([HDC] uint DC, TControl First)
		{
			if (FDockSite && FUseDockManager && FDockManager != null)
				FDockManager.PaintSite(DC);
			if (FControls == null)
				return;
			int Start = First == null ? 0 : Math.Max(FControls.IndexOf(First), 0);
			for (int I = Start; I < FControls.Count; I++)
			{
				TControl C = FControls[I] as TControl;
				if (!(C.Visible || ((TComponentHelper.get_ComponentState(C) & TComponentState.csDesigning) != 0 && (C.ControlStyle & TControlStyle.csNoDesignVisible) == 0)))
					continue;
				int SaveIndex = Borland.Vcl.Units.Windows.SaveDC(DC);
				try
				{
					Borland.Vcl.Units.Controls.MoveWindowOrg(DC, C.Left, C.Top);
					Borland.Vcl.Units.Windows.IntersectClipRect(DC, 0, 0, C.Width, C.Height);
					C.Perform(Borland.Vcl.Units.Messages.WM_PAINT, (int)DC, 0);
				}
				finally
				{
					Borland.Vcl.Units.Windows.RestoreDC(DC, SaveIndex);
				}
			}
		}

		/// <summary>
		/// SetWindowPos flags of CMShowingChanged by FShowing: keep size, place and z-order,
		/// don't activate, and hide (0) or show (1).
		/// </summary>
		private static class ShowingFlags
		{
			internal static readonly uint[] ShowFlags = new uint[] { 1u | 2u | 4u | 16u | 128u, 1u | 2u | 4u | 16u | 64u };
		}

		/// <summary>
		/// The insert-after window of SetZOrder by TopMost: HWND_BOTTOM (1) or HWND_TOP (0).
		/// </summary>
		private static class ZOrderFlags
		{
			internal static readonly uint[] WindowPos = new uint[] { 1u, 0u };
		}

		/// <summary>
		/// DrawEdge flags of WMNCPaint: inner and outer edges by TBevelCut, the edge style by
		/// TBevelKind, and BF_MONO for a control without Ctl3D.
		/// </summary>
		private static class BevelStyles
		{
			// BDR_SUNKENINNER 8, BDR_RAISEDINNER 4; BDR_SUNKENOUTER 2, BDR_RAISEDOUTER 1.
			internal static readonly int[] InnerStyles = new int[] { 0, 8, 4, 0 };
			internal static readonly int[] OuterStyles = new int[] { 0, 2, 1, 0 };
			// BF_SOFT 0x1000, BF_FLAT 0x4000.
			internal static readonly int[] EdgeStyles = new int[] { 0, 0, 4096, 16384 };
			// BF_MONO 0x8000.
			internal static readonly int[] Ctl3DStyles = new int[] { 32768, 0 };
		}

		/// <summary>
		/// The metaclass TCustomControl's factory derives from; it stands for TWinControl, the same
		/// class as WinControlFactory.
		/// </summary>
		[CLSCompliant(false), ComVisible(false)]
		public class ControlClassFactory : WinControlFactory
		{
			/// <summary>
			/// The TWinControl metaclass.
			/// </summary>
			public static ClassFactoryBase Instance
			{
				get
				{
					RuntimeHelpers.RunClassConstructor(typeof(WinControlFactory).TypeHandle);
					return WinControlFactory.nh;
				}
			}
		}
	}
}
