/*
 * Integration tests against a central SQL Server: locating the server from its settings, writing
 * branch records and listing or deleting them from a date onward, task lists, licence refusal, and
 * network helpers with name resolution cut off. Every database test goes through Merkez, which
 * fills the Global connection fields once through Bilgi.SunucuBul and opens a connection built by
 * LibdbHelper. Rows are keyed by a random firm id so runs sharing the database do not see each
 * other's data.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Lib;
using Xunit;

namespace Tests
{
    public class MerkezTests
    {
        /// <summary>
        /// Random per run, between 1000 and 999999; the task test uses Firma + 1 and Firma + 2 so
        /// its rows stay apart from the branch test's.
        /// </summary>
        static readonly int Firma = new Random().Next(1000, 1000000);

        /// <summary>
        /// Returns an open connection that the caller disposes.
        /// </summary>
        static System.Data.SqlClient.SqlConnection Merkez()
        {
            // Under Mono each WebResponse that SunucuBul leaves open holds one of the host's two connections.
            if (Global.datasource != "127.0.0.1,1433") Bilgi.SunucuBul();
            // Everything below relies on SunucuBul having set this data source.
            Assert.Equal("127.0.0.1,1433", Global.datasource);
            var con = new LibdbHelper().Sunucu();
            con.Open();
            return con;
        }

        [Fact]
        public void SunucuBul_merkezi_Vt_txt_den_bulur()
        {
            // Clearing the data source forces a fresh lookup; SunucuBul returns the catalog, data
            // source, user and password joined with & and copies each into its Global field.
            Global.datasource = "";
            Assert.Equal("merkez&127.0.0.1,1433&sa&Sifre123", Bilgi.SunucuBul());
            Assert.Equal("merkez", Global.catalog);
            Assert.Equal("127.0.0.1,1433", Global.datasource);
            Assert.Equal("sa", Global.userId);
            Assert.Equal("Sifre123", Global.pass);
            // A connection built from those fields opens on the catalog that was found.
            using (var con = new LibdbHelper().Sunucu())
            {
                con.Open();
                Assert.Equal("merkez", con.Database);
            }
        }

        [Fact]
        public void Sube_verileri_yazilir_tarihten_listelenir_ve_silinir()
        {
            using (var con = Merkez())
            {
                // Two receipts are written, one now and one ten days back, to show that listings
                // and deletes take everything from the given date onward.
                DateTime simdi = DateTime.Now, eski = DateTime.Now.AddDays(-10), bugun = DateTime.Today;
                Assert.True(Ekle.SunucuFis(con, Firma, 5, true, 1, simdi, 3, 1, "satış", "") > 0);
                Assert.True(Ekle.SunucuFis(con, Firma, 4, true, 1, eski, 3, 7, "qaytarma", "") > 0);
                Assert.True(Ekle.SunucuFisDetay(con, Firma, true, 5, 9, "Çay", 2.5m, 2, 3, 18, simdi) > 0);
                // A detail line with no product id and a price of −1 is stored like any other and
                // counts among the two details listed below.
                Assert.True(Ekle.SunucuFisDetay(con, Firma, true, 5, 0, "Endirim", -1, 1, 3, 0, simdi) > 0);
                Assert.True(Ekle.SunucuOdeme(con, Firma, true, 5, 1, 4, 3, simdi) > 0);
                Assert.True(Ekle.SunucuUrunSatis(con, Firma, 9, simdi, "Çay", 2, 2.5m, "Əli") > 0);
                Assert.True(Ekle.SunucuCari(con, 3, Firma, "Əli", 12.5m) > 0);
                Assert.True(Ekle.SunucuKategori(con, Firma, 1, "İçkilər", true) > 0);

                // Listing from today finds only the current receipt; Saat is the hour and minute
                // joined by a colon with no zero padding.
                var fis = Liste.SunucuFis(con, Firma, bugun).Single();
                Assert.Equal(5, fis.LocalId);
                Assert.Equal(simdi.Hour + ":" + simdi.Minute, fis.Saat);
                // Listing from ten days back returns both receipts.
                Assert.Equal(2, Liste.SunucuFis(con, Firma, eski.Date).Count);
                var satis = Liste.SunucuUrunSatis(con, Firma, bugun).Single();
                // Tutar is quantity times price, 2 × 2.5 = 5.
                Assert.Equal(5m, satis.Tutar);
                Assert.Equal(1, satis.Tip);
                Assert.Equal(2, Liste.SunucuFisDetay(con, Firma, bugun).Count);
                Assert.Equal(1, Liste.SunucuOdeme(con, Firma, bugun).Single().Tip);
                Assert.Equal(12.5m, Liste.SunucuCari(con, Firma).Single().Bakiye);

                // Each delete returns its row count and also works from the date onward, so the
                // older receipt survives; the customer delete takes no date and clears the whole
                // firm.
                Assert.Equal(1, Sil.SunucuFis(con, Firma, bugun));
                Assert.Equal(2, Sil.SunucuFisDetay(con, Firma, bugun));
                Assert.Equal(1, Sil.SunucuOdeme(con, Firma, bugun));
                Assert.Equal(1, Sil.SunucuUrunSatis(con, Firma, bugun));
                Assert.Equal(1, Sil.SunucuCari(con, Firma));
                Assert.Empty(Liste.SunucuFis(con, Firma, bugun));
                Assert.Single(Liste.SunucuFis(con, Firma, eski.Date));
                Assert.Empty(Liste.SunucuFisDetay(con, Firma, eski.Date));
                Assert.Empty(Liste.SunucuOdeme(con, Firma, eski.Date));
                // Zero affected rows confirms Sil.SunucuUrunSatis already removed the sale.
                Assert.Equal(0, Genel.Sorgu(con, "DELETE FROM SunucuUrunSatis WHERE FirmaId = " + Firma));
                Assert.Empty(Liste.SunucuCari(con, Firma));
            }
        }

        [Fact]
        public void Gorevler_listelenir_ve_tamamlanir()
        {
            using (var con = Merkez())
            {
                // Two statements in one batch report two affected rows; only the second task is
                // Surekli.
                Assert.Equal(2, Genel.Sorgu(con, string.Format(
                    "INSERT INTO frGorev (FirmaId, Aktif, Gorev, Yapildi, Surekli) VALUES ({0}, 1, N'Yedek al', 0, 0) " +
                    "INSERT INTO frGorev (FirmaId, Aktif, Gorev, Yapildi, Surekli) VALUES ({0}, 1, N'Kasa say', 0, 1)", Firma + 1)));
                // Tasks come back in the order they were inserted.
                var gorevler = Liste.Gorev(con, Firma + 1);
                Assert.Equal(new[] { "Yedek al", "Kasa say" }, gorevler.Select(g => g.Gorev));
                // GorevTamamla returns the id of the task it completed.
                foreach (var g in gorevler) Assert.Equal(g.Id, Ekle.GorevTamamla(con, g.Id, Firma + 1, true));
                // After completion only the Surekli task is still listed, now marked done with
                // today's date.
                var kalan = Liste.Gorev(con, Firma + 1).Single();
                Assert.Equal("Kasa say", kalan.Gorev);
                Assert.True(kalan.Yapildi);
                Assert.Equal(DateTime.Today, kalan.YapilmaTarihi.Date);
                // A firm with no tasks gives an empty list.
                Assert.Empty(Liste.Gorev(con, Firma + 2));
            }
        }

        [Fact]
        public void Lisans_sunucusu_her_zaman_reddeder()
        {
            using (var con = Merkez())
            {
                // The server refuses every licence: Lisans returns null and sets LisansSilinmis.
                Global.LisansSilinmis = false;
                Assert.Null(Bilgi.Lisans(con, 2, "20000-DENEME"));
                Assert.True(Global.LisansSilinmis);
            }
        }

        [Fact]
        public void Ag_yardimcilari_cevrimici_ve_cevrimdisi()
        {
            ServicePointManager.DnsRefreshTimeout = 0; // each request looks its host name up again
            // With names resolving, the online date, net time, host name and IPv4 local address
            // all match this machine, and the external address lookup answers with the loopback
            // address.
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Tarih.OnlineCek());
            Assert.True(Math.Abs((Genel.NetSaati() - DateTime.Now).TotalMinutes) < 1);
            Assert.Equal("127.0.0.1", Genel.ExternalOgren().Trim());
            Assert.True(Genel.InternetVar());
            Assert.Equal(Dns.GetHostName(), Genel.BilgisayarAdiOgren());
            Assert.True(IPAddress.Parse(Genel.LocalIpOgren()).AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);

            // Without a network: the names stop resolving (only in the test command's own mount namespace,
            // where /etc/hosts is a copy of the run's own).
            Assert.True(Environment.GetEnvironmentVariable("TESTS_NETNS") == "1", "run through bash tests/run");
            // The hosts file is replaced with one listing only localhost and this machine's name,
            // so outside names stop resolving while local lookups still work; the finally block
            // writes the saved text back.
            string hosts = File.ReadAllText("/etc/hosts");
            File.WriteAllText("/etc/hosts", "127.0.0.1 localhost " + Dns.GetHostName() + "\n");
            try
            {
                // Offline, OnlineCek returns NetYok, ExternalOgren a readable message, InternetVar
                // false, and NetSaati throws instead of returning a time.
                Assert.Equal("NetYok", Tarih.OnlineCek());
                Assert.Equal("Internet Bağlantısı Yok", Genel.ExternalOgren());
                Assert.False(Genel.InternetVar());
                Assert.ThrowsAny<Exception>(() => Genel.NetSaati());
            }
            finally
            {
                File.WriteAllText("/etc/hosts", hosts);
            }
        }
    }
}
