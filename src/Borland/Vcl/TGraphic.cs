/*
 * Abstract base for images. Derived classes supply size, emptiness, drawing, streaming and
 * clipboard conversion, and this class turns property reads and writes into calls of those virtual
 * methods. Transparency changes and setting Modified to true go through Changed, which calls the
 * one OnChange handler. Persistence calls are routed through TPersistentHelper, and ReadData and
 * WriteData fall back on LoadFromStream and SaveToStream. The nested factory stores the type
 * handle and makes instances by reflection.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>
    /// Base of images (TBitmap, TIcon): size, emptiness, transparency, streaming and drawing on a
    /// canvas. Every change ends in Changed, which sets Modified and raises OnChange.
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    public abstract class TGraphic : MarshalByRefObject, IPersistent
    {
        /// <summary>
        /// Set by Changed and cleared only by setting Modified to false.
        /// </summary>
        internal bool FModified;
        internal bool FTransparent;
        /// <summary>
        /// A plain flag behind PaletteModified; no code here sets it on its own.
        /// </summary>
        internal bool FPaletteModified;
        /// <summary>
        /// Holds one handler, not a multicast list: adding to OnChange replaces it.
        /// </summary>
        internal TNotifyEvent FOnChange;
        internal bool Disposed_;
        /// <summary>
        /// The shared image of a TIcon and the size asked for before it has an icon.
        /// </summary>
        internal TIconImage FImage;
        internal TPoint FRequestedSize;

        protected internal virtual void Changed(object Sender)
        {
            // The flag is set before the handler runs, so the handler already sees Modified as
            // true.
            FModified = true;
            if (FOnChange != null)
                FOnChange(this);
        }

        protected internal abstract void Draw(TCanvas ACanvas, [In] TRect Rect);

        protected internal abstract bool GetEmpty();

        protected internal abstract int GetHeight();

        protected internal abstract int GetWidth();

        protected internal abstract void SetHeight(int Value);

        protected internal abstract void SetWidth(int Value);

        /// <summary>
        /// 0 stands for no palette; only derived images that keep one override this.
        /// </summary>
        [return: HPALETTE]
        protected internal virtual uint GetPalette()
        {
            return 0;
        }

        /// <summary>
        /// Only images with a palette keep one; others ignore the value.
        /// </summary>
        protected internal virtual void SetPalette([HPALETTE] uint Value)
        {
        }

        protected internal virtual bool GetTransparent()
        {
            return FTransparent;
        }

        protected internal virtual void SetTransparent(bool Value)
        {
            // Setting the same value does nothing and raises no OnChange.
            if (Value != FTransparent)
            {
                FTransparent = Value;
                Changed(this);
            }
        }

        protected internal virtual void SetModified(bool Value)
        {
            // True always raises OnChange, even when the image is already modified; false clears
            // the flag silently.
            if (Value)
                Changed(this);
            else
                FModified = false;
        }

        /// <summary>
        /// Reads what WriteData wrote: the image as LoadFromStream takes it.
        /// </summary>
        protected internal virtual void ReadData(TStream Stream)
        {
            LoadFromStream(Stream);
        }

        /// <summary>
        /// The counterpart of ReadData: a derived image that overrides one should keep the other
        /// able to read what it writes.
        /// </summary>
        protected internal virtual void WriteData(TStream Stream)
        {
            SaveToStream(Stream);
        }

        public abstract void LoadFromStream(TStream Stream);

        public abstract void SaveToStream(TStream Stream);

        public abstract void LoadFromClipboardFormat(ushort AFormat, int AData, [HPALETTE] uint APalette);

        public abstract void SaveToClipboardFormat(ref ushort AFormat, ref int AData, [HPALETTE] ref uint APalette);

        public TGraphic()
        {
        }

        public virtual void Assign(MarshalByRefObject Source)
        {
            // The copy is handled by TPersistentHelper, which is also where AssignTo is reached
            // for a source that cannot be copied here.
            TPersistentHelper.Assign(this, Source);
        }

        protected internal virtual void AssignTo(MarshalByRefObject Dest)
        {
            TPersistentHelper.AssignTo(this, Dest);
        }

        /// <summary>
        /// The explicit interface members forward to the virtual methods, so overrides in derived
        /// images also apply when the object is reached through IPersistent.
        /// </summary>
        void IPersistent.AssignTo(MarshalByRefObject Dest)
        {
            AssignTo(Dest);
        }

        protected internal virtual void DefineProperties(TFiler Filer)
        {
            TPersistentHelper.DefineProperties(this, Filer);
        }

        void IPersistent.DefineProperties(TFiler Filer)
        {
            DefineProperties(Filer);
        }

        protected internal virtual MarshalByRefObject GetOwner()
        {
            return TPersistentHelper.GetOwner(this);
        }

        MarshalByRefObject IPersistent.GetOwner()
        {
            return GetOwner();
        }

        public void Free()
        {
            // Release is handed to TObjectHelper; TGraphic has no Dispose of its own.
            TObjectHelper.Free(this);
        }

        [Browsable(false)]
        public bool Empty
        {
            get { return GetEmpty(); }
        }

        public int Height
        {
            get { return GetHeight(); }
            set { SetHeight(value); }
        }

        public int Width
        {
            get { return GetWidth(); }
            set { SetWidth(value); }
        }

        [Browsable(false)]
        public bool Modified
        {
            get { return FModified; }
            set { SetModified(value); }
        }

        [Browsable(false)]
        public uint Palette
        {
            [return: HPALETTE]
            get { return GetPalette(); }
            [param: HPALETTE]
            set { SetPalette(value); }
        }

        /// <summary>
        /// Reading or writing it has no side effect and raises no OnChange.
        /// </summary>
        [Browsable(false)]
        public bool PaletteModified
        {
            get { return FPaletteModified; }
            set { FPaletteModified = value; }
        }

        public bool Transparent
        {
            get { return GetTransparent(); }
            set { SetTransparent(value); }
        }

        /// <summary>
        /// Synchronized locks on this instance, so reading and writing the handler are serialized
        /// for each graphic.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnChange()
        {
            return FOnChange;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnChange(TNotifyEvent Value)
        {
            FOnChange = Value;
        }

        /// <summary>
        /// Add replaces any earlier handler, so only the last one added is called. Remove clears
        /// the handler only when it is that same delegate. For example, adding A then B leaves B,
        /// and removing A then changes nothing.
        /// </summary>
        public event TNotifyEvent OnChange
        {
            add { set_OnChange(value); }
            remove
            {
                if (get_OnChange() == value)
                    set_OnChange(null);
            }
        }

        [ComVisible(false), CLSCompliant(false)]
        public class GraphicClassInfo : ClassFactoryBase
        {
            /// <summary>
            /// The single factory, made by the static constructor.
            /// </summary>
            public static TGraphic.GraphicClassInfo mf;

            static GraphicClassInfo()
            {
                mf = new TGraphic.GraphicClassInfo();
                // Running TGraphic's static constructor here sets up the Graphics unit once the
                // factory exists.
                RuntimeHelpers.RunClassConstructor(typeof(TGraphic).TypeHandle);
            }

            public GraphicClassInfo()
            {
                FInstanceTypeHandle = typeof(TGraphic).TypeHandle;
            }

            /// <summary>
            /// TGraphic is abstract: only the factories of its descendants make instances.
            /// </summary>
            public virtual object CreateInstance()
            {
                // Builds the type stored in FInstanceTypeHandle through its parameterless
                // constructor; with TGraphic's own handle Activator throws, because the type is
                // abstract.
                return Activator.CreateInstance(Type.GetTypeFromHandle(FInstanceTypeHandle));
            }
        }

        static TGraphic()
        {
            // Forces the Graphics unit's static setup to run before TGraphic is first used.
            RuntimeHelpers.RunClassConstructor(typeof(Graphics).TypeHandle);
        }
    }
}
