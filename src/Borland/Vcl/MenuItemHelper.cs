using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// A slot holding a menu item. While a shortcut runs, slots are kept on Menus.ShortCutItems;
    /// an item that is freed sets the slots holding it to null.
    /// </summary>
    [TUnitName("Borland.Vcl.Menus")]
    public class MenuItemHelper
    {
        public TMenuItem Value;

        public MenuItemHelper(TMenuItem AValue)
        {
            Value = AValue;
        }
    }
}
