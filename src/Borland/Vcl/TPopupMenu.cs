/*
 * Shows a menu at a screen point and dispatches the command picked from it. Popup raises OnPopup
 * first, so a handler can still change the items. It then brings hotkeys and lines up to date and
 * rebuilds the menu handle only when either pass reports a change. Finally it tracks the menu with
 * the menu's WindowHandle as owner. PopupMenuMetaclass lets menu code create popup menus through
 * TMenu's factory.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// A menu shown on its own rather than in a form's menu bar; its root handle is a popup menu.
    /// </summary>
    [TUnitName("Borland.Vcl.Menus")]
    public class TPopupMenu : TMenu
    {
        internal THelpContext FHelpContext;
        internal bool FAutoPopup = true;
        internal Component FPopupComponent;
        internal TNotifyEvent FOnPopup;

        public TPopupMenu(Component AOwner) : base(AOwner)
        {
        }

        /// <summary>
        /// Raises OnPopup, brings hotkeys and lines up to date and tracks the menu at X, Y
        /// (screen); a command picked from it is dispatched.
        /// </summary>
        public virtual void Popup(int X, int Y)
        {
            if (FOnPopup != null)
                FOnPopup(this);
            bool Rebuild = Items.InternalRethinkHotkeys(false);
            // The OR is not short-circuiting, so the lines pass runs even when the hotkey pass
            // already asked for a rebuild.
            Rebuild = Items.InternalRethinkLines(false) | Rebuild;
            if (Rebuild)
                Items.RebuildHandle();
            // TPM_RETURNCMD (0x100): the picked command id is returned, 0 when none.
            int Command = (int)Windows.TrackPopupMenu(Items.Handle, 0x100, X, Y, 0, WindowHandle, IntPtr.Zero);
            // Zero means the menu was closed without a choice, so nothing is dispatched; otherwise
            // the id is narrowed to 16 bits for DispatchCommand.
            if (Command != 0)
                DispatchCommand((ushort)Command);
        }

        [DefaultValue(true)]
        public bool AutoPopup
        {
            get { return FAutoPopup; }
            set { FAutoPopup = value; }
        }

        [Browsable(false)]
        public Component PopupComponent
        {
            get { return FPopupComponent; }
            set { FPopupComponent = value; }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnPopup()
        {
            return FOnPopup;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnPopup(TNotifyEvent Value)
        {
            FOnPopup = Value;
        }

        /// <summary>
        /// Holds one handler only: adding replaces any earlier one, and removing clears it only
        /// when the given delegate is the one held.
        /// </summary>
        public event TNotifyEvent OnPopup
        {
            add { set_OnPopup(value); }
            remove
            {
                if (get_OnPopup() == value)
                    set_OnPopup(null);
            }
        }

        [DefaultValue(0)]
        public THelpContext HelpContext
        {
            get { return FHelpContext; }
            set { FHelpContext = value; }
        }

        [ComVisible(false), CLSCompliant(false)]
        public class PopupMenuMetaclass : TMenu.MenuMetaclass
        {
            public static TPopupMenu.PopupMenuMetaclass Instance;

            /// <summary>
            /// Creates the shared Instance and makes sure TPopupMenu's static initialisation has
            /// run before the metaclass is used.
            /// </summary>
            static PopupMenuMetaclass()
            {
                Instance = new TPopupMenu.PopupMenuMetaclass();
                RuntimeHelpers.RunClassConstructor(typeof(TPopupMenu).TypeHandle);
            }

            public PopupMenuMetaclass()
            {
                FInstanceTypeHandle = typeof(TPopupMenu).TypeHandle;
                FClassParent = TMenu.MenuMetaclass.Prototype;
            }

            public override object CreateMenu(Component AOwner)
            {
                return new TPopupMenu(AOwner);
            }
        }
    }
}
