using System.Runtime.CompilerServices;
using Borland.Delphi;

namespace Borland.Vcl.Units
{
    [TUnitName("Borland.Vcl.MultiMon")]
    public sealed class MultiMon
    {
        /// <summary>
        /// System metrics, here of the one screen the window manager reports.
        /// </summary>
        public static int GetSystemMetrics(int nIndex)
        {
            return Windows.GetSystemMetrics(nIndex);
        }

        static MultiMon()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
        }
    }
}
