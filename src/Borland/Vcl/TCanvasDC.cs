using System;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// The DC a TControlCanvas took from its control, and the window it belongs to. When that
    /// window is destroyed first, FNotifyDelegate releases the DC.
    /// </summary>
    [TUnitName("Borland.Vcl.Controls")]
    internal class TCanvasDC
    {
        [HDC] internal uint FDC;
        internal THwndWrapper FWindowHandle;
        internal TFinalizeHWNDNotify FNotifyDelegate;

        public TCanvasDC()
        {
            FNotifyDelegate = new TFinalizeHWNDNotify(WindowFinalized);
        }

        private void WindowFinalized([HWND] uint Handle)
        {
            if (FDC != 0)
                Windows.ReleaseDC(Handle, FDC);
            FDC = 0;
            FWindowHandle = null;
        }
    }
}
