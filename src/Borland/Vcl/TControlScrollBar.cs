/*
 * Holds the state of one horizontal or vertical scroll bar of a TScrollingWinControl and keeps it
 * in step with the window's native scroll bar. Setters for settings that change how the bar looks
 * or how far it scrolls store the value, set FUpdateNeeded and call the control's
 * UpdateScrollBars. Update derives FCalcRange, the largest scroll position, as Range minus the
 * visible client size, and pushes range, page and position to Windows through SetScrollInfo. All
 * position changes in this class go through SetPosition, which clamps the value, scrolls the
 * control and resyncs the native thumb. Scroll messages come in through ScrollMessage, and with
 * AutoScroll on CalcAutoRange builds Range from the control's children. The nested
 * ControlScrollBarClass is the class factory that builds instances for a control and a kind, and
 * the remaining members pass persistence and object services to TPersistentHelper and
 * TObjectHelper.
 */
namespace Borland.Vcl
{
    using System;
    using Borland.Delphi;
    using Borland.Vcl.Units;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;

    [TUnitName("Borland.Vcl.Forms")]
    public partial class TControlScrollBar : MarshalByRefObject, IPersistent
    {
        [CLSCompliant(false), ComVisible(false)]
        public partial class ControlScrollBarClass : ClassFactoryBase
        {
            public ControlScrollBarClass()
            {
                this.FInstanceTypeHandle = typeof(Borland.Vcl.TControlScrollBar).TypeHandle;
            }

            /// <summary>
            /// Assigns a new factory to ny, then forces TControlScrollBar's own static constructor
            /// to run, which in turn runs the Forms unit's initialization.
            /// </summary>
            static ControlScrollBarClass()
            {
                ny = new Borland.Vcl.TControlScrollBar.ControlScrollBarClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.TControlScrollBar).TypeHandle);
            }

            /// <summary>
            /// Factory path for building a bar; it does the same as calling the internal
            /// constructor with this control and kind.
            /// </summary>
            internal virtual object CreateInstance(TScrollingWinControl AControl, TScrollBarKind AKind)
            {
                return new Borland.Vcl.TControlScrollBar(AControl, AKind);

            }
        }

        /// <summary>
        /// Sets the starting defaults: PageIncrement 80 and Increment a tenth of it (80 / 10 = 8),
        /// a 10 ms gap between smooth-scroll steps, 4 steps per smooth line scroll and 12 per
        /// smooth page scroll. The colour follows the parent, and FUpdateNeeded starts true so the
        /// first update applies every setting.
        /// </summary>
        internal TControlScrollBar(TScrollingWinControl AControl, TScrollBarKind AKind)
        {
            TPersistentHelper.Create(this);
            this.FControl = AControl;
            this.FKind = AKind;
            this.FPageIncrement = ((TScrollBarInc)(80));
            this.FIncrement = ((TScrollBarInc)((ushort)this.FPageIncrement / 10));
            this.FVisible = true;
            this.FDelay = 10;
            this.FLineDiv = 4;
            this.FPageDiv = 12;
            this.FColor = TColor.clBtnHighlight;
            this.FParentColor = true;
            this.FUpdateNeeded = true;

        }

        /// <summary>
        /// Rebuilds Range from the child controls only when the control has AutoScroll on; with it
        /// off Range is left as set. When AutoScrollEnabled says no, Range drops to 0, so the next
        /// Update leaves FCalcRange at 0 and nothing can scroll.
        /// </summary>
        internal void CalcAutoRange()
        {
            if (this.FControl.FAutoScroll)
            {
                if (this.FControl.AutoScrollEnabled())
                {
                    RangeMargins NewRange = default(RangeMargins);
                    NewRange.NewRange = 0;
                    NewRange.AlignMargin = 0;
                    // The do-while with stop raised by one visits indexes 0 to ControlCount-1 once
                    // each, and is skipped entirely when the control has no children.
                    int i = 0;
                    int stop = this.FControl.ControlCount - 1;
                    if (i <= stop)
                    {
                        stop++;
                        do
                        {
                            if (Kind == TScrollBarKind.sbHorizontal)
                            {
                                Borland.Vcl.TControlScrollBar.AddHorizontalExtent(ref NewRange, this, FControl.get_Controls(i));
                            }
                            else
                            {
                                Borland.Vcl.TControlScrollBar.AddVerticalExtent(ref NewRange, this, FControl.get_Controls(i));
                            }

                        }
                        while (++i != stop);
                    }

                    // Range = farthest far-side edge found + total size of children aligned to the
                    // far side + Margin. Example: a child at Left 100, Width 200 while Position is
                    // 50 gives 350; one alRight panel 40 wide and a Margin of 10 then give a Range
                    // of 400.
                    DoSetRange(NewRange.NewRange + NewRange.AlignMargin + Margin);
                }
                else
                {
                    DoSetRange(0);
                }
            }

        }

        /// <summary>
        /// Visible client length along this bar's direction: ClientHeight for a vertical bar,
        /// ClientWidth for a horizontal one, each corrected for the other bar. ControlSB true takes
        /// the client size as it is; otherwise AssumeSB true asks for the size with the other bar
        /// present, and false for the size without it.
        /// </summary>
        internal int ControlSize(bool ControlSB, bool AssumeSB)
        {
            ScrollBarState r = default(ScrollBarState);
            r.AssumeSB = AssumeSB;
            r.ControlSB = ControlSB;
            // BorderAdjust is 1 when any of the masked style bits are set on the window, else 0;
            // it is taken off the other bar's metric in GetScrollBarAdjustment.
            r.BorderAdjust = ((int)((((uint)(Windows.GetWindowLong(this.FControl.Handle, (-16))) & 8650752)) == 0 ? 0 : 1));
            int Result;
            if (this.Kind == TScrollBarKind.sbVertical)
            {
                // Example: ClientHeight 300 with the horizontal bar shown, its metric 17 and
                // BorderAdjust 0: ControlSize(false, false) gives 300 + 17 = 317, the height the
                // view would have without that bar.
                Result = FControl.ClientHeight + Borland.Vcl.TControlScrollBar.GetScrollBarAdjustment(this, ref r, Windows.SB_HORZ, 21);
            }
            else
            {
                Result = FControl.ClientWidth + Borland.Vcl.TControlScrollBar.GetScrollBarAdjustment(this, ref r, Windows.SB_VERT, 20);
            }

            return Result;

        }

        /// <summary>
        /// Clamps a negative Range to 0 and asks the control to refresh its bars so FCalcRange and
        /// the native bar follow. Unlike SetRange it leaves AutoScroll alone, which is why
        /// CalcAutoRange calls it.
        /// </summary>
        internal void DoSetRange(int Value)
        {
            this.FRange = Value;
            if (this.FRange < 0)
            {
                this.FRange = 0;
            }

            this.FControl.UpdateScrollBars();
        }

        /// <summary>
        /// An invisible bar reports 0, so callers treat its content as unscrolled.
        /// </summary>
        internal int GetScrollPos()
        {
            int Result = 0;
            if (this.@Visible)
            {
                Result = this.Position;
            }

            return Result;
        }

        /// <summary>
        /// True when the content is longer than the client area measured without the other bar, so
        /// this bar is needed even before the other bar takes space.
        /// </summary>
        internal bool NeedsScrollBarVisible()
        {
            return (this.FRange > this.ControlSize(false, false));
        }

        /// <summary>
        /// Increment is persisted only when Smooth is off, because with Smooth on Update recomputes
        /// it from PageIncrement.
        /// </summary>
        internal bool IsIncrementStored()
        {
            return !this.Smooth;
        }

        /// <summary>
        /// Applies one scroll message to Position. With Smooth on, codes 0 to 3 are animated as
        /// many small SetPosition calls; any other code, and any code with Smooth off, moves in one
        /// call. Codes 0 and 2 move backward and 1 and 3 forward.
        /// </summary>
        internal void ScrollMessage(ref TWMScroll Msg)
        {
            if (this.FSmooth && Msg.ScrollCode >= 0 && Msg.ScrollCode < 4)
            {
                uint Current = 0;
                uint Last;
                int Total;
                uint Elapsed;
                int StepSize;
                uint Delay;
                int Remainder;
                // Line codes split Increment into FLineDiv steps and page codes split
                // PageIncrement into FPageDiv steps; what the integer division drops is kept in
                // Remainder. With the defaults a line of 8 is 4 steps of 2 with nothing left, and
                // a page of 80 is 12 steps of 6 (72) plus a final 8.
                switch (Msg.ScrollCode)
                {
                    case 0:
                    case 1:
                        StepSize = (int)((uint)this.FIncrement / this.FLineDiv);
                        Remainder = (int)this.FIncrement % this.FLineDiv;
                        Total = this.FLineDiv;
                        break;
                    default:
                        Total = (int)this.FPageIncrement;
                        Remainder = Total % this.FPageDiv;
                        StepSize = Total / this.FPageDiv;
                        Total = this.FPageDiv;
                        break;
                }

                // Last starts at 0, so the first step's elapsed time is the whole tick count and
                // it normally runs at once; later steps sleep just long enough to keep FDelay
                // milliseconds between them.
                Last = 0;
                if (Total > 0)
                {
                    // The body runs exactly Total times: the post-decrement test passes while it
                    // reads 12 down to 2 and fails when it reads 1.
                    do
                    {
                        Current = Windows.GetTickCount();
                        {
                            Elapsed = Current - Last;
                            if (Elapsed < this.FDelay)
                            {
                                Delay = (uint)this.FDelay - Elapsed;
                                Thread.Sleep((int)Delay);
                            }

                        }

                        Last = Current;
                        // Each step moves by StepSize in the message's direction and then calls
                        // Update on the control, so each intermediate position is painted before
                        // the next step.
                        switch (Msg.ScrollCode)
                        {
                            case 0:
                                this.SetPosition(this.FPosition - StepSize);
                                break;
                            case 1:
                                this.SetPosition(this.FPosition + StepSize);
                                break;
                            case 2:
                                this.SetPosition(this.FPosition - StepSize);
                                break;
                            case 3:
                                this.SetPosition(this.FPosition + StepSize);
                                break;
                        }

                        ((TWinControl)this.FControl).Update();
                    }
                    while ((Total-- > 1));
                }

                // The dropped part is added in one last jump, so the total moved equals Increment
                // or PageIncrement. SetPosition still clamps, so near either end the last steps
                // may move less or not at all.
                if (Remainder > 0)
                {
                    switch (Msg.ScrollCode)
                    {
                        case 0:
                            this.SetPosition(this.FPosition - Remainder);
                            break;
                        case 1:
                            this.SetPosition(this.FPosition + Remainder);
                            break;
                        case 2:
                            this.SetPosition(this.FPosition - Remainder);
                            break;
                        case 3:
                            this.SetPosition(this.FPosition + Remainder);
                            break;
                    }
                }
            }
            else
            {
                switch (Msg.ScrollCode)
                {
                    case 0:
                        // Without Smooth, line codes move by Increment and page codes by the full
                        // visible size from ControlSize(true, false), not by PageIncrement.
                        this.SetPosition(this.FPosition - (ushort)this.FIncrement);
                        break;
                    case 1:
                        this.SetPosition(this.FPosition + (ushort)this.FIncrement);
                        break;
                    case 2:
                        this.SetPosition(this.FPosition - this.ControlSize(true, false));
                        break;
                    case 3:
                        this.SetPosition(this.FPosition + this.ControlSize(true, false));
                        break;
                    // Codes 4 and 5 jump to the thumb. The position carried in the message is used
                    // only while FCalcRange fits in a short; above short.MaxValue the live thumb
                    // position is read from the window instead.
                    case 4:
                        if (this.FCalcRange > short.MaxValue)
                        {
                            this.SetPosition(Borland.Vcl.TControlScrollBar.GetThumbTrackPosition(ref Msg, this));
                        }
                        else
                        {
                            this.SetPosition(Msg.Pos);
                        }

                        break;
                    case 5:
                        // Code 5 moves the content only when Tracking is on; otherwise it is
                        // ignored.
                        if (this.FTracking)
                        {
                            if (this.FCalcRange > short.MaxValue)
                            {
                                this.SetPosition(Borland.Vcl.TControlScrollBar.GetThumbTrackPosition(ref Msg, this));
                            }
                            else
                            {
                                this.SetPosition(Msg.Pos);
                            }
                        }

                        break;
                    case 6:
                        // Code 6 goes to the start and code 7 to FCalcRange, the largest valid
                        // position.
                        this.SetPosition(0);
                        break;
                    case 7:
                        this.SetPosition(this.FCalcRange);
                        break;
                }
            }

        }

        /// <summary>
        /// A request of 0 means the system size: for the refresh the field briefly holds the metric
        /// taken from ab.SysConsts for this Kind, so UpdateScrollBars works with a real size, then
        /// goes back to 0 so the stored value stays the default. A repeated 0 is ignored because
        /// the field already reads 0.
        /// </summary>
        internal void SetButtonSize(int Value)
        {
            if (Value != ButtonSize)
            {
                var Requested = Value;
                if (Requested == 0)
                {
                    Value = MultiMon.GetSystemMetrics(ab.SysConsts[(int)Kind]);
                }

                this.FButtonSize = Value;
                this.FUpdateNeeded = true;
                this.FControl.UpdateScrollBars();
                if (Requested == 0)
                {
                    this.FButtonSize = 0;
                }
            }
        }

        /// <summary>
        /// Choosing a colour explicitly stops following the parent colour and marks the bar for
        /// update.
        /// </summary>
        internal void SetColor(TColor Value)
        {
            if (Value != this.Color)
            {
                this.FColor = Value;
                this.FParentColor = false;
                this.FUpdateNeeded = true;
                this.FControl.UpdateScrollBars();
            }
        }

        internal void SetParentColor(bool Value)
        {
            if (this.ParentColor != Value)
            {
                this.FParentColor = Value;
                if (Value)
                {
                    this.Color = TColor.clBtnHighlight;
                }
            }
        }

        /// <summary>
        /// While the control is being read from a stream the value is stored unclamped and nothing
        /// scrolls; a later Update passes FPosition back through this method, which then clamps and
        /// applies it.
        /// </summary>
        internal void SetPosition(int Value)
        {
            if ((TComponentHelper.get_ComponentState(this.FControl) & TComponentState.csReading) != 0)
            {
                this.FPosition = Value;
            }
            else
            {
                // Clamps to 0..FCalcRange, testing the upper bound first; with FCalcRange 0 every
                // value ends at 0.
                if (Value > this.FCalcRange)
                {
                    Value = this.FCalcRange;
                }
                else if (Value < 0)
                {
                    Value = 0;
                }

                ushort Code;
                if (this.Kind == TScrollBarKind.sbHorizontal)
                {
                    Code = Windows.SB_HORZ;
                }
                else
                {
                    Code = Windows.SB_VERT;
                }

                // The control is scrolled by old minus new on this bar's axis: going from 100 to
                // 130 calls ScrollBy with -30.
                if (Value != this.FPosition)
                {
                    int old = this.FPosition;
                    this.FPosition = Value;
                    if (this.Kind == TScrollBarKind.sbHorizontal)
                    {
                        this.FControl.ScrollBy(old - Value, 0);
                    }
                    else
                    {
                        this.FControl.ScrollBy(0, old - Value);
                    }

                    // At design time a moved position is reported to the designer as a
                    // modification; the form is the nearest one up the parent chain, since TopForm
                    // is false.
                    if ((TComponentHelper.get_ComponentState(this.FControl) & TComponentState.csDesigning) != 0)
                    {
                        TCustomForm ParentForm = Borland.Vcl.Units.Forms.GetParentForm(this.FControl, false);
                        if ((ParentForm != null) && ParentForm.@Designer != null)
                        {
                            ((IDesignerNotify)ParentForm.@Designer).@Modified();
                        }
                    }
                }

                // This check runs even when Position did not change, so a native thumb that
                // differs from FPosition is set back to it.
                if (Windows.GetScrollPos(this.FControl.Handle, Code) != this.FPosition)
                {
                    Windows.SetScrollPos(this.FControl.Handle, Code, this.FPosition, LongBool.True);
                }
            }

        }

        /// <summary>
        /// Setting Range explicitly switches AutoScroll off on the control and sets FScaled, so
        /// CalcAutoRange no longer replaces the value.
        /// </summary>
        internal void SetRange(int Value)
        {
            this.FControl.FAutoScroll = false;
            this.FScaled = true;
            this.DoSetRange(Value);
        }

        /// <summary>
        /// Same 0-means-system-size handling as SetButtonSize, with the metric taken from
        /// ac.SysConsts for this Kind.
        /// </summary>
        internal void SetSize(int Value)
        {
            if (Value != Size)
            {
                var Requested = Value;
                if (Requested == 0)
                {
                    Value = MultiMon.GetSystemMetrics(ac.SysConsts[(int)Kind]);
                }

                this.FSize = Value;
                this.FUpdateNeeded = true;
                this.FControl.UpdateScrollBars();
                if (Requested == 0)
                {
                    this.FSize = 0;
                }
            }
        }

        /// <summary>
        /// Style takes effect only through the refresh; FUpdateNeeded is set here and cleared again
        /// by Update.
        /// </summary>
        internal void SetStyle(TScrollBarStyle Value)
        {
            if (this.Style != Value)
            {
                this.FStyle = Value;
                this.FUpdateNeeded = true;
                this.FControl.UpdateScrollBars();
            }
        }

        internal void SetThumbSize(int Value)
        {
            if (Value != ThumbSize)
            {
                this.FThumbSize = Value;
                this.FUpdateNeeded = true;
                this.FControl.UpdateScrollBars();
            }
        }

        /// <summary>
        /// Refreshes the bars even when the value is unchanged, and does not set FUpdateNeeded.
        /// </summary>
        internal void SetVisible(bool Value)
        {
            this.FVisible = Value;
            this.FControl.UpdateScrollBars();
        }

        /// <summary>
        /// Range is persisted only when AutoScroll is off; otherwise CalcAutoRange rebuilds it.
        /// </summary>
        internal bool IsRangeStored()
        {
            return !this.FControl.AutoScroll;
        }

        /// <summary>
        /// Pushes this bar's state to the window. FCalcRange is Range minus the client size,
        /// floored at 0, and stays 0 for an invisible bar; Range 1000 with a client height of 400
        /// gives FCalcRange 600.
        /// </summary>
        internal unsafe void Update(bool ControlSB, bool AssumeSB)
        {
            this.FCalcRange = 0;
            ushort Code = Windows.SB_HORZ;
            if (this.Kind == TScrollBarKind.sbVertical)
            {
                Code = Windows.SB_VERT;
            }

            if (this.@Visible)
            {
                this.FCalcRange = this.get_Range() - this.ControlSize(ControlSB, AssumeSB);
                if (this.FCalcRange < 0)
                {
                    this.FCalcRange = 0;
                }
            }

            tagSCROLLINFO si = default(tagSCROLLINFO);
            si.cbSize = ((uint)(sizeof(tagSCROLLINFO)));
            si.fMask = (uint)Windows.SIF_ALL;
            si.nMin = 0;
            if (this.FCalcRange > 0)
            {
                si.nMax = this.get_Range();
            }
            else
            {
                si.nMax = 0;
            }

            // With nMax = Range and a page of size + 1, the window's largest thumb position, nMax
            // - nPage + 1, is 1000 - 401 + 1 = 600, the same as FCalcRange; when nothing can
            // scroll nMax is 0.
            si.nPage = (uint)(this.ControlSize(ControlSB, AssumeSB) + 1);
            si.nPos = this.FPosition;
            si.nTrackPos = this.FPosition;
            // After the native call, SetPosition clamps Position to the new FCalcRange and scrolls
            // the control if the range shrank below it.
            this.FUpdateNeeded = false;
            Windows.SetScrollInfo(this.FControl.Handle, Code, ref si, LongBool.True);
            SetPosition(FPosition);
            // PageIncrement becomes 90% of the full client size: 400 gives 360, and with Smooth on
            // Increment follows at a tenth, 36. Both pass through ushort casts, so they are cut to
            // 16 bits.
            this.FPageIncrement = ((TScrollBarInc)((ushort)(this.ControlSize(true, false) * 9 / 10)));
            if (this.Smooth)
            {
                this.FIncrement = ((TScrollBarInc)((ushort)this.FPageIncrement / 10));
            }

        }

        /// <summary>
        /// Copies Visible, Range, Position and Increment from another TControlScrollBar; any other
        /// source goes to TPersistentHelper.Assign. Range goes through set_Range, so the copy also
        /// turns AutoScroll off on this bar's control, and Position is clamped against this bar's
        /// current FCalcRange.
        /// </summary>
        public virtual void Assign(MarshalByRefObject Source)
        {
            if (Source is TControlScrollBar)
            {
                this.Visible = ((TControlScrollBar)Source).@Visible;
                this.set_Range(((TControlScrollBar)Source).get_Range());
                this.Position = ((TControlScrollBar)Source).Position;
                this.set_Increment(((TControlScrollBar)Source).FIncrement);
            }
            else
            {
                TPersistentHelper.Assign(this, Source);
            }

        }

        /// <summary>
        /// For a shown horizontal bar, moves to 0 for left-to-right scroll bars and to Range for
        /// right-to-left ones; SetPosition caps Range at FCalcRange, so the latter lands at the far
        /// end.
        /// </summary>
        public void ChangeBiDiPosition()
        {
            if (this.Kind == TScrollBarKind.sbHorizontal && this.IsScrollBarVisible())
            {
                if (!FControl.UseRightToLeftScrollBar())
                {
                    this.Position = 0;
                }
                else
                {
                    this.Position = this.get_Range();
                }
            }
        }

        [Browsable(false)]
        public TScrollBarKind Kind
        {
            get
            {
                return this.FKind;
            }
        }

        /// <summary>
        /// Visible alone is not enough: the window must also have the style bit for this bar's
        /// kind, so a bar the window currently lacks reports false.
        /// </summary>
        public bool IsScrollBarVisible()
        {
            int Mask = 1048576;
            if (Kind == TScrollBarKind.sbVertical)
            {
                Mask = 2097152;
            }

            int Shown;
            if (this.Visible && (((uint)(Windows.GetWindowLong(this.FControl.Handle, (-16)))) & ((uint)(Mask))) != 0)
            {
                Shown = 1;
            }
            else
            {
                Shown = 0;
            }
            return Shown != 0;
        }

        /// <summary>
        /// Reads 0 whenever the bar is not Visible, as GetScrollPos does.
        /// </summary>
        [Browsable(false)]
        public int ScrollPos
        {
            get
            {
                return this.GetScrollPos();
            }

        }

        [Browsable(true), DefaultValue(0)]
        public int ButtonSize
        {
            get
            {
                return this.FButtonSize;
            }

            set
            {
                this.SetButtonSize(value);
            }
        }

        [Browsable(true), DefaultValue((int)TColor.clBtnHighlight)]
        public TColor Color
        {
            get
            {
                return this.FColor;
            }

            set
            {
                this.SetColor(value);
            }
        }

        /// <summary>
        /// Setting Increment stores the raw value without a refresh, and with Smooth on the next
        /// Update overwrites it.
        /// </summary>
        public TScrollBarInc get_Increment()
        {
            return this.FIncrement;
        }

        public void set_Increment(TScrollBarInc Value)
        {
            this.FIncrement = Value;
        }

        public bool stored_Increment()
        {
            return this.IsIncrementStored();
        }

        /// <summary>
        /// Margin is used only by CalcAutoRange; setting it triggers no recalculation.
        /// </summary>
        [DefaultValue((short)0), Browsable(true)]
        public ushort Margin
        {
            get
            {
                return this.FMargin;
            }

            set
            {
                this.FMargin = value;
            }
        }

        [DefaultValue((short)(-1)), Browsable(true)]
        public bool ParentColor
        {
            get
            {
                return this.FParentColor;
            }

            set
            {
                this.SetParentColor(value);
            }
        }

        [DefaultValue(0), Browsable(true)]
        public int Position
        {
            get
            {
                return this.FPosition;
            }

            set
            {
                this.SetPosition(value);
            }
        }

        public int get_Range()
        {
            return this.FRange;
        }

        public void set_Range(int Value)
        {
            this.SetRange(Value);
        }

        public bool stored_Range()
        {
            return this.IsRangeStored();
        }

        /// <summary>
        /// Changing Smooth neither refreshes nor recomputes Increment; the new mode applies from
        /// the next scroll message and the next Update.
        /// </summary>
        [Browsable(true), DefaultValue((short)0)]
        public bool Smooth
        {
            get
            {
                return this.FSmooth;
            }

            set
            {
                this.FSmooth = value;
            }
        }

        [Browsable(true), DefaultValue(0)]
        public int Size
        {
            get
            {
                return this.FSize;
            }

            set
            {
                this.SetSize(value);
            }
        }

        [Browsable(true), DefaultValue((short)0)]
        public TScrollBarStyle Style
        {
            get
            {
                return this.@FStyle;
            }

            set
            {
                this.SetStyle(value);
            }
        }

        [Browsable(true), DefaultValue(0)]
        public int ThumbSize
        {
            get
            {
                return this.FThumbSize;
            }

            set
            {
                this.SetThumbSize(value);
            }
        }

        /// <summary>
        /// Tracking only decides whether code 5 messages move the content in ScrollMessage.
        /// </summary>
        [DefaultValue((short)0), Browsable(true)]
        public bool Tracking
        {
            get
            {
                return this.FTracking;
            }

            set
            {
                this.FTracking = value;
            }
        }

        [Browsable(true), DefaultValue((short)(-1))]
        public bool Visible
        {
            get
            {
                return this.@FVisible;
            }

            set
            {
                this.SetVisible(value);
            }
        }

        /// <summary>
        /// The explicit IPersistent members forward to these virtual methods, so an override
        /// changes both call paths.
        /// </summary>
        protected internal virtual void @AssignTo(MarshalByRefObject Dest)
        {
            TPersistentHelper.AssignTo(this, Dest);
        }

        void IPersistent.AssignTo(MarshalByRefObject Dest)
        {
            this.AssignTo(Dest);
        }

        protected internal virtual void @DefineProperties(TFiler Filer)
        {
            TPersistentHelper.DefineProperties(this, Filer);
        }

        void IPersistent.DefineProperties(TFiler Filer)
        {
            this.DefineProperties(Filer);
        }

        protected internal virtual MarshalByRefObject GetOwner()
        {
            return TPersistentHelper.GetOwner(this);
        }

        MarshalByRefObject IPersistent.GetOwner()
        {
            return this.GetOwner();
        }

        public virtual string GetNamePath()
        {
            return TPersistentHelper.GetNamePath(this);
        }

        public virtual IDesignerNotify GetRootDesigner()
        {
            return TPersistentHelper.GetRootDesigner(this);
        }

        /// <summary>
        /// The object services from here on delegate to TObjectHelper; the static ones take the
        /// class factory as Self instead of an instance.
        /// </summary>
        public void @Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(Borland.Delphi.ClassFactoryBase))]
        public Borland.Delphi.ClassFactoryBase ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(4u)]
        public static string ClassName(TControlScrollBar.ControlScrollBarClass Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(TControlScrollBar.ControlScrollBarClass Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(Borland.Delphi.ClassFactoryBase))]
        public static Borland.Delphi.ClassFactoryBase ClassParent(TControlScrollBar.ControlScrollBarClass Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(TControlScrollBar.ControlScrollBarClass Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(TControlScrollBar.ControlScrollBarClass Self, Borland.Delphi.ClassFactoryBase AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4u)]
        public static System.Reflection.MemberInfo MethodAddress(TControlScrollBar.ControlScrollBarClass Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(TControlScrollBar.ControlScrollBarClass Self, System.Reflection.MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }

        public object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Folds one child into the horizontal range; hidden children count for nothing. alLeft
        /// children always count, and alNone children only when anchored left but not right; adding
        /// Position to their right edge turns the view-relative Left into a content coordinate.
        /// alRight children add their width to AlignMargin, and any other alignment is ignored.
        /// </summary>
        private static void AddHorizontalExtent([In] ref RangeMargins r, [In] TControlScrollBar Self, TControl Control)
        {
            if (Control.@Visible)
            {
                switch (Control.Align)
                {
                    case TAlign.alNone:
                    case TAlign.alLeft:
                        if (Control.Align != TAlign.alLeft && (Control.Anchors & (TAnchors.akLeft | TAnchors.akRight)) != TAnchors.akLeft)
                        {
                            break;
                        }

                        int Value = Self.FPosition + Control.Left + Control.Width;
                        r.NewRange = System.Math.Max(r.NewRange, Value);
                        break;
                    case TAlign.alRight:
                        r.AlignMargin = r.AlignMargin + Control.Width;
                        break;
                }
            }

        }

        /// <summary>
        /// Vertical counterpart of AddHorizontalExtent: alTop children, and alNone children
        /// anchored top but not bottom, extend NewRange to their bottom edge plus Position;
        /// alBottom children add their height to AlignMargin.
        /// </summary>
        private static void AddVerticalExtent([In] ref RangeMargins r, [In] TControlScrollBar Self, TControl Control)
        {
            if (Control.@Visible)
            {
                switch (Control.Align)
                {
                    case TAlign.alNone:
                    case TAlign.alTop:
                        if (Control.Align != TAlign.alTop && (Control.Anchors & (TAnchors.akTop | TAnchors.akBottom)) != TAnchors.akTop)
                        {
                            break;
                        }

                        int Value = Self.FPosition + Control.Top + Control.Height;
                        r.NewRange = System.Math.Max(r.NewRange, Value);
                        break;
                    case TAlign.alBottom:
                        r.AlignMargin = r.AlignMargin + Control.Height;
                        break;
                }
            }

        }

        /// <summary>
        /// Tests the window's style bit for the bar named by Code; ControlSize passes the other
        /// bar's code, not this bar's.
        /// </summary>
        private static bool HasWindowScrollBar([In] TControlScrollBar Self, ushort Code)
        {
            int Mask = 1048576;
            if (Code == Windows.SB_VERT)
            {
                Mask = 2097152;
            }

            return (((uint)(Windows.GetWindowLong(Self.FControl.Handle, (-16)))) & ((uint)(Mask))) != 0;
        }

        /// <summary>
        /// Correction for the other bar: 0 when ControlSB is set or when the assumption already
        /// matches the window. Assuming a bar the window lacks subtracts metric minus BorderAdjust;
        /// assuming none while the window has one adds the same amount back.
        /// </summary>
        private static int GetScrollBarAdjustment([In] TControlScrollBar Self, [In] ref ScrollBarState r, ushort Code, ushort Metric)
        {
            int Result = 0;
            if (!r.ControlSB)
            {
                if (r.AssumeSB && !Borland.Vcl.TControlScrollBar.HasWindowScrollBar(Self, Code))
                {
                    Result = 0 - (MultiMon.GetSystemMetrics(Metric) - r.BorderAdjust);
                }
                else if (!r.AssumeSB && Borland.Vcl.TControlScrollBar.HasWindowScrollBar(Self, Code))
                {
                    Result = MultiMon.GetSystemMetrics(Metric) - r.BorderAdjust;
                }
            }

            return Result;
        }

        /// <summary>
        /// Asks the window for the thumb's live track position and falls back to Msg.Pos when
        /// GetScrollInfo fails.
        /// </summary>
        private static int GetThumbTrackPosition([In] ref TWMScroll Msg, [In] TControlScrollBar Self)
        {
            int Result;
            unsafe
            {
                int Code;
                tagSCROLLINFO si = default(tagSCROLLINFO);
                si.cbSize = ((uint)(sizeof(tagSCROLLINFO)));
                si.fMask = (uint)Windows.SIF_TRACKPOS;
                Code = Windows.SB_HORZ;
                if (Self.FKind == TScrollBarKind.sbVertical)
                {
                    Code = Windows.SB_VERT;
                }

                Result = Msg.Pos;
                if (Windows.GetScrollInfo(Self.FControl.Handle, Code, ref si) != LongBool.False)
                {
                    Result = si.nTrackPos;
                }

            }

            return Result;
        }

        /// <summary>
        /// Runs the Forms unit's static constructor first, which initializes the units it uses and
        /// creates Application and Screen.
        /// </summary>
        static TControlScrollBar()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Forms).TypeHandle);
        }
    }

}
