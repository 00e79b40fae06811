/*
 * Unit tests for the Lib helpers that need no database: SQL literal formatting, input range
 * checks, EAN-13 barcodes, report percentages, date boundaries, log files, scale line parsing and
 * hardware serial lookups. Several tests change static settings on Ayar or Tem and leave them
 * changed, so later tests set what they need first. Private scale parsing is reached by reflection
 * instead of through a serial port.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Lib;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Formatting and validation helpers that turn values into SQL literal text and check user
    /// input.
    /// </summary>
    public class FormatTests
    {
        [Fact]
        public void Sayi_yazi_ve_tarih_bicimleri()
        {
            // Fyt rounds to three decimals and prints with a dot, so 1.23456 becomes 1.235; Dec
            // keeps five places, and a value below that precision prints as plain 0.
            Assert.Equal("1.235", Format.Fyt(1.23456m));
            Assert.Equal("1.23457", Format.Dec(1.2345678m));
            Assert.Equal("0", Format.Dec(0.000001m));
            // Str trims the text, drops single quotes and wraps it as an N'' Unicode literal; null
            // gives an empty literal rather than NULL.
            Assert.Equal("N'its'", Format.Str(" it's "));
            Assert.Equal("N''", Format.Str(null));
            Assert.Equal("ab", Format.Yazi("a'b"));
            // Trh quotes the value and adds the time only when the flag is true; the default
            // DateTime is written as unquoted NULL.
            Assert.Equal("'2026-03-05 14:20:00'", Format.Trh(new DateTime(2026, 3, 5, 14, 20, 0), true));
            Assert.Equal("'2026-03-05'", Format.Trh(new DateTime(2026, 3, 5, 14, 20, 0), false));
            Assert.Equal("NULL", Format.Trh(new DateTime(), true));
            // The string converters trim their input and return 0 for unreadable or null input
            // instead of throwing.
            Assert.Equal(12, Format.StringToInt(" 12 "));
            Assert.Equal(0, Format.StringToInt("x"));
            Assert.Equal(0, Format.StringToDecimal(null));
            Assert.Equal(0, Format.Int("x"));
        }

        [Fact]
        public void Genel_kontrolleri_sinirlari_uygular()
        {
            // DecimalKontrol accepts only values above zero up to 999999; the Sıfırlı variant also
            // admits zero but still rejects negatives.
            Assert.True(Genel.DecimalKontrol("999999"));
            Assert.False(Genel.DecimalKontrol("0"));
            Assert.False(Genel.DecimalKontrol("1000000"));
            Assert.False(Genel.DecimalKontrol(null));
            Assert.True(Genel.DecimalKontrolSıfırlı("0"));
            Assert.False(Genel.DecimalKontrolSıfırlı("-1"));
            // KdvKontrol accepts only certain whole rates: 18 passes, while 19, negatives and
            // fractions fail.
            Assert.True(Genel.KdvKontrol("18"));
            Assert.False(Genel.KdvKontrol("19"));
            Assert.False(Genel.KdvKontrol("-1"));
            Assert.False(Genel.KdvKontrol("8.5"));
            Assert.True(Genel.PrimKontrol("100"));
            Assert.False(Genel.PrimKontrol("101"));
            // PrimKontrol allows at most 100 and treats a missing value as valid.
            Assert.True(Genel.PrimKontrol(null));
            Assert.True(Genel.IntKontrol("0"));
            Assert.False(Genel.IntKontrol("-1"));
            Assert.False(Genel.IntKontrol("x"));
        }

        [Fact]
        public void BarkodOlustur_EAN13_kontrol_hanesini_ekler()
        {
            // EAN-13 check digit: for 123456789012 the odd positions sum to 26 and the even ones
            // to 22, tripled to 66, giving 92, so 8 makes a multiple of ten. A 13-digit input has
            // its last digit recomputed, and short or non-digit input gives an empty string.
            Assert.Equal("1234567890128", Genel.BarkodOlustur("123456789012"));
            Assert.Equal("1234567890128", Genel.BarkodOlustur("1234567890120"));
            Assert.Equal("2000000000107", Genel.BarkodOlustur("200000000010"));
            // The leading zero survives in the result.
            Assert.Equal("0123456789012", Genel.BarkodOlustur("012345678901"));
            Assert.Equal("", Genel.BarkodOlustur("12345"));
            Assert.Equal("", Genel.BarkodOlustur("abc"));
        }

        [Fact]
        public void Yuzdele_ayarsizken_yuzde_30_alir()
        {
            // A zero percentage counts as unset, so the first call stores 30: 200 gives 60, and
            // IntYuzdele(7) gives 7 × 30 / 100 = 2.1, truncated to 2.
            Ayar.SRaporYuzde = 0;
            Assert.Equal(60m, Genel.DecimalYuzdele(200m));
            Assert.Equal(30, Ayar.SRaporYuzde);
            Assert.Equal(2, Genel.IntYuzdele(7));
            // Once set, the stored percentage is used as is: half of 200 is 100.
            Ayar.SRaporYuzde = 50;
            Assert.Equal(100m, Genel.DecimalYuzdele(200m));
        }
    }

    /// <summary>
    /// Date helpers that snap a moment to a day, week, month or year boundary.
    /// </summary>
    public class TarihTests
    {
        [Fact]
        public void Gun_hafta_ay_ve_yil_basi()
        {
            var t = new DateTime(2026, 3, 5, 14, 20, 30);
            Assert.Equal(new DateTime(2026, 3, 5), Tarih.GunBasi(t));
            Assert.Equal(new DateTime(2026, 3, 1), Tarih.AyBasi(t));
            // GunSonu ends the day at 23:59 with zero seconds, not at the last second.
            Assert.Equal(new DateTime(2026, 3, 5, 23, 59, 0), Tarih.GunSonu(t));
            Assert.Equal(new DateTime(DateTime.Today.Year, 1, 1), Tarih.YilBasi());
            // EzeldenBeri and Ezel both return the same fixed earliest date.
            Assert.Equal(new DateTime(1992, 1, 1), Tarih.EzeldenBeri());
            Assert.Equal(new DateTime(1992, 1, 1), Tarih.Ezel());
            // Simdi takes its date from the argument and its time from the clock; the hour is read
            // before and after the call so the check still holds if the hour turns meanwhile.
            int once = DateTime.Now.Hour;
            var simdi = Tarih.Simdi(new DateTime(2020, 2, 3));
            int sonra = DateTime.Now.Hour;
            Assert.Equal(new DateTime(2020, 2, 3), simdi.Date);
            Assert.True(simdi.Hour == once || simdi.Hour == sonra);
        }

        [Fact]
        public void HaftaBasi_pazartesidir()
        {
            // Weeks start on Monday and the time of day is kept: a Sunday goes back six days, a
            // Wednesday two, and a Monday stays put.
            Assert.Equal(new DateTime(2026, 12, 7, 10, 0, 0), Tarih.HaftaBasi(new DateTime(2026, 12, 13, 10, 0, 0)));
            Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 0), Tarih.HaftaBasi(new DateTime(2026, 12, 16, 10, 0, 0)));
            Assert.Equal(new DateTime(2026, 12, 14), Tarih.HaftaBasi(new DateTime(2026, 12, 14)));
        }

        [Fact]
        public void StringToTarih_okunamayinca_1992_8_7_verir()
        {
            Assert.Equal(new DateTime(2026, 3, 5), Tarih.StringToTarih("2026-03-05"));
            // Unreadable text falls back to a fixed date instead of throwing.
            Assert.Equal(new DateTime(1992, 8, 7), Tarih.StringToTarih("tarih degil"));
        }
    }

    public class LogTests
    {
        [Fact]
        public void Loglar_dosyaya_satir_ekler()
        {
            // A fresh GUID makes the message unique, so the last line of each log proves this call
            // wrote it.
            string iz = "deneme " + Guid.NewGuid();
            Assert.True(Log.YazTxt(iz));
            Assert.True(Log.YazHg(iz));
            // Both logs are read back as Windows-1254 text; each line ends with a space and the
            // message, and whatever comes before that is not checked.
            var enc = Encoding.GetEncoding("windows-1254");
            Assert.EndsWith(" " + iz, File.ReadAllLines("C:\\TalvaDexLog.txt", enc).Last());
            Assert.EndsWith(" " + iz, File.ReadAllLines("C:\\HuginLog.txt", enc).Last());
        }
    }

    public class TemTests
    {
        /// <summary>
        /// Sets the scale model, seeds Tem.Oku with a marker and feeds one line to the private
        /// static Dinledim by reflection; if the marker comes back, the line was ignored.
        /// </summary>
        static string Oku(string model, string satir)
        {
            Ayar.TeraziModel = model;
            Tem.Oku = "onceki";
            typeof(Tem).GetMethod("Dinledim", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { satir });
            return Tem.Oku;
        }

        public TemTests() { if (Ayar.TeraziPort == null) Ayar.TeraziPort = "COM1"; }

        [Fact]
        public void Terazi_modellerinin_satirlari_okunur()
        {
            // Negative readings come out as 0.000, and lines without a weight leave the previous
            // value; the TNT015 model takes a weight only from lines marked ST, so a US line also
            // gives 0.000.
            Assert.Equal("1.234", Oku("TEM EGE NT", "+  1.234kg"));
            Assert.Equal("0.000", Oku("TEM EGE NT", "-  0.500kg"));
            Assert.Equal("onceki", Oku("TEM EGE NT", "ST,GS"));
            Assert.Equal("01.235", Oku("TEM TNT015", "ST,GS,+  01.235kg"));
            Assert.Equal("0.000", Oku("TEM TNT015", "US,GS,+  01.235kg"));
            // WINTEC and CAS lines keep the digits as sent, leading zero included, and a CAS line
            // whose weight is not a number is ignored.
            Assert.Equal("01.250", Oku("WINTEC", "WGT: 01.250 P"));
            Assert.Equal("0.000", Oku("WINTEC", "WGT:-01.250 P"));
            Assert.Equal("1.250", Oku("CAS ER JR", "S 1.250 kg"));
            Assert.Equal("0.000", Oku("CAS ER JR", "S-1.250 kg"));
            Assert.Equal("onceki", Oku("CAS ER JR", "S FFF kg  "));
        }

        [Fact]
        public void Dinle_yalniz_COM_portlarini_acar()
        {
            // Dinle returns false here and leaves devam false; a port name that is not a COM port
            // is refused as well.
            Ayar.TeraziPort = "COM1";
            Assert.False(Tem.Dinle());
            Assert.False(Tem.devam);
            Ayar.TeraziPort = "/dev/ttyUSB0";
            Assert.False(Tem.Dinle());
            // Restores the port name for the other tests in this class.
            Ayar.TeraziPort = "COM1";
        }
    }

    public class SeriNoTests
    {
        [Fact]
        public void WMI_olmayinca_bos_doner()
        {
            // Without WMI the serial lookups return empty strings rather than throwing.
            Assert.Equal("", Genel.CPUSeriNoCek());
            Assert.Equal("", Genel.IslemciIlkUcHarf());
            Assert.Equal("", Genel.HDDSeriNoCek());
        }
    }
}
