using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Subrange 0..255: the GDI character set byte of a font.
    /// </summary>
    [TSubrange()]
    [TUInt32SubrangeAttribute(0, 255, typeof(byte))]
    public enum TFontCharset : byte
    {
        MinValue = 0,
        MaxValue = 255
    }
}
