using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Borland.Vcl.Units
{
    /// <summary>
    /// The Menus unit: shortcuts (a key code with scShift, scCtrl and scAlt bits), their text,
    /// the pool of command ids and the walk over the items of menus.
    /// </summary>
    [TUnitName("Borland.Vcl.Menus")]
    public sealed class Menus
    {
        public const int scShift = 0x2000;
        public const int scCtrl = 0x4000;
        public const int scAlt = 0x8000;
        public const int scNone = 0;

        public static readonly TMenuAutoFlag[] cItemAutoFlagToMenu = new TMenuAutoFlag[] { TMenuAutoFlag.maAutomatic, TMenuAutoFlag.maManual, TMenuAutoFlag.maAutomatic };
        public static readonly TMenuItemAutoFlag[] cMenuAutoFlagToItem = new TMenuItemAutoFlag[] { TMenuItemAutoFlag.maAutomatic, TMenuItemAutoFlag.maManual };

        /// <summary>
        /// Slots of the items a running shortcut is working with (see TMenu.IsShortCut).
        /// </summary>
        public static readonly Stack<MenuItemHelper> ShortCutItems = new Stack<MenuItemHelper>();

        private static readonly BitArray CommandPool = new BitArray(0x10000);

        /// <summary>
        /// Key names for ShortCutToText and TextToShortCut by virtual key code.
        /// </summary>
        private static readonly Dictionary<int, string> KeyNames = new Dictionary<int, string>
        {
            { 8, "BkSp" }, { 9, "Tab" }, { 13, "Enter" }, { 27, "Esc" }, { 32, "Space" },
            { 33, "PgUp" }, { 34, "PgDn" }, { 35, "End" }, { 36, "Home" }, { 37, "Left" },
            { 38, "Up" }, { 39, "Right" }, { 40, "Down" }, { 45, "Ins" }, { 46, "Del" }
        };

        /// <summary>
        /// The lowest command id not in use; ids start at 1.
        /// </summary>
        public static ushort UniqueCommand()
        {
            lock (CommandPool)
            {
                for (int I = 1; I < CommandPool.Length; I++)
                    if (!CommandPool[I])
                    {
                        CommandPool[I] = true;
                        return (ushort)I;
                    }
            }
            throw new EMenuError(Borland.Delphi.Units.System.LoadResourceString(typeof(Consts), "Borland.Vcl.Consts:SOutOfResources"));
        }

        public static void FreeCommand(ushort Command)
        {
            lock (CommandPool)
                CommandPool[Command] = false;
        }

        public static TShortCut ShortCut(ushort Key, TShiftState Shift)
        {
            int Result = Key & 0xFF;
            if ((Shift & TShiftState.ssShift) != 0)
                Result |= scShift;
            if ((Shift & TShiftState.ssCtrl) != 0)
                Result |= scCtrl;
            if ((Shift & TShiftState.ssAlt) != 0)
                Result |= scAlt;
            return (TShortCut)Result;
        }

        private static string KeyName(int Key)
        {
            string Name;
            if ((Key >= 0x30 && Key <= 0x39) || (Key >= 0x41 && Key <= 0x5A))
                return ((char)Key).ToString();
            if (Key >= 0x70 && Key <= 0x87)
                return "F" + (Key - 0x6F).ToString();
            if (KeyNames.TryGetValue(Key, out Name))
                return Name;
            return "";
        }

        /// <summary>
        /// For example Ctrl+Shift+S for scCtrl|scShift|0x53; "" for a key with no name.
        /// </summary>
        public static string ShortCutToText(TShortCut ShortCut)
        {
            int S = (ushort)ShortCut;
            string Name = KeyName(S & 0xFF);
            if (Name == "")
                return "";
            string Result = "";
            if ((S & scShift) != 0)
                Result += "Shift+";
            if ((S & scCtrl) != 0)
                Result += "Ctrl+";
            if ((S & scAlt) != 0)
                Result += "Alt+";
            return Result + Name;
        }

        /// <summary>
        /// The reverse of ShortCutToText, ignoring case; 0 when the text names no key.
        /// </summary>
        public static TShortCut TextToShortCut([In] string Text)
        {
            int Shift = 0;
            string Rest = Text ?? "";
            bool Found = true;
            while (Found)
            {
                Found = false;
                foreach (KeyValuePair<string, int> Prefix in new KeyValuePair<string, int>[] {
                    new KeyValuePair<string, int>("Shift+", scShift), new KeyValuePair<string, int>("Ctrl+", scCtrl),
                    new KeyValuePair<string, int>("Alt+", scAlt) })
                    if (Rest.StartsWith(Prefix.Key, StringComparison.OrdinalIgnoreCase) && Rest.Length > Prefix.Key.Length)
                    {
                        Shift |= Prefix.Value;
                        Rest = Rest.Substring(Prefix.Key.Length);
                        Found = true;
                    }
            }
            for (int Key = 8; Key <= 0xFF; Key++)
            {
                string Name = KeyName(Key);
                if (Name != "" && string.Compare(Name, Rest, StringComparison.OrdinalIgnoreCase) == 0)
                    return (TShortCut)(Key | Shift);
            }
            return (TShortCut)0;
        }

        /// <summary>
        /// The shortcut of a key message with the Shift, Ctrl and Alt state of the moment.
        /// </summary>
        public static TShortCut ShortCutFromMessage(TWMKey Message)
        {
            TShiftState Shift = 0;
            if (Windows.GetKeyState(0x10) < 0)
                Shift |= TShiftState.ssShift;
            if (Windows.GetKeyState(0x11) < 0)
                Shift |= TShiftState.ssCtrl;
            // Bit 29 of the key data is set while Alt is down.
            if ((Message.KeyData & 0x20000000) != 0)
                Shift |= TShiftState.ssAlt;
            return ShortCut(Message.CharCode, Shift);
        }

        /// <summary>
        /// The character after the single '&amp;' of Text ("&amp;&amp;" is a plain '&amp;'), or "".
        /// </summary>
        public static string GetHotkey([In] string Text)
        {
            if (Text == null)
                return "";
            for (int I = 0; I < Text.Length - 1; I++)
                if (Text[I] == '&')
                {
                    if (Text[I + 1] != '&')
                        return Text[I + 1].ToString();
                    I++;
                }
            return "";
        }

        public static string StripHotkey([In] string Text)
        {
            if (Text == null)
                return "";
            System.Text.StringBuilder Result = new System.Text.StringBuilder();
            for (int I = 0; I < Text.Length; I++)
            {
                if (Text[I] == '&' && I + 1 < Text.Length)
                    I++;
                else if (Text[I] == '&')
                    continue;
                Result.Append(Text[I]);
            }
            return Result.ToString();
        }

        public static bool ImageEqual(byte[] Image1, byte[] Image2)
        {
            int Len1 = Image1 == null ? 0 : Image1.Length;
            int Len2 = Image2 == null ? 0 : Image2.Length;
            if (Len1 != Len2)
                return false;
            for (int I = 0; I < Len1; I++)
                if (Image1[I] != Image2[I])
                    return false;
            return true;
        }

        /// <summary>
        /// Calls Func for every item below Menu1 and then below Menu2 (parents before their sub
        /// items, roots excluded) until it returns true.
        /// </summary>
        public static void IterateMenus(TIterator Func, TMenuItem Menu1, TMenuItem Menu2)
        {
            if (!Iterate(Func, Menu1))
                Iterate(Func, Menu2);
        }

        private static bool Iterate(TIterator Func, TMenuItem Menu)
        {
            if (Menu == null)
                return false;
            for (int I = 0; I < Menu.Count; I++)
            {
                TMenuItem Item = Menu[I];
                if (Func(Item) || Iterate(Func, Item))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Brings the native menu holding MenuItem up to date (once per parent, at its first item).
        /// </summary>
        public static bool UpdateItem(TMenuItem MenuItem)
        {
            if (MenuItem.FParent != null && MenuItem.MenuIndex == 0)
                MenuItem.FParent.RebuildHandle();
            return false;
        }

        public static int SendMessage([HWND] uint hWnd, uint Msg, int WParam, int LParam)
        {
            return (int)Windows.SendMessage(hWnd, Msg, WParam, LParam);
        }
    }
}
