/*
 * Adds to PrinterCanvas the printer it belongs to and a shared static factory instance.
 */
using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    internal partial class PrinterCanvas
    {
        internal TPrinter Printer;

        protected internal partial class PrinterCanvasFactory
        {
            public static new PrinterCanvas.PrinterCanvasFactory Instance;
        }
    }
}
