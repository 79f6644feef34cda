/*
 * Draws on a printer's device context and keeps the font scaled to the printer's vertical
 * resolution. CreateHandle sets the printer to its information-context state, rescales the font
 * and then takes the printer's DC as the handle. Every canvas change first calls
 * CheckPrinting(true), then the base notification, then rescales again. A nested factory builds
 * instances for the class-factory mechanism.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Drawing;
using Borland.Vcl;
using Borland.Vcl.Units;
namespace Borland.Vcl
{
	internal partial class PrinterCanvas : TCanvas
	{
		
		public PrinterCanvas(TPrinter APrinter)
		{
			this.Printer = APrinter;
		}
		
		protected internal override void CreateHandle()
		{
			// The state is set first because UpdateFont and the handle assignment both read
			// Printer.DC.
			this.Printer.SetState(TPrinterState.psHandleIC);
			this.UpdateFont();
			this.Handle = this.Printer.DC;
		}
		
		protected internal override void Changing()
		{
			// The printing check runs before the base change notification.
			this.Printer.CheckPrinting(true);
			base.Changing();
			this.UpdateFont();
		}
		
		public void UpdateFont()
		{
			// LOGPIXELSY is the vertical pixels per inch. The point size is saved and
			// restored, so changing PixelsPerInch keeps a 10 point font at 10 points on a 600 dpi
			// printer rather than keeping its pixel height.
			if (Windows.GetDeviceCaps(this.Printer.DC, Windows.LOGPIXELSY) != this.Font.PixelsPerInch)
			{
				int size = this.Font.Size;
				// Both calls query the same DC, so PixelsPerInch ends up equal to the value just
				// compared.
				this.Font.PixelsPerInch = Windows.GetDeviceCaps(this.Printer.DC, Windows.LOGPIXELSY);
				this.Font.Size = size;
			}
		}
		
		[CLSCompliant(false), ComVisible(false)]
		protected internal partial class PrinterCanvasFactory : TCanvas.CanvasClassFactory
		{
			public PrinterCanvasFactory()
			{
				this.FInstanceTypeHandle = typeof(PrinterCanvas).TypeHandle;
				this.FClassParent = TCanvas.CanvasClassFactory.Instance;
			}
			
			static PrinterCanvasFactory()
			{
				Instance = new PrinterCanvas.PrinterCanvasFactory();
				RuntimeHelpers.RunClassConstructor(typeof(PrinterCanvas).TypeHandle);
			}
			
			public override object CreateInstance(TPrinter APrinter)
			{
				return new PrinterCanvas(APrinter);
			}
		}
		
		static PrinterCanvas()
		{
			// Forces the Printers unit's static initialization before this class is used.
			RuntimeHelpers.RunClassConstructor(typeof(Printers).TypeHandle);
		}
	}
}
