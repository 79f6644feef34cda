/*
 * Gives the TCustomFrame factory a static Instance that hides the inherited one.
 */
namespace Borland.Vcl
{
    public partial class TCustomFrame
    {
        public partial class CustomFrameFactory
        {
            public static new TCustomFrame.CustomFrameFactory Instance;
        }
    }
}
