/*
 * Items form a tree: each one keeps its sub items in FItems with a back link in FParent, and
 * Insert and Delete keep both links and the child's change hook in step. GetHandle creates the
 * native menu lazily, and PopulateMenu fills it from the visible sub items that are not hidden,
 * recursing into GetHandle for sub items that have children. A property change calls MenuChanged,
 * which the parent receives in SubItemChanged; the parent rebuilds its native menu and passes the
 * change up to the root's handler. RethinkHotkeys and RethinkLines compute captions and hidden
 * separators that only affect display, then rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl.Units;
using Menus = Borland.Vcl.Units.Menus;
using Windows = Borland.Vcl.Units.Windows;

namespace Borland.Vcl
{
    /// <summary>
    /// An item of a menu and the list of its sub items. Handle is a native menu (made on first
    /// use) holding the visible sub items; a change of an item rebuilds its parent's native menu
    /// and is reported up to the TMenu.
    /// </summary>
    [TUnitName("Borland.Vcl.Menus")]
    public class TMenuItem : Component, IDisposable
    {
        /// <summary>
        /// Never null after a set: the Caption setter maps null to an empty string.
        /// </summary>
        internal string FCaption = "";
        /// <summary>
        /// The caption with the hotkey RethinkHotkeys gave it, shown instead of FCaption.
        /// </summary>
        internal string FAutoCaption;
        /// <summary>
        /// 0 until GetHandle creates the native menu; Dispose destroys the menu and sets this back
        /// to 0.
        /// </summary>
        [HMENU] internal uint FHandle;
        internal bool FChecked;
        internal bool FEnabled = true;
        internal bool FVisible = true;
        internal bool FAutoCheck;
        /// <summary>
        /// A separator that RethinkLines leaves out of the native menu.
        /// </summary>
        internal bool FLineHidden;
        /// <summary>
        /// Taken from Menus.UniqueCommand in the constructor and handed back through
        /// Menus.FreeCommand in Dispose.
        /// </summary>
        internal ushort FCommand;
        internal TShortCut FShortCut;
        internal string FHint = "";
        internal THelpContext FHelpContext;
        /// <summary>
        /// Null until the first Insert; Count, IndexOf and the indexer treat null as an empty list.
        /// </summary>
        internal List<TMenuItem> FItems;
        /// <summary>
        /// Set by Insert and cleared by Delete; while it is set, Insert refuses to put the item
        /// under another parent.
        /// </summary>
        internal TMenuItem FParent;
        internal TMenuItem FMerged;
        internal TMenu FMenu;
        /// <summary>
        /// maParent defers to the parent's setting; GetAutoFlag resolves the value by walking up
        /// the tree.
        /// </summary>
        internal TMenuItemAutoFlag FAutoHotkeys = TMenuItemAutoFlag.maParent;
        internal TMenuItemAutoFlag FAutoLineReduction = TMenuItemAutoFlag.maParent;
        /// <summary>
        /// Once the item is inside a tree, Insert points this at the parent's SubItemChanged,
        /// replacing any handler set before.
        /// </summary>
        internal TMenuChangeEvent FOnChange;
        internal TNotifyEvent FOnClick;
        internal TBasicAction FAction;
        internal bool Disposed_;

        public TMenuItem(Component AOwner)
        {
            TComponentHelper.Create(this, AOwner);
            FCommand = Menus.UniqueCommand();
        }

        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                // The flag is set first, so a Dispose reached again while this one is still
                // running does nothing.
                Disposed_ = true;
                // Detaching first makes the parent rebuild its native menu without this item
                // before this item's own handle is destroyed.
                if (FParent != null)
                    FParent.Remove(this);
                // Each sub item's Dispose removes it from FItems, so Count drops by one on every
                // pass and the loop always ends.
                while (Count > 0)
                    this[Count - 1].Dispose();
                if (FHandle != 0)
                {
                    Windows.DestroyMenu(FHandle);
                    FHandle = 0;
                }
                Menus.FreeCommand(FCommand);
                // A shortcut being run notices through its slots that this item is gone.
                foreach (MenuItemHelper Slot in Menus.ShortCutItems)
                    if (Slot.Value == this)
                        Slot.Value = null;
                // Component disposal runs last, after the item is out of the tree and its native
                // menu is gone.
                base.Dispose();
            }
        }

        public void Free()
        {
            Dispose();
        }

        public int Count
        {
            get { return FItems == null ? 0 : FItems.Count; }
        }

        [IndexerName("Items")]
        public TMenuItem this[int Index]
        {
            get
            {
                // An index out of range raises EMenuError with the SMenuIndexError text; it never
                // reaches the list.
                if (FItems == null || Index < 0 || Index >= FItems.Count)
                    throw new EMenuError(Borland.Delphi.Units.System.LoadResourceString(typeof(Consts), "Borland.Vcl.Consts:SMenuIndexError"));
                return FItems[Index];
            }
        }

        [Browsable(false)]
        public TMenuItem Parent
        {
            get { return FParent; }
        }

        public int IndexOf(TMenuItem Item)
        {
            return FItems == null ? -1 : FItems.IndexOf(Item);
        }

        public void Add(TMenuItem Item)
        {
            // Appends at Count; with three sub items, for example, the new one goes to index 3.
            Insert(Count, Item);
        }

        public void Insert(int Index, TMenuItem Item)
        {
            // An item has at most one parent; it must be deleted or removed before it is inserted
            // again.
            if (Item.FParent != null)
                throw new EMenuError(Borland.Delphi.Units.System.LoadResourceString(typeof(Consts), "Borland.Vcl.Consts:SMenuReinserted"));
            if (FItems == null)
                FItems = new List<TMenuItem>();
            // Index may equal Count, which appends, but may not go past it.
            if (Index < 0 || Index > FItems.Count)
                throw new EMenuError(Borland.Delphi.Units.System.LoadResourceString(typeof(Consts), "Borland.Vcl.Consts:SMenuIndexError"));
            FItems.Insert(Index, Item);
            Item.FParent = this;
            // From now on the child's changes reach this item's SubItemChanged, and any handler
            // the child had before is lost.
            Item.FOnChange = SubItemChanged;
            // The native menu is refilled before MenuChanged reports the change, so handlers up
            // the tree see the new contents.
            RebuildHandle();
            MenuChanged(true);
        }

        public void Delete(int Index)
        {
            // The indexer validates Index and throws before anything is changed.
            TMenuItem Item = this[Index];
            FItems.RemoveAt(Index);
            Item.FParent = null;
            // Unhooking stops later changes of the detached item from reaching its former parent.
            Item.FOnChange = null;
            RebuildHandle();
            MenuChanged(true);
        }

        public void Remove(TMenuItem Item)
        {
            int Index = IndexOf(Item);
            if (Index < 0)
                throw new EMenuError(Borland.Delphi.Units.System.LoadResourceString(typeof(Consts), "Borland.Vcl.Consts:SMenuNotFound"));
            Delete(Index);
        }

        public void Clear()
        {
            // Clear disposes each sub item rather than just deleting it, so their subtrees,
            // command ids and native menus are released as well.
            while (Count > 0)
                this[Count - 1].Dispose();
        }

        /// <summary>
        /// The sub item whose caption, without its '&amp;', equals ACaption (case ignored).
        /// </summary>
        public TMenuItem Find([In] string ACaption)
        {
            // Returns the first match. A caption whose hotkey RethinkHotkeys gave automatically is
            // still found, because FCaption is compared and not FAutoCaption.
            for (int I = 0; I < Count; I++)
                if (string.Compare(Menus.StripHotkey(FItems[I].FCaption), Menus.StripHotkey(ACaption), StringComparison.OrdinalIgnoreCase) == 0)
                    return FItems[I];
            return null;
        }

        [Browsable(false)]
        public int MenuIndex
        {
            // -1 for a root, which has no siblings.
            get { return FParent == null ? -1 : FParent.IndexOf(this); }
            set
            {
                if (FParent != null)
                {
                    // This local shadows the Count property: it is the parent's number of sub
                    // items.
                    int Count = FParent.Count;
                    // The target index is clamped to 0 through Count-1; with four siblings, for
                    // example, 10 becomes 3 and -2 becomes 0.
                    if (value < 0)
                        value = 0;
                    if (value >= Count)
                        value = Count - 1;
                    if (value != MenuIndex)
                    {
                        // After Remove the list holds Count-1 entries, so inserting at an index of
                        // at most Count-1 stays in range and can place the item last.
                        FParent.FItems.Remove(this);
                        FParent.FItems.Insert(value, this);
                        FParent.RebuildHandle();
                        // This item's FOnChange passes the change to the parent's SubItemChanged.
                        MenuChanged(true);
                    }
                }
            }
        }

        public TMenu GetParentMenu()
        {
            TMenuItem Item = this;
            while (Item.FParent != null)
                Item = Item.FParent;
            // Returns null when the root item is not attached to a TMenu.
            return Item.FMenu;
        }

        public string Caption
        {
            get { return FCaption; }
            set
            {
                if (value == null)
                    value = "";
                if (FCaption != value)
                {
                    FCaption = value;
                    // Dropping the automatic caption makes the new caption the one shown until
                    // hotkeys are worked out again.
                    FAutoCaption = null;
                    MenuChanged(true);
                }
            }
        }

        public bool Checked
        {
            get { return FChecked; }
            set
            {
                // Only a real change notifies, so setting the same value neither rebuilds nor
                // calls the handlers.
                if (FChecked != value)
                {
                    FChecked = value;
                    MenuChanged(true);
                }
            }
        }

        public bool Enabled
        {
            get { return FEnabled; }
            set
            {
                if (FEnabled != value)
                {
                    FEnabled = value;
                    MenuChanged(true);
                }
            }
        }

        public bool Visible
        {
            get { return FVisible; }
            set
            {
                if (FVisible != value)
                {
                    FVisible = value;
                    MenuChanged(true);
                }
            }
        }

        public bool AutoCheck
        {
            get { return FAutoCheck; }
            // The value only matters in Click, so no rebuild or notification follows.
            set { FAutoCheck = value; }
        }

        public TShortCut ShortCut
        {
            get { return FShortCut; }
            set
            {
                if (FShortCut != value)
                {
                    FShortCut = value;
                    // A rebuild is needed because the shortcut text is part of the native menu
                    // item's string.
                    MenuChanged(true);
                }
            }
        }

        public string Hint
        {
            get { return FHint; }
            // Hint and HelpContext are not part of the native menu, so setting them notifies
            // nobody.
            set { FHint = value; }
        }

        public THelpContext HelpContext
        {
            get { return FHelpContext; }
            set { FHelpContext = value; }
        }

        /// <summary>
        /// The id of the WM_COMMAND this item sends, unique while the item lives.
        /// </summary>
        [Browsable(false)]
        public ushort Command
        {
            get { return FCommand; }
        }

        [Browsable(false)]
        public uint Handle
        {
            [return: HMENU]
            get { return GetHandle(); }
        }

        /// <summary>
        /// Unlike Handle, this never creates the native menu.
        /// </summary>
        public bool HandleAllocated()
        {
            return FHandle != 0;
        }

        public TMenuItemAutoFlag AutoHotkeys
        {
            get { return FAutoHotkeys; }
            set { FAutoHotkeys = value; }
        }

        public TMenuItemAutoFlag AutoLineReduction
        {
            get { return FAutoLineReduction; }
            set { FAutoLineReduction = value; }
        }

        public bool IsLine()
        {
            // Only the exact caption "-" counts as a separator; "--" or " - " are normal items.
            return FCaption == "-";
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnClick()
        {
            return FOnClick;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnClick(TNotifyEvent Value)
        {
            FOnClick = Value;
        }

        /// <summary>
        /// As with TGraphic.OnChange, adding replaces the handler, and removing clears it only when
        /// the same delegate is given.
        /// </summary>
        public event TNotifyEvent OnClick
        {
            add { set_OnClick(value); }
            remove
            {
                if (get_OnClick() == value)
                    set_OnClick(null);
            }
        }

        /// <summary>
        /// An enabled item toggles Checked when AutoCheck is set, then raises OnClick, or without
        /// one executes its action.
        /// </summary>
        public virtual void Click()
        {
            // A disabled item ignores Click entirely, AutoCheck included.
            if (FEnabled)
            {
                if (FAutoCheck)
                    Checked = !FChecked;
                // OnClick wins over the action: the action runs only when no handler is set.
                if (FOnClick != null)
                    FOnClick(this);
                else if (FAction != null)
                    FAction.Execute();
            }
        }

        /// <summary>
        /// Lets the actions of the sub items update them (OnUpdate) before the submenu opens.
        /// </summary>
        public void InitiateActions()
        {
            // Only direct sub items are updated; deeper levels are reached when their own submenus
            // open.
            for (int I = 0; I < Count; I++)
                FItems[I].InitiateAction();
        }

        public virtual void InitiateAction()
        {
            if (FAction != null)
                FAction.Update();
        }

        public TBasicAction Action
        {
            get { return FAction; }
            // The action is only stored: setting it hooks nothing and raises no change.
            set { FAction = value; }
        }

        [return: HMENU]
        protected internal uint GetHandle()
        {
            if (FHandle == 0)
            {
                // The root of a menu bar is a menu; every other item's submenu is a popup menu.
                if (FParent == null && FMenu != null && !(FMenu is TPopupMenu))
                    FHandle = Windows.CreateMenu();
                else
                    FHandle = Windows.CreatePopupMenu();
                // The new menu is filled at once, so the first read of Handle returns a complete
                // menu.
                PopulateMenu();
            }
            return FHandle;
        }

        /// <summary>
        /// Takes the sub items out of the native menu and puts the visible ones back in.
        /// </summary>
        public void RebuildHandle()
        {
            // Without a native menu there is nothing to refill; GetHandle fills it when it is
            // first asked for.
            if (FHandle == 0)
                return;
            // Position 0 is removed until the menu is empty; RemoveMenu detaches submenus without
            // destroying them, so the sub items' own handles stay valid and are appended again.
            while (Windows.GetMenuItemCount(FHandle) > 0)
                Windows.RemoveMenu(FHandle, 0, (uint)Windows.MF_BYPOSITION);
            PopulateMenu();
        }

        private void PopulateMenu()
        {
            TMenu Menu = GetParentMenu();
            // Owner drawing is read once per fill from the parent menu; without a TMenu the items
            // are plain strings.
            bool OwnerDraw = Menu != null && Menu.IsOwnerDraw();
            for (int I = 0; I < Count; I++)
            {
                TMenuItem Item = FItems[I];
                // Skipped items leave gaps, so native positions need not match FItems indices.
                if (!Item.FVisible || Item.FLineHidden)
                    continue;
                uint Flags;
                // Normally the WM_COMMAND id; for an item with children it becomes the submenu
                // handle, which AppendMenu takes as the id when MF_POPUP is set.
                uint Id = Item.FCommand;
                // The caption with an automatic hotkey is shown when one exists.
                string Text = Item.FAutoCaption ?? Item.FCaption;
                if (Item.IsLine())
                    Flags = (uint)Windows.MF_SEPARATOR;
                else
                {
                    Flags = (uint)(OwnerDraw ? Windows.MF_OWNERDRAW : Windows.MF_STRING);
                    if ((ushort)Item.FShortCut != 0)
                        Text = Text + "\t" + Menus.ShortCutToText(Item.FShortCut);
                    if (Item.FChecked)
                        Flags |= (uint)Windows.MF_CHECKED;
                    if (!Item.FEnabled)
                        Flags |= (uint)(Windows.MF_DISABLED | Windows.MF_GRAYED);
                    if (Item.Count > 0)
                    {
                        Flags |= (uint)Windows.MF_POPUP;
                        // Recursion: a sub item with children returns its own handle, building and
                        // filling its subtree the first time.
                        Id = Item.GetHandle();
                    }
                }
                Windows.AppendMenu(FHandle, Flags, Id, Text);
            }
        }

        /// <summary>
        /// Walks from this item up through its parents; the first flag that is not maParent
        /// decides, true only for maAutomatic. If every flag up to the root is maParent the result
        /// is true. For example, a child set to maParent under a root set to anything other than
        /// maAutomatic reads false.
        /// </summary>
        private bool GetAutoFlag(bool Hotkeys)
        {
            TMenuItem Item = this;
            while (Item != null)
            {
                TMenuItemAutoFlag Flag = Hotkeys ? Item.FAutoHotkeys : Item.FAutoLineReduction;
                if (Flag != TMenuItemAutoFlag.maParent)
                    return Flag == TMenuItemAutoFlag.maAutomatic;
                Item = Item.FParent;
            }
            return true;
        }

        /// <summary>
        /// With automatic hotkeys, gives each sub item without a hotkey the first letter of its
        /// caption not taken by another. True when a shown caption changed.
        /// </summary>
        protected internal bool InternalRethinkHotkeys(bool ForceRethink)
        {
            bool Result = false;
            if (!GetAutoFlag(true))
                return Result;
            // Used starts with the hotkeys already present in the captions, upper-cased, so
            // automatic hotkeys never repeat them.
            string Used = "";
            for (int I = 0; I < Count; I++)
                Used += Menus.GetHotkey(FItems[I].FCaption).ToUpperInvariant();
            for (int I = 0; I < Count; I++)
            {
                TMenuItem Item = FItems[I];
                string NewCaption = null;
                // Separators and captions that already have a hotkey leave NewCaption null, which
                // clears an automatic caption left from before.
                if (!Item.IsLine() && Menus.GetHotkey(Item.FCaption) == "")
                    for (int P = 0; P < Item.FCaption.Length; P++)
                    {
                        char C = char.ToUpperInvariant(Item.FCaption[P]);
                        if (char.IsLetterOrDigit(C) && Used.IndexOf(C) < 0)
                        {
                            Used += C;
                            // The '&' goes in front of the original character, whose case is kept.
                            NewCaption = Item.FCaption.Insert(P, "&");
                            break;
                        }
                    }
                // Result becomes true only when the shown text changes, so a second call with
                // nothing new returns false.
                if (NewCaption != Item.FAutoCaption)
                {
                    Item.FAutoCaption = NewCaption;
                    Result = true;
                }
            }
            return Result;
        }

        /// <summary>
        /// With automatic line reduction, leaves out separators at the start, at the end and
        /// right after another separator. True when that changed the shown items.
        /// </summary>
        protected internal bool InternalRethinkLines(bool ForceRethink)
        {
            // The pass runs even when reduction is off: Hide then stays all false, which clears
            // separators hidden earlier.
            bool Auto = GetAutoFlag(false);
            bool[] Hide = new bool[Count];
            int LastShown = -1;
            // Starting as if right after a separator hides a leading one.
            bool AfterLine = true;
            for (int I = 0; I < Count; I++)
            {
                TMenuItem Item = FItems[I];
                // Invisible items are skipped without resetting AfterLine, so separators on both
                // sides of a hidden item still count as adjacent.
                if (!Item.FVisible)
                    continue;
                if (Item.IsLine())
                {
                    Hide[I] = Auto && AfterLine;
                    if (!Hide[I])
                        LastShown = I;
                    AfterLine = true;
                }
                else
                {
                    AfterLine = false;
                    LastShown = I;
                }
            }
            // A separator that ends the shown items is hidden too. Trace of [-, A, -, -, B, -]:
            // index 0 is hidden as leading, 3 as following 2, and 5 as trailing, while 2 stays.
            if (Auto && LastShown >= 0 && FItems[LastShown].IsLine())
                Hide[LastShown] = true;
            bool Result = false;
            // Only the items whose flag actually flips make Result true.
            for (int I = 0; I < Count; I++)
                if (FItems[I].FLineHidden != Hide[I])
                {
                    FItems[I].FLineHidden = Hide[I];
                    Result = true;
                }
            return Result;
        }

        public bool RethinkHotkeys()
        {
            // Only this item's native menu is refilled, and only when something changed; no change
            // is reported up the tree.
            bool Result = InternalRethinkHotkeys(true);
            if (Result)
                RebuildHandle();
            return Result;
        }

        public bool RethinkLines()
        {
            bool Result = InternalRethinkLines(true);
            if (Result)
                RebuildHandle();
            return Result;
        }

        /// <summary>
        /// Reports a change of this item to its parent (or, for the root, to the menu).
        /// </summary>
        protected internal virtual void MenuChanged(bool Rebuild)
        {
            // Source is null for a root, so a handler can tell a change of the root itself from
            // one in a sub item.
            TMenuItem Source = FParent == null ? null : this;
            if (FOnChange != null)
                FOnChange(this, Source, Rebuild);
        }

        /// <summary>
        /// A sub item changed: the native menu holding it is rebuilt and the change passed up.
        /// </summary>
        internal void SubItemChanged(object Sender, TMenuItem Source, bool Rebuild)
        {
            // Rebuilding here refills the native menu that holds Sender.
            if (Rebuild)
                RebuildHandle();
            if (FOnChange != null)
                FOnChange(this, Source, FParent == null && Rebuild);
        }

        public virtual void GetChildren(TGetChildProc Proc, Component Root)
        {
            // Root is not used; every direct sub item is given to Proc in order.
            for (int I = 0; I < Count; I++)
                Proc(FItems[I]);
        }

        protected internal virtual void SetChildOrder(Component Child, int Order)
        {
            ((TMenuItem)Child).MenuIndex = Order;
        }

        [ComVisible(false), CLSCompliant(false)]
        public class MenuItemMetaclass : ClassFactoryBase
        {
            public static TMenuItem.MenuItemMetaclass Instance;

            static MenuItemMetaclass()
            {
                Instance = new TMenuItem.MenuItemMetaclass();
                // Running TMenuItem's static constructor sets up the Menus unit once the metaclass
                // Instance exists.
                RuntimeHelpers.RunClassConstructor(typeof(TMenuItem).TypeHandle);
            }

            public MenuItemMetaclass()
            {
                FInstanceTypeHandle = typeof(TMenuItem).TypeHandle;
            }

            public virtual object Create(Component AOwner)
            {
                return new TMenuItem(AOwner);
            }
        }

        static TMenuItem()
        {
            // Forces the Menus unit's static setup, including the command ids and shortcut slots
            // used here, before any item is made.
            RuntimeHelpers.RunClassConstructor(typeof(Menus).TypeHandle);
        }
    }
}
