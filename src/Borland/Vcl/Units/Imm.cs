/*
 * Declares P/Invoke entry points into imm32.dll, plus one in user32.dll, for the Windows input
 * method editor. They query whether a keyboard layout is an IME, get and release a window's input
 * context, read and set the conversion and open status, set the composition font and window, and
 * notify the IME. A context obtained through ImmGetContext goes back through ImmReleaseContext
 * with the same window handle. The static constructor readies the System, Windows and Types units
 * first.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Borland.Delphi;
namespace Borland.Vcl.Units
{
    internal sealed class Imm
    {
        /// <summary>
        /// SetLastError lets callers read the Win32 error through Marshal.GetLastWin32Error after a
        /// failed call. Window and layout handles cross the boundary as 32-bit unsigned values.
        /// </summary>
        [DllImport("imm32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool ImmIsIME([Borland.Vcl.HKL] uint hKl);

        [DllImport("imm32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int ImmGetContext([Borland.Vcl.HWND] uint hWnd);

        [DllImport("imm32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool ImmReleaseContext([Borland.Vcl.HWND] uint hWnd, int hImc);

        [DllImport("imm32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool ImmGetConversionStatus(int hImc, out uint Conversion, out uint Sentence);

        [DllImport("imm32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool ImmSetConversionStatus(int hImc, uint Conversion, uint Sentence);

        [DllImport("imm32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool ImmSetOpenStatus(int hImc, bool fOpen);

        /// <summary>
        /// Only this import uses CharSet.Auto, so the runtime binds to the ANSI or wide export by
        /// platform. The struct's own layout decides how its fields are marshaled.
        /// </summary>
        [DllImport("imm32.dll", CharSet = CharSet.Auto, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool ImmSetCompositionFont(int hImc, [In] ref tagLOGFONT lpLogfont);

        [DllImport("imm32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool ImmNotifyIME(int hImc, uint dwAction, uint dwIndex, uint dwValue);

        [DllImport("imm32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool ImmSetCompositionWindow(int hImc, [In] ref tagCOMPOSITIONFORM lpCompForm);

        [DllImport("user32.dll", CharSet = CharSet.Ansi, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool WINNLSEnableIME([Borland.Vcl.HWND] uint hwnd, LongBool @bool);

		static Imm()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Types).TypeHandle);
			Imm.InitializeStatics();
		}

		internal static void InitializeStatics()
		{
		}
		private static class ImmStructs
		{
			private static tagCOMPOSITIONFORM TCompositionForm;
			private static tagCOMPOSITIONFORM COMPOSITIONFORM;
		}
    }
}
