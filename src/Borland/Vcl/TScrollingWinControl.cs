/*
 * A windowed control that owns a horizontal and a vertical scroll bar. It recomputes their ranges
 * from its children through CalcAutoRange, unless a nesting counter suppresses that. It pushes bar
 * state to the window through UpdateScrollBars after the window is created and on every resize.
 * AdjustClientRect shifts child layout by the scroll positions, ScrollInView moves those
 * positions, and WM_HSCROLL/WM_VSCROLL messages are routed to the bars. DisableAutoRange and
 * EnableAutoRange must be called in pairs; the ranges are recomputed once the count returns to
 * zero.
 */
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// A windowed control with a horizontal and a vertical TControlScrollBar. With AutoScroll the
    /// ranges follow the children; the client rect is shifted by the scroll positions.
    /// </summary>
    [TUnitName("Borland.Vcl.Forms")]
    public class TScrollingWinControl : TWinControl
    {
        internal TControlScrollBar FHorzScrollBar;
        internal TControlScrollBar FVertScrollBar;
        internal bool FAutoScroll;
        /// <summary>
        /// Nesting depth of DisableAutoRange calls; CalcAutoRange does its work only while this is
        /// zero or below.
        /// </summary>
        internal int FAutoRangeCount;
        /// <summary>
        /// Re-entry guard while the bars are being updated, for example through WMSize, which calls
        /// UpdateScrollBars again.
        /// </summary>
        internal bool FUpdatingScrollBars;

        public TScrollingWinControl(Component AOwner) : base(AOwner)
        {
            this.FHorzScrollBar = new TControlScrollBar(this, TScrollBarKind.sbHorizontal);
            this.FVertScrollBar = new TControlScrollBar(this, TScrollBarKind.sbVertical);
            // AutoScroll starts on, matching its DefaultValue(true).
            this.FAutoScroll = true;
        }

        /// <summary>
        /// No auto range while the control sizes itself or a dock manager lays out its children.
        /// </summary>
        protected internal virtual bool AutoScrollEnabled()
        {
            return !this.AutoSize && !(this.DockSite && this.UseDockManager);
        }

        internal void CalcAutoRange()
        {
            // Skipped while auto range is disabled; EnableAutoRange catches up when the count
            // falls back to zero.
            if (this.FAutoRangeCount <= 0)
            {
                this.FHorzScrollBar.CalcAutoRange();
                this.FVertScrollBar.CalcAutoRange();
            }
        }

        public void DisableAutoRange()
        {
            this.FAutoRangeCount++;
        }

        public void EnableAutoRange()
        {
            // An EnableAutoRange without a matching Disable is ignored, so the count never drops
            // below zero.
            if (this.FAutoRangeCount > 0)
            {
                this.FAutoRangeCount--;
                if (this.FAutoRangeCount == 0)
                    this.CalcAutoRange();
            }
        }

        /// <summary>
        /// A bar whose window bar is needed takes room from the other one, so that one is updated
        /// assuming the first is shown.
        /// </summary>
        internal void UpdateScrollBars()
        {
            // There is nothing to update before the window exists; CreateWnd calls this again once
            // it does.
            if (!this.FUpdatingScrollBars && this.HandleAllocated())
            {
                this.FUpdatingScrollBars = true;
                try
                {
                    // The bar already known to be needed is updated last in each branch; when
                    // neither is needed, the vertical bar goes first.
                    if (this.FVertScrollBar.NeedsScrollBarVisible())
                    {
                        this.FHorzScrollBar.Update(false, true);
                        this.FVertScrollBar.Update(true, false);
                    }
                    else if (this.FHorzScrollBar.NeedsScrollBarVisible())
                    {
                        this.FVertScrollBar.Update(false, true);
                        this.FHorzScrollBar.Update(true, false);
                    }
                    else
                    {
                        this.FVertScrollBar.Update(false, false);
                        this.FHorzScrollBar.Update(true, false);
                    }
                }
                finally
                {
                    // The flag is cleared even if an update throws; otherwise every later call
                    // would be skipped.
                    this.FUpdatingScrollBars = false;
                }
            }
        }

        /// <summary>
        /// The client rect covers the whole scroll range, moved by the current positions, so aligned
        /// children are placed in content coordinates.
        /// </summary>
        protected internal override void AdjustClientRect(ref TRect Rect)
        {
            // Example: horizontal position 50, range 800, client width 300 gives a rect that
            // starts at x = -50 and is 800 wide. With range 0, as after AutoScroll is turned off,
            // the width is just the client width.
            Rect = Types.Bounds(-this.FHorzScrollBar.Position, -this.FVertScrollBar.Position,
                Math.Max(this.FHorzScrollBar.get_Range(), this.ClientWidth), Math.Max(this.FVertScrollBar.get_Range(), this.ClientHeight));
            base.AdjustClientRect(ref Rect);
        }

        protected internal override void AlignControls(TControl AControl, ref TRect Rect)
        {
            // Aligning moves children, and each move could trigger a range recalculation;
            // disabling auto range here defers it to a single CalcAutoRange when EnableAutoRange
            // runs.
            this.DisableAutoRange();
            try
            {
                base.AlignControls(AControl, ref Rect);
            }
            finally
            {
                this.EnableAutoRange();
            }
        }

        protected internal override void CreateWnd()
        {
            base.CreateWnd();
            this.UpdateScrollBars();
        }

        /// <summary>
        /// Scrolls so that AControl, a control inside this one, is fully in the client area where it
        /// fits; otherwise its top-left corner is shown.
        /// </summary>
        public void ScrollInView(TControl AControl)
        {
            // A window handle is needed because the position is found through screen-to-client
            // conversion.
            if (AControl == null || !AControl.Visible || !this.HandleAllocated())
                return;
            TControl C = AControl;
            // Walks up the parent chain; only controls nested somewhere inside this one are
            // scrolled to.
            while (C != null && !object.Equals(C.Parent, this))
                C = C.Parent;
            if (C == null)
                return;
            // P is AControl's top-left corner in this control's client coordinates.
            TPoint P = this.ScreenToClient(AControl.ClientToScreen(Types.Point(0, 0)));
            ScrollBarInView(this.FHorzScrollBar, P.X, AControl.Width, this.ClientWidth);
            ScrollBarInView(this.FVertScrollBar, P.Y, AControl.Height, this.ClientHeight);
        }

        private static void ScrollBarInView(TControlScrollBar Bar, int Start, int Size, int Client)
        {
            // A negative Start scrolls back so the near edge lands at 0. For overflow, with Start
            // 250, Size 100 and Client 300, the shift is min(250, 50) = 50, so the control ends up
            // at 200..300. With Size 400 the shift is min(250, 350) = 250, which puts the top-left
            // at 0.
            if (Start < 0)
                Bar.Position = Bar.Position + Start;
            else if (Start + Size > Client)
                Bar.Position = Bar.Position + Math.Min(Start, Start + Size - Client);
        }

        /// <summary>
        /// Called when focus moves to AControl; scrolls it into view with AutoScroll on.
        /// </summary>
        protected internal void AutoScrollInView(TControl AControl)
        {
            // Does nothing while either this control or AControl is still loading.
            if (AControl != null && this.FAutoScroll
                && (TComponentHelper.get_ComponentState(AControl) & TComponentState.csLoading) == 0
                && (TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0)
                this.ScrollInView(AControl);
        }

        /// <summary>
        /// A bar message from the window's own bar (no bar control) goes to the matching
        /// TControlScrollBar; from a scroll-bar control, to the inherited handling.
        /// </summary>
        [MessageMethod(Messages.WM_HSCROLL)]
        public override void WMHScroll(ref TWMScroll Message)
        {
            // A hidden own bar also falls through to the inherited handling.
            if (Message.ScrollBar == 0 && this.FHorzScrollBar.Visible)
                this.FHorzScrollBar.ScrollMessage(ref Message);
            else
                base.WMHScroll(ref Message);
        }

        [MessageMethod(Messages.WM_VSCROLL)]
        public override void WMVScroll(ref TWMScroll Message)
        {
            if (Message.ScrollBar == 0 && this.FVertScrollBar.Visible)
                this.FVertScrollBar.ScrollMessage(ref Message);
            else
                base.WMVScroll(ref Message);
        }

        [MessageMethod(Messages.WM_SIZE)]
        public override void WMSize(ref TWMSize Message)
        {
            // The base handler runs first, so the new client size is in place before the ranges
            // and bars are recomputed.
            base.WMSize(ref Message);
            this.CalcAutoRange();
            this.UpdateScrollBars();
        }

        [Browsable(true), DefaultValue(true)]
        public bool AutoScroll
        {
            get
            {
                return this.FAutoScroll;
            }

            set
            {
                if (value != this.FAutoScroll)
                {
                    this.FAutoScroll = value;
                    // Turning AutoScroll off zeroes both ranges, so AdjustClientRect falls back to
                    // the plain client size.
                    if (value)
                        this.CalcAutoRange();
                    else
                    {
                        this.FHorzScrollBar.set_Range(0);
                        this.FVertScrollBar.set_Range(0);
                    }
                }
            }
        }

        [Browsable(true)]
        public TControlScrollBar HorzScrollBar
        {
            get
            {
                return this.FHorzScrollBar;
            }

            set
            {
                // Copies the settings into the owned bar instead of replacing it, so
                // FHorzScrollBar stays the bar created for this control.
                this.FHorzScrollBar.Assign(value);
            }
        }

        [Browsable(true)]
        public TControlScrollBar VertScrollBar
        {
            get
            {
                return this.FVertScrollBar;
            }

            set
            {
                // Copies into the owned vertical bar, just as HorzScrollBar does.
                this.FVertScrollBar.Assign(value);
            }
        }

        /// <summary>
        /// Creates TScrollingWinControl instances on request; the shared Instance is built in the
        /// static constructor, and its class parent is WinControlFactory.nh.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class ScrollingControlClassFactory : TWinControl.WinControlFactory
        {
            public static ScrollingControlClassFactory Instance;

            public ScrollingControlClassFactory()
            {
                this.FInstanceTypeHandle = typeof(TScrollingWinControl).TypeHandle;
                this.FClassParent = TWinControl.WinControlFactory.nh;
            }

            static ScrollingControlClassFactory()
            {
                Instance = new TScrollingWinControl.ScrollingControlClassFactory();
                // Makes sure the outer class's static constructor, which initializes the Forms
                // unit class, has run.
                RuntimeHelpers.RunClassConstructor(typeof(TScrollingWinControl).TypeHandle);
            }

            public override object CreateInstance(Component AOwner)
            {
                return new TScrollingWinControl(AOwner);
            }
        }

        static TScrollingWinControl()
        {
            // Initializes the Forms unit class before this type is used.
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Forms).TypeHandle);
        }
    }
}
