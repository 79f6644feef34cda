using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Borland.Vcl
{
    public partial class TControl
    {
        #region Fields
        protected internal TDragMode FDragMode;
        protected internal TDragKind FDragKind;
        protected internal TCursor FDragCursor;
        protected internal TWinControl FHostDockSite;
        protected internal TDockOrientation FDockOrientation;
        protected internal TWinControl.WinControlFactory FFloatingDockSiteClass;
        protected internal int FUndockWidth;
        protected internal int FUndockHeight;
        protected internal int FLRDockWidth;
        protected internal int FTBDockHeight;

        // The one drag in progress: its control, drag object, last mouse position (screen),
        // start position, threshold, and whether the mouse has left the threshold yet.
        internal static TControl FDragControl;
        internal static TDragObject FDragObject;
        internal static TPoint FDragPos;
        internal static TPoint FDragStart;
        internal static int FDragThreshold;
        internal static bool FDragActive;
        #endregion

        #region Properties
        public TDragMode DragMode
        {
            get { return FDragMode; }
            set { FDragMode = value; }
        }

        public TDragKind DragKind
        {
            get { return FDragKind; }
            set { FDragKind = value; }
        }

        public TCursor DragCursor
        {
            get { return FDragCursor; }
            set { FDragCursor = value; }
        }

        [Browsable(false)]
        public TWinControl HostDockSite
        {
            get { return FHostDockSite; }
        }

        [Browsable(false)]
        public TDockOrientation DockOrientation
        {
            get { return FDockOrientation; }
            set { FDockOrientation = value; }
        }

        /// <summary>
        /// The class of window a floated control is put in; null floats the control on its own.
        /// </summary>
        [Browsable(false)]
        public TWinControl.WinControlFactory FloatingDockSiteClass
        {
            get { return FFloatingDockSiteClass; }
            set { FFloatingDockSiteClass = value; }
        }

        /// <summary>
        /// Floating size, taken when the control is docked; the current size until then.
        /// </summary>
        public int UndockWidth
        {
            get { return FUndockWidth > 0 ? FUndockWidth : FWidth; }
            set { FUndockWidth = value; }
        }

        public int UndockHeight
        {
            get { return FUndockHeight > 0 ? FUndockHeight : FHeight; }
            set { FUndockHeight = value; }
        }

        /// <summary>
        /// Width when docked at a left or right edge; the current width until set.
        /// </summary>
        public int LRDockWidth
        {
            get { return FLRDockWidth > 0 ? FLRDockWidth : FWidth; }
            set { FLRDockWidth = value; }
        }

        /// <summary>
        /// Height when docked at a top or bottom edge; the current height until set.
        /// </summary>
        public int TBDockHeight
        {
            get { return FTBDockHeight > 0 ? FTBDockHeight : FHeight; }
            set { FTBDockHeight = value; }
        }

        #endregion

        #region Docking
        /// <summary>
        /// Leaves the old dock site's client list, takes the new site (null: floating) as parent
        /// and host, and joins its client list. ARect is in the new site's client coordinates, or
        /// on the screen when floating; a site's dock manager places the control itself.
        /// </summary>
        public void Dock(TWinControl NewDockSite, [In] TRect ARect)
        {
            FControlState |= TControlState.csDocking;
            try
            {
                TWinControl OldSite = FHostDockSite;
                if (OldSite != null && !object.Equals(OldSite, NewDockSite))
                {
                    if (OldSite.FDockClients != null)
                    {
                        int I = OldSite.FDockClients.IndexOf(this);
                        if (I >= 0)
                            OldSite.FDockClients.Delete(I);
                    }
                    OldSite.DoRemoveDockClient(this);
                }
                if (NewDockSite != null && OldSite == null)
                {
                    FUndockWidth = FWidth;
                    FUndockHeight = FHeight;
                }
                DoDock(NewDockSite, ref ARect);
                FHostDockSite = NewDockSite;
                if (NewDockSite != null && NewDockSite.FDockClients != null && NewDockSite.FDockClients.IndexOf(this) < 0)
                    NewDockSite.FDockClients.Add(this);
            }
            finally
            {
                FControlState &= ~TControlState.csDocking;
            }
        }

        protected internal virtual void DoDock(TWinControl NewDockSite, ref TRect ARect)
        {
            if (NewDockSite == null || !NewDockSite.UseDockManager || NewDockSite.DockManager == null)
                SetBounds(ARect.Left, ARect.Top, ARect.Right - ARect.Left, ARect.Bottom - ARect.Top);
            if (NewDockSite == null)
                SetParent(null);
            else
                NewDockSite.DoAddDockClient(this, ARect);
        }

        /// <summary>
        /// Docks into NewDockSite as a drop of the control's floating size at the site's client
        /// origin (DockDrop, so OnDockDrop and the dock manager take part); a null site floats the control at its place on the screen.
        /// False when the old site refuses to let the control go.
        /// </summary>
        public bool ManualDock(TWinControl NewDockSite, TControl DropControl = null, TAlign ControlSide = TAlign.alNone)
        {
            if (NewDockSite == null)
            {
                TPoint P = FParent != null ? ClientToScreen(Borland.Vcl.Units.Types.Point(0, 0)) : Borland.Vcl.Units.Types.Point(FLeft, FTop);
                return ManualFloat(Borland.Vcl.Units.Types.Rect(P.X, P.Y, P.X + UndockWidth, P.Y + UndockHeight));
            }
            if (FHostDockSite != null && !FHostDockSite.DoUnDock(NewDockSite, this))
                return false;
            TPoint Origin = NewDockSite.ClientOrigin;
            TDragDockObject DockObject = new TDragDockObject(this);
            DockObject.DockRect = Borland.Vcl.Units.Types.Rect(Origin.X, Origin.Y, Origin.X + UndockWidth, Origin.Y + UndockHeight);
            DockObject.DropAlign = ControlSide;
            DockObject.DropOnControl = DropControl;
            NewDockSite.DockDrop(DockObject, 0, 0);
            return true;
        }

        /// <summary>
        /// Undocks the control and floats it at ScreenPos.
        /// </summary>
        public bool ManualFloat([In] TRect ScreenPos)
        {
            if (FHostDockSite != null && !FHostDockSite.DoUnDock(null, this))
                return false;
            TDragDockObject DockObject = new TDragDockObject(this);
            DockObject.DockRect = ScreenPos;
            DockObject.Floating = true;
            FloatControl(DockObject);
            return true;
        }

        /// <summary>
        /// With a floating site class a new site window of that class is made at the dock rectangle
        /// and the control docks into it; without one the control floats on its own.
        /// </summary>
        protected internal virtual void FloatControl(TDragDockObject DockSource)
        {
            TRect R = DockSource.DockRect;
            if (FFloatingDockSiteClass != null)
            {
                TWinControl Host = FFloatingDockSiteClass.CreateInstance(TComponentHelper.get_Owner(this)) as TWinControl;
                Host.BoundsRect = R;
                Dock(Host, Borland.Vcl.Units.Types.Rect(0, 0, R.Right - R.Left, R.Bottom - R.Top));
                Host.Visible = true;
            }
            else
                Dock(null, R);
        }

        /// <summary>
        /// Tells the dock site a client changed (text, focus): the site repaints so its dock
        /// manager shows the new state.
        /// </summary>
        protected internal void SendDockNotification(uint Msg, int WParam, int LParam)
        {
            if (FHostDockSite != null && FHostDockSite.HandleAllocated())
                FHostDockSite.Perform(Borland.Vcl.Units.Messages.CM_INVALIDATE, 0, 0);
        }
        #endregion

        #region Dragging
        public bool Dragging()
        {
            return object.Equals(FDragControl, this);
        }

        /// <summary>
        /// Starts dragging this control: at once when Immediate, else once the mouse moves
        /// Threshold pixels (negative: 5) with the button down; a release before that is a click.
        /// </summary>
        public void BeginDrag(bool Immediate, int Threshold = -1)
        {
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0 || FDragControl != null)
                return;
            TDragObject DragObject = null;
            DoStartDrag(ref DragObject);
            if (DragObject == null && FDragKind == TDragKind.dkDock)
                DragObject = new TDragDockObject(this);
            FDragObject = DragObject;
            FDragControl = this;
            FDragThreshold = Threshold < 0 ? 5 : Threshold;
            FDragActive = Immediate;
            Borland.Vcl.Units.Windows.GetCursorPos(out FDragStart);
            FDragPos = FDragStart;
            MouseCapture = true;
        }

        /// <summary>
        /// Ends the drag. With Drop a drag is dropped on the control under the mouse if its
        /// DragOver accepts, and a dock drag docks into the dock site under the mouse or floats.
        /// </summary>
        public void EndDrag(bool Drop)
        {
            if (!Dragging())
                return;
            TDragObject DragObject = FDragObject;
            bool Active = FDragActive;
            TPoint P = FDragPos;
            FDragControl = null;
            FDragObject = null;
            MouseCapture = false;
            if (Active)
                FControlState &= ~(TControlState.csClicked | TControlState.csLButtonDown);
            object Target = null;
            TPoint TP = P;
            if (Drop && Active)
            {
                TControl C = Borland.Vcl.Units.Controls.FindDragTarget(P, false) as TControl;
                if (FDragKind == TDragKind.dkDock)
                {
                    TWinControl Site = C as TWinControl ?? (C != null ? C.FParent : null);
                    while (Site != null && (!Site.DockSite || object.Equals(Site, this) || (this is TWinControl && (this as TWinControl).ContainsControl(Site))))
                        Site = Site.FParent;
                    if (Site != null)
                        ManualDock(Site);
                    else
                        ManualFloat(Borland.Vcl.Units.Types.Rect(P.X, P.Y, P.X + UndockWidth, P.Y + UndockHeight));
                    Target = Site;
                }
                else if (C != null)
                {
                    TP = C.ScreenToClient(P);
                    object Source = DragObject != null ? (object)DragObject : this;
                    bool Accept = false;
                    C.DragOver(Source, TP.X, TP.Y, TDragState.dsDragMove, ref Accept);
                    if (Accept)
                    {
                        C.DragDrop(Source, TP.X, TP.Y);
                        Target = C;
                    }
                }
            }
            if (DragObject != null)
                DragObject.Finished(Target, TP.X, TP.Y, Target != null);
            DoEndDrag(Target, TP.X, TP.Y);
        }

        /// <summary>
        /// Follows the mouse of a drag in progress (LParam: client position). Returns true when the
        /// message belongs to the drag and must not go on.
        /// </summary>
        internal bool DragMouseMessage(int Msg, int LParam)
        {
            FDragPos = ClientToScreen(Borland.Vcl.Units.Types.Point((short)(LParam & 0xFFFF), (short)(LParam >> 16)));
            if (!FDragActive && (Math.Abs(FDragPos.X - FDragStart.X) >= FDragThreshold || Math.Abs(FDragPos.Y - FDragStart.Y) >= FDragThreshold))
                FDragActive = true;
            if (Msg == Borland.Vcl.Units.Messages.WM_LBUTTONUP)
            {
                bool Active = FDragActive;
                EndDrag(true);
                return Active;
            }
            return FDragActive;
        }

        protected internal virtual void DoStartDrag(ref TDragObject DragObject)
        {
            if (FOnStartDrag != null)
                FOnStartDrag.Invoke(this, ref DragObject);
        }

        protected internal virtual void DoEndDrag(object Target, int X, int Y)
        {
            if (FOnEndDrag != null)
                FOnEndDrag.Invoke(this, Target, X, Y);
        }

        /// <summary>
        /// Without an OnDragOver handler nothing is accepted.
        /// </summary>
        protected internal virtual void DragOver(object Source, int X, int Y, TDragState State, ref bool Accept)
        {
            Accept = FOnDragOver != null;
            if (Accept)
                FOnDragOver.Invoke(this, Source, X, Y, State, ref Accept);
        }

        public virtual void DragDrop(object Source, int X, int Y)
        {
            if (FOnDragDrop != null)
                FOnDragDrop.Invoke(this, Source, X, Y);
        }

        /// <summary>
        /// CM_DRAG on the target: enter, leave and move ask DragOver (a dock site's DockOver when
        /// docking), Result 1 accepting; a drop calls DragDrop (DockDrop).
        /// </summary>
        protected internal void DoDragMsg(ref TCMDrag DragMsg)
        {
            TDragRec R = DragMsg.DragRec;
            TPoint P = ScreenToClient(R.Pos);
            TWinControl Site = this as TWinControl;
            TDragDockObject DockSource = R.Source as TDragDockObject;
            bool Docking = R.Docking && Site != null && DockSource != null;
            switch (DragMsg.DragMessage)
            {
                case TDragMessage.dmDragEnter:
                case TDragMessage.dmDragLeave:
                case TDragMessage.dmDragMove:
                    {
                        bool Accept = true;
                        TDragState State = (TDragState)DragMsg.DragMessage;
                        if (Docking)
                            Site.DockOver(DockSource, P.X, P.Y, State, ref Accept);
                        else
                            DragOver(R.Source, P.X, P.Y, State, ref Accept);
                        DragMsg.Result = Accept ? 1 : 0;
                        break;
                    }
                case TDragMessage.dmDragDrop:
                    {
                        if (Docking)
                            Site.DockDrop(DockSource, P.X, P.Y);
                        else
                            DragDrop(R.Source, P.X, P.Y);
                        break;
                    }
            }
        }
        #endregion
    }
}
