using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    public partial class TGraphicsObject
    {
        /// <summary>
        /// The shared settings entry of the object, taken from the unit's resource manager.
        /// </summary>
        internal TResData FResource;
        internal TNotifyEvent FOnChange;
        internal object FOwnerLock;
    }
}
