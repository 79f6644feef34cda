using System;

namespace Borland.Vcl
{
    /// <summary>
    /// Marks a string as a font face name.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TFontNameAttribute : Attribute
    {
    }
}
