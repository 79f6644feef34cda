using System;
using System.Collections.Generic;
using System.Threading;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>A list of object references by index; a bad index raises EListError.</summary>
    [TUnitName("Borland.Vcl.Classes")]
    public class TList
    {
        private readonly List<object> FList = new List<object>();

        /// <summary>Setting it cuts the list or pads it with nulls.</summary>
        public int Count
        {
            get { return FList.Count; }
            set
            {
                if (value < 0)
                    throw new EListError(SysUtils.Format(RTLConsts.SListIndexError, new object[] { value }));
                if (value < FList.Count)
                    FList.RemoveRange(value, FList.Count - value);
                while (FList.Count < value)
                    FList.Add(null);
            }
        }

        public object this[int Index]
        {
            get { CheckIndex(Index, FList.Count - 1); return FList[Index]; }
            set { CheckIndex(Index, FList.Count - 1); FList[Index] = value; }
        }

        private static void CheckIndex(int Index, int Max)
        {
            if (Index < 0 || Index > Max)
                throw new EListError(SysUtils.Format(RTLConsts.SListIndexError, new object[] { Index }));
        }

        public int Add(object Item)
        {
            FList.Add(Item);
            return FList.Count - 1;
        }

        public void Insert(int Index, object Item)
        {
            CheckIndex(Index, FList.Count);
            FList.Insert(Index, Item);
        }

        public void Delete(int Index)
        {
            CheckIndex(Index, FList.Count - 1);
            FList.RemoveAt(Index);
        }

        /// <summary>Removes the first occurrence; returns its former index, or -1.</summary>
        public int Remove(object Item)
        {
            int I = IndexOf(Item);
            if (I >= 0)
                FList.RemoveAt(I);
            return I;
        }

        public int IndexOf(object Item)
        {
            for (int I = 0; I < FList.Count; I++)
                if (object.ReferenceEquals(FList[I], Item))
                    return I;
            return -1;
        }

        public void Clear()
        {
            FList.Clear();
        }
    }

    /// <summary>A TList shared between threads: LockList hands out the list locked until UnlockList.</summary>
    [TUnitName("Borland.Vcl.Classes")]
    public class TThreadList
    {
        private readonly TList FList = new TList();

        public TList LockList()
        {
            Monitor.Enter(FList);
            return FList;
        }

        public void UnlockList()
        {
            Monitor.Exit(FList);
        }

        /// <summary>Adds the item unless it is already there.</summary>
        public void Add(object Item)
        {
            LockList();
            try
            {
                if (FList.IndexOf(Item) < 0)
                    FList.Add(Item);
            }
            finally
            {
                UnlockList();
            }
        }

        public void Remove(object Item)
        {
            LockList();
            try
            {
                FList.Remove(Item);
            }
            finally
            {
                UnlockList();
            }
        }
    }
}
