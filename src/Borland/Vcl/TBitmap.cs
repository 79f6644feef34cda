/*
 * TBitmap wraps a GDI bitmap whose pixels, palette, mask and kept encoded bytes live in a
 * reference-counted TBitmapImage (FImage), which several TBitmap objects share after Assign.
 * Handles are made lazily. HandleNeeded decodes the kept stream FSaveStream when no handle exists,
 * PaletteNeeded builds a palette from the DIB color table, and MaskHandleNeeded rebuilds the
 * transparency mask when FMaskValid or FMaskBitsValid is false. Before pixels are written,
 * Changing calls FreeImage, which gives a shared image a private copy through CopyImage and
 * NewImage, and drops the kept bytes so saving re-encodes. Loading decodes through System.Drawing,
 * and Changed clears FMaskBitsValid so every edit forces a fresh mask.
 */
using Borland.Delphi;

namespace Borland.Vcl
{
  using Borland.Vcl.Units;
  using System;
  using System.Runtime.InteropServices;
  using System.Runtime.CompilerServices;
  using System.Drawing.Imaging;
  using System.IO;
  using System.Globalization;
  using System.Reflection;
  using System.Resources;
  using System.ComponentModel;
  [TUnitNameAttribute(@"Borland.Vcl.Graphics")]
  public partial class TBitmap: TGraphic, IDisposable
  {
    /// <summary>
    /// Runs before pixel data is altered: from the canvas OnChanging event, GetHandle, GetScanline,
    /// ReleaseHandle and ReleasePalette. After the edit the kept encoded bytes no longer match the
    /// pixels, so FSaveStream is dropped and WriteStream will encode again from the DIB.
    /// </summary>
    internal void Changing(System.Object Sender)
    {
      FreeImage();
      FImage.FDIB.dsBmih.biClrUsed = 0;
      FImage.FDIB.dsBmih.biClrImportant = 0;
      // FreeAndNil takes an object by ref, so the field is routed through a temporary and cast
      // back, which leaves it null.
      object tempVar = FImage.FSaveStream;
      SysUtils.FreeAndNil(ref tempVar);
      FImage.FSaveStream = tempVar as TMemoryStream;
    }
    /// <summary>
    /// Builds a new GDI bitmap from AHandle, shaped by DIB (for example a new width or height), and
    /// installs it with NewImage under the current image format. The shared SystemPalette16 handle
    /// is reused as is, while any other palette is duplicated so the new image holds its own. If
    /// anything throws, the duplicated palette and any new bitmap are deleted before the exception
    /// is rethrown.
    /// </summary>
    internal void CopyImage([HBITMAP] UInt32 AHandle, [HPALETTE] UInt32 APalette, tagDIBSECTION DIB)
    {
      DIB.DeepCopy();
      FreeContext();
      UInt32 LPalette = 0;
      UInt32 LHandle = 0;
      LPalette = 0;
      try
      {
        if (((APalette) == ((System.UInt32)(Graphics.SystemPalette16.Handle))))
        {
          LPalette = APalette;
        }
        else
        {
          LPalette = Graphics.CopyPalette(APalette);
        }
        LHandle = Graphics.CopyBitmap(AHandle, APalette, LPalette, ref DIB, FCanvas);
        NewImage(LHandle, LPalette, DIB, FImage.FImageFormat, null);
      }
      catch (Exception Error)
      {
        // Non-CLS exceptions arrive wrapped, so the inner object is recorded as the current
        // exception; the bare throw below rethrows the original unchanged.
        object E = Error is RuntimeWrappedException ? ((RuntimeWrappedException)Error).WrappedException : Error;
        Borland.Delphi.Units.System.CurrentException = E;
        Graphics.InternalDeletePalette(LPalette);
        if (LHandle != 0)
        {
          Windows.DeleteObject(LHandle);
        }
        throw;
      }
    }
    internal void FreeContext()
    {
      if (FCanvas != null) ((BitmapCanvas)(FCanvas)).FreeContext();
    }
    /// <summary>
    /// Creates the canvas on first use, after HandleNeeded so that a bitmap holding only kept bytes
    /// is decoded first. Its OnChange goes to Changed, which invalidates the mask bits, and its
    /// OnChanging goes to Changing, which unshares the image before any drawing.
    /// </summary>
    internal TCanvas GetCanvas()
    {
      TCanvas Result = default(TCanvas);
      if ((FCanvas == null))
      {
        HandleNeeded();
        if ((FCanvas == null))
        {
          FCanvas = new BitmapCanvas(this);
          FCanvas.set_OnChange(new TNotifyEvent(Changed));
          FCanvas.set_OnChanging(new TNotifyEvent(this.Changing));
        }
      }
      Result = FCanvas;
      return Result;
    }
    [return: HBITMAP]
    internal virtual UInt32 GetHandle()
    {
      // HandleNeeded must run before Changing. For a sole owner, Changing frees FSaveStream
      // without decoding it, so in the other order a bitmap holding only kept bytes would lose its
      // pixels.
      UInt32 Result = 0;
      FreeContext();
      HandleNeeded();
      Changing(this);
      Result = FImage.FHandle;
      return Result;
    }
    /// <summary>
    /// Reports bmDIB when there is no separate DDB (FHandle is zero or equals FDIBHandle) and
    /// either a DIB handle exists or the header's biSize is nonzero. Example: FHandle = FDIBHandle
    /// = 0 with biSize 40 gives bmDIB, an empty bitmap marked to become a DIB. FHandle 5 with
    /// FDIBHandle 7 gives bmDDB.
    /// </summary>
    internal TBitmapHandleType GetHandleType()
    {
      TBitmapHandleType Result = TBitmapHandleType.bmDDB;
      TBitmapImage Image = FImage;
      if (((Image.FHandle == 0) || (Image.FHandle == Image.FDIBHandle)))
      {
        if ((Image.FDIBHandle == 0))
        {
          if ((Image.FDIB.dsBmih.biSize == 0))
          {
            Result = TBitmapHandleType.bmDDB;
          }
          else
          {
            Result = TBitmapHandleType.bmDIB;
          }
        }
        else
        {
          Result = TBitmapHandleType.bmDIB;
        }
      }
      else
      {
        Result = TBitmapHandleType.bmDDB;
      }
      return Result;
    }
    internal ImageFormat GetImageFormat()
    {
      ImageFormat Result = default(ImageFormat);
      Result = FImage.FImageFormat;
      return Result;
    }
    [return: HBITMAP]
    internal virtual UInt32 GetMaskHandle()
    {
      UInt32 Result = 0;
      MaskHandleNeeded();
      Result = FImage.FMaskHandle;
      return Result;
    }
    internal unsafe Boolean GetMonochrome()
    {
      Boolean Result = false;
      // fixed pins FImage so a pointer can be taken to the struct field inside it.
      fixed(tagBITMAP* bmprecord = &FImage.FDIB.dsBm)
      {
        Result = ((((bmprecord)->bmPlanes == 1) && ((bmprecord)->bmBitsPixel == 1)));
        return Result;
      }
    }
    /// <summary>
    /// Returns the address of a row of DIB bits, counted from the top. Changing runs first so the
    /// caller writes into an unshared image. GdiFlush then makes any pending GDI drawing land in
    /// the bits before they are read directly.
    /// </summary>
    internal unsafe IntPtr GetScanline(Int32 Row)
    {
      IntPtr Result = (IntPtr)(0);
      Changing(this);
      fixed(tagBITMAP* bmprecord = &FImage.FDIB.dsBm)
      {
        // Valid rows run from 0 to bmHeight - 1; anything else raises InvalidOperation with the
        // SScanLine message.
        if (((Row < 0) || (Row >= (*bmprecord).bmHeight)))
        {
          Graphics.InvalidOperation(Borland.Delphi.Units.System.LoadResourceString(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SScanLine"));
        }
        DIBNeeded();
        Windows.GdiFlush();
        // DIB rows are stored bottom-up, so the row is flipped. Example: with bmHeight 100, row 0
        // becomes stored row 99 and the address is bmBits plus 99 times the stride, which
        // BytesPerScanline computes from the width, the bits per pixel and 32.
        Row = (*bmprecord).bmHeight - Row - 1;
        Result = (IntPtr)(((int)((*bmprecord).bmBits) + Row * Graphics.BytesPerScanline((*bmprecord).bmWidth, (*bmprecord).bmBitsPixel, 32)));
        return Result;
      }
    }
    /// <summary>
    /// clDefault is the auto sentinel. In auto mode, a monochrome image uses white and any other
    /// image uses its bottom-left pixel.
    /// </summary>
    internal TColor GetTransparentColor()
    {
      TColor Result = default(TColor);
      if (((FTransparentColor) == (TColor.clDefault)))
      {
        if (Monochrome)
        {
          Result = TColor.clWhite;
        }
        else
        {
          // Reading a pixel through Canvas creates the canvas, and a handle, if none exists yet.
          Result = Canvas[0, Height - 1];
        }
      }
      else
      {
        // ColorToRGB turns a fixed color, including a system color constant, into a plain RGB
        // value.
        Result = (TColor)(Graphics.ColorToRGB(FTransparentColor));
      }
      // The flag is set on both the auto and the fixed result, so callers such as MaskHandleNeeded
      // and SetTransparentMode receive it too.
      Result |= (TColor)(0x02000000);
      return Result;
    }
    /// <summary>
    /// Size 0 yields an empty image with a zeroed DIB. A stream already at position 0 is decoded in
    /// place. Otherwise the Size bytes are first copied into a new memory stream that starts at 0.
    /// Example: from position 200 with Size 800, an 800-byte stream is built, so ReadDIB's seek to
    /// Size minus ImageSize lands on 0.
    /// </summary>
    internal void ReadStream(TStream Stream, Int32 Size)
    {
      FreeContext();
      tagDIBSECTION DIB = default(tagDIBSECTION);
      DIB.__Initialize__();
      if ((Size == 0))
      {
        NewImage(0, 0, DIB, null, null);
      }
      else if ((Stream.Position == 0))
      {
        ReadDIB(Stream, (UInt32)Size);
      }
      else
      {
        TMemoryStream MemoryStream = new TMemoryStream();
        MemoryStream.SetSize(Size);
        MemoryStream.CopyFrom(Stream, Size);
        MemoryStream.Position = 0;
        ReadDIB(MemoryStream, (UInt32)Size);
      }
    }
    /// <summary>
    /// Decodes the stream with System.Drawing, converts the result to a GDI handle, palette and DIB
    /// description through InternalLoadFromBitmap, and remembers RawFormat. It then copies the raw
    /// image bytes into a memory stream handed to NewImage as the kept stream, so WriteStream can
    /// write the original bytes back unchanged.
    /// </summary>
    internal void ReadDIB(TStream Stream, UInt32 ImageSize)
    {
      System.Drawing.Bitmap LBitmap;
      ImageFormat WImageFormat = default(ImageFormat);
      UInt32 WPalette = default(UInt32);
      UInt32 WHandle = default(UInt32);
      tagDIBSECTION WDIB = default(tagDIBSECTION);
      WDIB.__Initialize__();
      LBitmap = System.Drawing.Image.FromStream(Stream) as System.Drawing.Bitmap;
      InternalLoadFromBitmap(LBitmap, ref WHandle, ref WPalette, ref WDIB);
      WImageFormat = LBitmap.RawFormat;
      LBitmap.Dispose();
      TMemoryStream MemoryStream = new TMemoryStream();
      // Decoding moved the position, so it is set back to where the image bytes begin, which
      // assumes they run to the end of the stream. Example: Size 1000 with ImageSize 800 seeks to
      // 200.
      Stream.Position = Stream.Size - ImageSize;
      MemoryStream.SetSize(ImageSize);
      MemoryStream.CopyFrom(Stream, ImageSize);
      NewImage(WHandle, WPalette, WDIB, WImageFormat, MemoryStream);
      Changed(this);
    }
    /// <summary>
    /// Adopts Value as the bitmap's image. Setting the current handle again does nothing. A Value
    /// of 0 leaves DIB zeroed, which gives an empty image. If NewImage throws, the palette chosen
    /// for the new image is deleted before rethrowing.
    /// </summary>
    internal void SetHandle([HBITMAP] UInt32 Value)
    {
      tagDIBSECTION DIB = default(tagDIBSECTION);
      DIB.__Initialize__();
      TBitmapImage Image = FImage;
      if (((Image.FHandle) != (Value)))
      {
        FreeContext();
        if (((Value) != 0))
        {
          Windows.GetObject(Value, Marshal.SizeOf(DIB.GetType()), out DIB);
        }
        UInt32 LPalette = 0;
        // A sole owner moves its palette into the new image and clears the old field. A shared
        // image keeps its palette, so the new image gets the shared system palette or a copy.
        if ((Image.FRefCount == 1))
        {
          LPalette = Image.FPalette;
          Image.FPalette = 0;
        }
        else if (((Image.FPalette) == ((System.UInt32)(Graphics.SystemPalette16.Handle))))
        {
          LPalette = ((System.UInt32)(Graphics.SystemPalette16.Handle));
        }
        else
        {
          LPalette = Graphics.CopyPalette(Image.FPalette);
        }
        try
        {
          NewImage(Value, LPalette, DIB, null, null);
        }
        catch (Exception Error)
        {
          object E = Error is RuntimeWrappedException ? ((RuntimeWrappedException)Error).WrappedException : Error;
          Borland.Delphi.Units.System.CurrentException = E;
          Graphics.InternalDeletePalette(LPalette);
          throw;
        }
        Changed(this);
      }
    }
    /// <summary>
    /// Converts between a device-dependent bitmap and a DIB section; a request for the current type
    /// does nothing. The early returns below leave without calling Changed.
    /// </summary>
    internal virtual unsafe void SetHandleType(TBitmapHandleType Value)
    {
      tagDIBSECTION WDIB = default(tagDIBSECTION);
      WDIB.__Initialize__();
      if (((Value) != (GetHandleType())))
      {
        TBitmapImage Image = FImage;
        // With no handles yet, only biSize is flipped: 0 marks DDB and the header size marks DIB.
        // GetHandleType reads this marker, so the choice holds until pixels are created.
        if (((Image.FHandle == 0) && (Image.FDIBHandle == 0)))
        {
          if (((Value) == (TBitmapHandleType.bmDDB)))
          {
            Image.FDIB.dsBmih.biSize = 0;
          }
          else
          {
            Image.FDIB.dsBmih.biSize = (UInt32)sizeof(tagBITMAPINFOHEADER);
          }
        }
        else
        {
          if (((Value) == (TBitmapHandleType.bmDIB)))
          {
            // Already a DIB with no separate DDB, so there is nothing to convert.
            if (((Image.FDIBHandle != 0) && ((Image.FDIBHandle) == (Image.FHandle))))
            {
              return;
            }
            else
            {
              FreeContext();
              PaletteNeeded();
              DIBNeeded();
              // A sole owner promotes its own DIB handle and palette into a new image, clearing
              // the fields first so they end up owned by one image only. A shared image is copied
              // from its DIB instead.
              if ((Image.FRefCount == 1))
              {
                UInt32 LDIBHandle = 0;
                LDIBHandle = Image.FDIBHandle;
                Image.FDIBHandle = 0;
                UInt32 LPalette = 0;
                LPalette = Image.FPalette;
                Image.FPalette = 0;
                NewImage(LDIBHandle, LPalette, Image.FDIB, Image.FImageFormat, null);
              }
              else
              {
                CopyImage(Image.FDIBHandle, Image.FPalette, Image.FDIB);
              }
            }
          }
          else
          {
            // A separate DDB already exists, so there is nothing to convert.
            if (((Image.FHandle != 0) && ((Image.FHandle) != (Image.FDIBHandle))))
            {
              return;
            }
            else
            {
              FreeContext();
              PaletteNeeded();
              WDIB = Image.FDIB;
              WDIB.DeepCopy();
              // A zero biSize is the DDB marker also read by GetHandleType, so the copy is
              // requested as a device-dependent bitmap.
              WDIB.dsBmih.biSize = 0;
              Boolean SoleOwner = Image.FRefCount == 1;
              UInt32 LPalette = 0;
              if (SoleOwner)
              {
                LPalette = Image.FPalette;
              }
              else
              {
                LPalette = Graphics.CopyPalette(Image.FPalette);
              }
              UInt32 LHandle = 0;
              LHandle = Graphics.CopyBitmap(Image.FDIBHandle, Image.FPalette, LPalette, ref WDIB, null);
              // A sole owner keeps its DIB and adds the new DDB as FHandle. A shared image gets a
              // fresh image holding the DDB and the copied palette.
              if (SoleOwner)
              {
                Image.FHandle = LHandle;
              }
              else
              {
                NewImage(LHandle, LPalette, WDIB, Image.FImageFormat, null);
              }
            }
          }
          Changed(this);
        }
      }
    }
    /// <summary>
    /// Switching format drops the kept bytes, which are encoded in the old format; WriteStream will
    /// then encode in Value, or in BMP when Value is null. Object.Equals also handles null on
    /// either side.
    /// </summary>
    internal void SetImageFormat(ImageFormat Value)
    {
      TBitmapImage Image = FImage;
      if (!(Object.Equals(Value, Image.FImageFormat)))
      {
        Image.FImageFormat = Value;
        object tempVar = FImage.FSaveStream;
        SysUtils.FreeAndNil(ref tempVar);
        FImage.FSaveStream = tempVar as TMemoryStream;
      }
    }
    /// <summary>
    /// Marking both flags valid stops MaskHandleNeeded from replacing the supplied mask until
    /// Changed clears FMaskBitsValid.
    /// </summary>
    internal void SetMaskHandle([HBITMAP] UInt32 Value)
    {
      TBitmapImage Image = FImage;
      if (((Image.FMaskHandle) != (Value)))
      {
        Image.FMaskHandle = Value;
        FMaskValid = true;
        FMaskBitsValid = true;
      }
    }
    /// <summary>
    /// clDefault switches to auto mode and any other color to fixed mode. The mask handle lives on
    /// FImage, so a shared image is copied first to give this bitmap its own image before Changed
    /// invalidates the mask.
    /// </summary>
    internal void SetTransparentColor(TColor Value)
    {
      if (((Value) != (FTransparentColor)))
      {
        if (((Value) == (TColor.clDefault)))
        {
          FTransparentMode = TTransparentMode.tmAuto;
        }
        else
        {
          FTransparentMode = TTransparentMode.tmFixed;
        }
        FTransparentColor = Value;
        if ((FImage.FRefCount > 1))
        {
          TBitmapImage Image = FImage;
          HandleNeeded();
          CopyImage(Image.FHandle, Image.FPalette, Image.FDIB);
        }
        Changed(this);
      }
    }
    /// <summary>
    /// Switching to tmFixed freezes the color currently in effect, so an auto bitmap keeps white or
    /// its bottom-left pixel as a fixed color.
    /// </summary>
    internal void SetTransparentMode(TTransparentMode Value)
    {
      if (((Value) != (FTransparentMode)))
      {
        if (((Value) == (TTransparentMode.tmAuto)))
        {
          SetTransparentColor(TColor.clDefault);
        }
        else
        {
          SetTransparentColor(GetTransparentColor());
        }
      }
    }
    /// <summary>
    /// The transparent color is written out only in fixed mode, since auto mode stores clDefault.
    /// </summary>
    internal Boolean TransparentColorStored()
    {
      Boolean Result = false;
      Result = FTransparentMode == TTransparentMode.tmFixed;
      return Result;
    }
    /// <summary>
    /// When kept bytes exist they are written verbatim, optionally preceded by a 4-byte size.
    /// Otherwise the DIB is encoded through System.Drawing in ImageFormat, or in BMP when that is
    /// null. If there is neither kept data nor a DIB handle, nothing is written, not even the size.
    /// </summary>
    internal void WriteStream(TStream Stream, Boolean WriteSize)
    {
      TMemoryStream MemoryStream = default(TMemoryStream);
      UInt32 Size = 0;
      if (!(FImage.FSaveStream == null))
      {
        Size = (UInt32)FImage.FSaveStream.Size;
        if (WriteSize)
        {
          Stream.WriteBuffer(Size, sizeof(UInt32));
        }
        Stream.Write(FImage.FSaveStream.Memory, (Int32)FImage.FSaveStream.Size);
      }
      else
      {
        DIBNeeded();
        if (!(FImage.FDIBHandle == 0))
        {
          System.Drawing.Bitmap Bitmap = System.Drawing.Image.FromHbitmap((IntPtr)(Int32)FImage.FDIBHandle);
          ImageFormat LImageFormat = default(ImageFormat);
          if ((FImage.FImageFormat == null))
          {
            LImageFormat = ImageFormat.Bmp;
          }
          else
          {
            LImageFormat = FImage.FImageFormat;
          }
          // The size must come before the bytes, so the encoding goes to a memory stream first to
          // learn its length.
          if (WriteSize)
          {
            MemoryStream = new TMemoryStream();
            Bitmap.Save(MemoryStream, LImageFormat);
            Size = (UInt32)MemoryStream.Size;
            Stream.WriteBuffer(Size, sizeof(UInt32));
            Stream.Write(MemoryStream.Memory, (Int32)MemoryStream.Size);
          }
          else
          {
            Bitmap.Save(Stream, LImageFormat);
          }
          Bitmap.Dispose();
        }
      }
    }
    /// <summary>
    /// The flag is cleared before listeners are notified, so any of them that asks for MaskHandle
    /// gets a mask rebuilt from the current pixels.
    /// </summary>
    protected internal override void Changed(System.Object Sender)
  {
      FMaskBitsValid = false;
      base.Changed(Sender);
    }
    /// <summary>
    /// Stretches the whole bitmap into Rect on ACanvas. The bitmap's palette is selected in
    /// background mode and realized first, and the earlier palette is restored in the finally
    /// block.
    /// </summary>
    protected internal override void Draw(TCanvas ACanvas, [In] TRect Rect)
    {
      TBitmapImage Image = FImage;
      ACanvas.RequiredState(TCanvasState.csHandleValid | TCanvasState.csFontValid | TCanvasState.csPenValid | TCanvasState.csBrushValid);
      PaletteNeeded();
      UInt32 MemPalette = 0;
      Boolean RestorePalette = false;
      MemPalette = 0;
      RestorePalette = false;
      if (!(Image.FPalette == 0))
      {
        MemPalette = Windows.SelectPalette(ACanvas.FHandle, Image.FPalette, true);
        Windows.RealizePalette(ACanvas.FHandle);
        RestorePalette = true;
      }
      Int32 DeviceSize = 0;
      DeviceSize = Windows.GetDeviceCaps(ACanvas.FHandle, Windows.BITSPIXEL) * Windows.GetDeviceCaps(ACanvas.FHandle, Windows.PLANES);
      Boolean LHalftone = false;
      // Halftoning is used when the target has 8 or fewer bits per pixel and fewer than the
      // bitmap. Example: a 24-bit bitmap on an 8-bit display gives 8 <= 8 and 8 < 24, so HALFTONE
      // is used; on a 16-bit display it is not.
      LHalftone = ((DeviceSize <= 8) && (DeviceSize < Image.FDIB.dsBm.bmBitsPixel * Image.FDIB.dsBm.bmPlanes));
      if (LHalftone)
      {
        TPoint BrushOrigin = default(TPoint);
        // The brush origin is read before HALFTONE is set and written back after, since that mode
        // requires the origin to be reset.
        Windows.GetBrushOrgEx(ACanvas.FHandle, out BrushOrigin);
        Windows.SetStretchBltMode(ACanvas.FHandle, Windows.HALFTONE);
        Windows.SetBrushOrgEx(ACanvas.FHandle, BrushOrigin.X, BrushOrigin.Y, out BrushOrigin);
      }
      else if (!Monochrome)
      {
        Windows.SetStretchBltMode(ACanvas.Handle, Windows.COLORONCOLOR);
      }
      try
      {
        if (Transparent)
        {
          MaskHandleNeeded();
        }
        Canvas.RequiredState(TCanvasState.csHandleValid | TCanvasState.csFontValid | TCanvasState.csPenValid | TCanvasState.csBrushValid);
        if (Transparent)
        {
          // For transparency the mask is selected into a temporary memory DC and passed with the
          // bitmap's own canvas DC to TransparentStretchBlt. The finally block restores the DC's
          // previous object and deletes the DC.
          UInt32 MemMaskHandle = 0;
          UInt32 DC = 0;
          try
          {
            DC = (UInt32)Graphics.GDICheck((Int32)Windows.CreateCompatibleDC(0));
            MemMaskHandle = Windows.SelectObject(DC, Image.FMaskHandle);
            Graphics.TransparentStretchBlt(ACanvas.FHandle, Rect.Left, Rect.Top, Rect.Right - Rect.Left, Rect.Bottom - Rect.Top, Canvas.FHandle, 0, 0, Image.FDIB.dsBm.bmWidth, Image.FDIB.dsBm.bmHeight, DC, 0, 0);
          }
          finally
          {
            if (MemMaskHandle != 0) Windows.SelectObject(DC, MemMaskHandle);
            if (DC != 0) Windows.DeleteDC(DC);
          }
        }
        else
        {
          Windows.StretchBlt(ACanvas.FHandle, Rect.Left, Rect.Top, Rect.Right - Rect.Left, Rect.Bottom - Rect.Top, Canvas.FHandle, 0, 0, Image.FDIB.dsBm.bmWidth, Image.FDIB.dsBm.bmHeight, (UInt32)ACanvas.CopyMode);
        }
      }
      finally
      {
        if (RestorePalette) Windows.SelectPalette(ACanvas.FHandle, MemPalette, true);
      }
    }
    protected internal override Boolean GetEmpty()
    {
      Boolean Result = false;
      TBitmapImage Image = FImage;
      // A bitmap holding only kept bytes counts as not empty, since HandleNeeded can rebuild it.
      Result = ((((Image.FHandle == 0) && (Image.FDIBHandle == 0)) && (Image.FSaveStream == null)));
      return Result;
    }
    protected internal override Int32 GetHeight()
    {
      Int32 Result = 0;
      // Height is taken as an absolute value because a DIB height can be negative for a top-down
      // layout.
      Result = System.Math.Abs(FImage.FDIB.dsBm.bmHeight);
      return Result;
    }
    [return: HPALETTE]
    protected internal override UInt32 GetPalette()
    {
      UInt32 Result = 0;
      PaletteNeeded();
      Result = FImage.FPalette;
      return Result;
    }
    protected internal override Int32 GetWidth()
    {
      Int32 Result = 0;
      Result = FImage.FDIB.dsBm.bmWidth;
      return Result;
    }
    /// <summary>
    /// A bitmap holding only kept bytes is decoded from position 0, so ReadStream takes its direct
    /// path with the full stream size. OnChange is detached during the load so the lazy decode
    /// raises no change event, and the finally block restores it even if loading fails. Afterwards,
    /// FHandle falls back to the DIB handle when no DDB exists.
    /// </summary>
    protected internal void HandleNeeded()
    {
      if (((FImage.FHandle == 0) && (FImage.FDIBHandle == 0)) && !(FImage.FSaveStream == null))
      {
        FImage.FSaveStream.Position = 0;
        TNotifyEvent SaveOnChange = get_OnChange();
        try
        {
          set_OnChange(null);
          LoadFromStream(FImage.FSaveStream);
        }
        finally
        {
          set_OnChange(SaveOnChange);
        }
      }
      TBitmapImage Image = FImage;
      if (Image.FHandle == 0)
      {
        Image.FHandle = Image.FDIBHandle;
      }
    }
    protected internal void MaskHandleNeeded()
    {
      // The mask is rebuilt when either it was released or the pixels changed since it was made.
      // The old mask is first deselected from any DC and deleted, then a new one is built from
      // FHandle using GetTransparentColor.
      if (!FMaskValid || !FMaskBitsValid)
      {
        TBitmapImage Image = FImage;
        if (!(Image.FMaskHandle == 0))
        {
          Graphics.DeselectBitmap(Image.FMaskHandle);
          Windows.DeleteObject(Image.FMaskHandle);
          Image.FMaskHandle = 0;
        }
        FreeContext();
        HandleNeeded();
        TBitmapImage CurrentImage = FImage;
        CurrentImage.FMaskHandle = Graphics.CopyBitmapAsMask(CurrentImage.FHandle, CurrentImage.FPalette, (UInt32)(Int32)(GetTransparentColor()));
        FMaskValid = true;
        FMaskBitsValid = true;
      }
    }
    /// <summary>
    /// Runs only when palettes are not ignored, no palette exists and a DIB is present. A DIB that
    /// is also the active handle is deselected before its color table is read.
    /// </summary>
    protected internal void PaletteNeeded()
    {
      TBitmapImage Image = FImage;
      if (!FIgnorePalette && Image.FPalette == 0 && !(Image.FDIBHandle == 0))
      {
        if (((Image.FHandle) == (Image.FDIBHandle)))
        {
          Graphics.DeselectBitmap(Image.FDIBHandle);
        }
        // The table size is 1 << biBitCount. Example: an 8-bit DIB asks for 256 entries.
        Image.FPalette = Graphics.PaletteFromDIBColorTable((Int32)Image.FDIBHandle, new UInt32[]{}, 1 << (int)Image.FDIB.dsBmih.biBitCount);
        // With no color table, a halftone palette is made when the screen has fewer bits per pixel
        // than the bitmap; FHalftone stays set once true. If still no palette results,
        // IgnorePalette is set so later calls skip this work.
        if (((Image.FPalette) == 0))
        {
          UInt32 LDC = 0;
          LDC = (uint)Graphics.GDICheck((Int32)Windows.GetDC(0));
          Image.FHalftone = Image.FHalftone || Windows.GetDeviceCaps(LDC, Windows.BITSPIXEL) * Windows.GetDeviceCaps(LDC, Windows.PLANES) < (Image.FDIB.dsBm.bmBitsPixel * Image.FDIB.dsBm.bmPlanes);
          if (Image.FHalftone)
          {
            Image.FPalette = Windows.CreateHalftonePalette(LDC);
          }
          Windows.ReleaseDC(0, LDC);
          if (((Image.FPalette) == 0))
          {
            IgnorePalette = true;
          }
        }
      }
    }
    /// <summary>
    /// Reads the 4-byte size prefix that WriteData writes, then that many image bytes.
    /// </summary>
    protected internal override void ReadData(TStream Stream)
    {
      Int32 Size = 0;
      Stream.Read(ref Size, sizeof(Int32));
      ReadStream(Stream, Size);
    }
    /// <summary>
    /// Builds a copy of the DIB description with the new height in both the BITMAP and header
    /// parts; CopyImage then makes a bitmap of that size. HandleNeeded runs first so a bitmap
    /// holding only kept bytes is decoded before being copied.
    /// </summary>
    protected internal override void SetHeight(Int32 Value)
    {
      TBitmapImage Image = FImage;
      if (((Image.FDIB.dsBm.bmHeight) != (Value)))
      {
        HandleNeeded();
        tagDIBSECTION DIB = default(tagDIBSECTION);
        DIB = Image.FDIB;
        DIB.DeepCopy();
        DIB.dsBm.bmHeight = Value;
        DIB.dsBmih.biHeight = Value;
        CopyImage(Image.FHandle, Image.FPalette, DIB);
        Changed(this);
      }
    }
    /// <summary>
    /// Clearing the palette on a sole owner deletes it in place. Any other change copies the bitmap
    /// against Value and hands Value to the new image, deleting the copy if NewImage throws. In
    /// both cases the DIB color table is then updated from Value and PaletteModified is set.
    /// </summary>
    protected internal override void SetPalette([HPALETTE] UInt32 Value)
    {
      tagDIBSECTION DIB = default(tagDIBSECTION);
      DIB.__Initialize__();
      if (((FImage.FPalette) != (Value)))
      {
        TBitmapImage Image = FImage;
        if (((Value) == 0) && (Image.FRefCount == 1))
        {
          Graphics.InternalDeletePalette(Image.FPalette);
          Image.FPalette = 0;
        }
        else
        {
          FreeContext();
          HandleNeeded();
          DIB = Image.FDIB;
          DIB.DeepCopy();
          UInt32 LHandle = 0;
          LHandle = Graphics.CopyBitmap(Image.FHandle, Image.FPalette, Value, ref DIB, null);
          try
          {
            NewImage(LHandle, Value, DIB, null, null);
          }
          catch (Exception Error)
          {
            object E = Error is RuntimeWrappedException ? ((RuntimeWrappedException)Error).WrappedException : Error;
            Borland.Delphi.Units.System.CurrentException = E;
            Windows.DeleteObject(LHandle);
            throw;
          }
        }
        Graphics.UpdateDIBColorTable(FImage.FDIBHandle, Value, FImage.FDIB);
        PaletteModified = true;
        Changed(this);
      }
    }
    /// <summary>
    /// Same flow as SetHeight, applied to the width.
    /// </summary>
    protected internal override void SetWidth(Int32 Value)
    {
      TBitmapImage Image = FImage;
      if (((Image.FDIB.dsBm.bmWidth) != (Value)))
      {
        HandleNeeded();
        tagDIBSECTION DIB = default(tagDIBSECTION);
        DIB = Image.FDIB;
        DIB.DeepCopy();
        DIB.dsBm.bmWidth = Value;
        DIB.dsBmih.biWidth = Value;
        CopyImage(Image.FHandle, Image.FPalette, DIB);
        Changed(this);
      }
    }
    /// <summary>
    /// Writes with a 4-byte size prefix, the layout ReadData expects.
    /// </summary>
    protected internal override void WriteData(TStream Stream)
    {
      WriteStream(Stream, true);
    }
    [ComVisible(false), CLSCompliant(false)]
    public partial class BitmapFactory: TGraphic.GraphicClassInfo
    {
      /// <summary>
      /// Describes TBitmap to the graphic class registry through its type handle and parent class
      /// info.
      /// </summary>
      public BitmapFactory(): base()
      {
        FInstanceTypeHandle = typeof(TBitmap).TypeHandle;
        FClassParent = TGraphic.GraphicClassInfo.mf;
      }
      /// <summary>
      /// Creates the single ClassInstance and forces TBitmap's static constructor, which in turn
      /// initializes Graphics.
      /// </summary>
      static BitmapFactory()
      {
        ClassInstance = new TBitmap.BitmapFactory();
        RuntimeHelpers.RunClassConstructor(typeof(TBitmap).TypeHandle);
      }
      public override System.Object CreateInstance()
      {
        System.Object Result = default(System.Object);
        Result = new TBitmap();
        return Result;
      }
    }
    /// <summary>
    /// Graphics statics used here, such as SystemPalette16, DDBsOnly and BitmapImageLock, are
    /// initialized before any TBitmap is built.
    /// </summary>
    static TBitmap()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Graphics).TypeHandle);
    }
    /// <summary>
    /// Starts in auto transparency with a new image holding one reference. When DDBsOnly is set,
    /// the still-empty image is marked as a DDB through its biSize.
    /// </summary>
    public TBitmap(): base()
    {
      FTransparentColor = TColor.clDefault;
      FImage = new TBitmapImage();
      FImage.Reference();
      if (Graphics.DDBsOnly)
      {
        HandleType = TBitmapHandleType.bmDDB;
      }
    }
    /// <summary>
    /// Drops this bitmap's reference to the shared image, leaving it to any other sharers.
    /// Disposed_ makes a second call do nothing.
    /// </summary>
    public virtual void Dispose()
    {
      if (!(Disposed_))
      {
        FreeContext();
        FImage.Release();
        FCanvas.Free();
        Disposed_ = true;
      }
    }
    public override void Assign(System.MarshalByRefObject Source)
    {
      // A TBitmap source is shared by reference counting under BitmapImageLock, together with its
      // transparency settings, rather than copied; a null source yields an empty image.
      if ((Source == null) || (Source is TBitmap))
      {
        FreeContext();
        lock (Graphics.BitmapImageLock)
        {
          if (!(Source == null))
          {
            (Source as TBitmap).FImage.Reference();
            // The source image was referenced first, so assigning a bitmap to itself keeps the
            // count above zero between these two calls.
            FImage.Release();
            FImage = (Source as TBitmap).FImage;
            FTransparent = (Source as TBitmap).FTransparent;
            FTransparentColor = (Source as TBitmap).FTransparentColor;
            FTransparentMode = (Source as TBitmap).FTransparentMode;
          }
          else
          {
            tagDIBSECTION DIB = default(tagDIBSECTION);
            DIB.__Initialize__();
            NewImage(0, 0, DIB, null, null);
          }
        }
        // Reading Palette runs PaletteNeeded, so a palette is built from the DIB if one is
        // missing.
        PaletteModified = !(Palette == 0);
        Changed(this);
      }
      else if (Source is System.Drawing.Bitmap)
      {
        FreeContext();
        UInt32 WHandle = 0;
        UInt32 WPalette = 0;
        tagDIBSECTION WDIB = default(tagDIBSECTION);
        WDIB.__Initialize__();
        InternalLoadFromBitmap(Source as System.Drawing.Bitmap, ref WHandle, ref WPalette, ref WDIB);
        NewImage(WHandle, WPalette, WDIB, (Source as System.Drawing.Bitmap).RawFormat, null);
        PaletteModified = !(Palette == 0);
        Changed(this);
      }
      else
      {
        base.Assign(Source);
      }
    }
    /// <summary>
    /// Encodes the image into memory and keeps only those bytes and a DIB description with a
    /// cleared bits pointer, freeing the GDI handles and the canvas. Width and height stay
    /// available from FDIB, and HandleNeeded decodes the bytes again on next use.
    /// </summary>
    public void Dormant()
    {
      TMemoryStream MemoryStream = new TMemoryStream();
      SaveToStream(MemoryStream);
      MemoryStream.Size = MemoryStream.Size;
      tagDIBSECTION WDIB = default(tagDIBSECTION);
      WDIB = FImage.FDIB;
      WDIB.DeepCopy();
      WDIB.dsBm.bmBits = (IntPtr)(0);
      FreeContext();
      object tempVar = FCanvas;
      SysUtils.FreeAndNil(ref tempVar);
      FCanvas = tempVar as TCanvas;
      NewImage(0, 0, WDIB, FImage.FImageFormat, MemoryStream);
    }
    /// <summary>
    /// A shared image is copied so this bitmap owns one; its halftone palette is not passed, so a
    /// palette is derived again later. A sole owner that has both a DDB and a DIB section deletes
    /// the DIB and keeps the DDB, raising GDIError if the delete fails. A DIB-only sole owner is
    /// left unchanged.
    /// </summary>
    public void FreeImage()
    {
      TBitmapImage Image = FImage;
      if ((Image.FRefCount > 1))
      {
        HandleNeeded();
        UInt32 LPalette = 0;
        if (Image.FHalftone)
        {
          LPalette = 0;
        }
        else
        {
          LPalette = Image.FPalette;
        }
        CopyImage(Image.FHandle, LPalette, Image.FDIB);
      }
      else if (!(Image.FHandle == 0) && !(Image.FHandle == Image.FDIBHandle))
      {
        if (!(Image.FDIBHandle == 0) && (Windows.DeleteObject(Image.FDIBHandle) == false))
        {
          Graphics.GDIError();
        }
        Image.FDIBHandle = 0;
        Image.FDIB.dsBm.bmBits = (IntPtr)(0);
      }
    }
    public Boolean HandleAllocated()
    {
      Boolean Result = false;
      // Only FHandle is checked and nothing is created, so a bitmap with a DIB handle but no
      // FHandle yet reports false until HandleNeeded runs.
      Result = FImage != null && !(FImage.FHandle == 0);
      return Result;
    }
    /// <summary>
    /// RawFormat is remembered so saving re-encodes in the source's format, since no kept bytes are
    /// stored.
    /// </summary>
    public void LoadFromBitmap(System.Drawing.Bitmap Bitmap)
    {
      tagDIBSECTION WDIB = default(tagDIBSECTION);
      WDIB.__Initialize__();
      UInt32 WHandle = 0;
      UInt32 WPalette = 0;
      InternalLoadFromBitmap(Bitmap, ref WHandle, ref WPalette, ref WDIB);
      NewImage(WHandle, WPalette, WDIB, Bitmap.RawFormat, null);
      Changed(this);
    }
    public override void LoadFromClipboardFormat(UInt16 AFormat, Int32 AData, [HPALETTE] UInt32 APalette)
    {
      tagDIBSECTION DIB = default(tagDIBSECTION);
      DIB.__Initialize__();
      // Only CF_BITMAP with a nonzero handle is accepted; anything else raises InvalidGraphic.
      if ((AFormat != Windows.CF_BITMAP) || (AData == 0))
      {
        Graphics.InvalidGraphic(Borland.Delphi.Units.System.LoadResourceString(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SUnknownClipboardFormat"));
      }
      FreeContext();
      Windows.GetObject((UInt32)AData, Marshal.SizeOf(DIB.GetType()), out DIB);
      // A null bits pointer means the clipboard holds a DDB, so biSize 0 marks it as one.
      // CopyImage then copies it, leaving the clipboard's handle untouched.
      if (DIB.dsBm.bmBits == IntPtr.Zero)
      {
        DIB.dsBmih.biSize = 0;
      }
      CopyImage((UInt32)AData, APalette, DIB);
      PaletteModified = !(Palette == 0);
      Changed(this);
    }
    public void LoadFromResourceName([In] String ResName, [In] String BaseName, Assembly ResourceAssembly, [DefaultParameterValue(null)] CultureInfo Culture)
    {
      // Looks up ResName through a ResourceManager for the given culture and loads it as a
      // System.Drawing.Bitmap.
      ResourceManager ResManager = new ResourceManager(BaseName, ResourceAssembly);
      LoadFromBitmap(ResManager.GetObject(ResName, Culture) as System.Drawing.Bitmap);
    }
    public void LoadFromResourceName([In] String ResName, [In] String BaseName, Assembly ResourceAssembly, Type ResourceSet, [DefaultParameterValue(null)] CultureInfo Culture)
    {
      ResourceManager ResManager = new ResourceManager(BaseName, ResourceAssembly, ResourceSet);
      LoadFromBitmap(ResManager.GetObject(ResName, Culture) as System.Drawing.Bitmap);
    }
    public void LoadFromResourceName([In] String ResName, Type AType, [DefaultParameterValue(null)] CultureInfo Culture)
    {
      ResourceManager ResManager = new ResourceManager(AType);
      LoadFromBitmap(ResManager.GetObject(ResName, Culture) as System.Drawing.Bitmap);
    }
    /// <summary>
    /// Loads a bitmap resource from the module Instance as a DIB section at its own size; the
    /// palette starts as 0 and PaletteNeeded derives one lazily.
    /// </summary>
    public void LoadFromResourceName(Int32 Instance, [In] String ResName)
    {
      UInt32 WHandle = 0;
      tagDIBSECTION WDIB = default(tagDIBSECTION);
      WDIB.__Initialize__();
      WHandle = Windows.LoadImage(Instance, ResName, Windows.IMAGE_BITMAP, 0, 0, (Windows.LR_CREATEDIBSECTION | Windows.LR_DEFAULTSIZE));
      Windows.GetObject(WHandle, Marshal.SizeOf(WDIB.GetType()), out WDIB);
      NewImage(WHandle, 0, WDIB, null, null);
      Changed(this);
    }
    public void LoadFromResourceID(Int32 Instance, Int32 ResID)
    {
      UInt32 WHandle = 0;
      tagDIBSECTION WDIB = default(tagDIBSECTION);
      WDIB.__Initialize__();
      WHandle = Windows.LoadImage(Instance, ResID, Windows.IMAGE_BITMAP, 0, 0, (Windows.LR_CREATEDIBSECTION | Windows.LR_DEFAULTSIZE));
      Windows.GetObject(WHandle, Marshal.SizeOf(WDIB.GetType()), out WDIB);
      NewImage(WHandle, 0, WDIB, null, null);
      Changed(this);
    }
    public override void LoadFromStream(TStream Stream)
    {
      // Reads from the current position to the end of the stream.
      ReadStream(Stream, (Int32)(Stream.Size - Stream.Position));
    }
    /// <summary>
    /// Replaces the image with the mask bitmap that CopyBitmapAsMask makes for TransparentColor,
    /// keeping a copy of the palette (or the shared system palette). On failure, the palette and
    /// the mask are deleted before rethrowing.
    /// </summary>
    public void Mask(TColor TransparentColor)
    {
      UInt32 LMaskHandle = 0;
      UInt32 LPalette = 0;
      tagDIBSECTION Info = default(tagDIBSECTION);
      Info.__Initialize__();
      LMaskHandle = 0;
      LPalette = 0;
      try
      {
        FreeContext();
        HandleNeeded();
        LMaskHandle = Graphics.CopyBitmapAsMask(FImage.FHandle, FImage.FPalette, (UInt32)Graphics.ColorToRGB(TransparentColor));
        Windows.GetObject(LMaskHandle, Marshal.SizeOf(Info.GetType()), out Info);
        if (((FImage.FPalette) == ((System.UInt32)(Graphics.SystemPalette16.Handle))))
        {
          LPalette = FImage.FPalette;
        }
        else
        {
          LPalette = Graphics.CopyPalette(FImage.FPalette);
        }
        NewImage(LMaskHandle, LPalette, Info, null, null);
      }
      catch (Exception Error)
      {
        object E = Error is RuntimeWrappedException ? ((RuntimeWrappedException)Error).WrappedException : Error;
        Borland.Delphi.Units.System.CurrentException = E;
        Graphics.InternalDeletePalette(LPalette);
        if (LMaskHandle != 0)
        {
          Windows.DeleteObject(LMaskHandle);
        }
        throw;
      }
      Changed(this);
    }
    /// <summary>
    /// Hands FHandle to the caller and clears it, using the same HandleNeeded-then-Changing order
    /// as GetHandle. When that handle is the DIB section, the DIB fields are cleared too so the
    /// image no longer refers to it.
    /// </summary>
    [return: HBITMAP]
    public UInt32 ReleaseHandle()
    {
      UInt32 Result = 0;
      HandleNeeded();
      Changing(this);
      TBitmapImage Image = FImage;
      Result = Image.FHandle;
      if (((Image.FHandle) == (Image.FDIBHandle)))
      {
        Image.FDIBHandle = 0;
        Image.FDIB.dsBm.bmBits = (IntPtr)(0);
      }
      Image.FHandle = 0;
      return Result;
    }
    [return: HBITMAP]
    public UInt32 ReleaseMaskHandle()
    {
      UInt32 Result = 0;
      // GetMaskHandle builds the mask if needed; clearing FMaskValid makes the next request build
      // a new one instead of using the handle given away.
      Result = GetMaskHandle();
      FImage.FMaskHandle = 0;
      FMaskValid = false;
      return Result;
    }
    /// <summary>
    /// The caller receives and keeps the palette; the image forgets it, and PaletteNeeded can
    /// derive a new one later.
    /// </summary>
    [return: HPALETTE]
    public UInt32 ReleasePalette()
    {
      UInt32 Result = 0;
      HandleNeeded();
      Changing(this);
      Result = FImage.FPalette;
      FImage.FPalette = 0;
      return Result;
    }
    /// <summary>
    /// The clipboard receives a DDB copy (biSize 0 and a null bits pointer) and a palette copy. If
    /// the palette copy fails, the bitmap copy is deleted before rethrowing.
    /// </summary>
    public override void SaveToClipboardFormat(ref UInt16 AFormat, ref Int32 AData, [HPALETTE] ref UInt32 APalette)
    {
      AFormat = Windows.CF_BITMAP;
      HandleNeeded();
      TBitmapImage Image = FImage;
      tagDIBSECTION DIB = default(tagDIBSECTION);
      DIB = Image.FDIB;
      DIB.DeepCopy();
      DIB.dsBmih.biSize = 0;
      DIB.dsBm.bmBits = (IntPtr)(0);
      AData = (int)(Graphics.CopyBitmap(Image.FHandle, Image.FPalette, Image.FPalette, ref DIB, FCanvas));
      try
      {
        APalette = Graphics.CopyPalette(FImage.FPalette);
      }
      catch (Exception Error)
      {
        object E = Error is RuntimeWrappedException ? ((RuntimeWrappedException)Error).WrappedException : Error;
        Borland.Delphi.Units.System.CurrentException = E;
        Windows.DeleteObject((UInt32)AData);
        throw;
      }
    }
    public override void SaveToStream(TStream Stream)
    {
      // Writes without the size prefix, so the output is the bare image bytes.
      WriteStream(Stream, false);
    }
    [Browsable(false)]
    public TCanvas Canvas
    {
      get
      {
        return GetCanvas();
      }
    }
    [Browsable(false)]
    public UInt32 Handle
    {
      [return: HBITMAP]
      get
      {
        return GetHandle();
      }
      [param: HBITMAP]
      set
      {
        SetHandle(value);
      }
    }
    [Browsable(false)]
    public TBitmapHandleType HandleType
    {
      get
      {
        return GetHandleType();
      }
      set
      {
        SetHandleType(value);
      }
    }
    [Browsable(false)]
    public Boolean IgnorePalette
    {
      get
      {
        return FIgnorePalette;
      }
      set
      {
        FIgnorePalette = value;
      }
    }
    /// <summary>
    /// Row-indexed access to the scan line pointers from GetScanline, exposed under the name
    /// ScanLine.
    /// </summary>
    [Browsable(false)]
    [System.Runtime.CompilerServices.IndexerName("ScanLine")]
    public IntPtr this[Int32 Row]
    {
      get
      {
        return GetScanline(Row);
      }
    }
    [Browsable(false)]
    public ImageFormat ImageFormat
    {
      get
      {
        return GetImageFormat();
      }
      set
      {
        SetImageFormat(value);
      }
    }
    [Browsable(false)]
    public UInt32 MaskHandle
    {
      [return: HBITMAP]
      get
      {
        return GetMaskHandle();
      }
      [param: HBITMAP]
      set
      {
        SetMaskHandle(value);
      }
    }
    [Browsable(false)]
    public Boolean Monochrome
    {
      get
      {
        return GetMonochrome();
      }
      set
      {
        SetMonochrome(value);
      }
    }
    [Browsable(false)]
    public TPixelFormat PixelFormat
    {
      get
      {
        return GetPixelFormat();
      }
      set
      {
        SetPixelFormat(value);
      }
    }
    /// <summary>
    /// TransparentColor is exposed through accessor methods rather than a property;
    /// stored_TransparentColor below reports whether the value is written out.
    /// </summary>
    [SpecialName]
    public TColor get_TransparentColor()
    {
      return GetTransparentColor();
    }
    [SpecialName]
    public void set_TransparentColor(TColor Value)
    {
      SetTransparentColor(Value);
    }
    public Boolean stored_TransparentColor()
    {
      return TransparentColorStored();
    }
    [Browsable(false)]
    public TTransparentMode TransparentMode
    {
      get
      {
        return FTransparentMode;
      }
      set
      {
        SetTransparentMode(value);
      }
    }
  }
}
