/*
 * Holds process-wide graphics state and the GDI helpers that bitmap and icon code rely on. Three
 * TResourceManager instances pool font, pen and brush entries, and PaletteChanged drops pen and
 * brush handles built from system colours so they are made again. Bitmap canvases owning a memory
 * DC are listed in BitmapCanvasList, and DeselectBitmap and FreeMemoryContexts free those DCs
 * while walking a snapshot of it. CopyBitmap and CopyBitmapAsMask call DeselectBitmap before
 * selecting a source bitmap into a DC they create. The palette helpers move colours between
 * palettes and DIB colour tables, and GDICheck turns a zero result into EOutOfResources.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Borland.Delphi;

namespace Borland.Vcl.Units
{
    /// <summary>
    /// The Graphics unit: colour conversion, the shared font/pen/brush entries, the memory DCs of
    /// bitmap canvases and the GDI helpers TBitmap and TIcon work with.
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    public sealed class Graphics
    {
        /// <summary>
        /// Each manager has its own list and lock, so font, pen and brush entries are matched and
        /// counted apart from each other.
        /// </summary>
        public static readonly TResourceManager FontManager = new TResourceManager();
        public static readonly TResourceManager PenManager = new TResourceManager();
        public static readonly TResourceManager BrushManager = new TResourceManager();
        public static TFontData DefFontData;
        public static int ScreenLogPixels;
        /// <summary>
        /// Bitmaps made with HandleType bmDDB when set.
        /// </summary>
        public static bool DDBsOnly;
        /// <summary>
        /// Guards every TSharedImage reference count change; Reference and Release both take it.
        /// </summary>
        public static readonly object BitmapImageLock = new object();
        /// <summary>
        /// Every BitmapCanvas holding a memory DC with its bitmap selected.
        /// </summary>
        internal static readonly ArrayList BitmapCanvasList = new ArrayList();
        internal static ResHandleHolder SystemPalette16;
        [HICON] public static uint StockIcon;

        /// <summary>
        /// Runs once before first use: it fills the default font data and reads the screen's
        /// vertical pixels per inch from a screen DC that is released at once. When that reading
        /// gives 0 it falls back to 96.
        /// </summary>
        static Graphics()
        {
            DefFontData = new TFontData();
            DefFontData.Name = "MS Sans Serif";
            // A negative height gives the character height in pixels, as in LOGFONT, here 11.
            DefFontData.Height = -11;
            DefFontData.Pitch = TFontPitch.fpDefault;
            DefFontData.Style = 0;
            DefFontData.Charset = (TFontCharset)1;
            uint DC = Windows.GetDC(0);
            ScreenLogPixels = Windows.GetDeviceCaps(DC, Windows.LOGPIXELSY);
            Windows.ReleaseDC(0, DC);
            if (ScreenLogPixels == 0)
                ScreenLogPixels = 96;
            SystemPalette16 = new ResHandleHolder();
            SystemPalette16.Handle = (int)Windows.GetStockObject(15);
            // The holder is kept out of finalization, and InternalDeletePalette never deletes its
            // handle, so the stock palette stays valid for the whole process.
            GC.SuppressFinalize(SystemPalette16);
            StockIcon = Windows.LoadIcon(0, 32512);
        }

        /// <summary>
        /// A system colour (0xFF000000 | index) becomes the current RGB of that index.
        /// </summary>
        public static int ColorToRGB(TColor Color)
        {
            // Example: 0xFF000005 is negative as an int, so index 5 is masked out and its current
            // colour is read; 0x0000FF is returned unchanged.
            if ((int)Color < 0)
                return (int)Windows.GetSysColor((int)Color & 0xFF);
            return (int)Color;
        }

        /// <summary>
        /// Builds a new object on every call, so a caller can change it without touching anyone
        /// else's data.
        /// </summary>
        public static TPenData DefPenData()
        {
            TPenData Result = new TPenData();
            Result.Color = TColor.clBlack;
            Result.Width = 1;
            Result.Style = TPenStyle.psSolid;
            return Result;
        }

        public static TBrushData DefBrushData()
        {
            TBrushData Result = new TBrushData();
            Result.Color = TColor.clWhite;
            Result.Style = TBrushStyle.bsSolid;
            return Result;
        }

        public static TFontData GetHandleFontData([HFONT] uint Handle)
        {
            tagLOGFONT LogFont;
            // Starting from a clone means a zero handle or a failed GetObject returns a copy of
            // the default font data.
            TFontData Result = DefFontData.Clone();
            if (Handle != 0 && Windows.GetObject(Handle, Marshal.SizeOf(typeof(tagLOGFONT)), out LogFont) != 0)
            {
                Result.Height = LogFont.lfHeight;
                Result.Orientation = LogFont.lfOrientation;
                Result.Style = 0;
                // Weights of 700 and above count as bold; lighter weights set no style bit.
                if (LogFont.lfWeight >= 700)
                    Result.Style |= TFontStyles.fsBold;
                if (LogFont.lfItalic != 0)
                    Result.Style |= TFontStyles.fsItalic;
                if (LogFont.lfUnderline != 0)
                    Result.Style |= TFontStyles.fsUnderline;
                if (LogFont.lfStrikeOut != 0)
                    Result.Style |= TFontStyles.fsStrikeOut;
                Result.Charset = (TFontCharset)LogFont.lfCharSet;
                Result.Name = LogFont.lfFaceName;
                // Only the low four bits carry the pitch: 1 maps to fixed, 2 to variable, and
                // anything else to default.
                switch (LogFont.lfPitchAndFamily & 0xF)
                {
                    case 1: Result.Pitch = TFontPitch.fpFixed; break;
                    case 2: Result.Pitch = TFontPitch.fpVariable; break;
                    default: Result.Pitch = TFontPitch.fpDefault; break;
                }
                Result.FontHandle = Handle;
            }
            return Result;
        }

        public static TPenData GetHandlePenData([HPEN] uint Handle)
        {
            tagLOGPEN LogPen;
            TPenData Result = DefPenData();
            if (Handle != 0 && Windows.GetObject(Handle, Marshal.SizeOf(typeof(tagLOGPEN)), out LogPen) != 0)
            {
                // The pen style is the position of the LOGPEN style within GraphicsImpl.PenStyles,
                // and only the X part of lopnWidth carries the width.
                Result.Style = (TPenStyle)Array.IndexOf(GraphicsImpl.PenStyles, LogPen.lopnStyle);
                Result.Width = LogPen.lopnWidth.X;
                Result.Color = (TColor)LogPen.lopnColor;
                Result.PenHandle = Handle;
            }
            return Result;
        }

        public static TBrushData GetHandleBrushData([HBRUSH] uint Handle)
        {
            tagLOGBRUSH LogBrush;
            TBrushData Result = DefBrushData();
            if (Handle != 0 && Windows.GetObject(Handle, Marshal.SizeOf(typeof(tagLOGBRUSH)), out LogBrush) != 0)
            {
                Result.Color = (TColor)LogBrush.lbColor;
                // BS_SOLID 0, BS_NULL 1, BS_HATCHED 2 with the hatch index after bsSolid and bsClear.
                if (LogBrush.lbStyle == 1)
                    Result.Style = TBrushStyle.bsClear;
                else if (LogBrush.lbStyle == 2)
                    Result.Style = (TBrushStyle)(LogBrush.lbHatch + 2);
                else
                    Result.Style = TBrushStyle.bsSolid;
                Result.BrushHandle = Handle;
            }
            return Result;
        }

        /// <summary>
        /// System colours have changed: handles made from them are dropped and made anew.
        /// </summary>
        public static void PaletteChanged()
        {
            // A negative colour is a system colour. Only pen and brush entries are checked, so
            // font entries keep their handles.
            PenManager.FreeHandles(delegate(TResData D) { return (int)((TPenData)D).Color < 0; });
            BrushManager.FreeHandles(delegate(TResData D) { return (int)((TBrushData)D).Color < 0; });
        }

        /// <summary>
        /// Frees the memory DCs of the bitmap canvases that are not locked.
        /// </summary>
        public static void FreeMemoryContexts()
        {
            object[] Canvases;
            // The list is copied under its own lock and the loop runs over the copy, so the list
            // is not held while contexts are freed.
            lock (BitmapCanvasList)
                Canvases = BitmapCanvasList.ToArray();
            foreach (BitmapCanvas Canvas in Canvases)
                if (Monitor.TryEnter(Canvas))
                    try
                    {
                        if (Canvas.FLockCount == 0)
                            Canvas.FreeContext();
                    }
                    finally
                    {
                        Monitor.Exit(Canvas);
                    }
        }

        /// <summary>
        /// A bitmap can be selected into one DC only: a canvas holding AHandle gives up its DC.
        /// </summary>
        public static void DeselectBitmap([HBITMAP] uint AHandle)
        {
            if (AHandle == 0)
                return;
            object[] Canvases;
            lock (BitmapCanvasList)
                Canvases = BitmapCanvasList.ToArray();
            // Each canvas whose bitmap's image handle equals AHandle frees its context; canvases
            // without a bitmap are passed over.
            foreach (BitmapCanvas Canvas in Canvases)
                if (Canvas.FBitmap != null && Canvas.FBitmap.FImage.FHandle == AHandle)
                    Canvas.FreeContext();
        }

        public static void InvalidOperation([In] string Str)
        {
            throw new EInvalidGraphicOperation(Str);
        }

        public static void InvalidGraphic([In] string Str)
        {
            throw new EInvalidGraphic(Str);
        }

        public static void InvalidIcon()
        {
            // Raises EInvalidGraphic with the resource string, so this never returns normally.
            InvalidGraphic(Borland.Delphi.Units.System.LoadResourceString(typeof(Consts), "Borland.Vcl.Consts:SInvalidIcon"));
        }

        public static void GDIError()
        {
            throw new EOutOfResources(Borland.Delphi.Units.System.LoadResourceString(typeof(Consts), "Borland.Vcl.Consts:SOutOfResources"));
        }

        public static int GDICheck(int Value)
        {
            // Wraps GDI calls that return 0 on failure. A nonzero value passes through unchanged,
            // so a call can be checked inline.
            if (Value == 0)
                GDIError();
            return Value;
        }

        /// <summary>
        /// The type word of an icon header at the stream position: 0 for the stored stock icon,
        /// 1 for an icon; 0xFFFF when there is no valid header. The position is left unchanged.
        /// </summary>
        public static int GetStoredIconType(TStream Stream)
        {
            byte[] Header = new byte[6];
            long Pos = Stream.Position;
            int Count = Stream.Read(Header, 0, 6);
            // The position is restored before any check, so the stream is unchanged on every path,
            // including a short read.
            Stream.Position = Pos;
            // Example: the bytes 00 00 01 00 pass the reserved-word check and give 1, read
            // little-endian from bytes 2 and 3.
            if (Count < 6 || Header[0] != 0 || Header[1] != 0)
                return 0xFFFF;
            return Header[2] | (Header[3] << 8);
        }

        /// <summary>
        /// Bytes of one scan line, padded to Alignment bits. Width 10 at 24 bits and 32 gives 32.
        /// </summary>
        public static int BytesPerScanline(int PixelsPerScanline, int BitsPerPixel, int Alignment)
        {
            // Alignment must be a power of two for the mask to round up. Trace: 10 pixels at 24
            // bits is 240 bits; Alignment becomes 31, 240 + 31 = 271, masking with ~31 gives 256,
            // and 256 / 8 = 32.
            Alignment--;
            return ((PixelsPerScanline * BitsPerPixel + Alignment) & ~Alignment) / 8;
        }

        public static void InternalDeletePalette([HPALETTE] uint Pal)
        {
            // Zero and the shared stock palette are never deleted, so callers may pass either
            // without checking first.
            if (Pal != 0 && Pal != (uint)SystemPalette16.Handle)
                Windows.DeleteObject(Pal);
        }

        [return: HPALETTE]
        public static uint CopyPalette([HPALETTE] uint Palette)
        {
            if (Palette == 0)
                return 0;
            tagPALETTEENTRY[] Entries = new tagPALETTEENTRY[256];
            // At most 256 entries are read, and the count returned sizes the new palette; a count
            // of 0 yields no palette.
            int Count = (int)Windows.GetPaletteEntries(Palette, 0, 256, Entries);
            return MakePalette(Entries, Count);
        }

        [return: HPALETTE]
        private static uint MakePalette(tagPALETTEENTRY[] Entries, int Count)
        {
            if (Count <= 0)
                return 0;
            // Only the first Count entries reach CreatePalette, so the palette has exactly Count
            // colours.
            tagPALETTEENTRY[] Used = new tagPALETTEENTRY[Count];
            Array.Copy(Entries, Used, Count);
            return Windows.CreatePalette(Used);
        }

        /// <summary>
        /// A palette of a DIB colour table (RGBQUADs packed as 0x00RRGGBB): the table of the DIB
        /// section DIBHandle, else ColorTable. 0 when there is none (more than 8 bits).
        /// </summary>
        [return: HPALETTE]
        public static uint PaletteFromDIBColorTable(int DIBHandle, uint[] ColorTable, int ColorCount)
        {
            if (ColorCount > 256)
                return 0;
            if (DIBHandle != 0)
            {
                tagRGBQUAD[] Quads = new tagRGBQUAD[256];
                // The DIB section is selected into a temporary memory DC to read its table, then
                // deselected, and the DC is deleted. ColorCount becomes the count GetDIBColorTable
                // actually returned.
                uint DC = Windows.CreateCompatibleDC(0);
                uint Old = Windows.SelectObject(DC, (uint)DIBHandle);
                ColorCount = (int)Windows.GetDIBColorTable(DC, 0, (uint)ColorCount, Quads);
                Windows.SelectObject(DC, Old);
                Windows.DeleteDC(DC);
                ColorTable = new uint[ColorCount];
                // Example: red 0x12, green 0x34 and blue 0x56 pack to 0x00123456; the next loop
                // splits this back into peRed 0x12, peGreen 0x34 and peBlue 0x56.
                for (int I = 0; I < ColorCount; I++)
                    ColorTable[I] = (uint)(Quads[I].rgbBlue | (Quads[I].rgbGreen << 8) | (Quads[I].rgbRed << 16));
            }
            // A ColorCount larger than the given table is cut to the table's length.
            ColorCount = Math.Min(ColorCount, ColorTable.Length);
            tagPALETTEENTRY[] Entries = new tagPALETTEENTRY[ColorCount];
            for (int I = 0; I < ColorCount; I++)
            {
                Entries[I].peBlue = (byte)ColorTable[I];
                Entries[I].peGreen = (byte)(ColorTable[I] >> 8);
                Entries[I].peRed = (byte)(ColorTable[I] >> 16);
            }
            return MakePalette(Entries, ColorCount);
        }

        /// <summary>
        /// Writes the colours of Palette into the colour table of a DIB section of 8 bits or fewer.
        /// </summary>
        public static void UpdateDIBColorTable([HBITMAP] uint DIBHandle, [HPALETTE] uint Palette, tagDIBSECTION DIB)
        {
            // DIB arrives by value and only its bit count is read. A zero handle or palette
            // changes nothing.
            if (DIBHandle == 0 || Palette == 0 || DIB.dsBmih.biBitCount > 8)
                return;
            tagPALETTEENTRY[] Entries = new tagPALETTEENTRY[256];
            int Count = (int)Windows.GetPaletteEntries(Palette, 0, 256, Entries);
            // Palette entries become RGBQUADs field by field, and Count entries are written from
            // index 0.
            tagRGBQUAD[] Quads = new tagRGBQUAD[Count];
            for (int I = 0; I < Count; I++)
            {
                Quads[I].rgbRed = Entries[I].peRed;
                Quads[I].rgbGreen = Entries[I].peGreen;
                Quads[I].rgbBlue = Entries[I].peBlue;
            }
            uint DC = Windows.CreateCompatibleDC(0);
            uint Old = Windows.SelectObject(DC, DIBHandle);
            Windows.SetDIBColorTable(DC, 0, (uint)Count, Quads);
            Windows.SelectObject(DC, Old);
            Windows.DeleteDC(DC);
        }

        /// <summary>
        /// A new bitmap of the size and format in DIB (a DIB section when DIB.dsBmih.biSize is set,
        /// else a device bitmap) with the pixels of Handle copied in, or white when Handle is 0.
        /// DIB is updated from the new bitmap. A zero width or height gives 0.
        /// </summary>
        [return: HBITMAP]
        public static uint CopyBitmap([HBITMAP] uint Handle, [HPALETTE] uint OldPalette, [HPALETTE] uint NewPalette, ref tagDIBSECTION DIB, TCanvas Canvas)
        {
            // Sizes use the absolute height, but the DIB header below keeps bmHeight with its
            // sign.
            int Width = DIB.dsBm.bmWidth;
            int Height = Math.Abs(DIB.dsBm.bmHeight);
            if (Width == 0 || Height == 0)
                return 0;
            uint Result;
            // The screen DC is held for the whole copy and released in the finally block, even
            // when a GDICheck throws.
            uint ScreenDC = (uint)GDICheck((int)Windows.GetDC(0));
            try
            {
                if (DIB.dsBmih.biSize == 0)
                {
                    // Without a DIB header, a 1-bit, 1-plane source gets a plain monochrome
                    // bitmap; any other source gets a bitmap compatible with the screen.
                    if (DIB.dsBm.bmBitsPixel == 1 && DIB.dsBm.bmPlanes == 1)
                        Result = Windows.CreateBitmap(Width, Height, 1, 1, IntPtr.Zero);
                    else
                        Result = Windows.CreateCompatibleBitmap(ScreenDC, Width, Height);
                }
                else
                {
                    tagBITMAPINFO BitmapInfo = default(tagBITMAPINFO);
                    BitmapInfo.bmiHeader = DIB.dsBmih;
                    // The requested header is reused, but its size, width, height and planes are
                    // set here.
                    BitmapInfo.bmiHeader.biSize = (uint)Marshal.SizeOf(typeof(tagBITMAPINFOHEADER));
                    BitmapInfo.bmiHeader.biWidth = Width;
                    BitmapInfo.bmiHeader.biHeight = DIB.dsBm.bmHeight;
                    BitmapInfo.bmiHeader.biPlanes = 1;
                    // A header without a bit count takes bmBitsPixel times planes (at least 1), or
                    // 32 when bmBitsPixel is 0. Example: 8 bits on 1 plane gives 8.
                    if (BitmapInfo.bmiHeader.biBitCount == 0)
                        BitmapInfo.bmiHeader.biBitCount = (ushort)(DIB.dsBm.bmBitsPixel == 0 ? 32 : DIB.dsBm.bmBitsPixel * Math.Max((int)DIB.dsBm.bmPlanes, 1));
                    IntPtr Bits;
                    Result = Windows.CreateDIBSection(ScreenDC, ref BitmapInfo, 0, out Bits, 0, 0);
                }
                GDICheck((int)Result);
                uint NewDC = (uint)GDICheck((int)Windows.CreateCompatibleDC(ScreenDC));
                uint OldBitmap = Windows.SelectObject(NewDC, Result);
                uint OldPal = 0;
                // NewPalette is selected as a foreground palette and realized before the copy, and
                // it is deselected again at the end.
                if (NewPalette != 0)
                {
                    OldPal = Windows.SelectPalette(NewDC, NewPalette, false);
                    Windows.RealizePalette(NewDC);
                }
                if (Handle != 0)
                {
                    uint SrcDC;
                    // When the canvas has a DC, that DC is used as the source as it stands.
                    // Otherwise a temporary DC is made and the bitmap is first taken out of any
                    // canvas DC holding it.
                    bool OwnDC = Canvas == null || Canvas.FHandle == 0;
                    if (OwnDC)
                    {
                        SrcDC = (uint)GDICheck((int)Windows.CreateCompatibleDC(ScreenDC));
                        DeselectBitmap(Handle);
                    }
                    else
                        SrcDC = Canvas.FHandle;
                    // Handle is selected only into the temporary DC; SrcOld stays 0 otherwise and
                    // is put back only for that DC.
                    uint SrcOld = OwnDC ? Windows.SelectObject(SrcDC, Handle) : 0;
                    uint SrcPal = 0;
                    if (OldPalette != 0)
                    {
                        // The source palette is selected as a background palette and put back
                        // right after the copy.
                        SrcPal = Windows.SelectPalette(SrcDC, OldPalette, true);
                        Windows.RealizePalette(SrcDC);
                    }
                    Windows.BitBlt(NewDC, 0, 0, Width, Height, SrcDC, 0, 0, 0xCC0020);
                    if (OldPalette != 0)
                        Windows.SelectPalette(SrcDC, SrcPal, true);
                    if (OwnDC)
                    {
                        Windows.SelectObject(SrcDC, SrcOld);
                        Windows.DeleteDC(SrcDC);
                    }
                }
                else
                    Windows.PatBlt(NewDC, 0, 0, Width, Height, 0xFF0062);
                if (NewPalette != 0)
                    Windows.SelectPalette(NewDC, OldPal, true);
                Windows.SelectObject(NewDC, OldBitmap);
                Windows.DeleteDC(NewDC);
            }
            finally
            {
                Windows.ReleaseDC(0, ScreenDC);
            }
            // The caller's requested header is saved before GetObject overwrites DIB with what the
            // new bitmap reports.
            tagBITMAPINFOHEADER Header = DIB.dsBmih;
            Windows.GetObject(Result, Marshal.SizeOf(typeof(tagDIBSECTION)), out DIB);
            if (DIB.dsBmih.biSize == 0)
            {
                // A device bitmap reports only its BITMAP part; the requested header is kept.
                Header.biWidth = Width;
                DIB.dsBmih = Header;
                DIB.dsBmih.biSize = 0;
            }
            return Result;
        }

        /// <summary>
        /// A monochrome mask of Handle: white where the pixel has TransparentColor, black elsewhere.
        /// </summary>
        [return: HBITMAP]
        public static uint CopyBitmapAsMask([HBITMAP] uint Handle, [HPALETTE] uint Palette, uint TransparentColor)
        {
            tagBITMAP BM;
            // A zero handle, or one GetObject cannot read, gives no mask.
            if (Handle == 0 || Windows.GetObject(Handle, Marshal.SizeOf(typeof(tagBITMAP)), out BM) == 0)
                return 0;
            // The mask has 1 bit per pixel at the source's size; a failed creation throws before
            // any DC is made.
            uint Result = (uint)GDICheck((int)Windows.CreateBitmap(BM.bmWidth, Math.Abs(BM.bmHeight), 1, 1, IntPtr.Zero));
            uint MaskDC = Windows.CreateCompatibleDC(0);
            uint SrcDC = Windows.CreateCompatibleDC(0);
            uint OldMask = Windows.SelectObject(MaskDC, Result);
            // Taking the source out of any canvas DC first lets it be selected into SrcDC below.
            DeselectBitmap(Handle);
            uint OldSrc = Windows.SelectObject(SrcDC, Handle);
            uint OldPal = 0;
            if (Palette != 0)
            {
                OldPal = Windows.SelectPalette(SrcDC, Palette, false);
                Windows.RealizePalette(SrcDC);
            }
            // Copying colour to monochrome turns pixels of the background colour white.
            Windows.SetBkColor(SrcDC, TransparentColor);
            Windows.BitBlt(MaskDC, 0, 0, BM.bmWidth, Math.Abs(BM.bmHeight), SrcDC, 0, 0, 0xCC0020);
            // The palette and both bitmaps are put back in their DCs before the DCs are deleted.
            if (Palette != 0)
                Windows.SelectPalette(SrcDC, OldPal, false);
            Windows.SelectObject(SrcDC, OldSrc);
            Windows.SelectObject(MaskDC, OldMask);
            Windows.DeleteDC(SrcDC);
            Windows.DeleteDC(MaskDC);
            return Result;
        }

        /// <summary>
        /// Draws the source where the mask is black and leaves the target where it is white:
        /// XOR the source in, AND the mask, XOR the source again.
        /// </summary>
        public static void TransparentStretchBlt([HDC] uint DstDC, int DstX, int DstY, int DstW, int DstH,
            [HDC] uint SrcDC, int SrcX, int SrcY, int SrcW, int SrcH, [HDC] uint MaskDC, int MaskX, int MaskY)
        {
            // With black text and a white background on the target, white mask bits pass the
            // target through the AND and black ones clear it. Both colours are restored
            // afterwards.
            uint SavedColor = Windows.SetTextColor(DstDC, 0);
            uint SavedBk = Windows.SetBkColor(DstDC, 0xFFFFFF);
            Windows.StretchBlt(DstDC, DstX, DstY, DstW, DstH, SrcDC, SrcX, SrcY, SrcW, SrcH, 0x660046);
            Windows.StretchBlt(DstDC, DstX, DstY, DstW, DstH, MaskDC, MaskX, MaskY, SrcW, SrcH, 0x8800C6);
            Windows.StretchBlt(DstDC, DstX, DstY, DstW, DstH, SrcDC, SrcX, SrcY, SrcW, SrcH, 0x660046);
            Windows.SetTextColor(DstDC, SavedColor);
            Windows.SetBkColor(DstDC, SavedBk);
        }
    }
}
