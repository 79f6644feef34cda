/*
 * Runs the System, Windows, Messages and Types unit constructors in that order, then its empty
 * InitializeStatics. Units that depend on CommDlg therefore find those units ready.
 */
using System.Runtime.CompilerServices;
using System.Security;
using Borland.Delphi;
namespace Borland.Vcl.Units
{
    internal sealed class CommDlg
    {
		static CommDlg()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Messages).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Types).TypeHandle);
			CommDlg.InitializeStatics();
		}

		internal static void InitializeStatics()
		{
		}
    }
}
