/*
 * Tests for Reg, which keeps the program's settings as strings in the current user's registry
 * hive, and for its licence records. Readers that find no value write a default and return it, and
 * some writers replace values outside a range.
 */
using System;
using System.IO;
using System.Text;
using EvtaVel;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class RegTests
    {
        /// <summary>
        /// Deletes the whole settings tree; false keeps it from throwing when the tree is absent.
        /// </summary>
        static void AyarlariSil() => Registry.CurrentUser.CreateSubKey("Software").DeleteSubKeyTree("VelroZo", false);

        [Fact]
        public void Ayarlar_kaydedilir_ve_okunur()
        {
            Assert.True(Reg.Kaydet("Deneme", "abc"));
            Assert.Equal("abc", Reg.Oku("Deneme"));
            Assert.True(Reg.KaydetYazici("Fis", "POS-80"));
            Assert.Equal("POS-80", Reg.OkuYazici("Fis"));
            Assert.True(Reg.KaydetDizayn("Etiket", "58mm"));
            Assert.Equal("58mm", Reg.OkuDizayn("Etiket"));
            // KlasorKaydet writes into a named subkey, so a value saved under Yazici reads back
            // through OkuYazici.
            Assert.True(Reg.KlasorKaydet("Yazici", "Rapor", "A4"));
            Assert.Equal("A4", Reg.OkuYazici("Rapor"));
            Assert.True(Reg.SqlKaydet("SQLData", "posdb"));
            Assert.Equal("posdb", Reg.OkuSQL("SQLData"));
            Assert.True(Reg.Kaydet("AktifFiyatId", "3"));
            Assert.Equal("3", Reg.AktifFiyatIdOku());
            Assert.Equal("yok", Reg.SqlVarmi());
        }

        [Fact]
        public void SunucuGun_10_ustunu_2_yapar()
        {
            // Writing SunucuGun above 10 stores 2, while 10 itself is kept; non-numeric text is
            // stored as sent, but SunucuGun() then returns 2 and writes 2 back.
            Reg.Kaydet("SunucuGun", "15");
            Assert.Equal("2", Reg.Oku("SunucuGun"));
            Reg.Kaydet("SunucuGun", "10");
            Assert.Equal("10", Reg.Oku("SunucuGun"));
            Assert.Equal(10, Reg.SunucuGun());
            Reg.Kaydet("SunucuGun", "abc");
            Assert.Equal("abc", Reg.Oku("SunucuGun"));
            Assert.Equal(2, Reg.SunucuGun());
            Assert.Equal("2", Reg.Oku("SunucuGun"));
        }

        [Fact]
        public void Okunamayan_degerler_varsayilanla_yazilir()
        {
            // Each test step starts from a deleted tree; OkuSQL then stores and returns an empty
            // string, and AktifFiyatIdOku stores and returns 1.
            AyarlariSil();
            Assert.Equal(10, Reg.IntOku("KasaNo"));
            Assert.Equal(1, Reg.IntOku("KasaNo"));

            AyarlariSil();
            Assert.Equal("", Reg.OkuSQL("SQLServer"));
            Assert.Equal("", Registry.CurrentUser.OpenSubKey(@"Software\VelroZo\SQL").GetValue("SQLServer"));

            AyarlariSil();
            Assert.Equal("1", Reg.AktifFiyatIdOku());
            Assert.Equal("1", Reg.Oku("AktifFiyatId"));
        }

        [Fact]
        public void Ayar_bayragi_yalniz_1_ise_dogrudur()
        {
            // Only the text 1 reads as true; 2 or any other word reads as false.
            Reg.KaydetAyar("Dokunmatik", true);
            Assert.True(Reg.OkuAyar("Dokunmatik"));
            Reg.KaydetAyar("Dokunmatik", false);
            Assert.False(Reg.OkuAyar("Dokunmatik"));
            Reg.Kaydet("Dokunmatik", "2");
            Assert.False(Reg.OkuAyar("Dokunmatik"));
            Reg.Kaydet("Dokunmatik", "evet");
            Assert.False(Reg.OkuAyar("Dokunmatik"));
        }

        [Fact]
        public void Lisans_kayitlari_yazilir_ve_okunur()
        {
            // Made-up values only: no key is made here.
            Assert.True(Reg.LisansVer(0, "ABC", "DENEME-ANAHTAR"));
            Assert.Equal("DENEME-ANAHTAR", Reg.OkuAnahtar());
            // LisansOku returns a string derived from the stored prefix rather than the prefix
            // itself, and LisansVer also writes a text file of #-separated fields.
            Assert.Equal("ABC65F", Reg.LisansOku());
            Assert.Equal("ABC#5#0#", File.ReadAllText("C:\\Windows\\Windows.Codecs.txt", Encoding.GetEncoding("windows-1254")).Trim());
            // NoNetSayiOgren returns 0 for a prefix with no record, and after a grant of 120 it
            // returns 119.
            Assert.Equal(49, Lib.Log.NoNetSayiOgren("ABC"));
            Assert.Equal(0, Lib.Log.NoNetSayiOgren("XYZ"));

            Assert.True(Reg.LisansVer(120, "ABC", "DENEME-ANAHTAR"));
            Assert.Equal(119, Lib.Log.NoNetSayiOgren("ABC"));

            // LisansDusur changes what LisansOku returns.
            Assert.True(Reg.LisansDusur());
            Assert.Equal("12B165F", Reg.LisansOku());
        }
    }
}
