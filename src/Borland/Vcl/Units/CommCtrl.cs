/*
 * Declares P/Invoke entry points into comctl32 for creating, filling, drawing, dragging,
 * persisting and querying image lists, plus two helpers computed in managed code. Image lists,
 * bitmaps, icons, device contexts and windows all cross the boundary as plain integers, with
 * marker attributes recording the handle kind. The static constructor makes the units this one
 * depends on initialise before any member is used, then calls its own InitializeStatics. Every
 * import sets SetLastError, so after a failing call the Win32 error code can be read with
 * Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Borland.Delphi;
namespace Borland.Vcl.Units
{
    /// <summary>
    /// Wraps the comctl32 image-list API; image lists are passed as plain int handles, so nothing
    /// here tracks their lifetime and each created list needs one ImageList_Destroy.
    /// </summary>
    internal sealed class CommCtrl
    {
        /// <summary>
        /// Returns the new list's handle, or 0 on failure. Initial is the number of images room is
        /// first made for, and Grow is how many slots are added each time the list fills.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int ImageList_Create(int CX, int CY, uint Flags, int Initial, int Grow);

        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_Destroy(int ImageList);

        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int ImageList_GetImageCount(int ImageList);

        /// <summary>
        /// A bitmap wider than the list's image width is split into several images. For example, a
        /// 48-pixel-wide bitmap in a 16-pixel list adds three images. The result is the index of
        /// the first one, or -1 on failure. Mask may be 0 when the list has no mask.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int ImageList_Add(int ImageList, [Borland.Vcl.HBITMAP] uint Image, [Borland.Vcl.HBITMAP] uint Mask);

        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int ImageList_ReplaceIcon(int ImageList, int Index, [Borland.Vcl.HICON] uint Icon);

        /// <summary>
        /// Passing -1 as the index makes ReplaceIcon append the icon instead of replacing one, so
        /// the result is the new image's index, or -1 on failure.
        /// </summary>
        internal static int ImageList_AddIcon(int ImageList, [Borland.Vcl.HICON] uint Icon)
        {
            return CommCtrl.ImageList_ReplaceIcon(ImageList, -1, Icon);
        }

        /// <summary>
        /// Returns the previous background colour, so a caller can restore it later.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern uint ImageList_SetBkColor(int ImageList, uint ClrBk);

        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern uint ImageList_GetBkColor(int ImageList);

        /// <summary>
        /// Overlay is a one-based overlay number. To draw that overlay over an image, pass
        /// IndexToOverlayMask(Overlay) in the Style of a later draw call.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_SetOverlayImage(int ImageList, int Image, int Overlay);

        /// <summary>
        /// Overlay indices sit in bits 8 to 11 of a draw style, so index 2 becomes 2 &lt;&lt; 8 =
        /// 512; this value is meant to be combined with other style flags.
        /// </summary>
        internal static int IndexToOverlayMask(int Index)
        {
            return Index << 8;
        }

        /// <summary>
        /// X and Y are in the destination's coordinates. Style can carry an overlay mask produced
        /// by IndexToOverlayMask.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_Draw(int ImageList, int Index, [Borland.Vcl.HDC] uint Dest, int X, int Y, uint Style);

        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_Replace(int ImageList, int Index, [Borland.Vcl.HBITMAP] uint Image, [Borland.Vcl.HBITMAP] uint Mask);

        /// <summary>
        /// DX and DY of 0 draw the whole image. Bk and Fg are colours used when blending the image
        /// with the background.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_DrawEx(int ImageList, int Index, [Borland.Vcl.HDC] uint Dest, int X, int Y, int DX, int DY, uint Bk, uint Fg, uint Style);

        /// <summary>
        /// An Index of -1 removes every image in the list.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_Remove(int ImageList, int Index);

        /// <summary>
        /// The returned icon is a new handle that the caller owns and must release with
        /// DestroyIcon.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        [return: Borland.Vcl.HICON]
        internal static extern uint ImageList_GetIcon(int ImageList, int Index, uint Flags);

        /// <summary>
        /// Two overloads share one entry point: the string form loads a resource by name, the uint
        /// form by numeric identifier.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Auto, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int ImageList_LoadImage(int Instance, string Bmp, int CX, int Grow, uint Mask, uint pType, uint Flags);

        [DllImport("comctl32.dll", CharSet = CharSet.Auto, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int ImageList_LoadImage(int Instance, uint BmpID, int CX, int Grow, uint Mask, uint pType, uint Flags);

        /// <summary>
        /// Starts a drag session with the given image, where the hot spot is measured from the
        /// image's top-left corner. DragEnter, DragMove and DragLeave run between this call and
        /// EndDrag.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_BeginDrag(int ImageList, int Track, int XHotSpot, int YHotSpot);

        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_EndDrag();

        /// <summary>
        /// Locks updates to LockWnd and shows the drag image at X, Y, which are measured from the
        /// window's upper-left corner.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_DragEnter([Borland.Vcl.HWND] uint LockWnd, int X, int Y);

        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_DragLeave([Borland.Vcl.HWND] uint LockWnd);

        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_DragMove(int X, int Y);

        /// <summary>
        /// Shows or hides the drag image without locking the window, which lets the window repaint
        /// during the drag.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_DragShowNolock(LongBool Show);

        /// <summary>
        /// Point receives the current drag position and HotSpot the offset of the hot spot within
        /// the drag image.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int ImageList_GetDragImage(out TPoint Point, out TPoint HotSpot);

        /// <summary>
        /// Returns the raw HRESULT rather than throwing, so callers must check it themselves.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        [return: Borland.Vcl.HRESULT]
        internal static extern int ImageList_WriteEx(int ImageList, uint Flags, Borland.Vcl.IStream Stream);

        /// <summary>
        /// Builds a new list from the stream, so the returned handle needs its own
        /// ImageList_Destroy.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int ImageList_Read(Borland.Vcl.IStream Stream);

        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_Write(int ImageList, Borland.Vcl.IStream Stream);

        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_GetIconSize(int ImageList, out int CX, out int CY);

        /// <summary>
        /// Setting a new size removes all images already in the list, so images must be added again
        /// after this call.
        /// </summary>
        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_SetIconSize(int ImageList, int CX, int CY);

        [DllImport("comctl32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern LongBool ImageList_GetImageInfo(int ImageList, int Index, out _IMAGEINFO ImageInfo);

		/// <summary>
		/// ActiveX is brought up through its InitializeStatics directly rather than through
		/// RunClassConstructor, and WinUtils is initialised after it; keep this order when adding
		/// dependencies.
		/// </summary>
		static CommCtrl()
		{
			// The core runtime unit is initialised first, before any Windows-specific unit.
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Types).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Messages).TypeHandle);
			ActiveX.InitializeStatics();
			RuntimeHelpers.RunClassConstructor(typeof(WinUtils).TypeHandle);
			// This comes last, after every unit this one depends on has been initialised.
			CommCtrl.InitializeStatics();
		}

		/// <summary>
		/// The body is empty. Calling this from another unit therefore only guarantees that the
		/// static constructor above has run first.
		/// </summary>
		internal static void InitializeStatics()
		{
		}
		/// <summary>
		/// Holds two static _IMAGEINFO values under the record's alias names. Because the class is
		/// private, they can be reached only from inside CommCtrl.
		/// </summary>
		private static class ImageListStructs
		{
			private static _IMAGEINFO TImageInfo;
			private static _IMAGEINFO IMAGEINFO;
		}
    }
}
