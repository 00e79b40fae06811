/*
 * Property-only classes with no logic, used as containers for row and total values. SatisFisi,
 * CariEkstreFisi and UrunSatisGroup derive from Entity and so also carry Id, Aktif and FirmaId,
 * while FaturaSatir, FaturaSatirYazdir and SunucuZRapor stand alone. ViewModel exposes a
 * SunucuZRapor through its RaporZ field.
 */
using System;

namespace Lib
{
    /// <summary>
    /// Mixes decimal amounts with text ones: AlinanPara, ParaUstu and _FisId are strings here,
    /// though frFis.AlinanPara is a decimal, so whatever fills this type must format those values
    /// itself.
    /// </summary>
    public class SatisFisi : Entity
    {
        public DateTime Tarih { get; set; }
        public string Saat { get; set; }

        public int CariId { get; set; }
        public int UrunId { get; set; }
        public string UrunAd { get; set; }
        public decimal Miktar { get; set; }
        public string MiktarStr { get; set; }
        public decimal Fiyat { get; set; }
        public decimal Tutar { get; set; }
        public decimal ToplamTutar { get; set; }
        public decimal Iskonto { get; set; }
        public decimal KalanTutar { get; set; }
        public string Firma { get; set; }
        public string Adres { get; set; }
        public string AlinanPara { get; set; }
        public string ParaUstu { get; set; }
        public string TsAdi { get; set; }
        public string TsUnvan { get; set; }
        public string VoAdi { get; set; }
        public string Voen { get; set; }
        public string Obyektin { get; set; }
        public string Kasiyer { get; set; }
        public string _FisId { get; set; }
        public decimal Nakit { get; set; }
        public decimal KrediKartı { get; set; }
        public string CariAd { get; set; }
        public decimal BonusCariTutar { get; set; }
        public decimal CariEskiBorc { get; set; }
        public decimal CariYeniBorc { get; set; }
    }
    /// <summary>
    /// BasTarih and BitTarih, like every DateTime in these classes, start as DateTime.MinValue;
    /// each row carries them along with Firma and CariAd.
    /// </summary>
    public class CariEkstreFisi : Entity
    {
        public string Firma { get; set; }
        public DateTime BasTarih { get; set; }
        public DateTime BitTarih { get; set; }
        public string CariAd { get; set; }
        public string UrunAd { get; set; }
        public decimal Miktar { get; set; }
        public string MiktarStr { get; set; }
        public decimal Fiyat { get; set; }
        public decimal Tutar { get; set; }
        public decimal Borc { get; set; }
        public decimal Alacak { get; set; }
        public decimal Hesap { get; set; }
        public string Durum { get; set; }
    }
    public class FaturaSatir
    {
        public string UrunAd { get; set; }
        public int UrunId { get; set; }
        public decimal Miktar { get; set; }
        public decimal Fiyat { get; set; }
        public decimal SatisFiyat { get; set; }
        public decimal Tutar { get; set; }
        public int KdvOrani { get; set; }
        public decimal KdvTutar { get; set; }
        public decimal KdvliTutar { get; set; }
        public string Barkod { get; set; }
    }
    /// <summary>
    /// Repeats FaturaSatir's line fields, minus SatisFiyat, and adds ToplamMiktar, ToplamTutar,
    /// ToplamKdv, GenelToplam, Cari and Tarih, so those extra values sit on every line object.
    /// </summary>
    public class FaturaSatirYazdir
    {
        public string UrunAd { get; set; }
        public int UrunId { get; set; }
        public decimal Miktar { get; set; }
        public decimal Fiyat { get; set; }
        public decimal Tutar { get; set; }
        public int KdvOrani { get; set; }
        public decimal KdvTutar { get; set; }
        public decimal KdvliTutar { get; set; }
        public string Barkod { get; set; }
        public decimal ToplamMiktar { get; set; }
        public decimal ToplamTutar { get; set; }
        public decimal ToplamKdv { get; set; }
        public decimal GenelToplam { get; set; }
        public string Cari { get; set; }
        public DateTime Tarih { get; set; }
    }
    /// <summary>
    /// Kar, KarYuzde and _strKarYuzde are plain properties; nothing here derives them from
    /// AlisToplam or ToplamTutar, so they hold whatever the filler computed.
    /// </summary>
    public class UrunSatisGroup : Entity
    {
        public int Tip { get; set; }
        public string Kasiyer { get; set; }
        public int UrunId { get; set; }
        public decimal Miktar { get; set; }
        public decimal SatisFiyat { get; set; }
        public decimal ToplamTutar { get; set; }
        public string UrunAd { get; set; }
        public decimal AlisFiyat { get; set; }
        public decimal AlisToplam { get; set; }
        public decimal Kar { get; set; }
        public decimal KarYuzde { get; set; }
        public string _strKarYuzde { get; set; }
    }
    /// <summary>
    /// Does not derive from Entity; NakitToplam, KKToplam and Kasa are stored values, not computed
    /// from the other properties here.
    /// </summary>
    public class SunucuZRapor
    {
        public int ToplamPerakendeSatisAdet { get; set; }
        public decimal ToplamPerakendeSatisTutar { get; set; }
        public decimal PerakendeNakitOdeme { get; set; }
        public decimal PerakendeKrediKartıOdeme { get; set; }
        public decimal PerakendeIskonto { get; set; }

        public int ToplamCariSatisAdet { get; set; }
        public decimal ToplamCariSatisTutar { get; set; }
        public decimal CariNakitOdeme { get; set; }
        public decimal CariKrediKartıOdeme { get; set; }
        public decimal CariIskonto { get; set; }

        public decimal NakitToplam { get; set; }
        public decimal KKToplam { get; set; }
        public decimal Masraf { get; set; }
        public decimal Kasa { get; set; }
        public DateTime SonGuncelleme { get; set; }
    }


}
