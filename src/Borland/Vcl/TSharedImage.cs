using System;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// Image data shared by several graphics through a reference count; the last Release frees
    /// its handles.
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    public abstract class TSharedImage
    {
        internal int FRefCount;

        internal void Reference()
        {
            lock (Graphics.BitmapImageLock)
                FRefCount++;
        }

        internal void Release()
        {
            lock (Graphics.BitmapImageLock)
            {
                FRefCount--;
                if (FRefCount <= 0)
                    FreeHandle();
            }
        }

        protected internal abstract void FreeHandle();

        public void Free()
        {
            FreeHandle();
        }
    }
}
