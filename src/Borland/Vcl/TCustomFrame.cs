/*
 * A scrollable windowed container that loads its layout from inherited component resources. It
 * skips that loading when it is the plain frame class or a design instance, and takes a default
 * size of 320 by 240 instead. While it has no parent, its window is owned by the application
 * window. When it gains a parent after its handle exists, that handle is destroyed first. For
 * streaming with itself as root, it adds its owned components that have no parent to the children
 * reported by the base class.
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
	[TUnitName("Borland.Vcl.Forms")]
	public partial class TCustomFrame : TScrollingWinControl
	{
		protected internal override void CreateParams(ref TCreateParams Params)
		{
			base.CreateParams(ref Params);
			if (this.Parent == null)
			{
				// A frame without a parent still needs an owner window, so the application's
				// window is used.
				Params.WndParent = Forms.Application.Handle;
			}
		}
		
		protected internal override void SetParent(TWinControl AParent)
		{
			if (this.Parent == null && this.HandleAllocated())
			{
				// The existing handle was created with the application window as its parent, so it
				// is destroyed before the new parent is set.
				this.DestroyHandle();
			}
			base.SetParent(AParent);
		}
		
		public TCustomFrame(Component AOwner) : base(AOwner)
		{
			this.ControlStyle = (TControlStyle.csAcceptsControls | TControlStyle.csCaptureMouse | TControlStyle.csClickEvents | TControlStyle.csSetCaption | TControlStyle.csDoubleClicks | TControlStyle.csParentBackground);
			// Subclasses that are not design instances read their stored layout. If the resource
			// is missing, EResNotFound is raised, naming the class.
			if (!object.Equals(this.ClassType(), TFrame.FrameClassInfo.Instance) && (TComponentHelper.get_ComponentState(this) & TComponentState.csDesignInstance) == 0)
			{
				if (!Classes.InitInheritedComponent(this, TFrame.FrameClassInfo.Instance))
				{
					throw EResNotFound.CreateFmt(EResNotFound.ResourceNotFoundKind.Default, Borland.Delphi.Units.System.LoadResourceString(typeof(Borland.Vcl.Units.RTLConsts), "Borland.Vcl.RTLConsts:SResNotFound"), new object[]
					{
						TControl.ClassName(Borland.Delphi.Units.System.GetClassOf(this) as TCustomFrame.CustomFrameFactory)
					});
				}
			}
			else
			{
				this.Width = 320;
				this.Height = 240;
			}
		}
		
		public override void GetChildren(TGetChildProc Proc, Component Root)
		{
			base.GetChildren(Proc, Root);
			// Owned components are added only when this frame itself is the streaming root.
			if (object.Equals(Root, this))
			{
				int count = TComponentHelper.get_ComponentCount(this);
				for (int index = 0; index < count; index++)
				{
					Component component = TComponentHelper.get_Components(this, index);
					// Components that have a parent are skipped here; only parentless owned
					// components are passed to Proc.
					if (!(Borland.Delphi.Units.System.GetClassHelper(component, typeof(TComponentHelper)) as HasParentProvider).HasParent())
					{
						Proc(component);
					}
				}
			}
		}
		
		[CLSCompliant(false), ComVisible(false)]
		public partial class CustomFrameFactory : TScrollingWinControl.ScrollingControlClassFactory
		{
	
			public CustomFrameFactory()
			{
				this.FInstanceTypeHandle = typeof(TCustomFrame).TypeHandle;
				this.FClassParent = TScrollingWinControl.ScrollingControlClassFactory.Instance;
			}
			
			static CustomFrameFactory()
			{
				Instance = new TCustomFrame.CustomFrameFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TCustomFrame).TypeHandle);
			}
			
			public override object CreateInstance(Component AOwner)
			{
				return new TCustomFrame(AOwner);
			}
		}
		
		static TCustomFrame()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Forms).TypeHandle);
		}
	}
}
