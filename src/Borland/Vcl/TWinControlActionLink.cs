/*
 * Action link for windowed controls that adds nothing to TControlActionLink. Its nested factory
 * creates instances through CreateInstance and names the TControlActionLink factory as its class
 * parent.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// The action link class of windowed controls (TWinControl.GetActionLinkClass).
	/// </summary>
	[TUnitName("Borland.Vcl.Controls")]
	public class TWinControlActionLink : TControlActionLink
	{
		public TWinControlActionLink(object AClient) : base(AClient)
		{
		}

		[CLSCompliant(false), ComVisible(false)]
		public class WinControlActionLinkFactory : TControlActionLink.ControlActionLinkFactory
		{
			/// <summary>
			/// The single factory instance, created by the static constructor.
			/// </summary>
			public static WinControlActionLinkFactory qr;

			public WinControlActionLinkFactory()
			{
				FInstanceTypeHandle = typeof(TWinControlActionLink).TypeHandle;
				// Points to the base action link factory as this factory's parent class.
				FClassParent = TControlActionLink.ControlActionLinkFactory.Instance;
			}

			static WinControlActionLinkFactory()
			{
				qr = new WinControlActionLinkFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TWinControlActionLink).TypeHandle);
			}

			public override object CreateInstance(object AClient)
			{
				return new TWinControlActionLink(AClient);
			}
		}
	}
}
