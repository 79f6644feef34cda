/*
 * Runs the System, Messages, Windows and Types unit constructors in that order, then its empty
 * InitializeStatics. Units that depend on ActiveX therefore find those four units ready.
 */
using System.Runtime.CompilerServices;
using System.Security;
using Borland.Delphi;
namespace Borland.Vcl.Units
{
    internal sealed class ActiveX
    {
		static ActiveX()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Messages).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Types).TypeHandle);
			ActiveX.InitializeStatics();
		}

		internal static void InitializeStatics()
		{
		}
    }
}
