using System;
using Borland.Delphi;

namespace Borland.Vcl.Units
{
    [TUnitName("Borland.Vcl.Printers")]
    public sealed class Printers
    {
        private static TPrinter FPrinter;

        /// <summary>
        /// The printer of the application, made on first use.
        /// </summary>
        public static TPrinter Printer()
        {
            lock (typeof(Printers))
            {
                if (FPrinter == null)
                    FPrinter = new TPrinter();
                return FPrinter;
            }
        }
    }
}
