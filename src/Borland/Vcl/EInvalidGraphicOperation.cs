using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Raised for an operation an image or canvas cannot carry out, such as resizing a loaded icon.
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    public class EInvalidGraphicOperation : Exception
    {
        public EInvalidGraphicOperation([System.Runtime.InteropServices.In] string Msg) : base(Msg)
        {
        }
    }
}
