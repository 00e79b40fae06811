/*
 * Static data-access helpers for the sales database. Each takes a caller's SqlConnection, runs one
 * query or stored procedure through Dapper, and maps the first row, or all rows, to an entity
 * type. Failures never reach the caller. Most catches log through Log.Yzdb with the class and
 * method name, then return a sentinel (null, 0, 1 or an empty string), so callers must test
 * results instead of catching exceptions. SunucuBul does not use that path: it fills the shared
 * Global connection fields and logs with Log.YazTxt, falling back to built-in values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Dapper;

namespace Lib
{
    public class Bilgi
    {
        /// <summary>
        /// Reads a licence row through sp_ListTalvaDex. When Nereden is 2 and no row comes back,
        /// Global.LisansSilinmis becomes true; other Nereden values leave the flag untouched. A
        /// thrown error resets the flag to false and returns null, so a null result alone does not
        /// tell a missing row from a failed call.
        /// </summary>
        public static frTalvaDex Lisans(SqlConnection con, int Nereden, string RegAnahtar)
        {
            try
            {
                var prm = new
                {
                    Nereden = Nereden,
                    RegAnahtar = RegAnahtar
                };
                // A command timeout of int.MaxValue means the call waits for the procedure as long
                // as it runs.
                frTalvaDex frFirma =
                    con.Query<frTalvaDex>(
                        "sp_ListTalvaDex", prm, commandType: CommandType.StoredProcedure, commandTimeout: int.MaxValue).
                        FirstOrDefault();
                if (Nereden == 2)
                {
                    if (frFirma == null)
                    {
                        Global.LisansSilinmis = true;
                    }
                }

                return frFirma;
            }
            catch (Exception)
            {
                Global.LisansSilinmis = false;
                return null;
            }
        }

        /// <summary>
        /// Downloads a text file and fills Global.catalog, datasource, userId and pass from it,
        /// returning the raw text. On any failure it fills the same fields from built-in values and
        /// returns an empty string. Either way the four fields end up set.
        /// </summary>
        public static string SunucuBul()
        {
            try
            {
                Uri url = new Uri("http://miredex.example/Vt.txt");
                WebRequest requestUri = WebRequest.Create(url);
                WebResponse stResponse = requestUri.GetResponse();
                // The body is decoded with the windows-1254 code page, so non-ASCII characters in
                // the fields come through as that code page defines them.
                StreamReader t = new StreamReader(stResponse.GetResponseStream(), Encoding.GetEncoding("windows-1254"));
                string sonuc = t.ReadToEnd();
                stResponse.Close();
                // Expects at least four '&'-separated fields, in the order catalog, datasource,
                // userId, pass; "a&b&c&d" gives catalog "a" and pass "d". Extra fields are
                // ignored. Fewer than four throw IndexOutOfRangeException and send control to the
                // fallback in the catch.
                string[] sonuc1 = sonuc.Split('&');
                Global.catalog = sonuc1[0];
                Global.datasource = sonuc1[1];
                Global.userId = sonuc1[2];
                Global.pass = sonuc1[3];
                if (Global.pass != "")
                {
                    // Removes every x, !, - and + from the password, so "ax-b+" becomes "ab".
                    Global.pass = Global.pass.Replace("x", "").Replace("!", "").Replace("-", "").Replace("+", "");
                }
                // The caller gets the unsplit text; the parsed parts live only in Global.
                return sonuc;

            }
            catch (Exception ex)
            {
                // The fallback overwrites all four fields, so nothing from a partly parsed
                // response survives.
                Global.catalog = "miredex_barkodsoft";
                Global.datasource = "203.0.113.10\\MSSQLSERVER2014";
                Global.userId = "DB_USER";
                Global.pass = "DB_PASSWORD";
                Log.YazTxt("Sunucu Bilgileri Öğrenilirken Hata : " + ex.Message);
                if (Global.pass != "")
                {
                    Log.YazTxt("Bilgileri Catch ten Aldım");
                }
                return "";
            }
        }
        /// <summary>
        /// Proposes the next code in the range that starts 22000 (plu) or 20000. It takes the
        /// maximum matching Barkod, converts it to decimal and adds 10. A maximum of "20000000041"
        /// gives "20000000051".
        /// </summary>
        public static string MaxBarkod(SqlConnection con, bool plu)
        {
            try
            {
                string sadece20 = plu ? "22000" : "20000";

                // The prefix is always one of two fixed literals, so the LIKE only matches those
                // two ranges.
                string cmdMax = string.Format("select max(Barkod) from frUrun Where Barkod Like '{0}%'", sadece20);

                string sonuc = con.Query<string>(cmdMax).FirstOrDefault();
                // With no matching row the max is null, which Convert.ToDecimal turns into 0, so
                // the sum is exactly 10.
                decimal sonucu = Convert.ToDecimal(sonuc) + 10;
                // A result of 10 means the range was empty, so numbering starts from a fixed seed
                // for that range.
                if (sonucu == 10)
                {
                    if (plu)
                    {
                        sonucu = 220000000011;
                    }
                    else
                    {
                        sonucu = 200000000011;
                    }
                }
                return sonucu.ToString();
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
                    MethodBase.GetCurrentMethod().Name, "");
                // An empty string signals failure; callers must not store it as a barcode.
                return "";
            }
        }

        /// <summary>
        /// Returns the highest customer Barkod as a decimal, without adding anything to it. A null
        /// max (no rows) or an empty max (only blank barcodes) gives a fixed seed. Returns 0 on
        /// error, which includes a non-numeric maximum that Convert.ToDecimal rejects.
        /// </summary>
        public static decimal BonusMaxBarkod(SqlConnection con)
        {
            try
            {
                string cmd = "select max(Barkod) from frCari ";
                string sonuc = con.Query<string>(cmd).FirstOrDefault();
                if (sonuc == "" || sonuc == null)
                {
                    sonuc = "9202612000000";
                }
                return Convert.ToDecimal(sonuc);
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
 MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        /// <summary>
        /// Next PLU number as max(PluNo) + 1, so a maximum of 57 gives 58.
        /// </summary>
        public static int PluGetir(SqlConnection con)
        {
            try
            {
                string cmd = "select max(PluNo) from frUrun";
                int sonuc = con.Query<int>(cmd).FirstOrDefault();
                return sonuc + 1;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
    MethodBase.GetCurrentMethod().Name, "");
                // On error it returns 1, the same value a brand-new sequence would get.
                return 1;
            }
        }
        /// <summary>
        /// Returns the user with this Id whether active or not; null when there is no such row or
        /// on error.
        /// </summary>
        public static frKullanici Kullanici(SqlConnection con, int Id)
        {
            try
            {
                string cmd = string.Format("select * from frKullanici where Id = {0}", Id);
                frKullanici sonuc = con.Query<frKullanici>(cmd).FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
    MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Reads the frFirma row with the given Anahtar and maps it to frTalvaDex. Unlike the
        /// stored-procedure overload, it never touches Global.LisansSilinmis, and it logs its
        /// failures.
        /// </summary>
        public static frTalvaDex Lisans(SqlConnection con, string Anahtar)
        {
            try
            {
                string cmd = "select * from frFirma where Anahtar = @Anahtar";
                frTalvaDex sonuc = con.Query<frTalvaDex>(cmd, new { Anahtar = Anahtar }).FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
   MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Computes a customer's remaining bonus: the earned bonus minus the payments counted
        /// against it. With receipt lines worth 500, BonusYuzde 2 and type-3 payments of 4, it
        /// returns 500*2/100 - 4 = 6. The result can go negative if the payments exceed what was
        /// earned.
        /// </summary>
        public static decimal BonusCari(SqlConnection con, int Id, int BonusYuzde)
        {
            try
            {
                // Only lines with positive Miktar on receipts with Aktif = 1 earn bonus, and
                // isnull turns "no lines" into 0. The c.Barkod != '' filter means a customer
                // without a barcode produces no row at all.
                string cmd = string.Format(" select \r\n                                c.Id,\r\n                                (select isnull((sum((T.Tutar)*{0}/100)),0) as Tutar from (\r\n                                    select \r\n                                    (fd.Miktar*fd.Fiyat)as Tutar,\r\n                                    f.BonusCariId\r\n                                    from frFisDetay fd\r\n                                    inner join frFis f on f.Id= fd.FisId\r\n                                    Where f.BonusCariId=c.Id and f.Aktif=1 and fd.Miktar>0\r\n                                    ) as T) as Bonus\r\n                                from frCari c \r\n                                Where c.Barkod !='' and c.Id={1}", BonusYuzde, Id);
                var sonuc = con.Query<frCari>(cmd).FirstOrDefault();
                // When no row was returned, sonuc is null and this line throws; the catch then
                // logs and returns 0.
                decimal toplam = sonuc.Bonus;

                // Payments with OdemeTipiId 3 on active receipts of the same customer are read
                // into frFisDetay only for their Tutar, which is subtracted below.
                string OdemeCommand = string.Format(@"select fo.*,
                        f.BonusCariId
                        from frOdeme fo
                        inner join frFis f on f.Id=fo.FisId Where f.Aktif=1 and OdemeTipiId=3 and BonusCariId={0}", Id);
                var OdemeListe = con.Query<frFisDetay>(OdemeCommand).ToList();
                decimal OdemeToplam = 0;
                if (OdemeListe != null)
                {
                    OdemeToplam = OdemeListe.Sum(u => u.Tutar);
                }
                decimal KalanONyuz = toplam - OdemeToplam;
                return KalanONyuz;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
   MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        /// <summary>
        /// Returns all permission rows for the user: an empty list when there are none, and null
        /// only on error.
        /// </summary>
        public static List<frYetki> Yetki(SqlConnection con, int kullaniciId)
        {
            try
            {
                string cmd = string.Format("select * from frYetki where KullaniciId = {0}", kullaniciId);
                List<frYetki> sonuc = con.Query<frYetki>(cmd).ToList();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
  MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Matches an active user by Parola alone. If two active users share a password, whichever
        /// row the database returns first wins.
        /// </summary>
        public static frKullanici Kullanici(SqlConnection con, string parola)
        {
            try
            {
                string cmd = "select * from frKullanici where Aktif = 1 and Parola = @Parola";
                frKullanici sonuc = con.Query<frKullanici>(cmd, new { Parola = parola }).FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
 MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Reads the user with Id 1 regardless of Aktif. The user lists in Doldur.Combo leave this
        /// Id out with Id &gt; 1.
        /// </summary>
        public static frKullanici KullaniciAdmin(SqlConnection con)
        {
            try
            {
                string cmd = "select * from frKullanici where Id = 1";
                frKullanici sonuc = con.Query<frKullanici>(cmd).FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
  MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Returns the frFirma row whose KullaniciAdi and Sifre both match, mapped to frTalvaDex.
        /// Returns null when nothing matches or on error.
        /// </summary>
        public static frTalvaDex Giris(SqlConnection con, string KullaniciAdi, string Sifre)
        {
            try
            {
                string cmd = "select * from frFirma Where KullaniciAdi= @KullaniciAdi and Sifre = @Sifre";
                frTalvaDex sonuc = con.Query<frTalvaDex>(cmd, new { KullaniciAdi = KullaniciAdi, Sifre = Sifre }).FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Looks up a category by name through sp_KategoriBul. The procedure decides how Ad is
        /// matched; this method keeps only the first row.
        /// </summary>
        public static frKategori KategoriBul(SqlConnection con, string Ad)
        {
            try
            {
                var prm = new
                {
                    Ad = Ad
                };
                frKategori sonuc =
                    con.Query<frKategori>(
                        "sp_KategoriBul", prm, commandType: CommandType.StoredProcedure,
                        commandTimeout: int.MaxValue).FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
 MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Searches for a product through sp_UrunBul. How Tip, Barkod and Ad combine is decided
        /// inside the procedure; the first row or null comes back.
        /// </summary>
        public static frUrun UrunBul(SqlConnection con, int Tip, string barkod, string Ad)
        {
            try
            {
                var prm = new
                {
                    Tip = Tip,
                    Barkod = barkod,
                    Ad = Ad
                };
                frUrun sonuc =
                    con.Query<frUrun>(
                        "sp_UrunBul", prm, commandType: CommandType.StoredProcedure, commandTimeout: int.MaxValue).
                        FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
  MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Runs the same query as Urun: the product with this Id, or null.
        /// </summary>
        public static frUrun UrunBulId(SqlConnection con, int urunId)
        {
            try
            {
                string cmd = string.Format("select * from frUrun where Id = {0}", urunId);
                frUrun sonuc = con.Query<frUrun>(cmd).FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
               MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Reads stock data for one product through sp_ListStok and keeps only the first row,
        /// mapped onto frUrun.
        /// </summary>
        public static frUrun Stok(SqlConnection con, int UrunId)
        {
            try
            {
                var prm = new
                 {
                     UrunId = UrunId
                 };
                frUrun sonuc =
                    con.Query<frUrun>(
                        "sp_ListStok", prm, commandType: CommandType.StoredProcedure, commandTimeout: int.MaxValue).
                        FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
                MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }

        /// <summary>
        /// Returns the receipt with this Id. Its Cari field holds the customer name from a
        /// correlated subquery and is null when CariId matches no customer; the receipt row itself
        /// is still returned.
        /// </summary>
        public static frFis Fis(SqlConnection con, int fisId)
        {
            try
            {
                string cmd = string.Format(@"select f.*,
                        (select Ad from  frCari Where Id=f.CariId) as Cari
                         from frFis f where Id = {0}", fisId);
                frFis sonuc = con.Query<frFis>(cmd).FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
              MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Returns the customer with this Id, active or not, or null.
        /// </summary>
        public static frCari Cari(SqlConnection con, int id)
        {
            try
            {
                string cmd = string.Format("select * from frCari where Id = {0}", id);
                frCari sonuc = con.Query<frCari>(cmd).FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
              MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Finds a customer by barcode through a parameterised query. Only customers with a
        /// non-empty Barkod get a balance from the other BonusCari overload.
        /// </summary>
        public static frCari BonusCari(SqlConnection con, string Barkod)
        {
            try
            {
                string cmd = "select * from frCari where Barkod = @Barkod";
                frCari sonuc = con.Query<frCari>(cmd, new { Barkod = Barkod }).FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
             MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Returns the product with this Id, or null when it is missing or on error.
        /// </summary>
        public static frUrun Urun(SqlConnection con, int Id)
        {
            try
            {
                string cmd = string.Format("select * from frUrun where Id = {0}", Id);
                frUrun sonuc = con.Query<frUrun>(cmd).FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
            MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Returns the product with this PLU number. If several share it, only the first row
        /// returned is used.
        /// </summary>
        public static frUrun UrunPlu(SqlConnection con, int PluNo)
        {
            try
            {
                string cmd = string.Format("select * from frUrun where PluNo = {0}", PluNo);
                frUrun sonuc = con.Query<frUrun>(cmd).FirstOrDefault();
                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
            MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
    }
}
