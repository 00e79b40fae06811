/*
 * Helpers that render values as SQL literal text, parse and range-check typed numbers, read
 * machine identity (CPU, disk, host name, IP) and network time, run SQL through Dapper, and
 * compute an EAN-13 check digit. Format builds literal pieces by hand, stripping single quotes,
 * forcing dot decimals and writing NULL for very old dates, and Genel.Sorgu runs such text. Global
 * holds process-wide static state, including the server settings LibdbHelper.Sunucu reads to build
 * each SqlConnection. Most Genel methods catch their own exceptions, pass them to Log.Yzdb with a
 * fresh connection from LibdbHelper, and return a fallback value instead of throwing.
 * ExternalOgren catches without logging, and LocalIpOgren, NetSaati and the Yuzdele methods let
 * exceptions through.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Management;
using System.Net;
using System.Reflection;
using Dapper;

namespace Lib
{
    public static class Format
    {
        /// <summary>
        /// Rounds to at most three decimals and drops trailing zeros, then turns a comma separator
        /// into a dot so comma cultures still give SQL-style numbers: 12.3456 gives "12.346" and
        /// 5.50 gives "5.5".
        /// </summary>
        public static string Fyt(decimal fiyat)
        {
            return fiyat.ToString("0.###").Replace(",", ".");
        }
        /// <summary>
        /// true = '1', false = '0'
        /// </summary>
        /// <param name="durum"></param>
        /// <returns></returns>
        public static string Bit(bool durum)
        {
            return durum ? "1" : "0";
        }
        /// <summary>
        /// Same as Fyt but keeps up to five decimals, so 0.123456 becomes "0.12346".
        /// </summary>
        public static string Dec(decimal val)
        {
            return val.ToString("0.#####").Replace(",", ".");
        }

        /// <summary>
        /// Yazilardaki Tirnaklari Kaldirir.
        /// </summary>
        /// <param name="val">string</param>
        /// <returns>string</returns>
        public static string Yazi(string val)
        {
            // Unlike Str, a null val is not replaced, so Replace throws NullReferenceException;
            // the text is neither trimmed nor quoted.
            val = val.Replace("'", "");
            return val;
        }

        /// <summary>
        /// Yazilara "N" Ekleyip Baslarina Ve Sonlarina Tirnak Koyar.
        /// </summary>
        /// <param name="val">string</param>
        /// <returns>string</returns>
        public static string Str(string val)
        {
            // Null is turned into empty text, so the result is N'' rather than an exception.
            if (val == null) val = "";
            // Quotes are removed before trimming, so "  ab'c " gives N'abc'; the N prefix makes
            // SQL Server read the literal as Unicode.
            string v = val.Replace("'", "").Trim();
            return "N'" + v + "'";
        }
        /// <summary>
        /// Tarihlere Tirnak Ve Yyyy-MM-dd Formatinda
        /// </summary>
        /// <param name="val">DateTime</param>
        /// <param name="saatli">Varsa Saat ile</param>
        /// <returns></returns>
        public static string Trh(DateTime val, bool saatli)
        {
            // Dates more than 50 years before today, including the DateTime.MinValue of unset
            // properties, become an unquoted NULL; the cut-off moves with the current date.
            if (val < DateTime.Today.AddYears(-50))
            {
                return "NULL";
            }
            // Date only unless saatli is true, in which case a 24-hour time with seconds is added;
            // both forms are wrapped in single quotes.
            string fmt = string.Format("'{0}'", val.ToString("yyyy-MM-dd"));
            if (saatli) fmt = string.Format("'{0}'", val.ToString("yyyy-MM-dd HH:mm:ss"));
            return fmt;
        }
        public static string Bugun()
        {
            // Unlike Trh, no quotes are added and there is never a time part.
            return DateTime.Today.ToString("yyyy-MM-dd");
        }
        /// <summary>
        /// İstediğiniz Sayıyı Decimal olarak Ceviriyor. fonksiyon içinde Trim() ve Convert.ToDecimal Yapıldı
        /// </summary>
        /// <param name="rakam">string</param>
        /// <returns> Decimal Sayı</returns>
        public static decimal StringToDecimal(string rakam)
        {
            try
            {
                // Trim runs inside the try, so a null rakam (NullReferenceException) and text the
                // current culture cannot parse both return 0, which callers cannot tell from a
                // real zero.
                rakam = rakam.Trim();
                decimal sayi = Convert.ToDecimal(rakam);
                return sayi;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        public static int Int(string _Sayi)
        {
            try
            {
                // Convert.ToInt32 returns 0 for a null string; unparsable or overflowing text
                // reaches the catch, which hands the message to Log.YazTxt before returning 0.
                int sayi = Convert.ToInt32(_Sayi);
                return sayi;
            }
            catch (Exception e)
            {
                Log.YazTxt("Sayi Int Cevir :" + e.Message);
                return 0;
            }

        }
        /// <summary>
        /// İstediğiniz Sayıyı INT olarak Ceviriyor. fonksiyon içinde Trim() ve Convert.ToInt32 Yapıldı
        /// </summary>
        /// <param name="rakam">string</param>
        /// <returns> Int Sayı</returns>
        public static int StringToInt(string rakam)
        {
            try
            {
                // Like Int but with no Log.YazTxt call; a null rakam fails at Trim and also ends
                // as 0.
                rakam = rakam.Trim();
                int sayi = Convert.ToInt32(rakam);
                return sayi;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }

    public static class Genel
    {
        public static bool Sunmi { get; set; }
        public static bool SmartOne { get; set; }
        public static bool Omni { get; set; }

        /// <summary>
        /// Sorguyu dapper ile calistirir. Hata olusursa loglanir ve 0 doner.
        /// </summary>
        /// <param name="Sorgu">Sorgu String iceriyor</param>
        /// <returns>Etkilenen satir sayisi</returns>
        public static int Sorgu(System.Data.SqlClient.SqlConnection con, string Sorgu)
        {
            try
            {
                // Dapper's Execute returns the affected row count.
                int sonuc = con.Execute(Sorgu);
                return sonuc;
            }
            catch (Exception e)
            {
                // This is the catch pattern used throughout Genel: a new connection from
                // LibdbHelper.Sunucu, not con, goes to Log.Yzdb with the class and method names.
                // Returning 0 means a failed query looks the same as one that touched no rows.
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        public static bool InternetVar()
        {
            try
            {
                System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping();
                // Only IPStatus.Success within the 1000 ms timeout counts as online; any other
                // status gives false, and exceptions such as a failed name lookup are logged and
                // also give false.
                System.Net.NetworkInformation.PingReply reply = p.Send("www.google.com", 1000);
                p.Dispose();
                if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }

        public static decimal DecimalYuzdele(decimal tt)
        {
            //yuzde 30
            if (Ayar.SRaporYuzde == 0)
            {
                // Zero is taken as unset and replaced in the shared Ayar setting itself, so later
                // calls and other readers see 30 as well.
                Ayar.SRaporYuzde = 30; //yuzude 30 olarak ayarlanmıs
            }
            // Multiplies before dividing: 200 with the default 30 gives 200 * 30 / 100 = 60.
            return tt * Ayar.SRaporYuzde / 100;
        }

        public static int IntYuzdele(int tt)
        {
            //yuzde 30
            if (Ayar.SRaporYuzde == 0)
            {
                Ayar.SRaporYuzde = 30; //yuzude 30 olarak ayarlanmıs
            }
            // Integer arithmetic truncates, so 7 gives 210 / 100 = 2, and a very large tt can
            // overflow in the multiplication before the division happens.
            return tt * Ayar.SRaporYuzde / 100;
        }
        public static string CPUSeriNoCek()
        {
            try
            {
                string CPUSeriNo = "";

                System.Management.ManagementObjectSearcher mbsList = new System.Management.ManagementObjectSearcher("Select * FROM WIN32_Processor");
                System.Management.ManagementObjectCollection mbsCollection = mbsList.Get();
                // Only the last processor's ProcessorId survives the loop; a null ProcessorId
                // throws at ToString and lands in the catch.
                foreach (System.Management.ManagementObject mo in mbsCollection)
                {
                    CPUSeriNo = mo["ProcessorId"].ToString().Trim();
                }

                // Set before Substring, so Global.CpuTumu is updated even when the id is too short
                // to cut, including to "" when no processor is returned.
                Global.CpuTumu = CPUSeriNo.Trim();

                // An id shorter than three characters throws ArgumentOutOfRangeException, and the
                // catch returns "".
                string CpuIlk3 = CPUSeriNo.Substring(0, 3);

                return CpuIlk3;

            }
            catch (Exception e)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return "";
            }
        }

        public static string Yedekle(string yol, System.Data.SqlClient.SqlConnection con)
        {
            try
            {
                // The database name and file path are sent as parameters rather than spliced into
                // the command text.
                string sorgu = "BACKUP DATABASE @vt TO DISK = @dosya";
                // The path is yol, two backslash characters, the database name, an underscore, a
                // timestamp to the second and .bak, so backups taken in different seconds get
                // different files.
                string dosya = string.Format("{0}\\\\{1}_{2}.bak", yol, con.Database, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
                con.Execute(sorgu, new { vt = con.Database, dosya = dosya });
                return "Yedek alındı";
            }
            catch (Exception ex)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                // A "Cannot open backup device" error becomes a prompt to pick another location,
                // and any other error text is returned after a prefix, so callers get a message
                // instead of an exception; only "Yedek alındı" means success.
                if (ex.Message.Contains("Cannot open backup device"))
                {
                    return "Lütfen farklı bir lokasyon seçip tekrar deneyiniz!";
                }
                else
                {
                    return "Bir hata oluştu : " + ex.Message;
                }
            }
        }

        /// <summary>
        /// Same WMI read as CPUSeriNoCek but with no Trim and no update of Global.CpuTumu, so
        /// leading spaces in ProcessorId count toward the three characters returned.
        /// </summary>
        public static string IslemciIlkUcHarf()
        {
            try
            {
                string CPUSeriNo = "";
                System.Management.ManagementObjectSearcher mbsList = new System.Management.ManagementObjectSearcher("Select * FROM WIN32_Processor");
                System.Management.ManagementObjectCollection mbsCollection = mbsList.Get();
                foreach (System.Management.ManagementObject mo in mbsCollection)
                {
                    CPUSeriNo = mo["ProcessorId"].ToString();
                }
                string CpuIlk3 = CPUSeriNo.Substring(0, 3);

                return CpuIlk3;

            }
            catch (Exception e)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return "";
            }
        }


        public static string HDDSeriNoCek()
        {
            try
            {
                List<string> SerialNumber = new List<string>();
                ManagementObjectSearcher MOS = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                ManagementObjectCollection MOC = MOS.Get();
                foreach (ManagementObject MO in MOC)
                {

                    // Media without a serial still add an empty entry, keeping their place, so the
                    // first medium decides the result even when its serial is empty.
                    if (MO["SerialNumber"] == null) SerialNumber.Add("");
                    else SerialNumber.Add(MO["SerialNumber"].ToString());
                }
                // With no media at all, FirstOrDefault returns null, Trim throws, and the catch
                // returns "".
                string hddno = SerialNumber.FirstOrDefault().Trim();
                return hddno;
            }
            catch (Exception e)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return "";
            }
        }


        public static string BilgisayarAdiOgren()
        {
            try
            {
                return System.Net.Dns.GetHostName();

            }
            catch (Exception e)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                // Failure returns "-" here, not the "" of the other lookups.
                return "-";
            }



        }
        public static string LocalIpOgren()
        {

            System.Net.IPHostEntry host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());

            // Returns the first IPv4 address in the host's list; IPv6 entries are skipped.
            foreach (var ip in host.AddressList)
            {

                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }



            // Not caught in this method, so callers must handle a host without an IPv4 address.
            throw new Exception("Ağ Bağlantısı Yok");

        }
        public static DateTime NetSaati()
        {
            var myHttpWebRequest = (HttpWebRequest)WebRequest.Create("http://www.microsoft.com");
            var response = myHttpWebRequest.GetResponse();
            // The server's HTTP Date header serves as the clock; if it is missing, null reaches
            // ParseExact, which throws, and this method catches nothing.
            string todaysDates = response.Headers["date"];
            response.Close();
            // The header is RFC 1123 text in GMT; invariant culture with AssumeUniversal yields
            // that instant converted to local time.
            return DateTime.ParseExact(todaysDates, "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
                System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat,
                System.Globalization.DateTimeStyles.AssumeUniversal);
        }

        public static string ExternalOgren()
        {

            try
            {
                // The response body is returned as downloaded, without trimming.
                string externalip = new System.Net.WebClient().DownloadString("http://icanhazip.com");

                return externalip;
            }
            catch (Exception)
            {

                // On any failure a message is returned in place of an address, so callers cannot
                // assume the result is an IP.
                return "Internet Bağlantısı Yok";
            }

        }

        public static bool DecimalKontrol(string _Sayi)
        {
            try
            {
                // Accepts values above 0 up to 999999: "0" fails, "999999" passes, "1000000"
                // fails. Convert.ToDecimal maps null to 0, so null fails, while empty or
                // non-numeric text throws and is logged.
                decimal sayi = Convert.ToDecimal(_Sayi);

                if (sayi <= 0)
                {
                    return false;
                }
                else if (sayi > 999999)
                {
                    return false;
                }
                else
                {
                    return true;
                }


            }
            catch (Exception e)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }
        public static bool DecimalKontrolSıfırlı(string _Sayi)
        {
            try
            {
                // Same as DecimalKontrol except that 0 passes; since null converts to 0, null
                // passes too.
                decimal sayi = Convert.ToDecimal(_Sayi);

                if (sayi < 0)
                {
                    return false;
                }
                else if (sayi > 999999)
                {
                    return false;
                }
                else
                {
                    return true;
                }


            }
            catch (Exception e)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }
        public static bool FaturaSatirlarKontrol(string _Sayi)
        {
            try
            {
                // Same rules as DecimalKontrolSıfırlı: 0 through 999999, with null counted as 0.
                decimal sayi = Convert.ToDecimal(_Sayi);

                if (sayi < 0)
                {
                    return false;
                }
                else if (sayi > 999999)
                {
                    return false;
                }
                else
                {
                    return true;
                }


            }
            catch (Exception e)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }
        public static bool KdvKontrol(string _Sayi)
        {
            try
            {
                // Whole numbers 0 through 18 pass; "8.5" cannot be parsed as an int and is logged,
                // while null converts to 0 and passes.
                int sayi = Convert.ToInt32(_Sayi);
                if (sayi < 0)
                {

                    return false;

                }
                else if (sayi > 18)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }
        public static bool IntKontrol(string _Sayi)
        {
            try
            {
                // Any non-negative Int32 passes, with no other upper bound; null becomes 0 and
                // passes.
                int sayi = Convert.ToInt32(_Sayi);
                if (sayi < 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }


            }
            catch (Exception e)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }
        public static bool PrimKontrol(string _Sayi)
        {
            try
            {
                // Bounds 0 to 100 inclusive, with the same null handling as IntKontrol.
                int sayi = Convert.ToInt32(_Sayi);
                if (sayi < 0)
                {
                    return false;
                }
                else if (sayi > 100)
                {
                    return false;
                }
                else
                {
                    return true;
                }


            }
            catch (Exception e)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }

        /// <summary>
        /// Returns the first twelve characters with the EAN-13 check digit appended, and anything
        /// after the twelfth is dropped. Fewer than twelve characters make Substring throw, and
        /// non-numeric text or more than 19 digits fail ToInt64; both give "".
        /// </summary>
        public static string BarkodOlustur(string BarkodNo)
        {
            try
            {
                // Int64 only rejects text that is not a number; the summed digits come from
                // BarkodNo as given, so leading zeros keep their places.
                long ilkdeger = Convert.ToInt64(BarkodNo);
                string b1 = BarkodNo.Substring(0, 1);
                string b3 = BarkodNo.Substring(2, 1);
                string b5 = BarkodNo.Substring(4, 1);
                string b7 = BarkodNo.Substring(6, 1);
                string b9 = BarkodNo.Substring(8, 1);
                string b11 = BarkodNo.Substring(10, 1);
                string b2 = BarkodNo.Substring(1, 1);
                string b4 = BarkodNo.Substring(3, 1);
                string b6 = BarkodNo.Substring(5, 1);
                string b8 = BarkodNo.Substring(7, 1);
                string b10 = BarkodNo.Substring(9, 1);
                string b12 = BarkodNo.Substring(11, 1);
                int bs1 = Convert.ToInt32(b1);
                int bs3 = Convert.ToInt32(b3);
                int bs5 = Convert.ToInt32(b5);
                int bs7 = Convert.ToInt32(b7);
                int bs9 = Convert.ToInt32(b9);
                int bs11 = Convert.ToInt32(b11);
                int bs2 = Convert.ToInt32(b2);
                int bs4 = Convert.ToInt32(b4);
                int bs6 = Convert.ToInt32(b6);
                int bs8 = Convert.ToInt32(b8);
                int bs10 = Convert.ToInt32(b10);
                int bs12 = Convert.ToInt32(b12);
                // Characters at 1-based positions 2, 4, ..., 12 carry weight 3 and the odd
                // positions weight 1, as EAN-13 requires.
                int digit2 = (bs2 + bs4 + bs6 + bs8 + bs10 + bs12) * 3;
                int digit1 = bs1 + bs3 + bs5 + bs7 + bs9 + bs11;
                int SayisalDeger = digit2 + digit1;
                // Rounds up to the next multiple of 10, and the gap is the check digit:
                // "000000000001" sums to 3, rounds to 10 and gets 7, giving "0000000000017", while
                // a sum of 30 stays 30 and gets 0.
                int YuvarlakSayi = 10 * ((SayisalDeger + 9) / 10);
                int SayiFarki = YuvarlakSayi - SayisalDeger;
                string s2 = BarkodNo.Substring(0, 12);
                return s2 + System.Convert.ToString(SayiFarki);
            }
            catch (Exception e)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return "";
            }
        }
    }

    /// <summary>
    /// Static state shared by the whole process; nothing here resets it, so values stay until some
    /// code assigns new ones.
    /// </summary>
    public class Global
    {
        public static string AktifKullanici;
        public static int AktifKullaniciId;
        public static int GridSecilenId;
        public static decimal Iskonto;

        public class Doldur
        {
            public int sira { get; set; }
            public int Id { get; set; }
            public string UrunAd { get; set; }
            public decimal Miktar { get; set; }
            public decimal Fiyat { get; set; }
            public decimal Tutar { get; set; }
            public string MiktarStr { get; set; }
            public string BarkodNo { get; set; }
        }
        /// <summary>
        /// Null until assigned elsewhere; nothing in this class creates the lists.
        /// </summary>
        public static List<frFisDetay> ListFisDetay;
        public static List<Alinanlar> ListAlinanlar;
        public static decimal Alinan = 0;
        public static decimal Kalan = 0;
        public static int FirmaId { get; set; }
        public static decimal Tutar;
        public static decimal AlinanPara;
        public static bool GirisHata = false;
        public static bool CariEklendi = false;
        public static bool HesaptanGeldim = false;
        /// <summary>
        /// Filled by Genel.CPUSeriNoCek with the full trimmed ProcessorId.
        /// </summary>
        public static string CpuTumu = "";
        public static bool LisansSilinmis = false;
        public static bool HuginNakit { get; set; }
        /// <summary>
        /// catalog, datasource, userId and pass are read by LibdbHelper.Sunucu on every call, so
        /// changing them affects only connections built afterwards.
        /// </summary>
        public static string catalog = "";
        public static string datasource = "";
        public static string userId = "";
        public static string pass = "";
        public static bool IadeOnayAlındı = false;
        public static int SaticiId = 0;
        public static decimal BonusCariTutar = 0;
    }

    public class LibdbHelper
    {
        /// <summary>
        /// Builds a new SqlConnection from the Global settings on each call and returns it
        /// unopened; the caller owns it.
        /// </summary>
        public SqlConnection Sunucu()
        {
            // An empty datasource runs Bilgi.SunucuBul first; the Global values are then used as
            // they stand.
            if (Global.datasource == "")
            {
                Bilgi.SunucuBul();
            }
            SqlConnectionStringBuilder sqlBaglanti = new SqlConnectionStringBuilder();
            sqlBaglanti.InitialCatalog = Global.catalog;

            sqlBaglanti.DataSource = Global.datasource;
            sqlBaglanti.UserID = Global.userId;
            sqlBaglanti.Password = Global.pass;
            // Connection attempts give up after 20 seconds, not the SqlClient default of 15.
            sqlBaglanti.ConnectTimeout = 20;
            return new SqlConnection { ConnectionString = sqlBaglanti.ToString() };
        }
    }
}
