/*
 * Draws on a control's window by borrowing a device context from the control when needed and
 * releasing it later. CreateHandle asks the control for a DC only when none is held. It also adds
 * the canvas to the shared CanvasList under that list's lock, first calling FreeDeviceContext when
 * four or more canvases are already listed. FreeHandle undoes this: it clears the handle, removes
 * the canvas from the list and releases the DC against the recorded window handle, or 0 when none
 * was returned. Assigning a different Control releases any held DC first, so the next CreateHandle
 * gets one from the new control.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Borland.Vcl;
using Borland.Vcl.Units;
namespace Borland.Vcl
{
	[TUnitName("Borland.Vcl.Controls")]
	public partial class TControlCanvas : TCanvas
	{
	
		internal void SetControl(TControl AControl)
		{
			if (!object.Equals(this.FControl, AControl))
			{
				// Releases the old control's DC before switching; the next CreateHandle fetches
				// one from the new control.
				this.FreeHandle();
				this.FControl = AControl;
			}
		}
		
		protected internal override void CreateHandle()
		{
			if (this.FControl == null)
			{
				// With no control bound, handle creation falls back to the base canvas.
				base.CreateHandle();
			}
			else
			{
				if (this.FDeviceContext == null)
				{
					this.FDeviceContext = new TCanvasDC();
				}
				// An FDC of 0 means no DC is held; a DC that is still held is reused without
				// touching the list.
				if (this.FDeviceContext.FDC == 0u)
				{
					TList canvasList = Borland.Vcl.Units.Controls.CanvasList.LockList();
					try
					{
						// With four or more canvases listed, FreeDeviceContext is called before
						// another DC is taken.
						if (canvasList.Count >= 4)
						{
							Borland.Vcl.Units.Controls.FreeDeviceContext();
						}
						// The control fills in FWindowHandle by reference, and that value later
						// decides which window the DC is released against.
						this.FDeviceContext.FDC = this.FControl.GetDeviceContext(ref this.FDeviceContext.FWindowHandle);
						if (this.FDeviceContext.FWindowHandle != null)
						{
							// Registers for notification when the window handle is finalized.
							this.FDeviceContext.FWindowHandle.RegisterFinalizeNotify(this.FDeviceContext.FNotifyDelegate);
						}
						canvasList.Add(this);
					}
					finally
					{
						Borland.Vcl.Units.Controls.CanvasList.UnlockList();
					}
				}
				this.Handle = this.FDeviceContext.FDC;
				this.UpdateTextFlags();
			}
		}
		
		public override void Dispose()
		{
			if (!this.Disposed_)
			{
				this.FreeHandle();
				base.Dispose();
				this.Disposed_ = true;
			}
		}
		
		public void FreeHandle()
		{
			// Does nothing when no DC is held, so repeated calls and a call before any
			// CreateHandle are harmless.
			if (this.FDeviceContext != null && this.FDeviceContext.FDC != 0u)
			{
				this.Handle = 0u;
				Borland.Vcl.Units.Controls.CanvasList.Remove(this);
				if (this.FDeviceContext.FWindowHandle != null)
				{
					Windows.ReleaseDC(this.FDeviceContext.FWindowHandle.Handle, this.FDeviceContext.FDC);
				}
				else
				{
					Windows.ReleaseDC(0u, this.FDeviceContext.FDC);
				}
				this.FDeviceContext.FDC = 0u;
			}
		}
		
		public void UpdateTextFlags()
		{
			if (this.Control != null)
			{
				if (this.Control.UseRightToLeftReading())
				{
					// Bit 128 is set for right-to-left reading. The value -129 is the complement
					// of 128, so the else branch clears only that bit and leaves the other flags
					// alone.
					this.TextFlags |= 128;
				}
				else
				{
					this.TextFlags &= -129;
				}
			}
		}
		
		[Browsable(false)]
		public TControl Control
		{
			get
			{
				return this.FControl;
			}
			set
			{
				this.SetControl(value);
			}
		}
		
		public TControlCanvas()
		{
		}
		
		[CLSCompliant(false), ComVisible(false)]
		public partial class ControlCanvasFactory : TCanvas.CanvasClassFactory
		{
			public ControlCanvasFactory()
			{
				this.FInstanceTypeHandle = typeof(TControlCanvas).TypeHandle;
				this.FClassParent = TCanvas.CanvasClassFactory.Instance;
			}
			
			static ControlCanvasFactory()
			{
				Instance = new TControlCanvas.ControlCanvasFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TControlCanvas).TypeHandle);
			}
			
			public override object CreateInstance()
			{
				return new TControlCanvas();
			}
		}
		
		static TControlCanvas()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Controls).TypeHandle);
		}
	}
}
