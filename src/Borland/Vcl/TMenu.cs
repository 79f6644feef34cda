/*
 * Wraps a Win32 menu handle built from a tree of TMenuItem objects rooted at FItems. It routes
 * native menu commands, submenu openings, shortcut keys and WM_MENUCHAR characters to the matching
 * items. FindItem is the common lookup: it walks the root items and any merged menu through
 * Menus.IterateMenus, matching by command ID, submenu handle or shortcut. Changes in the item tree
 * come back through MenuChanged to the single OnChange handler, and image-list changes arrive
 * through FImageChangeLink. Bidirectional layout is either inherited from the control that owns
 * WindowHandle or set directly, and is pushed to the native menu only under a Middle East system
 * locale.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Borland.Delphi;
using Borland.Vcl.Units;
using Menus = Borland.Vcl.Units.Menus;
using Windows = Borland.Vcl.Units.Windows;
using SysUtils = Borland.Vcl.Units.SysUtils;
using Forms = Borland.Vcl.Units.Forms;
using Controls = Borland.Vcl.Units.Controls;
using Messages = Borland.Vcl.Units.Messages;

namespace Borland.Vcl
{
    [TUnitName(@"Borland.Vcl.Menus"), RootDesignerSerializer("", "", false)]
    public partial class TMenu :
        Component,
        IDisposable,
        HasParentProvider,
        IPersistent
    {
        /// <summary>
        /// Setting a mode directly ends inheritance from the parent control, so FParentBiDiMode is
        /// cleared before DoBiDiModeChanged pushes the new layout to the native menu. Assigning the
        /// value already set does nothing.
        /// </summary>
        internal void SetBiDiMode(TBiDiMode Value)
        {
            if (FBiDiMode != Value)
            {
                FBiDiMode = Value;
                FParentBiDiMode = false;
                DoBiDiModeChanged();
            };
        }

        /// <summary>
        /// Only a real change refreshes the items through UpdateItems, so they pick up the new
        /// drawing mode.
        /// </summary>
        internal void SetOwnerDraw(bool Value)
        {
            if (Value != FOwnerDraw)
            {
                FOwnerDraw = Value;
                UpdateItems();
            };
        }

        /// <summary>
        /// Moves FImageChangeLink from the old list to the new one, so ImageListChange hears only
        /// the current list. It also asks the new list for a free notification, so Notification can
        /// drop the reference when that list is destroyed. Items are refreshed even when the same
        /// list is assigned again. A null Value detaches images, which can also turn IsOwnerDraw
        /// off.
        /// </summary>
        internal void SetImages(TCustomImageList Value)
        {
            if (FImages != null)
                FImages.UnRegisterChanges(FImageChangeLink);
            FImages = Value;
            if (FImages != null)
            {
                FImages.RegisterChanges(FImageChangeLink);
                FImages.FreeNotification(this);
            };
            UpdateItems();
        }

        /// <summary>
        /// Turning inheritance on re-reads the parent's mode at once through ParentBiDiModeChanged;
        /// turning it off keeps the current BiDiMode as it is.
        /// </summary>
        internal void SetParentBiDiMode(bool Value)
        {
            if (Value != FParentBiDiMode)
            {
                FParentBiDiMode = Value;
                ParentBiDiModeChanged();
            };
        }

        /// <summary>
        /// The handle is stored before UpdateImage runs, because a snapshot is only taken while
        /// FWindowHandle is nonzero. Under a Middle East locale a nonzero handle also reapplies the
        /// layout: an inherited mode is re-read from the control owning the window, otherwise
        /// AdjustBiDiBehavior forces the menu's own mode onto the native menu.
        /// </summary>
        internal void SetWindowHandle([HWND] uint Value)
        {
            FWindowHandle = Value;
            UpdateImage();
            if (SysUtils.SysLocale.MiddleEast && (Value != 0))
            {
                if (FParentBiDiMode)
                    ParentBiDiModeChanged();
                else
                    AdjustBiDiBehavior();
            };
        }

        /// <summary>
        /// Change-link callback; only a change reported by the currently assigned image list
        /// refreshes the items.
        /// </summary>
        internal void ImageListChange(Object Sender)
        {
            if (object.Equals(Sender, Images))
                UpdateItems();
        }

        /// <summary>
        /// Drives streaming: BiDiMode is written only when it was set directly rather than
        /// inherited from the parent.
        /// </summary>
        internal bool IsBiDiModeStored()
        {
            return !FParentBiDiMode;
        }

        /// <summary>
        /// Takes a fresh text-and-state snapshot of the native menu and replaces FMenuImage when it
        /// differs from the cached one. Returns true only on a difference, so a caller can tell
        /// whether the visible menu content changed.
        /// </summary>
        internal bool UpdateImage()
        {
            bool Result = false;

            // With no window handle the new snapshot stays an empty array.
            byte[] NewMenuImage = new byte[0];

            if (FWindowHandle != 0)
            {
                NewMenuImage = BuildMenuImage(Handle);
            };
            if (!Menus.ImageEqual(FMenuImage, NewMenuImage))
            {
                Result = true;
                FMenuImage = NewMenuImage;
            };
            return Result;
        }

        /// <summary>
        /// The auto flags are stored on the root item as TMenuItemAutoFlag values. The tables
        /// Menus.cItemAutoFlagToMenu and cMenuAutoFlagToItem translate between those values and
        /// TMenuAutoFlag, indexed by the enum's ordinal.
        /// </summary>
        internal TMenuAutoFlag GetAutoHotkeys()
        {
            return Menus.cItemAutoFlagToMenu[(sbyte)FItems.FAutoHotkeys];
        }

        /// <summary>
        /// Writes through the same table in the opposite direction, so reading the property back
        /// returns the translated value.
        /// </summary>
        internal void SetAutoHotkeys([In] TMenuAutoFlag Value)
        {
            FItems.FAutoHotkeys = Menus.cMenuAutoFlagToItem[(sbyte)Value];
        }

        internal TMenuAutoFlag GetAutoLineReduction()
        {
            return Menus.cItemAutoFlagToMenu[(sbyte)FItems.FAutoLineReduction];
        }

        internal void SetAutoLineReduction([In] TMenuAutoFlag Value)
        {
            FItems.FAutoLineReduction = Menus.cMenuAutoFlagToItem[(sbyte)Value];
        }

        /// <summary>
        /// Encodes each top-level entry of Menu, in position order, as its text bytes followed by a
        /// marker for each state: '$' if disabled, '@' if it starts a menu break, '#' if grayed,
        /// and then a closing ';'. For example, a disabled and grayed entry with text Edit becomes
        /// Edit$#; and an enabled entry File becomes File;. The result is trimmed to the bytes
        /// written, so a menu with no entries yields an empty array.
        /// </summary>
        internal byte[] BuildMenuImage([HMENU] uint Menu)
        {
            int Len;
            ushort Flags;

            // Starting capacity. For example, with 510 bytes used and a 3-byte entry, 510 + 3 + 4
            // = 517 exceeds 512, so the buffer grows to 1024.
            int ImageSize = 512;

            byte[] dest = new byte[ImageSize];
            Len = 0;
            int Count = Windows.GetMenuItemCount(Menu);
            for (int i = 0; i < Count; i++)
            {
                // The text comes from DoGetMenuString, so with owner drawing in effect it is the
                // item's Caption rather than the native menu string.
                string S = DoGetMenuString(Menu, (uint)i, (uint)(Windows.MF_BYPOSITION));
                byte[] chars = Borland.Delphi.Units.System.BytesOf(S);
                int charsLen = chars?.Length ?? 0;
                // The 4 spare bytes cover the three flag markers and the ';' that may follow the
                // text. The buffer doubles until the item fits.
                while ((Len + charsLen + 4) > ImageSize)
                {
                    ImageSize += ImageSize;
                    var OldDest = dest;

                    // The bytes already written are carried into the larger buffer so earlier
                    // entries survive the reallocation.
                    dest = new byte[ImageSize];
                    if (OldDest != null)
                    {
                        int cnt;
                        if (((cnt = OldDest.Length) > ImageSize))
                            cnt = ImageSize;
                        if (cnt > 0)
                            Array.Copy(OldDest, dest, cnt);
                    };
                };
                Array.Copy(chars, 0, dest, Len, chars?.Length ?? 0);
                Len += chars?.Length ?? 0;
                // Only the low 16 bits of the state are kept; the MF_DISABLED, MF_MENUBREAK and
                // MF_GRAYED bits tested below lie within them.
                Flags = (ushort)Windows.GetMenuState(Menu, (uint)i, (uint)(Windows.MF_BYPOSITION));
                if ((Flags & Windows.MF_DISABLED) != 0)
                {
                    dest[Len] = (byte)'$';
                    Len++;
                };
                if ((Flags & Windows.MF_MENUBREAK) != 0)
                {
                    dest[Len] = (byte)'@';
                    Len++;
                };
                if ((Flags & Windows.MF_GRAYED) != 0)
                {
                    dest[Len] = (byte)'#';
                    Len++;
                };
                dest[Len] = (byte)';';
                Len++;
            };
            byte[] Result = new byte[Len];
            if (Len > 0)
                Array.Copy(dest, Result, Len);
            return Result;
        }

        /// <summary>
        /// Forces the native menu to reapply the current mode. BiDiMode is flipped to the opposite
        /// direction and then set back, so SetBiDiMode sees a real change both times and
        /// DoBiDiModeChanged runs last with the final value. The finally block restores the mode
        /// even if the flip throws. It also restores FParentBiDiMode, because each SetBiDiMode call
        /// clears it. Does nothing outside a Middle East locale.
        /// </summary>
        protected internal void AdjustBiDiBehavior()
        {
            if (SysUtils.SysLocale.MiddleEast)
            {
                var SavedBiDiMode = FBiDiMode;
                var SavedParentBiDiMode = FParentBiDiMode;
                try
                {
                    if (BiDiMode == TBiDiMode.bdLeftToRight)
                        BiDiMode = TBiDiMode.bdRightToLeft;
                    else
                        BiDiMode = TBiDiMode.bdLeftToRight;
                }
                finally
                {
                    BiDiMode = SavedBiDiMode;
                    FParentBiDiMode = SavedParentBiDiMode;
                };
            };
        }

        /// <summary>
        /// Raises OnChange with the item that changed and whether the native menu must be rebuilt.
        /// Source is null for whole-menu notifications, such as the one from Loaded. Nothing
        /// happens when no handler is set.
        /// </summary>
        protected internal virtual void DoChange(TMenuItem Source, bool Rebuild)
        {
            if (FOnChange != null)
                FOnChange(this, Source, Rebuild);
        }

        /// <summary>
        /// Mirrors IsRightToLeft onto the first entry of the native menu. MFT_RIGHTORDER and
        /// MFT_RIGHTJUSTIFY are set together for right-to-left and cleared together otherwise, and
        /// then the menu bar of WindowHandle is redrawn. Runs only under a Middle East locale and
        /// once a window handle exists.
        /// </summary>
        protected internal void DoBiDiModeChanged()
        {
            uint MenuHandle;
            tagMENUITEMINFO MII = default(tagMENUITEMINFO);

            if (SysUtils.SysLocale.MiddleEast && (WindowHandle != 0))
            {
                MenuHandle = GetHandle();
                // cbSize tells GetMenuItemInfo which MENUITEMINFO layout is passed; the 80-byte
                // unmanaged buffer with cch 80 receives the item text that MIIM_TYPE also returns.
                MII.cbSize = 44u;
                MII.fMask = Windows.MIIM_TYPE;
                MII.cch = 80u;
                MII.dwTypeData = Marshal.AllocHGlobal(80);
                try
                {
                    // Entry 0 is read by position (the LongBool.True argument), so the first
                    // entry's type flags stand for the whole menu bar.
                    if (Windows.GetMenuItemInfo(MenuHandle, 0, LongBool.True, ref MII) != LongBool.False)
                    {
                        // Either flag counts as right-aligned. If that already agrees with
                        // IsRightToLeft, the method returns early, and the finally block still
                        // frees the buffer.
                        if ((((MII.fType & (uint)(Windows.MFT_RIGHTORDER | Windows.MFT_RIGHTJUSTIFY)) != 0) ? 1 : 0) ==
                            ((IsRightToLeft() ? 1 : 0)))
                            return;
                        // The 0 or 1 from IsRightToLeft multiplies the flag pair. Right-to-left
                        // leaves both flags set; left-to-right leaves both cleared. Other type
                        // bits in fType are kept either way.
                        MII.fType = (MII.fType & ~(uint)(Windows.MFT_RIGHTORDER | Windows.MFT_RIGHTJUSTIFY)) |
                                    (uint)((IsRightToLeft() ? 1 : 0)*(Windows.MFT_RIGHTORDER | Windows.MFT_RIGHTJUSTIFY));
                        MII.fMask = Windows.MIIM_TYPE;
                        if (Windows.SetMenuItemInfo(MenuHandle, 0, LongBool.True, ref MII) != LongBool.False)
                            Windows.DrawMenuBar(WindowHandle);
                    };
                }
                finally
                {
                    // Runs on every path out of the try block, including the early return above.
                    Marshal.FreeHGlobal(MII.dwTypeData);
                }
            };
        }

        /// <summary>
        /// Returns the text of the entry ItemID in Menu, where Flag says whether ItemID is a
        /// position or a command. With owner drawing in effect, the text is the Caption of the
        /// matching TMenuItem, or empty when no item matches. Otherwise the text is read from
        /// Windows into a 1024-character buffer.
        /// </summary>
        protected internal string DoGetMenuString([HMENU] uint Menu, uint ItemID, uint Flag)
        {
            string Result;
            if (IsOwnerDraw())
            {
                TMenuItem Item = null;
                ushort State = (ushort)Windows.GetMenuState(Menu, ItemID, Flag);
                // A popup entry is matched through its submenu handle. Any other entry is matched
                // through its command ID, where uint.MaxValue (the -1 of GetMenuItemID) means it
                // has none.
                if ((State & Windows.MF_POPUP) != 0)
                {
                    Menu = Windows.GetSubMenu(Menu, (int)ItemID);
                    Item = FindItem((int)Menu, TFindItemKind.fkHandle);
                }
                else
                {
                    ItemID = Windows.GetMenuItemID(Menu, (int)ItemID);
                    if (ItemID != uint.MaxValue)
                        Item = FindItem((int)ItemID, TFindItemKind.fkCommand);
                }
                if (Item != null)
                    Result = Item.Caption;
                else
                    Result = "";
            }
            else
            {
                StringBuilder Buffer = new StringBuilder(1024);
                Windows.GetMenuString(Menu, ItemID, Buffer, Buffer.Capacity, Flag);
                Result = Buffer.ToString();
            };
            return Result;
        }

        /// <summary>
        /// The menu handle is the root item's handle, or 0 when there is no root item.
        /// </summary>
        [return: HMENU]
        protected internal virtual uint GetHandle()
        {
            uint Result;
            if (FItems == null)
                Result = 0u;
            else
                Result = FItems.GetHandle();
            return Result;
        }

        /// <summary>
        /// Owner drawing is in effect when OwnerDraw is set or an image list is assigned, so
        /// assigning Images alone switches DoGetMenuString to item captions.
        /// </summary>
        protected internal bool IsOwnerDraw()
        {
            int OwnerDrawn;
            if (OwnerDraw || (Images != null))
                OwnerDrawn = 1;
            else
                OwnerDrawn = 0;
            return OwnerDrawn != 0;
        }

        /// <summary>
        /// After the standard loading steps, sends one change notification for the whole menu (null
        /// source, no rebuild). MenuChanged drops all notifications while csLoading is set, so this
        /// single call covers the loading phase.
        /// </summary>
        protected internal virtual void Loaded()
        {
            TComponentHelper.Loaded(this);
            DoChange(null, false);
        }

        /// <summary>
        /// Explicit interface members like this one forward to the virtual method, so calls made
        /// through HasParentProvider or IPersistent reach overrides in descendants.
        /// </summary>
        void HasParentProvider.Loaded()
        {
            Loaded();
        }

        /// <summary>
        /// Installed as the root item's FOnChange in the constructor. Changes reported while the
        /// menu is loading or being destroyed are dropped.
        /// </summary>
        protected internal virtual void MenuChanged(object Sender,
            TMenuItem Source, bool Rebuild)
        {
            if ((TComponentHelper.get_ComponentState(this) & (TComponentState.csLoading | TComponentState.csDestroying)) == 0)
                DoChange(Source, Rebuild);
        }

        /// <summary>
        /// Clears Images when the assigned list is being removed. Going through the property setter
        /// detaches the change link and refreshes the items.
        /// </summary>
        protected internal virtual void Notification(Component AComponent, TOperation Operation)
        {
            TComponentHelper.Notification(this, AComponent, Operation);
            if (object.Equals(AComponent, Images) && (Operation == TOperation.opRemove))
                Images = null;
        }

        void HasParentProvider.Notification(Component AComponent, TOperation Operation)
        {
            Notification(AComponent, Operation);
        }

        /// <summary>
        /// Child reordering is delegated to the root item, which holds the menu's items.
        /// </summary>
        protected internal virtual void SetChildOrder(Component Child, int Order)
        {
            FItems.SetChildOrder(Child, Order);
        }

        void HasParentProvider.SetChildOrder(Component Child, int Order)
        {
            SetChildOrder(Child, Order);
        }

        /// <summary>
        /// Applies Menus.UpdateItem to the root item and to any menu merged into it, using the same
        /// IterateMenus traversal that FindItem uses.
        /// </summary>
        protected internal void UpdateItems()
        {
            Menus.IterateMenus(new TIterator(Menus.UpdateItem), FItems.FMerged, FItems);
        }

        /// <summary>
        /// These accessors lock the instance, so reads and writes of the single handler do not
        /// interleave across threads.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TMenuChangeEvent get_OnChange()
        {
            return FOnChange;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnChange(TMenuChangeEvent Value)
        {
            FOnChange = Value;
        }

        /// <summary>
        /// OnChange holds at most one handler: adding replaces whatever is stored, and removing
        /// clears it only when the given delegate is the one stored.
        /// </summary>
        [Browsable(false)]
        protected internal event TMenuChangeEvent OnChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnChange(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                if (object.ReferenceEquals(get_OnChange(), value))
                    set_OnChange(null);
            }
        }

        /// <summary>
        /// Runs the Menus unit's static initialization before any TMenu member uses its lookup
        /// tables or its shared ShortCutItems stack.
        /// </summary>
        static TMenu()
        {
            RuntimeHelpers.RunClassConstructor(typeof (Menus).TypeHandle);
        }

        /// <summary>
        /// Creates the root item for this menu and routes its changes to MenuChanged. Links
        /// image-list changes to ImageListChange. Starts with an inherited bidi mode and with
        /// automatic hotkeys and line reduction. ParentBiDiModeChanged then tries to copy the mode
        /// of the control that owns WindowHandle.
        /// </summary>
        public TMenu(Component AOwner)
        {
            TComponentHelper.Create(this, AOwner);
            FItems = new TMenuItem(this);
            FItems.FOnChange = MenuChanged;
            FItems.FMenu = this;
            FImageChangeLink = new TChangeLink();
            FImageChangeLink.set_OnChange(new TNotifyEvent(ImageListChange));
            FParentBiDiMode = true;
            FItems.FAutoHotkeys = TMenuItemAutoFlag.maAutomatic;
            FItems.FAutoLineReduction = TMenuItemAutoFlag.maAutomatic;
            ParentBiDiModeChanged();
        }

        /// <summary>
        /// Factory for items bound to this menu; it is virtual, so a descendant can return its own
        /// item class.
        /// </summary>
        public virtual TMenuItem CreateMenuItem()
        {
            return new TMenuItem(this);
        }

        /// <summary>
        /// Disposed_ turns repeated calls into no-ops. The root item and the change link are freed
        /// before the base component is disposed.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                FItems.Free();
                FImageChangeLink.Free();
                base.Dispose();
                Disposed_ = true;
            };
        }

        /// <summary>
        /// Clicks the item whose command ID is ACommand. Returns false when no item in this menu or
        /// its merged menu has that ID, leaving the command to the caller.
        /// </summary>
        public bool DispatchCommand(ushort ACommand)
        {
            TMenuItem Item;
            bool Result = false;
            Item = FindItem(ACommand, TFindItemKind.fkCommand);
            if (Item != null)
            {
                Item.Click();
                Result = true;
            };
            return Result;
        }

        /// <summary>
        /// Handles a submenu that is about to open, identified by its native handle. At run time
        /// the matching item first updates its actions, and then it is clicked. Next, hotkeys and
        /// separator lines are recomputed, and the native submenu is rebuilt if either changed.
        /// Both recomputations always run, because | does not short-circuit.
        /// </summary>
        public bool DispatchPopup([HMENU] uint AHandle)
        {
            TMenuItem Item;
            bool NeedRedraw;
            bool Result = false;
            Item = FindItem((int)AHandle, TFindItemKind.fkHandle);
            if (Item != null)
            {
                if ((TComponentHelper.get_ComponentState(Item) & TComponentState.csDesigning) == 0)
                    Item.InitiateActions();
                Item.Click();
                bool Rebuild = Item.InternalRethinkHotkeys(false);
                Rebuild = Item.InternalRethinkLines(false) | Rebuild;
                if (Rebuild)
                    Item.RebuildHandle();

                // When the item is the Window menu of an MDI main form, the MDI client is asked to
                // refresh it. The main form's menu bar is redrawn when that message returns
                // nonzero.
                if ((Forms.Application.MainForm != null) && (Forms.Application.MainForm.FormStyle == TFormStyle.fsMDIForm) &&
                    object.Equals(Forms.Application.MainForm.WindowMenu, Item))
                {
                    NeedRedraw =
                        Menus.SendMessage(Forms.Application.MainForm.ClientHandle, Messages.WM_MDIREFRESHMENU,
                            0, 0) != 0;
                    if (NeedRedraw)
                        Windows.DrawMenuBar(Forms.Application.MainForm.Handle);
                };
                Result = true;
            }
            else if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0) &&
                     (this is TPopupMenu))
            {
                // No item matched, but this is a popup menu at run time, so its root items still
                // update their actions; the result stays false.
                Items.InitiateActions();
            };
            return Result;
        }

        /// <summary>
        /// MenuItemFinder carries the search value and kind into the iterator callback and keeps
        /// the match in FoundItem. The result is null when nothing matches.
        /// </summary>
        public TMenuItem FindItem(int Value, TFindItemKind Kind)
        {
            MenuItemFinder Finder = new MenuItemFinder();
            Finder.Value = Value;
            Finder.Kind = Kind;
            Menus.IterateMenus(new TIterator(Finder.Find), FItems.FMerged, FItems);
            return Finder.FoundItem;
        }

        public virtual void GetChildren(TGetChildProc Proc, Component Root)
        {
            FItems.GetChildren(Proc, Root);
        }

        /// <summary>
        /// Value is a submenu handle, or a command ID when ByCommand is true. A popup menu asked
        /// for by its own handle answers with its own HelpContext. Otherwise the found item's
        /// context is used, climbing to parent items while the context is 0. For example, an item
        /// with 0 under a parent with 5 yields 5. The result is 0 when no item is found or none up
        /// the chain has a context.
        /// </summary>
        public THelpContext GetHelpContext(int Value, bool ByCommand)
        {
            TMenuItem Item;
            TFindItemKind Kind;
            THelpContext Result = (THelpContext)0;
            Kind = TFindItemKind.fkHandle;
            if (ByCommand)
                Kind = TFindItemKind.fkCommand;
            if ((Kind == TFindItemKind.fkHandle) && (this is TPopupMenu) && ((int)(this as TPopupMenu).Handle == Value))
            {
                Result = (this as TPopupMenu).HelpContext;
            }
            else
            {
                Item = FindItem(Value, Kind);
                while ((Item != null) && (Item.FHelpContext == (THelpContext)0))
                    Item = Item.FParent;
                if (Item != null)
                    Result = Item.FHelpContext;
            };
            return Result;
        }

        [Browsable(false)]
        public TCustomImageList Images
        {
            get
            {
                return FImages;
            }
            set { SetImages(value); }
        }

        /// <summary>
        /// True only under a Middle East locale; there, any BiDiMode other than bdLeftToRight
        /// counts as right-to-left.
        /// </summary>
        public bool IsRightToLeft()
        {
            int RightToLeft;
            if (!SysUtils.SysLocale.MiddleEast || BiDiMode == TBiDiMode.bdLeftToRight)
                RightToLeft = 0;
            else
                RightToLeft = 1;
            return RightToLeft != 0;
        }

        /// <summary>
        /// Converts the key message to a shortcut, finds the item that bears it, and clicks that
        /// item and its parent chain through TryShortCut. Both holders are pushed onto the shared
        /// Menus.ShortCutItems stack while this runs and popped in finally blocks, so the stack
        /// stays balanced when a click throws. The search repeats while a click reports that the
        /// shortcut moved and the root holder still has a value.
        /// </summary>
        public virtual bool IsShortCut(ref TWMKey Message)
        {
            ShortCutState Search;
            Search.ShortCut = Menus.ShortCutFromMessage(Message);
            ClickResult Action;
            MenuItemHelper ShortCutItemChain = new MenuItemHelper(FItems);
            Search.ShortCutItem = new MenuItemHelper(null);
            Menus.ShortCutItems.Push(ShortCutItemChain);
            try
            {
                do
                {
                    Action = ClickResult.crDisabled;
                    Search.ShortCutItem.Value = FindItem((ushort)Search.ShortCut, TFindItemKind.fkShortCut);
                    if (Search.ShortCutItem.Value != null)
                    {
                        Menus.ShortCutItems.Push(Search.ShortCutItem);
                        try
                        {
                            Action = TryShortCut(this, ref Search, ref Search.ShortCutItem.Value, 0);
                        }
                        finally
                        {
                            Menus.ShortCutItems.Pop();
                        }
                    };
                }
                while (!(ShortCutItemChain.Value == null) && (Action == ClickResult.crShortCutMoved));
            }
            finally
            {
                Menus.ShortCutItems.Pop();
            }
            // True when an item still holds the shortcut, or when the root holder's Value was
            // cleared during the clicks. False when no item bore the shortcut.
            return (Search.ShortCutItem.Value != null) || (ShortCutItemChain.Value == null);
        }

        /// <summary>
        /// SetBiDiMode clears FParentBiDiMode, so it is set back to true after copying the
        /// control's mode. Nothing changes when inheritance is off or no control owns WindowHandle.
        /// </summary>
        public void ParentBiDiModeChanged()
        {
            if (FParentBiDiMode)
            {
                TWinControl Control = Controls.FindControl(WindowHandle);
                if (Control != null)
                {
                    BiDiMode = Control.BiDiMode;
                    FParentBiDiMode = true;
                };
            };
        }

        /// <summary>
        /// Same as the overload above, with the parent supplied by the caller; AControl must be a
        /// TControl for the cast to succeed.
        /// </summary>
        public void ParentBiDiModeChanged(object AControl)
        {
            if (FParentBiDiMode)
            {
                BiDiMode = ((TControl)AControl).BiDiMode;
                FParentBiDiMode = true;
            };
        }

        /// <summary>
        /// Answers WM_MENUCHAR for Message.Menu. The high word of Message.Result is MNC_EXECUTE,
        /// MNC_SELECT or MNC_CLOSE, and the low word is an item position. Accelerator matches from
        /// IsAccelChar are tried first. Initial-letter matches from IsInitialChar are tried only
        /// when no accelerator matched at all. A single enabled match is executed, several are
        /// selected in turn, and a disabled match closes the menu. Result stays 0 when nothing
        /// matches.
        /// </summary>
        public void ProcessMenuChar(TWMMenuChar Message)
        {
            ushort Flags;
            int I;
            int FirstMatch = -1;
            int ItemCount;
            int Hilite = -1;
            int NextMatch = -1;

            Message.Result = 0;
            ItemCount = Windows.GetMenuItemCount(Message.Menu);
            I = 0;
            for (; I < ItemCount; I++)
            {
                Flags = (ushort)Windows.GetMenuState(Message.Menu, (uint)I, (uint)(Windows.MF_BYPOSITION));
                if (IsAccelChar(this, Message.Menu, Flags, I, Message.User))
                {
                    // A disabled match is skipped. The value -2 records that one was seen, and it
                    // is replaced if an enabled match follows.
                    if ((Flags & Windows.MF_DISABLED) != 0)
                    {
                        if (FirstMatch < 0)
                            FirstMatch = -2;
                        continue;
                    };
                    if (FirstMatch < 0)
                    {
                        FirstMatch = I;
                        Message.Result = Messages.MNC_EXECUTE;
                    }
                    else
                    {
                        Message.Result = Messages.MNC_SELECT;
                    };
                    // When there are several matches, NextMatch records a match after the highlighted
                    // item, so repeated keys move forward through the matches.
                    if ((Flags & Windows.MF_HILITE) != 0)
                        Hilite = I;
                    else if (Hilite >= 0)
                        NextMatch = I;
                };
            };
            // Only disabled accelerator matches were found, so the menu is closed instead of
            // falling back to initial letters.
            if (FirstMatch < -1)
            {
                Message.Result = unchecked((int)Messages.MNC_CLOSE << 16);
            }
            else
            {
                if (FirstMatch < 0)
                {
                    // Unlike the first pass, a disabled initial-letter match closes the menu at
                    // once, even after an enabled match was found.
                    for (I = 0; I < ItemCount; I++)
                    {
                        Flags = (ushort)Windows.GetMenuState(Message.Menu, (uint)I, (uint)(Windows.MF_BYPOSITION));
                        if (IsInitialChar(this, Message.Menu, Flags, I, Message.User))
                        {
                            if ((Flags & Windows.MF_DISABLED) != 0)
                            {
                                Message.Result = unchecked((int)Messages.MNC_CLOSE << 16);
                                break;
                            };
                            if (FirstMatch < 0)
                            {
                                FirstMatch = I;
                                Message.Result = Messages.MNC_EXECUTE;
                            }
                            else
                            {
                                Message.Result = Messages.MNC_SELECT;
                            };
                            if ((Flags & Windows.MF_HILITE) != 0)
                                Hilite = I;
                            else if (Hilite >= 0)
                                NextMatch = I;
                        };
                    };
                };
                // Example: a single match at position 2 gives MNC_EXECUTE in the high word and 2
                // in the low word.
                if (Message.Result == Messages.MNC_EXECUTE)
                {
                    Message.Result = unchecked((int)(Message.Result << 16) | FirstMatch);
                }
                else if (Message.Result == Messages.MNC_SELECT)
                {
                    // Example: with matches at 1 and 4 and position 1 highlighted, position 4 is
                    // selected. If the highlighted match is the last one, or none is highlighted,
                    // NextMatch stays -1 and the selection wraps to the first match.
                    if (NextMatch < 0)
                        NextMatch = FirstMatch;
                    Message.Result = unchecked((int)(Message.Result << 16) | NextMatch);
                };
            };
        }

        /// <summary>
        /// Climbs N levels of Parent. N of 0 returns Item itself, N of 2 returns its grandparent,
        /// and the result is null if the chain ends early.
        /// </summary>
        private static TMenuItem WalkParentChain(TMenuItem Item, int N)
        {
            TMenuItem Result = Item;
            while ((N > 0) && (Result != null))
            {
                Result = Result.Parent;
                N--;
            };
            return Result;
        }

        /// <summary>
        /// Clicks the shortcut item's ancestors from the root down, then the item itself, by
        /// recursing to the parent before acting. Level is how far Item sits above the shortcut
        /// item, 0 for the item itself. A click may change the menu, so each level checks the
        /// result from the level above. crDisabled and crShortCutFreed stop the chain.
        /// crShortCutMoved makes the level relocate the shortcut and continue with the new item's
        /// ancestor at the same level.
        /// </summary>
        private static ClickResult TryShortCut([In] TMenu Self, [In] ref ShortCutState Search,
            ref TMenuItem Item, int Level)
        {
            ClickResult Result = ClickResult.crClicked;
            TMenuItem OurParent = Item.Parent;
            if (OurParent != null)
                Result = TryShortCut(Self, ref Search, ref OurParent, Level + 1);
            switch (Result)
            {
                case ClickResult.crDisabled:
                    return Result;
                case ClickResult.crShortCutFreed:
                    return Result;
                case ClickResult.crShortCutMoved:
                    // The shortcut holder was cleared, or its item no longer has the shortcut, so
                    // the item is looked up again. If no item has it any more, the chain ends with
                    // crShortCutFreed.
                    if ((Search.ShortCutItem.Value == null) ||
                        (Search.ShortCutItem.Value.ShortCut != Search.ShortCut))
                    {
                        Search.ShortCutItem.Value = Self.FindItem((ushort)Search.ShortCut, TFindItemKind.fkShortCut);
                        if (Search.ShortCutItem.Value == null)
                        {
                            Result = ClickResult.crShortCutFreed;
                            return Result;
                        };
                    };
                    // Example: at Level 1 the parent of the relocated shortcut item replaces Item.
                    // It is clicked only if it still hangs under the same parent as before;
                    // otherwise crShortCutMoved is passed back up.
                    Item = WalkParentChain(Search.ShortCutItem.Value, Level);
                    if ((Item == null) || !object.Equals(Item.Parent, OurParent))
                        return Result;
                    // At the shortcut item itself the relocation is complete, so the result is
                    // reset to crClicked.
                    if (Level == 0)
                        Result = ClickResult.crClicked;
                    break;
            };
            if (!Item.Enabled)
            {
                Result = ClickResult.crDisabled;
                return Result;
            };
            try
            {
                if ((TComponentHelper.get_ComponentState(Self) & TComponentState.csDesigning) == 0)
                    Item.InitiateActions();
                Item.Click();
                // After the click, a cleared holder, or a different holder item that lacks the
                // shortcut, means the click changed the menu. That is reported as crShortCutMoved
                // so the callers relocate.
                if ((Search.ShortCutItem.Value == null) ||
                    (!object.Equals(Item, Search.ShortCutItem.Value) && (Search.ShortCutItem.Value.ShortCut != Search.ShortCut)))
                    Result = ClickResult.crShortCutMoved;
            }
            catch (Exception Ex)
            {
                // Exceptions from the action update or the click are passed to
                // Application.HandleException. The caught exception is held in a System unit
                // static field only while the handler runs, and the result computed so far is
                // returned.
                Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = Ex;
                Forms.Application.HandleException(Self);
                Borland.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = null;
            };
            return Result;
        }

        /// <summary>
        /// Finds the TMenuItem for the entry at position I, by submenu handle for a popup and by
        /// command ID otherwise. Then checks with Forms.IsAccel whether C is the accelerator marked
        /// in that item's caption.
        /// </summary>
        private static bool IsAccelChar([In] TMenu Self, [HMENU] uint Menu, ushort State, int I, char C)
        {
            TMenuItem Item = null;
            uint ItemID;
            if ((State & Windows.MF_POPUP) != 0)
            {
                Menu = Windows.GetSubMenu(Menu, I);
                Item = Self.FindItem((int)Menu, TFindItemKind.fkHandle);
            }
            else
            {
                ItemID = Windows.GetMenuItemID(Menu, I);
                if (ItemID != uint.MaxValue)
                {
                    Item = Self.FindItem((int)ItemID, TFindItemKind.fkCommand);
                };
            };
            return (Item != null) && Forms.IsAccel(C, Item.Caption);
        }

        /// <summary>
        /// Matches C against the first caption character, ignoring case, but only for captions
        /// without a hotkey, so items with an accelerator are reached only through IsAccelChar. For
        /// example, a caption Open with no hotkey matches o or O. A plain entry is taken as the
        /// I-th child of the item that owns Menu.
        /// </summary>
        private static bool IsInitialChar([In] TMenu Self, [HMENU] uint Menu, ushort State, int I,
            char C)
        {
            TMenuItem Item = null;
            if ((State & Windows.MF_POPUP) != 0)
            {
                Menu = Windows.GetSubMenu(Menu, I);
                Item = Self.FindItem((int)Menu, TFindItemKind.fkHandle);
            }
            else
            {
                Item = Self.FindItem((int)Menu, TFindItemKind.fkHandle);
                if ((Item != null) && (I < Item.Count))
                    Item = Item[I];
            };
            return (Item != null) && !string.IsNullOrEmpty(Item.Caption) &&
                   (SysUtils.WideCompareText(Item.Caption[0].ToString(), C.ToString()) == 0) &&
                   string.IsNullOrEmpty(Menus.GetHotkey(Item.Caption));
        }

        /// <summary>
        /// Stored on the root item; see GetAutoHotkeys for the translation between enum types.
        /// </summary>
        [Browsable(false)]
        public TMenuAutoFlag AutoHotkeys
        {
            get
            {
                return GetAutoHotkeys();
            }
            [param: In]
            set { SetAutoHotkeys(value); }
        }

        [Browsable(false)]
        public TMenuAutoFlag AutoLineReduction
        {
            get
            {
                return GetAutoLineReduction();
            }
            [param: In]
            set { SetAutoLineReduction(value); }
        }

        public TBiDiMode BiDiMode
        {
            get
            {
                return FBiDiMode;
            }
            set { SetBiDiMode(value); }
        }

        public bool stored_BiDiMode()
        {
            return IsBiDiModeStored();
        }

        [Browsable(false)]
        public uint Handle
        {
            [return: HMENU]
            get
            {
                return GetHandle();
            }
        }

        [Browsable(false)]
        public bool OwnerDraw
        {
            get
            {
                return FOwnerDraw;
            }
            set { SetOwnerDraw(value); }
        }

        [Browsable(false)]
        public bool ParentBiDiMode
        {
            get
            {
                return FParentBiDiMode;
            }
            set { SetParentBiDiMode(value); }
        }

        /// <summary>
        /// The window that shows this menu; assigning it refreshes the menu snapshot and, under a
        /// Middle East locale, the layout.
        /// </summary>
        [Browsable(false)]
        public uint WindowHandle
        {
            [return: HWND]
            get
            {
                return FWindowHandle;
            }
            [param: HWND]
            set { SetWindowHandle(value); }
        }

        /// <summary>
        /// Root item created in the constructor; there is no setter, so the same root item serves
        /// the menu for its whole life.
        /// </summary>
        [Browsable(true)]
        public TMenuItem Items
        {
            get
            {
                return FItems;
            }
        }


        /// <summary>
        /// From here on, the naming, tagging, streaming, ownership and design-state members forward
        /// to TComponentHelper, with this menu as the first argument.
        /// </summary>
        [return: TComponentName]
        protected internal string GetName()
        {
            return TComponentHelper.GetName(this);
        }

        public string Name
        {
            [return: TComponentName]
            get
            {
                return GetName();
            }
            [param: In, TComponentName]
            set { SetName(value); }
        }

        protected internal virtual void SetName([In, TComponentName] string NewName)
        {
            TComponentHelper.SetName(this, NewName);
        }

        void HasParentProvider.SetName(string NewName)
        {
            SetName(NewName);
        }

        public bool stored_Name()
        {
            return TComponentHelper.stored_Name(this);
        }

        [return: Variant]
        protected internal object GetTag()
        {
            return TComponentHelper.GetTag(this);
        }

        [Browsable(true), Variant]
        public object Tag
        {
            [return: Variant]
            get
            {
                return GetTag();
            }
            [param: Variant]
            set { SetTag(value); }
        }

        protected internal void SetTag([Variant] object Value)
        {
            TComponentHelper.SetTag(this, Value);
        }

        protected internal void ChangeName([In, TComponentName] string NewName)
        {
            TComponentHelper.ChangeName(this, NewName);
        }

        protected internal virtual void DefineProperties(TFiler Filer)
        {
            TComponentHelper.DefineProperties(this, Filer);
        }

        void IPersistent.DefineProperties(TFiler Filer)
        {
            DefineProperties(Filer);
        }

        protected internal virtual Component GetChildOwner()
        {
            return TComponentHelper.GetChildOwner(this);
        }

        Component HasParentProvider.GetChildOwner()
        {
            return GetChildOwner();
        }

        protected internal virtual Component GetChildParent()
        {
            return TComponentHelper.GetChildParent(this);
        }

        Component HasParentProvider.GetChildParent()
        {
            return GetChildParent();
        }

        protected internal virtual MarshalByRefObject GetOwner()
        {
            return TComponentHelper.GetOwner(this);
        }

        MarshalByRefObject IPersistent.GetOwner()
        {
            return GetOwner();
        }

        protected internal TComponentSite GetSiteObject()
        {
            return TComponentHelper.GetSiteObject(this);
        }

        protected internal void HandleDisposed(object Sender, EventArgs Args)
        {
            TComponentHelper.HandleDisposed(this, Sender, Args);
        }

        protected internal virtual void PaletteCreated()
        {
            TComponentHelper.PaletteCreated(this);
        }

        void HasParentProvider.PaletteCreated()
        {
            PaletteCreated();
        }

        protected internal virtual void ReadState(TReader Reader)
        {
            TComponentHelper.ReadState(this, Reader);
        }

        void HasParentProvider.ReadState(TReader Reader)
        {
            ReadState(Reader);
        }

        protected internal void SetAncestor(bool Value)
        {
            TComponentHelper.SetAncestor(this, Value);
        }

        /// <summary>
        /// SetChildren is declared with a default of true, so callers that omit it also change the
        /// design state of owned components.
        /// </summary>
        protected internal void SetDesigning(bool Value, [DefaultParameterValue(true)] bool SetChildren)
        {
            TComponentHelper.SetDesigning(this, Value, SetChildren);
        }

        protected internal void SetInline(bool Value)
        {
            TComponentHelper.SetInline(this, Value);
        }

        protected internal void SetDesignInstance(bool Value)
        {
            TComponentHelper.SetDesignInstance(this, Value);
        }

        protected internal virtual void Updating()
        {
            TComponentHelper.Updating(this);
        }

        void HasParentProvider.Updating()
        {
            Updating();
        }

        protected internal virtual void Updated()
        {
            TComponentHelper.Updated(this);
        }

        void HasParentProvider.Updated()
        {
            Updated();
        }

        protected internal virtual void ValidateRename(Component AComponent, [In] string CurName,
            [In] string NewName)
        {
            TComponentHelper.ValidateRename(this, AComponent, CurName, NewName);
        }

        void HasParentProvider.ValidateRename(Component AComponent, string CurName, string NewName)
        {
            ValidateRename(AComponent, CurName, NewName);
        }

        protected internal virtual void ValidateContainer(Component AComponent)
        {
            TComponentHelper.ValidateContainer(this, AComponent);
        }

        void HasParentProvider.ValidateContainer(Component AComponent)
        {
            ValidateContainer(AComponent);
        }

        protected internal virtual void ValidateInsert(Component AComponent)
        {
            TComponentHelper.ValidateInsert(this, AComponent);
        }

        void HasParentProvider.ValidateInsert(Component AComponent)
        {
            ValidateInsert(AComponent);
        }

        protected internal virtual void WriteState(TWriter Writer)
        {
            TComponentHelper.WriteState(this, Writer);
        }

        void HasParentProvider.WriteState(TWriter Writer)
        {
            WriteState(Writer);
        }

        public void DestroyComponents()
        {
            TComponentHelper.DestroyComponents(this);
        }

        public void Destroying()
        {
            TComponentHelper.Destroying(this);
        }

        /// <summary>
        /// Action handling and the component lookups below are supplied entirely by
        /// TComponentHelper for this menu.
        /// </summary>
        public virtual bool ExecuteAction(TBasicAction Action)
        {
            return TComponentHelper.ExecuteAction(this, Action);
        }

        public Component FindComponent([In] string AName)
        {
            return TComponentHelper.FindComponent(this, AName);
        }

        public void FreeNotification(Component AComponent)
        {
            TComponentHelper.FreeNotification(this, AComponent);
        }

        public void RemoveFreeNotification(Component AComponent)
        {
            TComponentHelper.RemoveFreeNotification(this, AComponent);
        }

        public TComponentEnumerator GetEnumerator()
        {
            return TComponentHelper.GetEnumerator(this);
        }

        public virtual Component GetParentComponent()
        {
            return TComponentHelper.GetParentComponent(this);
        }

        public virtual string GetNamePath()
        {
            return TComponentHelper.GetNamePath(this);
        }

        public virtual bool HasParent()
        {
            return TComponentHelper.HasParent(this);
        }

        public void InsertComponent(Component AComponent)
        {
            TComponentHelper.InsertComponent(this, AComponent);
        }

        public void RemoveComponent(Component AComponent)
        {
            TComponentHelper.RemoveComponent(this, AComponent);
        }

        public virtual void SetParentComponent(Component Value)
        {
            TComponentHelper.SetParentComponent(this, Value);
        }

        public void SetSubComponent(bool IsSubComponent)
        {
            TComponentHelper.SetSubComponent(this, IsSubComponent);
        }

        public virtual bool UpdateAction(TBasicAction Action)
        {
            return TComponentHelper.UpdateAction(this, Action);
        }

        public bool IsImplementorOf([In] [IInterface] object I)
        {
            return TComponentHelper.IsImplementorOf(this, I);
        }

        public bool ReferenceInterface([In] [IInterface] object I, TOperation Operation)
        {
            return TComponentHelper.ReferenceInterface(this, I, Operation);
        }

        /// <summary>
        /// Static helpers that act on any component passed in, not on this menu.
        /// </summary>
        public static void ChangeComponentName(Component Instance, [In] string NewName)
        {
            TComponentHelper.ChangeComponentName(Instance, NewName);
        }

        public static void SetComponentParent(Component Instance, Component Parent)
        {
            TComponentHelper.SetComponentParent(Instance, Parent);
        }

        /// <summary>
        /// Assignment and root-designer lookup forward to TPersistentHelper; Free and ClassType
        /// forward to TObjectHelper in the same way.
        /// </summary>
        protected internal virtual void AssignTo(MarshalByRefObject Dest)
        {
            TPersistentHelper.AssignTo(this, Dest);
        }

        void IPersistent.AssignTo(MarshalByRefObject Dest)
        {
            AssignTo(Dest);
        }

        public virtual void Assign(MarshalByRefObject Source)
        {
            TPersistentHelper.Assign(this, Source);
        }

        public virtual IDesignerNotify GetRootDesigner()
        {
            return TPersistentHelper.GetRootDesigner(this);
        }

        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof (ClassFactoryBase))]
        public ClassFactoryBase ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [ComVisible(false), CLSCompliant(false)]
        public partial class MenuMetaclass : ClassFactoryBase
        {
            /// <summary>
            /// Class reference for TMenu: the instance type handle names TMenu, and the static
            /// constructor creates the shared Prototype and then runs TMenu's static
            /// initialization.
            /// </summary>
            public MenuMetaclass()
            {
                FInstanceTypeHandle = typeof (TMenu).TypeHandle;
            }


            static MenuMetaclass()
            {
                Prototype = new MenuMetaclass();
                RuntimeHelpers.RunClassConstructor(typeof (TMenu).TypeHandle);
            }

            /// <summary>
            /// Overridable factory that builds a TMenu owned by AOwner through the class reference.
            /// </summary>
            public virtual object CreateMenu(Component AOwner)
            {
                return new TMenu(AOwner);
            }

            /// <summary>
            /// Registration work is left to TComponentHelper, called with the metaclass rather than
            /// a menu instance.
            /// </summary>
            protected internal virtual void UpdateRegistry(bool Register, [In] string ClassID, [In] string ProgID)
            {
                TComponentHelper.UpdateRegistry(this, Register, ClassID, ProgID);
            }
        }

        /// <summary>
        /// Class-information helpers take the metaclass as Self and forward to TObjectHelper;
        /// TMethod marks them as class methods.
        /// </summary>
        [TMethod(4)]
        public static string ClassName(MenuMetaclass Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4)]
        public static bool ClassNameIs(MenuMetaclass Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4)]
        [return: TAliasType(typeof (ClassFactoryBase))]
        public static ClassFactoryBase ClassParent(MenuMetaclass Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4)]
        public static Type ClassInfo(MenuMetaclass Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4)]
        public static bool InheritsFrom(MenuMetaclass Self, ClassFactoryBase AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4)]
        public static MemberInfo MethodAddress(MenuMetaclass Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4)]
        public static string MethodName(MenuMetaclass Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }

        /// <summary>
        /// Instance-level lookups and message dispatch forward to TObjectHelper with this menu.
        /// </summary>
        public object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }
    }
}
