/*
 * Supports the data tests. Sunucu reaches a SQL Server at an address and login taken from
 * environment variables, with fixed defaults, and for each test creates a uniquely named database
 * loaded with the schema. Ekran runs WinForms code on its own STA thread while closing any message
 * boxes the code raises. Tests in the assembly run one at a time, so static state such as the
 * Yetki flags and the open forms is never touched by two tests at once.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The SQL Server stand-in that the test command starts, and fresh databases on it.</summary>
    static class Sunucu
    {
        /// <summary>
        /// The port defaults to 1433 when SQLSTUB_PORT is unset, and the comma form carries the
        /// port inside the data source.
        /// </summary>
        public static readonly string Adres = "127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSTUB_PORT") ?? "1433");
        public static readonly string Kullanici = Environment.GetEnvironmentVariable("SQLSTUB_USER") ?? "sa";
        public static readonly string Parola = Environment.GetEnvironmentVariable("SQLSTUB_PASSWORD") ?? "Sifre123";

        /// <summary>
        /// Returns an unopened connection, which the caller opens and disposes.
        /// </summary>
        public static SqlConnection Baglan(string vt = "")
        {
            var b = new SqlConnectionStringBuilder { DataSource = Adres, UserID = Kullanici, Password = Parola, InitialCatalog = vt };
            return new SqlConnection(b.ConnectionString);
        }

        /// <summary>A new database with the program's schema (Sema.sql, run batch by batch as sqlcmd does).</summary>
        public static SqlConnection YeniVeritabani()
        {
            // Ten hex characters of a new GUID keep each test's database apart from the others.
            string vt = "test_" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // This connection names no database of its own and only runs CREATE DATABASE. It is
            // disposed before the new database is opened.
            using (var con = Baglan())
            {
                con.Open();
                new SqlCommand("CREATE DATABASE " + vt, con).ExecuteNonQuery();
            }
            var yeni = Baglan(vt);
            yeni.Open();
            // The schema is read from Sql/Sema.sql beside the test binaries.
            string sema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sql", "Sema.sql"));
            // GO is not T-SQL, so the script is split on lines holding only GO, in any case and
            // with optional spaces. Multiline makes ^ and $ match at each line, and \r? covers
            // CRLF endings since $ matches only before \n. Blank pieces are skipped.
            foreach (var batch in Regex.Split(sema, @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                if (batch.Trim().Length > 0) new SqlCommand(batch, yeni).ExecuteNonQuery();
            // The connection is returned open, and the test's using block disposes it.
            return yeni;
        }
    }

    /// <summary>Runs form code on a thread of its own with a message loop, and closes and records the message boxes it shows.</summary>
    static class Ekran
    {
        /// <summary>
        /// Runs is_ on a new thread and returns the titles of the message boxes closed while it
        /// ran. is_ receives the same list, so it can check messages midway.
        /// </summary>
        public static List<string> Calistir(Action<List<string>> is_, int bekleMs = 15000)
        {
            var kutular = new List<string>();
            Exception hata = null;
            var t = new Thread(() =>
            {
                // A WinForms timer ticks only while this thread pumps messages, which a modal
                // box's own loop does. Every 100 ms it records and closes open forms whose type is
                // named MessageBoxForm.
                var zamanlayici = new System.Windows.Forms.Timer { Interval = 100 };
                zamanlayici.Tick += (s, e) =>
                {
                    // ToList copies the matches first, because closing a form changes
                    // Application.OpenForms during the loop.
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        kutular.Add(f.Text);
                        f.Close();
                    }
                };
                zamanlayici.Start();
                // A failure is caught here and rethrown on the calling thread after Join, wrapped
                // so the original stays as the inner exception.
                try { is_(kutular); }
                catch (Exception e) { hata = e; }
                zamanlayici.Dispose();
            });
            // Forms and their controls need a single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // If the code runs longer than bekleMs, 15 seconds by default, the test fails instead
            // of hanging.
            Assert.True(t.Join(bekleMs), "the form code did not finish");
            if (hata != null) throw new Exception("form code failed", hata);
            return kutular;
        }
    }
}
