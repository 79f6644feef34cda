using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Borland.Vcl.Units
{
    [TUnitName("Borland.Vcl.WinUtils")]
    public sealed class WinUtils
    {
        private static readonly int FHInstance = Marshal.GetHINSTANCE(typeof(WinUtils).Module).ToInt32();

        /// <summary>
        /// The module instance handle that window classes of this library are registered with.
        /// </summary>
        public static int HInstance()
        {
            return FHInstance;
        }

        /// <summary>
        /// Packs a point into a message lParam: X in the low word, Y in the high word.
        /// </summary>
        public static int PointToLParam(TPoint P)
        {
            return (P.X & 65535) | (P.Y << 16);
        }

        /// <summary>
        /// A window procedure that hands each message to Method as a TMessage and returns its
        /// Result.
        /// </summary>
        public static TFNWndProc MakeObjectInstance(TWndMethod Method)
        {
            return delegate(uint hWnd, uint Msg, int wParam, int lParam)
            {
                TMessage Message = new TMessage(Msg, wParam, lParam);
                Method(ref Message);
                return Message.Result;
            };
        }

        /// <summary>
        /// Nothing to release: the procedure is a managed delegate, dropped with its last
        /// reference.
        /// </summary>
        public static void FreeObjectInstance(object ObjectInstance)
        {
        }

        static WinUtils()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
        }
    }
}
