/*
 * Keeps a list of change links and calls each of them when Change runs. RegisterChanges points a
 * link's FSender at this list and appends the link, and UnRegisterChanges clears FSender only if
 * the link was in the list. Construction and free notification are passed on to TComponentHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// An image list as menus use it: change links registered with it hear of each Change.
    /// </summary>
    [TUnitName("Borland.Vcl.ImgList")]
    public class TCustomImageList : Component
    {
        internal readonly List<TChangeLink> FClients = new List<TChangeLink>();

        public TCustomImageList(Component AOwner)
        {
            TComponentHelper.Create(this, AOwner);
        }

        public void RegisterChanges(TChangeLink Value)
        {
            Value.FSender = this;
            // Duplicates are not checked, so a link registered twice is called twice on each
            // Change.
            FClients.Add(Value);
        }

        public void UnRegisterChanges(TChangeLink Value)
        {
            if (FClients.Remove(Value))
                Value.FSender = null;
        }

        public virtual void Change()
        {
            // The loop runs over a copy, so a link may register or unregister during its own
            // Change without breaking the iteration.
            foreach (TChangeLink Link in FClients.ToArray())
                Link.Change();
        }

        public void FreeNotification(Component AComponent)
        {
            TComponentHelper.FreeNotification(this, AComponent);
        }
    }
}
