/*
 * Links a holder to an image list. Change calls the OnChange handler with the sender, and Free
 * removes the link from that sender's registrations.
 */
using System;
using System.Runtime.CompilerServices;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Tells its holder, through OnChange, that the image list it is registered with changed.
    /// </summary>
    [TUnitName("Borland.Vcl.ImgList")]
    public class TChangeLink
    {
        internal TCustomImageList FSender;
        internal TNotifyEvent FOnChange;

        public virtual void Change()
        {
            // With no handler set, Change does nothing.
            if (FOnChange != null)
                FOnChange(FSender);
        }

        public void Free()
        {
            if (FSender != null)
                FSender.UnRegisterChanges(this);
        }

        /// <summary>
        /// Synchronized locks on the instance, so the getter and setter of OnChange never run at
        /// the same time.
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

        public TCustomImageList Sender
        {
            get { return FSender; }
            set { FSender = value; }
        }
    }
}
