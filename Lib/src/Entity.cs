/*
 * Plain property classes with no logic of their own. Most derive from Entity and so share its Id,
 * Aktif and FirmaId, while Data, ApiResult, frLog, Alinanlar and frTalvaDex stand alone. Values
 * only pass through these types: Format renders decimals, bools and dates as SQL text, Global
 * keeps lists of frFisDetay and Alinanlar, and ViewModel bundles lists and single records of
 * several of them. Every DateTime property starts as DateTime.MinValue, which Format.Trh writes as
 * NULL because it lies more than fifty years back.
 */
using System;

namespace Lib
{
    /// <summary>
    /// Base of every fr class in this file except frLog and frTalvaDex, and of SatisFisi,
    /// CariEkstreFisi and UrunSatisGroup; its three values stay 0 and false until set.
    /// </summary>
    public class Entity
    {
        public int Id { get; set; }
        public bool Aktif { get; set; }
        public int FirmaId { get; set; }
    }
    /// <summary>
    /// Carries name and database_id with the same names and types as Data, plus the inherited
    /// Entity members.
    /// </summary>
    public class frVt : Entity
    {
        public string name { get; set; }
        public int database_id { get; set; }
    }

    public class Data
    {
        public int database_id { get; set; }
        public string name { get; set; }
    }
    /// <summary>
    /// Holds ids such as CariId and KullaniciId next to the text fields Cari and Kullanici further
    /// down; nothing in this class keeps an id and its text in step.
    /// </summary>
    public class frFis : Entity
    {
        public int LocalId { get; set; }
        public int KullaniciId { get; set; }
        public DateTime Tarih { get; set; }
        public int CariId { get; set; }
        public int BonusCariId { get; set; }
        public int Tip { get; set; }
        public string Aciklama { get; set; }
        public string FaturaNo { get; set; }
        public decimal AlinanPara { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value stays DateTime.MinValue and becomes NULL when passed
        /// through Format.Trh.
        /// </summary>
        public DateTime SilinmeTarihi { get; set; }
        public string SilinmeAciklama { get; set; }
        public decimal Borc { get; set; }
        public decimal Alacak { get; set; }
        public string Saat { get; set; }
        public string IslemTipi { get; set; }
        public decimal SafDeger { get; set; }
        public decimal Tutar { get; set; }

        /// <summary>
        /// Cari is text beside the integer CariId above; both can be filled independently.
        /// </summary>
        public string Cari { get; set; }
        public decimal Hesap { get; set; }
        public bool Gon { get; set; }
        public string Kullanici { get; set; }
    }

    public class ApiResult
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public string Response { get; set; }
    }

    public class frGorev : Entity
    {
        public string Gorev { get; set; }
        public bool Yapildi { get; set; }
        public bool Surekli { get; set; }
        public DateTime YapilmaTarihi { get; set; }
    }
    /// <summary>
    /// The row type held by Global.ListFisDetay and ViewModel.ListFisDetay.
    /// </summary>
    public class frFisDetay : Entity
    {
        public int FisId { get; set; }
        public int UrunId { get; set; }
        public string UrunAd { get; set; }
        public decimal Miktar { get; set; }
        public decimal Fiyat { get; set; }
        public int CariId { get; set; }
        public int KdvYuzde { get; set; }
        public int Tip { get; set; }
        public decimal Tutar { get; set; }
        public int SaticiId { get; set; }
        public DateTime Tarih { get; set; }
        public string Saat { get; set; }
        public string Aciklama { get; set; }
        public decimal Borc { get; set; }
        public decimal Alacak { get; set; }
        public decimal Hesap { get; set; }
        public string IslemTipi { get; set; }
        public decimal SafDeger { get; set; }
        public string CariAd { get; set; }
        public string FaturaNo { get; set; }
        public decimal AlisFiyat { get; set; }
        /// <summary>
        /// StrFiyat and strTutar are text beside the decimals Fiyat and Tutar; no code here derives
        /// one from the other, so they can disagree.
        /// </summary>
        public string StrFiyat { get; set; }
        public string strTutar { get; set; }
        public decimal Stok { get; set; }
        public string Satici { get; set; }
    }
    /// <summary>
    /// Keeps three separate sale prices and the decimals Stok, AlisToplam and SatisToplam as stored
    /// values; nothing here computes the totals from AlisFiyat, SatisFiyat or Stok.
    /// </summary>
    public class frUrun : Entity
    {
        public string Ad { get; set; }
        public int KategoriId { get; set; }
        public bool Dokunmatik { get; set; }
        public int CariId { get; set; }
        public decimal AlisFiyat { get; set; }
        public decimal SatisFiyat { get; set; }
        public decimal SatisFiyat2 { get; set; }
        public decimal SatisFiyat3 { get; set; }
        public string Barkod { get; set; }
        public string Kategori { get; set; }
        public int KdvOrani { get; set; }
        public bool Tartim { get; set; }
        public int PluNo { get; set; }
        public decimal Stok { get; set; }
        public decimal AlisToplam { get; set; }
        public decimal SatisToplam { get; set; }
        public int Minimal { get; set; }
        public decimal Siparis { get; set; }
        public string Firma { get; set; }
        public DateTime Tarih { get; set; }
    }
    /// <summary>
    /// PrimYuzde is a whole number; Genel.PrimKontrol is the check shown for text in the range 0 to
    /// 100.
    /// </summary>
    public class frKullanici : Entity
    {
        public string Ad { get; set; }
        public string Parola { get; set; }
        public string LocalIp { get; set; }
        public string PcKullanici { get; set; }
        public string PcAdi { get; set; }
        public int PrimYuzde { get; set; }
    }
    public class frKategori : Entity
    {
        public string Ad { get; set; }
    }

    public class frOdeme : Entity
    {
        public int FisId { get; set; }
        public int OdemeTipiId { get; set; }
        public decimal Tutar { get; set; }
        public int CariId { get; set; }
        public int Tip { get; set; }
        public bool Gon { get; set; }
        public int BonusCariId { get; set; }
        public DateTime Tarih { get; set; }
    }
    /// <summary>
    /// Borc, Alacak, Hesap, Bakiye and Bonus are independent stored decimals; no arithmetic ties
    /// them together here.
    /// </summary>
    public class frCari : Entity
    {
        public string Ad { get; set; }
        public int Tip { get; set; }
        public string Telefon { get; set; }
        public string Barkod { get; set; }

        public decimal Borc { get; set; }
        public decimal Alacak { get; set; }
        public decimal Hesap { get; set; }
        public decimal Bakiye { get; set; }
        public decimal Bonus { get; set; }
    }
    public class frSatisLog : Entity
    {
        public int UrunId { get; set; }
        public string Urun { get; set; }
        public string Kullanici { get; set; }
        public int KullaniciId { get; set; }
        public DateTime Tarih { get; set; }
        public string Saat { get; set; }
        public string Aciklama { get; set; }
        public decimal EskiMiktar { get; set; }
        public decimal YeniMiktar { get; set; }
    }
    public class frSunucuCari : Entity
    {
        public string Ad { get; set; }
        public decimal Bakiye { get; set; }
    }
    public class frYetki : Entity
    {
        public string Ad { get; set; }
        public int KullaniciId { get; set; }
        public bool Durum { get; set; }
    }

    /// <summary>
    /// Not an Entity: it declares its own Id and FirmaId but has no Aktif, so code typed to Entity
    /// cannot take it.
    /// </summary>
    public class frLog
    {
        public int Id { get; set; }
        public int FirmaId { get; set; }
        public string Detay { get; set; }
        public string Form { get; set; }
        public DateTime Tarih { get; set; }
        public int KullaniciId { get; set; }
        public string Islem { get; set; }
        public string Exc { get; set; }
        public string LocalIp { get; set; }
    }
    /// <summary>
    /// Tip and tip differ only in letter case; C# treats them as two separate properties, one text
    /// and one int. Global.ListAlinanlar holds this type.
    /// </summary>
    public class Alinanlar
    {
        public string Tip { get; set; }
        public int tip { get; set; }
        public decimal Tutar { get; set; }
    }



    /// <summary>
    /// Stands alone with its own Id and Aktif but no FirmaId; ViewModel.ListFirma holds it, and
    /// both DateTime fields start as DateTime.MinValue.
    /// </summary>
    public class frTalvaDex
    {
        public int Id { get; set; }
        public string Anahtar { get; set; }
        public bool Kullanildi { get; set; }
        public string FirmaAdi { get; set; }
        public string Tel { get; set; }
        public string HddNo { get; set; }
        public string CpuNo { get; set; }
        public DateTime BasTarih { get; set; }
        public bool Aktif { get; set; }
        public int NoNet { get; set; }
        public string KullaniciAdi { get; set; }
        public string Sifre { get; set; }
        public bool Aktarim { get; set; }
        public DateTime SonAktarim { get; set; }
    }
}
