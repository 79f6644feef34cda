// Stands in for Borland's ADO query component (Borland.Vcl.ADODB) and the Microsoft ADO
// recordset under it: the SQL, with its :NAME parameters, runs through Npgsql on the
// connection's PostgreSQL database; a SELECT's rows are held, the first one current.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Borland.Delphi;
using Npgsql;

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.ADODB")]
    public class TADOQuery : Component
    {
        private string FOpenText;
        private readonly List<object[]> FRows = new List<object[]>();

        public TADOQuery(Component AOwner)
        {
            TComponentHelper.Create(this, AOwner);
            Parameters = new TParameters(this);
            Fields = new TFields(this);
        }

        public TADOConnection Connection { get; set; }

        public TStrings SQL { get; } = new TStringList();

        public TParameters Parameters { get; }

        public TFields Fields { get; }

        public int RecordCount
        {
            get { return Active ? FRows.Count : 0; }
        }

        /// <summary>
        /// Setting true runs the SELECT and holds all its rows; false drops them. Changing the
        /// SQL closes the query, as it does in the VCL.
        /// </summary>
        public bool Active
        {
            get
            {
                if (FOpenText != null && FOpenText != SQL.Text)
                    CloseRows();
                return FOpenText != null;
            }
            set
            {
                if (value == Active)
                    return;
                CloseRows();
                if (!value)
                    return;
                string text = SQL.Text;
                using (NpgsqlCommand cmd = CreateCommand(text))
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        FRows.Add(row);
                    }
                }
                FOpenText = text;
            }
        }

        private void CloseRows()
        {
            FRows.Clear();
            FOpenText = null;
        }

        /// <summary>
        /// The first row, current once the query is open; null when there is none.
        /// </summary>
        internal object[] CurrentRow
        {
            get { return Active && FRows.Count > 0 ? FRows[0] : null; }
        }

        /// <summary>
        /// Runs a statement that returns no rows; the result is the number of rows it touched.
        /// </summary>
        public int ExecSQL()
        {
            using (NpgsqlCommand cmd = CreateCommand(SQL.Text))
                return cmd.ExecuteNonQuery();
        }

        private NpgsqlCommand CreateCommand(string text)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(text, Connection.Handle);
            foreach (TParameter p in Parameters.ForText(text))
                cmd.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
            return cmd;
        }
    }
}
