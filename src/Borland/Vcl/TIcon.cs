/*
 * Wraps a Windows icon as a TGraphic. The icon data lives in a TIconImage that several TIcons can
 * share by reference count, and any change of content goes through NewImage, which builds a fresh
 * image instead of editing the shared one. An image may hold a System.Drawing.Icon, a memory
 * stream of the stored icon, or both. HandleNeeded makes the icon from the stream on demand, and
 * ImageNeeded makes the stream from the icon, so loading keeps one form and drawing or saving
 * builds the other.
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
    public class TIcon : TGraphic, IDisposable
    {
        public TIcon() : base()
        {
            this.FTransparent = true;
            this.FImage = new TIconImage();
            // Takes the first reference, so the new empty image counts one user.
            this.FImage.Reference();
        }

        public override void Assign(MarshalByRefObject Source)
        {
            if ((Source == null) || (Source is TIcon))
            {
                if (Source != null)
                {
                    (Source as TIcon).FImage.Reference();
                    this.FImage.Release();
                    this.FImage = (Source as TIcon).FImage;
                }
                else
                {
                    // A null source leaves this icon with a new empty image, while other icons
                    // keep the one they shared.
                    this.NewImage(null, null);
                }
                this.Changed(this);
            }
            else
            {
                base.Assign(Source);
            }
        }

        public virtual void Dispose()
        {
            // Disposed_ makes a second Dispose a no-op, so the shared image loses only one
            // reference per TIcon.
            if (!this.Disposed_)
            {
                this.FImage.Release();
                this.Disposed_ = true;
            }
        }

        [return: HICON]
        internal uint GetHandle()
        {
            this.HandleNeeded();
            // Returns 0 when there is neither an icon nor a stream to build one from.
            return ((this.FImage.FIcon != null) ? ((uint)(long)this.FImage.FIcon.Handle) : 0);
        }

        public bool HandleAllocated()
        {
            // Unlike GetHandle, this only inspects the image and never builds an icon from the
            // stream.
            return (((this.FImage != null) && (this.FImage.FIcon != null)) && (this.FImage.FIcon.Handle != IntPtr.Zero));
        }

        internal void HandleNeeded()
        {
            TIconImage fImage = this.FImage;
            System.Drawing.Icon icon = null;
            if ((fImage.FIcon == null) && (fImage.FMemoryImage != null))
            {
                // The stream is rewound because GetStoredIconType and the Icon constructor both
                // read it from the start.
                fImage.FMemoryImage.Position = 0;
                switch (Graphics.GetStoredIconType(fImage.FMemoryImage))
                {
                    case 0:
                        icon = System.Drawing.Icon.FromHandle(((IntPtr)((int)Graphics.StockIcon)));
                        break;

                    case 1:
                        icon = new System.Drawing.Icon(fImage.FMemoryImage);
                        break;

                    default:
                        Graphics.InvalidIcon();
                        break;
                }
                // Going through the FIcon setter also updates FSize from the new icon.
                fImage.FIcon = icon;
            }
        }

        internal void ImageNeeded()
        {
            TIconImage fImage = this.FImage;
            if (fImage.FMemoryImage == null)
            {
                // With no stream, a live icon is the only source to save from.
                if ((fImage.FIcon == null) || ((fImage.FIcon != null) && (fImage.FIcon.Handle == IntPtr.Zero)))
                {
                    Graphics.InvalidIcon();
                }
                TMemoryStream memoryImage = new TMemoryStream();
                try
                {
                    if (this.GetHandle() == Graphics.StockIcon)
                    {
                        // The stock icon is stored as six zero bytes. This is too short for
                        // TIconImage to read a size from its header, so FSize is left as it was.
                        memoryImage.WriteBuffer((sbyte)0, 2);
                        memoryImage.WriteBuffer((sbyte)0, 2);
                        memoryImage.WriteBuffer((sbyte)0, 2);
                    }
                    else
                    {
                        fImage.FIcon.Save(memoryImage);
                    }
                }
                catch
                {
                    memoryImage.Free();
                    throw;
                }
                // The stream is attached only after it was fully written. On failure it is freed
                // in the catch block and the image is left unchanged.
                fImage.FMemoryImage = memoryImage;
            }
        }

        protected internal override void Draw(TCanvas ACanvas, [In] TRect Rect)
        {
            // RequiredState makes sure the canvas has a device context before DrawIconEx uses
            // FHandle.
            ACanvas.RequiredState(TCanvasState.csHandleValid);
            Windows.DrawIconEx(ACanvas.FHandle, Rect.Left, Rect.Top, this.Handle, 0, 0, 0, 0, 3);
        }

        protected internal override bool GetEmpty()
        {
            TIconImage fImage = this.FImage;
            return (fImage.FIcon == null) && (fImage.FMemoryImage == null);
        }

        protected internal override int GetHeight()
        {
            int height = this.FImage.FSize.Y;
            if (height == 0)
            {
                // An image that reports no height falls back to a system metric.
                height = Windows.GetSystemMetrics(12);
            }
            return height;
        }

        [return: HICON]
        public uint ReleaseHandle()
        {
            TIconImage fImage = this.FImage;
            // When other TIcons share this image, the icon is cloned into an image of its own
            // first. Freeing the icon below then does not take it from them.
            if (fImage.FRefCount > 1)
            {
                this.NewImage(fImage.FIcon.Clone() as System.Drawing.Icon, null);
                fImage = this.FImage;
            }
            // The caller owns the copied handle. The managed icon is freed, and FIcon is cleared,
            // while FSize keeps its last value.
            uint handle = Windows.CopyIcon((uint)(long)fImage.FIcon.Handle);
            TObjectHelper.Free(fImage.FIcon);
            fImage.FIcon = null;
            this.Changed(this);
            return handle;
        }

        internal void SetHandle([HICON] uint Value)
        {
            if (Value == 0)
            {
                this.NewImage(null, null);
            }
            else
            {
                // Any nonzero handle is wrapped as is. A new image is made, so other icons sharing
                // the old one keep their handle.
                this.NewImage(System.Drawing.Icon.FromHandle(((IntPtr)((int)Value))), null);
            }
            this.Changed(this);
        }

        protected internal override int GetWidth()
        {
            int width = this.FImage.FSize.X;
            if (width == 0)
            {
                width = Windows.GetSystemMetrics(11);
            }
            return width;
        }

        public override void LoadFromClipboardFormat(ushort AFormat, int AData, [HPALETTE] uint APalette)
        {
            // Icons cannot be read from the clipboard, so this always raises InvalidOperation.
            Graphics.InvalidOperation(Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Consts), "Borland.Vcl.Consts:SIconToClipboard"));
        }

        public void LoadFromResourceID(int Instance, int ResID)
        {
            this.SetHandle(Windows.LoadIcon(Instance, ResID));
        }

        public void LoadFromResourceName([In] string ResName, [In] string BaseName, Assembly ResourceAssembly, [DefaultParameterValue(null)] CultureInfo Culture)
        {
            // A resource that is missing or is not an Icon makes the cast yield null, which leaves
            // an empty image.
            this.NewImage((new System.Resources.ResourceManager(BaseName, ResourceAssembly).GetObject(ResName, Culture) as System.Drawing.Icon), null);
        }

        public void LoadFromResourceName([In] string ResName, [In] string BaseName, Assembly ResourceAssembly, Type ResourceSet, [DefaultParameterValue(null)] CultureInfo Culture)
        {
            this.NewImage((new System.Resources.ResourceManager(BaseName, ResourceAssembly, ResourceSet).GetObject(ResName, Culture) as System.Drawing.Icon), null);
        }

        public void LoadFromResourceName([In] string ResName, Type AType, [DefaultParameterValue(null)] CultureInfo Culture)
        {
            this.NewImage((new System.Resources.ResourceManager(AType).GetObject(ResName, Culture) as System.Drawing.Icon), null);
        }

        public void LoadFromResourceName(int Instance, [In] string ResName)
        {
            this.SetHandle(Windows.LoadIcon(Instance, ResName));
        }

        public override void LoadFromStream(TStream Stream)
        {
            TMemoryStream memoryImage = new TMemoryStream();
            try
            {
                // Only the bytes from the current position on are read. For example, a stream of
                // size 1000 at position 200 gives an 800-byte image.
                memoryImage.SetSize(Stream.Size - Stream.Position);
                Stream.ReadBuffer(memoryImage.Memory, (int)memoryImage.Size);
                // Types 0 and 1 are the two cases HandleNeeded can turn into an icon. Anything
                // higher is rejected before the image is replaced.
                if (Graphics.GetStoredIconType(memoryImage) >= 2)
                {
                    Graphics.InvalidIcon();
                }
                // Only the stream is kept. The icon is built from it lazily by HandleNeeded.
                this.NewImage(null, memoryImage);
            }
            catch
            {
                memoryImage.Free();
                throw;
            }
            this.Changed(this);
        }

        internal void NewImage(System.Drawing.Icon NewIcon, TMemoryStream NewImage)
        {
            TIconImage image = new TIconImage();
            try
            {
                // FIcon is set before FMemoryImage, so a stream given along with an icon does not
                // override the icon's size from its header.
                image.FIcon = NewIcon;
                image.FMemoryImage = NewImage;
            }
            catch
            {
                image.Free();
                throw;
            }
            // The new image is referenced before the old one is released. The old image is freed
            // only when this icon was its last user.
            image.Reference();
            this.FImage.Release();
            this.FImage = image;
        }

        public override void SaveToClipboardFormat(ref ushort AFormat, ref int AData, [HPALETTE] ref uint APalette)
        {
            Graphics.InvalidOperation(Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Consts), "Borland.Vcl.Consts:SIconToClipboard"));
        }

        public override void SaveToStream(TStream Stream)
        {
            // An icon loaded from a handle or a resource has no stream yet, so one is built before
            // writing.
            this.ImageNeeded();
            TCustomMemoryStream fMemoryImage = this.FImage.FMemoryImage;
            // Size bounds the write, so any spare capacity in Memory is not copied.
            Stream.WriteBuffer(fMemoryImage.Memory, (int)fMemoryImage.Size);
        }

        protected internal override void SetHeight(int Value)
        {
            // A size can only be requested while there is no icon. Once an icon exists its size is
            // fixed.
            if (this.FImage.FIcon == null)
            {
                this.FRequestedSize.Y = Value;
            }
            else
            {
                Graphics.InvalidOperation(Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Consts), "Borland.Vcl.Consts:SChangeIconSize"));
            }
        }

        /// <summary>
        /// Ignored, because icons stay transparent: the constructor sets FTransparent and nothing
        /// clears it.
        /// </summary>
        protected internal override void SetTransparent(bool Value)
        {
        }

        protected internal override void SetWidth(int Value)
        {
            if (this.FImage.FIcon == null)
            {
                this.FRequestedSize.X = Value;
            }
            else
            {
                Graphics.InvalidOperation(Borland.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Consts), "Borland.Vcl.Consts:SChangeIconSize"));
            }
        }

        [Browsable(false)]
        public uint Handle
        {
            [return: HICON]
            get => 
                this.GetHandle();
            [param: HICON]
            set => 
                this.SetHandle(value);
        }

        [CLSCompliant(false), ComVisible(false)]
        public class IconFactory : TGraphic.GraphicClassInfo
        {
            /// <summary>
            /// The single factory instance is created once by the static constructor.
            /// </summary>
            public static IconFactory Instance;

            static IconFactory()
            {
                Instance = new IconFactory();
            }

            public IconFactory() : base()
            {
                // Ties the factory to TIcon and chains it to the parent class info held in mf.
                this.FInstanceTypeHandle = typeof(TIcon).TypeHandle;
                this.FClassParent = TGraphic.GraphicClassInfo.mf;
            }

            /// <summary>
            /// Each call yields a new empty TIcon with its own image.
            /// </summary>
            public override object CreateInstance() => 
                new TIcon();
        }
    }
}
