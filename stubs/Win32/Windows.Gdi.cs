// Stand-in for the Win32 GDI (gdi32): fonts, pens, brushes, palettes, bitmaps with real pixel
// memory, icons and device contexts with their selected objects and saved states. It draws nothing.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Borland.Vcl.Units
{
	public sealed partial class Windows
	{
		sealed class GdiFont { public tagLOGFONT Log; public bool Stock; }
		sealed class GdiPen { public tagLOGPEN Log; public bool Stock; }
		sealed class GdiBrush { public tagLOGBRUSH Log; public bool Stock; }
		sealed class GdiPalette { public tagPALETTEENTRY[] Entries; public bool Stock; }
		sealed class GdiIcon { public uint Source; public int Width = 32, Height = 32; }

		/// <summary>A bitmap; a DIB section has a header and bits that callers reach through bmBits.</summary>
		sealed class GdiBitmap
		{
			public tagBITMAP Bm;
			public tagBITMAPINFOHEADER Bmih;
			public bool Dib, Stock;
			public int Size;
			public uint[] Colors;
			public uint SelectedIn;
		}

		sealed class DcState
		{
			public uint Bitmap, Font, Pen, Brush, Palette, TextColor, BkColor = 0xFFFFFF;
			public int BkMode = 2, Rop2 = 13, StretchMode = 1;
			public TPoint BrushOrg, PenPos, WindowOrg;
			public DcState Clone() { return (DcState)MemberwiseClone(); }
		}

		sealed class Dc
		{
			public uint Wnd;
			public bool Memory, Printer;
			public DcState S = new DcState();
			public readonly Stack<DcState> Saved = new Stack<DcState>();
		}

		static readonly uint[] Stock = new uint[20];
		static uint DefaultBitmap;

		/// <summary>
		/// WHITE_BRUSH 0 .. NULL_BRUSH 5, WHITE_PEN 6, BLACK_PEN 7, NULL_PEN 8, fonts 10..14, 16, 17,
		/// DEFAULT_PALETTE 15, DC_BRUSH 18, DC_PEN 19. Stock objects are never deleted.
		/// </summary>
		public static uint GetStockObject(int Index)
		{
			if (Index < 0 || Index >= Stock.Length || Index == 9) return 0;
			lock (Lock)
			{
				if (Stock[Index] != 0) return Stock[Index];
				object O;
				if (Index <= 4 || Index == 18)
				{
					uint C = Index == 0 || Index == 18 ? 0xFFFFFFu : Index == 1 ? 0xC0C0C0u : Index == 2 ? 0x808080u : Index == 3 ? 0x404040u : 0u;
					O = new GdiBrush { Log = new tagLOGBRUSH { lbColor = C }, Stock = true };
				}
				else if (Index == 5) O = new GdiBrush { Log = new tagLOGBRUSH { lbStyle = 1 }, Stock = true };
				else if (Index == 6 || Index == 7 || Index == 19)
					O = new GdiPen { Log = new tagLOGPEN { lopnColor = Index == 6 ? 0xFFFFFFu : 0u, lopnWidth = new TPoint(1, 0) }, Stock = true };
				else if (Index == 8) O = new GdiPen { Log = new tagLOGPEN { lopnStyle = 5 }, Stock = true };
				else if (Index == 15)
				{
					tagPALETTEENTRY[] E = new tagPALETTEENTRY[20];
					int[] Rgb = { 0x000000, 0x000080, 0x008000, 0x008080, 0x800000, 0x800080, 0x808000, 0xC0C0C0, 0xC0DCC0, 0xF0CAA6,
						0xF0FBFF, 0xA4A0A0, 0x808080, 0x0000FF, 0x00FF00, 0x00FFFF, 0xFF0000, 0xFF00FF, 0xFFFF00, 0xFFFFFF };
					for (int I = 0; I < 20; I++)
						E[I] = new tagPALETTEENTRY { peRed = (byte)Rgb[I], peGreen = (byte)(Rgb[I] >> 8), peBlue = (byte)(Rgb[I] >> 16) };
					O = new GdiPalette { Entries = E, Stock = true };
				}
				else
				{
					tagLOGFONT F = new tagLOGFONT { lfHeight = 16, lfWeight = 400, lfCharSet = 1, lfFaceName = Index == 17 ? "MS Sans Serif" : "System" };
					if (Index == 10 || Index == 11 || Index == 16) { F.lfFaceName = "Courier"; F.lfPitchAndFamily = 1; }
					O = new GdiFont { Log = F, Stock = true };
				}
				return Stock[Index] = AddHandle(O);
			}
		}

		[return: HFONT]
		public static uint CreateFontIndirect(ref tagLOGFONT LogFont) { return AddHandle(new GdiFont { Log = LogFont }); }

		[return: HPEN]
		public static uint CreatePenIndirect(ref tagLOGPEN LogPen) { return AddHandle(new GdiPen { Log = LogPen }); }

		[return: HBRUSH]
		public static uint CreateBrushIndirect(ref tagLOGBRUSH LogBrush) { return AddHandle(new GdiBrush { Log = LogBrush }); }

		// ---------------------------------------------------------------- palettes

		[return: HPALETTE]
		public static uint CreatePalette(tagPALETTEENTRY[] Entries)
		{
			return AddHandle(new GdiPalette { Entries = (tagPALETTEENTRY[])Entries.Clone() });
		}

		/// <summary>The palette with the 20 static colours, a 6x6x6 colour cube and a grey ramp.</summary>
		[return: HPALETTE]
		public static uint CreateHalftonePalette([HDC] uint DC)
		{
			tagPALETTEENTRY[] E = new tagPALETTEENTRY[256];
			GdiPalette Def = Get<GdiPalette>(GetStockObject(15));
			Array.Copy(Def.Entries, 0, E, 0, 10);
			Array.Copy(Def.Entries, 10, E, 246, 10);
			int N = 10;
			for (int R = 0; R < 6; R++) for (int G = 0; G < 6; G++) for (int B = 0; B < 6; B++)
				E[N++] = new tagPALETTEENTRY { peRed = (byte)(R * 51), peGreen = (byte)(G * 51), peBlue = (byte)(B * 51) };
			for (int I = 0; N < 246; I++, N++)
				E[N] = new tagPALETTEENTRY { peRed = (byte)(I * 8 + 4), peGreen = (byte)(I * 8 + 4), peBlue = (byte)(I * 8 + 4) };
			return AddHandle(new GdiPalette { Entries = E });
		}

		/// <summary>With a null array, the number of entries.</summary>
		public static uint GetPaletteEntries([HPALETTE] uint Palette, uint StartIndex, uint NumEntries, tagPALETTEENTRY[] Entries)
		{
			GdiPalette P = Get<GdiPalette>(Palette);
			if (P == null) return 0;
			if (Entries == null) return (uint)P.Entries.Length;
			uint N = 0;
			for (uint I = StartIndex; I < P.Entries.Length && N < NumEntries && N < Entries.Length; I++, N++)
				Entries[N] = P.Entries[I];
			return N;
		}

		[return: HPALETTE]
		public static uint SelectPalette([HDC] uint DC, [HPALETTE] uint Palette, LongBool ForceBackground)
		{
			Dc D = Get<Dc>(DC);
			if (D == null || Get<GdiPalette>(Palette) == null) return 0;
			uint Old = D.S.Palette;
			D.S.Palette = Palette;
			return Old;
		}

		/// <summary>The screen has no palette, so nothing is mapped.</summary>
		public static uint RealizePalette([HDC] uint DC) { return Get<Dc>(DC) == null ? 0xFFFFFFFF : 0u; }

		public static LongBool UnrealizeObject(uint Obj) { return Handles.ContainsKey(Obj); }

		// ---------------------------------------------------------------- bitmaps

		[DllImport("libc", EntryPoint = "mmap", SetLastError = true)]
		static extern IntPtr mmap(IntPtr Addr, UIntPtr Length, int Prot, int Flags, int Fd, IntPtr Offset);

		[DllImport("libc", EntryPoint = "munmap")]
		static extern int munmap(IntPtr Addr, UIntPtr Length);

		static readonly Dictionary<IntPtr, int> Mapped = new Dictionary<IntPtr, int>();

		/// <summary>
		/// Pixel memory below 2 GB (mmap with MAP_32BIT), zero-filled: callers keep bmBits in an int.
		/// Falls back to the global heap where mmap is not available.
		/// </summary>
		static IntPtr AllocBits(int Size)
		{
			Size = Math.Max(Size, 4);
			IntPtr P = IntPtr.Zero;
			if (IntPtr.Size == 8 && Environment.OSVersion.Platform == PlatformID.Unix)
			{
				try { P = mmap(IntPtr.Zero, (UIntPtr)(uint)Size, 3, 0x22 | 0x40, -1, IntPtr.Zero); } // RW, PRIVATE|ANONYMOUS|32BIT
				catch (Exception) { P = IntPtr.Zero; }
				if (P == (IntPtr)(-1)) P = IntPtr.Zero;
				if (P != IntPtr.Zero) { lock (Mapped) Mapped[P] = Size; return P; }
			}
			P = Marshal.AllocHGlobal(Size);
			byte[] Z = new byte[Size];
			Marshal.Copy(Z, 0, P, Size);
			return P;
		}

		static void FreeBits(IntPtr P)
		{
			if (P == IntPtr.Zero) return;
			int Size;
			bool M;
			lock (Mapped) { M = Mapped.TryGetValue(P, out Size); Mapped.Remove(P); }
			if (M) munmap(P, (UIntPtr)(uint)Size); else Marshal.FreeHGlobal(P);
		}

		static uint NewBitmap(int Width, int Height, int Planes, int BitCount, bool Dib, int Stride)
		{
			GdiBitmap B = new GdiBitmap { Dib = Dib };
			B.Bm.bmWidth = Width;
			B.Bm.bmHeight = Math.Abs(Height);
			B.Bm.bmPlanes = (ushort)Planes;
			B.Bm.bmBitsPixel = (ushort)BitCount;
			B.Bm.bmWidthBytes = ((Width * BitCount + Stride * 8 - 1) / (Stride * 8)) * Stride;
			B.Size = B.Bm.bmWidthBytes * Math.Abs(Height) * Planes;
			B.Bm.bmBits = AllocBits(B.Size);
			if (BitCount <= 8) B.Colors = new uint[1 << BitCount];
			if (BitCount == 1) B.Colors[1] = 0xFFFFFF;
			return AddHandle(B);
		}

		/// <summary>A device-dependent bitmap; Bits (may be null) holds rows padded to 16 bits.</summary>
		[return: HBITMAP]
		public static uint CreateBitmap(int Width, int Height, uint Planes, uint BitCount, IntPtr Bits)
		{
			uint H = NewBitmap(Width, Height, (int)Math.Max(1u, Planes), (int)BitCount, false, 2);
			GdiBitmap B = Get<GdiBitmap>(H);
			if (Bits != IntPtr.Zero && B.Size > 0)
			{
				byte[] Buf = new byte[B.Size];
				Marshal.Copy(Bits, Buf, 0, B.Size);
				Marshal.Copy(Buf, 0, B.Bm.bmBits, B.Size);
			}
			return H;
		}

		/// <summary>Has the format of the bitmap selected into a memory DC (1x1 monochrome at first), else of the screen.</summary>
		[return: HBITMAP]
		public static uint CreateCompatibleBitmap([HDC] uint DC, int Width, int Height)
		{
			Dc D = Get<Dc>(DC);
			GdiBitmap Sel = D != null && D.Memory ? Get<GdiBitmap>(D.S.Bitmap) : null;
			int Bpp = Sel != null ? Sel.Bm.bmBitsPixel : 32;
			return NewBitmap(Width, Height, 1, Bpp, false, 2);
		}

		/// <summary>A DIB section with zeroed bits of rows padded to 32 bits; Bits receives their address.</summary>
		[return: HBITMAP]
		public static uint CreateDIBSection([HDC] uint DC, ref tagBITMAPINFO BitmapInfo, uint Usage, out IntPtr Bits, uint Section, uint Offset)
		{
			tagBITMAPINFOHEADER Hd = BitmapInfo.bmiHeader;
			Bits = IntPtr.Zero;
			if (Hd.biWidth <= 0 || Hd.biHeight == 0 || Hd.biBitCount == 0) return 0;
			uint H = NewBitmap(Hd.biWidth, Hd.biHeight, 1, Hd.biBitCount, true, 4);
			GdiBitmap B = Get<GdiBitmap>(H);
			B.Bmih = Hd;
			B.Bmih.biSize = (uint)Marshal.SizeOf(typeof(tagBITMAPINFOHEADER));
			B.Bmih.biPlanes = 1;
			B.Bmih.biSizeImage = (uint)B.Size;
			// Colours are always read as RGB quads and Usage is ignored, whereas Windows treats
			// them as palette indices under DIB_PAL_COLORS. DC, Section and Offset are ignored
			// too, so no file mapping is ever used.
			if (B.Colors != null && BitmapInfo.bmiColors != null)
			{
				int N = Hd.biClrUsed == 0 ? B.Colors.Length : (int)Math.Min(Hd.biClrUsed, (uint)B.Colors.Length);
				for (int I = 0; I < N && I < BitmapInfo.bmiColors.Length; I++)
				{
					tagRGBQUAD Q = BitmapInfo.bmiColors[I];
					B.Colors[I] = (uint)(Q.rgbRed | (Q.rgbGreen << 8) | (Q.rgbBlue << 16));
				}
			}
			Bits = B.Bm.bmBits;
			return H;
		}

		/// <summary>
		/// Unlike Windows, which returns 0 unless a DIB section is selected, this stub also reads
		/// the table of a device bitmap of 8 bits or fewer. For example, a memory DC's default 1x1
		/// monochrome bitmap gives black and white.
		/// </summary>
		public static uint GetDIBColorTable([HDC] uint DC, uint StartIndex, uint Entries, tagRGBQUAD[] Colors)
		{
			Dc D = Get<Dc>(DC);
			GdiBitmap B = D == null ? null : Get<GdiBitmap>(D.S.Bitmap);
			if (B == null || B.Colors == null) return 0;
			uint N = 0;
			for (uint I = StartIndex; I < B.Colors.Length && N < Entries && N < Colors.Length; I++, N++)
				Colors[N] = new tagRGBQUAD { rgbRed = (byte)B.Colors[I], rgbGreen = (byte)(B.Colors[I] >> 8), rgbBlue = (byte)(B.Colors[I] >> 16) };
			return N;
		}

		public static uint SetDIBColorTable([HDC] uint DC, uint StartIndex, uint Entries, tagRGBQUAD[] Colors)
		{
			Dc D = Get<Dc>(DC);
			GdiBitmap B = D == null ? null : Get<GdiBitmap>(D.S.Bitmap);
			if (B == null || B.Colors == null || !B.Dib) return 0;
			uint N = 0;
			for (uint I = StartIndex; I < B.Colors.Length && N < Entries && N < Colors.Length; I++, N++)
				B.Colors[I] = (uint)(Colors[N].rgbRed | (Colors[N].rgbGreen << 8) | (Colors[N].rgbBlue << 16));
			return N;
		}

		/// <summary>There are no resources: images and icons of resources are not found (0), except the system icons.</summary>
		public static uint LoadImage(int hInstance, string Name, uint Type, int CX, int CY, uint Flags) { LastError = 1813; return 0; }

		public static uint LoadImage(int hInstance, int Id, uint Type, int CX, int CY, uint Flags)
		{
			if (Type == IMAGE_ICON && hInstance == 0) return LoadIcon(0, Id);
			LastError = 1813; // ERROR_RESOURCE_TYPE_NOT_FOUND
			return 0;
		}

		[return: HICON]
		public static uint LoadIcon(int hInstance, string IconName) { LastError = 1813; return 0; }

		/// <summary>The system icons (IDI_APPLICATION 32512 ..) with instance 0; none else.</summary>
		[return: HICON]
		public static uint LoadIcon(int hInstance, int IconName)
		{
			if (hInstance != 0 || IconName < 32512 || IconName > 32517) { LastError = 1813; return 0; }
			lock (Lock)
			{
				uint H;
				if (!Cursors.TryGetValue(-IconName, out H)) Cursors[-IconName] = H = AddHandle(new GdiIcon());
				return H;
			}
		}

		[return: HICON]
		public static uint CopyIcon([HICON] uint Icon) { return Icon == 0 ? 0 : AddHandle(new GdiIcon { Source = Icon }); }

		public static LongBool DrawIconEx([HDC] uint DC, int X, int Y, [HICON] uint Icon, int CX, int CY, uint StepIfAniCur, [HBRUSH] uint FlickerFreeDraw, uint Flags)
		{
			return Get<Dc>(DC) != null;
		}

		// ---------------------------------------------------------------- objects

		/// <summary>Frees a GDI object; a stock font, pen, brush or palette stays (true); false for a stock bitmap, a bitmap still selected into a DC and handles that are no such object.</summary>
		public static LongBool DeleteObject(uint Obj)
		{
			object O;
			lock (Lock) if (!Handles.TryGetValue(Obj, out O)) return false;
			GdiBitmap B = O as GdiBitmap;
			if (B != null)
			{
				if (B.Stock || (B.SelectedIn != 0 && Get<Dc>(B.SelectedIn) != null)) return false;
				FreeBits(B.Bm.bmBits);
			}
			else if (O is GdiFont ? ((GdiFont)O).Stock : O is GdiPen ? ((GdiPen)O).Stock : O is GdiBrush ? ((GdiBrush)O).Stock : O is GdiPalette ? ((GdiPalette)O).Stock : true)
				return O is GdiFont || O is GdiPen || O is GdiBrush || O is GdiPalette;
			FreeHandle(Obj);
			return true;
		}

		/// <summary>
		/// A DIBSECTION for a DIB section; only its BITMAP part for a device bitmap (bmBits 0).
		/// Returns the number of bytes filled, 0 for an unknown handle.
		/// </summary>
		public static int GetObject(uint Obj, int Size, out tagDIBSECTION Dib)
		{
			Dib = default(tagDIBSECTION);
			Dib.__Initialize__();
			GdiBitmap B = Get<GdiBitmap>(Obj);
			if (B == null) return 0;
			Dib.dsBm = B.Bm;
			if (!B.Dib)
			{
				Dib.dsBm.bmBits = IntPtr.Zero;
				return Marshal.SizeOf(typeof(tagBITMAP));
			}
			if (Size < Marshal.SizeOf(typeof(tagDIBSECTION))) return Marshal.SizeOf(typeof(tagBITMAP));
			Dib.dsBmih = B.Bmih;
			return Marshal.SizeOf(typeof(tagDIBSECTION));
		}

		public static int GetObject(uint Obj, int Size, out tagBITMAP Bitmap)
		{
			GdiBitmap B = Get<GdiBitmap>(Obj);
			Bitmap = B == null ? default(tagBITMAP) : B.Bm;
			if (B != null && !B.Dib) Bitmap.bmBits = IntPtr.Zero;
			return B == null ? 0 : Marshal.SizeOf(typeof(tagBITMAP));
		}

		public static int GetObject(uint Obj, int Size, out tagLOGFONT LogFont)
		{
			GdiFont F = Get<GdiFont>(Obj);
			LogFont = F == null ? default(tagLOGFONT) : F.Log;
			return F == null ? 0 : Marshal.SizeOf(typeof(tagLOGFONT));
		}

		public static int GetObject(uint Obj, int Size, out tagLOGPEN LogPen)
		{
			GdiPen P = Get<GdiPen>(Obj);
			LogPen = P == null ? default(tagLOGPEN) : P.Log;
			return P == null ? 0 : Marshal.SizeOf(typeof(tagLOGPEN));
		}

		public static int GetObject(uint Obj, int Size, out tagLOGBRUSH LogBrush)
		{
			GdiBrush B = Get<GdiBrush>(Obj);
			LogBrush = B == null ? default(tagLOGBRUSH) : B.Log;
			return B == null ? 0 : Marshal.SizeOf(typeof(tagLOGBRUSH));
		}

		// ---------------------------------------------------------------- device contexts

		static uint NewDc(uint Wnd, bool Memory)
		{
			Dc D = new Dc { Wnd = Wnd, Memory = Memory };
			D.S.Pen = GetStockObject(7);
			D.S.Brush = GetStockObject(0);
			D.S.Font = GetStockObject(13);
			D.S.Palette = GetStockObject(15);
			if (Memory)
			{
				lock (Lock)
					if (DefaultBitmap == 0)
					{
						DefaultBitmap = NewBitmap(1, 1, 1, 1, false, 2);
						Get<GdiBitmap>(DefaultBitmap).Stock = true;
					}
				D.S.Bitmap = DefaultBitmap;
			}
			return AddHandle(D);
		}

		/// <summary>A DC for the client area of a window (0: the screen).</summary>
		[return: HDC]
		public static uint GetDC([HWND] uint hWnd) { return hWnd != 0 && W(hWnd) == null ? 0 : NewDc(hWnd, false); }

		[return: HDC]
		public static uint GetDCEx([HWND] uint hWnd, uint hrgnClip, uint Flags) { return GetDC(hWnd); }

		[return: HDC]
		public static uint GetWindowDC([HWND] uint hWnd) { return GetDC(hWnd); }

		public static int ReleaseDC([HWND] uint hWnd, [HDC] uint DC)
		{
			Dc D = Get<Dc>(DC);
			if (D == null || D.Memory) return 0;
			FreeHandle(DC);
			return 1;
		}

		/// <summary>A memory DC with a 1x1 monochrome bitmap selected.</summary>
		[return: HDC]
		public static uint CreateCompatibleDC([HDC] uint DC) { return NewDc(0, true); }

		/// <summary>A printer (or other non-display) device: A4 at 300 dpi.</summary>
		[return: HDC]
		public static uint CreateDC(string Driver, string Device, string Output, IntPtr InitData)
		{
			// Device, Output and InitData are ignored, so every non-display DC reports the same
			// page; Windows uses them to pick the device and its settings.
			uint H = NewDc(0, false);
			Get<Dc>(H).Printer = !string.Equals(Driver, "DISPLAY", StringComparison.OrdinalIgnoreCase);
			return H;
		}

		public static LongBool DeleteDC([HDC] uint DC)
		{
			Dc D = Get<Dc>(DC);
			if (D == null) return false;
			GdiBitmap B = Get<GdiBitmap>(D.S.Bitmap);
			if (B != null && B.SelectedIn == DC) B.SelectedIn = 0;
			FreeHandle(DC);
			return true;
		}

		/// <summary>
		/// Selects a font, pen, brush or (into a memory DC only) a bitmap and returns the previous one;
		/// a bitmap already selected into another DC is refused (0).
		/// </summary>
		public static uint SelectObject([HDC] uint DC, uint Obj)
		{
			Dc D = Get<Dc>(DC);
			object O;
			lock (Lock) if (D == null || !Handles.TryGetValue(Obj, out O)) return 0;
			uint Old;
			if (O is GdiFont) { Old = D.S.Font; D.S.Font = Obj; }
			else if (O is GdiPen) { Old = D.S.Pen; D.S.Pen = Obj; }
			else if (O is GdiBrush) { Old = D.S.Brush; D.S.Brush = Obj; }
			else if (O is GdiBitmap)
			{
				GdiBitmap B = (GdiBitmap)O;
				if (!D.Memory || (B.SelectedIn != 0 && B.SelectedIn != DC && Get<Dc>(B.SelectedIn) != null && !B.Stock)) return 0;
				Old = D.S.Bitmap;
				GdiBitmap OldB = Get<GdiBitmap>(Old);
				if (OldB != null && OldB.SelectedIn == DC) OldB.SelectedIn = 0;
				D.S.Bitmap = Obj;
				if (!B.Stock) B.SelectedIn = DC;
			}
			else return 0;
			return Old;
		}

		/// <summary>Pushes the DC's state; returns the new depth.</summary>
		public static int SaveDC([HDC] uint DC)
		{
			Dc D = Get<Dc>(DC);
			if (D == null) return 0;
			D.Saved.Push(D.S.Clone());
			return D.Saved.Count;
		}

		/// <summary>Restores the state saved at depth Saved (negative: relative to the top) and drops the ones above it.</summary>
		public static LongBool RestoreDC([HDC] uint DC, int Saved)
		{
			Dc D = Get<Dc>(DC);
			if (D == null) return false;
			int Level = Saved < 0 ? D.Saved.Count + 1 + Saved : Saved;
			if (Level < 1 || Level > D.Saved.Count) return false;
			DcState S = null;
			while (D.Saved.Count >= Level) S = D.Saved.Pop();
			uint Bm = D.S.Bitmap;
			D.S = S;
			if (Bm != S.Bitmap)
			{
				GdiBitmap Old = Get<GdiBitmap>(Bm), New = Get<GdiBitmap>(S.Bitmap);
				if (Old != null && Old.SelectedIn == DC) Old.SelectedIn = 0;
				if (New != null && !New.Stock) New.SelectedIn = DC;
			}
			return true;
		}

		/// <summary>
		/// The plain screen: 1024x768, 32 bits, 96 dpi, no palette; memory DCs report the screen.
		/// Printer DCs: A4 at 300 dpi.
		/// </summary>
		public static int GetDeviceCaps([HDC] uint DC, int Index)
		{
			Dc D = Get<Dc>(DC);
			bool P = D != null && D.Printer;
			int Dpi = P ? 300 : 96, W = P ? 2480 : ScreenWidth, H = P ? 3508 : ScreenHeight;
			switch (Index)
			{
				case 0: return 0x400;                                        // DRIVERVERSION
				case TECHNOLOGY: return P ? 2 : 1;                           // DT_RASPRINTER, DT_RASDISPLAY
				case 4: return MulDiv(W, 254, Dpi * 10);                     // HORZSIZE in mm
				case 6: return MulDiv(H, 254, Dpi * 10);                     // VERTSIZE in mm
				case HORZRES: case PHYSICALWIDTH: case 118: return W;        // DESKTOPHORZRES
				case VERTRES: case PHYSICALHEIGHT: case 117: return H;       // DESKTOPVERTRES
				case BITSPIXEL: return 32;
				case PLANES: return 1;
				case NUMCOLORS: return -1;
				case RASTERCAPS: return 0x1 | 0x8 | 0x80 | 0x200 | 0x800 | 0x2000; // no RC_PALETTE
				case 40: return 36; case 42: return 36; case 44: return 51;  // ASPECTX, ASPECTY, ASPECTXY
				case LOGPIXELSX: case LOGPIXELSY: return Dpi;
				case SIZEPALETTE: return 0;
				case 106: return 20;                                         // NUMRESERVED
				case 108: return 24;                                         // COLORRES
				case 112: case 113: return P ? 50 : 0;                       // PHYSICALOFFSETX/Y
				case 116: return P ? 0 : 60;                                 // VREFRESH
			}
			return 0;
		}

		public static int SetStretchBltMode([HDC] uint DC, int Mode) { Dc D = Get<Dc>(DC); return D == null ? 0 : SetState(DC, ref D.S.StretchMode, Mode); }
		public static int SetBkMode([HDC] uint DC, int Mode) { Dc D = Get<Dc>(DC); return D == null ? 0 : SetState(DC, ref D.S.BkMode, Mode); }
		public static int SetROP2([HDC] uint DC, int Mode) { Dc D = Get<Dc>(DC); return D == null ? 0 : SetState(DC, ref D.S.Rop2, Mode); }

		static int SetState(uint DC, ref int Field, int Value)
		{
			int Old = Field;
			Field = Value;
			return Old;
		}

		public static uint SetTextColor([HDC] uint DC, uint Color)
		{
			Dc D = Get<Dc>(DC);
			if (D == null) return 0xFFFFFFFF;
			uint Old = D.S.TextColor;
			D.S.TextColor = Color;
			return Old;
		}

		public static uint SetBkColor([HDC] uint DC, uint Color)
		{
			Dc D = Get<Dc>(DC);
			if (D == null) return 0xFFFFFFFF;
			uint Old = D.S.BkColor;
			D.S.BkColor = Color;
			return Old;
		}

		public static LongBool GetBrushOrgEx([HDC] uint DC, out TPoint Point)
		{
			Dc D = Get<Dc>(DC);
			Point = D == null ? default(TPoint) : D.S.BrushOrg;
			return D != null;
		}

		public static LongBool SetBrushOrgEx([HDC] uint DC, int X, int Y, out TPoint Point)
		{
			Dc D = Get<Dc>(DC);
			Point = D == null ? default(TPoint) : D.S.BrushOrg;
			if (D != null) D.S.BrushOrg = new TPoint(X, Y);
			return D != null;
		}

		public static LongBool MoveToEx([HDC] uint DC, int X, int Y, out TPoint Point)
		{
			Dc D = Get<Dc>(DC);
			Point = D == null ? default(TPoint) : D.S.PenPos;
			if (D != null) D.S.PenPos = new TPoint(X, Y);
			return D != null;
		}

		/// <summary>
		/// Point is ignored, so the previous pen position is never written back through it; Windows
		/// stores the position there when Point is not null.
		/// </summary>
		public static LongBool MoveToEx([HDC] uint DC, int X, int Y, IntPtr Point) { TPoint P; return MoveToEx(DC, X, Y, out P); }

		/// <summary>Moves the pen position; nothing is drawn.</summary>
		public static LongBool LineTo([HDC] uint DC, int X, int Y) { TPoint P; return MoveToEx(DC, X, Y, out P); }

		public static LongBool SetWindowOrgEx([HDC] uint DC, int X, int Y, out TPoint Point)
		{
			Dc D = Get<Dc>(DC);
			Point = D == null ? default(TPoint) : D.S.WindowOrg;
			if (D != null) D.S.WindowOrg = new TPoint(X, Y);
			return D != null;
		}

		public static LongBool GetWindowOrgEx([HDC] uint DC, out TPoint Point) { Dc D = Get<Dc>(DC); Point = D == null ? default(TPoint) : D.S.WindowOrg; return D != null; }

		/// <summary>Clipping is not tracked; SIMPLEREGION (2) for a valid DC, ERROR (0) else.</summary>
		public static int ExcludeClipRect([HDC] uint DC, int Left, int Top, int Right, int Bottom) { return Get<Dc>(DC) == null ? 0 : 2; }

		public static int IntersectClipRect([HDC] uint DC, int Left, int Top, int Right, int Bottom) { return Get<Dc>(DC) == null ? 0 : 2; }

		// ---------------------------------------------------------------- drawing (nothing is drawn)

		public static LongBool GdiFlush() { return true; }

		public static int FillRect([HDC] uint DC, ref TRect Rect, [HBRUSH] uint Brush) { return Get<Dc>(DC) != null ? 1 : 0; }
		public static LongBool Rectangle([HDC] uint DC, int Left, int Top, int Right, int Bottom) { return Get<Dc>(DC) != null; }
		public static LongBool PatBlt([HDC] uint DC, int X, int Y, int Width, int Height, uint Rop) { return Get<Dc>(DC) != null; }
		public static uint SetPixel([HDC] uint DC, int X, int Y, uint Color) { return Get<Dc>(DC) != null ? Color : 0xFFFFFFFF; }
		/// <summary>
		/// A valid DC always gives 0 here, even when the selected bitmap has real pixel memory;
		/// Windows returns that pixel's colour.
		/// </summary>
		public static uint GetPixel([HDC] uint DC, int X, int Y) { return Get<Dc>(DC) != null ? 0u : 0xFFFFFFFF; }
		public static LongBool TextOut([HDC] uint DC, int X, int Y, string Text, int Count) { return Get<Dc>(DC) != null; }

		/// <summary>
		/// No pixels are copied and SrcDC is never looked at, so a DIB section's bits stay
		/// unchanged; Windows copies from the source DC.
		/// </summary>
		public static LongBool BitBlt([HDC] uint DestDC, int X, int Y, int Width, int Height, [HDC] uint SrcDC, int XSrc, int YSrc, uint Rop)
		{
			return Get<Dc>(DestDC) != null;
		}

		public static LongBool StretchBlt([HDC] uint DestDC, int X, int Y, int Width, int Height, [HDC] uint SrcDC, int XSrc, int YSrc, int SrcWidth, int SrcHeight, uint Rop)
		{
			return Get<Dc>(DestDC) != null;
		}

		/// <summary>Draws nothing; with BF_ADJUST (0x2000) shrinks Rect by the edge width on the sides in Flags.</summary>
		public static LongBool DrawEdge([HDC] uint DC, ref TRect Rect, uint Edge, uint Flags)
		{
			if ((Flags & 0x2000) != 0)
			{
				int E = ((Edge & 3) != 0 ? 1 : 0) + ((Edge & 12) != 0 ? 1 : 0);
				if ((Flags & 0x4000) != 0 || (Flags & 0x8000) != 0) E = Math.Min(E, 1); // BF_FLAT, BF_MONO
				if ((Flags & 1) != 0) Rect.Left += E;
				if ((Flags & 2) != 0) Rect.Top += E;
				if ((Flags & 4) != 0) Rect.Right -= E;
				if ((Flags & 8) != 0) Rect.Bottom -= E;
			}
			return true;
		}

	}
}
