/*
 * Holds the settings that describe a font, together with the handle of a font made from them.
 * SameData compares the settings only and ignores the handle, so two instances that describe the
 * same font match whether or not either has a handle. Clone gives a handle-free copy for editing.
 */
using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.Graphics")]
    public class TFontData : TResData
    {
        public int Height;
        public int Orientation;
        public TFontPitch Pitch;
        public TFontStyles Style;
        public TFontCharset Charset;
        [TFontName] public string Name;

        public uint FontHandle
        {
            [return: HFONT]
            get { return FHandle; }
            [param: HFONT]
            set { FHandle = value; }
        }

        /// <summary>
        /// A copy of the settings without the handle, to be edited and entered anew.
        /// </summary>
        public TFontData Clone()
        {
            TFontData Result = (TFontData)MemberwiseClone();
            // With the handle zeroed, the copy does not share the original's font handle, and a
            // handle is looked up afresh for its settings.
            Result.FHandle = 0;
            return Result;
        }

        internal override bool SameData(TResData Other)
        {
            TFontData O = Other as TFontData;
            // Other being null or another TResData type gives false; Name is compared ordinally
            // and case-sensitively, and two null names count as equal.
            return O != null && O.Height == Height && O.Orientation == Orientation && O.Pitch == Pitch &&
                O.Style == Style && O.Charset == Charset && string.Equals(O.Name, Name);
        }
    }
}
