/*
 * Checks the VCL graphics objects against the GDI objects behind them. Font, pen, brush and bitmap
 * handles are read back with GetObject into the matching LOG structures, and bitmaps and icons
 * make round trips through TMemoryStream. Test images come from System.Drawing, saved as BMP or
 * ICO and copied into a TMemoryStream by Vcl. The tests also count OnChange events and follow
 * handle sharing after Assign: objects share one handle until one of them changes.
 */
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Borland.Vcl;
using Xunit;
using W = Borland.Vcl.Units.Windows;
using SD = System.Drawing;

public class VclGraphicsTests
{
    /// <summary>
    /// Each overload asks GDI for the object behind Handle and returns the filled structure.
    /// </summary>
    static tagLOGFONT Log(TFont f) { tagLOGFONT l; W.GetObject(f.Handle, Marshal.SizeOf(typeof(tagLOGFONT)), out l); return l; }
    static tagLOGPEN Log(TPen p) { tagLOGPEN l; W.GetObject(p.Handle, Marshal.SizeOf(typeof(tagLOGPEN)), out l); return l; }
    static tagLOGBRUSH Log(TBrush b) { tagLOGBRUSH l; W.GetObject(b.Handle, Marshal.SizeOf(typeof(tagLOGBRUSH)), out l); return l; }
    static tagBITMAP Log(TBitmap b) { tagBITMAP l; W.GetObject(b.Handle, Marshal.SizeOf(typeof(tagBITMAP)), out l); return l; }

    static TMemoryStream Bmp(int w, int h, PixelFormat pf)
    {
        var ms = new System.IO.MemoryStream();
        // One red pixel at 1,2 makes the image non-uniform, so the byte comparisons catch
        // misplaced data.
        using (var b = new SD.Bitmap(w, h, pf)) { b.SetPixel(1, 2, SD.Color.Red); b.Save(ms, ImageFormat.Bmp); }
        return Vcl(ms);
    }

    static TMemoryStream Vcl(System.IO.MemoryStream ms)
    {
        var s = new TMemoryStream();
        s.Write(ms.ToArray(), 0, (int)ms.Length);
        // Rewinding lets the next LoadFromStream read the image from its first byte.
        s.Position = 0;
        return s;
    }

    /// <summary>
    /// Copies the first Size bytes of the stream's Memory buffer.
    /// </summary>
    static byte[] Bytes(TMemoryStream s) { var b = new byte[s.Size]; System.Array.Copy(s.Memory, b, b.Length); return b; }

    [Fact]
    public void FontPenBrushHandlesHoldTheirSettings()
    {
        var font = new TFont { Height = -16, Style = TFontStyles.fsBold, Name = "Arial" };
        var lf = Log(font);
        Assert.Equal(-16, lf.lfHeight);
        // Bold shows as weight 700, and a height of -16 pixels gives 12 points, which is 16 * 72 /
        // 96.
        Assert.Equal(700, lf.lfWeight);
        Assert.Equal("Arial", lf.lfFaceName);
        Assert.Equal(12, font.Size);

        var pen = new TPen { Color = TColor.clRed, Width = 3, Style = TPenStyle.psDash };
        var lp = Log(pen);
        // GDI colours keep red in the low byte, so clRed is 0xFF; width 3 and the dash style read
        // back as set.
        Assert.Equal(new uint[] { 0xFF, 3, 1 }, new[] { lp.lopnColor, (uint)lp.lopnWidth.X, lp.lopnStyle });

        var brush = new TBrush { Color = TColor.clBlue, Style = TBrushStyle.bsCross };
        var lb = Log(brush);
        // Blue is 0xFF0000 in the same byte order, and the cross style becomes a hatched brush
        // with a cross hatch.
        Assert.Equal(new uint[] { 0xFF0000, 2, 4 }, new[] { lb.lbColor, lb.lbStyle, lb.lbHatch });
    }

    [Fact]
    public void FontAssignSharesHandleUntilChanged()
    {
        var a = new TFont { Height = -20, Name = "Courier New" };
        var b = new TFont();
        int changes = 0;
        b.OnChange += s => changes++;
        // Assign fires OnChange once and makes b use a's handle.
        b.Assign(a);
        Assert.Equal(1, changes);
        Assert.Equal(a.Handle, b.Handle);
        b.Height = -20;                  // same value: no change
        b.Name = "";                     // empty name ignored
        Assert.Equal(1, changes);
        b.Style = TFontStyles.fsItalic;
        Assert.Equal(2, changes);
        // The style change gives b a new handle and leaves a's font not italic.
        Assert.NotEqual(a.Handle, b.Handle);
        Assert.Equal(new[] { 0, 1 }, new int[] { Log(a).lfItalic, Log(b).lfItalic });
        // A font built from a handle reads height, name and style back from it.
        var c = new TFont { Handle = b.Handle };
        Assert.Equal(new object[] { -20, "Courier New", TFontStyles.fsItalic }, new object[] { c.Height, c.Name, c.Style });
        // "Default" is the default face in the handle only.
        c.Name = "Default";
        Assert.Equal("Default", c.Name);
        Assert.Equal(Borland.Vcl.Units.Graphics.DefFontData.Name, Log(c).lfFaceName);
        // At another resolution Assign keeps the point size.
        var d = new TFont { PixelsPerInch = 120 };
        d.Assign(new TFont { Height = -16 });
        // The source's 16 pixels are 12 points, and at 120 pixels per inch that is 12 * 120 / 72 =
        // 20 pixels, so the height becomes -20.
        Assert.Equal(new[] { 12, -20 }, new[] { d.Size, d.Height });
    }

    [Fact]
    public void PenAndBrushRules()
    {
        var pen = new TPen();
        int changes = 0;
        pen.OnChange += s => changes++;
        pen.Width = -2;                  // ignored
        Assert.Equal(new[] { 1, 0 }, new[] { pen.Width, changes });
        var src = new TPen { Mode = TPenMode.pmXor, Width = 5 };
        pen.Assign(src);
        Assert.Equal(2, changes);        // data and mode each change once
        Assert.Equal(TPenMode.pmXor, pen.Mode);
        var back = new TPen { Handle = src.Handle };
        // A pen built from a handle reads width, style and colour from it; the source had only the
        // width set, so style and colour are the defaults.
        Assert.Equal(new object[] { 5, TPenStyle.psSolid, TColor.clBlack }, new object[] { back.Width, back.Style, back.Color });

        var brush = new TBrush { Color = TColor.clRed, Style = TBrushStyle.bsClear };
        Assert.Equal(TColor.clWhite, brush.Color);   // clear resets colour
        // The clear style becomes a hollow brush in the handle.
        Assert.Equal(1u, Log(brush).lbStyle);
        brush.Color = TColor.clBlue;                 // colour makes a clear brush solid
        Assert.Equal(TBrushStyle.bsSolid, brush.Style);
        var copy = new TBrush();
        copy.Assign(brush);
        // The copy shares the brush's handle.
        Assert.Equal(brush.Handle, copy.Handle);
        var fromHandle = new TBrush { Handle = new TBrush { Style = TBrushStyle.bsDiagCross }.Handle };
        Assert.Equal(TBrushStyle.bsDiagCross, fromHandle.Style);
        var pattern = new TBitmap { Width = 8, Height = 8 };
        brush.Bitmap = pattern;                      // pattern brushes take a device bitmap
        var lb = Log(brush);
        // The brush handle is a pattern brush that holds the bitmap's own handle.
        Assert.Equal(new uint[] { 3, pattern.Handle }, new[] { lb.lbStyle, lb.lbHatch });
        Assert.Equal(TBitmapHandleType.bmDDB, pattern.HandleType);
        brush.Color = TColor.clRed;                  // a colour drops the pattern
        Assert.Null(brush.Bitmap);
        // A shared brush handle is deleted once the last brush using it changes.
        var one = new TBrush { Color = (TColor)0x123456 };
        var two = new TBrush();
        two.Assign(one);
        uint shared = one.Handle;
        one.Color = TColor.clRed;
        two.Color = (TColor)0x123456;                // same value: no further use taken
        // The shared handle still exists while two uses it; once two changes as well, GetObject
        // returns 0 because the handle has been deleted.
        Assert.NotEqual(0, W.GetObject(shared, Marshal.SizeOf(typeof(tagLOGBRUSH)), out lb));
        two.Color = TColor.clRed;
        Assert.Equal(0, W.GetObject(shared, Marshal.SizeOf(typeof(tagLOGBRUSH)), out lb));
    }

    [Fact]
    public void BitmapLoadsSavesAssignsAndTakesSizes()
    {
        var src = Bmp(7, 5, PixelFormat.Format24bppRgb);
        var bmp = new TBitmap();
        bmp.LoadFromStream(src);
        Assert.Equal(new object[] { 7, 5, TPixelFormat.pf24bit }, new object[] { bmp.Width, bmp.Height, bmp.PixelFormat });
        var saved = new TMemoryStream();
        bmp.SaveToStream(saved);
        // Saving gives back exactly the bytes that were loaded.
        Assert.Equal(Bytes(src), Bytes(saved));

        var other = new TBitmap();
        // The assigned copy has the same size and format and saves the same bytes.
        other.Assign(bmp);
        Assert.Equal(new object[] { 7, 5, TPixelFormat.pf24bit }, new object[] { other.Width, other.Height, other.PixelFormat });
        saved = new TMemoryStream();
        other.SaveToStream(saved);
        Assert.Equal(Bytes(src), Bytes(saved));

        var fromBitmap = new TBitmap();
        using (var sd = new SD.Bitmap(9, 4, PixelFormat.Format32bppArgb)) { sd.SetPixel(2, 1, SD.Color.Red); fromBitmap.LoadFromBitmap(sd); }
        Assert.Equal(new[] { 9, 4 }, new[] { fromBitmap.Width, fromBitmap.Height });
        // Each pixel takes four bytes, so pixel 2 starts at offset 8, and red with full alpha
        // reads as 0xFFFF0000.
        Assert.Equal(0xFFFF0000u, (uint)Marshal.ReadInt32(fromBitmap[1], 2 * 4));   // ScanLine row 1, pixel 2

        var made = new TBitmap { PixelFormat = TPixelFormat.pf8bit, Width = 11, Height = 6 };
        var bm = Log(made);   // the handle has the size and depth set
        Assert.Equal(new[] { 11, 6, 8 }, new[] { bm.bmWidth, bm.bmHeight, bm.bmBitsPixel });
    }

    [Fact]
    public void BitmapCopiesOnChangeAndKeepsItsKind()
    {
        var bmp = new TBitmap();
        bmp.LoadFromStream(Bmp(4, 3, PixelFormat.Format24bppRgb));
        var other = new TBitmap();
        other.Assign(bmp);
        int changes = 0;
        other.OnChange += s => changes++;
        // After Assign the two bitmaps share one image, so changing format and width on other
        // fires two changes and leaves bmp at its loaded width and format.
        other.PixelFormat = TPixelFormat.pf32bit;
        other.Width = 8;
        Assert.Equal(2, changes);
        Assert.Equal(new object[] { 4, TPixelFormat.pf24bit }, new object[] { bmp.Width, bmp.PixelFormat });
        Assert.Equal(new object[] { 8, TPixelFormat.pf32bit }, new object[] { other.Width, other.PixelFormat });
        Assert.Equal(32, Log(other).bmBitsPixel);
        other.PixelFormat = TPixelFormat.pfDevice;
        // The device format turns the handle into a device-dependent bitmap.
        Assert.Equal(TBitmapHandleType.bmDDB, other.HandleType);

        // New bitmaps are DIB sections unless DDBsOnly is set.
        Assert.NotEqual(System.IntPtr.Zero, Log(new TBitmap { Width = 3, Height = 2 }).bmBits);
        // DDBsOnly is a global setting, so it is reset in finally to keep the other tests on DIB
        // sections.
        Borland.Vcl.Units.Graphics.DDBsOnly = true;
        try { Assert.Equal(TBitmapHandleType.bmDDB, new TBitmap().HandleType); }
        finally { Borland.Vcl.Units.Graphics.DDBsOnly = false; }

        // Read from past the stream's start.
        var five = Bmp(5, 3, PixelFormat.Format24bppRgb);
        var t = new TMemoryStream();
        t.Write(new byte[] { 9, 9 }, 0, 2);
        t.Write(five.Memory, 0, (int)five.Size);
        t.Position = 2;
        // Loading starts at the current position and skips the two leading bytes.
        bmp.LoadFromStream(t);
        Assert.Equal(new[] { 5, 3 }, new[] { bmp.Width, bmp.Height });
    }

    [Fact]
    public void IconKeepsItsSizeThroughStreams()
    {
        var ms = new System.IO.MemoryStream();
        using (var b = new SD.Bitmap(16, 16))
        using (var ico = SD.Icon.FromHandle(b.GetHicon())) ico.Save(ms);
        var icon = new TIcon();
        icon.LoadFromStream(Vcl(ms));
        Assert.Equal(new[] { 16, 16 }, new[] { icon.Width, icon.Height });
        var saved = new TMemoryStream();
        icon.SaveToStream(saved);
        saved.Position = 0;
        var again = new TIcon();
        again.LoadFromStream(saved);
        Assert.Equal(new[] { 16, 16 }, new[] { again.Width, again.Height });
        Assert.NotEqual(0u, again.Handle);
        System.Exception error = null;
        // A bitmap stream loaded into an icon throws.
        try { again.LoadFromStream(Bmp(4, 3, PixelFormat.Format24bppRgb)); } catch (System.Exception e) { error = e; }
        Assert.IsType<EInvalidGraphic>(error);   // not an icon: rejected, icon kept
        Assert.Equal(16, again.Width);
        // Releasing the handle of a shared image leaves the other icon its own.
        var other = new TIcon();
        other.Assign(again);
        // ReleaseHandle detaches the handle only from other.
        other.ReleaseHandle();
        Assert.True(again.HandleAllocated());
        Assert.False(other.HandleAllocated());
    }
}
