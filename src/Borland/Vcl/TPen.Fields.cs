/*
 * Holds the pen mode field of the partial TPen class.
 */
using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    public partial class TPen
    {
        internal TPenMode FMode;
    }
}
