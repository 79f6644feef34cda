using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// The search of TMenu.FindItem: stops at the first item whose submenu handle, command id or
    /// shortcut (by Kind) equals Value.
    /// </summary>
    [TUnitName("Borland.Vcl.Menus")]
    public class MenuItemFinder
    {
        public int Value;
        public TFindItemKind Kind;
        public TMenuItem FoundItem;

        public bool Find(TMenuItem MenuItem)
        {
            bool Result;
            switch (Kind)
            {
                case TFindItemKind.fkCommand:
                    Result = MenuItem.Command == Value;
                    break;
                case TFindItemKind.fkHandle:
                    Result = MenuItem.FHandle != 0 && (int)MenuItem.FHandle == Value;
                    break;
                default:
                    Result = (ushort)MenuItem.ShortCut != 0 && (ushort)MenuItem.ShortCut == Value;
                    break;
            }
            if (Result)
                FoundItem = MenuItem;
            return Result;
        }
    }
}
