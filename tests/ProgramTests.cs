/*
 * UI tests for the EvtaVel startup and its connection form. Each test runs its forms through
 * Ekran.Calistir, whose returned strings are compared with message texts such as Hata!. Settings
 * live in the registry through Reg, and AyarlariOku copies them into Reg's static fields the way a
 * restart would, so a test that saves must call it before opening the main form. Sunucu supplies a
 * reachable server and fresh databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvtaVel;
using Xunit;

namespace Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Finds a top-level control by name, giving null when there is none.
        /// </summary>
        static Control Alan(Form f, string ad) => f.Controls[ad];

        /// <summary>
        /// Runs the private static Program.Main and returns the type name of the first visible
        /// connection or main form, or null if neither appears.
        /// </summary>
        static string Baslat()
        {
            string acilan = null;
            Ekran.Calistir(k =>
            {
                EventHandler bosta = null;
                // Idle fires once the message loop is waiting, so the form is already shown; the
                // handler unhooks itself before closing it so only the first form is recorded.
                bosta = (s, e) =>
                {
                    var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => (x is frmBaglanti || x is frmAnaSayfa) && x.Visible);
                    if (f == null) return;
                    acilan = f.GetType().Name;
                    Application.Idle -= bosta;
                    f.Close();
                };
                Application.Idle += bosta;
                typeof(frmBaglanti).Assembly.GetType("EvtaVel.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            });
            return acilan;
        }

        /// <summary>
        /// Show comes first, so the form's Load runs before the fields are set and cannot overwrite
        /// them; the caller disposes the form.
        /// </summary>
        static frmBaglanti Doldur(string sunucu, string kullanici, string parola, string vt)
        {
            var f = new frmBaglanti();
            f.Show();
            Alan(f, "cmbSqlSunucu").Text = sunucu;
            Alan(f, "txtSqlKullanici").Text = kullanici;
            Alan(f, "txtSqlParola").Text = parola;
            Alan(f, "cmbSqlVeriTabanı").Text = vt;
            return f;
        }

        /// <summary>
        /// Clicks Test with an empty database name and returns what Ekran.Calistir collected.
        /// </summary>
        static List<string> TestTikla(string sunucu, string kullanici, string parola) =>
            Ekran.Calistir(k => { using (var f = Doldur(sunucu, kullanici, parola, "")) ((Button)Alan(f, "btnTest")).PerformClick(); });

        static void AyarlariOku()
        {
            // What the restart after Save reads into Reg's static fields.
            Reg.sqlsunucu = Reg.OkuSQL("SQLServer");
            Reg.sqlkullanici = Reg.OkuSQL("SQLUser");
            Reg.sqlparola = Reg.OkuSQL("SQLPass");
            Reg.sqldata = Reg.OkuSQL("SQLData");
        }

        [Fact]
        public void Baslangic_SQL_bayragi_1_ise_ana_ekrani_degilse_baglanti_formunu_acar()
        {
            // A fresh database is created, and its four connection values are saved and loaded
            // before Main runs.
            using (var con = Sunucu.YeniVeritabani())
            {
                Reg.SqlKaydet("SQLServer", Sunucu.Adres);
                Reg.SqlKaydet("SQLUser", Sunucu.Kullanici);
                Reg.SqlKaydet("SQLPass", Sunucu.Parola);
                Reg.SqlKaydet("SQLData", con.Database);
                AyarlariOku();
            }
            // With the SQL flag off Main opens the connection form; with it on, the main form.
            Reg.KaydetAyar("SQL", false);
            Assert.Equal("frmBaglanti", Baslat());
            Reg.KaydetAyar("SQL", true);
            Assert.Equal("frmAnaSayfa", Baslat());
        }

        [Fact]
        public void Test_dugmesi_baglantiyi_dener_eksik_alanda_uyarir()
        {
            // Test needs server, user and password but not the database: a good login gives
            // Tebrikler!, a wrong password Hata!, and any empty field Eksik Bilgiler.
            Assert.Equal(new[] { "Tebrikler!" }, TestTikla(Sunucu.Adres, Sunucu.Kullanici, Sunucu.Parola));
            Assert.Equal(new[] { "Hata!" }, TestTikla(Sunucu.Adres, Sunucu.Kullanici, "yanlis"));
            Assert.Equal(new[] { "Eksik Bilgiler" }, TestTikla("", Sunucu.Kullanici, Sunucu.Parola));
            Assert.Equal(new[] { "Eksik Bilgiler" }, TestTikla(Sunucu.Adres, "", Sunucu.Parola));
            Assert.Equal(new[] { "Eksik Bilgiler" }, TestTikla(Sunucu.Adres, Sunucu.Kullanici, ""));
        }

        [Fact]
        public void Kaydet_dort_degeri_ve_bayragi_yazar_eksik_alanda_hicbir_sey_yapmaz()
        {
            Reg.KaydetAyar("SQL", false);
            var kutular = Ekran.Calistir(k =>
            {
                // With the database name empty, Save shows nothing and writes nothing: neither the
                // flag nor the server value changes.
                using (var f = Doldur("sunucu-eksik", "k", "p", ""))
                    ((Button)Alan(f, "btnKaydet")).PerformClick();
            });
            Assert.Empty(kutular);
            Assert.False(Reg.OkuAyar("SQL"));
            Assert.NotEqual("sunucu-eksik", Reg.OkuSQL("SQLServer"));

            bool kaydedildi = false;
            Ekran.Calistir(k =>
            {
                // RegKaydet is invoked directly; it trims the server name and returns true once
                // all four values and the flag are written.
                using (var f = Doldur(" 127.0.0.1,1 ", "kullanici", "parola", "vt"))
                    kaydedildi = (bool)typeof(frmBaglanti).GetMethod("RegKaydet", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, null);
            });
            Assert.True(kaydedildi);
            Assert.Equal("127.0.0.1,1", Reg.OkuSQL("SQLServer"));
            Assert.Equal("kullanici", Reg.OkuSQL("SQLUser"));
            Assert.Equal("parola", Reg.OkuSQL("SQLPass"));
            Assert.Equal("vt", Reg.OkuSQL("SQLData"));
            Assert.True(Reg.OkuAyar("SQL"));
        }

        [Fact]
        public void Ana_ekran_kayitli_ayarlarla_baglanir()
        {
            string vt;
            using (var con = Sunucu.YeniVeritabani()) vt = con.Database;
            Ekran.Calistir(k =>
            {
                using (var f = Doldur(Sunucu.Adres, Sunucu.Kullanici, Sunucu.Parola, vt))
                    typeof(frmBaglanti).GetMethod("RegKaydet", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, null);
            });
            // The main form reads Reg's static fields, so they are loaded from the registry first.
            AyarlariOku();
            string baslik = null;
            var kutular = Ekran.Calistir(k => { using (var f = new frmAnaSayfa()) { f.Show(); baslik = f.Text; } });
            Assert.Empty(kutular);
            // On success the title shows both server and database; with a missing database the
            // form reports Hata! instead.
            Assert.Contains(Sunucu.Adres, baslik);
            Assert.Contains(vt, baslik);

            Reg.sqldata = "olmayan_vt";
            kutular = Ekran.Calistir(k => { using (var f = new frmAnaSayfa()) f.Show(); });
            Assert.Equal(new[] { "Hata!" }, kutular);
        }
    }
}
