using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Raised for a printer call at the wrong time, such as drawing when no document is started.
    /// </summary>
    [TUnitName("Borland.Vcl.Printers")]
    public class EPrinter : Exception
    {
        public EPrinter([System.Runtime.InteropServices.In] string Msg) : base(Msg)
        {
        }
    }
}
