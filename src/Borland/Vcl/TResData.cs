using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Settings of a font, pen or brush shared through a TResourceManager by every object with
    /// equal settings, together with the GDI handle made for them (0 until first asked for).
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    public abstract class TResData
    {
        internal uint FHandle;
        internal int FRefCount;

        public uint Handle
        {
            get { return FHandle; }
        }

        /// <summary>
        /// True when both hold the same settings; the handle is not compared.
        /// </summary>
        internal abstract bool SameData(TResData Other);
    }
}
