namespace Borland.Vcl
{
    /// <summary>
    /// Called for each menu item by Menus.IterateMenus; returning true stops the walk.
    /// </summary>
    public delegate bool TIterator(TMenuItem MenuItem);
}
