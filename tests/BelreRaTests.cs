/*
 * Drives the BelreRa program end to end and reads back what it wrote. Each test resets two
 * PostgreSQL databases, the BBOffice.ini folder and the registry with Prepare, then starts the
 * executable under mono with Run. The registry Server value picks the path under test: "YES" for
 * the licence-server tests and "NO" for the client tests. The program date comes from the write
 * time of PoN.exe, so SetProgramDate must run before Run. All tests share the databases, the
 * registry and the folder, so the assembly turns parallel test runs off.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts BelreRa.exe as a user does, after stubs/setup.sh, and reads the databases, BBOffice.ini
/// and the registry afterwards.
/// </summary>
public class BelreRaTests
{
    /// <summary>
    /// Pooling is off, so every Sql call opens and closes its own session and no connection
    /// survives between tests or across the role change in the unreachable test.
    /// </summary>
    const string Central = "Host=127.0.0.1;Username=<DB_USER>;Password=<DB_PASSWORD>;Database=D:\\Programme\\LORNEREX-Sytetra\\BBOffice-BBSytetra.gdb;Pooling=false";
    const string Local = "Host=127.0.0.1;Username=bbsytetra;Password=bbsytetra;Database=bbsytetra;Pooling=false";
    /// <summary>
    /// The registry stores this folder as the program's Path; it holds BBOffice.ini, PoN.exe and
    /// the BBAutoUpdate copy.
    /// </summary>
    static readonly string Folder = Path.Combine(Path.GetTempPath(), "belrera-tests");
    static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", ".."));

    /// <summary>
    /// Runs one command, which may hold several statements split by semicolons, and returns the
    /// first column of the first row as text. Values bind as p0, p1 and so on, and a command that
    /// returns no row gives an empty string.
    /// </summary>
    static string Sql(string connection, string sql, params object[] values)
    {
        using (var db = new NpgsqlConnection(connection))
        {
            db.Open();
            var command = new NpgsqlCommand(sql, db);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("p" + i, values[i]);
            return Convert.ToString(command.ExecuteScalar());
        }
    }

    /// <summary>
    /// Leaves no central passport or vehicle rows and one local parameter row: customer 100,
    /// licence lic-l, version 7.1 and an empty hash.
    /// </summary>
    static void Prepare(string server, DateTime programDate)
    {
        Sql(Central, "delete from \"KUNDE_REISEPASSDATEN\"; delete from \"KUNDE_KFZ\"");
        Sql(Local, "delete from \"VERWALTUNG_PARAMETER\"; insert into \"VERWALTUNG_PARAMETER\" values ('100', 'lic-l', '7.1', '')");
        Directory.CreateDirectory(Folder);
        // Deleting the ini means the assertions see only what the coming run writes; Ini throws if
        // the run wrote none.
        File.Delete(Path.Combine(Folder, "BBOffice.ini"));
        SetProgramDate(programDate);
        using (var key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\LORNEREX-Sytetra Ltd."))
        {
            key.SetValue("Path", Folder);
            key.SetValue("Server", server);
        }
    }

    static void SetProgramDate(DateTime date)
    {
        string pon = Path.Combine(Folder, "PoN.exe");
        // The program takes its date from the last-write time of this empty file, and the
        // workstation row gets that date back as day.month.year.
        File.WriteAllText(pon, "");
        File.SetLastWriteTime(pon, date);
    }

    static void Run(string computerName = "WS01")
    {
        // ComputerName becomes the workstation name stored in FAHRZEUGTYP, MONO_IOMAP lets
        // Windows-style paths resolve, and the German locale gives the dd.MM.yyyy dates the
        // assertions compare; a run longer than 60 seconds fails the test.
        var start = new ProcessStartInfo("mono", Path.Combine(Root, "src/BelreRa/bin/Debug/BelreRa.exe")) { UseShellExecute = false };
        start.EnvironmentVariables["ComputerName"] = computerName;
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        start.EnvironmentVariables["LANG"] = "de_DE.UTF-8";
        using (var program = Process.Start(start))
            Assert.True(program.WaitForExit(60000), "BelreRa did not end");
    }

    static void Postgres(string sql)
    {
        // The statement sits inside double quotes on the command line, so callers escape their
        // inner quotes with backslashes.
        Process.Start("runuser", "-u postgres -- env LANG=C psql -qc \"" + sql + "\"").WaitForExit();
    }

    static Process StartUpdater()
    {
        string updater = Path.Combine(Folder, "BBAutoUpdate");
        // A copy of sleep named BBAutoUpdate runs for 120 seconds, so only BelreRa can make it end
        // within the 5 seconds the tests allow.
        File.Copy("/bin/sleep", updater, true);
        return Process.Start(updater, "120");
    }

    static string Ini()
    {
        return File.ReadAllText(Path.Combine(Folder, "BBOffice.ini"));
    }

    static void AssertAliasSwitchedBack()
    {
        using (var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ODBC\\ODBC.INI\\LORNEREX-Update"))
        {
            Assert.Equal("BelreRa", key.GetValue("Server"));
            Assert.Equal("LizenzDB", key.GetValue("Database"));
        }
    }

    [Fact]
    public void LicenceServerUpdatesAKnownCustomer()
    {
        Prepare("YES", new DateTime(2008, 6, 1));
        // A known customer with a stale version: the run copies the central licence into the local
        // row and the ini, writes version and expiry centrally and logs the workstation.
        Sql(Central, "insert into \"KUNDE_REISEPASSDATEN\" values ('100', 'old', 'LIC-C', '')");
        Run();
        Assert.Equal("31.12.2008", Sql(Local, "select \"HASH\" from \"VERWALTUNG_PARAMETER\""));
        Assert.Equal("LIC-C", Sql(Local, "select \"LIZENZ\" from \"VERWALTUNG_PARAMETER\""));
        Assert.Equal("7.1|31.12.2008", Sql(Central, "select \"REISEPASS_NR\" || '|' || \"GUELTIG_BIS\" from \"KUNDE_REISEPASSDATEN\""));
        Assert.Contains("HASH=31.12.2008", Ini());
        Assert.Contains("Lizenz=LIC-C", Ini());
        Assert.Equal("01.06.2008", Sql(Central, "select \"KENNZEICHEN\" from \"KUNDE_KFZ\" where \"KD_ID_FK\"='100' and \"FAHRZEUGTYP\"='WS01'"));
        AssertAliasSwitchedBack();
    }

    [Fact]
    public void LicenceServerStopsTheUpdaterPastTheExpiry()
    {
        // The program date lies past the stored expiry, so the run must end the updater, write no
        // licence line and log no workstation.
        Prepare("YES", new DateTime(2009, 3, 15));
        Sql(Central, "insert into \"KUNDE_REISEPASSDATEN\" values ('100', '7.1', 'lic-l', '31.12.2008')");
        using (var updater = StartUpdater())
        {
            Run();
            Assert.True(updater.WaitForExit(5000), "BBAutoUpdate still runs");
        }
        Assert.DoesNotContain("Lizenz=", Ini());
        Assert.Equal("0", Sql(Central, "select count(*) from \"KUNDE_KFZ\""));
        AssertAliasSwitchedBack();
    }

    [Fact]
    public void LicenceServerRecordsANewCustomer()
    {
        Prepare("YES", new DateTime(2008, 6, 1));
        Run();
        // Without a central row, the run inserts the local customer, version, licence and expiry.
        Assert.Equal("100|7.1|lic-l|31.12.2008", Sql(Central, "select \"KD_ID_FK\" || '|' || \"REISEPASS_NR\" || '|' || \"AUSSTELLUNGSORT\" || '|' || \"GUELTIG_BIS\" from \"KUNDE_REISEPASSDATEN\""));
        Assert.Equal("01.06.2008", Sql(Central, "select \"KENNZEICHEN\" from \"KUNDE_KFZ\" where \"FAHRZEUGTYP\"='WS01'"));
        AssertAliasSwitchedBack();
    }

    [Fact]
    public void ClientLogsItsWorkstationAndUpdatesTheDate()
    {
        Prepare("NO", new DateTime(2008, 6, 1));
        Run();
        // The second run with a later date must update the single workstation row instead of
        // adding another.
        SetProgramDate(new DateTime(2008, 7, 2));
        Run();
        Assert.Equal("1", Sql(Central, "select count(*) from \"KUNDE_KFZ\""));
        Assert.Equal("02.07.2008", Sql(Central, "select \"KENNZEICHEN\" from \"KUNDE_KFZ\" where \"KD_ID_FK\"='100' and \"FAHRZEUGTYP\"='WS01'"));
        AssertAliasSwitchedBack();
    }

    [Fact]
    public void ClientSkipsInternalWorkstations()
    {
        Prepare("NO", new DateTime(2008, 6, 1));
        Run("PC-WELSAFEN-2");
        Assert.Equal("0", Sql(Central, "select count(*) from \"KUNDE_KFZ\""));
    }

    [Fact]
    public void ClientStopsTheUpdaterWhenTheCentralDatabaseIsUnreachable()
    {
        Prepare("NO", new DateTime(2008, 6, 1));
        // With login denied, the program cannot reach the central database; the finally block
        // restores login so later tests can connect.
        Postgres("ALTER ROLE \\\"<DB_USER>\\\" NOLOGIN");
        try
        {
            using (var updater = StartUpdater())
            {
                Run();
                Assert.True(updater.WaitForExit(5000), "BBAutoUpdate still runs");
            }
        }
        finally
        {
            Postgres("ALTER ROLE \\\"<DB_USER>\\\" LOGIN");
        }
        Assert.Equal("0", Sql(Central, "select count(*) from \"KUNDE_KFZ\""));
    }
}
