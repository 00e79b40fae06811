/*
 * Holds application-wide settings as static properties, so every form and helper reads and writes
 * one shared copy without passing an instance around. Nothing here loads, saves or checks them.
 * Each value stays at its type default (null, false or 0) until other code assigns it.
 */
namespace Lib
{
    public class Ayar
    {
        public static string FirmaAdi { get; set; }
        public static bool YazdirmadanOnceOnizle { get; set; }
        public static bool SatisOtomatikYazdir { get; set; }
        public static bool Dokunmatik { get; set; }
        public static bool MusteriEkran { get; set; }
        public static string TeraziPort { get; set; }
        public static string TeraziModel { get; set; }
        public static bool FiyatGosterPenceresi { get; set; }
        public static bool AlinanParaSor { get; set; }
        public static string GirisArkaPlan { get; set; }
        public static string LoginKonum { get; set; }
        public static bool SunucuAktarim { get; set; }
        public static bool SaticiSor { get; set; }
        public static bool DataSec { get; set; }
        public static bool SRapor { get; set; }
        /// <summary>
        /// Integer percentage used with SRapor. Nothing here limits its range.
        /// </summary>
        public static int SRaporYuzde { get; set; }
        public static bool BonusMusteri { get; set; }
        /// <summary>
        /// Integer percentage used with BonusMusteri. It has the same form as the BonusYuzde
        /// argument of Bilgi.BonusCari, which divides by 100, so 5 means five percent. Nothing here
        /// limits its range.
        /// </summary>
        public static int BonusMusteriYuzde { get; set; }
        public static bool CokluFiyat { get; set; }
        public static bool YazarkasaAcikBaslasin { get; set; }
        public static string SunmiPort { get; set; }
        public static string OmniPort { get; set; }
        public static string SmartOnePort { get; set; }
        public static int YazarkasaKdv { get; set; }
        public static string SmartOneMerchantId { get; set; }
        public static string OneClickPort { get; set; }
        public static string OneClickKey { get; set; }
    }
}
