using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Free of a canvas, callable on a null reference like Delphi's Free: a bitmap frees its
    /// canvas whether or not it ever made one.
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    public static class TCanvasHelper
    {
        public static void Free(this TCanvas Self)
        {
            if (Self != null)
                Self.Dispose();
        }
    }
}
