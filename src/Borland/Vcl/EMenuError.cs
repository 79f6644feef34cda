using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Raised for a wrong use of the item tree, such as inserting an item that has a parent.
    /// </summary>
    [TUnitName("Borland.Vcl.Menus")]
    public class EMenuError : Exception
    {
        public EMenuError([System.Runtime.InteropServices.In] string Msg) : base(Msg)
        {
        }
    }
}
