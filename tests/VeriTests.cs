/*
 * Tests the Lib data layer against a fresh database for each test. Each fact opens a database from
 * Sunucu.YeniVeritabani and writes rows through Ekle and the local Urun, Fis and Satir helpers. It
 * then checks what Liste, Bilgi, Yetki, Doldur, Sil and Genel read back. Ids are asserted as 1, 2,
 * 3 because each test starts on a new database, so the first identity values are known. Receipts
 * are written without a date and are expected inside today's Bas to Son window, while Ekle.Fatura
 * is used wherever a row needs a chosen date.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Lib;
using Xunit;

namespace Tests
{
    public class VeriTests
    {
        /// <summary>
        /// Day boundaries are computed once, when the class loads. Report and list queries take
        /// this window, and the rows the tests create now are expected to fall inside it.
        /// </summary>
        static readonly DateTime Bas = Tarih.GunBasi(DateTime.Now), Son = Tarih.GunSonu(DateTime.Now);

        /// <summary>
        /// Creates an active product with VAT 18 and a purchase price of half the sale price, and
        /// returns the id Ekle.Urun hands back. The profit figures in Raporlar_tarih_araliginda
        /// rest on that half: a sale price of 4 gives a cost of 2.
        /// </summary>
        static int Urun(SqlConnection con, string ad, int kategori, string barkod, decimal fiyat, bool dokunmatik = false, int plu = 0, int minimal = 0) =>
            Ekle.Urun(con, new frUrun { Ad = ad, Aktif = true, KategoriId = kategori, Dokunmatik = dokunmatik, SatisFiyat = fiyat, AlisFiyat = fiyat / 2, Barkod = barkod, KdvOrani = 18, PluNo = plu, Minimal = minimal });

        /// <summary>
        /// Inserts an active receipt of the given type with no date set and an empty description
        /// and invoice number. The user defaults to 1, and the customer and bonus customer default
        /// to 0.
        /// </summary>
        static int Fis(SqlConnection con, int tip, int kullanici = 1, int cari = 0, int bonusCari = 0) =>
            Ekle.Fis(con, new frFis { Aktif = true, KullaniciId = kullanici, CariId = cari, BonusCariId = bonusCari, Tip = tip, Aciklama = "", FaturaNo = "" });

        /// <summary>
        /// Adds a receipt line at VAT 18. Quantities may be negative, as the type-7 return lines
        /// use, and satici records the seller that Liste.BonusFaizi filters on.
        /// </summary>
        static int Satir(SqlConnection con, int fis, int urun, decimal miktar, decimal fiyat, int satici = 0) =>
            Ekle.FisDetay(con, new frFisDetay { Aktif = true, FisId = fis, UrunId = urun, Miktar = miktar, Fiyat = fiyat, KdvYuzde = 18, SaticiId = satici });

        /// <summary>
        /// Fills a throwaway ComboBox through Doldur.Combo and returns its DataSource cast to the
        /// list type the caller names. The assert fails the test if filling reports false.
        /// </summary>
        static IList<T> Kaynak<T>(SqlConnection con, DoldurTipi tip)
        {
            var cbb = new ComboBox();
            Assert.True(Doldur.Combo(con, cbb, tip));
            return (IList<T>)cbb.DataSource;
        }

        [Fact]
        public void Kullanicilar_eklenir_listelenir_ve_parolayla_bulunur()
        {
            using (var con = Sunucu.YeniVeritabani())
            {
                // Passing 0 as the id inserts a user and returns the new identity, so the four
                // users get ids 1 to 4.
                Assert.Equal(1, Ekle.Kullanici(con, 0, "Admin", "1111", true, 0));
                Assert.Equal(2, Ekle.Kullanici(con, 0, "Satıcı", "2222", true, 10));
                Assert.Equal(3, Ekle.Kullanici(con, 0, "Kassir", "3333", true, 0));
                Assert.Equal(4, Ekle.Kullanici(con, 0, "Pasif", "4444", false, 5));
                // A non-zero id updates that user in place. The same id comes back, and the new
                // name and commission of 20 replace the old ones.
                Assert.Equal(2, Ekle.Kullanici(con, 2, "Satıcı Əli", "2222", true, 20));

                // The inactive user is left out and the rest come in id order.
                Assert.Equal(new[] { "Admin", "Satıcı Əli", "Kassir" }, Liste.Kullanici(con).Select(k => k.Ad));
                // Only the active user with a non-zero commission counts as a seller. The inactive
                // user with commission 5 is not listed.
                Assert.Equal(new[] { 2 }, Liste.Satici(con).Select(k => k.Id));
                Assert.Equal(20, Bilgi.Kullanici(con, 2).PrimYuzde);
                Assert.Equal("Kassir", Bilgi.Kullanici(con, "3333").Ad);
                // Looking up by password returns null both for an inactive user's password and for
                // a password nobody has.
                Assert.Null(Bilgi.Kullanici(con, "4444"));
                Assert.Null(Bilgi.Kullanici(con, "yanlis"));
                Assert.Equal("Admin", Bilgi.KullaniciAdmin(con).Ad);
                // The user combo starts with a Hamısı entry and leaves out user 1, unlike
                // Liste.Kullanici.
                Assert.Equal(new[] { "Hamısı", "Satıcı Əli", "Kassir" }, Kaynak<frKullanici>(con, DoldurTipi.Kullanici).Select(k => k.Ad));
                // The seller combo lists users 2 and 3. It includes the zero-commission user that
                // Liste.Satici drops and still omits user 1.
                Assert.Equal(new[] { 2, 3 }, Kaynak<frKullanici>(con, DoldurTipi.Satici).Select(k => k.Id));
            }
        }

        [Fact]
        public void Yetkiler_toparlanir_cekilir_ve_gorulur()
        {
            using (var con = Sunucu.YeniVeritabani())
            {
                int k = Ekle.Kullanici(con, 0, "Kassir", "1", true, 0);
                int diger = Ekle.Kullanici(con, 0, "Yeni", "2", true, 0);
                // Toparla gives the user 15 permission rows, and calling it again still yields 15,
                // so a repeat adds no duplicates.
                Assert.Equal(15, Yetki.Toparla(con, k).Count);
                Assert.Equal(15, Liste.Yetki(con, k).Count);
                Assert.Equal(15, Yetki.Toparla(con, k).Count);
                Assert.Equal(15, Bilgi.Yetki(con, k).Count);
                // Freshly gathered permissions are all off.
                Assert.All(Bilgi.Yetki(con, k), y => Assert.False(y.Durum));

                var z = Liste.Yetki(con, k).Single(y => y.Ad == "Z-Hesabatı");
                z.Durum = true;
                // Saving an existing permission row updates it and returns its own id.
                Assert.Equal(z.Id, Ekle.Yetki(con, z));
                // YetkiCek loads the user's rows into static flags on Yetki. The Z report flag
                // turns on while the receipt-delete flag stays off. These flags are shared by
                // every test in the process.
                Assert.True(Yetki.YetkiCek(con, k));
                Assert.True(Yetki.ZRaporu);
                Assert.False(Yetki.FisSil);
                Assert.True(Yetki.YetkiGor(con, k));

                // For a user on whom Toparla never ran there are no rows, so YetkiGor and YetkiCek
                // both report false.
                Assert.False(Yetki.YetkiGor(con, diger));
                Assert.False(Yetki.YetkiCek(con, diger));
                Assert.Empty(Liste.Yetki(con, diger));
            }
        }

        [Fact]
        public void Kategoriler_eklenir_pasiflenir_bulunur_ve_silinir()
        {
            using (var con = Sunucu.YeniVeritabani())
            {
                int icki = Ekle.Kategori(con, "İçkilər"), meyve = Ekle.Kategori(con, "Meyvə");
                Assert.Equal(new[] { 1, 2 }, new[] { icki, meyve });
                // Deactivating returns one affected row. With false the list then holds only the
                // active category, while KategoriTumu with true still returns both.
                Assert.Equal(1, Ekle.KategoriPasif(con, meyve));
                Assert.Equal(new[] { "İçkilər" }, Liste.Kategori(con, false).Select(x => x.Ad));
                Assert.Equal(2, Liste.KategoriTumu(con, true).Count);
                Assert.Equal(1, Ekle.KategoriAktif(con, meyve));
                Assert.Equal(2, Liste.Kategori(con, true).Count);

                // The parameterless list is empty until products exist. It then holds only the
                // category that has a touch-screen product, so the category with a non-touch
                // product is missing.
                Assert.Empty(Liste.Kategori(con));
                Urun(con, "Çay", icki, "1", 2, dokunmatik: true);
                Urun(con, "Alma", meyve, "2", 1);
                Assert.Equal(new[] { icki }, Liste.Kategori(con).Select(x => x.Id));
                // KategoriKontrol yields exactly one product for the drinks category, which holds
                // one product.
                Assert.Single(Liste.KategoriKontrol(con, icki));
                Assert.Equal(meyve, Bilgi.KategoriBul(con, "Meyvə").Id);
                // An unknown category name gives null.
                Assert.Null(Bilgi.KategoriBul(con, "Yox"));

                // Deleting returns one affected row and removes the category from KategoriTumu as
                // well.
                Assert.Equal(1, Sil.Kategori(con, meyve));
                Assert.Equal(new[] { "İçkilər" }, Liste.KategoriTumu(con, true).Select(x => x.Ad));
            }
        }

        [Fact]
        public void Urunler_fiyat_stok_arama_ve_silme()
        {
            using (var con = Sunucu.YeniVeritabani())
            {
                // With no products, the next barcode and PLU start from fixed values. After the
                // inserts below both move past the highest existing ones; for example, PLU 7 makes
                // the next one 8.
                Assert.Equal("200000000011", Bilgi.MaxBarkod(con, false));
                Assert.Equal(1, Bilgi.PluGetir(con));
                int kat = Ekle.Kategori(con, "Ərzaq");
                int cay = Urun(con, "Çay", kat, "2000000000107", 2.5m, dokunmatik: true, minimal: 10);
                int seker = Urun(con, "Şəkər", kat, "2200000000107", 1.5m, plu: 7);
                Assert.Equal(new[] { 1, 2 }, new[] { cay, seker });
                // Ekle.Urun with a set Id updates that product and returns the same id.
                Assert.Equal(cay, Ekle.Urun(con, new frUrun { Id = cay, Ad = "Qara Çay", Aktif = true, KategoriId = kat, Dokunmatik = true, SatisFiyat = 2.5m, Barkod = "2000000000107", Minimal = 10 }));
                Assert.Equal("Qara Çay", Bilgi.Urun(con, cay).Ad);
                // UrunFiyat returns one affected row and changes the sale price.
                Assert.Equal(1, Ekle.UrunFiyat(con, 3.25m, cay));
                Assert.Equal(3.25m, Bilgi.UrunBulId(con, cay).SatisFiyat);
                // UrunAlis returns the product id and sets the purchase price and VAT rate
                // together.
                Assert.Equal(cay, Ekle.UrunAlis(con, cay, 1.2m, 8));
                Assert.Equal(1.2m, Bilgi.Urun(con, cay).AlisFiyat);
                Assert.Equal(8, Bilgi.Urun(con, cay).KdvOrani);

                // A purchase invoice of 10, a sale of 3 and a return of 1.
                int alis = Ekle.Fatura(con, new frFis { KullaniciId = 1, Tip = 3, Aciklama = "Alış", FaturaNo = "A-1", Tarih = DateTime.Now.AddMinutes(-2) });
                Satir(con, alis, cay, 10, 1.2m);
                Satir(con, Fis(con, 1), cay, 3, 3.25m);
                Satir(con, Fis(con, 7), cay, -1, 3.25m);
                // Stock is expected as purchases minus sales minus return quantities: 10 − 3 −
                // (−1) = 8, because the return's negative quantity adds back. A product with no
                // movements reports 0.
                Assert.Equal(8m, Bilgi.Stok(con, cay).Stok);
                Assert.Equal(0m, Bilgi.Stok(con, seker).Stok);
                // With true, the product at 0 stock is dropped; with false, every product comes
                // back.
                Assert.Equal(new[] { cay }, Liste.UrunlerStok(con, true).Select(u => u.Id));
                Assert.Equal(2, Liste.UrunlerStok(con, false).Count);
                // Only the product below its minimum is listed, with an order quantity of minimum
                // less stock: 10 − 8 = 2.
                var eksik = Liste.UrunlerMinimal(con).Single();
                Assert.Equal(2m, eksik.Siparis);
                // Movements come back in the order they were made, with the return as −1.
                Assert.Equal(new[] { 10m, 3m, -1m }, Liste.UrunHareket(con, cay).Select(h => h.Miktar));

                // Both products share the category, and passing 0 instead of the category id also
                // yields both. Passing 0 as the last argument yields none.
                Assert.Equal(2, Liste.Urunler(con, kat, 1).Count);
                Assert.Equal(2, Liste.Urunler(con, 0, 1).Count);
                Assert.Empty(Liste.Urunler(con, kat, 0));
                // Only the touch-screen product gets a button.
                Assert.Equal(new[] { cay }, Liste.UrunlerButon(con, kat).Select(u => u.Id));
                Assert.Equal("Ərzaq", Liste.UrunAra(con, "Çay").Single().Kategori);
                // Search also matches part of a barcode, so the shared ending finds both products.
                Assert.Equal(2, Liste.UrunAra(con, "00107").Count);
                // Only the product with a PLU number is listed.
                Assert.Equal(new[] { seker }, Liste.UrunPlu(con).Select(u => u.Id));
                Assert.Equal(seker, Bilgi.UrunPlu(con, 7).Id);
                // The first argument picks the lookup: 1 matches by barcode and 2 by name. An
                // unknown barcode gives null.
                Assert.Equal(cay, Bilgi.UrunBul(con, 1, "2000000000107", "").Id);
                Assert.Equal(seker, Bilgi.UrunBul(con, 2, "", "Şəkər").Id);
                Assert.Null(Bilgi.UrunBul(con, 1, "999", ""));
                // The boolean asks for each barcode series separately, and the expected next
                // values sit above this test's barcodes.
                Assert.Equal("2000000000117", Bilgi.MaxBarkod(con, false));
                Assert.Equal("2200000000117", Bilgi.MaxBarkod(con, true));
                Assert.Equal(8, Bilgi.PluGetir(con));

                // Deleting returns the product id, and the row is then gone.
                Assert.Equal(seker, Sil.Urun(con, seker));
                Assert.Null(Bilgi.Urun(con, seker));
                // Saving with Aktif false hides the product from search. UrunAktif turns it back
                // on and returns one affected row.
                Ekle.Urun(con, new frUrun { Id = cay, Ad = "Qara Çay", Aktif = false, KategoriId = kat, SatisFiyat = 3.25m, Barkod = "2000000000107" });
                Assert.Empty(Liste.UrunAra(con, "Çay"));
                Assert.Equal(1, Ekle.UrunAktif(con, cay));
            }
        }

        [Fact]
        public void Cari_ve_urun_adlari_harf_buyuklugune_bakmadan_bulunur()
        {
            using (var con = Sunucu.YeniVeritabani())
            {
                // The searches use lower-case text with Azerbaijani letters, so matching must
                // ignore letter case for customers and products alike.
                int cari = Ekle.Cari(con, 0, "Tural Məmmədov", "050", 1, "");
                int urun = Urun(con, "Şampun", 0, "1", 5);
                Assert.Equal(cari, Liste.CariAra(con, "tural məmmədov").Single().Id);
                Assert.Equal(urun, Liste.UrunAra(con, "şampun").Single().Id);
            }
        }

        [Fact]
        public void Cariler_ve_bonus()
        {
            using (var con = Sunucu.YeniVeritabani())
            {
                // Before any bonus card exists, the highest bonus barcode has a fixed starting
                // value. Once a card is stored, the call reports that card's number.
                Assert.Equal(9202612000000m, Bilgi.BonusMaxBarkod(con));
                int ali = Ekle.Cari(con, 0, "Əli", "050", 1, "");
                int bonus = Ekle.Cari(con, 0, "Bonus Müştəri", "051", 1, "9202612000001");
                // Ekle.Cari with an existing id updates that customer and returns the same id.
                Assert.Equal(ali, Ekle.Cari(con, ali, "Əli Vəli", "055", 2, ""));
                Assert.Equal("055", Bilgi.Cari(con, ali).Telefon);
                Assert.Equal(bonus, Bilgi.BonusCari(con, "9202612000001").Id);
                Assert.Equal(9202612000001m, Bilgi.BonusMaxBarkod(con));
                Assert.Single(Liste.CariAra(con, "Əli Vəli"));
                Assert.Empty(Liste.CariAra(con, "Yox"));
                // The customer combo lists Hamısı and the non-bonus customer only. The Hepsisiz
                // variant drops the Hamısı entry.
                Assert.Equal(new[] { "Hamısı", "Əli Vəli" }, Kaynak<frKullanici>(con, DoldurTipi.Cari).Select(c => c.Ad));
                Assert.Equal(new[] { ali }, Kaynak<frKullanici>(con, DoldurTipi.CariHepsisiz).Select(c => c.Id));

                // Liste.BonusCari's example: lines of 200 and 50 at 5 percent, less a type-3 payment of 10, leave 2.5.
                int fis = Fis(con, 1, bonusCari: bonus);
                Satir(con, fis, 1, 1, 200);
                Satir(con, fis, 1, 2, 25);
                // The expected 2.5 holds only if this type-7 return is left out, because counting
                // −40 at 5 percent would take off another 2.
                Satir(con, Fis(con, 7, bonusCari: bonus), 1, -1, 40);
                Ekle.Odeme(con, new frOdeme { FisId = fis, Tutar = 10, OdemeTipiId = 3 });
                Assert.Equal(2.5m, Bilgi.BonusCari(con, bonus, 5));
                // Both calls agree. With Tumu the bonus customer is listed, and the other filter
                // also lists them while their bonus is above zero.
                Assert.Equal(2.5m, Liste.BonusCari(con, 5, "Tumu").Single().Bonus);
                Assert.Equal(new[] { bonus }, Liste.BonusCari(con, 5, "").Select(c => c.Id));
                // A further payment of 2.5 uses up the bonus, so the filtered list empties while
                // Tumu still shows the customer at 0.
                Ekle.Odeme(con, new frOdeme { FisId = fis, Tutar = 2.5m, OdemeTipiId = 3 });
                Assert.Empty(Liste.BonusCari(con, 5, ""));
                Assert.Equal(0m, Liste.BonusCari(con, 5, "Tumu").Single().Bonus);
                // A cancelled receipt's bonus payment no longer counts, in either call.
                int iptal = Fis(con, 1, bonusCari: bonus);
                Satir(con, iptal, 1, 1, 20);
                Ekle.Odeme(con, new frOdeme { FisId = iptal, Tutar = 1, OdemeTipiId = 3 });
                Sil.FisPasif(con, iptal);
                Assert.Equal(0m, Liste.BonusCari(con, 5, "Tumu").Single().Bonus);
                Assert.Equal(0m, Bilgi.BonusCari(con, bonus, 5));

                int borc = Fis(con, 1, cari: ali);
                Satir(con, borc, 1, 3, 10);
                // The customer's balance is expected as sales less the type-1 payment: 3 × 10 − 10
                // = 20.
                Ekle.Odeme(con, new frOdeme { FisId = borc, Tutar = 10, CariId = ali, OdemeTipiId = 1 });
                // With 0 both customers are listed, and with a customer id only that one. After
                // CariPasif the unfiltered list drops the inactive customer.
                Assert.Equal(2, Liste.Cari(con, 0).Count);
                Assert.Equal(20m, Liste.Cari(con, ali).Single().Bakiye);
                Assert.Equal(1, Ekle.CariPasif(con, ali));
                Assert.Single(Liste.Cari(con, 0));
                // CariAktif finds the customer by name and returns one affected row. Sil.Cari then
                // removes the row, so Bilgi.Cari gives null.
                Assert.Equal(1, Ekle.CariAktif(con, "Əli Vəli"));
                Assert.Equal(1, Sil.Cari(con, ali));
                Assert.Null(Bilgi.Cari(con, ali));
            }
        }

        [Fact]
        public void Satis_fisi_satirlari_odemesi_listelenir_pasiflenir_ve_silinir()
        {
            using (var con = Sunucu.YeniVeritabani())
            {
                int k = Ekle.Kullanici(con, 0, "Kassir", "1", true, 0);
                int c = Ekle.Cari(con, 0, "Əli", "050", 1, "");
                int u = Urun(con, "Çay", 0, "1", 2.5m);
                // The cash received, 20, is stored on the receipt apart from the payment amount.
                int fis = Ekle.Fis(con, new frFis { Aktif = true, KullaniciId = k, CariId = c, Tip = 1, Aciklama = "satış", FaturaNo = "", AlinanPara = 20 });
                Assert.True(fis > 0);
                Assert.True(Satir(con, fis, u, 3, 2.5m) > 0);
                Assert.True(Satir(con, fis, u, 4, 2.5m) > 0);
                // The receipt total comes from its lines, 3 × 2.5 + 4 × 2.5 = 17.5, which the
                // single payment matches.
                Assert.True(Ekle.Odeme(con, new frOdeme { FisId = fis, Tutar = 17.5m, CariId = c, OdemeTipiId = 2 }) > 0);

                Assert.Equal("Əli", Bilgi.Fis(con, fis).Cari);
                Assert.Equal(20m, Bilgi.Fis(con, fis).AlinanPara);
                var satis = Liste.Fis(con, true, Bas, Son).Single();
                Assert.Equal(17.5m, satis.Tutar);
                Assert.Equal("Kassir", satis.Kullanici);
                Assert.Single(Liste.Fis(con, false, Bas, Son));
                // A window two to three days back finds nothing, since the receipt was made today.
                Assert.Empty(Liste.Fis(con, true, Bas.AddDays(-3), Son.AddDays(-2)));
                Assert.Equal(new[] { "Çay", "Çay" }, Liste.FisDetay(con, fis).Select(d => d.UrunAd));
                Assert.Equal(17.5m, Liste.OdemeFis(con, fis).Single().Tutar);
                Assert.Equal(1, Liste.Odeme(con).Single().Tip);
                Assert.Single(Liste.FisTumu(con, Bas));

                // FaturaUpdate gives the sale an invoice number, so it joins the purchase invoice
                // in Liste.Fatura. The numbers are sorted before comparing because the list's
                // order is not checked.
                Assert.Equal(1, Ekle.FaturaUpdate(con, fis, "F-9"));
                int fatura = Ekle.Fatura(con, new frFis { KullaniciId = k, CariId = c, Tip = 3, Aciklama = "alış", FaturaNo = "F-10", Tarih = DateTime.Now });
                Assert.Equal(new[] { "F-10", "F-9" }.OrderBy(x => x), Liste.Fatura(con).Select(f => f.FaturaNo).OrderBy(x => x));

                // A type-8 receipt is expected in Liste.Beklet, and Liste.Sayim with these flags
                // finds one receipt.
                int bekle = Fis(con, 8, k);
                Satir(con, bekle, u, 1, 2.5m);
                Assert.Equal(new[] { bekle }, Liste.Beklet(con).Select(f => f.Id));
                Assert.Single(Liste.Sayim(con, true, false, Bas, Son));
                Satir(con, Fis(con, 7, k), u, -1, 2.5m);
                // A type-7 line of −1 at 2.5 is reported as a return of −2.5.
                Assert.Equal(-2.5m, Liste.Iade(con, true, Bas, Son).Single().Tutar);
                // A type-2 receipt with no lines still shows in both Uretim lists.
                int uretim = Fis(con, 2, k);
                Assert.Equal(new[] { uretim }, Liste.Uretim(con, true, true, Bas, Son).Select(f => f.Id));
                Assert.Equal(new[] { uretim }, Liste.Uretim(con).Select(f => f.Id));

                // FisPasif returns 4 here, matching one receipt, two lines and one payment, all of
                // which the asserts below find inactive. An unknown id gives 0.
                Assert.Equal(4, Sil.FisPasif(con, fis));
                Assert.Equal(0, Sil.FisPasif(con, 999));
                Assert.Empty(Liste.Fis(con, false, Bas, Son));
                // The deactivated receipt appears in Liste.Silinen with a note that mentions
                // Kullanici.
                var silinen = Liste.Silinen(con).Single();
                Assert.Equal(fis, silinen.Id);
                Assert.Contains("Kullanici", silinen.SilinmeAciklama);
                Assert.All(Liste.FisDetay(con, fis), d => Assert.False(d.Aktif));
                Assert.All(Liste.OdemeFis(con, fis), o => Assert.False(o.Aktif));

                // Sil.Fis removes the held receipt and its lines for good and returns its id, or 0
                // for an id that does not exist.
                Assert.Equal(bekle, Sil.Fis(con, bekle));
                Assert.Equal(0, Sil.Fis(con, 999));
                Assert.Null(Bilgi.Fis(con, bekle));
                Assert.Empty(Liste.FisDetay(con, bekle));
            }
        }

        [Fact]
        public void Raporlar_tarih_araliginda()
        {
            using (var con = Sunucu.YeniVeritabani())
            {
                int kassir = Ekle.Kullanici(con, 0, "Kassir", "1", true, 0);
                int satici = Ekle.Kullanici(con, 0, "Satıcı", "2", true, 10);
                int c = Ekle.Cari(con, 0, "Əli", "050", 1, "");
                int cay = Urun(con, "Çay", 0, "1", 4), seker = Urun(con, "Şəkər", 0, "2", 2);
                int fis = Fis(con, 1, kassir, c);
                // The lines name the commissioned user as seller, while the receipt belongs to the
                // cashier. The user filters and seller filters below therefore pick different
                // rows.
                Satir(con, fis, cay, 2, 4, satici);
                Satir(con, fis, seker, 1, 2, satici);
                Ekle.Odeme(con, new frOdeme { FisId = fis, Tutar = 6, CariId = c, OdemeTipiId = 1 });
                // Ekle.Fatura with type 1 places this sale three days back, outside today's
                // window, because it takes a date.
                int eski = Ekle.Fatura(con, new frFis { KullaniciId = kassir, CariId = c, Tip = 1, Aciklama = "", FaturaNo = "", Tarih = DateTime.Now.AddDays(-3) });
                Satir(con, eski, cay, 5, 4, satici);

                // Only today's payment of 6 appears in the cash report.
                Assert.Equal(6m, Liste.Kasa(con, Bas, Son).Single().Tutar);
                Assert.Equal(new[] { "Çay", "Şəkər" }, Liste.UrunSatis(con, Bas, Son).Select(s => s.UrunAd));
                // Widening the window by three days adds the older line, giving 3 lines.
                Assert.Equal(3, Liste.UrunSatis(con, Bas.AddDays(-3), Son).Count);
                var grup = Liste.UrunSatisGroup(con, Bas, Son, 0);
                // Grouped by product, Çay gives 2 × 4 = 8 and Şəkər gives 1 × 2 = 2. With the cost
                // at half the price, Çay's profit is 2 × (4 − 2) = 4, which is 100 percent of its
                // cost of 4.
                Assert.Equal(new[] { 8m, 2m }, grup.Select(g => g.ToplamTutar));
                Assert.Equal(4m, grup[0].Kar);
                Assert.Equal(100m, grup[0].KarYuzde);
                // UrunSatisGroup filters by the receipt's user, so the cashier sees both products
                // and the seller none. BonusFaizi filters by the line's seller, which gives the
                // reverse.
                Assert.Equal(2, Liste.UrunSatisGroup(con, Bas, Son, kassir).Count);
                Assert.Empty(Liste.UrunSatisGroup(con, Bas, Son, satici));
                Assert.Equal(2, Liste.BonusFaizi(con, Bas, Son, satici).Count);
                Assert.Empty(Liste.BonusFaizi(con, Bas, Son, kassir));

                // The statement lists receipts oldest first, each as lines less payments: 5 × 4 =
                // 20 for the old receipt with no payment, and 8 + 2 − 6 = 4 for today's.
                var ekstre = Liste.EkstreCariFis(con, c);
                Assert.Equal(new[] { eski, fis }, ekstre.Select(f => f.Id));
                Assert.Equal(new[] { 20m, 4m }, ekstre.Select(f => f.Hesap));
                // Line amounts come in the same order: 20, then 8 and 2.
                Assert.Equal(new[] { 20m, 8m, 2m }, Liste.EkstreCariUrun(con, c).Select(d => d.Tutar));

                // SatisLog returns a new id above zero, and the list joins in the product and user
                // names.
                Assert.True(Ekle.SatisLog(con, cay, kassir, "Miktar dəyişdi", 1, 2) > 0);
                var log = Liste.SatisLog(con).Single();
                Assert.Equal("Çay", log.Urun);
                Assert.Equal("Kassir", log.Kullanici);
            }
        }

        [Fact]
        public void Veritabanlari_listelenir_yedeklenir_ve_sorgu_calisir()
        {
            using (var con = Sunucu.YeniVeritabani())
            {
                // Liste.Data lists the test database but not master. The Vt combo source includes
                // master, and each database_id appears in it once.
                Assert.Contains(con.Database, Liste.Data(con).Select(d => d.name));
                Assert.DoesNotContain("master", Liste.Data(con).Select(d => d.name));
                var vt = Kaynak<frVt>(con, DoldurTipi.Vt);
                Assert.Contains("master", vt.Select(d => d.name));
                Assert.Contains(con.Database, vt.Select(d => d.name));
                Assert.Equal(vt.Count, vt.Select(d => d.database_id).Distinct().Count());

                // A unique category name marks this database so the backup file can be searched
                // for it.
                string iz = "YEDEK_" + Guid.NewGuid().ToString("N");
                Ekle.Kategori(con, iz);
                Ekle.Kategori(con, "ikinci");
                // Genel.Sorgu returns the affected row count, 2, and returns 0 rather than
                // throwing for a statement on a table that does not exist.
                Assert.Equal(2, Genel.Sorgu(con, "UPDATE frKategori SET Aktif = 0"));
                Assert.Equal(0, Genel.Sorgu(con, "UPDATE olmayan SET x = 1"));

                // The backup goes into an empty new temp folder, so the single file found there is
                // this backup. Its name starts with the database name and an underscore, and its
                // bytes contain the marker.
                string klasor = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(klasor);
                Assert.Equal("Yedek alındı", Genel.Yedekle(klasor, con));
                string yedek = Directory.GetFiles(klasor).Single();
                Assert.StartsWith(con.Database + "_", Path.GetFileName(yedek));
                Assert.Contains(iz, Encoding.UTF8.GetString(File.ReadAllBytes(yedek)));
                // A folder path that does not exist gives the failure message instead of an
                // exception.
                Assert.Equal("Lütfen farklı bir lokasyon seçip tekrar deneyiniz!", Genel.Yedekle(Path.Combine(klasor, "yok", "yok"), con));
            }
        }
    }
}
