/*
 * Implements a control that owns a native window, keeps plain child controls and windowed child
 * controls in separate lists, and handles layout, painting, focus, keyboard, docking and IME
 * behaviour for them. HandleNeeded, CreateHandle and CreateWnd build the window from CreateParams,
 * and DestroyHandle and DestroyWnd tear it down. A WindowHandle of zero means "no window yet", and
 * many methods branch on it. Each native message enters through MainWndProc and runs through the
 * WindowProc chain and WndProc; unhandled messages reach DefaultHandler, which calls the saved
 * default window procedure or reflects control-colour messages. AlignControls lays children out
 * one alignment kind at a time, and paired DisableAlign and EnableAlign calls delay Realign until
 * the last one.
 */
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0219
#pragma warning disable 0162

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.Controls")]
    public partial class TWinControl : TControl, IWinControl
    {
        #region TWinControl Methods
        /// <summary>
        /// Narrows the caller's four size limits using the constraints of visible children. Zero in
        /// any limit means "unbounded" and is never shifted. The limits are first turned from
        /// outer-size limits into client-area limits, then children are folded in, and the finally
        /// block adds the non-client difference back. Without a window, without children, or with
        /// an empty adjusted client rect, the limits come back unchanged. ConstrainedResize calls
        /// this before the base class applies this control's own constraints.
        /// </summary>
        internal void CalcConstraints(ref int MinWidth, ref int MinHeight, ref int MaxWidth, ref int MaxHeight)
        {
            // GetChildConstraints overwrites these four per-child values on every iteration, so
            // their starting zeros matter only before the first visible child.
            int ChildMinWidth = 0;
            int ChildMinHeight = 0;
            int ChildMaxWidth = 0;
            int ChildMaxHeight = 0;
            // A window is needed because the client rect is read from the live window. With no
            // children there is nothing to fold in.
            if ((HandleAllocated() && ControlCount != 0))
            {
                // AdjustClientRect lets a subclass shrink the client rect to the area children
                // really occupy. If the result is empty, the limits are left as they are.
                TRect ClientRect = this.GetClientRect();
                this.AdjustClientRect(ref ClientRect);
                if ((!Borland.Vcl.Units.Types.IsRectEmpty(ClientRect)))
                {
                    // L and R both hold the total non-client width, and T and B both hold the
                    // total non-client height; they are not amounts for one side each. Example:
                    // Width 200 with a client width of 180 gives L = R = 20, so a MinWidth of 150
                    // becomes a client minimum of 130 during the loop.
                    int L = Width - (ClientRect.Right - ClientRect.Left);
                    int T = Height - (ClientRect.Bottom - ClientRect.Top);
                    int R = Width - (ClientRect.Right - ClientRect.Left);
                    int B = Height - (ClientRect.Bottom - ClientRect.Top);
                    // Only positive limits are shifted, so that an unbounded zero stays zero and
                    // never turns negative.
                    if ((MinWidth > 0))
                        MinWidth -= L;
                    if ((MinHeight > 0))
                        MinHeight -= T;
                    if ((MaxWidth > 0))
                        MaxWidth -= R;
                    if ((MaxHeight > 0))
                        MaxHeight -= B;
                    // The finally block restores outer-size limits even if a child's
                    // ConstrainedResize throws part way through the loop.
                    try
                    {
                        // SumCWidth and SumCHeight keep the largest minimum raised by a stretching
                        // child. SumW, SumOnTW, SumH and SumOnTH add up the sizes of fixed-size
                        // children. MaxCWidth and MaxCHeight keep the largest tightened maximum.
                        // Example: a client-aligned child with a minimum of 200 and a left-aligned
                        // child 50 wide give SumCWidth 200 and SumW 50, so the total below sets
                        // MinWidth to 250.
                        int SumCWidth = 0;
                        int SumCHeight = 0;
                        int SumW = 0;
                        int SumOnTW = 0;
                        int SumH = 0;
                        int SumOnTH = 0;
                        int MaxCWidth = 0;
                        int MaxCHeight = 0;
                        for (int I = 0; I <= ControlCount - 1; I++)
                        {
                            TControl C = get_Controls(I);
                            // This is the same visibility rule used by GetControlExtents and
                            // PaintHandler: a child counts when it is visible, or when it is being
                            // designed and lacks csNoDesignVisible.
                            if (C.Visible || ((TComponentHelper.get_ComponentState(C) & TComponentState.csDesigning) != 0 && (C.ControlStyle & TControlStyle.csNoDesignVisible) == 0))
                            {
                                // GetChildConstraints calls the child's own ConstrainedResize, so
                                // a windowed child reports limits that already include its own
                                // children. Nested containers feed their constraints upward this
                                // way.
                                GetChildConstraints(C, ref ChildMinWidth, ref ChildMinHeight, ref ChildMaxWidth, ref ChildMaxHeight);
                                StretchMode XMode;
                                // XMode classifies how the child uses horizontal space. sReg means
                                // its width follows the parent's width (anchored left and right,
                                // or top/bottom aligned). sStretch means client-aligned. sNone
                                // means a free, unanchored control that does not affect the
                                // parent. sOther covers every other alignment, whose width is
                                // fixed and simply adds up.
                                switch (C.Align)
                                {
                                    case TAlign.alNone:
                                        {
                                            // A child anchored on both sides keeps a fixed margin,
                                            // so its width limits are turned into parent
                                            // client-width limits: parent client width minus the
                                            // child's current width, plus the child's limit.
                                            if (((C.Anchors & (TAnchors.akLeft | TAnchors.akRight)) == (TAnchors.akLeft | TAnchors.akRight)))
                                            {
                                                XMode = StretchMode.sReg;
                                                // Example: client width 300, child width 100 and
                                                // child minimum 80 give 300 - 100 + 80 = 280. The
                                                // parent's client area cannot shrink below 280
                                                // without squeezing the child under its minimum.
                                                if ((ChildMinWidth > 0))
                                                    ChildMinWidth = ClientRect.Right - ClientRect.Left - C.Width + ChildMinWidth;
                                                // Example: client width 300, child width 100 and
                                                // child maximum 150 give 300 + 150 - 100 = 350 as
                                                // the widest client area the child allows.
                                                if ((ChildMaxWidth > 0))
                                                    ChildMaxWidth = ClientRect.Right - ClientRect.Left + ChildMaxWidth - C.Width;
                                            }
                                            else
                                                XMode = StretchMode.sNone;
                                            break;
                                        }
                                    case TAlign.alTop:
                                    case TAlign.alBottom:
                                        {
                                            XMode = StretchMode.sReg;
                                            break;
                                        }
                                    case TAlign.alClient:
                                        {
                                            XMode = StretchMode.sStretch;
                                            break;
                                        }
                                    default:
                                        {
                                            XMode = StretchMode.sOther;
                                            break;
                                        }
                                }
                                // YMode is the vertical counterpart of XMode. Left and right
                                // aligned children span the full height, so they take sReg here,
                                // while top and bottom aligned children fall to sOther.
                                StretchMode YMode;
                                switch (C.Align)
                                {
                                    case TAlign.alNone:
                                        {
                                            // With top and bottom anchors, the child's height
                                            // limits are turned into parent client-height limits
                                            // using the same margin arithmetic as the width case
                                            // above.
                                            if (((C.Anchors & (TAnchors.akTop | TAnchors.akBottom)) == (TAnchors.akTop | TAnchors.akBottom)))
                                            {
                                                YMode = StretchMode.sReg;
                                                if ((ChildMinHeight > 0))
                                                    ChildMinHeight = ClientRect.Bottom - ClientRect.Top - C.Height + ChildMinHeight;
                                                if ((ChildMaxHeight > 0))
                                                    ChildMaxHeight = ClientRect.Bottom - ClientRect.Top + ChildMaxHeight - C.Height;
                                            }
                                            else
                                                YMode = StretchMode.sNone;
                                            break;
                                        }
                                    case TAlign.alLeft:
                                    case TAlign.alRight:
                                        {
                                            YMode = StretchMode.sReg;
                                            break;
                                        }
                                    case TAlign.alClient:
                                        {
                                            YMode = StretchMode.sStretch;
                                            break;
                                        }
                                    default:
                                        {
                                            YMode = StretchMode.sOther;
                                            break;
                                        }
                                }
                                // sNone children are not matched by any case, so free-floating
                                // controls never change the parent's limits.
                                switch (XMode)
                                {
                                    case StretchMode.sReg:
                                    case StretchMode.sStretch:
                                        {
                                            // A positive child minimum raises MinWidth. Because
                                            // MinWidth can only grow here, the largest child
                                            // minimum wins; an unbounded MinWidth of zero is
                                            // raised by any positive child minimum.
                                            if ((ChildMinWidth > 0) && (ChildMinWidth > MinWidth))
                                            {
                                                MinWidth = ChildMinWidth;
                                                if ((MinWidth > SumCWidth))
                                                    SumCWidth = MinWidth;
                                            }
                                            // A child's maximum only ever tightens MaxWidth. ChildMaxWidth
                                            // counts only when it is positive, because zero means
                                            // the child has no maximum.
                                            if ((ChildMaxWidth > 0) && (ChildMaxWidth < MaxWidth))
                                            {
                                                MaxWidth = ChildMaxWidth;
                                                // MaxCWidth keeps the widest of the tightened
                                                // maxima. The totals after the loop add the
                                                // fixed-width children back to it.
                                                if ((MaxWidth > MaxCWidth))
                                                    MaxCWidth = MaxWidth;
                                            }
                                            break;
                                        }
                                    // A fixed-width child takes its whole width from the client
                                    // area, so its width is added to both running sums: one pairs
                                    // with the minimum total and one with the maximum total.
                                    case StretchMode.sOther:
                                        {
                                            SumW += C.Width;
                                            SumOnTW += C.Width;
                                            break;
                                        }
                                }
                                // Heights follow the same rules as widths: stretching children
                                // raise the minimum or tighten the maximum, and fixed-height
                                // children add up.
                                switch (YMode)
                                {
                                    case StretchMode.sReg:
                                    case StretchMode.sStretch:
                                        {
                                            if ((ChildMinHeight > 0) && (ChildMinHeight > MinHeight))
                                            {
                                                MinHeight = ChildMinHeight;
                                                if ((MinHeight > SumCHeight))
                                                    SumCHeight = MinHeight;
                                            }
                                            if ((ChildMaxHeight > 0) && (ChildMaxHeight < MaxHeight))
                                            {
                                                MaxHeight = ChildMaxHeight;
                                                if ((MaxHeight > MaxCHeight))
                                                    MaxCHeight = MaxHeight;
                                            }
                                            break;
                                        }
                                    case StretchMode.sOther:
                                        {
                                            SumH = SumH + C.Height;
                                            SumOnTH = SumOnTH + C.Height;
                                            break;
                                        }
                                }
                            }
                        }
                        // Total the results for widths
                        if ((SumCWidth > 0) && ((SumCWidth + SumW) > MinWidth))
                            MinWidth = SumCWidth + SumW;
                        // Example: MaxCWidth 400 with fixed-width children totalling 100 gives a
                        // client maximum of at least 500. The room the stretching child may take
                        // grows by the space the fixed children need.
                        if ((MaxCWidth > 0))
                        {
                            // A MaxWidth of zero is unbounded, so it is replaced outright.
                            // Otherwise it only grows to fit the stretching maximum plus the fixed
                            // widths.
                            if (((MaxWidth == 0)) || ((MaxCWidth + SumOnTW) > MaxWidth))
                                MaxWidth = MaxCWidth + SumOnTW;
                        }
                        // Total the results for heights
                        if ((SumCHeight > 0) && ((SumCHeight + SumH) > MinHeight))
                            MinHeight = SumCHeight + SumH;
                        if ((MaxCHeight > 0))
                        {
                            if (((MaxHeight == 0)) || ((MaxCHeight + SumOnTH) > MaxHeight))
                                MaxHeight = MaxCHeight + SumOnTH;
                        }
                    }
                    finally
                    {
                        // add back the border width
                        if ((MinWidth > 0))
                            MinWidth += L;
                        if ((MinHeight > 0))
                            MinHeight += T;
                        if ((MaxWidth > 0))
                            MaxWidth += R;
                        if ((MaxHeight > 0))
                            MaxHeight += B;
                    }
                }
            }
        }

        /// <summary>
        /// FAlignLevel counts pending DisableAlign calls. Alignment is disabled while any of them
        /// has not yet been matched by EnableAlign.
        /// </summary>
        internal bool GetAlignDisabled()
        {
            return FAlignLevel != 0;
        }

        /// <summary>
        /// Children form one index space: plain controls first, then windowed controls. Example:
        /// with 2 plain and 3 windowed children, index 3 maps to FWinControls[1].
        /// </summary>
        internal TControl GetControl(int Index)
        {
            int LocalWinControlIndex;
            TControl result;
            // A missing plain list counts as zero entries, so every index goes to the windowed
            // list.
            LocalWinControlIndex = (FControls != null) ? (FControls.Count) : (0);
            if ((Index < LocalWinControlIndex))
            {
                result = FControls[Index] as TControl;
            }
            else
            {
                result = FWinControls[Index - LocalWinControlIndex] as TControl;
            }

            return result;
        }

        /// <summary>
        /// Either list may be null while it holds no entries, and a null list counts as zero.
        /// </summary>
        internal int GetControlCount()
        {
            int result = 0;
            if ((FControls != null))
                result = result + FControls.Count;
            if ((FWinControls != null))
                result = result + FWinControls.Count;
            return result;
        }

        /// <summary>
        /// Only dock sites keep a client list; SetDockSite creates it at run time and releases it
        /// again, and otherwise the count is zero.
        /// </summary>
        internal int GetDockClientCount()
        {
            int result;
            if ((FDockClients != null))
                result = FDockClients.Count;
            else
                result = 0;
            return result;
        }

        /// <summary>
        /// Returns null rather than failing when this control has no dock client list.
        /// </summary>
        internal TControl GetDockClients(int Index)
        {
            TControl result;
            if ((FDockClients != null))
                result = FDockClients[Index] as TControl;
            else
                result = null;
            return result;
        }

        /// <summary>
        /// Reading Handle creates the window on demand, together with any missing parent windows,
        /// through HandleNeeded. WindowHandle only reads the current value and may return zero.
        /// </summary>
        [return: HWND]
        internal uint GetHandle()
        {
            this.HandleNeeded();
            return this.WindowHandle;
        }

        /// <summary>
        /// ParentBackground has no field of its own; it is stored as the csParentBackground flag in
        /// ControlStyle.
        /// </summary>
        internal bool GetParentBackground()
        {
            return (ControlStyle & TControlStyle.csParentBackground) != 0;
        }

        /// <summary>
        /// The tab order is this control's position in the parent's FTabList. A control missing
        /// from that list gets -1 from IndexOf. Without a parent the result is TTabOrder.MinValue.
        /// </summary>
        internal TTabOrder GetTabOrder()
        {
            TTabOrder result;
            if ((FParent != null))
                result = (TTabOrder)((short)FParent.FTabList.IndexOf(this));
            else
                result = TTabOrder.MinValue;
            return result;
        }

        /// <summary>
        /// Starts from the total and subtracts one for each client that is not visible. Example: 4
        /// clients with one hidden give 3.
        /// </summary>
        internal int GetVisibleDockClientCount()
        {
            int Count;
            int I;
            Count = GetDockClientCount();
            if (Count > 0)
            {
                for (I = Count - 1; I >= 0; --I)
                {
                    if (!(FDockClients[I] as TControl).Visible)
                        Count--;
                }

            }

            return Count;
        }

        /// <summary>
        /// Zero is the sentinel for "no window" throughout this class, and a missing wrapper also
        /// reads as zero.
        /// </summary>
        [return: HWND]
        internal uint GetWindowHandle()
        {
            uint result;
            if (FHandle != null)
                result = FHandle.Handle;
            else
                result = 0;
            return result;
        }

        /// <summary>
        /// A windowed control goes into both FWinControls and FTabList. Both are appended at the
        /// end, so a newly inserted control is last in tab order and at the end of the list that
        /// SetZOrder treats as topmost. A null control is ignored.
        /// </summary>
        internal void Insert(TControl AControl)
        {
            if ((AControl != null))
            {
                if ((AControl is TWinControl))
                {
                    Borland.Vcl.Units.Controls.ListAdd(ref FWinControls, AControl);
                    Borland.Vcl.Units.Controls.ListAdd(ref FTabList, AControl);
                }
                else
                    Borland.Vcl.Units.Controls.ListAdd(ref FControls, AControl);
                // Only the parent link is set here. InsertControl wraps this call with the
                // notifications, property propagation and alignment.
                AControl.FParent = this;
            }
        }

        /// <summary>
        /// Growing the bounds by one pixel on each side covers a frame drawn just outside the
        /// control on the parent. The parent's window is invalidated, so callers check that Parent
        /// is set before calling.
        /// </summary>
        internal void InvalidateFrame()
        {
            TRect R = this.BoundsRect;
            // Example: bounds (10,10,110,60) become (9,9,111,61) before they are invalidated on
            // the parent.
            Borland.Vcl.Units.Windows.InflateRect(ref R, 1, 1);
            Borland.Vcl.Units.Windows.InvalidateRect(Parent.WindowHandle, ref R, unchecked((Borland.Delphi.LongBool)(-1)));
        }

        /// <summary>
        /// A keyword request is sent only when the check on HelpKeyword passes, and a context
        /// request only when HelpContext is nonzero. Otherwise, and for any other HelpType, the
        /// request passes to the parent, so help resolves to the nearest ancestor that defines it.
        /// </summary>
        internal void InvokeHelp()
        {
            switch (this.HelpType)
            {
                case THelpType.htKeyword:
                    {
                        if ((Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(this.HelpKeyword, "") != 0))
                        {
                            Borland.Vcl.Units.Forms.Application.HelpKeyword(this.HelpKeyword);
                            return;
                        }

                        break;
                    }
                case THelpType.htContext:
                    {
                        if (this.HelpContext != (THelpContext)0)
                        {
                            Borland.Vcl.Units.Forms.Application.HelpContext(this.HelpContext);
                            return;
                        }

                        break;
                    }
            }
            // The recursion ends at the top-level control, whose Parent is null.
            if ((this.Parent != null))
                this.Parent.InvokeHelp();
        }

        /// <summary>
        /// Ctl3D is streamed only when it was set explicitly. While it follows the parent, the
        /// inherited value is not written.
        /// </summary>
        internal bool IsCtl3DStored()
        {
            return !this.FParentCtl3D;
        }

        /// <summary>
        /// Returns the window of the first later sibling in FWinControls that already has one, or
        /// zero if there is none. CreateHandle uses it as the insert-after window so that the
        /// native z order matches the list order.
        /// </summary>
        [return: HWND]
        internal uint PrecedingWindow(TWinControl Control)
        {
            int I;
            int J;
            uint result;
            // A control missing from the list gives IndexOf -1, so the search starts at index 0.
            I = FWinControls.IndexOf(Control) + 1;
            for (J = I; J <= (FWinControls.Count - 1); J++)
            {
                result = (FWinControls[J] as TWinControl).WindowHandle;
                if ((result != 0))
                    return result;
            }

            result = 0;
            return result;
        }

        /// <summary>
        /// The design-time client size is read as a two-integer list, in the layout WriteDesignSize
        /// writes.
        /// </summary>
        internal void ReadDesignSize(TReader Reader)
        {
            Reader.ReadListBegin();
            FDesignSize.X = Reader.ReadInteger();
            FDesignSize.Y = Reader.ReadInteger();
            // sfDesignSize marks that a stored design size exists; ChangeScale scales FDesignSize
            // only while this flag is set.
            FScalingFlags = FScalingFlags | TScalingFlags.sfDesignSize;
            Reader.ReadListEnd();
        }

        /// <summary>
        /// Undoes Insert: a windowed control leaves both the tab list and the windowed list, and a
        /// plain control leaves the plain list. RemoveControl adds the notifications and
        /// realignment around this call.
        /// </summary>
        internal void Remove(TControl AControl)
        {
            if ((AControl is TWinControl))
            {
                Borland.Vcl.Units.Controls.ListRemove(ref FTabList, AControl);
                Borland.Vcl.Units.Controls.ListRemove(ref FWinControls, AControl);
            }
            else
                Borland.Vcl.Units.Controls.ListRemove(ref FControls, AControl);
            AControl.FParent = null;
        }

        /// <summary>
        /// The parent form moves focus away from this control, or from a focused descendant.
        /// Removing is passed through unchanged.
        /// </summary>
        internal void RemoveFocus(bool Removing)
        {
            TCustomForm CustomForm;
            CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, true);
            if ((CustomForm != null))
                CustomForm.DefocusControl(this, Removing);
        }

        /// <summary>
        /// Index selects the bevel: 0 is inner and 1 is outer; any other index is ignored. Like the
        /// other border setters, it posts CM_BORDERCHANGED only when the value really changes, and
        /// CMBorderChanged then updates the window frame.
        /// </summary>
        internal void SetBevelCut(int Index, [In] TBevelCut Value)
        {
            switch (Index)
            {
                case 0:
                    {
                        if ((Value != FBevelInner))
                        {
                            FBevelInner = Value;
                            // Every border setter sends the same message, so all border changes
                            // share one update path.
                            Perform(Borland.Vcl.Units.Messages.CM_BORDERCHANGED, 0, 0);
                        }
                        break;
                    }
                case 1:
                    {
                        if ((Value != FBevelOuter))
                        {
                            FBevelOuter = Value;
                            Perform(Borland.Vcl.Units.Messages.CM_BORDERCHANGED, 0, 0);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// BevelEdges selects which sides WMNCPaint grows and draws the bevel on.
        /// </summary>
        internal void SetBevelEdges([In] TBevelEdges Value)
        {
            if ((Value != FBevelEdges))
            {
                FBevelEdges = Value;
                Perform(Borland.Vcl.Units.Messages.CM_BORDERCHANGED, 0, 0);
            }
        }

        internal void SetBevelKind([In] TBevelKind Value)
        {
            if ((Value != FBevelKind))
            {
                FBevelKind = Value;
                Perform(Borland.Vcl.Units.Messages.CM_BORDERCHANGED, 0, 0);
            }
        }

        internal void SetBevelWidth([In] TBevelWidth Value)
        {
            if ((Value != FBevelWidth))
            {
                FBevelWidth = Value;
                Perform(Borland.Vcl.Units.Messages.CM_BORDERCHANGED, 0, 0);
            }
        }

        /// <summary>
        /// BorderWidth is the margin that WMNCPaint adds around the client area before the bevel is
        /// drawn.
        /// </summary>
        internal void SetBorderWidth(TBorderWidth Value)
        {
            if ((FBorderWidth != Value))
            {
                FBorderWidth = Value;
                Perform(Borland.Vcl.Units.Messages.CM_BORDERCHANGED, 0, 0);
            }
        }

        /// <summary>
        /// Setting Ctl3D explicitly breaks the link to the parent: FParentCtl3D becomes false, so
        /// the value is streamed and later parent changes no longer override it.
        /// </summary>
        internal void SetCtl3D(bool Value)
        {
            if ((FCtl3D != Value))
            {
                FCtl3D = Value;
                // CMParentCtl3DChanged depends on this: it calls SetCtl3D and then sets
                // FParentCtl3D back to true.
                FParentCtl3D = false;
                Perform(Borland.Vcl.Units.Messages.CM_CTL3DCHANGED, 0, 0);
            }
        }

        /// <summary>
        /// At design time only the flag changes. At run time the control is registered or
        /// unregistered as a dock site, and its client list and dock manager are created or dropped
        /// to match.
        /// </summary>
        internal void SetDockSite(bool Value)
        {
            if ((Value != FDockSite))
            {
                FDockSite = Value;
                if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
                {
                    Borland.Vcl.Units.Controls.RegisterDockSite(this, Value);
                    if ((!Value))
                    {
                        // Turning docking off releases the client list and the manager, so
                        // GetDockClientCount reports zero afterwards.
                        FDockClients.Free();
                        FDockClients = null;
                        FDockManager = null;
                    }
                    else
                    {
                        if ((FDockClients == null))
                            FDockClients = new TList();
                        FDockManager = CreateDockManager();
                    }

                }

            }

        }

        /// <summary>
        /// While properties are being read, the notification is held back; ReadState sends
        /// CM_PARENTCTL3DCHANGED itself once loading is done.
        /// </summary>
        internal void SetParentCtl3D(bool Value)
        {
            if ((FParentCtl3D != Value))
            {
                FParentCtl3D = Value;
                if ((FParent != null) && (TComponentHelper.get_ComponentState(this) & TComponentState.csReading) == 0)
                    Perform(Borland.Vcl.Units.Messages.CM_PARENTCTL3DCHANGED, 0, 0);
            }
        }

        /// <summary>
        /// Applies only to a control without a parent control. If a window exists and both the old
        /// and the new parent windows are nonzero, the window is reparented in place. Otherwise the
        /// handle is destroyed, so that UpdateControlState can recreate it under the new parent.
        /// </summary>
        internal void SetParentWindow([HWND] uint Value)
        {
            if (((FParent == null) && (FParentWindow != Value)))
            {
                // Reparenting in place requires a current window and nonzero old and new parents;
                // a change from or to zero always takes the destroy-and-recreate path.
                if (((WindowHandle != 0) && (FParentWindow != 0) && (Value != 0)))
                {
                    FParentWindow = Value;
                    Borland.Vcl.Units.Windows.SetParent(WindowHandle, Value);
                    if (((Borland.Vcl.Units.SysUtils.Win32MajorVersion >= 5) && (Borland.Vcl.Units.SysUtils.Win32Platform == 2)))
                        Perform(Borland.Vcl.Units.Messages.WM_CHANGEUISTATE, 3 | (3 << 16), 0);
                }
                else
                {
                    // The handle is destroyed before FParentWindow changes, so the new parent is
                    // used when CreateParams next runs.
                    this.DestroyHandle();
                    FParentWindow = Value;
                }

                // Recomputes showing state; UpdateControlState needs the root to be a form or to
                // have a ParentWindow before it will show the control.
                this.UpdateControlState();
            }

        }

        /// <summary>
        /// While the control is being read, the raw value is stored in FTabOrder, because siblings
        /// may not exist yet. FixupTabList applies all stored orders once loading ends.
        /// </summary>
        internal void SetTabOrder(TTabOrder Value)
        {
            if ((ControlState & TControlState.csReadingState) != 0)
                FTabOrder = (short)Value;
            else
                UpdateTabOrder(Value);
        }

        /// <summary>
        /// For an existing window, the style bit is changed directly, so the window need not be
        /// recreated. It is the same bit CreateParams sets when FTabStop is true.
        /// </summary>
        internal void SetTabStop(bool Value)
        {
            if ((FTabStop != Value))
            {
                FTabStop = Value;
                if ((this.HandleAllocated()))
                {
                    // The bit is always cleared first and set again only for true, so the result
                    // does not depend on the previous style.
                    int Style = Borland.Vcl.Units.Windows.GetWindowLong(this.WindowHandle, -16) & ~65536;
                    if ((Value))
                        Style = Style | 65536;
                    Borland.Vcl.Units.Windows.SetWindowLong(this.WindowHandle, -16, Style);
                }

                // Sent even when no window exists, so listeners learn of the change either way.
                Perform(Borland.Vcl.Units.Messages.CM_TABSTOPCHANGED, 0, 0);
            }

        }

        /// <summary>
        /// Turning the option on at run time creates a dock manager through CreateDockManager. At
        /// design time only the flag changes.
        /// </summary>
        internal void SetUseDockManager(bool Value)
        {
            if ((FUseDockManager != Value))
            {
                FUseDockManager = Value;
                if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) && Value)
                    FDockManager = CreateDockManager();
            }

        }

        /// <summary>
        /// The wrapper is created only for a nonzero handle. Storing zero while no wrapper exists
        /// changes nothing, and GetWindowHandle keeps reading zero.
        /// </summary>
        internal void SetWindowHandle([HWND] uint Value)
        {
            if ((FHandle == null))
            {
                // Returning here avoids allocating a wrapper just to hold zero.
                if ((Value == 0))
                    return;
                FHandle = new THwndWrapper();
            }

            FHandle.Handle = Value;
        }

        /// <summary>
        /// Position is in the combined child index space, with plain controls first, so it is
        /// converted to an index in FWinControls. It is clamped into range, the list is reordered,
        /// and the native window is moved to match.
        /// </summary>
        internal void SetZOrderPosition(int Position)
        {
            int OldPosition;
            int WinControlCount;
            uint PositionHandle;
            if ((FParent != null))
            {
                // Example: with 3 plain children, a combined position of 5 becomes windowed index
                // 2.
                if ((FParent.FControls != null))
                    Position -= FParent.FControls.Count;
                OldPosition = FParent.FWinControls.IndexOf(this);
                if ((OldPosition >= 0))
                {
                    WinControlCount = FParent.FWinControls.Count;
                    // Clamping keeps Position inside the list: negative values become 0 and values
                    // past the end become the last index.
                    if ((Position < 0))
                        Position = 0;
                    if ((Position >= WinControlCount))
                        Position = WinControlCount - 1;
                    if ((Position != OldPosition))
                    {
                        FParent.FWinControls.Delete(OldPosition);
                        FParent.FWinControls.Insert(Position, this);
                    }

                }

                // Only a control with a window needs a native move. The first two branches pass
                // fixed insert-after values for the two ends of the list; the others use a
                // neighbouring sibling's window, and an unchanged position returns without moving
                // anything.
                if ((WindowHandle != 0))
                {
                    if ((Position == 0))
                        PositionHandle = 1;
                    else if ((Position == (FParent.FWinControls.Count - 1)))
                        PositionHandle = 0;
                    else if ((Position > OldPosition))
                        PositionHandle = (FParent.FWinControls[Position + 1] as TWinControl).Handle;
                    else if ((Position < OldPosition))
                        PositionHandle = (FParent.FWinControls[Position] as TWinControl).Handle;
                    else
                        return;
                    Borland.Vcl.Units.Windows.SetWindowPos(WindowHandle, PositionHandle, 0, 0, 0, 0, 3u);
                }

            }

        }

        /// <summary>
        /// Moves this control inside the parent's tab list. Value is clamped into [0, Count - 1].
        /// Nothing happens when the control is not in a parent's tab list.
        /// </summary>
        internal void UpdateTabOrder(TTabOrder Value)
        {
            int CurOrder;
            int MaxOrder;
            TTabOrder LocalValue;
            LocalValue = Value;
            CurOrder = (short)this.GetTabOrder();
            if ((CurOrder >= 0))
            {
                MaxOrder = FParent.FTabList.Count;
                // Example: with 4 entries, a value of 10 becomes 3 and a value of -2 becomes 0.
                if (((short)LocalValue < 0))
                    LocalValue = (TTabOrder)(0);
                if ((short)LocalValue >= MaxOrder)
                    LocalValue = (TTabOrder)(short)(MaxOrder - 1);
                // Deleting first and then inserting at the clamped index puts the control exactly
                // at that index in the shortened list.
                if (((short)LocalValue != CurOrder))
                {
                    FParent.FTabList.Delete(CurOrder);
                    FParent.FTabList.Insert((int)LocalValue, this);
                }

            }

        }

        /// <summary>
        /// Brings FShowing in line with visibility. A control should show when it is visible, or
        /// visible at design time, and not in the middle of reading its state. A control that
        /// should show gets its window first, and then its windowed children are updated, before
        /// its own flag changes.
        /// </summary>
        internal void UpdateShowing()
        {
            bool NewShowing;
            // csReadingState holds a control hidden while its state loads; ReadState calls
            // UpdateControlState afterwards to show it.
            if ((FVisible || (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && ((ControlStyle & TControlStyle.csNoDesignVisible) == 0)))
                && ((ControlState & TControlState.csReadingState) == 0))
                NewShowing = true;
            else
                NewShowing = false;
            if (NewShowing)
            {
                // The window is created before children are updated, because their CreateParams
                // ask for this control's handle as their parent window.
                if ((WindowHandle == 0))
                    this.CreateHandle();
                if ((FWinControls != null))
                {
                    for (int I = 0; I <= (FWinControls.Count - 1); I++)
                        (FWinControls[I] as TWinControl).UpdateShowing();
                }

            }

            // CM_SHOWINGCHANGED is sent only on a real change and only with a window, since
            // CMShowingChanged passes the window to SetWindowPos.
            if ((WindowHandle != 0) && (FShowing != NewShowing))
            {
                FShowing = NewShowing;
                try
                {
                    Perform(Borland.Vcl.Units.Messages.CM_SHOWINGCHANGED, 0, 0);
                }
                catch (Exception Ex)
                {
                    // If showing fails, the exception object is unwrapped and stored, FShowing is
                    // returned to its previous value so the flag still matches the window, and the
                    // exception is rethrown.
                    object E = Ex is RuntimeWrappedException ? ((RuntimeWrappedException)Ex).WrappedException : Ex;
                    Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = E;
                    FShowing = !NewShowing;
                    throw;
                }

            }

        }

        /// <summary>
        /// Saves the current client size as the design size, so anchors can be scaled against it
        /// when the form is loaded. DefineProperties writes it only when NeedsDesignSize allows.
        /// </summary>
        internal void WriteDesignSize(TWriter Writer)
        {
            // GetClientRect starts at the origin, so its bottom-right corner is the client width
            // and height.
            FDesignSize = this.ClientRect.BottomRight;
            Writer.WriteListBegin();
            Writer.WriteInteger(FDesignSize.X);
            Writer.WriteInteger(FDesignSize.Y);
            Writer.WriteListEnd();
        }

        /// <summary>
        /// Checks whether a key is a menu shortcut, looking first at the popup menus of this
        /// control and each ancestor that have a window, then at the parent form. At design time
        /// those checks are skipped. Finally the application is asked with CM_APPKEYDOWN, and a
        /// nonzero reply also counts as a match.
        /// </summary>
        internal bool IsMenuKey(ref TWMKey Message)
        {
            TWinControl Control;
            TCustomForm CustomForm;
            TPopupMenu PopupMenu;
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
            {
                Control = this;
                // The walk goes outward, so the popup menu nearest to the focused control gets the
                // key first.
                do
                {
                    PopupMenu = Control.GetPopupMenu();
                    if (((PopupMenu != null) && (PopupMenu.WindowHandle != 0) && PopupMenu.IsShortCut(ref Message)))
                        return true;
                    Control = Control.Parent;
                } while (Control != null);

                // The form's own shortcuts are checked only after every popup menu on the parent
                // chain has declined.
                CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, true);
                if (((CustomForm != null) && CustomForm.IsShortCut(ref Message)))
                    return true;
            }

            // This line is reached when nothing above matched, and also always at design time.
            return Borland.Vcl.Units.Controls.SendAppMessage(Borland.Vcl.Units.Messages.CM_APPKEYDOWN, Message.CharCode, Message.KeyData) != 0;
        }

        /// <summary>
        /// Reflects the command to the child control named in the message through DoControlMsg, so
        /// the child can handle its own notification. Default processing runs only if no child
        /// handles it. The boxing into object and back is needed because both calls take the
        /// message by reference as an object, and any changes they make must reach the caller.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_COMMAND)]
        public virtual void WMCommand(ref TWMCommand Message)
        {
            bool Handled;
            object TempMessage;
            TempMessage = Message;
            // DoControlMsg reports whether a control took the message; Message is refreshed from
            // the box before Handled is checked.
            Handled = Borland.Vcl.Units.Controls.DoControlMsg(Message.Ctl, ref TempMessage);
            Message = TempMessage as TWMCommand;
            if ((!Handled))
            {
                object TempMessage1 = Message;
                DefaultHandler(ref TempMessage1);
                Message = TempMessage1 as TWMCommand;
            }

        }

        /// <summary>
        /// Same reflection as WMCommand, but the target is the window named in the notification
        /// header.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_NOTIFY)]
        public virtual void WMNotify(ref TWMNotify Message)
        {
            bool Handled;
            object TempMessage;
            TempMessage = Message;
            Handled = Borland.Vcl.Units.Controls.DoControlMsg(Message.NMHdr.hwndFrom, ref TempMessage);
            Message = TempMessage as TWMNotify;
            if ((!Handled))
            {
                object TempMessage1 = Message;
                DefaultHandler(ref TempMessage1);
                Message = TempMessage1 as TWMNotify;
            }

        }

        /// <summary>
        /// The palette state is refreshed first, then CM_SYSCOLORCHANGE is sent, which
        /// CMSysColorChange broadcasts to the children.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_SYSCOLORCHANGE)]
        public virtual void WMSysColorChange(ref TWMNoParams Message)
        {
            Borland.Vcl.Units.Graphics.PaletteChanged();
            Perform(Borland.Vcl.Units.Messages.CM_SYSCOLORCHANGE, 0, 0);
        }

        /// <summary>
        /// Scroll messages from a scroll bar control are reflected to that control, keyed by its
        /// window handle.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_HSCROLL)]
        public virtual void WMHScroll(ref TWMScroll Message)
        {
            bool Handled;
            object TempMessage;
            TempMessage = Message;
            Handled = Borland.Vcl.Units.Controls.DoControlMsg(Message.ScrollBar, ref TempMessage);
            Message = TempMessage as TWMScroll;
            if ((!Handled))
            {
                object TempMessage1 = Message;
                DefaultHandler(ref TempMessage1);
                Message = TempMessage1 as TWMScroll;
            }

        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_VSCROLL)]
        public virtual void WMVScroll(ref TWMScroll Message)
        {
            bool Handled;
            object TempMessage;
            TempMessage = Message;
            Handled = Borland.Vcl.Units.Controls.DoControlMsg(Message.ScrollBar, ref TempMessage);
            Message = TempMessage as TWMScroll;
            if ((!Handled))
            {
                object TempMessage1 = Message;
                DefaultHandler(ref TempMessage1);
                Message = TempMessage1 as TWMScroll;
            }

        }

        /// <summary>
        /// Owner-draw item messages are reflected using the control ID from their structure rather
        /// than a window handle; the three handlers below do the same.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_COMPAREITEM)]
        public virtual void WMCompareItem(ref TWMCompareItem Message)
        {
            bool Handled;
            object TempMessage;
            TempMessage = Message;
            Handled = Borland.Vcl.Units.Controls.DoControlMsg(Message.CompareItemStruct.CtlID, ref TempMessage);
            Message = TempMessage as TWMCompareItem;
            if ((!Handled))
            {
                object TempMessage1 = Message;
                DefaultHandler(ref TempMessage1);
                Message = TempMessage1 as TWMCompareItem;
            }

        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_DELETEITEM)]
        public virtual void WMDeleteItem(ref TWMDeleteItem Message)
        {
            bool Handled;
            object TempMessage;
            TempMessage = Message;
            Handled = Borland.Vcl.Units.Controls.DoControlMsg(Message.DeleteItemStruct.CtlID, ref TempMessage);
            Message = TempMessage as TWMDeleteItem;
            if ((!Handled))
            {
                object TempMessage1 = Message;
                DefaultHandler(ref TempMessage1);
                Message = TempMessage1 as TWMDeleteItem;
            }

        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_DRAWITEM)]
        public virtual void WMDrawItem(ref TWMDrawItem Message)
        {
            bool Handled;
            object TempMessage;
            TempMessage = Message;
            Handled = Borland.Vcl.Units.Controls.DoControlMsg(Message.DrawItemStruct.CtlID, ref TempMessage);
            Message = TempMessage as TWMDrawItem;
            if ((!Handled))
            {
                object TempMessage1 = Message;
                DefaultHandler(ref TempMessage1);
                Message = TempMessage1 as TWMDrawItem;
            }

        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_MEASUREITEM)]
        public virtual void WMMeasureItem(ref TWMMeasureItem Message)
        {
            bool Handled;
            object TempMessage;
            TempMessage = Message;
            Handled = Borland.Vcl.Units.Controls.DoControlMsg(Message.MeasureItemStruct.CtlID, ref TempMessage);
            Message = TempMessage as TWMMeasureItem;
            if ((!Handled))
            {
                object TempMessage1 = Message;
                DefaultHandler(ref TempMessage1);
                Message = TempMessage1 as TWMMeasureItem;
            }

        }

        /// <summary>
        /// With themes on, a control that takes its parent's background has that background painted
        /// through it: through PerformEraseBackground when the parent is double-buffered, or
        /// otherwise through the theme services. All other controls fill their client area with
        /// their brush. The result always reports the background as erased.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_ERASEBKGND)]
        public virtual void WMEraseBkgnd(ref TWMEraseBkgnd Message)
        {
            TThemeServices Services = Borland.Vcl.Units.Themes.ThemeServices();
            // A control without a parent has no background to borrow, so it always takes the
            // brush-fill branch.
            if (Services.ThemesEnabled && (Parent != null) && ((FControlStyle & TControlStyle.csParentBackground) != 0))
            {
                if (Parent.DoubleBuffered)
                    Borland.Vcl.Units.Controls.PerformEraseBackground(this, Message.DC);
                else
                    Services.DrawParentBackground(this.Handle, Message.DC, System.IntPtr.Zero, false);
            }
            else
            {
                // A double-buffered control skips the fill unless WParam equals LParam; in every
                // other case the client rect is filled with FBrush.
                if (((!FDoubleBuffered) || (Message.OriginalMessage.WParam == Message.OriginalMessage.LParam)))
                {
                    uint DC = Message.DC;
                    TRect LocalR = this.ClientRect;
                    Borland.Vcl.Units.Windows.FillRect(DC, ref LocalR, FBrush.Handle);
                }

            }

            // Setting 1 tells Windows the background is done, so default erasing does not paint
            // over it.
            Message.Result = 1;
        }

        /// <summary>
        /// Keeps the cached bounds current and repaints the frame drawn around framed Ctl3D
        /// controls. Moved and Sized are set only when the window is visible and the matching
        /// position flag bit is clear.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_WINDOWPOSCHANGED)]
        public virtual void WMWindowPosChanged(ref TWMWindowPosMsg Message)
        {
            bool HaveFrame;
            bool Moved;
            bool Sized;
            tagWINDOWPOS LWindowPos;
            LWindowPos = Message.WindowPos;
            // A frame is drawn only for a Ctl3D control with csFramed, a parent, and no set bit in
            // the flag tested last.
            if ((!FCtl3D) || ((ControlStyle & TControlStyle.csFramed) == 0) || (Parent == null) || (LWindowPos.flags & 8u) != 0)
                HaveFrame = false;
            else
                HaveFrame = true;
            if ((LWindowPos.flags & 2u) != 0 || Borland.Vcl.Units.Windows.IsWindowVisible(this.WindowHandle) == (Borland.Delphi.LongBool)0)
                Moved = false;
            else
                Moved = true;
            if ((LWindowPos.flags & 1u) != 0 || Borland.Vcl.Units.Windows.IsWindowVisible(this.WindowHandle) == (Borland.Delphi.LongBool)0)
                Sized = false;
            else
                Sized = true;
            // The frame is invalidated before the bounds change, so the area at the old position
            // is repainted as well.
            if (HaveFrame && (Moved || Sized))
                this.InvalidateFrame();
            // While the handle is being destroyed, the window's bounds are no longer trusted, so
            // the cached bounds are left alone.
            if ((ControlState & TControlState.csDestroyingHandle) == 0)
                UpdateBounds();
            base.WMWindowPosChanged(ref Message);
            if (HaveFrame)
            {
                // The frame is invalidated again after the move or resize, and also when the other
                // flag bits tested here are set.
                if ((Moved || Sized) || (LWindowPos.flags & 192u) != 0)
                    this.InvalidateFrame();
            }

        }

        /// <summary>
        /// Before a resize happens, CheckNewSize may adjust or reject the requested width and
        /// height. A rejected size sets the same flag bit this test reads, so that part of the
        /// change is dropped. The check is skipped while reading or destroying.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_WINDOWPOSCHANGING)]
        public virtual void WMWindowPosChanging(ref TWMWindowPosMsg Message)
        {
            tagWINDOWPOS LWindowPos;
            if ((TComponentHelper.get_ComponentState(this) & (TComponentState.csReading | TComponentState.csDestroying)) == 0)
            {
                LWindowPos = Message.WindowPos;
                // CheckNewSize receives cx and cy by reference, so any adjustment it makes is
                // written into the copied WindowPos.
                if ((LWindowPos.flags & 1u) == 0 && (!CheckNewSize(ref LWindowPos.cx, ref LWindowPos.cy)))
                    LWindowPos.flags = LWindowPos.flags | 1u;
                Message.WindowPos = LWindowPos;
            }

            // The modified WindowPos must be stored in the message before default processing,
            // because default processing reads it.
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMWindowPosMsg;
        }

        /// <summary>
        /// The order matters: cached bounds first, then default handling, then children are
        /// realigned to the new client area, and Resize runs last, so it sees the final layout.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_SIZE)]
        public virtual void WMSize(ref TWMSize Message)
        {
            UpdateBounds();
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMSize;
            // Realign passes a null control, so every aligned and anchored child is laid out
            // again.
            Realign();
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0)
                Resize();
        }

        /// <summary>
        /// Only the cached position needs refreshing here; a move does not change the client area,
        /// so no realignment is done.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_MOVE)]
        public virtual void WMMove(ref TWMPosition Message)
        {
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMPosition;
            UpdateBounds();
        }

        /// <summary>
        /// Chooses the cursor for a client-area hit in priority order: Screen.Cursor if it is not
        /// default; otherwise the cursor of the graphic child under the mouse, or an arrow for a
        /// designed child; otherwise this control's own cursor, or an arrow at design time. Any
        /// other case falls to default processing.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_SETCURSOR)]
        public virtual void WMSetCursor(ref TWMSetCursor Message)
        {
            TCursor Cursor;
            TControl C;
            TPoint P;
            if ((Message.CursorWnd == this.WindowHandle))
            {
                switch (Message.HitTest)
                {
                    case 1: // HTCLIENT
                        {
                            // A non-default Screen.Cursor overrides every control cursor, for
                            // example during a long operation.
                            Cursor = Borland.Vcl.Units.Forms.Screen.Cursor;
                            if ((Cursor == Borland.Vcl.Units.Controls.crDefault))
                            {
                                Borland.Vcl.Units.Windows.GetCursorPos(out P);
                                // With AllowWinControls false, only plain children are found,
                                // because windowed children receive their own cursor message.
                                C = ControlAtPos(this.ScreenToClient(P), false, false, false);
                                if ((C != null))
                                {
                                    if ((TComponentHelper.get_ComponentState(C) & TComponentState.csDesigning) != 0)
                                        Cursor = Borland.Vcl.Units.Controls.crArrow;
                                    else
                                        Cursor = C.FCursor;
                                }

                                // Reached when no graphic child was hit, or when the hit child
                                // itself has the default cursor.
                                if ((Cursor == Borland.Vcl.Units.Controls.crDefault))
                                {
                                    if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0)
                                        Cursor = Borland.Vcl.Units.Controls.crArrow;
                                    else
                                        Cursor = FCursor;
                                }

                            }

                            // Setting a result of 1 and returning keeps default processing from
                            // resetting the cursor afterwards.
                            if ((Cursor != Borland.Vcl.Units.Controls.crDefault))
                            {
                                Borland.Vcl.Units.Windows.SetCursor(Borland.Vcl.Units.Forms.Screen.get_Cursors((short)Cursor));
                                Message.Result = 1;
                                return;
                            }

                            break;
                        }
                    case -2: // HTERROR
                        {
                            // A left click on a disabled window while another window is in front
                            // brings the application to the front instead of doing nothing.
                            if ((Message.MouseMsg == Borland.Vcl.Units.Messages.WM_LBUTTONDOWN) && (Borland.Vcl.Units.Forms.Application.Handle != 0) && (Borland.Vcl.Units.Windows.GetForegroundWindow() != Borland.Vcl.Units.Windows.GetLastActivePopup(Borland.Vcl.Units.Forms.Application.Handle)))
                            {
                                Borland.Vcl.Units.Forms.Application.BringToFront();
                                return;
                            }

                            break;
                        }
                }

            }

            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMSetCursor;
        }

        /// <summary>
        /// DoKeyDown returns true when form key preview or the OnKeyDown handler consumed the key,
        /// and then default processing is skipped.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_KEYDOWN)]
        public virtual void WMKeyDown(ref TWMKey Message)
        {
            if ((!DoKeyDown(ref Message)))
            {
                object TempMessage = Message;
                DefaultHandler(ref TempMessage);
                Message = TempMessage as TWMKey;
            }

            // UpdateUIState runs even for consumed keys, so keyboard navigation still reveals
            // focus rectangles and accelerators.
            UpdateUIState(Message.CharCode);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_SYSKEYDOWN)]
        public virtual void WMSysKeyDown(ref TWMKey Message)
        {
            if ((!DoKeyDown(ref Message)))
            {
                object TempMessage = Message;
                DefaultHandler(ref TempMessage);
                Message = TempMessage as TWMKey;
            }

            UpdateUIState(Message.CharCode);
        }

        /// <summary>
        /// Same consume-or-default pattern as key down, through DoKeyUp; key-up does not touch the
        /// UI state.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_KEYUP)]
        public virtual void WMKeyUp(ref TWMKey Message)
        {
            if ((!DoKeyUp(ref Message)))
            {
                object TempMessage = Message;
                DefaultHandler(ref TempMessage);
                Message = TempMessage as TWMKey;
            }

        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_SYSKEYUP)]
        public virtual void WMSysKeyUp(ref TWMKey Message)
        {
            if ((!DoKeyUp(ref Message)))
            {
                object TempMessage = Message;
                DefaultHandler(ref TempMessage);
                Message = TempMessage as TWMKey;
            }

        }

        /// <summary>
        /// When the system default character size is one byte, the message goes to kc. Otherwise
        /// DoKeyPress gets it, and default processing runs only for unconsumed characters.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_CHAR)]
        public virtual void WMChar(ref TWMKey Message)
        {
            if ((Marshal.SystemDefaultCharSize == 1))
                kc(this, ref Message);
            else if ((!DoKeyPress(ref Message)))
            {
                object TempMessage = Message;
                DefaultHandler(ref TempMessage);
                Message = TempMessage as TWMKey;
            }

        }

        /// <summary>
        /// On a one-byte default character size the message goes to kd; otherwise it takes default
        /// processing without key-press handling.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_IME_CHAR)]
        public virtual void WMIMEChar(ref TWMKey Message)
        {
            if ((Marshal.SystemDefaultCharSize == 1))
                kd(this, ref Message);
            else
            {
                object TempMessage = Message;
                DefaultHandler(ref TempMessage);
                Message = TempMessage as TWMKey;
            }
        }

        /// <summary>
        /// For the command type selected by the masked test, when the key is neither of the two
        /// values excluded here, the window is not minimized, nothing has mouse capture, and this
        /// is not the main form, the parent form gets CM_APPSYSCOMMAND first, and a nonzero reply
        /// consumes the command.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_SYSCOMMAND)]
        public virtual void WMSysCommand(ref TWMSysCommand Message)
        {
            if (((Message.CmdType & 65520) == 61696) && (Message.Key != 32) && (Message.Key != 45) && (Borland.Vcl.Units.Windows.IsIconic(WindowHandle) == (Borland.Delphi.LongBool)0) && (Borland.Vcl.Units.Windows.GetCapture() == 0) && (!object.Equals(Borland.Vcl.Units.Forms.Application.MainForm, this)))
            {
                TCustomForm CustomForm;
                CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, true);
                if ((CustomForm != null) && (CustomForm.Perform(Borland.Vcl.Units.Messages.CM_APPSYSCOMMAND, Message.OriginalMessage.WParam, Message.OriginalMessage.LParam) != 0))
                    return;
            }

            // HandleSysCommand offers that command type to visible, enabled children that accept
            // menu events; any other command, or one no child takes, goes to default processing.
            if (((Message.CmdType & 65520) != 61696) || (!HandleSysCommand(ref Message, this)))
            {
                object TempMessage = Message;
                DefaultHandler(ref TempMessage);
                Message = TempMessage as TWMSysCommand;
            }

        }

        /// <summary>
        /// List-box character lookups are reflected to the list box named in the message.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_CHARTOITEM)]
        public virtual void WMCharToItem(ref TWMCharToItem Message)
        {
            bool Handled;
            object TempMessage;
            TempMessage = Message;
            Handled = Borland.Vcl.Units.Controls.DoControlMsg(Message.ListBox, ref TempMessage);
            Message = TempMessage as TWMCharToItem;
            if ((!Handled))
            {
                object TempMessage1 = Message;
                DefaultHandler(ref TempMessage1);
                Message = TempMessage1 as TWMCharToItem;
            }

        }

        /// <summary>
        /// Only create and destroy events carry a child window that DoControlMsg can route to, so
        /// other events go straight to default processing.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_PARENTNOTIFY)]
        public virtual void WMParentNotify(ref TWMParentNotify Message)
        {
            bool Handled;
            object TempMessage;
            if (((Message.Event == Borland.Vcl.Units.Messages.WM_CREATE) || (Message.Event == Borland.Vcl.Units.Messages.WM_DESTROY)))
            {
                TempMessage = Message;
                Handled = Borland.Vcl.Units.Controls.DoControlMsg(Message.ChildWnd, ref TempMessage);
                Message = TempMessage as TWMParentNotify;
                if (Handled)
                    return;
            }

            TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMParentNotify;
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_VKEYTOITEM)]
        public virtual void WMVKeyToItem(ref TWMCharToItem Message)
        {
            bool Handled;
            object TempMessage;
            TempMessage = Message;
            Handled = Borland.Vcl.Units.Controls.DoControlMsg(Message.ListBox, ref TempMessage);
            Message = TempMessage as TWMCharToItem;
            if ((!Handled))
            {
                object TempMessage1 = Message;
                DefaultHandler(ref TempMessage1);
                Message = TempMessage1 as TWMCharToItem;
            }

        }

        /// <summary>
        /// Before the window goes away, its text is saved into FText under the check on FText, so
        /// that the caption survives; CreateParams later passes FText as the caption of the new
        /// window.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_DESTROY)]
        public virtual void WMDestroy(ref TWMNoParams Message)
        {
            if ((Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(FText, null) == 0))
                FText = GetText();
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMNoParams;
        }

        /// <summary>
        /// Default activation runs only if a control under the mouse was found, left the result at
        /// zero, and the window still exists afterwards.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_MOUSEACTIVATE)]
        public virtual void WMMouseActivate(ref TWMMouseActivate Message)
        {
            if ((IsControlActivateMsg(ref Message, this) && (Message.Result == 0) && this.HandleAllocated()))
            {
                object TempMessage = Message;
                DefaultHandler(ref TempMessage);
                Message = TempMessage as TWMMouseActivate;
            }

        }

        /// <summary>
        /// WM_NCDESTROY is the last message a window gets. After default processing, the lookup
        /// entry for the handle is cleared and the handle is zeroed, so HandleAllocated returns
        /// false and FShowing is reset.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_NCDESTROY)]
        public virtual void WMNCDestroy(ref TWMNoParams Message)
        {
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMNoParams;
            // The entry is cleared while WindowHandle still holds the old value, because it is the
            // key.
            Borland.Vcl.Units.Controls.ControlHash[this.WindowHandle] = null;
            this.WindowHandle = 0;
            this.FShowing = false;
        }

        /// <summary>
        /// At design time a child reports a client-area hit everywhere, so the designer gets mouse
        /// input over its whole area.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_NCHITTEST)]
        public virtual void WMNCHitTest(ref TWMPosition Message)
        {
            if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && (FParent != null))
                Message.Result = 1;
            else
            {
                object TempMessage = Message;
                DefaultHandler(ref TempMessage);
                Message = TempMessage as TWMPosition;
            }

        }

        /// <summary>
        /// Paints BorderWidth and the bevel in the non-client area, then lets default processing
        /// draw the standard frame, and with themes on a border is painted for csNeedsBorderPaint
        /// controls. The device context covers the whole window and is released in the finally
        /// block.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_NCPAINT)]
        public virtual void WMNCPaint(ref TWMNCPaint Message)
        {
            uint DC;
            int Style;
            int Delta;
            TRect Window;
            TRect ClientR;
            TRect BevelRect;
            TRect FillRect;
            // Nothing custom is drawn when there is neither a bevel nor a border width, so the
            // default frame is all that is painted.
            if ((BevelKind != TBevelKind.bkNone) || ((uint)(BorderWidth) > 0u))
            {
                DC = Borland.Vcl.Units.Windows.GetWindowDC(Handle);
                try
                {
                    Borland.Vcl.Units.Windows.GetClientRect(Handle, out ClientR);
                    Borland.Vcl.Units.Windows.GetWindowRect(Handle, out Window);
                    // Mapping the window rectangle from screen coordinates into this window's
                    // client coordinates gives its offset from the client origin; offsetting
                    // ClientR by the negated corner then puts the client rect into window-DC
                    // coordinates. Example: a Window.Left of -2 shifts the client rect right by 2.
                    Borland.Vcl.Units.Windows.MapWindowPoints(0u, Handle, ref Window, 2u);
                    Borland.Vcl.Units.Types.OffsetRect(ref ClientR, -(Window.Left), -(Window.Top));
                    // Excluding the client area keeps the fill below from painting over child
                    // content.
                    Borland.Vcl.Units.Windows.ExcludeClipRect(DC, ClientR.Left, ClientR.Top, ClientR.Right, ClientR.Bottom);
                    FillRect = Window;
                    // BevelRect begins as the client rect grown by BorderWidth on each side;
                    // scroll bars and the bevel then widen it further.
                    Borland.Vcl.Units.Windows.InflateRect(ref ClientR, (int)BorderWidth, (int)BorderWidth);
                    BevelRect = ClientR;
                    Style = Borland.Vcl.Units.Windows.GetWindowLong(Handle, -16);
                    // When these style bits are set, BevelRect is widened on the right and the
                    // bottom by the system metric values, so the bevel surrounds the scroll bars
                    // too.
                    if ((Style & 2097152) != 0)
                        BevelRect.Right = BevelRect.Right + Borland.Vcl.Units.MultiMon.GetSystemMetrics(20);
                    if ((Style & 1048576) != 0)
                        BevelRect.Bottom = BevelRect.Bottom + Borland.Vcl.Units.MultiMon.GetSystemMetrics(21);
                    // Each bevel cut that is not bvNone adds BevelWidth, and the total widens only
                    // the chosen edges. Example: BevelWidth 2 with both inner and outer cuts gives
                    // a Delta of 4.
                    if ((BevelKind != TBevelKind.bkNone))
                    {
                        Delta = 0;
                        if ((BevelInner != TBevelCut.bvNone))
                            Delta = Delta + (int)BevelWidth;
                        if ((BevelOuter != TBevelCut.bvNone))
                            Delta = Delta + (int)BevelWidth;
                        if ((BevelEdges & TBevelEdges.beLeft) != 0)
                            BevelRect.Left = BevelRect.Left - Delta;
                        if ((BevelEdges & TBevelEdges.beTop) != 0)
                            BevelRect.Top = BevelRect.Top - Delta;
                        if ((BevelEdges & TBevelEdges.beRight) != 0)
                            BevelRect.Right = BevelRect.Right + Delta;
                        if ((BevelEdges & TBevelEdges.beBottom) != 0)
                            BevelRect.Bottom = BevelRect.Bottom + Delta;
                        // The edge style combines the inner and outer cut styles from the lookup
                        // tables; the flags combine the chosen edges, the kind style, the Ctl3D
                        // style and one fixed bit.
                        Borland.Vcl.Units.Windows.DrawEdge(DC, ref BevelRect, (uint)(BevelStyles.InnerStyles[(int)BevelInner] | BevelStyles.OuterStyles[(int)BevelOuter]), (uint)((byte)BevelEdges | BevelStyles.EdgeStyles[(int)BevelKind] | BevelStyles.Ctl3DStyles[get_Ctl3D() ? 1 : 0] | 8192));
                    }

                    // Clipping to the bevel rect and filling the whole window rect with the brush
                    // paints only the band between the bevel and the client area.
                    Borland.Vcl.Units.Windows.IntersectClipRect(DC, BevelRect.Left, BevelRect.Top, BevelRect.Right, BevelRect.Bottom);
                    Borland.Vcl.Units.Types.OffsetRect(ref FillRect, -(FillRect.Left), -(FillRect.Top));
                    Borland.Vcl.Units.Windows.FillRect(DC, ref FillRect, Brush.Handle);
                }
                finally
                {
                    // The window DC is released in the finally block, even if drawing throws.
                    Borland.Vcl.Units.Windows.ReleaseDC(Handle, DC);
                }
            }

            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMNCPaint;
            // Themed borders are painted after default processing, so they are drawn over the
            // standard frame.
            if (Borland.Vcl.Units.Themes.ThemeServices().ThemesEnabled && ((this.ControlStyle & TControlStyle.csNeedsBorderPaint) != 0))
                Borland.Vcl.Units.Themes.ThemeServices().PaintBorder(this, false);
        }

        /// <summary>
        /// csPalette is set before the palette is realized in the foreground; the result reports
        /// whether any palette was realized.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_QUERYNEWPALETTE)]
        public virtual void WMQueryNewPalette(ref TMessage Message)
        {
            FControlState = FControlState | TControlState.csPalette;
            Message.Result = PaletteChanged(true) ? 1 : 0;
        }

        /// <summary>
        /// Background palette changes use the same PaletteChanged path with Foreground false, so
        /// every child is visited.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_PALETTECHANGED)]
        public virtual void WMPaletteChanged(ref TMessage Message)
        {
            Message.Result = PaletteChanged(false) ? 1 : 0;
        }

        /// <summary>
        /// System setting changes are turned into CM_WININICHANGE with the original parameters;
        /// CMWinIniChange broadcasts it to the children.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_WININICHANGE)]
        public virtual void WMWinIniChange(ref TMessage Message)
        {
            Perform(Borland.Vcl.Units.Messages.CM_WININICHANGE, Message.WParam, Message.LParam);
        }

        /// <summary>
        /// Font and time changes likewise become internal messages that the matching CM handlers
        /// broadcast through the tree.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_FONTCHANGE)]
        public virtual void WMFontChange(ref TMessage Message)
        {
            Perform(Borland.Vcl.Units.Messages.CM_FONTCHANGE, 0, 0);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_TIMECHANGE)]
        public virtual void WMTimeChange(ref TMessage Message)
        {
            Perform(Borland.Vcl.Units.Messages.CM_TIMECHANGE, 0, 0);
        }

        /// <summary>
        /// After default focus handling, the IME settings of this control are applied, and the dock
        /// host is told that focus arrived.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_SETFOCUS)]
        public virtual void WMSetFocus(ref TWMSetFocus Message)
        {
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMSetFocus;
            SetIme();
            InvalidateDockHostSite(false);
        }

        /// <summary>
        /// On losing focus, the IME state is reset and the dock host is told with FocusLost true.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_KILLFOCUS)]
        public virtual void WMKillFocus(ref TWMKillFocus Message)
        {
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TWMKillFocus;
            ResetIme();
            InvalidateDockHostSite(true);
        }

        /// <summary>
        /// FInImeComposition tracks an open IME composition; ResetImeComposition acts only while it
        /// is true.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_IME_STARTCOMPOSITION)]
        public virtual void WMIMEStartComp(ref TMessage Message)
        {
            FInImeComposition = true;
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TMessage;
        }

        [MessageMethod(Borland.Vcl.Units.Messages.WM_IME_ENDCOMPOSITION)]
        public virtual void WMIMEEndComp(ref TMessage Message)
        {
            FInImeComposition = false;
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TMessage;
        }

        /// <summary>
        /// When no earlier handler took the request, the graphic child under the point is offered
        /// the menu first; the base handler runs only if that child also leaves the result at zero.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_CONTEXTMENU)]
        public virtual void WMContextMenu(ref TWMContextMenu Message)
        {
            TControl Control;
            if ((Message.Result == 0))
            {
                TSmallPoint Pos = Message.Pos;
                TPoint P = Borland.Vcl.Units.Types.Point(Pos.X, Pos.Y);
                // The message position is in screen coordinates, so it is turned into client
                // coordinates before the hit test.
                Control = ControlAtPos(this.ScreenToClient(P), false, false, false);
                if ((Control != null))
                    Message.Result = Control.Perform(Borland.Vcl.Units.Messages.WM_CONTEXTMENU, 0, Message.OriginalMessage.LParam);
                if ((Message.Result == 0))
                    base.WMContextMenu(ref Message);
            }

        }

        /// <summary>
        /// Change notifications bubble up: each windowed ancestor in turn receives the message
        /// through its window procedure.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_CHANGED)]
        public virtual void CMChanged(ref TCMChanged Message)
        {
            if ((FParent != null))
            {
                TMessage Msg = Borland.Vcl.Units.Messages.UnwrapMessage(Message);
                FParent.get_WindowProc().Invoke(ref Msg);
            }

        }

        /// <summary>
        /// Child-key messages travel up the parent chain. The result is copied back, so any
        /// ancestor that sets a nonzero result consumes the key, which CNKeyDown checks.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_CHILDKEY)]
        public virtual void CMChildKey(ref TCMChildKey Message)
        {
            TMessage Msg;
            Msg = Borland.Vcl.Units.Messages.UnwrapMessage(Message);
            if ((FParent != null))
                FParent.get_WindowProc().Invoke(ref Msg);
            Message.Result = Msg.Result;
        }

        /// <summary>
        /// Dialog keys are offered to each child in turn; Broadcast stops at the first child that
        /// returns a nonzero result.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_DIALOGKEY)]
        public virtual void CMDialogKey(ref TWMKey Message)
        {
            object TempMessage;
            TempMessage = Message;
            Broadcast(ref TempMessage);
            Message = TempMessage as TWMKey;
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_DIALOGCHAR)]
        public virtual void CMDialogChar(ref TWMKey Message)
        {
            object TempMessage;
            TempMessage = Message;
            Broadcast(ref TempMessage);
            Message = TempMessage as TWMKey;
        }

        /// <summary>
        /// When the control is hidden, focus leaves it first. Showing state is then recomputed,
        /// except at design time for controls that stay visible in the designer anyway.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_VISIBLECHANGED)]
        public virtual void CMVisibleChanged(ref TMessage Message)
        {
            if ((!FVisible && (Parent != null)))
                RemoveFocus(false);
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0 || ((ControlStyle & TControlStyle.csNoDesignVisible) != 0))
                UpdateControlState();
        }

        /// <summary>
        /// When the control is disabled, focus leaves it. The native window is enabled or disabled
        /// to match, except at design time, where it must stay usable in the designer.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_ENABLEDCHANGED)]
        public virtual void CMEnabledChanged(ref TMessage Message)
        {
            if ((!this.Enabled && (Parent != null)))
                RemoveFocus(false);
            if ((this.HandleAllocated()) && (TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
                Borland.Vcl.Units.Windows.EnableWindow(WindowHandle, (Borland.Delphi.LongBool)(Enabled ? -1 : 0));
        }

        /// <summary>
        /// The brush used to erase the background follows Color, and children are told so that
        /// those using their parent's color can update.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_COLORCHANGED)]
        public virtual void CMColorChanged(ref TMessage Message)
        {
            base.CMColorChanged(ref Message);
            FBrush.Color = this.FColor;
            NotifyControls(Borland.Vcl.Units.Messages.CM_PARENTCOLORCHANGED);
        }

        /// <summary>
        /// The new font is sent to an existing window through WM_SETFONT, and children are told so
        /// that those using their parent's font can follow it.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_FONTCHANGED)]
        public virtual void CMFontChanged(ref TMessage Message)
        {
            base.CMFontChanged(ref Message);
            if ((this.HandleAllocated()))
                Perform(Borland.Vcl.Units.Messages.WM_SETFONT, (int)(FFont.Handle), 0);
            NotifyControls(Borland.Vcl.Units.Messages.CM_PARENTFONTCHANGED);
        }

        /// <summary>
        /// After default processing, an existing window gets a SetWindowPos call with zero geometry
        /// and the fixed flag set, and it is repainted if visible, so border, bevel and Ctl3D
        /// changes appear without recreating the window.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_BORDERCHANGED)]
        public virtual void CMBorderChanged(ref TMessage Message)
        {
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TMessage;
            if ((this.HandleAllocated()))
            {
                Borland.Vcl.Units.Windows.SetWindowPos(this.Handle, 0u, 0, 0, 0, 0, 55u);
                if (Visible)
                    Invalidate();
            }

        }

        /// <summary>
        /// If the mouse is over this control and nothing holds capture, WM_SETCURSOR is sent with a
        /// client-area hit, so the new cursor appears without moving the mouse.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_CURSORCHANGED)]
        public virtual void CMCursorChanged(ref TMessage Message)
        {
            TPoint P;
            if ((Borland.Vcl.Units.Windows.GetCapture() == 0))
            {
                Borland.Vcl.Units.Windows.GetCursorPos(out P);
                if (object.Equals(Borland.Vcl.Units.Controls.FindDragTarget(P, false), this))
                    Perform(Borland.Vcl.Units.Messages.WM_SETCURSOR, (int)(Handle), 1);
            }

        }

        /// <summary>
        /// A visible framed control repaints its outer frame on the parent, and children are told
        /// so that those following their parent's Ctl3D can update.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_CTL3DCHANGED)]
        public virtual void CMCtl3DChanged(ref TMessage Message)
        {
            if (((ControlStyle & TControlStyle.csFramed) != 0) && ((Parent != null)) && this.HandleAllocated() && (Borland.Vcl.Units.Windows.IsWindowVisible(WindowHandle) != (Borland.Delphi.LongBool)0))
                InvalidateFrame();
            NotifyControls(Borland.Vcl.Units.Messages.CM_PARENTCTL3DCHANGED);
        }

        /// <summary>
        /// Only a control that follows its parent reacts. A nonzero WParam means LParam carries the
        /// new value; otherwise the parent's current value is copied, so FParent must be set on
        /// that path. SetCtl3D clears FParentCtl3D, so the flag is restored afterwards.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_PARENTCTL3DCHANGED)]
        public virtual void CMParentCtl3DChanged(ref TMessage Message)
        {
            if ((FParentCtl3D))
            {
                if ((Message.WParam != 0))
                    SetCtl3D((Message.LParam != 0));
                else
                    SetCtl3D(FParent.FCtl3D);
                FParentCtl3D = true;
            }

        }

        /// <summary>
        /// The flag set is taken from ShowingFlags.ShowFlags: index 1 when showing, 0 when hiding.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_SHOWINGCHANGED)]
        public virtual void CMShowingChanged(ref TMessage Message)
        {
            Borland.Vcl.Units.Windows.SetWindowPos(this.WindowHandle, 0u, 0, 0, 0, 0, ShowingFlags.ShowFlags[FShowing ? 1 : 0]);
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_SHOWHINTCHANGED)]
        public virtual void CMShowHintChanged(ref TMessage Message)
        {
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TMessage;
            NotifyControls(Borland.Vcl.Units.Messages.CM_PARENTSHOWHINTCHANGED);
        }

        /// <summary>
        /// In Middle East locales, the keyboard layout is switched to match the control's reading
        /// direction before OnEnter runs. A layout is loaded only when the check on the configured
        /// layout name passes.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_ENTER)]
        public virtual void CMEnter(ref TWMNoParams Message)
        {
            if ((Borland.Vcl.Units.SysUtils.SysLocale.MiddleEast))
            {
                if (UseRightToLeftReading())
                {
                    if ((Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(Borland.Vcl.Units.Forms.Application.BiDiKeyboard, "") != 0))
                        Borland.Vcl.Units.Windows.LoadKeyboardLayout(Borland.Vcl.Units.Forms.Application.BiDiKeyboard, 1u);
                }
                else
                {
                    if ((Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(Borland.Vcl.Units.Forms.Application.NonBiDiKeyboard, "") != 0))
                        Borland.Vcl.Units.Windows.LoadKeyboardLayout(Borland.Vcl.Units.Forms.Application.NonBiDiKeyboard, 1u);
                }

            }

            DoEnter();
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_EXIT)]
        public virtual void CMExit(ref TWMNoParams Message)
        {
            DoExit();
        }

        /// <summary>
        /// At design time, a graphic child under the mouse handles the hit test through
        /// IsControlMouseMsg; the base handler runs only if there is none.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_DESIGNHITTEST)]
        public virtual void CMDesignHitTest(ref TWMMouse Message)
        {
            if ((!IsControlMouseMsg(ref Message)))
                base.CMDesignHitTest(ref Message);
        }

        /// <summary>
        /// The system color change reaches every child through Broadcast, and windowed children
        /// broadcast it further down through this same handler.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_SYSCOLORCHANGE)]
        public virtual void CMSysColorChange(ref TMessage Message)
        {
            object TempMessage;
            TempMessage = Message;
            Broadcast(ref TempMessage);
            Message = TempMessage as TMessage;
        }

        /// <summary>
        /// The base class reacts first, then the message is passed to the children.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_SYSFONTCHANGED)]
        public virtual void CMSysFontChanged(ref TMessage Message)
        {
            base.CMSysFontChanged(ref Message);
            object TempMessage = Message;
            Broadcast(ref TempMessage);
            Message = TempMessage as TMessage;
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_WININICHANGE)]
        public virtual void CMWinIniChange(ref TWMWinIniChange Message)
        {
            object TempMessage;
            TempMessage = Message;
            Broadcast(ref TempMessage);
            Message = TempMessage as TWMWinIniChange;
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_FONTCHANGE)]
        public virtual void CMFontChange(ref TMessage Message)
        {
            object TempMessage;
            TempMessage = Message;
            Broadcast(ref TempMessage);
            Message = TempMessage as TMessage;
        }

        [MessageMethod(Borland.Vcl.Units.Messages.CM_TIMECHANGE)]
        public virtual void CMTimeChange(ref TMessage Message)
        {
            object TempMessage;
            TempMessage = Message;
            Broadcast(ref TempMessage);
            Message = TempMessage as TMessage;
        }

        /// <summary>
        /// A find-target request chooses the graphic child under the drag point, or this control if
        /// there is none, and writes it back into the message. Enter, leave, move and drop requests
        /// are passed to the chosen target.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_DRAG)]
        public virtual void CMDrag(ref TCMDrag Message)
        {
            TDragRec DragRec;
            TControl Control;
            DragRec = Message.DragRec;
            switch (Message.DragMessage)
            {
                case TDragMessage.dmDragEnter:
                case TDragMessage.dmDragLeave:
                case TDragMessage.dmDragMove:
                case TDragMessage.dmDragDrop:
                    {
                        if ((DragRec.Target != null))
                            (DragRec.Target as TControl).DoDragMsg(ref Message);
                        break;
                    }
                // With AllowWinControls false, only plain children can become targets here;
                // windowed children receive their own drag messages.
                case TDragMessage.dmFindTarget:
                    {
                        Control = ControlAtPos(this.ScreenToClient(DragRec.Pos), false, false, false);
                        if ((Control == null))
                            Control = this;
                        DragRec.Target = Control;
                        Message.DragRec = DragRec;
                        break;
                    }
            }
        }

        /// <summary>
        /// Runs before the control itself sees a key-down. Result 1 means "handled, do not
        /// dispatch", and it is cleared only when every stage declines. The stages are UI-state
        /// update, menu shortcuts, CM_CHILDKEY sent up the parent chain, and finally the form's
        /// dialog-key handling for navigation keys.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CN_KEYDOWN)]
        public virtual void CNKeyDown(ref TWMKey Message)
        {
            int Code;
            // Handled is assumed up front so that every early return leaves the key consumed.
            Message.Result = 1;
            UpdateUIState(Message.CharCode);
            if ((!IsMenuKey(ref Message)))
            {
                if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
                {
                    // An ancestor that takes the key through CM_CHILDKEY ends processing with the
                    // key consumed.
                    if (Perform(Borland.Vcl.Units.Messages.CM_CHILDKEY, (int)(Message.CharCode), (int)Handle) != 0)
                        return;
                    // Code holds the mask tested against the WM_GETDLGCODE reply: one value for
                    // tab, one for the second group of keys, one for the third group. Any other
                    // key keeps 0 and skips dialog handling.
                    Code = 0;
                    switch (Message.CharCode)
                    {
                        case 9: // VK_TAB
                            {
                                Code = 2;
                                break;
                            }
                        case 3:
                        case 13:
                        case 27:
                        case 43:
                            {
                                Code = 4;
                                break;
                            }
                        case 37:
                        case 38:
                        case 39:
                        case 40:
                            {
                                Code = 1;
                                break;
                            }
                    }
                    // The form handles a navigation key only if the control neither asks for it
                    // through CM_WANTSPECIALKEY nor lists it in its WM_GETDLGCODE reply; if the
                    // form then takes it, the key stays consumed.
                    if ((Code != 0) && (Perform(Borland.Vcl.Units.Messages.CM_WANTSPECIALKEY, (int)(Message.CharCode), 0) == 0) && ((Perform(Borland.Vcl.Units.Messages.WM_GETDLGCODE, 0, 0) & Code) == 0) && (Borland.Vcl.Units.Forms.GetParentForm(this, true).Perform(Borland.Vcl.Units.Messages.CM_DIALOGKEY, (int)(Message.CharCode), Message.KeyData) != 0))
                        return;
                }

                // Reaching here means no stage took the key, so it is dispatched to the control
                // normally.
                Message.Result = 0;
            }

        }

        /// <summary>
        /// For the same special keys CNKeyDown knows, the result is the control's CM_WANTSPECIALKEY
        /// answer. All other keys keep the message's existing result.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CN_KEYUP)]
        public virtual void CNKeyUp(ref TWMKey Message)
        {
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
            {
                switch (Message.CharCode)
                {
                    case 3:
                    case 9:
                    case 13:
                    case 27:
                    case 37:
                    case 38:
                    case 39:
                    case 40:
                    case 43:
                        {
                            Message.Result = Perform(Borland.Vcl.Units.Messages.CM_WANTSPECIALKEY, (int)(Message.CharCode), 0);
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// A character is consumed unless the control's WM_GETDLGCODE reply has the tested bit, or
        /// the form's CM_DIALOGCHAR declines it. At design time the result is left untouched.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CN_CHAR)]
        public virtual void CNChar(ref TWMKey Message)
        {
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
            {
                Message.Result = 1;
                if (((Perform(Borland.Vcl.Units.Messages.WM_GETDLGCODE, 0, 0) & 128) != 0) || (Borland.Vcl.Units.Forms.GetParentForm(this, true).Perform(Borland.Vcl.Units.Messages.CM_DIALOGCHAR, (int)(Message.CharCode), Message.KeyData) == 0))
                    Message.Result = 0;
            }

        }

        /// <summary>
        /// System key-downs are consumed unless a menu shortcut does not match and either it is
        /// design time or both CM_CHILDKEY and the form's CM_DIALOGKEY decline.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CN_SYSKEYDOWN)]
        public virtual void CNSysKeyDown(ref TWMKey Message)
        {
            Message.Result = 1;
            if (!IsMenuKey(ref Message))
            {
                if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0)
                || ((Perform(Borland.Vcl.Units.Messages.CM_CHILDKEY, (int)(Message.CharCode), (int)Handle) == 0)
                && (Borland.Vcl.Units.Forms.GetParentForm(this, true).Perform(Borland.Vcl.Units.Messages.CM_DIALOGKEY, (int)(Message.CharCode), Message.KeyData) == 0)))
                    Message.Result = 0;
            }

        }

        /// <summary>
        /// Outside design time, every system character except code 32 goes to the form as
        /// CM_DIALOGCHAR, and the form's reply becomes the result.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CN_SYSCHAR)]
        public virtual void CNSysChar(ref TWMKey Message)
        {
            if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) && (Message.CharCode != 32))
                Message.Result = Borland.Vcl.Units.Forms.GetParentForm(this, true).Perform(Borland.Vcl.Units.Messages.CM_DIALOGCHAR, (int)(Message.CharCode), Message.KeyData);
        }

        /// <summary>
        /// Focus is remembered, the window is destroyed, and UpdateControlState creates it again if
        /// the control should be showing; focus then goes back to the new window.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_RECREATEWND)]
        public virtual void CMRecreateWnd(ref TMessage Message)
        {
            bool WasFocused;
            WasFocused = Focused();
            DestroyHandle();
            UpdateControlState();
            if ((WasFocused && (WindowHandle != 0)))
                Borland.Vcl.Units.Windows.SetFocus(WindowHandle);
        }

        /// <summary>
        /// A child's invalidation arrives with WParam 1 and is passed further up, while only WParam
        /// 0 repaints this window. Non-opaque controls erase their background when repainting, and
        /// with themes on, children that take their parent's background are invalidated too.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_INVALIDATE)]
        public virtual void CMInvalidate(ref TMessage Message)
        {
            int I;
            if ((this.HandleAllocated()))
            {
                // Each ancestor receives the message with WParam 1, so it passes it up without
                // repainting itself.
                if ((Parent != null))
                    Parent.Perform(Borland.Vcl.Units.Messages.CM_INVALIDATE, 1, 0);
                if ((Message.WParam == 0))
                {
                    // The erase argument is false only for csOpaque controls, which paint their
                    // whole area themselves.
                    Borland.Vcl.Units.Windows.InvalidateRect(WindowHandle, System.IntPtr.Zero, (Borland.Delphi.LongBool)(((ControlStyle & TControlStyle.csOpaque) == 0) ? -1 : 0));
                    // Themed children that take their parent's background show this control's
                    // content, so they must repaint as well.
                    if (Borland.Vcl.Units.Themes.ThemeServices().ThemesEnabled)
                    {
                        for (I = 0; I <= (ControlCount - 1); I++)
                        {
                            if ((get_Controls(I).ControlStyle & TControlStyle.csParentBackground) != 0)
                                get_Controls(I).Invalidate();
                        }

                    }

                }

            }

        }

        /// <summary>
        /// In Middle East locales, a change that is not marked in WParam recreates the window so
        /// that the new direction styles apply; children are always notified.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_BIDIMODECHANGED)]
        public virtual void CMBiDiModeChanged(ref TMessage Message)
        {
            base.CMBiDiModeChanged(ref Message);
            if ((Borland.Vcl.Units.SysUtils.SysLocale.MiddleEast) && (Message.WParam == 0))
                RecreateWnd();
            NotifyControls(Borland.Vcl.Units.Messages.CM_PARENTBIDIMODECHANGED);
        }

        /// <summary>
        /// After the text changes, the dock host is invalidated so that a docked caption shows the
        /// new text.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.CM_TEXTCHANGED)]
        public virtual void CMTextChanged(ref TMessage Message)
        {
            object TempMessage = Message;
            DefaultHandler(ref TempMessage);
            Message = TempMessage as TMessage;
            InvalidateDockHostSite(false);
        }

        /// <summary>
        /// When no handler has produced a result of 1 and the control is visible, or visibility is
        /// not checked, the client area is painted into the supplied DC through PaintHandler.
        /// SaveDC and RestoreDC keep the caller's DC state.
        /// </summary>
        [MessageMethod(Borland.Vcl.Units.Messages.WM_PRINTCLIENT)]
        public virtual void WMPrintClient(ref TWMPrint Message)
        {
            int SaveIndex;
            if ((Message.Result != 1))
            {
                if (((Message.Flags & Borland.Vcl.Units.Messages.PRF_CHECKVISIBLE) == 0) || Visible)
                {
                    SaveIndex = Borland.Vcl.Units.Windows.SaveDC(Message.DC);
                    try
                    {
                        TWMPaint PaintMessage = new TWMPaint(Message.OriginalMessage);
                        PaintHandler(ref PaintMessage);
                    }
                    finally
                    {
                        Borland.Vcl.Units.Windows.RestoreDC(Message.DC, SaveIndex);
                    }
                }
                else
                {
                    object TempMessage = Message;
                    DefaultHandler(ref TempMessage);
                    Message = TempMessage as TWMPrint;
                }

            }
            else
            {
                object TempMessage = Message;
                DefaultHandler(ref TempMessage);
                Message = TempMessage as TWMPrint;
            }

        }

        #endregion

        /// <summary>
        /// With a window, the text is read from the window into a buffer of Size + 1, leaving room
        /// for the terminator; without a window the stored FText is used through the base class.
        /// </summary>
        [return: TCaption]
        public override string GetTextPiece(int Size)
        {
            string result;
            if ((WindowHandle != 0))
            {
                string Buffer = null;
                // The buffer argument is passed by reference, so the text read from the window
                // comes back in Buffer.
                Perform(Borland.Vcl.Units.Messages.WM_GETTEXT, Size + 1, ref Buffer, (uint)(Size + 1), true);
                result = Buffer;
            }
            else
                result = base.GetTextPiece(Size);
            return result;
        }

        /// <summary>
        /// With a window, the window answers the length; otherwise the stored text length is used,
        /// and a null text counts as zero.
        /// </summary>
        public override int GetTextLen()
        {
            int result;
            if ((WindowHandle != 0))
                result = Perform(Borland.Vcl.Units.Messages.WM_GETTEXTLENGTH, 0, 0);
            else
            {
                string StoredText = FText;
                if ((StoredText == null))
                    result = 0;
                else
                    result = StoredText.Length;
            }
            return result;
        }

        /// <summary>
        /// Only a real change is applied. With a window, the text lives in the window; without one
        /// it is kept in FText until CreateParams uses it as the caption. CM_TEXTCHANGED follows
        /// either way.
        /// </summary>
        public override void SetText([In] [TCaption] string Value)
        {
            if ((Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(GetText(), Value) != 0))
            {
                if ((WindowHandle != 0))
                    Perform(Borland.Vcl.Units.Messages.WM_SETTEXT, 0, Value);
                else
                    FText = Value;
                Perform(Borland.Vcl.Units.Messages.CM_TEXTCHANGED, 0, 0);
            }

        }

        /// <summary>
        /// Passes the new focus control down to every windowed descendant; plain children are
        /// skipped.
        /// </summary>
        protected internal virtual void FocusChanged(TWinControl NewFocusControl)
        {
            for (int I = 0; I <= (ControlCount - 1); I++)
            {
                if ((get_Controls(I) is TWinControl))
                    (get_Controls(I) as TWinControl).FocusChanged(NewFocusControl);
            }

        }

        void IWinControl.FocusChanged(TWinControl NewFocusControl)
        {
            FocusChanged(NewFocusControl);
        }

        /// <summary>
        /// If this control's class is the floating dock site class, it floats by docking to no site
        /// at the dock rect and is brought back to the front if it was visible. Other classes use
        /// the base behaviour.
        /// </summary>
        protected internal override void FloatControl(TDragDockObject DockSource)
        {
            bool OldVisible;
            if ((object.Equals(FloatingDockSiteClass, ClassType())))
            {
                OldVisible = Visible;
                try
                {
                    Dock(null, DockSource.FDockRect);
                }
                finally
                {
                    if ((OldVisible))
                        BringToFront();
                }

            }
            else
                base.FloatControl(DockSource);
        }

        /// <summary>
        /// Docks a dragged control here. The drop rect is converted from screen to client
        /// coordinates, the control is docked with alignment held back so that only one realign
        /// runs, and the dock manager places it. The result is always 1, so DockDrop fires
        /// OnDockDrop afterwards.
        /// </summary>
        protected internal virtual int DockClient(TDragDockObject DockSource, TPoint MousePos)
        {
            int result;
            TCustomForm CustomForm;
            TRect DockRect;
            DockRect = DockSource.DockRect;
            // Mapping from window 0 treats the rect as screen coordinates and converts it into
            // this window's client coordinates.
            Borland.Vcl.Units.Windows.MapWindowPoints(0u, Handle, ref DockRect, 2u);
            DisableAlign();
            try
            {
                DockSource.Control.Dock(this, DockRect);
                if ((FUseDockManager && (FDockManager != null)))
                    FDockManager.InsertControl(DockSource.Control, DockSource.DropAlign, DockSource.DropOnControl);
            }
            finally
            {
                EnableAlign();
            }
            CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, true);
            if ((CustomForm != null))
                CustomForm.BringToFront();
            // The parent form is brought to the front before returning, so the newly docked
            // control is visible.
            result = 1;
            return result;
        }

        /// <summary>
        /// Removes the client from the dock manager when one is in use; the result is always true.
        /// </summary>
        protected internal virtual bool UndockClient(TControl NewTarget, TControl Client)
        {
            bool result = true;
            if ((FUseDockManager && (FDockManager != null)))
                FDockManager.RemoveControl(Client);
            return result;
        }

        protected internal virtual void ControlChange(bool Inserting, TControl Child)
        {
        }

        /// <summary>
        /// List changes travel up to the root, so every ancestor sees insertions and removals
        /// anywhere below it.
        /// </summary>
        protected internal virtual void ControlListChange(bool Inserting, TControl Child)
        {
            if ((FParent != null))
                FParent.ControlListChange(Inserting, Child);
        }

        /// <summary>
        /// HelpContext is taken from the action unless CheckDefaults is set and a nonzero context
        /// is already present.
        /// </summary>
        protected internal override void ActionChange(object Sender, bool CheckDefaults)
        {
            TCustomAction Action;
            base.ActionChange(Sender, CheckDefaults);
            if ((Sender is TCustomAction))
            {
                Action = Sender as TCustomAction;
                if ((!CheckDefaults || (HelpContext == (THelpContext)0)))
                    HelpContext = Action.HelpContext;
            }

        }

        /// <summary>
        /// Each right-to-left mode that applies adds its own extended-style bit. Under
        /// right-to-left alignment, a left-justified control adds one more bit, and a
        /// right-justified one adds nothing.
        /// </summary>
        protected internal void AddBiDiModeExStyle(ref uint ExStyle)
        {
            if ((UseRightToLeftReading()))
                ExStyle = ExStyle | 8192u;
            if ((UseRightToLeftScrollBar()))
                ExStyle = ExStyle | 16384u;
            if ((UseRightToLeftAlignment()))
            {
                switch (GetControlsAlignment())
                {
                    case TAlignment.taLeftJustify:
                        {
                            ExStyle = ExStyle | 4096u;
                            break;
                        }
                    case TAlignment.taRightJustify:
                        {
                            ExStyle = ExStyle | 0u;
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// Copies HelpContext into an action as well as the base properties.
        /// </summary>
        protected internal override void AssignTo(System.MarshalByRefObject Dest)
        {
            base.AssignTo(Dest);
            if ((Dest is TCustomAction))
                (Dest as TCustomAction).HelpContext = this.HelpContext;
        }

        protected internal virtual void AdjustClientRect(ref TRect Rect)
        {
        }

        /// <summary>
        /// Pushes the current Width and Height into the window and asks for realignment. It does
        /// nothing while loading or without a window.
        /// </summary>
        protected internal override void AdjustSize()
        {
            if (((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) && this.HandleAllocated())
            {
                Borland.Vcl.Units.Windows.SetWindowPos(Handle, 0u, 0, 0, Width, Height, 22u);
                RequestAlign();
            }
        }

        /// <summary>
        /// Lays children out within Rect, one alignment kind at a time: top, bottom, left, right,
        /// client, custom, none. Each pass shrinks Rect, so top and bottom controls take the full
        /// width, left and right controls take the remaining height, and client controls take what
        /// is left. Example: in (0,0,300,200), a 30-high top panel and a 50-wide left panel leave
        /// (50,30,300,200) for client controls.
        /// </summary>
        protected internal virtual void AlignControls(TControl AControl, ref TRect Rect)
        {
            AlignListState AlignInfo = default(AlignListState);
            AlignInfo.AControl = AControl;
            // The dock manager resets its bounds before any child is moved.
            if ((FDockSite && FUseDockManager && (FDockManager != null)))
                FDockManager.ResetBounds(false);
            // AlignWork skips the passes when every child is unaligned with default anchors.
            if ((AlignWork(this)))
            {
                AdjustClientRect(ref Rect);
                AlignInfo.AlignList = new TList();
                try
                {
                    // The passes share Rect and AlignInfo; the order of these calls sets which
                    // controls claim space first.
                    DoAlign(ref Rect, this, ref AlignInfo, TAlign.alTop);
                    DoAlign(ref Rect, this, ref AlignInfo, TAlign.alBottom);
                    DoAlign(ref Rect, this, ref AlignInfo, TAlign.alLeft);
                    DoAlign(ref Rect, this, ref AlignInfo, TAlign.alRight);
                    DoAlign(ref Rect, this, ref AlignInfo, TAlign.alClient);
                    DoAlign(ref Rect, this, ref AlignInfo, TAlign.alCustom);
                    DoAlign(ref Rect, this, ref AlignInfo, TAlign.alNone);
                    ControlsAligned();
                }
                finally
                {
                    AlignInfo.AlignList.Free();
                }
            }

            // Adjusting the size also happens when no pass ran, but only while the control is
            // showing.
            if (this.Showing)
                AdjustSize();
        }

        protected internal override bool CanResize(ref int NewWidth, ref int NewHeight)
        {
            return base.CanResize(ref NewWidth, ref NewHeight);
        }

        /// <summary>
        /// Children are scaled first, with alignment held back so that one realign happens at the
        /// end. Example: M 120 and D 96 scale a design width of 400 to MulDiv(400, 120, 96) = 500.
        /// </summary>
        protected internal override void ChangeScale(int M, int D)
        {
            DisableAlign();
            try
            {
                ScaleControls(M, D);
                // The stored design size is scaled only while reading and only when one was
                // stored, so later scaling during anchoring uses the same units as the scaled
                // children.
                if (M != D && ((TComponentHelper.get_ComponentState(this) & TComponentState.csReading) != 0) && ((FScalingFlags & TScalingFlags.sfDesignSize) != 0))
                {
                    FDesignSize.X = Borland.Vcl.Units.Windows.MulDiv(FDesignSize.X, M, D);
                    FDesignSize.Y = Borland.Vcl.Units.Windows.MulDiv(FDesignSize.Y, M, D);
                }

                base.ChangeScale(M, D);
            }
            finally
            {
                EnableAlign();
            }
        }

        /// <summary>
        /// Children's constraints are folded in first; then the base class applies this control's
        /// own constraints to the result.
        /// </summary>
        protected internal override void ConstrainedResize(ref int MinWidth, ref int MinHeight, ref int MaxWidth, ref int MaxHeight)
        {
            CalcConstraints(ref MinWidth, ref MinHeight, ref MaxWidth, ref MaxHeight);
            base.ConstrainedResize(ref MinWidth, ref MinHeight, ref MaxWidth, ref MaxHeight);
        }

        protected internal virtual void ControlsAligned()
        {
        }

        /// <summary>
        /// A default dock tree is created through DefaultDockTreeClass only when no manager exists
        /// and the control is a dock site using a manager; otherwise the existing manager, possibly
        /// null, is returned.
        /// </summary>
        protected internal virtual IDockManager CreateDockManager()
        {
            IDockManager result;
            if (FDockManager == null && this.DockSite && this.UseDockManager)
                result = Borland.Vcl.Units.Controls.DefaultDockTreeClass.__n44d8890f883820620ec58307(this) as TDockTree;
            else
                result = FDockManager;
            // As a side effect, DoubleBuffered becomes true when a manager is returned, and stays
            // true if it was already true.
            if ((!this.DoubleBuffered) && (result == null))
                DoubleBuffered = false;
            else
                DoubleBuffered = true;
            return result;
        }

        /// <summary>
        /// Creates the window if none exists, places it after the preceding sibling's window so
        /// that the native z order matches FWinControls, and refreshes each child's anchor rules
        /// now that the real client area exists.
        /// </summary>
        protected internal virtual void CreateHandle()
        {
            int I;
            if ((WindowHandle == 0))
            {
                this.CreateWnd();
                // SWP insert-after needs a window; when no later sibling has one, PrecedingWindow
                // returns zero.
                if ((Parent != null))
                    Borland.Vcl.Units.Windows.SetWindowPos(WindowHandle, Parent.PrecedingWindow(this), 0, 0, 0, 0, 19u);
                // Anchor rules are refreshed for every child, plain and windowed.
                for (I = 0; I <= (ControlCount - 1); I++)
                {
                    get_Controls(I).UpdateAnchorRules();
                }

            }

        }

        /// <summary>
        /// Fills the creation parameters from this control's fields: caption, base style,
        /// right-to-left extended styles, container bits, disabled and tab-stop bits, bounds,
        /// parent window, window class defaults and the shared window procedure. Subclasses call
        /// this and then adjust the result.
        /// </summary>
        protected internal virtual void CreateParams(ref TCreateParams Params)
        {
            Params.Caption = FText;
            Params.Style = 1140850688u;
            AddBiDiModeExStyle(ref Params.ExStyle);
            // Controls that accept children get the extra style and extended-style bits set here.
            if ((ControlStyle & TControlStyle.csAcceptsControls) != 0)
            {
                Params.Style = Params.Style | 33554432u;
                Params.ExStyle = Params.ExStyle | 65536u;
            }

            if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) && (!Enabled))
                Params.Style = Params.Style | 134217728u;
            if ((FTabStop))
                Params.Style = Params.Style | 65536u;
            Params.X = FLeft;
            Params.Y = FTop;
            Params.Width = FWidth;
            Params.Height = FHeight;
            // Asking for the parent's handle creates the parent's window first if needed; a
            // top-level control uses FParentWindow, which may be zero.
            if ((Parent != null))
                Params.WndParent = Parent.GetHandle();
            else
                Params.WndParent = FParentWindow;
            Params.WindowClass.style = 11u;
            Params.WindowClass.hCursor = Borland.Vcl.Units.Windows.LoadCursor(0, 32512);
            Params.WindowClass.hIcon = 0u;
            Params.WindowClass.hbrBackground = 0u;
            Params.WindowClass.hInstance = Borland.Vcl.Units.WinUtils.HInstance();
            // Every window class built here shares one window procedure, and the class name comes
            // from this control's class.
            Params.WndProc = Borland.Vcl.Units.Controls.WindowProcDelegate;
            Params.WinClassName = TControl.ClassName(Borland.Delphi.Units.System.__nef0726f7190bd53527b35cfc(this) as WinControlFactory);
        }

        void IWinControl.CreateParams(ref TCreateParams Params)
        {
            CreateParams(ref Params);
        }

        /// <summary>
        /// Takes over the window class of an existing class named ControlClassName: the application
        /// instance is tried first, then the system, then the hInstance left in the structure. The
        /// control's own hInstance is kept, WndProc is cleared so that CreateWnd uses the copied
        /// class procedure as the default, and the class style is masked and extended. An empty
        /// name changes nothing.
        /// </summary>
        protected internal void CreateSubClass(ref TCreateParams Params, string ControlClassName)
        {
            int BaseHInst;
            if ((Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(ControlClassName, "") != 0))
            {
                BaseHInst = Params.WindowClass.hInstance;
                // Each failed lookup passes the same structure as its output before the next one
                // runs.
                if (((Borland.Vcl.Units.Windows.GetClassInfo(Borland.Vcl.Units.WinUtils.HInstance(), ControlClassName, out Params.WindowClass) == (Borland.Delphi.LongBool)0) && (Borland.Vcl.Units.Windows.GetClassInfo(0, ControlClassName, out Params.WindowClass) == (Borland.Delphi.LongBool)0)))
                    Borland.Vcl.Units.Windows.GetClassInfo(Params.WindowClass.hInstance, ControlClassName, out Params.WindowClass);
                Params.WindowClass.hInstance = BaseHInst;
                // A null WndProc tells CreateWnd to take FDefWndProc from the copied class's
                // lpfnWndProc.
                Params.WndProc = null;
                Params.WindowClass.style = (Params.WindowClass.style & 4294950687u) | 3u;
            }

        }

        protected internal virtual void CreateWindowHandle([In] TCreateParams Params)
        {
            WindowHandle = Borland.Vcl.Units.Windows.CreateWindowEx(Params.ExStyle, Params.WinClassName, Params.Caption, Params.Style, Params.X, Params.Y, Params.Width, Params.Height, Params.WndParent, 0u, Params.WindowClass.hInstance, Params.Param);
        }

        /// <summary>
        /// Builds the window: it gathers CreateParams, makes the class name specific to the current
        /// AppDomain, resolves a missing parent, records the default window procedure, registers
        /// the class if needed, creates the window, and then syncs id, text, bounds, font and size.
        /// </summary>
        protected internal virtual void CreateWnd()
        {
            TWndClassInfo Info;
            bool ClassRegistered;
            TCreateParams Params = default(TCreateParams);
            tagWNDCLASS ClsStruct;
            CreateParams(ref Params);
            // The AppDomain hash is added to the class name, so the same control class registers
            // one name per AppDomain.
            Params.WinClassName = Borland.Vcl.Units.SysUtils.Format("%s.%d", new object[] { Params.WinClassName, AppDomain.CurrentDomain.GetHashCode() });
            // A window whose style has the tested bit but no parent can only use an owner that is
            // being read and is windowed; anything else raises EInvalidOperation with the
            // parent-required message naming this control.
            if ((Params.WndParent == 0) && ((Params.Style & 1073741824u) != 0))
            {
                System.ComponentModel.Component AOwner = TComponentHelper.get_Owner(this);
                if ((AOwner != null) && ((TComponentHelper.get_ComponentState(AOwner) & TComponentState.csReading) != 0) && (AOwner is TWinControl))
                    Params.WndParent = (AOwner as TWinControl).Handle;
                else
                    throw EInvalidOperation.CreateFmt(EInvalidOperation.DefaultExceptionKind.__nb235c1e93c71e7796b98d39c, Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SParentRequired"), new object[] { this.Name });
            }

            // FDefWndProc is what DefaultHandler calls for unhandled messages: either the
            // procedure CreateParams supplied, or the class procedure copied by CreateSubClass.
            if (Params.WndProc != null)
                FDefWndProc = Params.WndProc;
            else
                FDefWndProc = Borland.Vcl.Units.Controls.IntPtrToWndProc(Params.WindowClass.lpfnWndProc);
            ClassRegistered = Borland.Vcl.Units.Windows.GetClassInfo(Params.WindowClass.hInstance, Params.WinClassName, out Info) != (Borland.Delphi.LongBool)0;
            // A new class is registered with InitProcDelegate as its procedure; a registration
            // failure raises the last Win32 error.
            if (!ClassRegistered)
            {
                ClsStruct = Borland.Vcl.Units.Controls.WndClassFromWndClassInfo(Params.WindowClass);
                ClsStruct.lpfnWndProc = Borland.Vcl.Units.Controls.InitProcDelegate;
                ClsStruct.lpszClassName = Params.WinClassName;
                if (Borland.Vcl.Units.Windows.RegisterClass(ref ClsStruct) == 0)
                    Borland.Vcl.Units.SysUtils.RaiseLastWin32Error();
            }

            // CreationControl is set to this control just before the window is created.
            Borland.Vcl.Units.Controls.CreationControl = this;
            this.CreateWindowHandle(Params);
            if ((WindowHandle == 0))
                Borland.Vcl.Units.SysUtils.RaiseLastWin32Error();
            // For windows with the tested style bit whose window long at -12 is zero, the window
            // handle itself is stored there.
            if (((Borland.Vcl.Units.Windows.GetWindowLong(WindowHandle, -16) & 1073741824) != 0) && (Borland.Vcl.Units.Windows.GetWindowLong(WindowHandle, -12) == 0))
                Borland.Vcl.Units.Windows.SetWindowLong(WindowHandle, -12, (int)(WindowHandle));
            // The window now holds the caption, so FText is cleared; WMDestroy and DestroyWnd
            // store it again before the window goes away.
            FText = null;
            // Cached bounds are re-read from the real window, then the font is sent, and AutoSize
            // controls adjust their size.
            UpdateBounds();
            Perform(Borland.Vcl.Units.Messages.WM_SETFONT, (int)(FFont.Handle), 1);
            if (AutoSize)
                AdjustSize();
        }

        /// <summary>
        /// The OnAlignInsertBefore handler orders custom-aligned controls; without a handler, no
        /// control goes before another, so insertion order stays.
        /// </summary>
        protected internal virtual bool CustomAlignInsertBefore(TControl C1, TControl C2)
        {
            bool result;
            if (FOnAlignInsertBefore != null)
                result = FOnAlignInsertBefore.Invoke(this, C1, C2);
            else
                result = false;
            return result;
        }

        /// <summary>
        /// Without an OnAlignPosition handler, custom-aligned controls keep the position and size
        /// DoPosition passed in.
        /// </summary>
        protected internal virtual void CustomAlignPosition(TControl Control, ref int NewLeft, ref int NewTop,
        ref int NewWidth, ref int NewHeight, ref TRect AlignRect, TAlignInfo AlignInfo)
        {
            if (FOnAlignPosition != null)
                FOnAlignPosition.Invoke(this, Control, ref NewLeft, ref NewTop, ref NewWidth, ref NewHeight, ref AlignRect, AlignInfo);
        }

        /// <summary>
        /// DesignSize is streamed through ReadDesignSize and WriteDesignSize only when
        /// NeedsDesignSize finds an anchored, unaligned child and the size differs from the
        /// ancestor's.
        /// </summary>
        protected internal override void DefineProperties(TFiler Filer)
        {
            FilerRecord LocalFiler = default(FilerRecord);
            LocalFiler.Filer = Filer;
            base.DefineProperties(LocalFiler.Filer);
            LocalFiler.Filer.DefineProperty("DesignSize", new TReaderProc(ReadDesignSize), new TWriterProc(WriteDesignSize), NeedsDesignSize(this, ref LocalFiler));
        }

        /// <summary>
        /// Destroys windows from the bottom up: windowed children first, then any remaining native
        /// child windows found by enumeration, then this control's own window. Without a window
        /// nothing happens.
        /// </summary>
        protected internal virtual void DestroyHandle()
        {
            int I;
            if ((WindowHandle != 0))
            {
                // Children release their windows through their own DestroyHandle, so their text
                // and state are saved first.
                if ((FWinControls != null))
                {
                    for (I = 0; I <= (FWinControls.Count - 1); I++)
                        (FWinControls[I] as TWinControl).DestroyHandle();
                }

                // Native child windows that no windowed child owns are destroyed through
                // ChildWindowDestroyer, with this window as the parent.
                ChildWindowDestroyer ChildDestroyer = new ChildWindowDestroyer();
                ChildDestroyer.FParent = WindowHandle;
                Borland.Vcl.Units.Windows.EnumChildWindows(WindowHandle, new TFNWndEnumProc(ChildDestroyer.DestroyChildWindow), 0);
                this.DestroyWnd();
            }

        }

        /// <summary>
        /// Text is saved into FText under the check before destruction, cached device contexts are
        /// freed, and the window is destroyed.
        /// </summary>
        protected internal virtual void DestroyWnd()
        {
            if ((Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(FText, null) == 0))
                FText = GetText();
            Borland.Vcl.Units.Controls.FreeDeviceContexts();
            DestroyWindowHandle();
        }

        /// <summary>
        /// Setting Parent places the client in this control's child lists.
        /// </summary>
        protected internal virtual void DoAddDockClient(TControl Client, [In] TRect ARect)
        {
            Client.Parent = this;
        }

        /// <summary>
        /// The dock preview rect is positioned before the OnDockOver handler runs, so the handler
        /// sees its current placement.
        /// </summary>
        protected internal virtual void DockOver(TDragDockObject Source, int X, int Y, TDragState State, ref bool Accept)
        {
            PositionDockRect(Source);
            DoDockOver(Source, X, Y, State, ref Accept);
        }

        protected internal virtual bool DockReplaceDockClient(TControl Client, TWinControl NewDockSite, TControl DropControl, TAlign ControlSide, TControl ReplacementClient)
        {
            return false;
        }

        /// <summary>
        /// Without an OnDockOver handler, Accept keeps the value the caller passed in.
        /// </summary>
        protected internal virtual void DoDockOver(TDragDockObject Source, int X, int Y, TDragState State, ref bool Accept)
        {
            if ((FOnDockOver != null))
                FOnDockOver.Invoke(this, Source, X, Y, State, ref Accept);
        }

        protected internal virtual void DoEnter()
        {
            if ((FOnEnter != null))
                FOnEnter.Invoke(this);
        }

        protected internal virtual void DoExit()
        {
            if ((FOnExit != null))
                FOnExit.Invoke(this);
        }

        /// <summary>
        /// Mirrors the horizontal position of every child owned by this control's owner: new Left =
        /// client width - Width - Left. Example: client width 300 with a child at Left 20 and Width
        /// 50 gives 230. Once all are moved, each moved child gets CM_ALLCHILDRENFLIPPED.
        /// </summary>
        protected internal virtual void DoFlipChildren()
        {
            int I;
            TControl C;
            int ClientW;
            TList List;
            List = new TList();
            try
            {
                ClientW = ClientWidth;
                for (I = 0; I <= ControlCount - 1; I++)
                {
                    C = get_Controls(I);
                    // Children owned by another owner keep their position.
                    if (object.Equals(TComponentHelper.get_Owner(C), TComponentHelper.get_Owner(this)))
                    {
                        List.Add(get_Controls(I));
                        // Left is mirrored around the client width, so the gap to the left edge
                        // becomes the gap to the right edge.
                        C.Left = ClientW - C.Width - C.Left;
                    }

                }

                // The notification is sent only after every child has moved, so the receivers see
                // the final layout.
                for (I = 0; I <= (List.Count - 1); I++)
                    (List[I] as TControl).Perform(Borland.Vcl.Units.Messages.CM_ALLCHILDRENFLIPPED, 0, 0);
            }
            finally
            {
                List.Free();
            }
        }

        /// <summary>
        /// Key preview comes first: the form from GetParentForm with false gets the key, and then,
        /// if that form sits inside another control, the form above it. Then OnKeyDown may change
        /// the key; a key set to 0 means consumed, and the changed key is written back into the
        /// message.
        /// </summary>
        protected internal bool DoKeyDown(ref TWMKey Message)
        {
            TCustomForm CustomForm;
            TCustomForm OuterForm;
            TShiftState Shift;
            CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, false);
            // A form does not preview its own keys, so preview is skipped when the form is this
            // control.
            if ((CustomForm != null) && !object.Equals(CustomForm, this))
            {
                if ((CustomForm.KeyPreview) && CustomForm.DoKeyDown(ref Message))
                    return true;
                // An embedded form's outer form gets a second preview, unless it is the same form.
                if ((CustomForm.Parent != null))
                {
                    OuterForm = Borland.Vcl.Units.Forms.GetParentForm(CustomForm, true);
                    if ((OuterForm != null) && !object.Equals(OuterForm, CustomForm) && OuterForm.KeyPreview && OuterForm.DoKeyDown(ref Message))
                        return true;
                }

            }

            // The shift state is decoded from the key data before KeyDown, which takes it as an
            // argument.
            Shift = Borland.Vcl.Units.Forms.KeyDataToShiftState(Message.KeyData);
            if ((ControlStyle & TControlStyle.csNoStdEvents) == 0)
            {
                ushort Key = Message.CharCode;
                KeyDown(ref Key, Shift);
                Message.CharCode = Key;
                // Zero is the consumed marker; WMKeyDown then skips default processing.
                if ((Key == 0))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when form preview consumed the character or OnKeyPress set it to zero; a
        /// changed character is written back into the message.
        /// </summary>
        protected internal bool DoKeyPress(ref TWMKey Message)
        {
            TCustomForm CustomForm;
            CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, true);
            if ((CustomForm == null) || object.Equals(CustomForm, this) || !CustomForm.KeyPreview || !CustomForm.DoKeyPress(ref Message))
            {
                if ((ControlStyle & TControlStyle.csNoStdEvents) == 0)
                {
                    char Key = (char)(Message.CharCode);
                    KeyPress(ref Key);
                    Message.CharCode = (ushort)(Key);
                    if ((Message.CharCode == 0))
                        return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Same preview-then-event flow as DoKeyPress, with the shift state passed to KeyUp.
        /// </summary>
        protected internal bool DoKeyUp(ref TWMKey Message)
        {
            TCustomForm CustomForm;
            TShiftState Shift;
            CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, true);
            if ((CustomForm == null) || object.Equals(CustomForm, this) || !CustomForm.KeyPreview || !CustomForm.DoKeyUp(ref Message))
            {
                Shift = Borland.Vcl.Units.Forms.KeyDataToShiftState(Message.KeyData);
                if ((ControlStyle & TControlStyle.csNoStdEvents) == 0)
                {
                    ushort Key = Message.CharCode;
                    KeyUp(ref Key, Shift);
                    Message.CharCode = Key;
                    if ((Key == 0))
                        return true;
                }

                return false;
            }

            return true;
        }

        protected internal virtual void DoRemoveDockClient(TControl Client)
        {
        }

        /// <summary>
        /// The OnUnDock handler can veto undocking by clearing the result; UndockClient runs only
        /// when undocking goes ahead.
        /// </summary>
        protected internal virtual bool DoUnDock(TWinControl NewTarget, TControl Client)
        {
            bool result = true;
            if ((FOnUnDock != null))
                FOnUnDock.Invoke(this, Client, NewTarget, ref result);
            if ((result))
                result = UndockClient(NewTarget, Client);
            return result;
        }

        /// <summary>
        /// Returns the next control in tab order from CurControl, searching the list in a circle. A
        /// candidate must be focusable, must be a tab stop if CheckTabStop is set, and must be a
        /// direct child if CheckParent is set. The search ends when a candidate is found or the
        /// start index comes around again, so the starting control itself is checked last. Returns
        /// null if none qualifies.
        /// </summary>
        protected internal TWinControl FindNextControl(TWinControl CurControl, bool GoForward, bool CheckTabStop, bool CheckParent)
        {
            int I;
            TList TabOrderList;
            TWinControl Result = null;
            TabOrderList = new TList();
            try
            {
                // The list is flattened depth first: each control is followed by its own
                // descendants.
                GetTabOrderList(TabOrderList);
                if ((TabOrderList.Count > 0))
                {
                    int StartIndex = TabOrderList.IndexOf(CurControl);
                    // An unknown or null CurControl starts at the end when going forward, so the
                    // first step wraps to index 0; going backward it starts at 0, so the first
                    // step wraps to the last index.
                    if ((StartIndex == -1))
                    {
                        if ((GoForward))
                            StartIndex = TabOrderList.Count - 1;
                        else
                            StartIndex = 0;
                    }

                    I = StartIndex;
                    do
                    {
                        if ((GoForward))
                        {
                            I++;
                            if ((I == TabOrderList.Count))
                                I = 0;
                        }
                        else
                        {
                            if ((I == 0))
                                I = TabOrderList.Count;
                            I--;
                        }

                        // Example: 4 entries, forward from index 3: the indices checked are 0, 1,
                        // 2, then 3.
                        CurControl = TabOrderList[I] as TWinControl;
                        // CanFocus checks that the candidate and all its ancestors up to the form
                        // are visible and enabled.
                        if ((CurControl.CanFocus()
                        && (!CheckTabStop || CurControl.TabStop)
                        && (!CheckParent || object.Equals(CurControl.Parent, this))))
                            Result = CurControl;
                    }
                    while (!((Result != null) || (I == StartIndex)));
                }

            }
            finally
            {
                TabOrderList.Free();
            }
            return Result;
        }

        /// <summary>
        /// Applies the tab orders stored during loading. Each windowed child is placed into a slot
        /// list by its FTabOrder, and the slots are then applied in ascending order with
        /// UpdateTabOrder, so earlier slots settle first.
        /// </summary>
        protected internal void FixupTabList()
        {
            int I;
            if ((FWinControls != null))
            {
                TWinControl W;
                int MaxIndex;
                int Index;
                TList OrderList;
                OrderList = new TList();
                try
                {
                    MaxIndex = FWinControls.Count;
                    // Setting Count makes room for one slot per windowed child, all starting
                    // empty.
                    OrderList.Count = MaxIndex;
                    for (I = 0; I <= (FWinControls.Count - 1); I++)
                    {
                        W = FWinControls[I] as TWinControl;
                        Index = W.FTabOrder;
                        // Out-of-range orders, including the constructor's -1, are skipped. When
                        // two controls share an order, the later one takes the slot.
                        if ((Index >= 0) && (Index < MaxIndex))
                            OrderList[Index] = W;
                    }

                    // Empty slots are skipped, and controls that got no slot keep their current
                    // position.
                    for (I = 0; I <= (MaxIndex - 1); I++)
                    {
                        W = OrderList[I] as TWinControl;
                        if ((W != null))
                            W.UpdateTabOrder((TTabOrder)((short)I));
                    }

                }
                finally
                {
                    OrderList.Free();
                }
            }

        }

        protected internal override TControlActionLink.ControlActionLinkFactory GetActionLinkClass()
        {
            return TWinControlActionLink.WinControlActionLinkFactory.qr;
        }

        /// <summary>
        /// Converts the client origin to screen coordinates; reading Handle creates the window if
        /// needed.
        /// </summary>
        protected internal override TPoint GetClientOrigin()
        {
            TPoint result = default(TPoint);
            result.X = 0;
            result.Y = 0;
            Borland.Vcl.Units.Windows.ClientToScreen(Handle, ref result);
            return result;
        }

        /// <summary>
        /// The client rect is read from the live window, so reading it creates the window through
        /// Handle if none exists yet.
        /// </summary>
        protected internal override TRect GetClientRect()
        {
            TRect result;
            Borland.Vcl.Units.Windows.GetClientRect(Handle, out result);
            return result;
        }

        /// <summary>
        /// Returns the bounding box of the children counted as visible, using the same visibility
        /// rule as CalcConstraints.
        /// </summary>
        protected internal virtual TRect GetControlExtents()
        {
            int I;
            TControl C;
            // The box starts with Left and Top at int.MaxValue and Right and Bottom at 0, so each
            // visible child can only widen it; with no visible child this starting rect is
            // returned.
            TRect result = Borland.Vcl.Units.Types.Rect(int.MaxValue, int.MaxValue, 0, 0);
            for (I = 0; I <= (ControlCount - 1); I++)
            {
                C = get_Controls(I);
                if (C.Visible || ((TComponentHelper.get_ComponentState(C) & TComponentState.csDesigning) != 0 && ((C.ControlStyle & TControlStyle.csNoDesignVisible) == 0)))
                {
                    if ((C.Left < result.Left))
                        result.Left = C.Left;
                    if ((C.Top < result.Top))
                        result.Top = C.Top;
                    if ((C.Left + C.Width > result.Right))
                        result.Right = C.Left + C.Width;
                    if ((C.Top + C.Height > result.Bottom))
                        result.Bottom = C.Top + C.Height;
                }

            }

            return result;
        }

        /// <summary>
        /// Delegates to the wrapper overload and returns the raw handle from the wrapper it fills
        /// in.
        /// </summary>
        [return: HDC]
        protected internal override uint GetDeviceContext([HWND] ref uint WindowHandle)
        {
            uint result;
            THwndWrapper LocalWindowHandle = null;
            result = this.GetDeviceContext(ref LocalWindowHandle);
            WindowHandle = LocalWindowHandle.Handle;
            return result;
        }

        /// <summary>
        /// At design time the DC comes from GetDCEx with the flags given; otherwise from GetDC.
        /// Both ask for Handle, which creates the window if needed.
        /// </summary>
        [return: HDC]
        protected internal override uint GetDeviceContext(ref THwndWrapper WindowHandle)
        {
            uint result;
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0)
                result = Borland.Vcl.Units.Windows.GetDCEx(Handle, 0u, 18u);
            else
                result = Borland.Vcl.Units.Windows.GetDC(Handle);
            // A zero DC raises EOutOfResources, so callers never receive an unusable context.
            if ((result == 0))
                throw new EOutOfResources(Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SWindowDCError"));
            WindowHandle = FHandle;
            return result;
        }

        /// <summary>
        /// A top-level control reports its ParentWindow, which may be zero.
        /// </summary>
        [return: HWND]
        protected internal uint GetParentHandle()
        {
            uint result;
            if ((Parent != null))
                result = Parent.Handle;
            else
                result = ParentWindow;
            return result;
        }

        /// <summary>
        /// The docking influence area is the window rect grown by 10 pixels on each side. Example:
        /// (100,100,300,200) becomes (90,90,310,210). The OnGetSiteInfo handler may then change the
        /// rect or CanDock.
        /// </summary>
        protected internal virtual void GetSiteInfo(TControl Client, ref TRect InfluenceRect, TPoint MousePos, ref bool CanDock)
        {
            Borland.Vcl.Units.Windows.GetWindowRect(Handle, out InfluenceRect);
            Borland.Vcl.Units.Windows.InflateRect(ref InfluenceRect, 10, 10);
            if (FOnGetSiteInfo != null)
                FOnGetSiteInfo.Invoke(this, Client, ref InfluenceRect, MousePos, ref CanDock);
        }

        /// <summary>
        /// Climbs to the topmost parent; its ParentWindow is used if set, otherwise its own Handle,
        /// which creates that window if needed.
        /// </summary>
        [return: HWND]
        protected internal uint GetTopParentHandle()
        {
            uint result;
            TWinControl Form;
            Form = this;
            while ((Form.Parent != null))
                Form = Form.Parent;
            result = Form.ParentWindow;
            if ((result == 0))
                result = Form.Handle;
            return result;
        }

        /// <summary>
        /// Finds the nearest control, starting with this one, that has a HostDockSite, and sends it
        /// CM_INVALIDATEDOCKHOST with a reference to this control. If none has one, the topmost
        /// ancestor is notified instead.
        /// </summary>
        protected internal void InvalidateDockHostSite(bool FocusLost)
        {
            TWinControl ParentControl;
            TControl Control;
            Control = this;
            ParentControl = Parent;
            // The loop also stops at the topmost ancestor, so Control is never null afterwards.
            while ((Control.HostDockSite == null) && !((ParentControl == null)))
            {
                Control = ParentControl;
                ParentControl = ParentControl.Parent;
            }

            if ((Control != null))
            {
                // A GCHandle turns this object into an integer message parameter; it is freed as
                // soon as the notification call returns.
                System.Runtime.InteropServices.GCHandle SelfHandle = System.Runtime.InteropServices.GCHandle.Alloc(this);
                try
                {
                    Control.SendDockNotification(Borland.Vcl.Units.Messages.CM_INVALIDATEDOCKHOST, (int)((System.IntPtr)(SelfHandle)), FocusLost ? 1 : 0);
                }
                finally
                {
                    SelfHandle.Free();
                }
            }

        }

        /// <summary>
        /// Forwards a mouse message to a graphic child, rebased to its coordinates, and returns
        /// true if it did. While this window holds capture, only a captured direct child qualifies;
        /// otherwise it is the child under the point.
        /// </summary>
        protected internal bool IsControlMouseMsg(ref TWMMouse Message)
        {
            TControl C;
            bool result;
            TPoint P;
            // Under capture the position may be outside every child, so the capture control is
            // used instead of a hit test.
            if ((Borland.Vcl.Units.Windows.GetCapture() == Handle))
            {
                if (((Borland.Vcl.Units.Controls.CaptureControl != null) && object.Equals(Borland.Vcl.Units.Controls.CaptureControl.Parent, this)))
                    C = Borland.Vcl.Units.Controls.CaptureControl;
                else
                    C = null;
            }
            else
            {
                TSmallPoint Pos = Message.Pos;
                C = ControlAtPos(Borland.Vcl.Units.Types.Point(Pos.X, Pos.Y), false, false, false);
            }

            result = false;
            if ((C != null))
            {
                // Example: a mouse point of (50,40) on a child at (30,30) is forwarded as (20,10).
                P = Borland.Vcl.Units.Types.Point(Message.XPos - C.Left, Message.YPos - C.Top);
                Message.Result = C.Perform(Message.Msg, Message.Keys, Borland.Vcl.Units.WinUtils.PointToLParam(P));
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Builds a CM_MOUSEACTIVATE for the control under the cursor, or for the given Control,
        /// and returns its reply in Message.Result. The cursor position comes from the current
        /// message position, not from the message. Returns false when no control is found.
        /// </summary>
        protected internal bool IsControlActivateMsg(ref TWMMouseActivate Message, [DefaultParameterValue(null)] TControl Control)
        {
            TSmallPoint Pos;
            TMouseActivateRec MA = default(TMouseActivateRec);
            TCMMouseActivate CM;
            bool result;
            TPoint P;
            byte[] KeyData;
            KeyData = new byte[256];
            // GetMessagePos gives screen coordinates, which are converted to client coordinates
            // below.
            Pos = TSmallPoint.Create(Borland.Vcl.Units.Windows.GetMessagePos());
            P = this.ScreenToClient(Borland.Vcl.Units.Types.Point(Pos.X, Pos.Y));
            if ((Control == null))
                Control = ControlAtPos(P, false, false, false);
            if ((Control != null))
            {
                if ((!object.Equals(Control, this)))
                    MA.MousePos = Borland.Vcl.Units.Types.Point(P.X - Control.Left, P.Y - Control.Top);
                else
                    MA.MousePos = P;
                MA.HitTest = Message.HitTestCode;
                MA.TopLevel = Message.TopLevel;
                // Right and middle button messages, client or non-client, map to their buttons;
                // everything else counts as the left button.
                switch (Message.MouseMsg)
                {
                    case Borland.Vcl.Units.Messages.WM_NCRBUTTONDOWN:
                    case Borland.Vcl.Units.Messages.WM_NCRBUTTONUP:
                    case Borland.Vcl.Units.Messages.WM_RBUTTONDOWN:
                    case Borland.Vcl.Units.Messages.WM_RBUTTONUP:
                        {
                            MA.Button = TMouseButton.mbRight;
                            break;
                        }
                    case Borland.Vcl.Units.Messages.WM_NCMBUTTONDOWN:
                    case Borland.Vcl.Units.Messages.WM_NCMBUTTONUP:
                    case Borland.Vcl.Units.Messages.WM_MBUTTONDOWN:
                    case Borland.Vcl.Units.Messages.WM_MBUTTONUP:
                        {
                            MA.Button = TMouseButton.mbMiddle;
                            break;
                        }
                    default:
                        {
                            MA.Button = TMouseButton.mbLeft;
                            break;
                        }
                }
                // Shift state comes from a full snapshot of the keyboard state taken at this
                // moment.
                Borland.Vcl.Units.Windows.GetKeyboardState(KeyData);
                MA.ShiftState = Borland.Vcl.Units.Forms.KeyboardStateToShiftState(KeyData);
                CM = new TCMMouseActivate();
                CM.Msg = Borland.Vcl.Units.Messages.CM_MOUSEACTIVATE;
                CM.MouseActivateRec = MA;
                Message.Result = Control.Perform(Borland.Vcl.Units.Messages.CM_MOUSEACTIVATE, (TCMObjectMsg)CM);
                result = true;
            }
            else
                result = false;
            return result;
        }

        protected internal virtual void KeyDown(ref ushort Key, TShiftState Shift)
        {
            if ((FOnKeyDown != null))
                FOnKeyDown.Invoke(this, ref Key, Shift);
        }

        protected internal virtual void KeyUp(ref ushort Key, TShiftState Shift)
        {
            if ((FOnKeyUp != null))
                FOnKeyUp.Invoke(this, ref Key, Shift);
        }

        protected internal virtual void KeyPress(ref char Key)
        {
            if ((FOnKeyPress != null))
                FOnKeyPress.Invoke(this, ref Key);
        }

        /// <summary>
        /// Entry point for every window message. It runs the WindowProc chain, always frees cached
        /// device and memory contexts afterwards, and passes any exception to the application's
        /// HandleException instead of letting it escape the message dispatch.
        /// </summary>
        protected internal void MainWndProc(ref TMessage Message)
        {
            try
            {
                try
                {
                    get_WindowProc().Invoke(ref Message);
                }
                finally
                {
                    // The contexts are freed after every message, even when the handler throws.
                    Borland.Vcl.Units.Controls.FreeDeviceContexts();
                    Borland.Vcl.Units.Graphics.FreeMemoryContexts();
                }
            }
            catch (Exception Ex)
            {
                // The unwrapped exception is stored in the shared field for the duration of
                // HandleException and cleared afterwards.
                object E = Ex is RuntimeWrappedException ? ((RuntimeWrappedException)Ex).WrappedException : Ex;
                Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = E;
                Borland.Vcl.Units.Forms.Application.HandleException(this);
                Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = null;
            }
        }

        /// <summary>
        /// Sends a parameterless message with a zero result to each child; Broadcast stops at the
        /// first child that returns nonzero.
        /// </summary>
        protected internal void NotifyControls(ushort Msg)
        {
            TMessage LocalMessage;
            object TempMessage;
            LocalMessage = new TMessage((uint)Msg, 0, 0);
            LocalMessage.Result = 0;
            TempMessage = LocalMessage;
            Broadcast(ref TempMessage);
            LocalMessage = TempMessage as TMessage;
        }

        /// <summary>
        /// Paints into the message DC if one is given, as for WM_PRINTCLIENT, or else between
        /// BeginPaint and EndPaint. Opaque visible graphic children are cut out of the clip before
        /// the window paints itself, and PaintControls then draws the graphic children on top.
        /// </summary>
        protected internal void PaintHandler(ref TWMPaint Message)
        {
            uint DC;
            int SaveIndex;
            TControl C;
            int I;
            tagPAINTSTRUCT PS = default(tagPAINTSTRUCT);
            PS.__Initialize__();
            int LocalClipState;
            DC = Message.DC;
            // A zero DC means a real paint cycle, so BeginPaint supplies the DC, and only then is
            // EndPaint called in the finally block.
            if ((DC == 0))
                DC = Borland.Vcl.Units.Windows.BeginPaint(Handle, out PS);
            try
            {
                // Without graphic children there is nothing to cut out, so the window paints
                // directly.
                if ((FControls == null))
                    PaintWindow(DC);
                else
                {
                    SaveIndex = Borland.Vcl.Units.Windows.SaveDC(DC);
                    try
                    {
                        // The state starts at 2, so PaintWindow runs when no opaque child is
                        // present.
                        LocalClipState = 2;
                        for (I = 0; I <= (FControls.Count - 1); I++)
                        {
                            C = FControls[I] as TControl;
                            if (C.Visible || ((TComponentHelper.get_ComponentState(C) & TComponentState.csDesigning) != 0 && ((C.ControlStyle & TControlStyle.csNoDesignVisible) == 0)))
                            {
                                if ((C.ControlStyle & TControlStyle.csOpaque) != 0)
                                {
                                    // When ExcludeClipRect returns 1, the loop stops and the
                                    // window does not paint its own background.
                                    LocalClipState = Borland.Vcl.Units.Windows.ExcludeClipRect(DC, C.Left, C.Top, C.Left + C.Width, C.Top + C.Height);
                                    if ((LocalClipState == 1))
                                        break;
                                }

                            }

                        }

                        if ((LocalClipState != 1))
                            PaintWindow(DC);
                    }
                    finally
                    {
                        Borland.Vcl.Units.Windows.RestoreDC(DC, SaveIndex);
                    }
                }

                // Graphic children are drawn after the window, so they appear on top.
                PaintControls(DC, null);
            }
            finally
            {
                // EndPaint is paired only with a BeginPaint made in this call.
                if ((Message.DC == 0))
                    Borland.Vcl.Units.Windows.EndPaint(Handle, ref PS);
            }
        }

        /// <summary>
        /// Sends WM_PAINT to the default window procedure with the DC in WParam.
        /// </summary>
        protected internal virtual void PaintWindow([HDC] uint DC)
        {
            TMessage LocalMessage;
            object TempMessage;
            LocalMessage = new TMessage(Borland.Vcl.Units.Messages.WM_PAINT, (int)DC, 0);
            TempMessage = LocalMessage;
            DefaultHandler(ref TempMessage);
            LocalMessage = TempMessage as TMessage;
        }

        /// <summary>
        /// Children are visited from last to first; with Foreground set, the loop stops as soon as
        /// any palette is realized. Results are combined with OR.
        /// </summary>
        protected internal override bool PaletteChanged(bool Foreground)
        {
            int I;
            bool result = base.PaletteChanged(Foreground);
            if ((Visible))
            {
                for (I = ControlCount - 1; I >= 0; I--)
                {
                    // Foreground realization needs only one success; background changes visit
                    // every child.
                    if ((Foreground && result))
                        break;
                    result = get_Controls(I).PaletteChanged(Foreground) || result;
                }

            }

            return result;
        }

        /// <summary>
        /// Alignment is held back while the state loads, so children are laid out once at the end.
        /// </summary>
        protected internal override void ReadState(TReader Reader)
        {
            DisableAlign();
            try
            {
                base.ReadState(Reader);
            }
            finally
            {
                EnableAlign();
            }
            // Tab orders are applied only after every child is loaded; then Ctl3D inheritance is
            // applied, since SetParentCtl3D held it back while reading, and the control is shown.
            FixupTabList();
            if ((FParent != null))
                Perform(Borland.Vcl.Units.Messages.CM_PARENTCTL3DCHANGED, 0, 0);
            UpdateControlState();
        }

        /// <summary>
        /// Without a window nothing happens: the next CreateWnd already picks up the current
        /// parameters.
        /// </summary>
        protected internal void RecreateWnd()
        {
            if ((WindowHandle != 0))
                Perform(Borland.Vcl.Units.Messages.CM_RECREATEWND, 0, 0);
        }

        /// <summary>
        /// The docked control is looked up by name among the components of this control's owner.
        /// </summary>
        protected internal virtual void ReloadDockedControl([In] string AControlName, ref TControl AControl)
        {
            AControl = (TControl)TComponentHelper.FindComponent(TComponentHelper.get_Owner(this), AControlName);
        }

        /// <summary>
        /// In Far East locales, when an IME name is set and it differs from the screen's default
        /// IME, the default keyboard layout is restored. The names are compared case-insensitively
        /// after the same conversions.
        /// </summary>
        protected internal void ResetIme()
        {
            if ((Borland.Vcl.Units.SysUtils.SysLocale.FarEast))
            {
                if ((Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(FImeName, "") != 0))
                {
                    int Res;
                    Res = Borland.Vcl.Units.SysUtils.WideCompareText(
                        Borland.Delphi.Units.System.__n295aa26e710f203661a48328(Borland.Delphi.Units.System.__nb13b4484d67b9c3774c37499(FImeName)),
                        Borland.Delphi.Units.System.__n295aa26e710f203661a48328(Borland.Delphi.Units.System.__nb13b4484d67b9c3774c37499(Borland.Vcl.Units.Forms.Screen.DefaultIme)));
                    if (Res != 0)
                        Borland.Vcl.Units.Windows.ActivateKeyboardLayout(Borland.Vcl.Units.Forms.Screen.DefaultKbLayout, 1u);
                }

                // A control that disabled the IME enables it again when it loses focus.
                if (FImeMode == TImeMode.imDisable)
                    Borland.Vcl.Units.Controls.Win32NLSEnableIME(Handle, true);
            }

        }

        /// <summary>
        /// Sends the given Action to the IME only during an open composition and only when an input
        /// context exists; the context is always released.
        /// </summary>
        protected internal bool ResetImeComposition(uint Action)
        {
            int Context;
            bool result = false;
            if (FInImeComposition)
            {
                Context = Borland.Vcl.Units.Controls.Imm32GetContext(Handle);
                if ((Context != 0))
                {
                    result = Borland.Vcl.Units.Controls.Imm32NotifyIME(Context, 21u, Action, 0u);
                    Borland.Vcl.Units.Controls.Imm32ReleaseContext(Handle, Context);
                }

            }

            return result;
        }

        /// <summary>
        /// Scales every child, plain and windowed, by M/D.
        /// </summary>
        protected internal void ScaleControls(int M, int D)
        {
            int I;
            for (I = 0; I <= (ControlCount - 1); I++)
            {
                get_Controls(I).ChangeScale(M, D);
            }

        }

        /// <summary>
        /// Gives focus to the first tab-stop control that can take it, or to the first focusable
        /// control if there is none, by setting the form's ActiveControl.
        /// </summary>
        protected internal void SelectFirst()
        {
            TCustomForm CustomForm;
            TWinControl Control;
            CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, true);
            if ((CustomForm != null))
            {
                Control = FindNextControl(null, true, true, false);
                // The fallback search ignores TabStop, so a form whose controls are all
                // non-tab-stops still focuses something.
                if ((Control == null))
                    Control = FindNextControl(null, true, false, false);
                if ((Control != null))
                    CustomForm.ActiveControl = Control;
            }

        }

        /// <summary>
        /// A tab-stop search allows descendants at any depth; a search ignoring tab stops is
        /// limited to direct children.
        /// </summary>
        protected internal void SelectNext(TWinControl CurControl, bool GoForward, bool CheckTabStop)
        {
            // The chosen control receives focus through SetFocus, which goes through its form.
            CurControl = FindNextControl(CurControl, GoForward, CheckTabStop, !CheckTabStop);
            if ((CurControl != null))
                CurControl.SetFocus();
        }

        void IWinControl.SelectNext(TWinControl CurControl, bool GoForward, bool CheckTabStop)
        {
            SelectNext(CurControl, GoForward, CheckTabStop);
        }

        /// <summary>
        /// SetZOrderPosition is not virtual here, so the cast picks the version: windowed children
        /// use the windowed list version and plain children use the base version.
        /// </summary>
        protected internal override void SetChildOrder(System.ComponentModel.Component Child, int Order)
        {
            if ((Child is TWinControl))
                (Child as TWinControl).SetZOrderPosition(Order);
            else if ((Child is TControl))
                (Child as TControl).SetZOrderPosition(Order);
        }

        /// <summary>
        /// In Far East locales, when this control's IME differs from the default and IMEs are
        /// installed, the matching keyboard layout is activated: the IME's own layout from
        /// Screen.Imes, or the default layout when the IME is disabled or not listed. The IME mode
        /// is then applied.
        /// </summary>
        protected internal void SetIme()
        {
            int Res;
            uint Loc;
            int Index;
            if ((Borland.Vcl.Units.SysUtils.SysLocale.FarEast))
            {
                if ((Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(FImeName, "") != 0))
                {
                    Res = Borland.Vcl.Units.SysUtils.WideCompareText(
                        Borland.Delphi.Units.System.__n295aa26e710f203661a48328(Borland.Delphi.Units.System.__nb13b4484d67b9c3774c37499(FImeName)),
                        Borland.Delphi.Units.System.__n295aa26e710f203661a48328(Borland.Delphi.Units.System.__nb13b4484d67b9c3774c37499(Borland.Vcl.Units.Forms.Screen.DefaultIme)));
                    if ((Res != 0) && (Borland.Vcl.Units.Forms.Screen.Imes.Count != 0))
                    {
                        Loc = Borland.Vcl.Units.Forms.Screen.DefaultKbLayout;
                        // A disabled IME keeps the default layout instead of looking up the named
                        // IME.
                        if (FImeMode != TImeMode.imDisable)
                        {
                            Index = Borland.Vcl.Units.Forms.Screen.Imes.IndexOf(FImeName);
                            if (Index >= 0)
                                Loc = (uint)Borland.Vcl.Units.Forms.Screen.Imes.get_Objects(Index);
                        }

                        Borland.Vcl.Units.Windows.ActivateKeyboardLayout(Loc, 1u);
                    }

                }

                // The mode is applied whenever the locale check passes, even if the layout did not
                // change.
                Borland.Vcl.Units.Controls.SetImeMode(Handle, FImeMode);
            }

        }

        /// <summary>
        /// Moves the IME composition window to the given point and, if a font is given, sets its
        /// font. Returns false when there is no input context.
        /// </summary>
        protected internal bool SetImeCompositionWindow(TFont Font, int XPos, int YPos)
        {
            int Context;
            bool result = false;
            Context = Borland.Vcl.Units.Controls.Imm32GetContext(Handle);
            tagCOMPOSITIONFORM CF = default(tagCOMPOSITIONFORM);
            tagLOGFONT LF;
            if ((Context != 0))
            {
                CF.dwStyle = 2u;
                CF.ptCurrentPos.X = XPos;
                CF.ptCurrentPos.Y = YPos;
                Borland.Vcl.Units.Controls.Imm32SetCompositionWindow(Context, CF);
                if ((Font != null))
                {
                    // The font's LOGFONT is read with GetObject, so the composition text matches
                    // the control's font.
                    Borland.Vcl.Units.Windows.GetObject(Font.Handle, Marshal.SizeOf(typeof(tagLOGFONT)), out LF);
                    Borland.Vcl.Units.Controls.Imm32SetCompositionFont(Context, ref LF);
                }

                Borland.Vcl.Units.Controls.Imm32ReleaseContext(Handle, Context);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Toggles the csParentBackground style flag and repaints, only on a real change.
        /// </summary>
        protected internal virtual void SetParentBackground(bool Value)
        {
            if ((ParentBackground != Value))
            {
                if ((Value))
                    ControlStyle = ControlStyle | TControlStyle.csParentBackground;
                else
                    ControlStyle = ControlStyle & ~TControlStyle.csParentBackground;
                Invalidate();
            }

        }

        /// <summary>
        /// With a parent, the control moves to the end or the start of the windowed list. The
        /// plain-control count is added because SetZOrderPosition takes a combined index and
        /// subtracts it again. Example: 2 plain and 3 windowed children, top-most: 2 + 2 = 4, then
        /// back to windowed index 2.
        /// </summary>
        protected internal override void SetZOrder(bool TopMost)
        {
            int Position;
            int Offset;
            if ((FParent != null))
            {
                if ((TopMost))
                    Position = FParent.FWinControls.Count - 1;
                else
                    Position = 0;
                Offset = 0;
                // Without any plain children the offset stays 0.
                if ((FParent.FControls != null))
                    Offset = FParent.FControls.Count;
                SetZOrderPosition(Offset + Position);
            }
            else
            {
                // A top-level window is reordered natively, using the insert-after value from
                // ZOrderFlags.WindowPos.
                if (WindowHandle != 0)
                    Borland.Vcl.Units.Windows.SetWindowPos(WindowHandle, ZOrderFlags.WindowPos[TopMost ? 1 : 0], 0, 0, 0, 0, 3u);
            }

        }

        /// <summary>
        /// The request passes up the parent chain with this control as the one to show.
        /// </summary>
        protected internal virtual void ShowControl(TControl AControl)
        {
            if ((Parent != null))
                Parent.ShowControl(this);
        }

        /// <summary>
        /// Refreshes the cached position and size from the window. A minimized window reports its
        /// normal placement, so the restored bounds are kept. For windows with the tested style
        /// bit, coordinates are converted into the parent's client space. Anchor rules are then
        /// updated.
        /// </summary>
        protected internal void UpdateBounds()
        {
            uint Parent;
            TRect Rect;
            tagWINDOWPLACEMENT WindowPlacement = default(tagWINDOWPLACEMENT);
            // The bounds of a minimized window are read from its placement instead of its current
            // rect.
            if ((Borland.Vcl.Units.Windows.IsIconic(WindowHandle) != (Borland.Delphi.LongBool)0))
            {
                WindowPlacement.length = (uint)(Marshal.SizeOf(typeof(tagWINDOWPLACEMENT)));
                Borland.Vcl.Units.Windows.GetWindowPlacement(WindowHandle, out WindowPlacement);
                Rect = WindowPlacement.rcNormalPosition;
            }
            else
                Borland.Vcl.Units.Windows.GetWindowRect(WindowHandle, out Rect);
            // The parent handle comes from the window long at -8; screen corners are converted
            // into its client coordinates. Example: parent client origin at screen (100,50) and
            // window rect (110,60,210,110) give Left 10, Top 10, Width 100, Height 50.
            if ((Borland.Vcl.Units.Windows.GetWindowLong(WindowHandle, -16) & 1073741824) != 0)
            {
                Parent = (uint)(Borland.Vcl.Units.Windows.GetWindowLong(WindowHandle, -8));
                if ((Parent != 0))
                {
                    TPoint P = Rect.TopLeft;
                    Borland.Vcl.Units.Windows.ScreenToClient(Parent, ref P);
                    Rect.TopLeft = P;
                    P = Rect.BottomRight;
                    Borland.Vcl.Units.Windows.ScreenToClient(Parent, ref P);
                    Rect.BottomRight = P;
                }

            }

            // The fields are written directly rather than through SetBounds, so no move is sent
            // back to the window.
            FLeft = Rect.Left;
            FTop = Rect.Top;
            FWidth = Rect.Right - Rect.Left;
            FHeight = Rect.Bottom - Rect.Top;
            UpdateAnchorRules();
        }

        /// <summary>
        /// Navigation keys and code 18 change the parent form's UI state, as the comments below
        /// note; other keys and controls without a form do nothing.
        /// </summary>
        protected internal void UpdateUIState(ushort CharCode)
        {
            TCustomForm CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, true);
            if ((CustomForm != null))
            {
                switch (CharCode)
                {
                    case 9:
                    case 37:
                    case 38:
                    case 39:
                    case 40:
                        {
                            // clear the focus-hidden state
                            CustomForm.Perform(Borland.Vcl.Units.Messages.WM_CHANGEUISTATE, 2 | (1 << 16), 0);
                            break;
                        }
                    case 18:
                        {
                            // clear the accelerator-hidden state
                            CustomForm.Perform(Borland.Vcl.Units.Messages.WM_CHANGEUISTATE, 2 | (2 << 16), 0);
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// Filters messages before the base window procedure. A form may refuse focus, focus loss
        /// is ignored while focusing, hit tests and mouse messages over graphic children are passed
        /// to them, capture is cancelled on a captured child, one message is forwarded to the
        /// parent form, handle destruction is done on request, and keyboard input is swallowed
        /// while dragging.
        /// </summary>
        protected internal override void WndProc(ref TMessage Message)
        {
            TCustomForm CustomForm;
            TWMMouse MouseMsg;
            TWMMouseActivate ActivateMsg;
            TSmallPoint SmallPos;
            TPoint Pos;
            int Msg = Message.Msg;
            switch (Msg)
            {
                // SetFocusedControl returning false means the form refused the focus change, and
                // the message is dropped.
                case Borland.Vcl.Units.Messages.WM_SETFOCUS:
                    {
                        CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, true);
                        if ((CustomForm != null))
                        {
                            if ((!CustomForm.SetFocusedControl(this)))
                                return;
                        }

                        break;
                    }
                // csFocusing marks a focus change already in progress, so a focus-loss message at
                // that time is ignored.
                case Borland.Vcl.Units.Messages.WM_KILLFOCUS:
                    {
                        if ((ControlState & TControlState.csFocusing) != 0)
                            return;
                        break;
                    }
                // When the base handler returns -1 and a graphic child is under the point, the
                // result becomes a client-area hit, so this window receives the mouse for that
                // child.
                case Borland.Vcl.Units.Messages.WM_NCHITTEST:
                    {
                        base.WndProc(ref Message);
                        if ((Message.Result != -1))
                            return;
                        SmallPos = new TWMPosition(Message).Pos;
                        Pos = Borland.Vcl.Units.Types.Point(SmallPos.X, SmallPos.Y);
                        if ((ControlAtPos(this.ScreenToClient(Pos), false, false, false) != null))
                            Message.Result = 1;
                        return;
                    }
                // When a control under the cursor handled activation, or the window vanished, the
                // message ends here; otherwise it continues to the base handler.
                case Borland.Vcl.Units.Messages.WM_MOUSEACTIVATE:
                    {
                        ActivateMsg = new TWMMouseActivate(Message);
                        if ((!IsControlActivateMsg(ref ActivateMsg, null)))
                            break;
                        if (((Message.Result != 0) || (!HandleAllocated())))
                            return;
                        base.WndProc(ref Message);
                        return;
                    }
                // A captured graphic child must also hear the cancel, since it has no window to
                // get the message itself.
                case Borland.Vcl.Units.Messages.WM_CANCELMODE:
                    {
                        if ((Borland.Vcl.Units.Windows.GetCapture() == Handle) && (Borland.Vcl.Units.Controls.CaptureControl != null) && object.Equals(Borland.Vcl.Units.Controls.CaptureControl.Parent, this))
                            Borland.Vcl.Units.Controls.CaptureControl.Perform(Borland.Vcl.Units.Messages.WM_CANCELMODE, 0, 0);
                        break;
                    }
                // This message is passed on to the parent form with the same parameters, unless
                // this control is that form.
                case 45127:
                    {
                        CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, true);
                        if ((CustomForm != null) && !object.Equals(CustomForm, this))
                            CustomForm.Perform(45127u, Message.WParam, Message.LParam);
                        break;
                    }
                // Destroys the handle without passing the message to the base handler.
                case Borland.Vcl.Units.Messages.CM_DESTROYHANDLE:
                    {
                        DestroyHandle();
                        return;
                    }
                default:
                    {
                        if (Msg >= Borland.Vcl.Units.Messages.WM_KEYFIRST && Msg <= Borland.Vcl.Units.Messages.WM_KEYLAST)
                        {
                            // keyboard messages
                            if ((Dragging()))
                                return;
                        }
                        else if (Msg >= Borland.Vcl.Units.Messages.WM_MOUSEFIRST && Msg <= Borland.Vcl.Units.Messages.WM_MOUSELAST)
                        {
                            // mouse messages
                            MouseMsg = new TWMMouse(Message);
                            // A mouse message over a graphic child is handled by that child and
                            // never reaches the base handler.
                            if ((IsControlMouseMsg(ref MouseMsg)))
                            {
                                // If the child left the result at zero and the window still
                                // exists, DefWindowProc gives the message its standard native
                                // handling.
                                if (((Message.Result == 0) && (HandleAllocated())))
                                    Borland.Vcl.Units.Controls.DefWindowProc(Handle, (uint)Message.Msg, Message.WParam, Message.LParam);
                                return;
                            }
                        }
                        break;
                    }
            }
            base.WndProc(ref Message);
        }

        /// <summary>
        /// The bevel and border properties read their fields directly, and their setters go through
        /// the Set methods, which send CM_BORDERCHANGED only on a real change.
        /// </summary>
        protected internal TBevelEdges BevelEdges
        {
            get
            {
                return FBevelEdges;
            }
            [param: In]
            set
            {
                SetBevelEdges(value);
            }
        }

        protected internal TBevelCut BevelInner
        {
            get
            {
                return FBevelInner;
            }
            [param: In]
            set
            {
                SetBevelCut(0, value);
            }
        }

        protected internal TBevelCut BevelOuter
        {
            get
            {
                return FBevelOuter;
            }
            [param: In]
            set
            {
                SetBevelCut(1, value);
            }
        }

        protected internal TBevelKind BevelKind
        {
            get
            {
                return FBevelKind;
            }
            [param: In]
            set
            {
                SetBevelKind(value);
            }
        }

        protected internal TBevelWidth BevelWidth
        {
            get
            {
                return FBevelWidth;
            }
            [param: In]
            set
            {
                SetBevelWidth(value);
            }
        }

        protected internal TBorderWidth BorderWidth
        {
            get
            {
                return FBorderWidth;
            }
            set
            {
                SetBorderWidth(value);
            }
        }

        #region Ctl3D Methods
        /// <summary>
        /// Ctl3D reads the field; writing goes through SetCtl3D, which stops following the parent.
        /// </summary>
        [SpecialName]
        protected internal bool get_Ctl3D()
        {
            return FCtl3D;
        }

        [SpecialName]
        protected internal void set_Ctl3D(bool Value)
        {
            SetCtl3D(Value);
        }

        /// <summary>
        /// Tells the streaming system to store Ctl3D only when it is not inherited.
        /// </summary>
        protected internal bool stored_Ctl3D()
        {
            return IsCtl3DStored();
        }
        #endregion

        #region DefWndProc Event
        /// <summary>
        /// The default window procedure is held as a single delegate. The event's add replaces it,
        /// and remove clears it only when the same delegate is given.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TFNWndProc get_DefWndProc()
        {
            return FDefWndProc;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_DefWndProc(TFNWndProc Value)
        {
            FDefWndProc = Value;
        }

        /// <summary>
        /// This single-slot event pattern repeats for every event below: add overwrites any earlier
        /// handler, so only one handler is ever kept.
        /// </summary>
        [Browsable(false)]
        protected internal event TFNWndProc DefWndProc
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_DefWndProc(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (((object)get_DefWndProc() == (object)value)) set_DefWndProc(null); }
        }
        #endregion

        protected internal TImeMode ImeMode
        {
            get
            {
                return FImeMode;
            }

            set
            {
                FImeMode = value;
            }
        }

        protected internal string ImeName
        {
            [return: TImeName]
            get
            {
                return FImeName;
            }

            [param: TImeName]
            set
            {
                FImeName = value;
            }
        }

        protected internal bool ParentBackground
        {
            get
            {
                return GetParentBackground();
            }

            set
            {
                SetParentBackground(value);
            }
        }

        protected internal bool ParentCtl3D
        {
            get
            {
                return FParentCtl3D;
            }

            set
            {
                SetParentCtl3D(value);
            }
        }

        /// <summary>
        /// WindowHandle never creates a window; use Handle when a window must exist.
        /// </summary>
        protected internal uint WindowHandle
        {
            [return: HWND]
            get
            {
                return GetWindowHandle();
            }

            [param: HWND]
            set
            {
                SetWindowHandle(value);
            }
        }

        #region Events
        /// <summary>
        /// Every event accessor below is synchronized, so get, set, add and remove lock on this
        /// instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TAlignInsertBeforeEvent get_OnAlignInsertBefore()
        {
            return FOnAlignInsertBefore;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnAlignInsertBefore(TAlignInsertBeforeEvent Value)
        {
            FOnAlignInsertBefore = Value;
        }

        [Browsable(false)]
        protected internal event TAlignInsertBeforeEvent OnAlignInsertBefore
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnAlignInsertBefore(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (((object)get_OnAlignInsertBefore() == (object)value)) set_OnAlignInsertBefore(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TAlignPositionEvent get_OnAlignPosition()
        {
            return FOnAlignPosition;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnAlignPosition(TAlignPositionEvent Value)
        {
            FOnAlignPosition = Value;
        }

        [Browsable(false)]
        protected internal event TAlignPositionEvent OnAlignPosition
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnAlignPosition(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (((object)get_OnAlignPosition() == (object)value)) set_OnAlignPosition(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TDockDropEvent get_OnDockDrop()
        {
            return FOnDockDrop;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnDockDrop(TDockDropEvent Value)
        {
            FOnDockDrop = Value;
        }

        [Browsable(false)]
        protected internal event TDockDropEvent OnDockDrop
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnDockDrop(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (((object)get_OnDockDrop() == (object)value)) set_OnDockDrop(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TDockOverEvent get_OnDockOver()
        {
            return FOnDockOver;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnDockOver(TDockOverEvent Value)
        {
            FOnDockOver = Value;
        }

        [Browsable(false)]
        protected internal event TDockOverEvent OnDockOver
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnDockOver(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (((object)get_OnDockOver() == (object)value)) set_OnDockOver(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TNotifyEvent get_OnEnter()
        {
            return FOnEnter;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnEnter(TNotifyEvent Value)
        {
            FOnEnter = Value;
        }

        [Browsable(false)]
        protected internal event TNotifyEvent OnEnter
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnEnter(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (((object)get_OnEnter() == (object)value)) set_OnEnter(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TNotifyEvent get_OnExit()
        {
            return FOnExit;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnExit(TNotifyEvent Value)
        {
            FOnExit = Value;
        }

        [Browsable(false)]
        protected internal event TNotifyEvent OnExit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnExit(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (((object)get_OnExit() == (object)value)) set_OnExit(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TGetSiteInfoEvent get_OnGetSiteInfo()
        {
            return FOnGetSiteInfo;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnGetSiteInfo(TGetSiteInfoEvent Value)
        {
            FOnGetSiteInfo = Value;
        }

        [Browsable(false)]
        protected internal event TGetSiteInfoEvent OnGetSiteInfo
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnGetSiteInfo(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (((object)get_OnGetSiteInfo() == (object)value)) set_OnGetSiteInfo(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TKeyEvent get_OnKeyDown()
        {
            return FOnKeyDown;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnKeyDown(TKeyEvent Value)
        {
            FOnKeyDown = Value;
        }

        [Browsable(false)]
        protected internal event TKeyEvent OnKeyDown
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnKeyDown(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (((object)get_OnKeyDown() == (object)value)) set_OnKeyDown(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TKeyPressEvent get_OnKeyPress()
        {
            return FOnKeyPress;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnKeyPress(TKeyPressEvent Value)
        {
            FOnKeyPress = Value;
        }

        [Browsable(false)]
        protected internal event TKeyPressEvent OnKeyPress
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnKeyPress(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (((object)get_OnKeyPress() == (object)value)) set_OnKeyPress(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TKeyEvent get_OnKeyUp()
        {
            return FOnKeyUp;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnKeyUp(TKeyEvent Value)
        {
            FOnKeyUp = Value;
        }

        [Browsable(false)]
        protected internal event TKeyEvent OnKeyUp
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnKeyUp(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (((object)get_OnKeyUp() == (object)value)) set_OnKeyUp(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TUnDockEvent get_OnUnDock()
        {
            return FOnUnDock;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnUnDock(TUnDockEvent Value)
        {
            FOnUnDock = Value;
        }

        [Browsable(false)]
        protected internal event TUnDockEvent OnUnDock
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnUnDock(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (((object)get_OnUnDock() == (object)value)) set_OnUnDock(null); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Sets up per-instance state: it takes the pending parent window from CreateParented,
        /// creates the handle wrapper with its message bridge to MainWndProc, creates the
        /// background brush and sets defaults for Ctl3D, tab order, IME and bevels.
        /// </summary>
        public TWinControl(System.ComponentModel.Component AOwner)
            : base(AOwner)
        {
            // FPendingParentWindow is shared across instances; it is consumed and zeroed, so only
            // this construction uses it.
            if ((FPendingParentWindow != 0))
            {
                FParentWindow = FPendingParentWindow;
                FPendingParentWindow = 0;
            }

            // The wrapper is created up front, so FHandle is never null after construction and the
            // object instance can live on it.
            FHandle = new THwndWrapper();
            // The object instance made from MainWndProc is kept on the wrapper and freed in
            // Dispose.
            FHandle.FObjInstance = Borland.Vcl.Units.WinUtils.MakeObjectInstance(new TWndMethod(MainWndProc));
            FBrush = new TBrush();
            FBrush.Color = FColor;
            FParentCtl3D = true;
            // -1 means no stored tab order; FixupTabList skips it.
            FTabOrder = -1;
            FImeMode = TImeMode.imDontCare;
            // For the primary language ID tested here, no IME name is set; otherwise the screen's
            // default IME is used.
            if ((Borland.Vcl.Units.SysUtils.SysLocale.PriLangID == 17))
                FImeName = "";
            else
                FImeName = Borland.Vcl.Units.Forms.Screen.DefaultIme;
            FUseDockManager = false;
            // Defaults: all four bevel edges, raised inner and lowered outer cuts, and the
            // smallest bevel width; the bevel kind keeps its default.
            FBevelEdges = TBevelEdges.beLeft | TBevelEdges.beTop | TBevelEdges.beRight | TBevelEdges.beBottom;
            FBevelInner = TBevelCut.bvRaised;
            FBevelOuter = TBevelCut.bvLowered;
            FBevelWidth = TBevelWidth.MinValue;
            FHelpType = THelpType.htContext;
        }

        /// <summary>
        /// Creates a control parented to a native window. The parent is passed to the constructor
        /// through the static FPendingParentWindow, and the previous value is restored in finally,
        /// so nested calls each see their own value.
        /// </summary>
        [TMethod(4u)]
        public static TWinControl CreateParented(WinControlFactory Self, [HWND] uint AParentWindow)
        {
            uint PendingParent = FPendingParentWindow;
            try
            {
                FPendingParentWindow = AParentWindow;
                return Self.CreateInstance(null) as TWinControl;
            }
            finally
            {
                // Restoring, rather than zeroing, keeps an outer CreateParented call's pending
                // value intact.
                FPendingParentWindow = PendingParent;
            }
        }

        [TMethod(4u)]
        public static TWinControl CreateParentedControl(WinControlFactory Self, [HWND] uint ParentWindow)
        {
            return CreateParented(Self, ParentWindow);
        }
        #endregion

        #region Destructors
        /// <summary>
        /// Tears the control down once. It unregisters as a dock site, drops docking state, moves
        /// focus away, and destroys the window. Children are removed from the end and disposed,
        /// then the brush and the window-procedure instance are freed. The base class is disposed
        /// last.
        /// </summary>
        public override void Dispose()
        {
            if ((!Disposed_))
            {
                Destroying();
                // The flag is cleared before unregistering, so the control no longer reports
                // itself as a dock site during cleanup.
                if ((FDockSite))
                {
                    FDockSite = false;
                    Borland.Vcl.Units.Controls.RegisterDockSite(this, false);
                }

                FDockManager = null;
                FDockClients.Free();
                if ((Parent != null))
                    RemoveFocus(true);
                // The window is destroyed before the children are disposed.
                if ((WindowHandle != 0))
                    DestroyWindowHandle();
                // Taking the last child each time keeps the indices valid while the lists shrink.
                while (this.ControlCount != 0)
                {
                    TControl C = get_Controls(ControlCount - 1);
                    Remove(C);
                    C.Dispose();
                }

                // The object instance is freed and cleared after the window is gone, so no message
                // can reach it through a freed bridge.
                FBrush.Free();
                if ((FHandle.FObjInstance != null))
                {
                    Borland.Vcl.Units.WinUtils.FreeObjectInstance(FHandle.FObjInstance);
                    FHandle.FObjInstance = null;
                }

                base.Dispose();
                Disposed_ = true;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Offers a message to each child in index order, plain children first; the loop stops at
        /// the first child that returns a nonzero result.
        /// </summary>
        public void Broadcast(ref object Message)
        {
            int I;
            TMessage LocalMessage;
            LocalMessage = Borland.Vcl.Units.Messages.UnwrapMessage(Message);
            for (I = 0; I <= (ControlCount - 1); I++)
            {
                get_Controls(I).get_WindowProc().Invoke(ref LocalMessage);
                // A nonzero result means the child consumed the message, so later children do not
                // see it.
                if (LocalMessage.Result != 0)
                    break;
            }

        }

        /// <summary>
        /// True only when a parent form exists and every control from this one up to, but not
        /// including, that form is visible and enabled.
        /// </summary>
        public virtual bool CanFocus()
        {
            TCustomForm CustomForm;
            TWinControl Control;
            bool Result = false;
            CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, true);
            if ((CustomForm != null))
            {
                Control = this;
                // The form itself is not checked; the walk stops when it reaches it.
                while (!object.Equals(Control, CustomForm))
                {
                    if (!Control.FVisible || !Control.Enabled)
                        return false;
                    Control = Control.Parent;
                }

                Result = true;
            }

            return Result;
        }

        /// <summary>
        /// Walks up the parent chain from Control; the result is true when it reaches this control,
        /// including when Control is this control.
        /// </summary>
        public bool ContainsControl(TControl Control)
        {
            while ((Control != null) && !object.Equals(Control, this))
            {
                Control = Control.Parent;
            }

            return Control != null;
        }

        /// <summary>
        /// Finds the topmost child at Pos, in client coordinates. Lists are searched from the end,
        /// which is the top. Windowed children are searched only if AllowWinControls is set, and
        /// with AllLevels the search descends into them. Plain children are checked only when no
        /// windowed child was hit.
        /// </summary>
        public TControl ControlAtPos([In] TPoint Pos, bool AllowDisabled, [DefaultParameterValue(false)] bool AllowWinControls, [DefaultParameterValue(false)] bool AllLevels)
        {
            PointerQuery Query = default(PointerQuery);
            int I;
            Query.AllowDisabled = AllowDisabled;
            Query.Pos = Pos;
            Query.LControl = null;
            if ((AllowWinControls && (FWinControls != null)))
            {
                // The last element is checked first, so the topmost child wins when children
                // overlap.
                for (I = FWinControls.Count - 1; I >= 0; I--)
                {
                    // Example: Pos (50,40) over a windowed child at (30,30) is searched inside it
                    // as (20,10); if nothing deeper is hit, HitsControl tests the child itself.
                    if ((AllLevels))
                        Query.LControl = (FWinControls[I] as TWinControl).ControlAtPos(Borland.Vcl.Units.Types.Point(Query.Pos.X - (FWinControls[I] as TWinControl).Left, Query.Pos.Y - (FWinControls[I] as TWinControl).Top), Query.AllowDisabled, true, true);
                    if ((Query.LControl == null) && HitsControl(ref Query, FWinControls[I] as TWinControl))
                        break;
                }

            }

            // Plain children are searched only when no windowed child was hit.
            if ((FControls != null) && (Query.LControl == null))
            {
                for (I = FControls.Count - 1; I >= 0; I--)
                {
                    if (HitsControl(ref Query, FControls[I] as TControl))
                        break;
                }

            }

            return Query.LControl;
        }

        /// <summary>
        /// Default processing with a window: WM_CONTEXTMENU goes to the parent first, WM_CTLCOLOR*
        /// is reflected to the child window it names, CN_CTLCOLOR* is answered with this control's
        /// font and brush colors, and everything else goes to FDefWndProc. WM_SETTEXT also notifies
        /// the dock site. Without a window, the base handler runs.
        /// </summary>
        public override void DefaultHandler(ref object Message)
        {
            if ((WindowHandle != 0))
            {
                TMessage m = Borland.Vcl.Units.Messages.UnwrapMessage(Message);
                // The parent can take the context menu; a nonzero reply ends processing here.
                if ((m.Msg == Borland.Vcl.Units.Messages.WM_CONTEXTMENU) && (Parent != null))
                {
                    m.Result = Parent.Perform((uint)m.Msg, m.WParam, m.LParam);
                    if ((m.Result != 0))
                        return;
                }

                if (m.Msg >= Borland.Vcl.Units.Messages.WM_CTLCOLORMSGBOX && m.Msg <= Borland.Vcl.Units.Messages.WM_CTLCOLORSTATIC)
                {
                    // reflect WM_CTLCOLOR* to the child control
                    m.Result = Borland.Vcl.Units.Controls.SendMessage((uint)m.LParam, (uint)(Borland.Vcl.Units.Messages.CN_BASE + m.Msg), m.WParam, m.LParam);
                }
                else if (m.Msg >= Borland.Vcl.Units.Messages.CN_CTLCOLORMSGBOX && m.Msg <= Borland.Vcl.Units.Messages.CN_CTLCOLORSTATIC)
                {
                    // The reflected color request is answered by setting the text and background
                    // colors on the DC in WParam and returning the brush handle.
                    Borland.Vcl.Units.Windows.SetTextColor((uint)m.WParam, (uint)Borland.Vcl.Units.Graphics.ColorToRGB(FFont.Color));
                    Borland.Vcl.Units.Windows.SetBkColor((uint)m.WParam, (uint)Borland.Vcl.Units.Graphics.ColorToRGB(FBrush.Color));
                    m.Result = (int)(FBrush.Handle);
                }
                else
                    m.Result = Borland.Vcl.Units.Controls.CallWindowProc(FDefWndProc, WindowHandle, (uint)m.Msg, m.WParam, m.LParam);

                // The dock notification is sent after the text change has been processed.
                if ((m.Msg == Borland.Vcl.Units.Messages.WM_SETTEXT))
                    SendDockNotification((uint)m.Msg, m.WParam, m.LParam);
            }
            else
                base.DefaultHandler(ref Message);
        }

        /// <summary>
        /// Calls nest: each DisableAlign needs a matching EnableAlign before alignment runs again.
        /// </summary>
        public void DisableAlign()
        {
            FAlignLevel++;
        }

        [Browsable(false)]
        public int DockClientCount
        {
            get
            {
                return GetDockClientCount();
            }
        }

        /// <summary>
        /// The indexer is named DockClients and returns null when the control keeps no client list.
        /// </summary>
        [IndexerName("DockClients")]
        [Browsable(false)]
        public TControl this[int Index]
        {
            get
            {
                return GetDockClients(Index);
            }
        }

        /// <summary>
        /// OnDockDrop fires only after DockClient returns a value of at least 0.
        /// </summary>
        public virtual void DockDrop(TDragDockObject Source, int X, int Y)
        {
            if ((DockClient(Source, Borland.Vcl.Units.Types.Point(X, Y)) >= 0 && FOnDockDrop != null))
                FOnDockDrop.Invoke(this, Source, X, Y);
        }

        /// <summary>
        /// Setting DockSite goes through SetDockSite, which at run time registers the control and
        /// creates or drops the client list and manager.
        /// </summary>
        [Browsable(false)]
        public bool DockSite
        {
            get
            {
                return FDockSite;
            }

            set
            {
                SetDockSite(value);
            }
        }

        [Browsable(false)]
        public IDockManager DockManager
        {
            get
            {
                return FDockManager;
            }

            set
            {
                FDockManager = value;
            }
        }

        [Browsable(false)]
        public bool DoubleBuffered
        {
            get
            {
                return FDoubleBuffered;
            }

            set
            {
                FDoubleBuffered = value;
            }
        }

        /// <summary>
        /// Realign runs only when the outermost disable is released and an alignment was requested
        /// meanwhile.
        /// </summary>
        public void EnableAlign()
        {
            FAlignLevel--;
            if ((FAlignLevel == 0 && ((ControlState & TControlState.csAlignmentNeeded)) != 0))
                Realign();
        }

        /// <summary>
        /// Finds the first direct windowed child with a matching name, compared with CompareText;
        /// plain children are not searched.
        /// </summary>
        public TControl FindChildControl([In] string ControlName)
        {
            int I;
            TControl result = null;
            if ((FWinControls != null))
            {
                for (I = 0; I <= (FWinControls.Count - 1); I++)
                {
                    if ((Borland.Vcl.Units.SysUtils.CompareText((FWinControls[I] as TWinControl).Name, ControlName) == 0))
                    {
                        result = FWinControls[I] as TControl;
                        break;
                    }

                }

            }

            return result;
        }

        /// <summary>
        /// Mirrors the layout horizontally. Left- and right-aligned children are collected,
        /// positions are flipped by DoFlipChildren, and in the finally block the collected children
        /// swap Left and Right alignment. Alignment is held back throughout so that one realign
        /// applies all of it. With AllLevels, windowed children are flipped recursively afterwards.
        /// </summary>
        public virtual void FlipChildren(bool AllLevels)
        {
            int I;
            TControl Child;
            if ((this.ControlCount != 0))
            {
                TList List = new TList();
                DisableAlign();
                try
                {
                    // Only left- and right-aligned children are collected; other alignments are
                    // mirrored by position alone.
                    for (I = 0; I <= (ControlCount - 1); I++)
                    {
                        Child = get_Controls(I);
                        switch (Child.Align)
                        {
                            case TAlign.alLeft:
                            case TAlign.alRight:
                                {
                                    List.Add(get_Controls(I));
                                    break;
                                }
                        }
                    }

                    DoFlipChildren();
                }
                finally
                {
                    // The alignment swap runs in finally, so even if flipping throws, the
                    // collected children end up with swapped alignment.
                    while (List.Count > 0)
                    {
                        TControl C = List[List.Count - 1] as TControl;
                        if ((C.Align == TAlign.alLeft))
                            C.Align = TAlign.alRight;
                        else
                            C.Align = TAlign.alLeft;
                        List.Delete(List.Count - 1);
                    }

                    List.Free();
                    EnableAlign();
                }

                // Recursion happens after this level is realigned, so each child flips against its
                // final size.
                if ((AllLevels))
                {
                    for (I = 0; I <= (ControlCount - 1); I++)
                    {
                        if ((get_Controls(I) is TWinControl))
                            (get_Controls(I) as TWinControl).FlipChildren(true);
                    }

                }

            }

        }

        /// <summary>
        /// True only when a window exists and it is the one with keyboard focus.
        /// </summary>
        public virtual bool Focused()
        {
            return (WindowHandle != 0) && (Borland.Vcl.Units.Windows.GetFocus() == WindowHandle);
        }

        /// <summary>
        /// Only children owned by Root are passed to Proc.
        /// </summary>
        public override void GetChildren(TGetChildProc Proc, System.ComponentModel.Component Root)
        {
            int I;
            TControl Control;
            for (I = 0; I <= (ControlCount - 1); I++)
            {
                Control = get_Controls(I);
                if (object.Equals(TComponentHelper.get_Owner(Control), Root))
                    Proc.Invoke(Control);
            }

        }

        /// <summary>
        /// Appends windowed children in tab order, each followed by its own descendants. Example: A
        /// with children A1 and A2, then B, gives A, A1, A2, B.
        /// </summary>
        public virtual void GetTabOrderList(TList List)
        {
            int I;
            TWinControl Control;
            if ((FTabList != null))
            {
                for (I = 0; I <= (FTabList.Count - 1); I++)
                {
                    Control = FTabList[I] as TWinControl;
                    List.Add(Control);
                    Control.GetTabOrderList(List);
                }

            }

        }

        /// <summary>
        /// True only when a window currently exists.
        /// </summary>
        public bool HandleAllocated()
        {
            return this.WindowHandle != 0;
        }

        /// <summary>
        /// Parents get their windows first, so CreateParams can use the parent's handle.
        /// </summary>
        public void HandleNeeded()
        {
            if ((WindowHandle == 0))
            {
                if ((Parent != null))
                    Parent.HandleNeeded();
                CreateHandle();
            }

        }

        /// <summary>
        /// Adopts a child. The container is validated, the list change is announced before
        /// insertion, and the child is inserted. Unless the child is being read, inherited
        /// properties are pushed to it and it is shown or invalidated and aligned. ControlChange is
        /// called last.
        /// </summary>
        public void InsertControl(TControl AControl)
        {
            AControl.ValidateContainer(this);
            // The list-change notification goes up to all ancestors before the lists change.
            ControlListChange(true, AControl);
            Insert(AControl);
            // During reading, property propagation and alignment are left to ReadState and the
            // loading steps.
            if ((TComponentHelper.get_ComponentState(AControl) & TComponentState.csReading) == 0)
            {
                AControl.Perform(Borland.Vcl.Units.Messages.CM_PARENTCOLORCHANGED, 0, 0);
                AControl.Perform(Borland.Vcl.Units.Messages.CM_PARENTFONTCHANGED, 0, 0);
                AControl.Perform(Borland.Vcl.Units.Messages.CM_PARENTSHOWHINTCHANGED, 0, 0);
                AControl.Perform(Borland.Vcl.Units.Messages.CM_PARENTBIDIMODECHANGED, 0, 0);
                // A windowed child also inherits Ctl3D and gets its showing state updated; a
                // graphic child just needs its area repainted.
                if ((AControl is TWinControl))
                {
                    AControl.Perform(Borland.Vcl.Units.Messages.CM_PARENTCTL3DCHANGED, 0, 0);
                    UpdateControlState();
                }
                else
                {
                    if ((this.HandleAllocated()))
                        AControl.Invalidate();
                }

                // Only the new child is aligned; its position is settled among its siblings by
                // DoAlign.
                AlignControl(AControl);
            }

            ControlChange(true, AControl);
        }

        /// <summary>
        /// Invalidation goes through CM_INVALIDATE, so ancestors are notified and themed children
        /// repaint too.
        /// </summary>
        public override void Invalidate()
        {
            Perform(Borland.Vcl.Units.Messages.CM_INVALIDATE, 0, 0);
        }

        /// <summary>
        /// Paints the control and its windowed children into another DC at X, Y. csPaintCopy is set
        /// during the call. The origin is moved and clipped to the control, a window edge is drawn
        /// when the extended style or style has the tested bit, then erase and paint messages are
        /// sent with the DC. Visible windowed children are painted recursively at their own
        /// positions.
        /// </summary>
        public void PaintTo([HDC] uint DC, int X, int Y)
        {
            TWinControl Control;
            int SaveIndex;
            int EdgeKind;
            int EdgeFlags;
            int J;
            TRect R;
            // csPaintCopy stays set until the end of the call; it is not cleared if painting
            // throws.
            FControlState = FControlState | TControlState.csPaintCopy;
            SaveIndex = Borland.Vcl.Units.Windows.SaveDC(DC);
            try
            {
                // The origin is moved before clipping, so the clip rect is in the control's own
                // coordinates.
                Borland.Vcl.Units.Controls.MoveWindowOrg(DC, X, Y);
                Borland.Vcl.Units.Windows.IntersectClipRect(DC, 0, 0, Width, Height);
                EdgeFlags = 0;
                EdgeKind = 0;
                // The extended style is checked first, so only one edge kind is drawn.
                if ((Borland.Vcl.Units.Windows.GetWindowLong(Handle, -20) & 512) != 0)
                {
                    EdgeKind = 10;
                    EdgeFlags = 8207;
                }
                else if ((Borland.Vcl.Units.Windows.GetWindowLong(Handle, -16) & 8388608) != 0)
                {
                    EdgeKind = 3;
                    EdgeFlags = 40975;
                }

                // After the edge is drawn, the origin and clip move to the rect left in R, so the
                // content lands inside the edge.
                if ((EdgeFlags != 0))
                {
                    Borland.Vcl.Units.Windows.SetRect(out R, 0, 0, Width, Height);
                    Borland.Vcl.Units.Windows.DrawEdge(DC, ref R, (uint)EdgeKind, (uint)EdgeFlags);
                    Borland.Vcl.Units.Controls.MoveWindowOrg(DC, R.Left, R.Top);
                    Borland.Vcl.Units.Windows.IntersectClipRect(DC, 0, 0, R.Right - R.Left, R.Bottom - R.Top);
                }

                // The DC goes in WParam, so the handlers draw into it instead of the window.
                Perform(Borland.Vcl.Units.Messages.WM_ERASEBKGND, (int)(DC), 0);
                Perform(Borland.Vcl.Units.Messages.WM_PAINT, (int)(DC), 0);
                // Windowed children have their own windows and are not covered by WM_PAINT, so
                // they are painted by recursion; graphic children are drawn during WM_PAINT.
                if ((FWinControls != null))
                {
                    for (J = 0; J <= (FWinControls.Count - 1); J++)
                    {
                        Control = FWinControls[J] as TWinControl;
                        if ((Control.Visible))
                            Control.PaintTo(DC, Control.Left, Control.Top);
                    }

                }

            }
            finally
            {
                Borland.Vcl.Units.Windows.RestoreDC(DC, SaveIndex);
            }
            // The flag is cleared after the DC is restored.
            FControlState = FControlState & ~TControlState.csPaintCopy;
        }

        /// <summary>
        /// The canvas is locked for the whole paint, so no other canvas user changes its DC in
        /// between.
        /// </summary>
        public void PaintTo(TCanvas Canvas, int X, int Y)
        {
            Canvas.Lock();
            try
            {
                PaintTo(Canvas.Handle, X, Y);
            }
            finally
            {
                Canvas.Unlock();
            }
        }

        public virtual bool PreProcessMessage(ref tagMSG Msg)
        {
            return false;
        }

        /// <summary>
        /// Reverses InsertControl: a windowed child loses focus and its window, a graphic child's
        /// area is invalidated, the child leaves the lists, ancestors are told, and the rest are
        /// realigned.
        /// </summary>
        public void RemoveControl(TControl AControl)
        {
            ControlChange(false, AControl);
            // Focus moves away before the window is destroyed, so the form never holds a focused
            // control without a window.
            if ((AControl is TWinControl))
            {
                (AControl as TWinControl).RemoveFocus(true);
                (AControl as TWinControl).DestroyHandle();
            }
            else if ((this.HandleAllocated()))
                AControl.InvalidateControl(AControl.Visible, false);
            Remove(AControl);
            ControlListChange(false, AControl);
            Realign();
        }

        /// <summary>
        /// A null control means all children are aligned again.
        /// </summary>
        public void Realign()
        {
            this.AlignControl(null);
        }

        /// <summary>
        /// Invalidates, then paints at once through UpdateWindow.
        /// </summary>
        public override void Repaint()
        {
            Invalidate();
            Update();
        }

        /// <summary>
        /// Scales by M/D while keeping the current Left and Top. A visible window gets a
        /// SetWindowPos call with one flag set before scaling and another after it.
        /// </summary>
        public void ScaleBy(int M, int D)
        {
            bool IsVisible;
            TRect R;
            if ((this.HandleAllocated() && Borland.Vcl.Units.Windows.IsWindowVisible(this.Handle) != (Borland.Delphi.LongBool)0))
                IsVisible = true;
            else
                IsVisible = false;
            if ((IsVisible))
                Borland.Vcl.Units.Windows.SetWindowPos(Handle, 0u, 0, 0, 0, 0, 151u);

            // The bounds are saved before scaling, because ChangeScale may move the control.
            R = BoundsRect;
            ChangeScale(M, D);
            // The original Left and Top are restored, with the scaled Width and Height.
            this.SetBounds(R.Left, R.Top, Width, Height);
            if (IsVisible)
                Borland.Vcl.Units.Windows.SetWindowPos(Handle, 0u, 0, 0, 0, 0, 87u);
        }

        /// <summary>
        /// Moves the content by DeltaX, DeltaY. A visible window is scrolled natively, and
        /// ScrollWindow also moves its child windows. Graphic children and children without a
        /// window have their fields shifted. Windowed children with a window are moved by hand only
        /// when this control is not visible. Everything is realigned at the end.
        /// </summary>
        public void ScrollBy(int DeltaX, int DeltaY)
        {
            bool IsVisible;
            int I;
            TControl Control;
            TWinControl WinControl;
            if (WindowHandle == 0 || (Borland.Vcl.Units.Windows.IsWindowVisible(WindowHandle) == (Borland.Delphi.LongBool)0))
                IsVisible = false;
            else
                IsVisible = true;
            // ScrollWindow is called with no scroll or clip rectangles, so the whole client area
            // scrolls.
            if ((IsVisible))
                Borland.Vcl.Units.Windows.ScrollWindow(WindowHandle, DeltaX, DeltaY, System.IntPtr.Zero, System.IntPtr.Zero);

            for (I = 0; I <= (ControlCount - 1); I++)
            {
                Control = get_Controls(I);
                // These children have no window to move, so only their stored position changes.
                if (!(Control is TWinControl) || ((Control as TWinControl).WindowHandle == 0))
                {
                    Control.FLeft += DeltaX;
                    Control.FTop += DeltaY;
                }
                else if (!(IsVisible))
                {
                    // A hidden window is not scrolled natively, so each windowed child with a
                    // window is moved explicitly.
                    WinControl = Control as TWinControl;
                    Borland.Vcl.Units.Windows.SetWindowPos(WinControl.WindowHandle, 0u, WinControl.FLeft + DeltaX, WinControl.FTop + DeltaY, WinControl.FWidth, WinControl.FHeight, 20u);
                }

            }

            // Realignment keeps aligned children in place after the scroll.
            Realign();
        }

        /// <summary>
        /// Nothing happens when the bounds are unchanged. A window that exists and is not minimized
        /// is moved natively, and the cached fields are refreshed by the resulting position
        /// messages. Otherwise the fields are set directly, and a minimized window gets its normal
        /// placement updated, so restoring it uses the new bounds.
        /// </summary>
        public override void SetBounds(int ALeft, int ATop, int AWidth, int AHeight)
        {
            tagWINDOWPLACEMENT Placement = default(tagWINDOWPLACEMENT);
            if ((((ALeft != FLeft || ATop != FTop) || AWidth != FWidth) || AHeight != FHeight))
            {
                // Minimized windows are excluded, because moving them would change the minimized
                // position instead of the restored bounds.
                if (this.HandleAllocated() && Borland.Vcl.Units.Windows.IsIconic(WindowHandle) == (Borland.Delphi.LongBool)0)
                    Borland.Vcl.Units.Windows.SetWindowPos(WindowHandle, 0u, ALeft, ATop, AWidth, AHeight, 20u);
                else
                {
                    // With no window, or a minimized one, the fields themselves become the source
                    // of truth.
                    FLeft = ALeft;
                    FTop = ATop;
                    FWidth = AWidth;
                    FHeight = AHeight;
                    // BoundsRect already reflects the new fields when it is copied into the
                    // placement.
                    if ((this.HandleAllocated()))
                    {
                        Placement.length = (uint)(Marshal.SizeOf(typeof(tagWINDOWPLACEMENT)));
                        Borland.Vcl.Units.Windows.GetWindowPlacement(WindowHandle, out Placement);
                        Placement.rcNormalPosition = BoundsRect;
                        Borland.Vcl.Units.Windows.SetWindowPlacement(WindowHandle, ref Placement);
                    }

                }

                // Anchor rules are updated and alignment requested on both paths.
                UpdateAnchorRules();
                RequestAlign();
            }

        }

        /// <summary>
        /// Focus goes through the parent form when there is one. Without a form, a control with a
        /// native ParentWindow gets focus natively; otherwise ValidParentForm is called with true.
        /// </summary>
        public virtual void SetFocus()
        {
            TCustomForm CustomForm;
            CustomForm = Borland.Vcl.Units.Forms.GetParentForm(this, true);
            if ((CustomForm != null))
                CustomForm.FocusControl(this);
            else if ((ParentWindow != 0))
                Borland.Vcl.Units.Windows.SetFocus(Handle);
            else
                Borland.Vcl.Units.Forms.ValidParentForm(this, true);
        }

        /// <summary>
        /// Paints pending invalid areas at once; without a window there is nothing to paint.
        /// </summary>
        public override void Update()
        {
            if ((this.HandleAllocated()))
                Borland.Vcl.Units.Windows.UpdateWindow(WindowHandle);
        }

        /// <summary>
        /// Recomputes showing state only when every ancestor is showing, the root is a form or has
        /// a ParentWindow, and the control is not being destroyed. Example: a control inside a
        /// hidden panel stays unshown until the panel shows.
        /// </summary>
        public void UpdateControlState()
        {
            TWinControl Control;
            Control = this;
            // Any ancestor that is not showing ends the call; a hidden ancestor's children cannot
            // show.
            while (Control.Parent != null)
            {
                Control = Control.Parent;
                if ((!Control.Showing))
                    return;
            }

            // A root without a form or a native parent has nowhere to show, so no windows are
            // created for it.
            if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDestroying) == 0) && (Control is TCustomForm || Control.FParentWindow != 0))
                UpdateShowing();
        }
        #endregion

        #region Properties
        [Browsable(false)]
        public bool AlignDisabled
        {
            get
            {
                return GetAlignDisabled();
            }
        }

        [Browsable(false)]
        public int VisibleDockClientCount
        {
            get
            {
                return GetVisibleDockClientCount();
            }
        }

        [Browsable(false)]
        public TBrush Brush
        {
            get
            {
                return FBrush;
            }
        }

        [SpecialName]
        public TControl get_Controls(int Index)
        {
            return this.GetControl(Index);
        }

        [Browsable(false)]
        public int ControlCount
        {
            get
            {
                return GetControlCount();
            }
        }

        [Browsable(false)]
        public uint Handle
        {
            [return: HWND]
            get
            {
                return GetHandle();
            }
        }

        [Browsable(false)]
        public uint ParentWindow
        {
            [return: HWND]
            get
            {
                return FParentWindow;
            }

            [param: HWND]
            set
            {
                SetParentWindow(value);
            }
        }

        [Browsable(false)]
        public bool Showing
        {
            get
            {
                return FShowing;
            }
        }

        [Browsable(false)]
        public TTabOrder TabOrder
        {
            get
            {
                return this.GetTabOrder();
            }

            set
            {
                SetTabOrder(value);
            }
        }

        [Browsable(false)]
        public bool TabStop
        {
            get
            {
                return FTabStop;
            }

            set
            {
                SetTabStop(value);
            }
        }

        [Browsable(false)]
        public bool UseDockManager
        {
            get
            {
                return FUseDockManager;
            }

            set
            {
                SetUseDockManager(value);
            }
        }
        #endregion

        #region Static Constructor
        /// <summary>
        /// Forces the static constructor of the Controls unit to run before this class is used.
        /// </summary>
        static TWinControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Controls).TypeHandle);
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// The ordering rule DoAlign uses to sort controls of one alignment. Top and left controls
        /// go by their top or left edge; bottom and right controls go by their bottom or right
        /// edge, the outermost first. Custom alignment asks the OnAlignInsertBefore handler. For
        /// unaligned controls the result is false, so insertion order is kept.
        /// </summary>
        private static bool InsertBefore([In] TWinControl Self, TControl C1, TControl C2, TAlign AAlign)
        {
            bool result = false;
            switch (AAlign)
            {
                case TAlign.alTop:
                    {
                        result = C1.Top < C2.Top;
                        break;
                    }
                // Example: C1 bottom edge 200, C2 bottom edge 180: C1 goes first and takes the
                // lowest slot.
                case TAlign.alBottom:
                    {
                        result = C1.Top + C1.Height >= C2.Top + C2.Height;
                        break;
                    }
                case TAlign.alLeft:
                    {
                        result = C1.Left < C2.Left;
                        break;
                    }
                case TAlign.alRight:
                    {
                        result = C1.Left + C1.Width >= C2.Left + C2.Width;
                        break;
                    }
                case TAlign.alCustom:
                    {
                        result = Self.CustomAlignInsertBefore(C1, C2);
                        break;
                    }
                case TAlign.alNone:
                    {
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Positions one control. First, if the control is unaligned or its anchors differ from the
        /// anchors its alignment implies, it is placed by anchor arithmetic against the parent's
        /// original size. Then aligned controls take their slice of Rect, and Rect shrinks by the
        /// size actually accepted.
        /// </summary>
        private static void DoPosition([In] TWinControl Self, [In] ref TRect Rect, TControl Control, TAlign AAlign, TAlignInfo AlignInfo)
        {
            int X;
            int Y;
            int W;
            int H;
            // AnchorAlign gives the anchors each alignment implies; extra or missing anchors on an
            // aligned control are honoured first.
            if ((AAlign == TAlign.alNone || Control.Anchors != Borland.Vcl.Units.Controls.AnchorAlign[(int)(AAlign)]))
            {
                // A zero original parent size means no anchor rules have been recorded yet, so
                // anchor positioning is skipped.
                if ((Control.FOriginalParentSize.X != 0 && Control.FOriginalParentSize.Y != 0))
                {
                    X = Control.Left;
                    Y = Control.Top;
                    W = Control.Width;
                    H = Control.Height;
                    TPoint P;
                    // P is the parent's current client size: from its window if one exists,
                    // otherwise its Width and Height.
                    if (Control.Parent.HandleAllocated())
                        P = Control.Parent.ClientRect.BottomRight;
                    else
                        P = Borland.Vcl.Units.Types.Point(Control.Parent.Width, Control.Parent.Height);
                    // With both horizontal anchors, width = parent width - (original parent width
                    // - rule). With only the right anchor, left is computed the same way. Example:
                    // original width 400, rule 300, new width 500 gives 400.
                    if ((Control.Anchors & TAnchors.akRight) != 0)
                    {
                        if ((Control.Anchors & TAnchors.akLeft) != 0)
                            W = P.X - (Control.FOriginalParentSize.X - Control.FAnchorRules.X);
                        else
                            X = P.X - (Control.FOriginalParentSize.X - Control.FAnchorRules.X);
                    }
                    else
                    {
                        // With neither horizontal anchor, the stored rule is scaled by the
                        // new/original width and half the width is subtracted. Example: rule 200,
                        // original 400, new 500 gives 250 - W/2.
                        if ((Control.Anchors & TAnchors.akLeft) == 0)
                            X = Borland.Vcl.Units.Windows.MulDiv(Control.FAnchorRules.X, P.X, Control.FOriginalParentSize.X) - W / 2;
                    }

                    if ((Control.Anchors & TAnchors.akBottom) != 0)
                    {
                        if ((Control.Anchors & TAnchors.akTop) != 0)
                            H = P.Y - (Control.FOriginalParentSize.Y - Control.FAnchorRules.Y);
                        else
                            Y = P.Y - (Control.FOriginalParentSize.Y - Control.FAnchorRules.Y);
                    }
                    else
                    {
                        if ((Control.Anchors & TAnchors.akTop) == 0)
                            Y = Borland.Vcl.Units.Windows.MulDiv(Control.FAnchorRules.Y, P.Y, Control.FOriginalParentSize.Y) - H / 2;
                    }

                    // FAnchorMove is set only during this SetBounds call, and cleared in finally
                    // even if it throws.
                    Control.FAnchorMove = true;
                    try
                    {
                        Control.SetBounds(X, Y, W, H);
                    }
                    finally
                    {
                        Control.FAnchorMove = false;
                    }
                }

                // Unaligned controls are finished after the anchor step.
                if ((AAlign == TAlign.alNone))
                    return;
            }

            // Width comes from Rect unless Rect is inverted, or the control is left/right or
            // custom aligned and keeps its own width; these range tests depend on the declared
            // order of TAlign.
            W = Rect.Right - Rect.Left;
            if ((W < 0
            || ((AAlign >= TAlign.alLeft) && (AAlign < TAlign.alClient))
            || (AAlign == TAlign.alCustom)))
                W = Control.Width;
            // Height follows the same rule: top/bottom and custom aligned controls keep their own
            // height.
            H = Rect.Bottom - Rect.Top;
            if ((H < 0
            || ((AAlign >= TAlign.alTop) && (AAlign < TAlign.alLeft))
            || (AAlign == TAlign.alCustom)))
                H = Control.Height;
            X = Rect.Left;
            Y = Rect.Top;
            // Top and left controls are placed at the current edge and move it inward. Bottom and
            // right controls first move the far edge inward and are placed there. Custom controls
            // start from their current position and let the OnAlignPosition handler decide.
            switch (AAlign)
            {
                case TAlign.alTop:
                    {
                        Rect.Top += H;
                        break;
                    }
                case TAlign.alBottom:
                    {
                        Rect.Bottom -= H;
                        Y = Rect.Bottom;
                        break;
                    }
                case TAlign.alLeft:
                    {
                        Rect.Left += W;
                        break;
                    }
                case TAlign.alRight:
                    {
                        Rect.Right -= W;
                        X = Rect.Right;
                        break;
                    }
                case TAlign.alCustom:
                    {
                        X = Control.Left;
                        Y = Control.Top;
                        Self.CustomAlignPosition(Control, ref X, ref Y, ref W, ref H, ref Rect, AlignInfo);
                        break;
                    }
                case TAlign.alNone:
                    {
                        break;
                    }
            }
            Control.FAnchorMove = true;
            try
            {
                Control.SetBounds(X, Y, W, H);
            }
            finally
            {
                Control.FAnchorMove = false;
            }
            // If constraints changed the size, Rect gives back the difference. Example:
            // top-aligned, asked for 30 but given 25, so Rect.Top moves back by 5.
            if ((Control.Width != W || Control.Height != H))
            {
                switch (AAlign)
                {
                    case TAlign.alTop:
                        {
                            Rect.Top -= (H - Control.Height);
                            break;
                        }
                    case TAlign.alBottom:
                        {
                            Rect.Bottom += (H - Control.Height);
                            break;
                        }
                    case TAlign.alLeft:
                        {
                            Rect.Left -= (W - Control.Width);
                            break;
                        }
                    case TAlign.alRight:
                        {
                            Rect.Right += (W - Control.Width);
                            break;
                        }
                    case TAlign.alClient:
                        {
                            Rect.Right += (W - Control.Width);
                            Rect.Bottom += (H - Control.Height);
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// Handles one alignment pass. It collects the children with alignment AAlign, seeding the
        /// control that triggered the alignment first, sorts the rest in with InsertBefore, and
        /// then positions each in order with its index in TAlignInfo.
        /// </summary>
        private static void DoAlign([In] ref TRect Rect, [In] TWinControl Self, [In] ref AlignListState AlignState, TAlign AAlign)
        {
            int I;
            AlignState.AlignList.Clear();
            // The triggering control is seeded into the list before sorting, so the others are
            // sorted around it.
            if ((AlignState.AControl != null))
            {
                if (((AAlign == TAlign.alNone)
                || AlignState.AControl.Visible
                || ((TComponentHelper.get_ComponentState(AlignState.AControl) & TComponentState.csDesigning) != 0 && (AlignState.AControl.ControlStyle & TControlStyle.csNoDesignVisible) == 0))
                && (AlignState.AControl.Align == AAlign))
                    AlignState.AlignList.Add(AlignState.AControl);
            }

            // A child qualifies when it matches AAlign and counts as visible (unaligned controls
            // always count), is not a form being designed, and is not the seeded control.
            for (I = 0; I <= (Self.ControlCount - 1); I++)
            {
                TControl C = Self.get_Controls(I);
                if ((C.Align != AAlign))
                    continue;
                if (!((AAlign == TAlign.alNone)
                || C.Visible
                || ((C.ControlStyle & (TControlStyle.csAcceptsControls | TControlStyle.csNoDesignVisible)) == (TControlStyle.csAcceptsControls | TControlStyle.csNoDesignVisible))
                || ((TComponentHelper.get_ComponentState(C) & TComponentState.csDesigning) != 0 && (C.ControlStyle & TControlStyle.csNoDesignVisible) == 0)))
                    continue;
                // A designed form in the child list is left where it is.
                if ((C is TCustomForm) && (TComponentHelper.get_ComponentState(C) & TComponentState.csDesigning) != 0)
                    continue;
                if (object.Equals(C, AlignState.AControl))
                    continue;
                // Insertion sort: J stops at the first entry this control should precede, or at
                // the end of the list.
                int J = 0;
                while ((J < AlignState.AlignList.Count && !InsertBefore(Self, C, AlignState.AlignList[J] as TControl, AAlign)))
                {
                    J++;
                }

                AlignState.AlignList.Insert(J, C);
            }

            // Each control gets the shared list and its own index, which custom positioning can
            // inspect.
            TAlignInfo AlignInfo = default(TAlignInfo);
            for (I = 0; I <= (AlignState.AlignList.Count - 1); I++)
            {
                AlignInfo.AlignList = AlignState.AlignList;
                AlignInfo.ControlIndex = I;
                AlignInfo.Align = AAlign;
                DoPosition(Self, ref Rect, AlignState.AlignList[I] as TControl, AAlign, AlignInfo);
            }

        }

        /// <summary>
        /// Returns true as soon as any child is aligned or has anchors other than left and top;
        /// otherwise no pass is needed.
        /// </summary>
        private static bool AlignWork([In] TWinControl Self)
        {
            int I;
            for (I = Self.ControlCount - 1; I >= 0; I--)
            {
                if ((Self.get_Controls(I).Align != TAlign.alNone
                || Self.get_Controls(I).Anchors != (TAnchors.akLeft | TAnchors.akTop)))
                    return true;
            }

            return false;
        }

        private static bool SamePoint([In] TPoint P1, [In] TPoint P2)
        {
            return (P1.X == P2.X) && (P1.Y == P2.Y);
        }

        /// <summary>
        /// The design size must be streamed only when it differs from the ancestor's, or there is
        /// no ancestor, and some unaligned child has non-default anchors, because only those need
        /// it for anchor arithmetic.
        /// </summary>
        private static bool NeedsDesignSize([In] TWinControl Self, [In] ref FilerRecord LocalFiler)
        {
            int I;
            TControl C;
            int Count;
            // An equal ancestor design size makes storing redundant, so false is returned without
            // scanning.
            if ((LocalFiler.Filer.Ancestor == null || !SamePoint(Self.FDesignSize, (LocalFiler.Filer.Ancestor as TWinControl).FDesignSize)))
            {
                if ((Self.FControls != null))
                {
                    Count = Self.FControls.Count - 1;
                    for (I = 0; I <= Count; I++)
                    {
                        C = Self.FControls[I] as TControl;
                        if ((C.Align == TAlign.alNone) && (C.Anchors != (TAnchors.akLeft | TAnchors.akTop)))
                            return true;
                    }

                }

                if ((Self.FWinControls != null))
                {
                    Count = Self.FWinControls.Count - 1;
                    for (I = 0; I <= Count; I++)
                    {
                        C = Self.FWinControls[I] as TControl;
                        if ((C.Align == TAlign.alNone) && (C.Anchors != (TAnchors.akLeft | TAnchors.akTop)))
                            return true;
                    }

                }

            }

            return false;
        }

        /// <summary>
        /// Tests whether Query.Pos falls inside AControl and records it as the hit. Query.P holds
        /// the point relative to the control. At design time the control is hit unless it is hidden
        /// with csNoDesignVisible. At run time it must be visible, enabled or AllowDisabled, and
        /// must accept the point through CM_HITTEST.
        /// </summary>
        private static bool HitsControl([In] ref PointerQuery Query, TControl AControl)
        {
            Query.P = Borland.Vcl.Units.Types.Point(Query.Pos.X - AControl.Left, Query.Pos.Y - AControl.Top);
            // PtInRect is checked first, so the CM_HITTEST message is sent only when the point
            // lies inside the control.
            bool result = Borland.Vcl.Units.Types.PtInRect(AControl.ClientRect, Query.P)
                && ((((TComponentHelper.get_ComponentState(AControl) & TComponentState.csDesigning) != 0)
                    && (AControl.Visible || (AControl.ControlStyle & TControlStyle.csNoDesignVisible) == 0))
                || (AControl.Visible
                    && (AControl.Enabled || Query.AllowDisabled)
                    && (AControl.Perform(Borland.Vcl.Units.Messages.CM_HITTEST, 0, Borland.Vcl.Units.WinUtils.PointToLParam(Query.P)) != 0)));
            if ((result))
                Query.LControl = AControl;
            return result;
        }

        /// <summary>
        /// Offers a system command depth first to visible, enabled children: those with
        /// csMenuEvents receive WM_SYSCOMMAND, and windowed children are searched recursively. The
        /// first one that handles it stops the search.
        /// </summary>
        private static bool HandleSysCommand([In] ref TWMSysCommand Message, TWinControl Container)
        {
            bool result = false;
            if ((Container.Showing))
            {
                TControl Control;
                int I;
                for (I = 0; I <= (Container.ControlCount - 1); I++)
                {
                    Control = Container.get_Controls(I);
                    if (Control.Visible && Control.Enabled)
                    {
                        // A child's own nonzero reply ends the search before its descendants are
                        // tried.
                        if ((((Control.ControlStyle & TControlStyle.csMenuEvents) != 0) && (Control.Perform(Borland.Vcl.Units.Messages.WM_SYSCOMMAND, Message.OriginalMessage.WParam, Message.OriginalMessage.LParam) != 0))
                            || ((Control is TWinControl) && HandleSysCommand(ref Message, Control as TWinControl)))
                        {
                            result = true;
                            break;
                        }
                    }

                }

            }

            return result;
        }

        /// <summary>
        /// Copies the control's constraints, with zero meaning no limit, then lets the control's
        /// ConstrainedResize adjust them, which pulls in the control's own children.
        /// </summary>
        private static void GetChildConstraints(TControl Control, ref int MinWidth, ref int MinHeight, ref int MaxWidth, ref int MaxHeight)
        {
            if (((uint)Control.Constraints.MinWidth > 0u))
                MinWidth = (int)Control.Constraints.MinWidth;
            else
                MinWidth = 0;
            if (((uint)Control.Constraints.MinHeight > 0u))
                MinHeight = (int)Control.Constraints.MinHeight;
            else
                MinHeight = 0;
            if (((uint)Control.Constraints.MaxWidth > 0u))
                MaxWidth = (int)Control.Constraints.MaxWidth;
            else
                MaxWidth = 0;
            if (((uint)Control.Constraints.MaxHeight > 0u))
                MaxHeight = (int)Control.Constraints.MaxHeight;
            else
                MaxHeight = 0;
            // For a windowed child this reaches CalcConstraints again, so constraints are gathered
            // recursively through nested containers.
            Control.ConstrainedResize(ref MinWidth, ref MinHeight, ref MaxWidth, ref MaxHeight);
        }
        #endregion

        #region WinControlFactory Class
        /// <summary>
        /// Class-reference object for this control type: it records the instance type and the
        /// parent class, and constructs controls through CreateInstance.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class WinControlFactory : TControl.ControlClassBase
        {
            public WinControlFactory()
            {
                FInstanceTypeHandle = typeof(TWinControl).TypeHandle;
                FClassParent = TControl.ControlClassBase.ni;
            }

            static WinControlFactory()
            {
                nh = new WinControlFactory();
                RuntimeHelpers.RunClassConstructor(typeof(TWinControl).TypeHandle);
            }

            /// <summary>
            /// CreateParented uses this to build the control while FPendingParentWindow is set.
            /// </summary>
            public override object CreateInstance(System.ComponentModel.Component AOwner)
            {
                return new TWinControl(AOwner);
            }
        }
        #endregion
    }
}
