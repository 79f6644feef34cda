/*
 * Declares TMenu's state: bidi settings, owner drawing, the image list and the change link that
 * watches it, the window handle, the menu bar snapshot, the root item and the change handler, plus
 * the metaclass prototype.
 */
using System;
using System.ComponentModel;
using Borland.Delphi;

namespace Borland.Vcl
{
    public partial class TMenu
    {
        internal TBiDiMode FBiDiMode;
        internal bool FParentBiDiMode;
        internal bool FOwnerDraw;
        internal TCustomImageList FImages;
        internal TChangeLink FImageChangeLink;
        [HWND] internal uint FWindowHandle;
        /// <summary>
        /// The last snapshot of the menu bar made by BuildMenuImage.
        /// </summary>
        internal byte[] FMenuImage = new byte[0];
        /// <summary>
        /// The root item; TMenuItem.GetParentMenu climbs to a root and returns that root's FMenu.
        /// </summary>
        internal TMenuItem FItems;
        internal TMenuChangeEvent FOnChange;
        internal bool Disposed_;

        public partial class MenuMetaclass
        {
            public static TMenu.MenuMetaclass Prototype;
        }
    }
}
