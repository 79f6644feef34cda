namespace Borland.Vcl
{
    using Borland.Delphi;
    using Borland.Vcl.Units;
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    internal class BitmapCanvas : TCanvas
    {
        public BitmapCanvas(TBitmap ABitmap) : base()
        {
            this.FBitmapDC = new ResHandleHolder();
            this.FBitmap = ABitmap;
        }

        internal void FreeContext()
        {
            if (this.FBitmapDC.Handle != 0)
            {
                this.Lock();
                try
                {
                    // The bitmap and palette that were in the DC when it was created are selected
                    // back in before deletion, so the bitmap is no longer selected into a DC that
                    // is being destroyed.
                    if (this.FBitmapDC.OldBitmap != 0)
                    {
                        Windows.SelectObject((uint)this.FBitmapDC.Handle, this.FBitmapDC.OldBitmap);
                    }
                    if (this.FBitmapDC.OldPalette != 0)
                    {
                        Windows.SelectPalette((uint)this.FBitmapDC.Handle, this.FBitmapDC.OldPalette, LongBool.True);
                    }
                    // The canvas handle is cleared before the DC is deleted, so the canvas never
                    // holds a handle to a DC that no longer exists.
                    this.Handle = 0;
                    Windows.DeleteDC((uint)this.FBitmapDC.Handle);
                    this.FBitmapDC.Handle = 0;
                    Graphics.BitmapCanvasList.Remove(this);
                }
                finally
                {
                    this.Unlock();
                }
            }
        }

        protected internal override void CreateHandle()
        {
            if (this.FBitmap != null)
            {
                this.Lock();
                try
                {
                    this.FBitmap.HandleNeeded();
                    // The bitmap may still be selected into another canvas's DC, and a bitmap can
                    // be selected into only one DC at a time, so it is released from there first.
                    Graphics.DeselectBitmap(this.FBitmap.FImage.FHandle);
                    this.FBitmap.PaletteNeeded();
                    this.FBitmapDC.Handle = (int)Windows.CreateCompatibleDC(0);
                    // A bitmap with no handle yet leaves OldBitmap at 0, which tells FreeContext
                    // that there is nothing to restore.
                    if (this.FBitmap.FImage.FHandle != 0)
                    {
                        this.FBitmapDC.OldBitmap = Windows.SelectObject((uint)this.FBitmapDC.Handle, this.FBitmap.FImage.FHandle);
                    }
                    else
                    {
                        this.FBitmapDC.OldBitmap = 0;
                    }
                    if (this.FBitmap.FImage.FPalette != 0)
                    {
                        this.FBitmapDC.OldPalette = Windows.SelectPalette((uint)this.FBitmapDC.Handle, this.FBitmap.FImage.FPalette, LongBool.True);
                        Windows.RealizePalette((uint)this.FBitmapDC.Handle);
                    }
                    else
                    {
                        this.FBitmapDC.OldPalette = 0;
                    }
                    this.Handle = (uint)this.FBitmapDC.Handle;
                    // The list records every canvas that holds a live DC; FreeContext removes it
                    // again.
                    Graphics.BitmapCanvasList.Add(this);
                }
                finally
                {
                    this.Unlock();
                }
            }
        }

        public override void Dispose()
        {
            if (!this.Disposed_)
            {
                this.FreeContext();
                // The holder's finalizer is suppressed because FreeContext has already released
                // its DC.
                GC.SuppressFinalize(this.FBitmapDC);
                base.Dispose();
                this.Disposed_ = true;
            }
        }

        [CLSCompliant(false), ComVisible(false)]
        protected internal class BitmapCanvasFactory : TCanvas.CanvasClassFactory
        {
            public static BitmapCanvasFactory Instance;

            static BitmapCanvasFactory()
            {
                Instance = new BitmapCanvasFactory();
            }

            public BitmapCanvasFactory() : base()
            {
                this.FInstanceTypeHandle = typeof(BitmapCanvas).TypeHandle;
                this.FClassParent = TCanvas.CanvasClassFactory.mg;
            }

            public override object CreateInstance(TBitmap ABitmap) => 
                new BitmapCanvas(ABitmap);
        }
    }
}
