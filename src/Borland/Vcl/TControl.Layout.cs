using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Borland.Vcl
{
    public partial class TControl
    {
        #region Parent
        [Browsable(false)]
        public TWinControl Parent
        {
            get { return FParent; }
            set { SetParent(value); }
        }

        /// <summary>
        /// Moves the control from its old parent's list into the new one's. The parent's
        /// InsertControl and RemoveControl set FParent.
        /// </summary>
        protected internal virtual void SetParent(TWinControl AParent)
        {
            if (!object.Equals(FParent, AParent))
            {
                if (object.Equals(AParent, this))
                    throw EInvalidOperation.CreateFmt(EInvalidOperation.DefaultExceptionKind.__nb235c1e93c71e7796b98d39c, Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SControlParentSetToSelf"), new object[0]);
                // Taken off its dock site other than by docking: the site's dock manager and client
                // list let it go.
                if (FHostDockSite != null && (FControlState & TControlState.csDocking) == 0)
                {
                    FHostDockSite.UndockClient(AParent, this);
                    Dock(null, BoundsRect);
                }
                if (FParent != null)
                    FParent.RemoveControl(this);
                if (AParent != null)
                {
                    AParent.InsertControl(this);
                    UpdateAnchorRules();
                }
            }
        }
        #endregion

        #region Bounds
        public int Left
        {
            get { return FLeft; }
            set { SetBounds(value, FTop, FWidth, FHeight); }
        }

        public int Top
        {
            get { return FTop; }
            set { SetBounds(FLeft, value, FWidth, FHeight); }
        }

        public int Width
        {
            get { return FWidth; }
            set { SetBounds(FLeft, FTop, value, FHeight); }
        }

        public int Height
        {
            get { return FHeight; }
            set { SetBounds(FLeft, FTop, FWidth, value); }
        }

        [Browsable(false)]
        public TRect BoundsRect
        {
            get { return Borland.Vcl.Units.Types.Rect(FLeft, FTop, FLeft + FWidth, FTop + FHeight); }
            set { SetBounds(value.Left, value.Top, value.Right - value.Left, value.Bottom - value.Top); }
        }

        /// <summary>
        /// A graphic control takes the size its OnCanResize and constraints allow, repaints its old
        /// and new area on the parent, asks the parent to realign and fires OnResize.
        /// </summary>
        public virtual void SetBounds(int ALeft, int ATop, int AWidth, int AHeight)
        {
            if (!CheckNewSize(ref AWidth, ref AHeight))
            {
                AWidth = FWidth;
                AHeight = FHeight;
            }
            if (ALeft != FLeft || ATop != FTop || AWidth != FWidth || AHeight != FHeight)
            {
                bool Sized = AWidth != FWidth || AHeight != FHeight;
                InvalidateControl(Visible, false);
                FLeft = ALeft;
                FTop = ATop;
                FWidth = AWidth;
                FHeight = AHeight;
                UpdateAnchorRules();
                Invalidate();
                RequestAlign();
                if (Sized && (TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0)
                    Resize();
            }
        }

        /// <summary>
        /// Lets OnCanResize veto or change the size, then clamps it to the constraints. False means
        /// the size must not change.
        /// </summary>
        internal bool CheckNewSize(ref int NewWidth, ref int NewHeight)
        {
            int W = NewWidth;
            int H = NewHeight;
            if (!CanResize(ref W, ref H))
                return false;
            DoConstrainedResize(ref W, ref H);
            NewWidth = W;
            NewHeight = H;
            return true;
        }

        protected internal virtual bool CanResize(ref int NewWidth, ref int NewHeight)
        {
            bool result = true;
            if (FOnCanResize != null)
                FOnCanResize.Invoke(this, ref NewWidth, ref NewHeight, ref result);
            return result;
        }

        protected internal virtual void ConstrainedResize(ref int MinWidth, ref int MinHeight, ref int MaxWidth, ref int MaxHeight)
        {
            if (FOnConstrainedResize != null)
                FOnConstrainedResize.Invoke(this, ref MinWidth, ref MinHeight, ref MaxWidth, ref MaxHeight);
        }

        /// <summary>
        /// Zero limits mean no limit. A minimum wins over a smaller maximum.
        /// </summary>
        internal void DoConstrainedResize(ref int NewWidth, ref int NewHeight)
        {
            int MinWidth = (int)(uint)FConstraints.MinWidth;
            int MinHeight = (int)(uint)FConstraints.MinHeight;
            int MaxWidth = (int)(uint)FConstraints.MaxWidth;
            int MaxHeight = (int)(uint)FConstraints.MaxHeight;
            ConstrainedResize(ref MinWidth, ref MinHeight, ref MaxWidth, ref MaxHeight);
            if (MaxWidth > 0 && NewWidth > MaxWidth)
                NewWidth = MaxWidth;
            if (MinWidth > 0 && NewWidth < MinWidth)
                NewWidth = MinWidth;
            if (MaxHeight > 0 && NewHeight > MaxHeight)
                NewHeight = MaxHeight;
            if (MinHeight > 0 && NewHeight < MinHeight)
                NewHeight = MinHeight;
        }

        protected internal virtual void Resize()
        {
            if (FOnResize != null)
                FOnResize.Invoke(this);
        }

        /// <summary>
        /// Reapplies the current bounds, so the constraints and OnCanResize take effect.
        /// </summary>
        protected internal virtual void AdjustSize()
        {
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0)
                SetBounds(FLeft, FTop, FWidth, FHeight);
        }

        internal void DoConstraintsChange(object Sender)
        {
            AdjustSize();
        }

        public TSizeConstraints Constraints
        {
            get { return FConstraints; }
            set { FConstraints.Assign(value); }
        }

        public bool AutoSize
        {
            get { return FAutoSize; }
            set { SetAutoSize(value); }
        }

        protected internal virtual void SetAutoSize(bool Value)
        {
            if (FAutoSize != Value)
            {
                FAutoSize = Value;
                if (Value)
                    AdjustSize();
            }
        }
        #endregion

        #region Client area
        protected internal virtual TRect GetClientRect()
        {
            return Borland.Vcl.Units.Types.Rect(0, 0, Width, Height);
        }

        [Browsable(false)]
        public TRect ClientRect
        {
            get { return GetClientRect(); }
        }

        public int ClientWidth
        {
            get { return ClientRect.Right; }
            set { SetClientSize(Borland.Vcl.Units.Types.Point(value, ClientHeight)); }
        }

        public int ClientHeight
        {
            get { return ClientRect.Bottom; }
            set { SetClientSize(Borland.Vcl.Units.Types.Point(ClientWidth, value)); }
        }

        /// <summary>
        /// The nonclient part (window size less client size) is kept.
        /// </summary>
        protected internal virtual void SetClientSize(TPoint Value)
        {
            TRect Client = GetClientRect();
            SetBounds(FLeft, FTop, Width - Client.Right + Value.X, Height - Client.Bottom + Value.Y);
        }

        /// <summary>
        /// A graphic control's client origin is its position in the parent's client area, in screen
        /// coordinates, so it needs a parent.
        /// </summary>
        protected internal virtual TPoint GetClientOrigin()
        {
            if (FParent == null)
                throw EInvalidOperation.CreateFmt(EInvalidOperation.DefaultExceptionKind.__nb235c1e93c71e7796b98d39c, Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SParentRequired"), new object[] { Name });
            TPoint result = FParent.ClientOrigin;
            result.X += FLeft;
            result.Y += FTop;
            return result;
        }

        [Browsable(false)]
        public TPoint ClientOrigin
        {
            get { return GetClientOrigin(); }
        }

        public TPoint ClientToScreen([In] TPoint Point)
        {
            TPoint Origin = GetClientOrigin();
            return Borland.Vcl.Units.Types.Point(Point.X + Origin.X, Point.Y + Origin.Y);
        }

        public TPoint ScreenToClient([In] TPoint Point)
        {
            TPoint Origin = GetClientOrigin();
            return Borland.Vcl.Units.Types.Point(Point.X - Origin.X, Point.Y - Origin.Y);
        }
        #endregion

        #region Align and anchors
        public TAlign Align
        {
            get { return FAlign; }
            set { SetAlign(value); }
        }

        /// <summary>
        /// An aligned control takes the anchors of its alignment and is laid out again by its parent.
        /// </summary>
        protected internal virtual void SetAlign(TAlign Value)
        {
            if (FAlign != Value)
            {
                FAlign = Value;
                FAnchors = Borland.Vcl.Units.Controls.AnchorAlign[(int)Value];
                if ((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0)
                    UpdateAnchorRules();
                RequestAlign();
            }
        }

        public TAnchors Anchors
        {
            get { return FAnchors; }
            set { SetAnchors(value); }
        }

        protected internal virtual void SetAnchors(TAnchors Value)
        {
            if (FAnchors != Value)
            {
                FAnchors = Value;
                if ((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0)
                    UpdateAnchorRules();
            }
        }

        /// <summary>
        /// Records what the parent's alignment needs to keep the anchors when the parent resizes:
        /// per axis the size when both sides are anchored, the near edge when only the far side is,
        /// the centre when neither is; plus the parent's client size it refers to.
        /// </summary>
        protected internal void UpdateAnchorRules()
        {
            if (FAnchorMove || (TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) != 0)
                return;
            if ((FAnchors & TAnchors.akRight) != 0)
                FAnchorRules.X = (FAnchors & TAnchors.akLeft) != 0 ? FWidth : FLeft;
            else
                FAnchorRules.X = FLeft + FWidth / 2;
            if ((FAnchors & TAnchors.akBottom) != 0)
                FAnchorRules.Y = (FAnchors & TAnchors.akTop) != 0 ? FHeight : FTop;
            else
                FAnchorRules.Y = FTop + FHeight / 2;
            if (FParent != null)
            {
                if (FParent.HandleAllocated())
                    FOriginalParentSize = FParent.ClientRect.BottomRight;
                else
                    FOriginalParentSize = Borland.Vcl.Units.Types.Point(FParent.Width, FParent.Height);
            }
        }

        /// <summary>
        /// Asks the parent to lay this control out again.
        /// </summary>
        protected internal virtual void RequestAlign()
        {
            if (FParent != null)
                FParent.AlignControl(this);
        }
        #endregion

        #region Scaling
        /// <summary>
        /// Scales the bounds by M/D; the far edges are scaled, so neighbouring controls stay
        /// adjacent. While loading only the properties flagged by ReadState are scaled. The font is
        /// scaled unless it comes from the parent.
        /// </summary>
        protected internal virtual void ChangeScale(int M, int D)
        {
            if (M != D)
            {
                TScalingFlags Flags;
                if ((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) != 0)
                    Flags = FScalingFlags;
                else
                    Flags = TScalingFlags.sfLeft | TScalingFlags.sfTop | TScalingFlags.sfWidth | TScalingFlags.sfHeight | TScalingFlags.sfFont;
                int X = FLeft;
                int Y = FTop;
                int W = FWidth;
                int H = FHeight;
                if ((Flags & TScalingFlags.sfLeft) != 0)
                    X = Borland.Vcl.Units.Windows.MulDiv(FLeft, M, D);
                if ((Flags & TScalingFlags.sfTop) != 0)
                    Y = Borland.Vcl.Units.Windows.MulDiv(FTop, M, D);
                if ((Flags & TScalingFlags.sfWidth) != 0)
                    W = Borland.Vcl.Units.Windows.MulDiv(FLeft + FWidth, M, D) - X;
                if ((Flags & TScalingFlags.sfHeight) != 0)
                    H = Borland.Vcl.Units.Windows.MulDiv(FTop + FHeight, M, D) - Y;
                SetBounds(X, Y, W, H);
                if ((Flags & TScalingFlags.sfFont) != 0 && !FParentFont)
                {
                    FFont.Size = Borland.Vcl.Units.Windows.MulDiv(FFont.Size, M, D);
                    FParentFont = false;
                }
            }
            FScalingFlags = 0;
        }

        public void ScaleBy(int M, int D)
        {
            TRect R = BoundsRect;
            ChangeScale(M, D);
            SetBounds(R.Left, R.Top, Width, Height);
        }
        #endregion

        #region Z-order
        public void BringToFront()
        {
            SetZOrder(true);
        }

        public void SendToBack()
        {
            SetZOrder(false);
        }

        /// <summary>
        /// A graphic control moves to the end (top) or start (bottom) of its parent's list of
        /// graphic controls, which is their paint order.
        /// </summary>
        protected internal virtual void SetZOrder(bool TopMost)
        {
            if (FParent != null && FParent.FControls != null)
                SetZOrderPosition(TopMost ? FParent.FControls.Count - 1 : 0);
        }

        internal void SetZOrderPosition(int Position)
        {
            if (FParent == null || FParent.FControls == null)
                return;
            int I = FParent.FControls.IndexOf(this);
            if (I < 0)
                return;
            int Count = FParent.FControls.Count;
            if (Position < 0)
                Position = 0;
            if (Position >= Count)
                Position = Count - 1;
            if (Position != I)
            {
                FParent.FControls.Delete(I);
                FParent.FControls.Insert(Position, this);
                InvalidateControl(Visible, true);
            }
        }
        #endregion

        #region Painting
        /// <summary>
        /// Invalidates this control's rectangle on the parent window; the background is erased
        /// unless the control is opaque.
        /// </summary>
        protected internal void InvalidateControl(bool IsVisible, bool IsOpaque)
        {
            if ((IsVisible || ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0 && (FControlStyle & TControlStyle.csNoDesignVisible) == 0))
                && FParent != null && FParent.HandleAllocated())
            {
                TRect Rect = BoundsRect;
                Borland.Vcl.Units.Windows.InvalidateRect(FParent.Handle, ref Rect, (Borland.Delphi.LongBool)(IsOpaque || FParent.DoubleBuffered ? 0 : -1));
            }
        }

        public virtual void Invalidate()
        {
            InvalidateControl(Visible, (FControlStyle & TControlStyle.csOpaque) != 0);
        }

        public virtual void Update()
        {
            if (FParent != null)
                FParent.Update();
        }

        public virtual void Repaint()
        {
            Invalidate();
            Update();
        }

        /// <summary>
        /// A graphic control draws on its parent's device context, moved to its own origin and
        /// clipped to its own bounds.
        /// </summary>
        [return: HDC]
        protected internal virtual uint GetDeviceContext([HWND] ref uint WindowHandle)
        {
            if (FParent == null)
                throw EInvalidOperation.CreateFmt(EInvalidOperation.DefaultExceptionKind.__nb235c1e93c71e7796b98d39c, Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SParentRequired"), new object[] { Name });
            uint result = FParent.GetDeviceContext(ref WindowHandle);
            Borland.Vcl.Units.Controls.MoveWindowOrg(result, FLeft, FTop);
            Borland.Vcl.Units.Windows.IntersectClipRect(result, 0, 0, FWidth, FHeight);
            return result;
        }

        [return: HDC]
        protected internal virtual uint GetDeviceContext(ref THwndWrapper WindowHandle)
        {
            if (FParent == null)
                throw EInvalidOperation.CreateFmt(EInvalidOperation.DefaultExceptionKind.__nb235c1e93c71e7796b98d39c, Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SParentRequired"), new object[] { Name });
            uint result = FParent.GetDeviceContext(ref WindowHandle);
            Borland.Vcl.Units.Controls.MoveWindowOrg(result, FLeft, FTop);
            Borland.Vcl.Units.Windows.IntersectClipRect(result, 0, 0, FWidth, FHeight);
            return result;
        }

        [return: HPALETTE]
        protected internal virtual uint GetPalette()
        {
            return 0;
        }

        /// <summary>
        /// Realizes the control's palette (if it has one) on its device context, in the background
        /// unless Foreground, and repaints when colors changed. True when there was a palette.
        /// </summary>
        protected internal virtual bool PaletteChanged(bool Foreground)
        {
            uint Palette = GetPalette();
            if (Palette == 0 || !Visible)
                return false;
            THwndWrapper WindowHandle = null;
            uint DC = GetDeviceContext(ref WindowHandle);
            uint OldPalette = Borland.Vcl.Units.Windows.SelectPalette(DC, Palette, (Borland.Delphi.LongBool)(Foreground ? 0 : -1));
            if (Borland.Vcl.Units.Windows.RealizePalette(DC) != 0)
                Invalidate();
            Borland.Vcl.Units.Windows.SelectPalette(DC, OldPalette, (Borland.Delphi.LongBool)(-1));
            Borland.Vcl.Units.Windows.ReleaseDC(WindowHandle != null ? WindowHandle.Handle : 0u, DC);
            return true;
        }
        #endregion
    }
}
