/*
 * Wraps a Windows device context and draws lines, rectangles, fills, text, pixels and graphics on
 * it. Each drawing call first reports Changing, then asks RequiredState for the handle and objects
 * it needs, calls GDI, and reports Changed. FState records which of the handle, font, pen and
 * brush are currently valid in the DC. When one of the three objects changes, its handler clears
 * that bit and puts a stock object in its place, so the next drawing call selects it again.
 * SetHandle and Dispose deselect every object before the DC is dropped.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// A drawing surface over a device context. Font, pen and brush are selected into the DC
    /// only when a drawing call needs them (RequiredState); changing one deselects it again.
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    public class TCanvas : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// GDI raster operations (R2_ codes) by TPenMode ordinal.
        /// </summary>
        private static readonly int[] PenModes = new int[] { 1, 16, 11, 6, 13, 4, 14, 5, 12, 3, 15, 2, 9, 8, 7, 10 };

        /// <summary>
        /// Zero means no DC is held; RequiredState then calls CreateHandle to get one.
        /// </summary>
        [HDC] internal uint FHandle;
        /// <summary>
        /// Flag set showing what is valid in the current DC; RequiredState adds bits, while
        /// SetHandle, DeselectHandles and the change handlers remove them.
        /// </summary>
        internal TCanvasState FState;
        internal TFont FFont;
        internal TPen FPen;
        internal TBrush FBrush;
        internal TPoint FPenPos;
        internal int FCopyMode = 0xCC0020;
        internal int FTextFlags;
        /// <summary>
        /// Nesting depth of Lock calls; it goes up in Lock and down in Unlock.
        /// </summary>
        internal int FLockCount;
        internal TNotifyEvent FOnChange;
        internal TNotifyEvent FOnChanging;
        internal bool Disposed_;
        /// <summary>
        /// The bitmap and memory DC of a BitmapCanvas.
        /// </summary>
        internal TBitmap FBitmap;
        internal ResHandleHolder FBitmapDC;

        public TCanvas()
        {
            // Each object reports its changes to this canvas, so a selected object can be dropped
            // from the DC and selected again later.
            FFont = new TFont();
            FFont.set_OnChange(new TNotifyEvent(FontChanged));
            FFont.OwnerLock = this;
            FPen = new TPen();
            FPen.set_OnChange(new TNotifyEvent(PenChanged));
            FPen.OwnerLock = this;
            FBrush = new TBrush();
            FBrush.set_OnChange(new TNotifyEvent(BrushChanged));
            FBrush.OwnerLock = this;
        }

        public virtual void Dispose()
        {
            // Guards against repeated calls, so the objects are freed only once.
            if (!Disposed_)
            {
                // Goes through SetHandle, which deselects the font, pen and brush from the DC
                // before they are freed below.
                Handle = 0;
                FFont.Free();
                FPen.Free();
                FBrush.Free();
                Disposed_ = true;
            }
        }

        /// <summary>
        /// Gives the canvas a DC. The base canvas has none of its own, so RequiredState then fails.
        /// </summary>
        protected internal virtual void CreateHandle()
        {
        }

        protected internal virtual void Changing()
        {
            if (FOnChanging != null)
                FOnChanging(this);
        }

        protected internal virtual void Changed()
        {
            if (FOnChange != null)
                FOnChange(this);
        }

        /// <summary>
        /// Makes the DC valid and selects the font, pen and brush asked for that are not yet
        /// selected.
        /// </summary>
        protected internal void RequiredState(TCanvasState ReqState)
        {
            // Only missing state is worked on; for example, with FState = handle|font and ReqState
            // = handle|pen|brush, NeededState is pen|brush.
            TCanvasState NeededState = ReqState & ~FState;
            if (NeededState == 0)
                return;
            // The handle comes first because every selection below uses FHandle.
            if ((NeededState & TCanvasState.csHandleValid) != 0)
            {
                CreateHandle();
                // A canvas whose CreateHandle supplies no DC fails here instead of drawing on a
                // zero handle.
                if (FHandle == 0)
                    Graphics.InvalidOperation(Borland.Delphi.Units.System.LoadResourceString(typeof(Consts), "Borland.Vcl.Consts:SNoCanvasHandle"));
            }
            if ((NeededState & TCanvasState.csFontValid) != 0)
            {
                Windows.SelectObject(FHandle, FFont.Handle);
                Windows.SetTextColor(FHandle, (uint)Graphics.ColorToRGB(FFont.Color));
            }
            if ((NeededState & TCanvasState.csPenValid) != 0)
            {
                Windows.SelectObject(FHandle, FPen.Handle);
                // The pen mode ordinal picks one of the 16 PenModes entries, so Mode must lie in
                // 0..15.
                Windows.SetROP2(FHandle, PenModes[(int)FPen.Mode]);
            }
            if ((NeededState & TCanvasState.csBrushValid) != 0)
            {
                // Resets the brush origin, so a pattern brush lines up again each time it is
                // selected.
                Windows.UnrealizeObject(FBrush.Handle);
                Windows.SelectObject(FHandle, FBrush.Handle);
                Windows.SetBkColor(FHandle, (uint)Graphics.ColorToRGB(FBrush.Color));
                // A clear brush draws text without filling the cell: TRANSPARENT (1), else OPAQUE (2).
                Windows.SetBkMode(FHandle, FBrush.Style == TBrushStyle.bsSolid ? 2 : 1);
            }
            // The bits are recorded only after every selection has run, so a failure part way
            // leaves them unset and the next call retries.
            FState |= NeededState;
        }

        /// <summary>
        /// Selects the stock objects back into the DC so no object of this canvas stays selected.
        /// </summary>
        private void DeselectHandles()
        {
            // Runs only when a DC exists and at least one object is selected; otherwise there is
            // nothing to put back.
            if (FHandle != 0 && (FState & (TCanvasState.csFontValid | TCanvasState.csPenValid | TCanvasState.csBrushValid)) != 0)
            {
                // The stock objects match those selected by PenChanged, BrushChanged and
                // FontChanged, in that order.
                Windows.SelectObject(FHandle, Windows.GetStockObject(7));
                Windows.SelectObject(FHandle, Windows.GetStockObject(5));
                Windows.SelectObject(FHandle, Windows.GetStockObject(13));
                FState &= ~(TCanvasState.csFontValid | TCanvasState.csPenValid | TCanvasState.csBrushValid);
            }
        }

        private void FontChanged(object AFont)
        {
            // Acts only while the font is selected; the bit is never set without a DC, so FHandle
            // is valid here.
            if ((FState & TCanvasState.csFontValid) != 0)
            {
                FState &= ~TCanvasState.csFontValid;
                // Putting a stock object in place means the DC no longer holds this font while it
                // changes; the next text call selects it again.
                Windows.SelectObject(FHandle, Windows.GetStockObject(13));
            }
        }

        private void PenChanged(object APen)
        {
            if ((FState & TCanvasState.csPenValid) != 0)
            {
                FState &= ~TCanvasState.csPenValid;
                Windows.SelectObject(FHandle, Windows.GetStockObject(7));
            }
        }

        private void BrushChanged(object ABrush)
        {
            if ((FState & TCanvasState.csBrushValid) != 0)
            {
                FState &= ~TCanvasState.csBrushValid;
                Windows.SelectObject(FHandle, Windows.GetStockObject(5));
            }
        }

        [return: HDC]
        protected internal uint GetHandle()
        {
            // Changing is reported because a caller with the raw handle may draw on it directly;
            // no Changed follows.
            Changing();
            RequiredState(TCanvasState.csHandleValid | TCanvasState.csFontValid | TCanvasState.csPenValid | TCanvasState.csBrushValid);
            return FHandle;
        }

        protected internal void SetHandle([HDC] uint Value)
        {
            if (FHandle != Value)
            {
                if (FHandle != 0)
                {
                    // The old DC is cleared of this canvas's objects. Their bits stay cleared, so
                    // the next draw selects them into the new DC.
                    DeselectHandles();
                    FHandle = 0;
                    FState &= ~TCanvasState.csHandleValid;
                }
                if (Value != 0)
                {
                    // A handle given from outside is valid at once, so CreateHandle is not asked
                    // for one.
                    FState |= TCanvasState.csHandleValid;
                    FHandle = Value;
                }
            }
        }

        public void Lock()
        {
            // Monitor locks are re-entrant, so nested Lock calls on one thread work. Unlock must
            // run on the thread that locked.
            Monitor.Enter(this);
            Interlocked.Increment(ref FLockCount);
        }

        public void Unlock()
        {
            Interlocked.Decrement(ref FLockCount);
            Monitor.Exit(this);
        }

        public bool HandleAllocated()
        {
            return FHandle != 0;
        }

        public void MoveTo(int X, int Y)
        {
            // Only the DC is needed, because moving draws nothing; for the same reason no change
            // events fire.
            RequiredState(TCanvasState.csHandleValid);
            Windows.MoveToEx(FHandle, X, Y, IntPtr.Zero);
            FPenPos.X = X;
            FPenPos.Y = Y;
        }

        public void LineTo(int X, int Y)
        {
            Changing();
            RequiredState(TCanvasState.csHandleValid | TCanvasState.csPenValid | TCanvasState.csBrushValid);
            Windows.LineTo(FHandle, X, Y);
            // PenPos follows the line end, matching where GDI leaves the current position.
            FPenPos.X = X;
            FPenPos.Y = Y;
            Changed();
        }

        public void Rectangle(int X1, int Y1, int X2, int Y2)
        {
            Changing();
            RequiredState(TCanvasState.csHandleValid | TCanvasState.csPenValid | TCanvasState.csBrushValid);
            Windows.Rectangle(FHandle, X1, Y1, X2, Y2);
            Changed();
        }

        public void FillRect([In] TRect Rect)
        {
            Changing();
            RequiredState(TCanvasState.csHandleValid | TCanvasState.csBrushValid);
            Windows.FillRect(FHandle, ref Rect, FBrush.Handle);
            Changed();
        }

        public void TextOut(int X, int Y, [In] string Text)
        {
            Changing();
            RequiredState(TCanvasState.csHandleValid | TCanvasState.csFontValid | TCanvasState.csBrushValid);
            // A null string is passed with length 0, so nothing is drawn.
            Windows.TextOut(FHandle, X, Y, Text, Text == null ? 0 : Text.Length);
            Changed();
        }

        public void Draw(int X, int Y, TGraphic Graphic)
        {
            // Null or empty graphics do nothing and fire no events.
            if (Graphic != null && !Graphic.Empty)
            {
                TRect R = default(TRect);
                R.Left = X;
                R.Top = Y;
                // The graphic keeps its natural size: for example, X = 10 and Width = 32 give
                // Right = 42.
                R.Right = X + Graphic.Width;
                R.Bottom = Y + Graphic.Height;
                StretchDraw(R, Graphic);
            }
        }

        public void StretchDraw([In] TRect Rect, TGraphic Graphic)
        {
            // A null graphic returns without firing Changing or Changed.
            if (Graphic != null)
            {
                Changing();
                RequiredState(TCanvasState.csHandleValid);
                Graphic.Draw(this, Rect);
                Changed();
            }
        }

        protected internal TColor GetPixel(int X, int Y)
        {
            RequiredState(TCanvasState.csHandleValid);
            // Reads the DC without reporting any change.
            return (TColor)Windows.GetPixel(FHandle, X, Y);
        }

        protected internal void SetPixel(int X, int Y, TColor Value)
        {
            Changing();
            // The pen is selected before the pixel is set, though only the colour passed in is
            // used.
            RequiredState(TCanvasState.csHandleValid | TCanvasState.csPenValid);
            Windows.SetPixel(FHandle, X, Y, (uint)Graphics.ColorToRGB(Value));
            Changed();
        }

        [Browsable(false)]
        [IndexerName("Pixels")]
        public TColor this[int X, int Y]
        {
            get { return GetPixel(X, Y); }
            set { SetPixel(X, Y, value); }
        }

        [Browsable(false)]
        public uint Handle
        {
            [return: HDC]
            get { return GetHandle(); }
            [param: HDC]
            set { SetHandle(value); }
        }

        public TFont Font
        {
            get { return FFont; }
            // Assign copies values into the owned font, so the canvas keeps its own object and its
            // change handler; Pen and Brush work the same way.
            set { FFont.Assign(value); }
        }

        public TPen Pen
        {
            get { return FPen; }
            set { FPen.Assign(value); }
        }

        public TBrush Brush
        {
            get { return FBrush; }
            set { FBrush.Assign(value); }
        }

        public TPoint PenPos
        {
            get { return FPenPos; }
            // Goes through MoveTo, so the DC's current position moves along with FPenPos.
            set { MoveTo(value.X, value.Y); }
        }

        [DefaultValue(0xCC0020)]
        public int CopyMode
        {
            get { return FCopyMode; }
            set { FCopyMode = value; }
        }

        /// <summary>
        /// DrawText flags added to text output; 128 (DT_RTLREADING) marks right-to-left reading.
        /// </summary>
        public int TextFlags
        {
            get { return FTextFlags; }
            set { FTextFlags = value; }
        }

        /// <summary>
        /// Synchronized accessors lock on this instance, the same monitor Lock takes, so they wait
        /// while another thread holds the canvas.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnChange()
        {
            return FOnChange;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnChange(TNotifyEvent Value)
        {
            FOnChange = Value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnChanging()
        {
            return FOnChanging;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnChanging(TNotifyEvent Value)
        {
            FOnChanging = Value;
        }

        [ComVisible(false), CLSCompliant(false)]
        public class CanvasClassFactory : ClassFactoryBase
        {
            public static TCanvas.CanvasClassFactory Instance;

            static CanvasClassFactory()
            {
                // Instance is set before the TCanvas class constructor is forced to run.
                Instance = new TCanvas.CanvasClassFactory();
                RuntimeHelpers.RunClassConstructor(typeof(TCanvas).TypeHandle);
            }

            public CanvasClassFactory()
            {
                FInstanceTypeHandle = typeof(TCanvas).TypeHandle;
            }

            /// <summary>
            /// The same metaclass instance as Instance.
            /// </summary>
            public static TCanvas.CanvasClassFactory mg
            {
                get { return Instance; }
            }

            public virtual object CreateInstance()
            {
                return new TCanvas();
            }

            /// <summary>
            /// Constructors taking a bitmap or a printer; a plain canvas ignores the argument.
            /// </summary>
            public virtual object CreateInstance(TBitmap ABitmap)
            {
                // Both overloads return a plain TCanvas built by the parameterless CreateInstance.
                return CreateInstance();
            }

            public virtual object CreateInstance(TPrinter APrinter)
            {
                return CreateInstance();
            }
        }

        static TCanvas()
        {
            // Forces the Graphics static initialisation to run before any canvas is used.
            RuntimeHelpers.RunClassConstructor(typeof(Graphics).TypeHandle);
        }
    }
}
