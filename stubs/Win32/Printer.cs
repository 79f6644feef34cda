// Printer device stand-in: stands in for the printer (print spooler and printer driver) behind
// the VCL's TPrinter. It prints nothing; its device context is a Win32 stand-in DC (see
// Windows), and Printing, page numbers and the canvas behave as with a real printer.
// (The csproj compiles stubs/Win32, so this file is compiled with the Win32 stand-in.)
using System;
using System.ComponentModel;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.Printers")]
    public class TPrinter
    {
        internal TPrinterState FState;
        [HDC] internal uint FDC;
        internal TCanvas FCanvas;
        internal bool FPrinting;
        internal int FPageNumber;

        /// <summary>
        /// psHandleIC and psHandleDC both give the printer a DC (an IC request keeps a DC);
        /// psNoHandle frees it.
        /// </summary>
        internal void SetState(TPrinterState Value)
        {
            if (Value == FState || (Value == TPrinterState.psHandleIC && FState == TPrinterState.psHandleDC))
                return;
            if (Value == TPrinterState.psNoHandle)
            {
                if (FCanvas != null)
                    FCanvas.Handle = 0;
                Windows.DeleteDC(FDC);
                FDC = 0;
            }
            else if (FDC == 0)
                FDC = Windows.CreateDC("WINSPOOL", "Printer", null, IntPtr.Zero);
            FState = Value;
        }

        /// <summary>
        /// Raises EPrinter unless Printing equals Value.
        /// </summary>
        internal void CheckPrinting(bool Value)
        {
            if (FPrinting != Value)
            {
                if (Value)
                    throw new EPrinter(Borland.Delphi.Units.System.LoadResourceString(typeof(Consts), "Borland.Vcl.Consts:SNotPrinting"));
                throw new EPrinter(Borland.Delphi.Units.System.LoadResourceString(typeof(Consts), "Borland.Vcl.Consts:SPrinting"));
            }
        }

        [Browsable(false)]
        public uint DC
        {
            [return: HDC]
            get { return FDC; }
        }

        [Browsable(false)]
        public uint Handle
        {
            [return: HDC]
            get
            {
                SetState(TPrinterState.psHandleIC);
                return FDC;
            }
        }

        public TCanvas Canvas
        {
            get
            {
                if (FCanvas == null)
                    FCanvas = new PrinterCanvas(this);
                return FCanvas;
            }
        }

        public bool Printing
        {
            get { return FPrinting; }
        }

        public int PageNumber
        {
            get { return FPageNumber; }
        }

        /// <summary>
        /// Starts a document on page 1; the canvas draws on the printer DC from now on.
        /// </summary>
        public void BeginDoc()
        {
            CheckPrinting(false);
            SetState(TPrinterState.psHandleDC);
            FPrinting = true;
            FPageNumber = 1;
        }

        public void EndDoc()
        {
            CheckPrinting(true);
            FPrinting = false;
            FPageNumber = 0;
            SetState(TPrinterState.psNoHandle);
        }
    }
}
