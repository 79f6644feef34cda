/*
 * A byte-sized enumeration with two values, tmAuto (0) and tmFixed (1).
 */
namespace Borland.Vcl
{
    public enum TTransparentMode : byte
    {
        tmAuto,
        tmFixed
    }
}
