// Stands in for Borland's ADO connection component (Borland.Vcl.ADODB) and the Microsoft
// ADO/ODBC layer under it: the ODBC data source named in the connection string is resolved
// from the registry and opened as a PostgreSQL connection through Npgsql.
using System;
using System.ComponentModel;
using Borland.Delphi;
using Npgsql;

namespace Borland.Vcl
{
    [TUnitName("Borland.Vcl.ADODB")]
    public class TADOConnection : Component
    {
        private NpgsqlConnection FConnection;

        public TADOConnection(Component AOwner)
        {
            TComponentHelper.Create(this, AOwner);
        }

        public string ConnectionString { get; set; } = "";

        public bool LoginPrompt { get; set; } = true;

        public bool Connected
        {
            get { return FConnection != null; }
            set
            {
                if (value && FConnection == null)
                    FConnection = Open();
                else if (!value && FConnection != null)
                {
                    FConnection.Dispose();
                    FConnection = null;
                }
            }
        }

        /// <summary>
        /// The open connection, connecting first when needed (as a dataset opening does).
        /// </summary>
        internal NpgsqlConnection Handle
        {
            get { Connected = true; return FConnection; }
        }

        /// <summary>
        /// As the ODBC manager does for `Data Source=NAME`: reads Server, Database, UID and
        /// Password of HKEY_LOCAL_MACHINE\SOFTWARE\ODBC\ODBC.INI\NAME as they are now.
        /// </summary>
        private NpgsqlConnection Open()
        {
            string dsn = null;
            foreach (string part in ConnectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && string.Equals(part.Substring(0, eq).Trim(), "Data Source", StringComparison.OrdinalIgnoreCase))
                    dsn = part.Substring(eq + 1).Trim();
            }
            TRegistry r = new TRegistry();
            try
            {
                r.RootKey = 0x80000002;
                if (string.IsNullOrEmpty(dsn) || !r.OpenKey("SOFTWARE\\ODBC\\ODBC.INI\\" + dsn, false))
                    throw new InvalidOperationException("[Microsoft][ODBC Driver Manager] Data source name not found: " + dsn);
                NpgsqlConnectionStringBuilder b = new NpgsqlConnectionStringBuilder();
                b.Host = r.ReadString("Server");
                b.Database = r.ReadString("Database");
                b.Username = r.ReadString("UID");
                b.Password = r.ReadString("Password");
                b.Pooling = false;
                NpgsqlConnection c = new NpgsqlConnection(b.ConnectionString);
                try
                {
                    c.Open();
                }
                catch (Exception)
                {
                    c.Dispose();
                    throw;
                }
                return c;
            }
            finally
            {
                r.Free();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Connected = false;
            base.Dispose(disposing);
        }
    }
}
