using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.Graphics")]
    public sealed class GraphicsImpl
    {
        /// <summary>
        /// GDI pen styles (PS_SOLID .. PS_INSIDEFRAME) by TPenStyle ordinal.
        /// </summary>
        public static readonly uint[] PenStyles = new uint[] { 0, 1, 2, 3, 4, 5, 6 };
    }
}
