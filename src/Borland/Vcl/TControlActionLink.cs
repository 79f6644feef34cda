using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// Joins a control to the action it follows: the control's client side is set from the
	/// action's values.
	/// </summary>
	[TUnitName("Borland.Vcl.Controls")]
	public class TControlActionLink
	{
		internal TBasicAction FAction;
		internal TControl FClient;

		public TControlActionLink(object AClient)
		{
			AssignClient(AClient);
		}

		protected internal virtual void AssignClient(object AClient)
		{
			FClient = AClient as TControl;
		}

		public TBasicAction Action
		{
			get { return FAction; }
			set { FAction = value; }
		}

		public TControl Client
		{
			get { return FClient; }
		}

		[CLSCompliant(false), ComVisible(false)]
		public class ControlActionLinkFactory : ClassFactoryBase
		{
			public static ControlActionLinkFactory Instance;

			public ControlActionLinkFactory()
			{
				FInstanceTypeHandle = typeof(TControlActionLink).TypeHandle;
			}

			static ControlActionLinkFactory()
			{
				Instance = new ControlActionLinkFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TControlActionLink).TypeHandle);
			}

			/// <summary>
			/// Makes a link of the class this metaclass stands for, bound to AClient.
			/// </summary>
			public virtual object CreateInstance(object AClient)
			{
				return new TControlActionLink(AClient);
			}
		}
	}
}
