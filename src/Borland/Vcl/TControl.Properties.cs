/*
 * Holds the control's public state (visibility, enablement, cursor, mouse capture, color, font,
 * hints, help, popup menu, linked action, reading order) and its event handlers. Most setters
 * return early when the value is unchanged; otherwise they store the field and send a CM_ message
 * through Perform so the control and its children can react. Color, font, show-hint and BiDi mode
 * each pair with a Parent flag. Setting the value directly clears that flag, while setting the
 * flag notifies only when a parent exists and the control is not being read from a stream; Loaded
 * sends the skipped notifications afterwards. Each event holds at most one handler.
 */
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Borland.Vcl
{
    public partial class TControl
    {
        #region Visible and Enabled
        public bool Visible
        {
            get { return FVisible; }
            set { SetVisible(value); }
        }

        /// <summary>
        /// The equality check keeps repeated assignments silent. The message's wParam carries the
        /// new state as 1 or 0, and RequestAlign runs after the field and the message so that
        /// layout is recomputed with the new visibility.
        /// </summary>
        protected internal virtual void SetVisible(bool Value)
        {
            if (FVisible != Value)
            {
                FVisible = Value;
                Perform(Borland.Vcl.Units.Messages.CM_VISIBLECHANGED, Value ? 1 : 0, 0);
                RequestAlign();
            }
        }

        /// <summary>
        /// Lets the parent chain show itself first (a page control brings its page forward), then
        /// makes the control visible.
        /// </summary>
        public void Show()
        {
            if (FParent != null)
                FParent.ShowControl(this);
            Visible = true;
        }

        public void Hide()
        {
            // Unlike Show, Hide does not involve the parent chain.
            Visible = false;
        }

        public bool Enabled
        {
            get { return GetEnabled(); }
            set { SetEnabled(value); }
        }

        /// <summary>
        /// Virtual, so descendants can compute enablement differently. The Enabled property and
        /// ActionChange both read through it rather than reading FEnabled.
        /// </summary>
        protected internal virtual bool GetEnabled()
        {
            return FEnabled;
        }

        /// <summary>
        /// CM_ENABLEDCHANGED carries no state and no realign is requested, so handlers must read
        /// Enabled themselves.
        /// </summary>
        protected internal virtual void SetEnabled(bool Value)
        {
            if (FEnabled != Value)
            {
                FEnabled = Value;
                Perform(Borland.Vcl.Units.Messages.CM_ENABLEDCHANGED, 0, 0);
            }
        }
        #endregion

        #region Style and state
        /// <summary>
        /// Plain flag storage with no notification. SetAction toggles csActionClient here, and
        /// SetName reads csSetCaption.
        /// </summary>
        [Browsable(false)]
        public TControlStyle ControlStyle
        {
            get { return FControlStyle; }
            set { FControlStyle = value; }
        }

        [Browsable(false)]
        public TControlState ControlState
        {
            get { return FControlState; }
            set { FControlState = value; }
        }

        public TCursor Cursor
        {
            get { return FCursor; }
            set
            {
                if (FCursor != value)
                {
                    FCursor = value;
                    Perform(Borland.Vcl.Units.Messages.CM_CURSORCHANGED, 0, 0);
                }
            }
        }

        /// <summary>
        /// True while this control holds the mouse capture; the capture goes to the window that
        /// gets the mouse messages (the control's own, or its parent's for a graphic control).
        /// </summary>
        [Browsable(false)]
        public bool MouseCapture
        {
            // Capture ownership is the single shared Controls.CaptureControl, so at most one
            // control reports true at a time.
            get { return object.Equals(Borland.Vcl.Units.Controls.CaptureControl, this); }
            set
            {
                // Returning early avoids capturing a second time, or releasing a capture that
                // another control holds.
                if (value == MouseCapture)
                    return;
                if (value)
                {
                    Borland.Vcl.Units.Controls.CaptureControl = this;
                    // A TWinControl captures on its own handle, and any other control on its
                    // parent's. With no parent or no allocated handle, CaptureControl is still set
                    // but no operating-system capture is taken.
                    TWinControl W = (this as TWinControl) ?? FParent;
                    if (W != null && W.HandleAllocated())
                        Borland.Vcl.Units.Windows.SetCapture(W.Handle);
                }
                else
                {
                    // The shared pointer is cleared before the operating-system capture is
                    // released.
                    Borland.Vcl.Units.Controls.CaptureControl = null;
                    Borland.Vcl.Units.Windows.ReleaseCapture();
                }
            }
        }
        #endregion

        #region Color and font
        public TColor Color
        {
            get { return FColor; }
            set { SetColor(value); }
        }

        /// <summary>
        /// Assigning a color detaches the control from its parent's color by clearing FParentColor,
        /// so stored_Color then returns true.
        /// </summary>
        protected internal virtual void SetColor(TColor Value)
        {
            if (FColor != Value)
            {
                FColor = Value;
                FParentColor = false;
                Perform(Borland.Vcl.Units.Messages.CM_COLORCHANGED, 0, 0);
            }
        }

        /// <summary>
        /// Streaming predicate: the color is written only when it is not inherited. A new control
        /// has FParentColor true, so its initial clWindow is not stored.
        /// </summary>
        public bool stored_Color()
        {
            return !FParentColor;
        }

        public bool ParentColor
        {
            get { return FParentColor; }
            // Setting the flag to true does not copy the parent's color here.
            // CM_PARENTCOLORCHANGED does that, and it is skipped with no parent or while
            // csReading; Loaded sends it later in that case.
            set
            {
                if (FParentColor != value)
                {
                    FParentColor = value;
                    if (FParent != null && (TComponentHelper.get_ComponentState(this) & TComponentState.csReading) == 0)
                        Perform(Borland.Vcl.Units.Messages.CM_PARENTCOLORCHANGED, 0, 0);
                }
            }
        }

        public TFont Font
        {
            get { return FFont; }
            // Copies into the owned FFont instead of replacing the reference, so the OnChange hook
            // installed by the constructor stays attached. Any change the copy raises goes to
            // FontChanged and clears ParentFont.
            set { FFont.Assign(value); }
        }

        /// <summary>
        /// Any change of the font object makes the font the control's own.
        /// </summary>
        internal void FontChanged(object Sender)
        {
            FParentFont = false;
            Perform(Borland.Vcl.Units.Messages.CM_FONTCHANGED, 0, 0);
        }

        /// <summary>
        /// As with stored_Color, the font is streamed only while it is not taken from the parent.
        /// </summary>
        public bool stored_Font()
        {
            return !FParentFont;
        }

        public bool ParentFont
        {
            get { return FParentFont; }
            set
            {
                if (FParentFont != value)
                {
                    FParentFont = value;
                    if (FParent != null && (TComponentHelper.get_ComponentState(this) & TComponentState.csReading) == 0)
                        Perform(Borland.Vcl.Units.Messages.CM_PARENTFONTCHANGED, 0, 0);
                }
            }
        }
        #endregion

        #region Hint and help
        /// <summary>
        /// Plain storage with no message. ActionChange treats an empty FHint as the default when
        /// deciding whether to take the action's hint.
        /// </summary>
        public string Hint
        {
            get { return FHint; }
            set { FHint = value; }
        }

        public bool ShowHint
        {
            get { return FShowHint; }
            set { SetShowHint(value); }
        }

        /// <summary>
        /// Follows the SetColor pattern: a direct assignment stops inheriting the parent's
        /// ShowHint.
        /// </summary>
        protected internal void SetShowHint(bool Value)
        {
            if (FShowHint != Value)
            {
                FShowHint = Value;
                FParentShowHint = false;
                Perform(Borland.Vcl.Units.Messages.CM_SHOWHINTCHANGED, 0, 0);
            }
        }

        public bool ParentShowHint
        {
            get { return FParentShowHint; }
            set
            {
                if (FParentShowHint != value)
                {
                    FParentShowHint = value;
                    // Deferred the same way as ParentColor when there is no parent or the control
                    // is being read.
                    if (FParent != null && (TComponentHelper.get_ComponentState(this) & TComponentState.csReading) == 0)
                        Perform(Borland.Vcl.Units.Messages.CM_PARENTSHOWHINTCHANGED, 0, 0);
                }
            }
        }

        /// <summary>
        /// Help settings are stored only; nothing here reacts to them.
        /// </summary>
        public THelpContext HelpContext
        {
            get { return FHelpContext; }
            set { FHelpContext = value; }
        }

        public string HelpKeyword
        {
            get { return FHelpKeyword; }
            set { FHelpKeyword = value; }
        }

        public THelpType HelpType
        {
            get { return FHelpType; }
            set { FHelpType = value; }
        }
        #endregion

        #region Popup menu
        public TPopupMenu PopupMenu
        {
            get { return FPopupMenu; }
            set
            {
                // FreeNotification registers this control, so when the menu is destroyed,
                // Notification with opRemove sets FPopupMenu to null.
                FPopupMenu = value;
                if (value != null)
                    value.FreeNotification(this);
            }
        }

        /// <summary>
        /// Virtual so descendants can supply a different menu. The PopupMenu property itself always
        /// returns the field.
        /// </summary>
        protected internal virtual TPopupMenu GetPopupMenu()
        {
            return FPopupMenu;
        }
        #endregion

        #region Action
        [Browsable(false)]
        public TControlActionLink ActionLink
        {
            get { return FActionLink; }
            // Raw assignment that bypasses SetAction: csActionClient is not changed, no
            // FreeNotification is registered and ActionChange is not called.
            set { FActionLink = value; }
        }

        public TBasicAction Action
        {
            get { return FActionLink != null ? FActionLink.Action : null; }
            set { SetAction(value); }
        }

        /// <summary>
        /// Linking an action makes the control an action client and copies the action's state
        /// into properties still at their defaults while loading.
        /// </summary>
        protected internal void SetAction(TBasicAction Value)
        {
            // Clearing drops the link and the client flag but leaves the properties the action had
            // set.
            if (Value == null)
            {
                FActionLink = null;
                FControlStyle &= ~TControlStyle.csActionClient;
            }
            else
            {
                FControlStyle |= TControlStyle.csActionClient;
                // The link is created once, through the factory from GetActionLinkClass, and
                // reused when a later action replaces this one.
                if (FActionLink == null)
                    FActionLink = GetActionLinkClass().CreateInstance(this) as TControlActionLink;
                FActionLink.Action = Value;
                // CheckDefaults is true while the action is still loading, so values the control
                // has already streamed take precedence over the action's.
                ActionChange(Value, (TComponentHelper.get_ComponentState(Value) & TComponentState.csLoading) != 0);
                // Lets Notification call SetAction(null) when the action is removed.
                Value.FreeNotification(this);
            }
        }

        /// <summary>
        /// Virtual hook: a descendant returns its own factory to get a specialised link type.
        /// </summary>
        protected internal virtual TControlActionLink.ControlActionLinkFactory GetActionLinkClass()
        {
            return TControlActionLink.ControlActionLinkFactory.Instance;
        }

        /// <summary>
        /// Takes caption, enabled, hint and visible from the action; with CheckDefaults only
        /// where the control still has its default value.
        /// </summary>
        protected internal virtual void ActionChange(object Sender, bool CheckDefaults)
        {
            TCustomAction A = Sender as TCustomAction;
            if (A == null)
                return;
            // The caption counts as a default when it is empty or equals Name. For example, a
            // control named Button1 whose text is still "Button1" takes an action caption "Save"
            // even while checking defaults.
            if (!CheckDefaults || GetText() == "" || GetText() == Name)
                SetText(A.Caption);
            // Enabled and Visible default to true, so with CheckDefaults they are overwritten only
            // while still true; a control stored as disabled or hidden keeps that state.
            if (!CheckDefaults || Enabled)
                Enabled = A.Enabled;
            if (!CheckDefaults || FHint == "")
                Hint = A.Hint;
            if (!CheckDefaults || Visible)
                Visible = A.Visible;
        }
        #endregion

        #region BiDiMode
        public TBiDiMode BiDiMode
        {
            get { return FBiDiMode; }
            set { SetBiDiMode(value); }
        }

        /// <summary>
        /// Same detaching pattern as SetColor, applied to the parent's BiDi mode.
        /// </summary>
        protected internal virtual void SetBiDiMode(TBiDiMode Value)
        {
            if (FBiDiMode != Value)
            {
                FBiDiMode = Value;
                FParentBiDiMode = false;
                Perform(Borland.Vcl.Units.Messages.CM_BIDIMODECHANGED, 0, 0);
            }
        }

        public bool ParentBiDiMode
        {
            get { return FParentBiDiMode; }
            set
            {
                if (FParentBiDiMode != value)
                {
                    FParentBiDiMode = value;
                    if (FParent != null && (TComponentHelper.get_ComponentState(this) & TComponentState.csReading) == 0)
                        Perform(Borland.Vcl.Units.Messages.CM_PARENTBIDIMODECHANGED, 0, 0);
                }
            }
        }

        /// <summary>
        /// Right-to-left only takes effect on a Middle East system.
        /// </summary>
        public bool UseRightToLeftReading()
        {
            // All three tests require a Middle East locale. Reading direction flips for any mode
            // other than bdLeftToRight, alignment only for bdRightToLeft, and the scroll bar for
            // bdRightToLeft or bdRightToLeftNoAlign.
            return Borland.Vcl.Units.SysUtils.SysLocale.MiddleEast && FBiDiMode != TBiDiMode.bdLeftToRight;
        }

        public bool UseRightToLeftAlignment()
        {
            return Borland.Vcl.Units.SysUtils.SysLocale.MiddleEast && FBiDiMode == TBiDiMode.bdRightToLeft;
        }

        public virtual bool UseRightToLeftScrollBar()
        {
            return Borland.Vcl.Units.SysUtils.SysLocale.MiddleEast && (FBiDiMode == TBiDiMode.bdRightToLeft || FBiDiMode == TBiDiMode.bdRightToLeftNoAlign);
        }

        /// <summary>
        /// The base always reports left-justified; descendants override it.
        /// </summary>
        public virtual TAlignment GetControlsAlignment()
        {
            return TAlignment.taLeftJustify;
        }
        #endregion

        #region Events
        /// <summary>
        /// Each backing field holds at most one delegate. They are protected internal so dispatch
        /// code can invoke them directly after a null check.
        /// </summary>
        protected internal TNotifyEvent FOnClick;
        protected internal TNotifyEvent FOnDblClick;
        protected internal TMouseEvent FOnMouseDown;
        protected internal TMouseMoveEvent FOnMouseMove;
        protected internal TMouseEvent FOnMouseUp;
        protected internal TNotifyEvent FOnResize;
        protected internal TCanResizeEvent FOnCanResize;
        protected internal TConstrainedResizeEvent FOnConstrainedResize;
        protected internal TContextPopupEvent FOnContextPopup;
        protected internal TDragOverEvent FOnDragOver;
        protected internal TDragDropEvent FOnDragDrop;
        protected internal TEndDragEvent FOnEndDrag;
        protected internal TStartDragEvent FOnStartDrag;
        protected internal TEndDragEvent FOnEndDock;

        /// <summary>
        /// Every event here behaves the same way. add replaces the current handler instead of
        /// combining, so a second subscriber displaces the first. remove clears the field only when
        /// it holds that exact delegate object, by reference. Synchronized locks on this instance.
        /// </summary>
        public event TNotifyEvent OnClick
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnClick = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnClick == (object)value) FOnClick = null; }
        }

        public event TNotifyEvent OnDblClick
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnDblClick = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnDblClick == (object)value) FOnDblClick = null; }
        }

        public event TMouseEvent OnMouseDown
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnMouseDown = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnMouseDown == (object)value) FOnMouseDown = null; }
        }

        public event TMouseMoveEvent OnMouseMove
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnMouseMove = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnMouseMove == (object)value) FOnMouseMove = null; }
        }

        public event TMouseEvent OnMouseUp
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnMouseUp = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnMouseUp == (object)value) FOnMouseUp = null; }
        }

        public event TNotifyEvent OnResize
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnResize = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnResize == (object)value) FOnResize = null; }
        }

        public event TCanResizeEvent OnCanResize
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnCanResize = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnCanResize == (object)value) FOnCanResize = null; }
        }

        public event TConstrainedResizeEvent OnConstrainedResize
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnConstrainedResize = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnConstrainedResize == (object)value) FOnConstrainedResize = null; }
        }

        public event TContextPopupEvent OnContextPopup
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnContextPopup = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnContextPopup == (object)value) FOnContextPopup = null; }
        }

        public event TDragOverEvent OnDragOver
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnDragOver = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnDragOver == (object)value) FOnDragOver = null; }
        }

        public event TDragDropEvent OnDragDrop
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnDragDrop = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnDragDrop == (object)value) FOnDragDrop = null; }
        }

        public event TEndDragEvent OnEndDrag
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnEndDrag = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnEndDrag == (object)value) FOnEndDrag = null; }
        }

        public event TStartDragEvent OnStartDrag
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnStartDrag = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnStartDrag == (object)value) FOnStartDrag = null; }
        }

        public event TEndDragEvent OnEndDock
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add { FOnEndDock = value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { if ((object)FOnEndDock == (object)value) FOnEndDock = null; }
        }
        #endregion
    }
}
