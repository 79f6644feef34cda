/*
 * Provides Delphi-style utilities on top of .NET: locale and platform data captured once at type
 * initialisation, string helpers that treat null as empty, and error raising. Format is a parser
 * for Delphi format strings, and it builds EConvertError messages from RTLConsts templates by
 * calling itself recursively. StrToDate reads dates by working out the order of day, month and
 * year from the culture's short date pattern.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Raised by Format for bad specifiers or missing arguments, by StrToDate, and by
    /// TPersistentHelper when an assignment is impossible.
    /// </summary>
    [TUnitName("Borland.Vcl.SysUtils")]
    public class EConvertError : Exception
    {
        public EConvertError(string Msg) : base(Msg)
        {
        }
    }

    /// <summary>An operating system call failed; ErrorCode is the system's error code.</summary>
    [TUnitName("Borland.Vcl.SysUtils")]
    public class EOSError : Exception
    {
        /// <summary>
        /// Filled by RaiseLastWin32Error after construction. It is 0 when no system error code was
        /// available.
        /// </summary>
        public int ErrorCode;

        public EOSError(string Msg) : base(Msg)
        {
        }
    }

    /// <summary>The locale's kind: primary language id, Far East (Chinese, Japanese, Korean) and Middle East (right-to-left).</summary>
    public struct TSysLocale
    {
        /// <summary>
        /// DefaultLCID holds the whole locale id. PriLangID is its low 10 bits and SubLangID the 6
        /// bits above them.
        /// </summary>
        public int DefaultLCID;
        public int PriLangID;
        public int SubLangID;
        public bool FarEast;
        public bool MiddleEast;
    }
}

namespace Borland.Vcl.Units
{
    [TUnitName("Borland.Vcl.SysUtils")]
    public sealed class SysUtils
    {
        /// <summary>
        /// Filled once in the static constructor from the culture current at that time. A later
        /// change of culture is not reflected.
        /// </summary>
        public static TSysLocale SysLocale;
        /// <summary>2 is Windows NT. On other systems the values are those of Windows NT 5.1.</summary>
        public static int Win32Platform;
        public static int Win32MajorVersion;
        public static int Win32MinorVersion;

        static SysUtils()
        {
            // Runs once, before the first use of any SysUtils member, so every field below is set
            // before anyone reads it.
            CultureInfo C = CultureInfo.CurrentCulture;
            SysLocale.DefaultLCID = C.LCID;
            // Worked example: an LCID of 0x0C0A gives PriLangID 0x0C0A & 0x3FF = 0x0A, and
            // SubLangID (0x0C0A >> 10) & 0x3F = 3.
            SysLocale.PriLangID = C.LCID & 0x3FF;
            SysLocale.SubLangID = (C.LCID >> 10) & 0x3F;
            // FarEast is true for exactly three primary language ids. MiddleEast follows the
            // culture's right-to-left text flag, not a list of ids.
            SysLocale.FarEast = SysLocale.PriLangID == 0x04 || SysLocale.PriLangID == 0x11 || SysLocale.PriLangID == 0x12;
            SysLocale.MiddleEast = C.TextInfo.IsRightToLeft;
            OperatingSystem OS = Environment.OSVersion;
            if (OS.Platform == PlatformID.Win32NT || OS.Platform == PlatformID.Win32Windows)
            {
                // Win32Windows maps to 1 and Win32NT maps to 2. The version numbers come straight
                // from the running system.
                Win32Platform = OS.Platform == PlatformID.Win32NT ? 2 : 1;
                Win32MajorVersion = OS.Version.Major;
                Win32MinorVersion = OS.Version.Minor;
            }
            else
            {
                // Any platform that is not Windows reports itself as Windows NT 5.1, so version
                // checks behave as they would on that system.
                Win32Platform = 2;
                Win32MajorVersion = 5;
                Win32MinorVersion = 1;
            }
        }

        /// <summary>S without leading and trailing spaces and control characters.</summary>
        public static string Trim(string S)
        {
            // Null is treated as empty.
            if (S == null)
                return "";
            int I = 0, L = S.Length;
            // The test <= ' ' strips U+0000 through U+0020, meaning space and the C0 control
            // characters, but not other Unicode whitespace. For example, "\t ab \r\n" gives "ab".
            // A string of blanks gives "", because the second loop stops at I.
            while (I < L && S[I] <= ' ')
                I++;
            while (L > I && S[L - 1] <= ' ')
                L--;
            return S.Substring(I, L - I);
        }

        public static string GetEnvironmentVariable(string Name)
        {
            // An unset variable returns "", so callers cannot tell it apart from one set to empty.
            return Environment.GetEnvironmentVariable(Name) ?? "";
        }

        /// <summary>Case-insensitive comparison of the ASCII letters, ordinal otherwise.</summary>
        public static int CompareText(string S1, string S2)
        {
            // Null compares as empty. Only the sign of the result is meaningful.
            return string.Compare(S1 ?? "", S2 ?? "", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Case-insensitive comparison by the current culture.</summary>
        public static int WideCompareText(string S1, string S2)
        {
            return string.Compare(S1 ?? "", S2 ?? "", CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);
        }

        public static bool IsValidIdent(string Ident)
        {
            // char.IsLetter and IsLetterOrDigit accept Unicode letters and digits, not just ASCII.
            // For example, "_x1" passes, while "1A" and "" fail.
            if (string.IsNullOrEmpty(Ident) || !(char.IsLetter(Ident[0]) || Ident[0] == '_'))
                return false;
            foreach (char Ch in Ident)
                if (!(char.IsLetterOrDigit(Ch) || Ch == '_'))
                    return false;
            return true;
        }

        /// <summary>Frees the object and clears the variable (cleared first).</summary>
        public static void FreeAndNil(ref object Obj)
        {
            // The variable is cleared before Free, so anything reached during Free sees null
            // instead of an object being torn down.
            object Temp = Obj;
            Obj = null;
            TObjectHelper.Free(Temp);
        }

        /// <summary>Raises EOSError for the last error of the operating system.</summary>
        public static void RaiseLastWin32Error()
        {
            // Must run straight after the failing call, while the last error is still the one set
            // by that P/Invoke.
            int Code = Marshal.GetLastWin32Error();
            // An error code of 0 gives the generic SUnkOSError text instead of a message with a
            // code.
            EOSError E = Code != 0
                ? new EOSError(Format(RTLConsts.SOSError, new object[] { Code, new System.ComponentModel.Win32Exception(Code).Message }))
                : new EOSError(RTLConsts.SUnkOSError);
            E.ErrorCode = Code;
            throw E;
        }

        /// <summary>
        /// The Delphi Format: specifiers %[index:][-][width][.precision]type with the types d, u, x,
        /// e, f, g, n, m, p and s; "*" takes width or precision from the arguments; %% is a percent sign.
        /// </summary>
        public static string Format(string Fmt, object[] Args)
        {
            StringBuilder SB = new StringBuilder();
            int ArgIndex = 0, I = 0;
            CultureInfo C = CultureInfo.CurrentCulture;
            // Each % starts one specifier, which consumes one argument, or two or three when * is
            // used. All other characters are copied unchanged.
            while (I < Fmt.Length)
            {
                char Ch = Fmt[I++];
                if (Ch != '%')
                {
                    SB.Append(Ch);
                    continue;
                }
                // "%%" produces a literal percent sign and consumes no argument.
                if (I < Fmt.Length && Fmt[I] == '%')
                {
                    SB.Append('%');
                    I++;
                    continue;
                }
                int? Index = null;
                bool Left = false;
                int Width = -1, Prec = -1;
                // The first number can be an argument index, if ':' follows it, or the width. For
                // example, "%1:-8s" reads 1 as the index, then '-' sets left alignment, then 8 is
                // the width.
                int N = ReadNumber(Fmt, ref I, Args, ref ArgIndex);
                if (I < Fmt.Length && Fmt[I] == ':')
                {
                    // "%:" with no digits means index 0.
                    Index = N < 0 ? 0 : N;
                    I++;
                    N = -1;
                }
                // '-' is only recognised before the width digits, so "%-5d" works. A '-' placed
                // after digits is not read as alignment and ends up as the type character.
                if (N < 0)
                {
                    if (I < Fmt.Length && Fmt[I] == '-')
                    {
                        Left = true;
                        I++;
                    }
                    N = ReadNumber(Fmt, ref I, Args, ref ArgIndex);
                }
                Width = N;
                if (I < Fmt.Length && Fmt[I] == '.')
                {
                    I++;
                    Prec = ReadNumber(Fmt, ref I, Args, ref ArgIndex);
                }
                if (I >= Fmt.Length)
                    throw new EConvertError(Format(RTLConsts.SInvalidFormat, new object[] { Fmt }));
                char Kind = char.ToLowerInvariant(Fmt[I++]);
                // An explicit index also moves the running position. For example, Format("%1:s
                // %s", ["a","b","c"]) gives "b c".
                if (Index.HasValue)
                    ArgIndex = Index.Value;
                // A missing argument raises EConvertError instead of an index exception.
                if (Args == null || ArgIndex >= Args.Length)
                    throw new EConvertError(Format(RTLConsts.SArgumentMissing, new object[] { Fmt }));
                object Arg = Args[ArgIndex++];
                string S;
                switch (Kind)
                {
                    case 'd':
                        // Convert.ToInt64 also accepts numeric strings and rounds floating-point
                        // values. A precision pads digits after the sign: -5 with "%.3d" gives
                        // "-005".
                        S = Convert.ToInt64(Arg).ToString(C);
                        if (Prec >= 0)
                            S = S.StartsWith("-") ? "-" + S.Substring(1).PadLeft(Prec, '0') : S.PadLeft(Prec, '0');
                        break;
                    case 'u':
                        // A negative value is reinterpreted as unsigned 64-bit, so -1 becomes
                        // 18446744073709551615.
                        S = unchecked((ulong)Convert.ToInt64(Arg)).ToString(C);
                        if (Prec >= 0)
                            S = S.PadLeft(Prec, '0');
                        break;
                    case 'x':
                        // Produces uppercase hex of the 64-bit value. A precision only adds
                        // leading zeros and never cuts digits.
                        S = Convert.ToInt64(Arg).ToString("X", C);
                        if (Prec >= 0)
                            S = S.PadLeft(Prec, '0');
                        break;
                    case 'p':
                        // Always at least 8 hex digits; precision is ignored.
                        S = Convert.ToInt64(Arg).ToString("X8", C);
                        break;
                    case 'e':
                        // The precision counts all significant digits, so one is taken off for the
                        // .NET decimal count. For example, 12345 with "%.3e" uses "E2" and gives
                        // "1.23E+004".
                        S = Convert.ToDouble(Arg).ToString("E" + (Prec < 0 ? 15 : Prec - 1).ToString(), C);
                        break;
                    case 'f':
                        // Two decimals by default. 'n' below is the same but adds the culture's
                        // group separators.
                        S = Convert.ToDouble(Arg).ToString("F" + (Prec < 0 ? 2 : Prec).ToString(), C);
                        break;
                    case 'g':
                        S = Convert.ToDouble(Arg).ToString("G" + (Prec < 0 ? 15 : Prec).ToString(), C);
                        break;
                    case 'n':
                        S = Convert.ToDouble(Arg).ToString("N" + (Prec < 0 ? 2 : Prec).ToString(), C);
                        break;
                    case 'm':
                        // Uses decimal and the culture's currency format. Without a precision it
                        // takes the culture's own number of currency decimals.
                        S = Convert.ToDecimal(Arg).ToString("C" + (Prec < 0 ? C.NumberFormat.CurrencyDecimalDigits : Prec).ToString(), C);
                        break;
                    case 's':
                        // Null gives "". The precision truncates: "%.3s" of "abcdef" gives "abc".
                        S = Arg == null ? "" : Convert.ToString(Arg, C);
                        if (Prec >= 0 && S.Length > Prec)
                            S = S.Substring(0, Prec);
                        break;
                    default:
                        throw new EConvertError(Format(RTLConsts.SInvalidFormat, new object[] { Fmt }));
                }
                // Width pads with spaces but never truncates. For example, 42 with "%5d" gives "
                // 42" and with "%-5d" gives "42   ".
                SB.Append(Width < 0 ? S : Left ? S.PadRight(Width) : S.PadLeft(Width));
            }
            return SB.ToString();
        }

        private static int ReadNumber(string Fmt, ref int I, object[] Args, ref int ArgIndex)
        {
            // '*' takes the width or precision from the next argument, ahead of the value's own
            // argument. For example, "%*d" with [5, 42] pads 42 to width 5.
            if (I < Fmt.Length && Fmt[I] == '*')
            {
                I++;
                return Convert.ToInt32(Args[ArgIndex++]);
            }
            int Start = I;
            while (I < Fmt.Length && char.IsDigit(Fmt[I]))
                I++;
            // Returns -1 when no digits are present, which the caller reads as "not given".
            return I > Start ? int.Parse(Fmt.Substring(Start, I - Start), CultureInfo.InvariantCulture) : -1;
        }

        /// <summary>The date in the current culture's short date pattern.</summary>
        public static string DateToStr(TDateTime Date)
        {
            // Formats with the current culture's short date pattern and that culture's formatting
            // data.
            return Date.ToDateTime().ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Reads a date written in the current culture's short date order (day, month, year as the
        /// pattern has them) with its date separator; a missing year is this year, a two-digit year
        /// goes to the culture's century window. Anything else raises EConvertError.
        /// </summary>
        public static TDateTime StrToDate(string S)
        {
            DateTimeFormatInfo F = CultureInfo.CurrentCulture.DateTimeFormat;
            // Lowercasing the pattern lets the first 'd', 'm' and 'y' mark each field's position,
            // whatever the case of the pattern letters.
            string Pattern = F.ShortDatePattern.ToLowerInvariant();
            int PD = Pattern.IndexOf('d'), PM = Pattern.IndexOf('m'), PY = Pattern.IndexOf('y');
            // Splits on the culture's date separator. Empty parts fail the parse below.
            string[] Parts = Trim(S).Split(new string[] { F.DateSeparator }, StringSplitOptions.None);
            int[] Values = new int[Parts.Length];
            // Only two parts (day and month) or three parts are accepted.
            bool Valid = Parts.Length == 2 || Parts.Length == 3;
            for (int I = 0; Valid && I < Parts.Length; I++)
                Valid = int.TryParse(Trim(Parts[I]), NumberStyles.None, CultureInfo.InvariantCulture, out Values[I]);
            if (Valid)
            {
                // Order of day, month and year: rank of each one's position in the pattern.
                int D = (PD > PM ? 1 : 0) + (PD > PY ? 1 : 0);
                // Example: "dd.mm.yyyy" gives positions 0, 3 and 6, so D=0, M=1, Y=2. "m/d/yyyy"
                // gives PM=0, PD=2, PY=4, so M=0, D=1, Y=2.
                int M = (PM > PD ? 1 : 0) + (PM > PY ? 1 : 0);
                int Y = (PY > PD ? 1 : 0) + (PY > PM ? 1 : 0);
                int Year = DateTime.Today.Year;
                if (Parts.Length == 2)
                {
                    // Without a year, day and month keep their order.
                    D = PD < PM ? 0 : 1;
                    M = 1 - D;
                }
                else
                {
                    Year = Values[Y];
                    // Only a year written with at most two digits goes through the calendar's
                    // century window. "0005" stays as year 5.
                    if (Parts[Y].Trim().Length <= 2)
                        Year = F.Calendar.ToFourDigitYear(Year);
                }
                // DaysInMonth accounts for leap years, so "29.02.2023" is rejected while 2024 is
                // accepted. A failure reports the input as it was given, not trimmed.
                if (Year >= 1 && Year <= 9999 && Values[M] >= 1 && Values[M] <= 12
                    && Values[D] >= 1 && Values[D] <= DateTime.DaysInMonth(Year, Values[M]))
                    return new TDateTime(new DateTime(Year, Values[M], Values[D]));
            }
            throw new EConvertError(Format(RTLConsts.SInvalidDate, new object[] { S }));
        }
    }
}
