using System;
using System.Collections.Generic;
using System.Threading;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// Keeps one shared TResData entry for each distinct set of settings, so objects with equal
    /// settings share one GDI handle. Each entry counts its users; the last FreeResource deletes it.
    /// </summary>
    [TUnitName("Borland.Vcl.Graphics")]
    public class TResourceManager
    {
        private readonly List<TResData> FResources = new List<TResData>();
        private readonly object FLock = new object();

        /// <summary>
        /// Returns the entry with the settings of ResData, adding ResData when there is none. Data
        /// carrying a handle only matches an entry with that very handle.
        /// </summary>
        public TResData EnterResource(TResData ResData)
        {
            Lock();
            try
            {
                foreach (TResData Entry in FResources)
                    if (Entry.SameData(ResData) && (ResData.FHandle == 0 || Entry.FHandle == ResData.FHandle))
                    {
                        Entry.FRefCount++;
                        return Entry;
                    }
                ResData.FRefCount = 1;
                FResources.Add(ResData);
                return ResData;
            }
            finally
            {
                Unlock();
            }
        }

        /// <summary>
        /// Gives up one use of an entry taken by EnterResource; the last one removes the entry and
        /// deletes its handle.
        /// </summary>
        public void FreeResource(TResData ResData)
        {
            Lock();
            try
            {
                if (--ResData.FRefCount == 0)
                {
                    FResources.Remove(ResData);
                    if (ResData.FHandle != 0)
                        Units.Windows.DeleteObject(ResData.FHandle);
                    ResData.FHandle = 0;
                }
            }
            finally
            {
                Unlock();
            }
        }

        /// <summary>
        /// Deletes the handles of the entries Match picks, so they are made anew when next asked
        /// for.
        /// </summary>
        internal void FreeHandles(Predicate<TResData> Match)
        {
            Lock();
            try
            {
                foreach (TResData Entry in FResources)
                    if (Entry.FHandle != 0 && Match(Entry))
                    {
                        Units.Windows.DeleteObject(Entry.FHandle);
                        Entry.FHandle = 0;
                    }
            }
            finally
            {
                Unlock();
            }
        }

        public void Lock()
        {
            Monitor.Enter(FLock);
        }

        public void Unlock()
        {
            Monitor.Exit(FLock);
        }
    }
}
