/*
 * Reconciles license data with a database when the form activates. It reads an install path and a
 * server flag from the registry, writes ODBC alias values, connects, and reads the customer
 * number, license and version from VERWALTUNG_PARAMETER. On a server install it creates or updates
 * that customer's KUNDE_REISEPASSDATEN row, copies its expiry and license into the parameter table
 * and BBOffice.ini, and compares the expiry with the write time of PoN.exe. If the expiry is not
 * earlier, it records the computer name with that time; otherwise it kills a BBAutoUpdate process.
 * ADOQuery1 carries nearly every statement in turn, so its SQL is cleared before each new one.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using Unit = BBAutoUpdate_DBAbgleich.Units.BBAutoUpdate_DBAbgleich;

namespace BBAutoUpdate_DBAbgleich
{
    public partial class TFDBAbgleich : TForm
    {
        /// <summary>
        /// Registry root handle for HKEY_LOCAL_MACHINE, assigned to TRegistry.RootKey before each
        /// key is opened.
        /// </summary>
        private const uint HKEY_LOCAL_MACHINE = 0x80000002;

        /// <summary>
        /// Computer-name fragments that SucheInternenRechner looks for; a computer whose name
        /// contains one is not recorded by ProtokolliereRechner.
        /// </summary>
        private static readonly string[] InterneRechner = { "LORSAVEL", "PELDELIN", "VALNEREL", "WELSAFEN" };

        public TFDBAbgleich(Component AOwner) : base(AOwner)
        {
        }

        public TFDBAbgleich(Component AOwner, int Dummy = 0, Marker marker = 0) : base(AOwner, Dummy, marker)
        {
        }

        public void FormActivate(object Sender)
        {
            TRegistry r;
            string Pfad, Server, Rechner, SQLText;
            string Db, Lizenz, Version, Ausstellungsort, Gueltigbis;
            TDateTime Zahl;
            TIniFile ini;

            r = new TRegistry();
            r.RootKey = HKEY_LOCAL_MACHINE;
            // The true argument creates the key if it is absent. "Path" builds the PoN.exe and ini
            // paths, and "Server" selects the branch below.
            r.OpenKey("SOFTWARE\\LORNEREX-Sytetra Ltd.", true);
            Pfad = r.ReadString("Path");
            Server = r.ReadString("Server");
            r.Free();

            r = new TRegistry();
            r.RootKey = HKEY_LOCAL_MACHINE;
            // Opens or creates this ODBC key and frees it without reading or writing any value.
            r.OpenKey("SOFTWARE\\ODBC\\ODBC.INI\\BBSytetra", true);
            r.Free();

            // The computer name becomes the per-computer key in ProtokolliereRechner.
            Rechner = SysUtils.GetEnvironmentVariable("ComputerName");

            // Sets the alias values before the connection attempt below; they are overwritten
            // again after the work is done.
            SchreibeUpdateAlias("dbserver.example", "D:\\Programme\\LORNEREX-Sytetra\\BBOffice-BBSytetra.gdb", "<DB_PASSWORD>", "<DB_USER>");

            try
            {
                // A thrown exception and a connection left closed are handled the same way:
                // BBAutoUpdate is stopped and the form is closed.
                ADOConnection1.Connected = true;
            }
            catch (Exception)
            {
                BeendeAutoUpdate();
                Unit.FDBAbgleich.Close();
            }

            if (!ADOConnection1.Connected)
            {
                BeendeAutoUpdate();
                Unit.FDBAbgleich.Close();
            }

            // Zahl, the write time of PoN.exe, is both compared with the expiry and stored as the
            // date for this computer.
            FileInfo DateiInfo = new FileInfo(Pfad + "\\PoN.exe");
            Zahl = (TDateTime)DateiInfo.LastWriteTime;

            SQLText = "Select \"KD_NUMMER\",\"LIZENZ\",\"VERSION\" from \"VERWALTUNG_PARAMETER\"";

            ADOConnection2.Connected = true;

            try
            {
                ADOQuery2.Active = false;
                ADOQuery2.SQL.Clear();
                ADOQuery2.SQL.Add(SQLText);
                ADOQuery2.Active = true;
            }
            catch (Exception)
            {
                Unit.FDBAbgleich.Close();
            }

            // Fields follow the select order: customer number, license, then version. An empty
            // customer number closes the form.
            Db = SysUtils.Trim(ADOQuery2.Fields[0].Text);
            Lizenz = SysUtils.Trim(ADOQuery2.Fields[1].Text);
            Version = SysUtils.Trim(ADOQuery2.Fields[2].Text);
            if (Db == "")
            {
                Unit.FDBAbgleich.Close();
            }

            if (Server == "YES")
            {
                ADOQuery1.Active = false;
                ADOQuery1.SQL.Clear();
                // Checks whether a row exists for this customer. With no row, Fields[0].Text is
                // empty and the insert branch runs.
                ADOQuery1.SQL.Add("Select \"KD_ID_FK\" from \"KUNDE_REISEPASSDATEN\" where (\"KUNDE_REISEPASSDATEN\".\"KD_ID_FK\")=:KD_ID");
                SetzeParameter(ADOQuery1, "KD_ID", Db);
                ADOQuery1.Active = true;
                if (Db == "99999")
                {
                    Unit.FDBAbgleich.Close();
                }

                if (SysUtils.Trim(ADOQuery1.Fields[0].Text) == "")
                {
                    ADOQuery1.SQL.Clear();
                    // A new row stores the version as REISEPASS_NR, the license as AUSSTELLUNGSORT
                    // and a fixed default in GUELTIG_BIS. The computer is then recorded.
                    ADOQuery1.SQL.Add("Insert Into \"KUNDE_REISEPASSDATEN\" (\"REISEPASS_NR\", \"AUSSTELLUNGSORT\", \"GUELTIG_BIS\",\"KD_ID_FK\") values(:NR,:ORT,'31.12.2008',:KD_ID)");
                    SetzeParameter(ADOQuery1, "NR", Version);
                    SetzeParameter(ADOQuery1, "ORT", Lizenz);
                    SetzeParameter(ADOQuery1, "KD_ID", Db);
                    ADOQuery1.ExecSQL();

                    ProtokolliereRechner(Db, Rechner, Zahl);

                    Unit.FDBAbgleich.Close();
                }
                else
                {
                    if (Db == "99999")
                    {
                        Unit.FDBAbgleich.Close();
                    }

                    // Reads the stored license and expiry for the customer in two separate
                    // queries.
                    ADOQuery1.Active = false;
                    ADOQuery1.SQL.Clear();
                    ADOQuery1.SQL.Add("Select \"AUSSTELLUNGSORT\" from \"KUNDE_REISEPASSDATEN\" where \"KD_ID_FK\"=:KD_ID");
                    SetzeParameter(ADOQuery1, "KD_ID", Db);
                    ADOQuery1.Active = true;
                    Ausstellungsort = SysUtils.Trim(ADOQuery1.Fields[0].Text);

                    ADOQuery1.Active = false;
                    ADOQuery1.SQL.Clear();
                    ADOQuery1.SQL.Add("Select \"GUELTIG_BIS\" from \"KUNDE_REISEPASSDATEN\" where \"KD_ID_FK\"=:KD_ID");
                    SetzeParameter(ADOQuery1, "KD_ID", Db);
                    ADOQuery1.Active = true;
                    Gueltigbis = SysUtils.Trim(ADOQuery1.Fields[0].Text);

                    // An empty expiry gets the fixed default both in the row and in the variable,
                    // so the later steps use the same value.
                    if (Gueltigbis == "")
                    {
                        ADOQuery1.SQL.Clear();
                        ADOQuery1.SQL.Add("Update \"KUNDE_REISEPASSDATEN\" set \"GUELTIG_BIS\"='31.12.2008' where \"KD_ID_FK\"=:KD_ID");
                        SetzeParameter(ADOQuery1, "KD_ID", Db);
                        ADOQuery1.ExecSQL();
                        Gueltigbis = "31.12.2008";
                    }

                    ADOQuery2.SQL.Clear();
                    // This update has no where clause, so the expiry string goes into HASH on
                    // every row of the parameter table.
                    ADOQuery2.SQL.Add("Update \"VERWALTUNG_PARAMETER\" Set \"HASH\"=:HASH");
                    SetzeParameter(ADOQuery2, "HASH", Gueltigbis);
                    ADOQuery2.ExecSQL();

                    ADOQuery1.SQL.Clear();
                    ADOQuery1.SQL.Add("Update \"KUNDE_REISEPASSDATEN\" Set \"REISEPASS_NR\"=:NR where \"KD_ID_FK\" = :KD_ID");
                    SetzeParameter(ADOQuery1, "NR", Version);
                    SetzeParameter(ADOQuery1, "KD_ID", Db);
                    ADOQuery1.ExecSQL();

                    // try/finally frees the TIniFile even if the write throws.
                    ini = new TIniFile(Pfad + "\\BBOffice.ini");
                    try
                    {
                        ini.WriteString("LIZENZ", "HASH", Gueltigbis);
                    }
                    finally
                    {
                        ini.Free();
                    }

                    // Compared without regard to case. When they differ, the parameter table takes
                    // the license stored on the customer row.
                    if (Lizenz.ToUpper() != Ausstellungsort.ToUpper())
                    {
                        ADOQuery2.SQL.Clear();
                        ADOQuery2.SQL.Add("Update \"VERWALTUNG_PARAMETER\" Set \"LIZENZ\"=:LIZENZ");
                        SetzeParameter(ADOQuery2, "LIZENZ", Ausstellungsort);
                        ADOQuery2.ExecSQL();
                    }

                    // StrToDate parses with the locale date format and yields midnight. An exe
                    // written later on the expiry day is therefore newer than the expiry, which
                    // leads to the else branch.
                    if (SysUtils.StrToDate(Gueltigbis) >= Zahl)
                    {
                        ini = new TIniFile(Pfad + "\\BBOffice.ini");
                        try
                        {
                            ini.WriteString("LIZENZ", "Lizenz", Ausstellungsort);
                        }
                        finally
                        {
                            ini.Free();
                        }

                        ProtokolliereRechner(Db, Rechner, Zahl);
                    }
                    else
                    {
                        BeendeAutoUpdate();
                        Unit.FDBAbgleich.Close();
                    }
                }
            }
            else
            {
                if (Db == "99999")
                {
                    Unit.FDBAbgleich.Close();
                }

                ProtokolliereRechner(Db, Rechner, Zahl);
            }

            // Disconnects before the alias values are replaced.
            ADOConnection1.Connected = false;

            SchreibeUpdateAlias("BelreRa", "LizenzDB", "*****", "*****");

            Unit.FDBAbgleich.Close();
        }

        /// <summary>
        /// Writes the server, database, password and user name under the LORNEREX-Update ODBC key,
        /// creating the key if needed.
        /// </summary>
        private static void SchreibeUpdateAlias(string Server, string Datenbank, string Kennwort, string Benutzer)
        {
            TRegistry r = new TRegistry();
            try
            {
                r.RootKey = HKEY_LOCAL_MACHINE;
                r.OpenKey("SOFTWARE\\ODBC\\ODBC.INI\\LORNEREX-Update", true);
                r.WriteString("Server", Server);
                r.WriteString("Database", Datenbank);
                r.WriteString("Password", Kennwort);
                r.WriteString("UID", Benutzer);
            }
            finally
            {
                r.Free();
            }
        }

        private static void BeendeAutoUpdate()
        {
            // The first loop only detects whether a process with that name is running. The process
            // list is then fetched again, and only the first match is killed.
            bool Fehler = false;
            foreach (Process Prozess in Process.GetProcesses())
            {
                if (Prozess.ProcessName == "BBAutoUpdate")
                {
                    Fehler = true;
                }
            }

            if (Fehler)
            {
                Process[] Treffer = Process.GetProcessesByName("BBAutoUpdate");
                if (Treffer.Length > 0)
                {
                    Treffer[0].Kill();
                }
            }
        }

        /// <summary>
        /// Returns the first listed fragment found in Rechner, in list order, or null if none is
        /// found. For the first entry, a nonzero Unit.pos from an earlier call moves the search
        /// start. Example: pos 3 with an 8-character name searches from index 4; pos 10 is reset to
        /// -1 and the search starts at 0. A fragment found at index 0 leaves pos at 0, so the next
        /// call starts from index 0 again.
        /// </summary>
        private static string SucheInternenRechner(string Rechner)
        {
            for (int i = 0; i < InterneRechner.Length; i++)
            {
                string Kennung = InterneRechner[i];
                if (i > 0 || Unit.pos == 0)
                {
                    // pos is -1 after a miss, and the next list entry is then tried.
                    Unit.pos = Rechner.IndexOf(Kennung, 0);
                }
                else
                {
                    if (Unit.pos > Rechner.Length - 1)
                    {
                        Unit.pos = -1;
                    }
                    Unit.pos = Rechner.IndexOf(Kennung, Unit.pos + 1);
                }

                if (Unit.pos >= 0)
                {
                    return Rechner.Substring(Unit.pos, Kennung.Length);
                }
            }
            return null;
        }

        private void ProtokolliereRechner(string Db, string Rechner, TDateTime Zahl)
        {
            // Any non-null result comes from the list, so any match returns without recording
            // anything. A null result is not in the list, so recording goes ahead.
            string Kennung = SucheInternenRechner(Rechner);
            if (Array.IndexOf(InterneRechner, Kennung) >= 0)
            {
                return;
            }

            ADOQuery1.Active = false;
            ADOQuery1.SQL.Clear();
            // KUNDE_KFZ keeps one row per customer and computer name: FAHRZEUGTYP holds the name
            // and KENNZEICHEN holds the exe date as text.
            ADOQuery1.SQL.Add("Select * from \"KUNDE_KFZ\" where \"KD_ID_FK\"=:KD_ID and \"FAHRZEUGTYP\"=:TYP");
            SetzeParameter(ADOQuery1, "KD_ID", Db);
            SetzeParameter(ADOQuery1, "TYP", Rechner);
            ADOQuery1.Active = true;

            // With no matching row, a new row is inserted; otherwise the date on the existing row
            // is overwritten.
            if (ADOQuery1.RecordCount == 0)
            {
                ADOQuery1.SQL.Clear();
                ADOQuery1.SQL.Add("Insert into \"KUNDE_KFZ\" (\"KD_ID_FK\",\"KENNZEICHEN\",\"FAHRZEUGTYP\") values (:KD_ID,:DATUM,:TYP)");
                SetzeParameter(ADOQuery1, "KD_ID", Db);
                // DateToStr formats the date with the current locale settings and drops the time
                // of day.
                SetzeParameter(ADOQuery1, "DATUM", SysUtils.DateToStr(Zahl));
                SetzeParameter(ADOQuery1, "TYP", Rechner);
                ADOQuery1.ExecSQL();
            }
            else
            {
                ADOQuery1.SQL.Clear();
                ADOQuery1.SQL.Add("Update \"KUNDE_KFZ\" Set \"KENNZEICHEN\"=:DATUM where \"KD_ID_FK\" =:KD_ID and \"FAHRZEUGTYP\"=:TYP");
                SetzeParameter(ADOQuery1, "DATUM", SysUtils.DateToStr(Zahl));
                SetzeParameter(ADOQuery1, "KD_ID", Db);
                SetzeParameter(ADOQuery1, "TYP", Rechner);
                ADOQuery1.ExecSQL();
            }
        }

        private static void SetzeParameter(TADOQuery Abfrage, string Name, string Wert)
        {
            // Stores the string under the named parameter of the query's current SQL, so it must
            // follow the SQL.Add for that statement.
            Abfrage.Parameters.ParamByName(Name).Value = Wert;
        }
    }
}
