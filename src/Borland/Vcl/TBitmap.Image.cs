/*
 * Builds, replaces and converts the shared image behind a TBitmap. Every new image goes through
 * NewImage, which swaps it in under Graphics.BitmapImageLock and drops the old one's reference.
 * InternalLoadFromBitmap turns a System.Drawing.Bitmap into a DIB section by copying its rows
 * bottom-up. DIBNeeded gives a device bitmap a DIB copy. GetPixelFormat reads the depth from the
 * DIB header. SetPixelFormat and SetMonochrome edit a copy of that header, then rebuild the image
 * through CopyImage and signal Changed.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    public partial class TBitmap
    {
        /// <summary>
        /// This is replaced only in NewImage, under Graphics.BitmapImageLock; the other methods
        /// here read it into a local first.
        /// </summary>
        internal new TBitmapImage FImage;
        internal TCanvas FCanvas;
        internal TColor FTransparentColor;
        internal TTransparentMode FTransparentMode;
        /// <summary>
        /// NewImage clears this whenever a new image is put in place.
        /// </summary>
        internal bool FMaskValid;
        internal bool FMaskBitsValid;
        internal bool FIgnorePalette;

        /// <summary>
        /// Puts a new image made of the given parts in place of the current one, which is released.
        /// A handle whose header says DIB (biSize set) with bits is the DIB section itself.
        /// </summary>
        internal void NewImage([HBITMAP] uint NewHandle, [HPALETTE] uint NewPalette, tagDIBSECTION NewDIB, ImageFormat NewImageFormat, TMemoryStream NewSaveStream)
        {
            TBitmapImage Image = new TBitmapImage();
            Image.FHandle = NewHandle;
            Image.FPalette = NewPalette;
            Image.FDIB = NewDIB;
            Image.FImageFormat = NewImageFormat;
            Image.FSaveStream = NewSaveStream;
            // When the header or the bits pointer is missing, FDIBHandle stays 0, and DIBNeeded
            // can later make a DIB copy.
            if (NewDIB.dsBmih.biSize != 0 && NewDIB.dsBm.bmBits != IntPtr.Zero)
                Image.FDIBHandle = NewHandle;
            // The new image takes its reference before it is published. The old one is released
            // inside the same lock, so other holders of BitmapImageLock never see the field
            // between the two steps.
            Image.Reference();
            lock (Graphics.BitmapImageLock)
            {
                FImage.Release();
                FImage = Image;
            }
            FMaskValid = false;
        }

        /// <summary>
        /// Makes a DIB section with the size, depth and pixels of Bitmap.
        /// </summary>
        internal void InternalLoadFromBitmap(System.Drawing.Bitmap Bitmap, [HBITMAP] ref uint Handle, [HPALETTE] ref uint Palette, ref tagDIBSECTION DIB)
        {
            int BitCount;
            System.Drawing.Imaging.PixelFormat Format;
            // Formats not listed here, such as 16-bit or 48-bit, are read as 32-bit ARGB; LockBits
            // below converts them to that format.
            switch (Bitmap.PixelFormat)
            {
                case System.Drawing.Imaging.PixelFormat.Format1bppIndexed: BitCount = 1; Format = System.Drawing.Imaging.PixelFormat.Format1bppIndexed; break;
                case System.Drawing.Imaging.PixelFormat.Format4bppIndexed: BitCount = 4; Format = System.Drawing.Imaging.PixelFormat.Format4bppIndexed; break;
                case System.Drawing.Imaging.PixelFormat.Format8bppIndexed: BitCount = 8; Format = System.Drawing.Imaging.PixelFormat.Format8bppIndexed; break;
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb: BitCount = 24; Format = System.Drawing.Imaging.PixelFormat.Format24bppRgb; break;
                default: BitCount = 32; Format = System.Drawing.Imaging.PixelFormat.Format32bppArgb; break;
            }
            DIB = default(tagDIBSECTION);
            DIB.__Initialize__();
            DIB.dsBm.bmWidth = Bitmap.Width;
            DIB.dsBm.bmHeight = Bitmap.Height;
            DIB.dsBm.bmPlanes = 1;
            DIB.dsBm.bmBitsPixel = (ushort)BitCount;
            // A nonzero biSize is what NewImage later checks to tell a DIB section from a device
            // bitmap.
            DIB.dsBmih.biSize = (uint)Marshal.SizeOf(typeof(tagBITMAPINFOHEADER));
            DIB.dsBmih.biWidth = Bitmap.Width;
            DIB.dsBmih.biHeight = Bitmap.Height;
            DIB.dsBmih.biPlanes = 1;
            DIB.dsBmih.biBitCount = (ushort)BitCount;
            // With no source handle, the DIB description alone drives the copy. The row loop below
            // writes through DIB.dsBm.bmBits after this call.
            Handle = Graphics.CopyBitmap(0, 0, 0, ref DIB, null);
            Palette = 0;
            // On failure Handle and Palette are both 0, and no pixels are copied.
            if (Handle == 0)
                return;
            if (BitCount <= 8)
            {
                System.Drawing.Color[] Colors = Bitmap.Palette.Entries;
                uint[] Table = new uint[Colors.Length];
                for (int I = 0; I < Colors.Length; I++)
                    Table[I] = (uint)(Colors[I].B | (Colors[I].G << 8) | (Colors[I].R << 16));
                Palette = Graphics.PaletteFromDIBColorTable(0, Table, Table.Length);
                Graphics.UpdateDIBColorTable(Handle, Palette, DIB);
            }
            // DIB rows are stored bottom-up and padded to 32 bits.
            int Stride = Graphics.BytesPerScanline(Bitmap.Width, BitCount, 32);
            BitmapData Data = Bitmap.LockBits(new System.Drawing.Rectangle(0, 0, Bitmap.Width, Bitmap.Height), ImageLockMode.ReadOnly, Format);
            try
            {
                // Copies only as many bytes as both rows hold, so neither buffer is overrun; Abs
                // covers a negative source stride.
                byte[] Row = new byte[Math.Min(Stride, Math.Abs(Data.Stride))];
                for (int Y = 0; Y < Bitmap.Height; Y++)
                {
                    Marshal.Copy(new IntPtr(Data.Scan0.ToInt64() + (long)Y * Data.Stride), Row, 0, Row.Length);
                    // Source row Y lands at DIB row Height - 1 - Y. With a height of 3, row 0 goes
                    // to row 2.
                    Marshal.Copy(Row, 0, new IntPtr(DIB.dsBm.bmBits.ToInt64() + (long)(Bitmap.Height - 1 - Y) * Stride), Row.Length);
                }
            }
            finally
            {
                // Unlocking in finally releases the bitmap even when a copy throws.
                Bitmap.UnlockBits(Data);
            }
        }

        /// <summary>
        /// Gives a device bitmap a DIB section copy, so its bits can be read.
        /// </summary>
        internal void DIBNeeded()
        {
            TBitmapImage Image = FImage;
            // There is nothing to do with no handle, or when a DIB handle already exists.
            if (Image.FHandle == 0 || Image.FDIBHandle != 0)
                return;
            tagDIBSECTION DIB = Image.FDIB;
            // DeepCopy is called on the local copy before its header is edited.
            DIB.DeepCopy();
            // A device bitmap has no info header, so one is built from the bitmap fields. Depth is
            // bits per pixel times planes, for example 8 × 1 = 8.
            if (DIB.dsBmih.biSize == 0)
            {
                DIB.dsBmih.biSize = (uint)Marshal.SizeOf(typeof(tagBITMAPINFOHEADER));
                DIB.dsBmih.biWidth = DIB.dsBm.bmWidth;
                DIB.dsBmih.biHeight = DIB.dsBm.bmHeight;
                DIB.dsBmih.biPlanes = 1;
                DIB.dsBmih.biBitCount = (ushort)(DIB.dsBm.bmBitsPixel * DIB.dsBm.bmPlanes);
            }
            FreeContext();
            // FHandle is left as it is; the DIB copy and its description are stored beside it.
            Image.FDIBHandle = Graphics.CopyBitmap(Image.FHandle, Image.FPalette, Image.FPalette, ref DIB, null);
            Image.FDIB = DIB;
        }

        internal TPixelFormat GetPixelFormat()
        {
            // A device bitmap always reports pfDevice, whatever its header says.
            if (HandleType == TBitmapHandleType.bmDDB)
                return TPixelFormat.pfDevice;
            tagDIBSECTION DIB = FImage.FDIB;
            switch (DIB.dsBmih.biBitCount)
            {
                case 1: return TPixelFormat.pf1bit;
                case 4: return TPixelFormat.pf4bit;
                case 8: return TPixelFormat.pf8bit;
                case 16:
                    // BI_BITFIELDS (3) with a 6-bit green mask is 5-6-5; anything else is 5-5-5.
                    return DIB.dsBmih.biCompression == 3 && DIB.dsBitfields != null && DIB.dsBitfields[1] == 0x7E0 ? TPixelFormat.pf16bit : TPixelFormat.pf15bit;
                case 24: return TPixelFormat.pf24bit;
                case 32: return TPixelFormat.pf32bit;
                // Any other bit count, including 0 for a missing header, gives pfCustom.
                default: return TPixelFormat.pfCustom;
            }
        }

        internal void SetPixelFormat(TPixelFormat Value)
        {
            if (Value == GetPixelFormat())
                return;
            // Asking for pfDevice only switches the handle type; the header is not touched.
            if (Value == TPixelFormat.pfDevice)
            {
                HandleType = TBitmapHandleType.bmDDB;
                return;
            }
            // This is indexed by (int)Value, so its order and length must follow TPixelFormat's
            // members.
            ushort[] BitCounts = new ushort[] { 0, 1, 4, 8, 16, 16, 24, 32, 32 };
            TBitmapImage Image = FImage;
            HandleNeeded();
            tagDIBSECTION DIB = Image.FDIB;
            DIB.DeepCopy();
            DIB.dsBmih.biSize = (uint)Marshal.SizeOf(typeof(tagBITMAPINFOHEADER));
            DIB.dsBmih.biWidth = DIB.dsBm.bmWidth;
            DIB.dsBmih.biHeight = DIB.dsBm.bmHeight;
            DIB.dsBmih.biPlanes = 1;
            DIB.dsBmih.biBitCount = BitCounts[(int)Value];
            // Compression 0 is BI_RGB, so no bitfield masks are requested.
            DIB.dsBmih.biCompression = 0;
            DIB.dsBm.bmBitsPixel = DIB.dsBmih.biBitCount;
            DIB.dsBm.bmPlanes = 1;
            // CopyImage rebuilds the image from the current handle and palette with the edited
            // description; Changed then notifies listeners.
            CopyImage(Image.FHandle, Image.FPalette, DIB);
            Changed(this);
        }

        internal void SetMonochrome(bool Value)
        {
            // Does nothing when the bitmap is already in the requested state.
            if (Value == Monochrome)
                return;
            TBitmapImage Image = FImage;
            HandleNeeded();
            tagDIBSECTION DIB = Image.FDIB;
            DIB.DeepCopy();
            DIB.dsBm.bmPlanes = 1;
            if (Value)
                DIB.dsBm.bmBitsPixel = 1;
            else
            {
                uint DC = Windows.GetDC(0);
                // A colour bitmap takes the screen's bits per pixel; the screen DC is released
                // right after reading it.
                DIB.dsBm.bmBitsPixel = (ushort)Windows.GetDeviceCaps(DC, Windows.BITSPIXEL);
                Windows.ReleaseDC(0, DC);
            }
            // The info header is updated only when one already exists, so a device bitmap stays
            // without one.
            if (DIB.dsBmih.biSize != 0)
            {
                DIB.dsBmih.biBitCount = DIB.dsBm.bmBitsPixel;
                DIB.dsBmih.biPlanes = 1;
            }
            CopyImage(Image.FHandle, Image.FPalette, DIB);
            Changed(this);
        }

        public partial class BitmapFactory
        {
            public static TBitmap.BitmapFactory ClassInstance;
        }
    }
}
