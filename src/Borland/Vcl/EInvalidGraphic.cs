using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Raised for image data that cannot be read, such as a stream that is not an icon.
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    public class EInvalidGraphic : Exception
    {
        public EInvalidGraphic([System.Runtime.InteropServices.In] string Msg) : base(Msg)
        {
        }
    }
}
