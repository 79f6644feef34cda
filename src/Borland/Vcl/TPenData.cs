/*
 * Describes a pen resource by color, width and style, with its handle kept in the base resource
 * data; clones drop the handle, and the equality check ignores it.
 */
using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.Graphics")]
    public class TPenData : TResData
    {
        public TColor Color;
        public int Width;
        public TPenStyle Style;

        public uint PenHandle
        {
            [return: HPEN]
            get { return FHandle; }
            [param: HPEN]
            set { FHandle = value; }
        }

        public TPenData Clone()
        {
            TPenData Result = (TPenData)MemberwiseClone();
            // The copy starts with handle 0, so it does not carry the original's handle.
            Result.FHandle = 0;
            return Result;
        }

        internal override bool SameData(TResData Other)
        {
            TPenData O = Other as TPenData;
            // The handle is not compared, so two pens with equal color, width and style match.
            return O != null && O.Color == Color && O.Width == Width && O.Style == Style;
        }
    }
}
