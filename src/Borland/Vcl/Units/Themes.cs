/*
 * Provides lazy access to one shared TThemeServices object, after making sure the System and
 * Windows unit classes are initialized.
 */
using System.Runtime.CompilerServices;
using Borland.Delphi;

namespace Borland.Vcl.Units
{
    [TUnitName("Borland.Vcl.Themes")]
    public sealed class Themes
    {
        private static TThemeServices FThemeServices;

        /// <summary>
        /// The one theme services object, made on first use.
        /// </summary>
        public static TThemeServices ThemeServices()
        {
            // Created on the first call and returned on every later one; nothing here resets it.
            if (FThemeServices == null)
                FThemeServices = new TThemeServices();
            return FThemeServices;
        }

        static Themes()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
        }
    }
}
