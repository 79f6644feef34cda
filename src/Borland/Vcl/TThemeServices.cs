using Borland.Delphi;
using System;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// Visual styles of the window manager. This machine's window manager has none, so
    /// ThemesEnabled is false and controls draw in the classic way; the drawing calls still
    /// do the plain job when made.
    /// </summary>
    [TUnitName("Borland.Vcl.Themes")]
    public class TThemeServices
    {
        public bool ThemesEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// Draws the parent's background into DC by letting the parent erase it (WM_ERASEBKGND).
        /// </summary>
        public bool DrawParentBackground([HWND] uint Window, [HDC] uint DC, IntPtr Details, bool OnlyIfTransparent)
        {
            uint Parent = Windows.GetParent(Window);
            if (Parent == 0)
                return false;
            Windows.SendMessage(Parent, Messages.WM_ERASEBKGND, (int)DC, 0);
            return true;
        }

        /// <summary>
        /// Has the window manager paint the control's frame (default WM_NCPAINT handling).
        /// </summary>
        public void PaintBorder(TWinControl Control, bool EraseLRCorner)
        {
            Windows.DefWindowProc(Control.Handle, Messages.WM_NCPAINT, 1, 0);
        }
    }
}
