using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// A top-level window. It keeps the active control of its children, moves focus to it when
    /// the form is activated, and runs OnActivate/OnDeactivate, OnCloseQuery/OnClose and
    /// OnShow/OnHide.
    /// </summary>
    [TUnitName("Borland.Vcl.Forms")]
    public class TCustomForm : TScrollingWinControl
    {
        internal TWinControl FActiveControl;
        internal TWinControl FFocusedControl;
        internal bool FActive;
        internal TFormState FFormState;
        internal TFormStyle FFormStyle;
        internal bool FKeyPreview;
        internal IDesignerHook FDesigner;
        internal TMenuItem FWindowMenu;
        [HWND] internal uint FClientHandle;
        internal TNotifyEvent FOnActivate;
        internal TNotifyEvent FOnDeactivate;
        internal TNotifyEvent FOnShow;
        internal TNotifyEvent FOnHide;
        internal TCloseEvent FOnClose;
        internal TCloseQueryEvent FOnCloseQuery;
        internal TShortCutEvent FOnShortCut;

        /// <summary>
        /// CreateNew, then the form's view: the components and events that InitializeComponent
        /// sets up.
        /// </summary>
        public TCustomForm(Component AOwner) : this(AOwner, 0, Marker.None)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Creates the form's view; a form class with a view overrides it. A form made with
        /// CreateNew has none.
        /// </summary>
        protected virtual void InitializeComponent()
        {
        }

        /// <summary>
        /// CreateNew: an empty, hidden 320 by 240 form with a caption and a sizing frame.
        /// </summary>
        public TCustomForm(Component AOwner, int Dummy = 0, Marker marker = 0) : base(AOwner)
        {
            this.FFormState |= TFormState.fsCreating;
            this.ControlStyle = TControlStyle.csAcceptsControls | TControlStyle.csCaptureMouse | TControlStyle.csClickEvents | TControlStyle.csSetCaption | TControlStyle.csDoubleClicks;
            this.Visible = false;
            this.SetBounds(0, 0, 320, 240);
            Forms.Screen.AddForm(this);
            this.FFormState &= ~TFormState.fsCreating;
        }

        public override void Dispose()
        {
            if (object.Equals(Forms.Application.MainForm, this))
                Forms.Application.FMainForm = null;
            Forms.Screen.RemoveForm(this);
            base.Dispose();
        }

        /// <summary>
        /// A form is a top-level overlapped window (caption, system menu, sizing frame, minimize and
        /// maximize boxes), owned by the application window.
        /// </summary>
        protected internal override void CreateParams(ref TCreateParams Params)
        {
            base.CreateParams(ref Params);
            if (this.Parent == null && this.ParentWindow == 0)
            {
                Params.Style = (Params.Style & ~1073741824u) | 13565952u;
                Params.WndParent = Forms.Application.Handle;
            }
        }

        protected internal virtual void Activate()
        {
            if (this.FOnActivate != null)
                this.FOnActivate(this);
        }

        protected internal virtual void Deactivate()
        {
            if (this.FOnDeactivate != null)
                this.FOnDeactivate(this);
        }

        protected internal virtual void DoShow()
        {
            if (this.FOnShow != null)
                this.FOnShow(this);
        }

        protected internal virtual void DoHide()
        {
            if (this.FOnHide != null)
                this.FOnHide(this);
        }

        protected internal virtual void DoClose(ref TCloseAction Action)
        {
            if (this.FOnClose != null)
                this.FOnClose(this, ref Action);
        }

        public virtual bool CloseQuery()
        {
            bool CanClose = true;
            if (this.FOnCloseQuery != null)
                this.FOnCloseQuery(this, ref CanClose);
            return CanClose;
        }

        /// <summary>
        /// Asks OnCloseQuery, then OnClose with caHide. Closing the main form terminates the
        /// application (its message loop ends); otherwise the action is applied to this form.
        /// Returns to the caller in every case.
        /// </summary>
        public void Close()
        {
            if (!this.CloseQuery())
                return;
            TCloseAction Action = TCloseAction.caHide;
            this.DoClose(ref Action);
            if (Action == TCloseAction.caNone)
                return;
            if (object.Equals(Forms.Application.MainForm, this))
                Forms.Application.Terminate();
            else if (Action == TCloseAction.caHide || Action == TCloseAction.caMinimize)
                this.Hide();
            else
                this.Release();
        }

        /// <summary>
        /// Frees the form once the messages already queued for it are handled (CM_RELEASE).
        /// </summary>
        public void Release()
        {
            if (this.HandleAllocated())
                Windows.PostMessage(this.Handle, Messages.CM_RELEASE, 0, 0);
            else
                this.Dispose();
        }

        [MessageMethod(Messages.CM_RELEASE)]
        public virtual void CMRelease(ref TMessage Message)
        {
            this.Dispose();
        }

        /// <summary>
        /// Shows the form and brings it to the front.
        /// </summary>
        public new void Show()
        {
            this.Visible = true;
            this.BringToFront();
        }

        /// <summary>
        /// Showing makes the window visible and active; the activation (WM_ACTIVATE) fires
        /// OnActivate through CM_ACTIVATE. Hiding deactivates.
        /// </summary>
        [MessageMethod(Messages.CM_SHOWINGCHANGED)]
        public override void CMShowingChanged(ref TMessage Message)
        {
            if (this.Showing)
            {
                this.FFormState |= TFormState.fsShowing;
                try
                {
                    this.DoShow();
                }
                finally
                {
                    this.FFormState &= ~TFormState.fsShowing;
                }
                Windows.ShowWindow(this.Handle, 5);
                if (this.Parent == null)
                {
                    Windows.SetActiveWindow(this.Handle);
                    // Activation by the window manager is not relied on: the form is made active
                    // here unless the activation message already did it.
                    if (!this.FActive && this.Showing)
                    {
                        try
                        {
                            this.SetActive(true);
                        }
                        catch (Exception Ex)
                        {
                            Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = Ex;
                            Forms.Application.HandleException(this);
                            Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = null;
                        }
                    }
                }
            }
            else
            {
                this.FFormState |= TFormState.fsShowing;
                try
                {
                    this.DoHide();
                }
                finally
                {
                    this.FFormState &= ~TFormState.fsShowing;
                }
                Windows.ShowWindow(this.Handle, 0);
                if (this.FActive)
                    this.SetActive(false);
            }
        }

        /// <summary>
        /// WM_ACTIVATE: the low word of wParam is 0 (WA_INACTIVE) when the form loses activation.
        /// </summary>
        [MessageMethod(Messages.WM_ACTIVATE)]
        public virtual void WMActivate(ref TMessage Message)
        {
            if (this.FFormStyle != TFormStyle.fsMDIForm)
                this.SetActive((Message.WParam & 65535) != 0);
        }

        /// <summary>
        /// Activation moves the focus to the active control (the first tab stop when none is set)
        /// and then sends CM_ACTIVATE, which runs OnActivate. A repeated activation does nothing.
        /// </summary>
        internal void SetActive(bool Value)
        {
            if (Value == this.FActive)
                return;
            this.FActive = Value;
            if (Value)
            {
                Forms.Screen.FActiveCustomForm = this;
                this.FFormState |= TFormState.fsActivated;
                if (this.FActiveControl == null && (TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0)
                    this.FActiveControl = this.FindNextControl(null, true, true, false);
                this.SetWindowFocus();
                this.Perform(Messages.CM_ACTIVATE, 0, 0);
            }
            else
            {
                if (object.Equals(Forms.Screen.FActiveCustomForm, this))
                    Forms.Screen.FActiveCustomForm = null;
                this.Perform(Messages.CM_DEACTIVATE, 0, 0);
            }
        }

        [MessageMethod(Messages.CM_ACTIVATE)]
        public virtual void CMActivate(ref TMessage Message)
        {
            this.Activate();
        }

        [MessageMethod(Messages.CM_DEACTIVATE)]
        public virtual void CMDeactivate(ref TMessage Message)
        {
            this.Deactivate();
        }

        [MessageMethod(Messages.WM_CLOSE)]
        public virtual void WMClose(ref TMessage Message)
        {
            this.Close();
        }

        /// <summary>
        /// Gives the window focus to the active control, or to the form itself.
        /// </summary>
        internal void SetWindowFocus()
        {
            TWinControl FocusTarget = this.FActiveControl;
            if (FocusTarget == null || !FocusTarget.CanFocus())
                FocusTarget = this;
            if (FocusTarget.HandleAllocated() || FocusTarget.Showing)
                Windows.SetFocus(FocusTarget.Handle);
        }

        public override void SetFocus()
        {
            if (!this.FActive)
            {
                if (!this.Visible || !this.Enabled)
                    throw Forms.CannotFocus();
                this.SetWindowFocus();
            }
        }

        public override bool CanFocus()
        {
            return this.Visible && this.Enabled;
        }

        /// <summary>
        /// Makes Control the active control and, when the form is not active yet, focuses the form.
        /// </summary>
        public void FocusControl(TWinControl Control)
        {
            bool WasActive = this.FActive;
            this.ActiveControl = Control;
            if (!WasActive)
                this.SetFocus();
        }

        /// <summary>
        /// Called when Control receives the window focus (WM_SETFOCUS). It records Control as the
        /// focused and active control, sends CM_EXIT up the chain of the control losing focus and
        /// CM_ENTER down to the new one, and scrolls it into view. True lets the focus change
        /// proceed.
        /// </summary>
        public virtual bool SetFocusedControl(TWinControl Control)
        {
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDestroying) != 0)
                return true;
            Forms.Screen.FActiveControl = Control;
            Forms.Screen.FActiveCustomForm = this;
            if (!object.Equals(Control, this))
                this.FActiveControl = Control;
            if (!object.Equals(this.FFocusedControl, Control))
            {
                TWinControl Old = this.FFocusedControl;
                this.FFocusedControl = Control;
                TWinControl C = Old;
                while (C != null && !object.Equals(C, this) && !C.ContainsControl(Control))
                {
                    C.Perform(Messages.CM_EXIT, 0, 0);
                    C = C.Parent;
                }
                this.EnterChain(Control, C);
                for (TWinControl P = Control.Parent; P != null; P = P.Parent)
                {
                    if (P is TScrollingWinControl)
                        ((TScrollingWinControl)P).AutoScrollInView(Control);
                }
                this.FocusChanged(Control);
            }
            return true;
        }

        private void EnterChain(TWinControl Control, TWinControl Stop)
        {
            if (Control == null || object.Equals(Control, Stop) || object.Equals(Control, this))
                return;
            this.EnterChain(Control.Parent, Stop);
            Control.Perform(Messages.CM_ENTER, 0, 0);
        }

        /// <summary>
        /// A control about to be hidden, disabled or removed gives up focus and the active control
        /// role; with Removing, focus moves to its parent.
        /// </summary>
        public void DefocusControl(TWinControl Control, bool Removing)
        {
            if (Removing && this.FFocusedControl != null && Control.ContainsControl(this.FFocusedControl))
                this.FFocusedControl = Control.Parent;
            if (this.FActiveControl != null && Control.ContainsControl(this.FActiveControl))
                this.ActiveControl = null;
        }

        /// <summary>
        /// A shortcut key offered to the form: OnShortCut may handle it.
        /// </summary>
        public virtual bool IsShortCut(ref TWMKey Message)
        {
            bool Handled = false;
            if (this.FOnShortCut != null)
                this.FOnShortCut(ref Message, ref Handled);
            return Handled;
        }

        /// <summary>
        /// Tab moves the focus to the next control in tab order from the active control, backward
        /// while Shift is held, and uses the key; other dialog keys go on to the controls.
        /// </summary>
        [MessageMethod(Messages.CM_DIALOGKEY)]
        public override void CMDialogKey(ref TWMKey Message)
        {
            if (Message.CharCode == 9)
            {
                this.SelectNext(this.FActiveControl, (Forms.KeyDataToShiftState(Message.KeyData) & TShiftState.ssShift) == 0, true);
                Message.Result = 1;
            }
            else
                base.CMDialogKey(ref Message);
        }

        internal void SetActiveControl(TWinControl Control)
        {
            if (object.Equals(this.FActiveControl, Control))
                return;
            if (Control != null && (object.Equals(Control, this) || !object.Equals(Forms.GetParentForm(Control, true), this)))
                throw Forms.CannotFocus();
            this.FActiveControl = Control;
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0 && this.FActive)
                this.SetWindowFocus();
        }

        [Browsable(false)]
        public TWinControl ActiveControl
        {
            get { return this.FActiveControl; }
            set { this.SetActiveControl(value); }
        }

        [Browsable(false)]
        public bool Active
        {
            get { return this.FActive; }
        }

        [Browsable(false)]
        public TFormState FormState
        {
            get { return this.FFormState; }
        }

        public TFormStyle FormStyle
        {
            get { return this.FFormStyle; }
            set { this.FFormStyle = value; }
        }

        public bool KeyPreview
        {
            get { return this.FKeyPreview; }
            set { this.FKeyPreview = value; }
        }

        [Browsable(false)]
        public IDesignerHook Designer
        {
            get { return this.FDesigner; }
            set { this.FDesigner = value; }
        }

        public TMenuItem WindowMenu
        {
            get { return this.FWindowMenu; }
            set { this.FWindowMenu = value; }
        }

        /// <summary>
        /// The MDI client window of an MDI parent form; 0 for other forms.
        /// </summary>
        [Browsable(false)]
        public uint ClientHandle
        {
            [return: HWND]
            get { return this.FClientHandle; }
        }

        public TNotifyEvent OnActivate
        {
            get { return this.FOnActivate; }
            set { this.FOnActivate = value; }
        }

        public TNotifyEvent OnDeactivate
        {
            get { return this.FOnDeactivate; }
            set { this.FOnDeactivate = value; }
        }

        public TNotifyEvent OnShow
        {
            get { return this.FOnShow; }
            set { this.FOnShow = value; }
        }

        public TNotifyEvent OnHide
        {
            get { return this.FOnHide; }
            set { this.FOnHide = value; }
        }

        public TCloseEvent OnClose
        {
            get { return this.FOnClose; }
            set { this.FOnClose = value; }
        }

        public TCloseQueryEvent OnCloseQuery
        {
            get { return this.FOnCloseQuery; }
            set { this.FOnCloseQuery = value; }
        }

        public TShortCutEvent OnShortCut
        {
            get { return this.FOnShortCut; }
            set { this.FOnShortCut = value; }
        }

        [CLSCompliant(false), ComVisible(false)]
        public class CustomFormFactory : TScrollingWinControl.ScrollingControlClassFactory
        {
            public static new TCustomForm.CustomFormFactory Instance;

            public CustomFormFactory()
            {
                this.FInstanceTypeHandle = typeof(TCustomForm).TypeHandle;
                this.FClassParent = TScrollingWinControl.ScrollingControlClassFactory.Instance;
            }

            static CustomFormFactory()
            {
                Instance = new TCustomForm.CustomFormFactory();
                RuntimeHelpers.RunClassConstructor(typeof(TCustomForm).TypeHandle);
            }

            public override object CreateInstance(Component AOwner)
            {
                return new TCustomForm(AOwner);
            }
        }

        static TCustomForm()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Forms).TypeHandle);
        }
    }
}
