/*
 * Declares the control a TControlCanvas draws on, its device context, and the shared instance of
 * its factory.
 */
using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    public partial class TControlCanvas
    {
        internal TControl FControl;
        internal TCanvasDC FDeviceContext;

        public partial class ControlCanvasFactory
        {
            public static new TControlCanvas.ControlCanvasFactory Instance;
        }
    }
}
