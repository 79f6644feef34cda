/*
 * A windowed control that owns a control canvas bound to itself and exposes it for drawing through
 * an overridable Paint, which does nothing by default. During WM_PAINT, the csCustomPaint state
 * flag is set around the base handler. PaintWindow locks the canvas, points it at the supplied DC,
 * refreshes its text flags and calls Paint. It then detaches the DC and unlocks, even if Paint
 * throws. The Color accessors forward to the inherited property.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Drawing;
using System.ComponentModel;
using Borland.Vcl;
using Borland.Vcl.Units;
namespace Borland.Vcl
{
	[TUnitName("Borland.Vcl.Controls")]
	public partial class TCustomControl : TWinControl
	{
	
		internal TCanvas GetCanvas()
		{
			return this.FCanvas;
		}
		
		[MessageMethod(Messages.WM_PAINT)]
		public virtual void WMPaint(ref TWMPaint Message)
		{
			// The flag stays set only while the base WM_PAINT handling runs.
			this.FControlState |= TControlState.csCustomPaint;
			base.WMPaint(ref Message);
			this.FControlState &= ~TControlState.csCustomPaint;
		}
		
		protected internal virtual void Paint()
		{
		}
		
		protected internal override void PaintWindow([HDC] uint DC)
		{
			// The lock is held for the whole time the canvas uses the caller's DC.
			this.FCanvas.Lock();
			try
			{
				this.FCanvas.Handle = DC;
				try
				{
					((TControlCanvas)this.FCanvas).UpdateTextFlags();
					this.Paint();
				}
				finally
				{
					// The DC belongs to the caller, so the handle is reset to 0 before returning,
					// even when Paint throws.
					this.FCanvas.Handle = 0u;
				}
			}
			finally
			{
				this.FCanvas.Unlock();
			}
		}
		
		public TCustomControl(Component AOwner) : base(AOwner)
		{
			// Binding the canvas to this control lets it obtain its own DC from the control
			// outside PaintWindow.
			this.FCanvas = new TControlCanvas();
			((TControlCanvas)this.FCanvas).Control = this;
		}
		
		public override void Dispose()
		{
			if (!this.Disposed_)
			{
				// The canvas is freed before base disposal, and Disposed_ stops a second call from
				// freeing it again.
				this.FCanvas.Free();
				base.Dispose();
				this.Disposed_ = true;
			}
		}
		
		[Browsable(false)]
		public TCanvas Canvas
		{
			get
			{
				return this.GetCanvas();
			}
		}
		
		[CLSCompliant(false), ComVisible(false)]
		public partial class CustomControlFactory : TWinControl.ControlClassFactory
		{
			public CustomControlFactory()
			{
				this.FInstanceTypeHandle = typeof(TCustomControl).TypeHandle;
				this.FClassParent = TWinControl.ControlClassFactory.Instance;
			}
			
			static CustomControlFactory()
			{
				Instance = new TCustomControl.CustomControlFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TCustomControl).TypeHandle);
			}
			
			public override object CreateInstance(Component AOwner)
			{
				return new TCustomControl(AOwner);
			}
		}
		
		[SpecialName]
		public TColor get_Color()
		{
			return base.Color;
		}
		
		[SpecialName]
		public void set_Color(TColor Value)
		{
			base.Color = Value;
		}
		
		public bool stored_Color()
		{
			return base.stored_Color();
		}
		
		static TCustomControl()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Controls).TypeHandle);
		}
	}
}
