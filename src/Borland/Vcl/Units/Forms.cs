using System;
using System.Runtime.CompilerServices;
using Borland.Delphi;

namespace Borland.Vcl.Units
{
    [TUnitName("Borland.Vcl.Forms")]
    public sealed class Forms
    {
        public static TApplication Application;
        public static TScreen Screen;

        /// <summary>
        /// The form Control is on: with TopForm the form at the root of its parent chain, else the
        /// nearest form up the chain (a form is its own parent form). Null when there is none.
        /// </summary>
        public static TCustomForm GetParentForm(TControl Control, bool TopForm = true)
        {
            while (Control.Parent != null && (TopForm || !(Control is TCustomForm)))
                Control = Control.Parent;
            return Control as TCustomForm;
        }

        /// <summary>
        /// As GetParentForm, but a control with no parent form raises EInvalidOperation.
        /// </summary>
        public static TCustomForm ValidParentForm(TControl Control, bool TopForm = true)
        {
            TCustomForm Result = GetParentForm(Control, TopForm);
            if (Result == null)
                throw EInvalidOperation.CreateFmt(EInvalidOperation.DefaultExceptionKind.__nb235c1e93c71e7796b98d39c, Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SParentRequired"), new object[] { Control.Name });
            return Result;
        }

        internal static Exception CannotFocus()
        {
            return EInvalidOperation.CreateFmt(EInvalidOperation.DefaultExceptionKind.__nb235c1e93c71e7796b98d39c, Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Borland.Vcl.Units.Consts), "Borland.Vcl.Consts:SCannotFocus"), new object[0]);
        }

        /// <summary>
        /// Shift state of a key message: Shift and Ctrl from the keyboard, Alt from bit 29 of the
        /// key data.
        /// </summary>
        public static TShiftState KeyDataToShiftState(int KeyData)
        {
            TShiftState Result = 0;
            if (Windows.GetKeyState(16) < 0)
                Result |= TShiftState.ssShift;
            if (Windows.GetKeyState(17) < 0)
                Result |= TShiftState.ssCtrl;
            if ((KeyData & 536870912) != 0)
                Result |= TShiftState.ssAlt;
            return Result;
        }

        /// <summary>
        /// Shift state from a 256-byte keyboard state (high bit = key down).
        /// </summary>
        public static TShiftState KeyboardStateToShiftState(byte[] KeyboardState)
        {
            TShiftState Result = 0;
            if ((KeyboardState[16] & 128) != 0)
                Result |= TShiftState.ssShift;
            if ((KeyboardState[17] & 128) != 0)
                Result |= TShiftState.ssCtrl;
            if ((KeyboardState[18] & 128) != 0)
                Result |= TShiftState.ssAlt;
            if ((KeyboardState[1] & 128) != 0)
                Result |= TShiftState.ssLeft;
            if ((KeyboardState[2] & 128) != 0)
                Result |= TShiftState.ssRight;
            if ((KeyboardState[4] & 128) != 0)
                Result |= TShiftState.ssMiddle;
            return Result;
        }

        /// <summary>
        /// True when Str has VK as its accelerator: the character after a single '&amp;' ("&amp;&amp;"
        /// is a literal ampersand), compared without case.
        /// </summary>
        public static bool IsAccel(char VK, string Str)
        {
            if (Str == null)
                return false;
            for (int I = 0; I < Str.Length - 1; I++)
            {
                if (Str[I] == '&')
                {
                    I++;
                    if (Str[I] != '&')
                        return char.ToUpperInvariant(Str[I]) == char.ToUpperInvariant(VK);
                }
            }
            return false;
        }

        static Forms()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Messages).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(MultiMon).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(SysUtils).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Classes).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Graphics).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Controls).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Themes).TypeHandle);
            Application = new TApplication(null);
            Screen = new TScreen(null);
        }
    }
}
