using System;
using System.Drawing.Imaging;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// The pixels of one or more TBitmaps: a device bitmap and/or DIB section, its header, palette,
    /// mask and, for a loaded image, the encoded bytes it came from.
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    public class TBitmapImage : TSharedImage
    {
        [HBITMAP] internal uint FHandle;
        [HBITMAP] internal uint FMaskHandle;
        [HPALETTE] internal uint FPalette;
        [HBITMAP] internal uint FDIBHandle;
        internal tagDIBSECTION FDIB;
        internal TMemoryStream FSaveStream;
        internal ImageFormat FImageFormat;
        internal bool FHalftone;

        public TBitmapImage()
        {
            FDIB.__Initialize__();
            // A new bitmap is a DIB; TBitmap switches it to bmDDB when DDBsOnly is set.
            FDIB.dsBmih.biSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(tagBITMAPINFOHEADER));
        }

        protected internal override void FreeHandle()
        {
            if (FHandle != 0 && FHandle != FDIBHandle)
            {
                Graphics.DeselectBitmap(FHandle);
                Windows.DeleteObject(FHandle);
            }
            if (FMaskHandle != 0)
            {
                Graphics.DeselectBitmap(FMaskHandle);
                Windows.DeleteObject(FMaskHandle);
            }
            if (FDIBHandle != 0)
            {
                Graphics.DeselectBitmap(FDIBHandle);
                Windows.DeleteObject(FDIBHandle);
            }
            Graphics.InternalDeletePalette(FPalette);
            FHandle = 0;
            FMaskHandle = 0;
            FDIBHandle = 0;
            FPalette = 0;
            FDIB.dsBm.bmBits = IntPtr.Zero;
            if (FSaveStream != null)
                FSaveStream.Free();
            FSaveStream = null;
        }
    }
}
