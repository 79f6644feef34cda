/*
 * Holds the data that describes a brush (colour, bitmap, style) together with its handle. Copies
 * never share a handle, and two brushes compare as equal by data, ignoring the handle.
 */
using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.Graphics")]
    public class TBrushData : TResData
    {
        public TColor Color;
        public TBitmap Bitmap;
        public TBrushStyle Style;

        public uint BrushHandle
        {
            [return: HBRUSH]
            get { return FHandle; }
            [param: HBRUSH]
            set { FHandle = value; }
        }

        public TBrushData Clone()
        {
            TBrushData Result = (TBrushData)MemberwiseClone();
            // A clone starts with handle 0, so it never shares the original's handle.
            Result.FHandle = 0;
            return Result;
        }

        internal override bool SameData(TResData Other)
        {
            TBrushData O = Other as TBrushData;
            // The bitmap is compared by reference, so equal but separate bitmaps count as
            // different.
            return O != null && O.Color == Color && O.Style == Style && object.ReferenceEquals(O.Bitmap, Bitmap);
        }
    }
}
