using System;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// Holds a memory DC together with the bitmap and palette that were selected into it before.
    /// Should the owner not free it, the finalizer selects them back and deletes the DC.
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    internal class ResHandleHolder
    {
        public int Handle;
        [HBITMAP] public uint OldBitmap;
        [HPALETTE] public uint OldPalette;

        ~ResHandleHolder()
        {
            if (Handle != 0)
            {
                if (OldBitmap != 0)
                    Windows.SelectObject((uint)Handle, OldBitmap);
                if (OldPalette != 0)
                    Windows.SelectPalette((uint)Handle, OldPalette, true);
                Windows.DeleteDC((uint)Handle);
                Handle = 0;
            }
        }
    }
}
