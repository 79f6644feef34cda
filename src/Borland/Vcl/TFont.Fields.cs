/*
 * Declares TFont's color, pixels-per-inch and change notifier fields.
 */
using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    public partial class TFont
    {
        internal TColor FColor;
        internal int FPixelsPerInch;
        internal IChangeNotifier FNotify;
    }
}
