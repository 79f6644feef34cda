/*
 * Holds the shared form instance and a search position kept between calls.
 */
namespace BBAutoUpdate_DBAbgleich.Units
{
    public partial class BBAutoUpdate_DBAbgleich
    {
        public static TFDBAbgleich FDBAbgleich;
        public static int pos;
    }
}
