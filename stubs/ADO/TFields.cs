// Stands in for the field list of Borland's datasets (Borland.Vcl.Db) over an ADO recordset:
// the columns of the first row the query holds, which stays current.
using System;
using Borland.Delphi;

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.Db")]
    public class TField
    {
        private readonly TADOQuery FQuery;
        private readonly int FIndex;

        public TField(TADOQuery Query, int Index)
        {
            FQuery = Query;
            FIndex = Index;
        }

        /// <summary>
        /// The column's value in the current (first) row as text; empty when there is no row or it is null.
        /// </summary>
        public string Text
        {
            get
            {
                object[] row = FQuery.CurrentRow;
                return row != null && FIndex < row.Length ? Convert.ToString(row[FIndex] is DBNull ? "" : row[FIndex]) : "";
            }
        }
    }

    [TUnitName("Borland.Vcl.Db")]
    public class TFields
    {
        private readonly TADOQuery FQuery;

        public TFields(TADOQuery Query)
        {
            FQuery = Query;
        }

        public TField this[int Index]
        {
            get { return new TField(FQuery, Index); }
        }
    }
}
