/*
 * Wraps a GDI brush whose style, color and pattern bitmap live in a TBrushData resource kept by
 * Graphics.BrushManager, not in the object itself. Every setter builds a new TBrushData, and
 * SetBrushData swaps it in: it enters the new data with the manager, raises Changed only when the
 * resource really differs, then frees the old reference. GetHandle creates the GDI handle lazily
 * from whichever data is current. BrushFactory is the class-reference object that creates TBrush
 * instances by type.
 */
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

    [TUnitName("Borland.Vcl.Graphics")]
    public class TBrush : TGraphicsObject
    {
        public TBrush() : base()
        {
            // Starts out holding the manager's entry for the default brush data; every later
            // change replaces it through SetBrushData.
            this.FResource = Graphics.BrushManager.EnterResource(Graphics.DefBrushData());
        }

        public override void Assign(MarshalByRefObject Source)
        {
            if (Source is TBrush)
            {
                // Locks this brush before the source and unlocks in reverse order. The source's
                // data goes straight to SetBrushData, which enters it with the manager to take
                // this brush's own reference.
                this.Lock();
                try
                {
                    TBrush sourceBrush = (TBrush) Source;
                    sourceBrush.Lock();
                    try
                    {
                        this.SetBrushData((TBrushData)sourceBrush.FResource);
                    }
                    finally
                    {
                        sourceBrush.Unlock();
                    }
                }
                finally
                {
                    this.Unlock();
                }
            }
            else
            {
                base.Assign(Source);
            }
        }

        internal TBrushData GetBrushData()
        {
            // Returns a clone, so callers can edit it without touching data other brushes may
            // share. The bitmap is cleared, so setting Color or Style drops any pattern bitmap.
            TBrushData brushData = ((TBrushData)this.FResource).Clone();
            brushData.Bitmap = null;
            return brushData;
        }

        internal void SetBrushData(TBrushData BrushData)
        {
            this.Lock();
            try
            {
                // EnterResource may return the resource already held when the data is equal. In
                // that case the reference just taken is freed and nothing changes. Otherwise
                // Changed runs before the old reference is released.
                TResData newResource = Graphics.BrushManager.EnterResource(BrushData);
                if (!object.Equals(newResource, this.FResource))
                {
                    TResData oldResource = this.FResource;
                    this.FResource = newResource;
                    this.Changed();
                    Graphics.BrushManager.FreeResource(oldResource);
                }
                else
                {
                    Graphics.BrushManager.FreeResource(newResource);
                }
            }
            finally
            {
                this.Unlock();
            }
        }

        protected internal TBitmap GetBitmap() => 
            ((TBrushData)this.FResource).Bitmap;

        protected internal void SetBitmap(TBitmap Value)
        {
            // Starts from the defaults, not the current data, so assigning a bitmap resets Color
            // and Style to their default values.
            TBrushData brushData = Graphics.DefBrushData();
            brushData.Bitmap = Value;
            this.SetBrushData(brushData);
        }

        protected internal TColor GetColor() => 
            ((TBrushData)this.FResource).Color;

        protected internal void SetColor(TColor Value)
        {
            TBrushData brushData = this.GetBrushData();
            brushData.Color = Value;
            // Giving a clear brush a color makes it solid: bsClear with clRed ends as a solid red
            // brush.
            if (brushData.Style == TBrushStyle.bsClear)
            {
                brushData.Style = TBrushStyle.bsSolid;
            }
            this.SetBrushData(brushData);
        }

        [return: HBRUSH]
        protected internal uint GetHandle()
        {
            TBrushData fResource = (TBrushData) this.FResource;
            if (fResource.Handle == 0)
            {
                Graphics.BrushManager.Lock();
                try
                {
                    // Checked again after taking the manager's lock, so two callers cannot both
                    // create a GDI brush for the same data.
                    if (fResource.Handle == 0)
                    {
                        tagLOGBRUSH plogbrush;
                        if (fResource.Bitmap != null)
                        {
                            // Win32 LOGBRUSH style 3 is BS_PATTERN, which takes the bitmap handle
                            // in lbHatch. The bitmap is switched to a device-dependent bitmap
                            // first.
                            plogbrush.lbStyle = 3;
                            fResource.Bitmap.HandleType = TBitmapHandleType.bmDDB;
                            plogbrush.lbHatch = fResource.Bitmap.Handle;
                        }
                        else
                        {
                            plogbrush.lbHatch = 0;
                            switch (fResource.Style)
                            {
                                // 0 is BS_SOLID; 1 is BS_NULL, which paints nothing.
                                case TBrushStyle.bsSolid:
                                    plogbrush.lbStyle = 0;
                                    break;

                                case TBrushStyle.bsClear:
                                    plogbrush.lbStyle = 1;
                                    break;

                                // Any other style is BS_HATCHED, with a hatch index of the style's
                                // ordinal minus 2; for example, ordinal 2 gives index 0.
                                default:
                                    plogbrush.lbStyle = 2;
                                    plogbrush.lbHatch = (uint)(((byte)fResource.Style) - 2);
                                    break;
                            }
                        }
                        plogbrush.lbColor = (uint)Graphics.ColorToRGB(fResource.Color);
                        fResource.BrushHandle = Windows.CreateBrushIndirect(ref plogbrush);
                    }
                }
                finally
                {
                    Graphics.BrushManager.Unlock();
                }
            }
            return fResource.Handle;
        }

        protected internal void SetHandle([HBRUSH] uint Value)
        {
            // Reading Handle here creates the current brush's GDI handle if it has none. A
            // different handle is turned into brush data by GetHandleBrushData.
            if (Value != this.Handle)
            {
                this.SetBrushData(Graphics.GetHandleBrushData(Value));
            }
        }

        protected internal TBrushStyle GetStyle() => 
            ((TBrushData)this.FResource).Style;

        protected internal void SetStyle(TBrushStyle Value)
        {
            TBrushData brushData = this.GetBrushData();
            brushData.Style = Value;
            if (brushData.Style == TBrushStyle.bsClear)
            {
                // Switching to bsClear also sets the color to white, the counterpart of SetColor
                // making a clear brush solid.
                brushData.Color = TColor.clWhite;
            }
            this.SetBrushData(brushData);
        }

        [Browsable(true), DefaultValue((short)0)]
        public TBrushStyle Style
        {
            get => 
                this.GetStyle();
            set => 
                this.SetStyle(value);
        }

        [Browsable(false)]
        public TBitmap Bitmap
        {
            get => 
                this.GetBitmap();
            set => 
                this.SetBitmap(value);
        }

        [Browsable(true), DefaultValue(0xffffff)]
        public TColor Color
        {
            get => 
                this.GetColor();
            set => 
                this.SetColor(value);
        }

        [Browsable(false)]
        public uint Handle
        {
            [return: HBRUSH]
            get => 
                this.GetHandle();
            [param: HBRUSH]
            set => 
                this.SetHandle(value);
        }

        [CLSCompliant(false), ComVisible(false)]
        public class BrushFactory : TGraphicsObject.GraphicsObjectClass
        {
            /// <summary>
            /// The single factory, created by the static constructor; its CreateInstance builds a
            /// TBrush that starts with the default brush data.
            /// </summary>
            public static BrushFactory Instance;

            static BrushFactory()
            {
                Instance = new BrushFactory();
            }

            public BrushFactory() : base()
            {
                this.FInstanceTypeHandle = typeof(TBrush).TypeHandle;
                this.FClassParent = TGraphicsObject.GraphicsObjectClass.Prototype;
            }

            public override object CreateInstance() => 
                new TBrush();
        }
    }
}
