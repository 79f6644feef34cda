/*
 * Forces the System, Windows and Forms unit classes to initialize, in that order, before the
 * Dialogs unit class is used.
 */
using System.Runtime.CompilerServices;
using Borland.Delphi;

namespace Borland.Vcl.Units
{
    [TUnitName("Borland.Vcl.Dialogs")]
    public sealed class Dialogs
    {
        static Dialogs()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Forms).TypeHandle);
        }
    }
}
