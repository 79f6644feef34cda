/*
 * Declares the backing fields that the property accessors work on, gives a new control its
 * defaults, and unlinks it from its parent, dock site, drag and capture state on Dispose.
 * Component, persistence and object behaviour is delegated to static TComponentHelper,
 * TPersistentHelper and TObjectHelper functions that take this as their first argument. The
 * explicit HasParentProvider and IPersistent members forward to the virtual methods here, so
 * overrides in descendants take effect. During streaming, ReadState runs first and marks the
 * control as reading; Loaded then sends the parent notifications skipped meanwhile and requests
 * alignment. ControlClassBase is the factory that creates TControl instances.
 */
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.Controls")]
    public partial class TControl : System.ComponentModel.Component, IDisposable, HasParentProvider, IPersistent
    {
        #region Fields
        /// <summary>
        /// The containing windowed control. While it is null, the Parent property setters skip
        /// their notifications and Loaded sends none.
        /// </summary>
        protected internal TWinControl FParent;
        protected internal int FLeft;
        protected internal int FTop;
        protected internal int FWidth;
        protected internal int FHeight;
        protected internal TControlStyle FControlStyle;
        protected internal TControlState FControlState;
        protected internal bool FVisible;
        protected internal bool FEnabled;
        protected internal TColor FColor;
        protected internal TFont FFont;
        protected internal bool FParentColor;
        protected internal bool FParentFont;
        protected internal bool FParentShowHint;
        protected internal bool FParentBiDiMode;
        protected internal bool FShowHint;
        protected internal string FHint;
        [TCaption]
        protected internal string FText;
        protected internal TCursor FCursor;
        protected internal TAlign FAlign;
        protected internal TAnchors FAnchors;
        protected internal TPoint FAnchorRules;
        protected internal TPoint FOriginalParentSize;
        protected internal bool FAnchorMove;
        protected internal TSizeConstraints FConstraints;
        /// <summary>
        /// Set in full by ReadState, so that scaling during loading covers every stored bound and
        /// the font.
        /// </summary>
        protected internal TScalingFlags FScalingFlags;
        protected internal bool FAutoSize;
        protected internal TBiDiMode FBiDiMode;
        protected internal THelpType FHelpType;
        protected internal string FHelpKeyword;
        protected internal THelpContext FHelpContext;
        protected internal TPopupMenu FPopupMenu;
        protected internal TControlActionLink FActionLink;
        /// <summary>
        /// Every message reaches the control through this delegate, which starts as WndProc.
        /// Replacing it intercepts messages.
        /// </summary>
        protected internal TWndMethod FWindowProc;
        /// <summary>
        /// Guards Dispose against running twice.
        /// </summary>
        protected internal bool Disposed_;
        #endregion

        #region Constructors
        /// <summary>
        /// A new control is visible, enabled, anchored left and top, takes its parent's color, font,
        /// hint setting and reading order, and routes its messages through WndProc.
        /// </summary>
        public TControl(System.ComponentModel.Component AOwner)
        {
            // Component setup, including registration with AOwner, runs before any field is
            // initialised.
            TComponentHelper.Create(this, AOwner);
            FWindowProc = new TWndMethod(WndProc);
            FControlStyle = TControlStyle.csCaptureMouse | TControlStyle.csClickEvents | TControlStyle.csSetCaption | TControlStyle.csDoubleClicks;
            FFont = new TFont();
            // From here on, any change to the font object runs FontChanged and clears ParentFont.
            // The default FParentFont = true is set afterwards, below.
            FFont.set_OnChange(new TNotifyEvent(FontChanged));
            FAnchors = TAnchors.akLeft | TAnchors.akTop;
            FConstraints = new TSizeConstraints(this);
            // Changes to the size constraints are routed to DoConstraintsChange.
            FConstraints.set_OnChange(new TNotifyEvent(DoConstraintsChange));
            // This is only the starting color. With ParentColor true it is replaced once
            // CM_PARENTCOLORCHANGED arrives.
            FColor = TColor.clWindow;
            FVisible = true;
            FEnabled = true;
            FParentFont = true;
            FParentColor = true;
            FParentShowHint = true;
            FParentBiDiMode = true;
            FBiDiMode = TBiDiMode.bdLeftToRight;
            FHelpType = THelpType.htContext;
            FHelpKeyword = "";
            FHint = "";
            FDragCursor = Borland.Vcl.Units.Controls.crDrag;
        }

        /// <summary>
        /// Forces the Controls unit's class constructor to run first, so shared values such as
        /// CaptureControl and crDrag exist before any control is built.
        /// </summary>
        static TControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Controls).TypeHandle);
        }
        #endregion

        #region Destructors
        /// <summary>
        /// Leaves the parent (which realigns it) before the font, constraints and action link are
        /// freed. Repeated calls do nothing.
        /// </summary>
        public new virtual void Dispose()
        {
            if (!Disposed_)
            {
                // Runs first, so the component is marked as being destroyed before it leaves its
                // dock site and parent.
                Destroying();
                if (FHostDockSite != null && FHostDockSite.FDockClients != null)
                    FHostDockSite.FDockClients.Remove(this);
                FHostDockSite = null;
                if (FParent != null)
                    FParent.RemoveControl(this);
                // Drops the drag reference when this control is the one being dragged.
                if (Dragging())
                    FDragControl = null;
                // Clears the shared capture pointer so MouseCapture never refers to a disposed
                // control. The operating-system capture is not released here.
                if (object.Equals(Borland.Vcl.Units.Controls.CaptureControl, this))
                    Borland.Vcl.Units.Controls.CaptureControl = null;
                FActionLink = null;
                FFont.Free();
                FConstraints = null;
                base.Dispose();
                // The flag is set only after base.Dispose completes.
                Disposed_ = true;
            }
        }
        #endregion

        #region Component methods
        [return: TComponentName]
        protected internal string GetName()
        {
            return TComponentHelper.GetName(this);
        }

        public string Name
        {
            [return: TComponentName]
            get { return GetName(); }
            [param: In, TComponentName]
            set { SetName(value); }
        }

        /// <summary>
        /// While the caption still equals the name (and csSetCaption is set), renaming also renames
        /// the caption.
        /// </summary>
        protected internal virtual void SetName([In, TComponentName] string NewName)
        {
            // Computed before renaming, because it compares the old name with the text. For
            // example, Button1 with text "Button1" renamed to OK gets text "OK", while text "Save"
            // would be left alone. Renames during loading or reading never touch the text.
            bool ChangeText = (FControlStyle & TControlStyle.csSetCaption) != 0
                && (TComponentHelper.get_ComponentState(this) & (TComponentState.csLoading | TComponentState.csReading)) == 0
                && GetName() == GetText()
                && (TComponentHelper.get_Owner(this) == null || (TComponentHelper.get_ComponentState(TComponentHelper.get_Owner(this)) & TComponentState.csLoading) == 0);
            TComponentHelper.SetName(this, NewName);
            if (ChangeText)
                SetText(NewName);
        }

        public void Destroying()
        {
            TComponentHelper.Destroying(this);
        }

        protected internal virtual void Loaded()
        {
            TComponentHelper.Loaded(this);
            // Sends the parent-derived notifications that the Parent setters skipped while
            // csReading was set.
            if (FParent != null)
            {
                if (FParentColor)
                    Perform(Borland.Vcl.Units.Messages.CM_PARENTCOLORCHANGED, 0, 0);
                if (FParentFont)
                    Perform(Borland.Vcl.Units.Messages.CM_PARENTFONTCHANGED, 0, 0);
                if (FParentShowHint)
                    Perform(Borland.Vcl.Units.Messages.CM_PARENTSHOWHINTCHANGED, 0, 0);
                if (FParentBiDiMode)
                    Perform(Borland.Vcl.Units.Messages.CM_PARENTBIDIMODECHANGED, 0, 0);
            }
            // Anchor rules are recalculated from the loaded bounds before alignment is requested.
            UpdateAnchorRules();
            RequestAlign();
        }

        protected internal virtual void Notification(System.ComponentModel.Component AComponent, TOperation Operation)
        {
            TComponentHelper.Notification(this, AComponent, Operation);
            // Only removals matter here. A menu and an action are checked in turn, and
            // SetAction(null) also clears csActionClient.
            if (Operation == TOperation.opRemove)
            {
                if (object.Equals(AComponent, FPopupMenu))
                    FPopupMenu = null;
                else if (FActionLink != null && object.Equals(AComponent, FActionLink.Action))
                    SetAction(null);
            }
        }

        protected internal virtual void DefineProperties(TFiler Filer)
        {
            TComponentHelper.DefineProperties(this, Filer);
        }

        /// <summary>
        /// Reading marks the control csReadingState and arms every scaling flag, so a ChangeScale
        /// during loading scales all the stored bounds and the font.
        /// </summary>
        protected internal virtual void ReadState(TReader Reader)
        {
            // The finally block clears csReadingState even when reading throws.
            FControlState |= TControlState.csReadingState;
            try
            {
                FScalingFlags = TScalingFlags.sfLeft | TScalingFlags.sfTop | TScalingFlags.sfWidth | TScalingFlags.sfHeight | TScalingFlags.sfFont;
                TComponentHelper.ReadState(this, Reader);
            }
            finally
            {
                FControlState &= ~TControlState.csReadingState;
            }
        }

        /// <summary>
        /// A graphic control has no children to order; TWinControl orders its own.
        /// </summary>
        protected internal virtual void SetChildOrder(System.ComponentModel.Component Child, int Order)
        {
        }

        public virtual void GetChildren(TGetChildProc Proc, System.ComponentModel.Component Root)
        {
        }

        /// <summary>
        /// Gives the streaming system the parent, so controls are written nested under the parent
        /// rather than under their owner.
        /// </summary>
        public virtual System.ComponentModel.Component GetParentComponent()
        {
            return FParent;
        }

        /// <summary>
        /// Always true, so every control is streamed through its parent.
        /// </summary>
        public virtual bool HasParent()
        {
            return true;
        }

        public virtual void SetParentComponent(System.ComponentModel.Component Value)
        {
            // Any component that is not a TWinControl is ignored without error.
            if (Value is TWinControl)
                SetParent(Value as TWinControl);
        }

        /// <summary>
        /// Refuses a container that is this control or one of its own children.
        /// </summary>
        protected internal virtual void ValidateContainer(System.ComponentModel.Component AComponent)
        {
            TWinControl C = AComponent as TWinControl;
            // Only a windowed control can contain others, so any other control never rejects a
            // container.
            if (this is TWinControl && C != null && (object.Equals(C, this) || (this as TWinControl).ContainsControl(C)))
                throw EInvalidOperation.CreateFmt(EInvalidOperation.DefaultExceptionKind.__nb235c1e93c71e7796b98d39c, Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SControlParentSetToSelf"), new object[0]);
        }

        protected internal virtual void AssignTo(MarshalByRefObject Dest)
        {
            // Copies enabled, hint, caption and visibility into an action, the reverse of
            // ActionChange. Other destinations go to the generic helper.
            if (Dest is TCustomAction)
            {
                TCustomAction A = Dest as TCustomAction;
                A.Enabled = Enabled;
                A.Hint = Hint;
                A.Caption = GetText();
                A.Visible = Visible;
            }
            else
                TPersistentHelper.AssignTo(this, Dest);
        }

        public virtual void Assign(MarshalByRefObject Source)
        {
            TPersistentHelper.Assign(this, Source);
        }

        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(ClassFactoryBase))]
        public ClassFactoryBase ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(4u)]
        public static string ClassName(TControl.ControlClassBase Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }
        #endregion

        #region Interface methods
        /// <summary>
        /// Explicit interface members forward to the virtual methods where they exist, and
        /// otherwise straight to TComponentHelper.
        /// </summary>
        void HasParentProvider.Loaded() { Loaded(); }
        void HasParentProvider.Notification(System.ComponentModel.Component AComponent, TOperation Operation) { Notification(AComponent, Operation); }
        void HasParentProvider.SetChildOrder(System.ComponentModel.Component Child, int Order) { SetChildOrder(Child, Order); }
        void HasParentProvider.SetName(string NewName) { SetName(NewName); }
        System.ComponentModel.Component HasParentProvider.GetChildOwner() { return TComponentHelper.GetChildOwner(this); }
        System.ComponentModel.Component HasParentProvider.GetChildParent() { return TComponentHelper.GetChildParent(this); }
        void HasParentProvider.PaletteCreated() { TComponentHelper.PaletteCreated(this); }
        void HasParentProvider.ReadState(TReader Reader) { ReadState(Reader); }
        void HasParentProvider.Updating() { TComponentHelper.Updating(this); }
        void HasParentProvider.Updated() { TComponentHelper.Updated(this); }
        void HasParentProvider.ValidateRename(System.ComponentModel.Component AComponent, string CurName, string NewName) { TComponentHelper.ValidateRename(this, AComponent, CurName, NewName); }
        void HasParentProvider.ValidateContainer(System.ComponentModel.Component AComponent) { ValidateContainer(AComponent); }
        void HasParentProvider.ValidateInsert(System.ComponentModel.Component AComponent) { TComponentHelper.ValidateInsert(this, AComponent); }
        void HasParentProvider.WriteState(TWriter Writer) { TComponentHelper.WriteState(this, Writer); }
        void IPersistent.AssignTo(MarshalByRefObject Dest) { AssignTo(Dest); }
        void IPersistent.DefineProperties(TFiler Filer) { DefineProperties(Filer); }
        MarshalByRefObject IPersistent.GetOwner() { return TComponentHelper.GetOwner(this); }
        #endregion

        #region ControlClassBase Class
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class ControlClassBase : ClassFactoryBase
        {
            /// <summary>
            /// Holds the instance built by the static constructor.
            /// </summary>
            public static ControlClassBase ni;
            /// <summary>
            /// The TWinControl metaclass; WinControlFactory's class constructor sets it.
            /// </summary>
            public static TWinControl.WinControlFactory nh;

            public ControlClassBase()
            {
                // Records TControl as the type this factory produces.
                FInstanceTypeHandle = typeof(TControl).TypeHandle;
            }

            static ControlClassBase()
            {
                ni = new ControlClassBase();
                // Ensures TControl's static constructor, and through it the Controls unit's, has
                // run.
                RuntimeHelpers.RunClassConstructor(typeof(TControl).TypeHandle);
            }

            public virtual object CreateInstance(System.ComponentModel.Component AOwner)
            {
                // Always builds a plain TControl. Descendant factories override this to build
                // their own types.
                return new TControl(AOwner);
            }
        }
        #endregion
    }
}
