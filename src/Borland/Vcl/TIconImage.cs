using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// The icon of one or more TIcons: a System.Drawing.Icon and/or the stream it is stored in.
    /// FSize follows whichever is set: the icon's size, or the first size in the stream's header.
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    public class TIconImage : TSharedImage
    {
        private System.Drawing.Icon FIconValue;
        private TMemoryStream FMemoryImageValue;
        internal TPoint FSize;

        internal System.Drawing.Icon FIcon
        {
            get { return FIconValue; }
            set
            {
                FIconValue = value;
                if (value != null)
                {
                    FSize.X = value.Width;
                    FSize.Y = value.Height;
                }
            }
        }

        internal TMemoryStream FMemoryImage
        {
            get { return FMemoryImageValue; }
            set
            {
                FMemoryImageValue = value;
                // ICONDIR (reserved, type 1, count) then the first entry: width and height bytes,
                // 0 standing for 256.
                if (value != null && value.Size >= 8 && FIconValue == null)
                {
                    byte[] Header = value.Memory;
                    if (Header[2] == 1 && Header[3] == 0)
                    {
                        FSize.X = Header[6] == 0 ? 256 : Header[6];
                        FSize.Y = Header[7] == 0 ? 256 : Header[7];
                    }
                }
            }
        }

        protected internal override void FreeHandle()
        {
            if (FIconValue != null)
                FIconValue.Dispose();
            FIconValue = null;
            if (FMemoryImageValue != null)
                FMemoryImageValue.Free();
            FMemoryImageValue = null;
        }
    }
}
