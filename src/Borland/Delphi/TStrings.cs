/*
 * Keeps an indexed list of strings, each with an optional object stored beside it. TStrings builds
 * the indexer, Add, IndexOf and the Text property out of a few abstract primitives: Count, Get,
 * Put, Insert, Delete, Clear and the object pair. A subclass therefore only has to supply storage.
 * TStringList does that with two parallel lists, and every change keeps them the same length.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Borland.Delphi;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
    /// <summary>A list of strings by index; Text is the lines joined with line breaks.</summary>
    [TUnitName("Borland.Vcl.Classes")]
    public abstract class TStrings
    {
        public abstract int Count { get; }
        public abstract string Get(int Index);
        public abstract void Put(int Index, string S);
        public abstract void Insert(int Index, string S);
        public abstract void Delete(int Index);
        public abstract void Clear();

        public string this[int Index]
        {
            get { return Get(Index); }
            set { Put(Index, value); }
        }

        public string get_Strings(int Index)
        {
            return Get(Index);
        }

        public void set_Strings(int Index, string Value)
        {
            Put(Index, Value);
        }

        /// <summary>The object kept with a string.</summary>
        public abstract object GetObject(int Index);
        public abstract void PutObject(int Index, object AObject);

        public object get_Objects(int Index)
        {
            return GetObject(Index);
        }

        public void set_Objects(int Index, object Value)
        {
            PutObject(Index, Value);
        }

        /// <summary>
        /// Appends by inserting at Count, so the returned index is the old Count. For example,
        /// adding to a list of 3 returns 3.
        /// </summary>
        public virtual int Add(string S)
        {
            int Result = Count;
            Insert(Result, S);
            return Result;
        }

        /// <summary>
        /// Returns the first index whose string matches by SysUtils.CompareText, or -1 when none
        /// does or the list is empty.
        /// </summary>
        public virtual int IndexOf(string S)
        {
            for (int I = 0; I < Count; I++)
                if (SysUtils.CompareText(Get(I), S) == 0)
                    return I;
            return -1;
        }

        /// <summary>Every line followed by a line break; setting it replaces the lines (split at CR, LF or CR LF).</summary>
        public virtual string Text
        {
            get
            {
                StringBuilder SB = new StringBuilder();
                for (int I = 0; I < Count; I++)
                    SB.Append(Get(I)).Append("\r\n");
                return SB.ToString();
            }
            set
            {
                Clear();
                // A null value is treated like "", which leaves the list empty.
                string S = value ?? "";
                int Start = 0;
                while (Start < S.Length)
                {
                    int End = S.IndexOfAny(new char[] { '\r', '\n' }, Start);
                    if (End < 0)
                        End = S.Length;
                    Add(S.Substring(Start, End - Start));
                    // Skips one CR, one LF or one CR LF after each line. "a\r\n\r\nb" therefore
                    // gives "a", "" and "b", and a trailing break adds no empty last line.
                    Start = End;
                    if (Start < S.Length && S[Start] == '\r')
                        Start++;
                    if (Start < S.Length && S[Start] == '\n')
                        Start++;
                }
            }
        }

        public void Free()
        {
            Clear();
        }
    }

    [TUnitName("Borland.Vcl.Classes")]
    public class TStringList : TStrings
    {
        /// <summary>
        /// FList and FObjects are parallel: index i of one belongs with index i of the other. Only
        /// Insert, Delete and Clear change their length, and they always change both together.
        /// </summary>
        private readonly List<string> FList = new List<string>();
        private readonly List<object> FObjects = new List<object>();

        public override int Count
        {
            get { return FList.Count; }
        }

        /// <summary>
        /// Max is the highest index allowed. Insert passes Count so it can append; the other
        /// methods pass Count - 1, so on an empty list every index fails with EStringListError.
        /// </summary>
        private void CheckIndex(int Index, int Max)
        {
            if (Index < 0 || Index > Max)
                throw new EStringListError(SysUtils.Format(RTLConsts.SListIndexError, new object[] { Index }));
        }

        public override string Get(int Index)
        {
            CheckIndex(Index, FList.Count - 1);
            return FList[Index];
        }

        public override void Put(int Index, string S)
        {
            CheckIndex(Index, FList.Count - 1);
            // Null is stored as "", so Get never returns null.
            FList[Index] = S ?? "";
        }

        public override object GetObject(int Index)
        {
            CheckIndex(Index, FList.Count - 1);
            return FObjects[Index];
        }

        public override void PutObject(int Index, object AObject)
        {
            CheckIndex(Index, FList.Count - 1);
            FObjects[Index] = AObject;
        }

        public override void Insert(int Index, string S)
        {
            CheckIndex(Index, FList.Count);
            FList.Insert(Index, S ?? "");
            // A new string starts with no object.
            FObjects.Insert(Index, null);
        }

        public override void Delete(int Index)
        {
            CheckIndex(Index, FList.Count - 1);
            FList.RemoveAt(Index);
            FObjects.RemoveAt(Index);
        }

        public override void Clear()
        {
            FList.Clear();
            FObjects.Clear();
        }
    }
}
