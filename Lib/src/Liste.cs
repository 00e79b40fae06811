/*
 * Read-only query helpers that turn rows from a SQL Server database into typed lists, using
 * Dapper's Query extension on a connection the caller passes in. Each static method either builds
 * inline SQL or calls a stored procedure, runs it, and copies the result into a List with ToList
 * before returning. The methods share no state and need no call order, and the connection's
 * lifetime stays with the caller. On any exception a method logs it through Log.Yzdb, naming the
 * class and method by reflection. Kullanici, Satici, Data and Yetki then return null, and every
 * other method returns an empty list, so a caller cannot tell a failed query from one that found
 * no rows.
 */
using System;
using Dapper;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace Lib
{
    /// <summary>
    /// Holds only static methods and no fields. Dapper opens a closed connection for each query and
    /// closes it again afterwards, while a connection that is already open stays open, so callers
    /// may pass either kind.
    /// </summary>
    public class Liste
    {
        /// <summary>
        /// Returns every frKullanici row with Aktif=1. Dapper maps columns to properties by name
        /// and skips columns that have no matching property. On failure this returns null rather
        /// than an empty list, so callers must check for null before iterating.
        /// </summary>
        public static List<frKullanici> Kullanici(SqlConnection con)
        {
            try
            {
                String sql = "select * from frKullanici Where Aktif=1";
                // ToList copies the results into a new list that the caller owns and may change
                // without touching Dapper state.
                List<frKullanici> Liste = con.Query<frKullanici>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                // The catch pattern repeated in every method: a fresh LibdbHelper supplies the
                // Sunucu() value for the logger. GetCurrentMethod, called inside this method,
                // resolves to Kullanici itself, so the log records the declaring class "Liste",
                // the method name and an empty final argument.
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                // Null here, as in Satici, Data and Yetki. The later methods return an empty list
                // from their catch blocks instead.
                return null;
            }
        }

        /// <summary>
        /// Narrows the Kullanici filter: besides Aktif=1, a row needs an Id greater than 1 and a
        /// PrimYuzde above zero. An active user with PrimYuzde 0 is left out, and so is the row
        /// with Id 1 whatever its PrimYuzde. Returns null on error.
        /// </summary>
        public static List<frKullanici> Satici(SqlConnection con)
        {
            try
            {
                String sql = "select * from frKullanici Where Aktif=1 and Id>1 and PrimYuzde>0";
                List<frKullanici> Liste = con.Query<frKullanici>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return null;
            }
        }

        /// <summary>
        /// Lists the databases on the server the connection points to, read from the sys.databases
        /// catalog view. The four SQL Server system databases master, model, tempdb and msdb are
        /// filtered out by name. Columns map onto the Data type by name.
        /// </summary>
        public static List<Data> Data(SqlConnection con)
        {
            try
            {
                // A database name that is NULL cannot occur in sys.databases, so the four
                // inequality tests are enough to drop exactly those system entries.
                String sql = "SELECT * FROM sys.databases Where name !='master' and name !='model' and name !='tempdb' and name !='msdb'";
                List<Data> Liste = con.Query<Data>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return null;
            }
        }

        /// <summary>
        /// Returns all frYetki rows whose KullaniciId equals the given id. An id with no rows gives
        /// an empty list, while a failed query gives null, so the two outcomes differ for callers
        /// of this method.
        /// </summary>
        public static List<frYetki> Yetki(SqlConnection con, int KullaniciId)
        {
            try
            {
                String sql = string.Format("select * from frYetki Where KullaniciId={0}", KullaniciId);
                List<frYetki> Liste = con.Query<frYetki>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return null;
            }
        }

        /// <summary>
        /// Runs stored procedure sp_ListGorev for one firm. A commandTimeout of int.MaxValue
        /// seconds means the client effectively waits until the server finishes, however long the
        /// procedure takes. Errors give an empty list.
        /// </summary>
        public static List<frGorev> Gorev(SqlConnection con, int FirmaId)
        {
            try
            {
                // Dapper turns each property of the anonymous object into a parameter of the same
                // name, here @FirmaId, so the property name must match the procedure's parameter
                // name.
                var param = new { FirmaId = FirmaId };
                List<frGorev> Liste = con.Query<frGorev>("sp_ListGorev", param, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frGorev>();
            }

        }

        /// <summary>
        /// Returns frKategori rows filtered on the Aktif column, with the bit value written by
        /// Format.Bit. An overload with only a connection, further down, instead returns categories
        /// that have touch-screen products.
        /// </summary>
        public static List<frKategori> Kategori(SqlConnection con, bool aktif)
        {
            try
            {
                aktif = true;
                string sql =
                    string.Format(
                        "select * from frKategori where Aktif = {0}",
                        Format.Bit(aktif)
                        );
                List<frKategori> liste = con.Query<frKategori>(sql).ToList();
                return liste;
            }

            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frKategori>();
            }
        }

        /// <summary>
        /// Returns every frKategori row with no filter at all, active and inactive alike. Errors
        /// give an empty list.
        /// </summary>
        public static List<frKategori> KategoriTumu(SqlConnection con, bool aktif)
        {
            try
            {
                string sql = "select * from frKategori";
                List<frKategori> liste = con.Query<frKategori>(sql).ToList();
                return liste;
            }

            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frKategori>();
            }
        }

        public static List<frCari> CariAra(SqlConnection con, string CariAd)
        {
            try
            {
                string sql = "select * from frCari where Ad = @CariAd";
                List<frCari> liste = con.Query<frCari>(sql, new { CariAd = CariAd }).ToList();
                return liste;
            }

            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frCari>();
            }
        }

        /// <summary>
        /// Returns every product that references the given category, whatever its Aktif value. An
        /// empty list means either that no product uses the category or that the query failed,
        /// because the catch also returns an empty list.
        /// </summary>
        public static List<frUrun> KategoriKontrol(SqlConnection con, int KategoriId)
        {
            try
            {
                // The category id is an int, so the formatted text can only ever hold digits and
                // an optional minus sign.
                string sql =
                    string.Format(
                        "select * from frUrun where KategoriId = {0}",
                        KategoriId
                        );
                List<frUrun> liste = con.Query<frUrun>(sql).ToList();
                return liste;
            }

            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frUrun>();
            }
        }

        /// <summary>
        /// Returns active categories that own at least one product with Dokunmatik=1. A category
        /// with no such product is dropped by the inner join.
        /// </summary>
        public static List<frKategori> Kategori(SqlConnection con)
        {
            try
            {
                // The inner join yields one row per matching product, so a category with three
                // touch products would appear three times. The group by folds those copies into
                // one row. SQL Server accepts k.* with group by only while every column of
                // frKategori is listed in it, so a new column in that table must be added to the
                // group by as well.
                string sql =
                    @"select
                                    k.*
                                    from frKategori k
                                    inner join frUrun u on u.KategoriId = k.Id
                                    where k.Aktif = 1 and u.Dokunmatik=1
                                    group by k.Ad, k.Id, k.Aktif";
                List<frKategori> liste = con.Query<frKategori>(sql).ToList();
                return liste;
            }

            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frKategori>();
            }
        }

        /// <summary>
        /// Returns the quantity-change log with readable names in place of ids. The Kullanici and
        /// Urun aliases fill the frSatisLog properties of those names.
        /// </summary>
        public static List<frSatisLog> SatisLog(SqlConnection con)
        {
            try
            {
                // Both joins are inner joins, so a log row whose product or user no longer exists
                // is left out. Rows come back newest Id first.
                string sql =
                    @"select
                    k.Id,
                    kl.Ad as Kullanici,
                    u.Ad as Urun,
                    k.Tarih,
                    k.Aciklama,
                    k.EskiMiktar,
                    k.YeniMiktar
                    from frSatisLog k
                    inner join frUrun u on u.Id = k.UrunId
                    inner join frKullanici kl on kl.Id =k.KullaniciId
                    order by Id desc";

                List<frSatisLog> liste = con.Query<frSatisLog>(sql).ToList();
                return liste;
            }

            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frSatisLog>();
            }
        }

        /// <summary>
        /// Returns products with PluNo greater than zero. Rows with zero, a negative value or NULL
        /// PluNo are excluded, because a comparison with NULL is never true in SQL.
        /// </summary>
        public static List<frUrun> UrunPlu(SqlConnection con)
        {
            try
            {
                string sql =
                    @"select * from frUrun Where PluNo> 0";

                List<frUrun> liste = con.Query<frUrun>(sql).ToList();
                return liste;
            }

            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frUrun>();
            }
        }

        public static List<frUrun> Urunler(SqlConnection con, int kategoriId, int Aktif)
        {
            try
            {
                var param = new { Aktif = Aktif, KategoriId = kategoriId };
                List<frUrun> Liste = con.Query<frUrun>("sp_ListUrun", param, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frUrun>();
            }

        }

        public static List<frUrun> UrunlerStok(SqlConnection con, bool SadeceStoklular)
        {
            try
            {
                var param = new { SadeceStoklular = Format.Bit(SadeceStoklular) };
                List<frUrun> Liste = con.Query<frUrun>("sp_UrunStok", param, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frUrun>();
            }

        }

        /// <summary>
        /// Calls sp_ListMinial with no parameters. The procedure name is used exactly as spelled
        /// here, so it must match the name in the database.
        /// </summary>
        public static List<frUrun> UrunlerMinimal(SqlConnection con)
        {
            try
            {
                List<frUrun> Liste = con.Query<frUrun>("sp_ListMinial", commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frUrun>();
            }

        }

        /// <summary>
        /// Reads SunucuFisDetay rows for one firm from BasTarih onward, newest first, keeping only
        /// rows with UrunId above zero. Each row is enriched with an amount and the type of its
        /// receipt, and gets an hour:minute text in Saat.
        /// </summary>
        public static List<frFisDetay> SunucuUrunSatis(SqlConnection con, int FirmaId, DateTime BasTarih)
        {
            try
            {
                // FirmaId fills two placeholders: once to pick the matching SunucuFis row for Tip,
                // and once to filter the detail rows. The Tutar subquery matches fd's own Id, so
                // it equals that row's Miktar*Fiyat; for example 3 × 12.50 gives 37.50. If the Tip
                // subquery finds more than one SunucuFis row for a LocalId and firm, SQL Server
                // raises an error, and the catch then returns an empty list.
                String sql = string.Format(
                    @"select fd.* ,
                (select sum (Miktar*Fiyat) from SunucuFisDetay Where Id=fd.Id) as Tutar,
                (select Tip from SunucuFis Where LocalId = fd.FisId and FirmaId={0}) as Tip
                from SunucuFisDetay fd where FirmaId = {1} and UrunId > 0 and Tarih >={2} order by Tarih desc",
                     FirmaId, FirmaId, Format.Trh(BasTarih, false));

                List<frFisDetay> Liste = con.Query<frFisDetay>(sql).ToList();
                // Saat is built from the numbers without zero padding: 09:05 becomes "9:5", while
                // 14:30 stays "14:30".
                foreach (frFisDetay item in Liste)
                {
                    item.Saat = item.Tarih.Hour + ":" + item.Tarih.Minute;
                }
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFisDetay>();
            }
        }

        /// <summary>
        /// Returns active SunucuFis receipts for one firm from BasTarih onward. There is no order
        /// by, so the order is whatever the server returns. Saat is filled the same way as in
        /// SunucuUrunSatis.
        /// </summary>
        public static List<frFis> SunucuFis(SqlConnection con, int FirmaId, DateTime BasTarih)
        {
            try
            {
                String sql = string.Format("select * from sunucuFis Where Aktif=1 and FirmaId={0} and Tarih >={1}", FirmaId, Format.Trh(BasTarih, false));
                List<frFis> Liste = con.Query<frFis>(sql).ToList();
                foreach (frFis item in Liste)
                {
                    item.Saat = item.Tarih.Hour + ":" + item.Tarih.Minute;
                }
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFis>();
            }

        }

        /// <summary>
        /// Uses the same query as SunucuUrunSatis but without the UrunId &gt; 0 test, so rows with
        /// UrunId zero or below are included. Saat is not filled here.
        /// </summary>
        public static List<frFisDetay> SunucuFisDetay(SqlConnection con, int FirmaId, DateTime BasTarih)
        {
            try
            {
                String sql = string.Format(
                    @"select fd.* ,
                (select sum (Miktar*Fiyat) from SunucuFisDetay Where Id=fd.Id) as Tutar,
                (select Tip from SunucuFis Where LocalId = fd.FisId and FirmaId={0}) as Tip
                from SunucuFisDetay fd where FirmaId = {1} and Tarih >={2} order by Tarih desc",
                     FirmaId, FirmaId, Format.Trh(BasTarih, false));

                List<frFisDetay> Liste = con.Query<frFisDetay>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFisDetay>();
            }
        }

        /// <summary>
        /// Reads sunucuOdeme payment rows for one firm from BasTarih onward, newest first. Each row
        /// gets the Tip of the SunucuFis receipt whose LocalId equals its FisId within the same
        /// firm, or NULL when no such receipt exists.
        /// </summary>
        public static List<frOdeme> SunucuOdeme(SqlConnection con, int FirmaId, DateTime BasTarih)
        {
            try
            {
                String sql = string.Format(
                    @"select fd.* ,
                (select Tip from SunucuFis Where LocalId = fd.FisId and FirmaId={0}) as Tip
                from sunucuOdeme fd where FirmaId = {1} and Tarih >={2} order by Tarih desc",
                     FirmaId, FirmaId, Format.Trh(BasTarih, false));

                List<frOdeme> Liste = con.Query<frOdeme>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frOdeme>();
            }
        }

        public static List<frUrun> UrunlerButon(SqlConnection con, int kategoriId)
        {
            try
            {
                var param = new { KategoriId = kategoriId };
                List<frUrun> Liste = con.Query<frUrun>("sp_ListUrunButon", param, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frUrun>();
            }
        }

        /// <summary>
        /// The search word is wrapped in % on both sides and sent as a parameter, so it matches
        /// anywhere in the name or barcode of an active product. An empty word matches every active
        /// product.
        /// </summary>
        public static List<frUrun> UrunAra(SqlConnection con, string kelime)
        {
            try
            {
                // The left join keeps products whose KategoriId points at no category. isnull then
                // turns the missing name into an empty string, so Kategori is never NULL in the
                // result.
                string sql =
                    @"select u.*, isnull((k.Ad),'') as Kategori from frUrun u
                              left join frKategori k on k.Id = u.KategoriId
                                where (u.Ad like @Kelime or u.Barkod like @Kelime) and u.Aktif = 1";
                // C# concatenation treats a null kelime as empty, so null becomes "%%" and matches
                // the same rows as an empty word. A word containing % or _ keeps those characters'
                // LIKE meaning.
                List<frUrun> liste = con.Query<frUrun>(sql, new { Kelime = "%" + kelime + "%" }).ToList();
                return liste;
            }

            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frUrun>();
            }
        }

       

        /// <summary>
        /// Runs sp_EkstreCariFis for one customer and returns receipt-level rows. The line-level
        /// counterpart, EkstreCariUrun, follows below.
        /// </summary>
        public static List<frFis> EkstreCariFis(SqlConnection con, int CariId)
        {
            try
            {
                var param = new { CariId = CariId };
                List<frFis> Liste = con.Query<frFis>("sp_EkstreCariFis", param, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFis>();
            }

        }

        /// <summary>
        /// Runs sp_EkstreCariUrun for one customer, mapping rows to frFisDetay, one row for each
        /// detail line the procedure returns.
        /// </summary>
        public static List<frFisDetay> EkstreCariUrun(SqlConnection con, int CariId)
        {
            try
            {
                var param = new { CariId = CariId };
                List<frFisDetay> Liste = con.Query<frFisDetay>("sp_EkstreCariUrun", param, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFisDetay>();
            }
        }

        /// <summary>
        /// Sends both dates as typed DateTime parameters to sp_ListKasa. This differs from the
        /// inline queries, which write dates into the SQL text through Format.Trh.
        /// </summary>
        public static List<frFisDetay> Kasa(SqlConnection con, DateTime BasTarih, DateTime BitTarih)
        {
            try
            {
                var param = new { BasTarih = BasTarih, BitTarih = BitTarih };
                List<frFisDetay> Liste = con.Query<frFisDetay>("sp_ListKasa", param, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFisDetay>();
            }
        }

        /// <summary>
        /// Returns the active detail lines of one product, oldest first. Each correlated subquery
        /// runs per row to add the product name, receipt type, line amount, receipt date and
        /// customer name. A line whose frFis or frCari row is missing gets NULL in the matching
        /// column.
        /// </summary>
        public static List<frFisDetay> UrunHareket(SqlConnection con, int UrunId)
        {
            try
            {
                string sql = string.Format(
                    @"select fd .*,
                 (select Ad from frUrun Where Id=fd.UrunId)as UrunAd ,
                 (select Tip from frFis Where Id=fd.FisId)as Tip ,
                 (select sum (Miktar*Fiyat) from frFisDetay Where Id=fd.Id)as Tutar,
                 (Select Tarih from frFis Where Id=fd.FisId)as Tarih,
                 (select Ad from frCari Where Id=fd.CariId)as CariAd
                 from frFisDetay fd Where Aktif=1 and UrunId={0} order by Tarih asc", UrunId);

                List<frFisDetay> Liste = con.Query<frFisDetay>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFisDetay>();
            }
        }

        /// <summary>
        /// Lists a salesperson's product lines on receipts of Tip 1 within an inclusive date range,
        /// with customer, product and salesperson names resolved by subqueries.
        /// </summary>
        public static List<frFisDetay> BonusFaizi(SqlConnection con, DateTime BasTarih, DateTime BitTarih, int SaticiId)
        {
            try
            {
                // The inner derived table first limits the detail rows to the given SaticiId and
                // computes the subquery columns. The outer query can then filter on the computed
                // Tip and Tarih, which is not possible directly in the inner WHERE. Both ends of
                // the range use >= and <=, so lines exactly on BasTarih or BitTarih are kept.
                // Tutar is the line's own Miktar*Fiyat; for example 2 units at 15 give 30.
                String sql = string.Format(
                    @"select T.Tip, T.CariAd, T.Tarih, T.FisId, T.UrunId, T.Fiyat, T.Miktar,t.Tutar,t.UrunAd,T.Satici,T.CariId from (
                            select fd.FisId, fd.CariId, fd.UrunId, fd.Fiyat, fd.Miktar,
                            (select Tip from frFis Where Id=fd.FisId)as Tip,
                            (select Ad from frCari Where Id=fd.CariId)as CariAd,
                            (select Tarih from frFis Where Id=fd.FisId)as Tarih,
                            (select Ad from frUrun Where Id=fd.UrunId)as UrunAd ,
                            (select sum (Miktar*Fiyat) from frFisDetay Where Id=fd.Id) as Tutar,
                            (select Ad from frKullanici Where Id=fd.SaticiId)as Satici
                            from frFisDetay fd Where SaticiId={0}
                            ) as T where T.Tip = 1 and UrunId >0 and t.Tarih>={1} and t.Tarih <={2}", SaticiId, Format.Trh(BasTarih, true), Format.Trh(BitTarih, true));

                List<frFisDetay> Liste = con.Query<frFisDetay>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFisDetay>();
            }
        }

        /// <summary>
        /// Sends the date range to sp_ListSatis as typed parameters and returns the detail rows it
        /// produces.
        /// </summary>
        public static List<frFisDetay> UrunSatis(SqlConnection con, DateTime BasTarih, DateTime BitTarih)
        {
            try
            {
                var param = new { BasTarih = BasTarih, BitTarih = BitTarih };
                List<frFisDetay> Liste = con.Query<frFisDetay>("sp_ListSatis", param, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFisDetay>();
            }
        }

        public static List<UrunSatisGroup> UrunSatisGroup(SqlConnection con, DateTime BasTarih, DateTime BitTarih, int KasiyerId)
        {
            try
            {
                var param = new { BasTarih = BasTarih, BitTarih = BitTarih, KasiyerId = KasiyerId };
                List<UrunSatisGroup> Liste = con.Query<UrunSatisGroup>
                    ("sp_SatisListGroup", param, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<UrunSatisGroup>();
            }
        }

        /// <summary>
        /// Runs sp_ListOdeme with no parameters and returns the payment rows. Errors give an empty
        /// list.
        /// </summary>
        public static List<frOdeme> Odeme(SqlConnection con)
        {
            try
            {
                List<frOdeme> Liste = con.Query<frOdeme>("sp_ListOdeme", commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frOdeme>();
            }

        }

        /// <summary>
        /// Returns every frOdeme row attached to one receipt. A receipt paid in several parts
        /// yields several rows, and an unpaid one yields none.
        /// </summary>
        public static List<frOdeme> OdemeFis(SqlConnection con, int FisId)
        {
            try
            {
                String sql = string.Format("select * from frOdeme Where FisId={0}", FisId);
                List<frOdeme> Liste = con.Query<frOdeme>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frOdeme>();
            }

        }


        public static List<frCari> Cari(SqlConnection con, int CariId)
        {
            try
            {
                var param = new { CariId = CariId };
                List<frCari> Liste = con.Query<frCari>("sp_ListCari", param, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frCari>();
            }

        }

        /// <summary>
        /// Computes a Bonus balance for every customer with a non-empty Barkod. Tip chooses whether
        /// all of them come back or only those with a positive balance.
        /// </summary>
        public static List<frCari> BonusCari(SqlConnection con, int BonusYuzde, string Tip)
        {
            try
            {
                // The == here is an exact, case-sensitive string comparison. Only "Tumu" returns
                // every customer; any other value, including null, takes the filtered branch.
                if (Tip == "Tumu")
                {
                    // Bonus = (sum of Miktar*Fiyat on active receipts credited to the customer,
                    // counting lines with Miktar>0 only, times BonusYuzde/100) minus (sum of
                    // OdemeTipiId 3 payments on active receipts credited to the customer). For
                    // example, lines totalling 200 at BonusYuzde 5 earn 10; with 4 already paid
                    // that way, Bonus is 6. isnull turns an empty sum into 0.
                    String sql = string.Format(
                        @"
                         		select 
                                c.*,
								(
								(
                                (select isnull((sum((T.Tutar)*{0}/100)),0) as Tutar from (
                                    select 
                                    (fd.Miktar*fd.Fiyat)as Tutar,
                                    f.BonusCariId
                                    from frFisDetay fd
                                    inner join frFis f on f.Id= fd.FisId
                                    Where f.BonusCariId=c.Id and f.Aktif=1 and fd.Miktar>0
                                    ) as T)
								)
								-
								(
								select isnull((sum(fa.Tutar)),0)
								from frOdeme fa
								inner join frFis f on f.Id=fa.FisId
								where f.Aktif = 1 and fa.OdemeTipiId = 3
								and f.BonusCariId = c.Id
								)
								) as Bonus
                                from frCari c 
                                Where c.Barkod !='' 
                                order by c.Barkod desc", BonusYuzde);
                    List<frCari> Liste = con.Query<frCari>(sql).ToList();
                    return Liste;
                }
                else
                {
                    // This text is identical to the one in the other branch. The two branches
                    // differ only in the in-memory filter that follows.
                    String sql = string.Format(@"select 
                                c.*,
								(
								(
                                (select isnull((sum((T.Tutar)*{0}/100)),0) as Tutar from (
                                    select 
                                    (fd.Miktar*fd.Fiyat)as Tutar,
                                    f.BonusCariId
                                    from frFisDetay fd
                                    inner join frFis f on f.Id= fd.FisId
                                    Where f.BonusCariId=c.Id and f.Aktif=1 and fd.Miktar>0
                                    ) as T)
								)
								-
								(
								select isnull((sum(fa.Tutar)),0)
								from frOdeme fa
								inner join frFis f on f.Id=fa.FisId
								where f.Aktif = 1 and fa.OdemeTipiId = 3
								and f.BonusCariId = c.Id
								)
								) as Bonus
                                from frCari c 
                                Where c.Barkod !='' 
                                order by c.Barkod desc", BonusYuzde);
                    List<frCari> Liste = con.Query<frCari>(sql).ToList();
                    // Filtering happens after every row has been loaded. A customer whose payments
                    // exceed the earned bonus, so that Bonus is negative, is dropped along with
                    // those at exactly 0.
                    Liste = Liste.Where(u => u.Bonus > 0).ToList();
                    return Liste;
                }
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frCari>();
            }

        }

        /// <summary>
        /// Reads SunucuCari rows for one firm and maps them onto frCari, so only columns whose
        /// names match frCari properties are filled.
        /// </summary>
        public static List<frCari> SunucuCari(SqlConnection con, int FirmaId)
        {
            try
            {
                String sql = string.Format("select * from SunucuCari Where FirmaId={0}", FirmaId);
                List<frCari> Liste = con.Query<frCari>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frCari>();
            }

        }

        /// <summary>
        /// Tip 1 selects frFirma rows whose Anahtar starts with "20000" and whose Kullanildi bit is
        /// false. Any other Tip selects keys starting with "20" whose Kullanildi bit is true. Both
        /// branches also require the Aktif bit to be true.
        /// </summary>
        public static List<frTalvaDex> Firma(SqlConnection con, int Tip)
        {
            try
            {
                if (Tip == 1)
                {
                    // The "20000%" prefix is a narrower match contained in "20%". The two branches
                    // still return disjoint sets because they ask for opposite Kullanildi values.
                    String sql = string.Format(
                        "select * from frFirma Where Anahtar Like '20000%'and Kullanildi={0}and Aktif={1}",
                        Format.Bit(false),
                        Format.Bit(true));
                    List<frTalvaDex> Liste = con.Query<frTalvaDex>(sql).ToList();
                    return Liste;
                }
                else
                {
                    String sql = string.Format("select * from frFirma Where Anahtar Like '20%'and Kullanildi={0}and Aktif={1}", Format.Bit(true), Format.Bit(true));
                    List<frTalvaDex> Liste = con.Query<frTalvaDex>(sql).ToList();
                    return Liste;
                }
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frTalvaDex>();
            }

        }

        /// <summary>
        /// Passes the Tarihli flag and both dates to sp_ListFis on every call. The dates are sent
        /// even when Tarihli is false, and their use is left to the procedure.
        /// </summary>
        public static List<frFis> Fis(SqlConnection con, bool Tarihli, DateTime BasTarih, DateTime BitTarih)
        {
            try
            {
                var param = new { Tarihli = Tarihli, BasTarih = BasTarih, BitTarih = BitTarih };
                List<frFis> Liste = con.Query<frFis>("sp_ListFis", param, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFis>();
            }
        }

        /// <summary>
        /// Returns active receipts of Tip 7, newest first, optionally limited to an inclusive date
        /// range. Each row gets its total, customer name and user name.
        /// </summary>
        public static List<frFis> Iade(SqlConnection con, bool Tarihli, DateTime BasTarih, DateTime BitTarih)
        {
            try
            {
                if (Tarihli)
                {
                    // Tutar sums every detail line of the receipt. A receipt with no lines gets
                    // NULL, because SUM over no rows is NULL in SQL.
                    string sql = string.Format(
                        @"select f.*,
                    (select sum(Miktar*Fiyat) from frFisDetay Where FisId=f.Id) as Tutar,
                    (select Ad from frCari Where Id=f.CariId) as Cari,
                    (select Ad from frKullanici Where Id= f.KullaniciId) as Kullanici
                    from frFis as f where Tip=7 and Aktif=1 and Tarih >= {0} and Tarih <= {1}
                    order by Tarih desc", Format.Trh(BasTarih, true), Format.Trh(BitTarih, true));

                    List<frFis> Liste = con.Query<frFis>(sql).ToList();
                    return Liste;
                }
                else
                {
                    string sql = @"select f.*,
                     (select sum(Miktar*Fiyat) from frFisDetay Where FisId=f.Id) as Tutar,
                     (select Ad from frCari Where Id=f.CariId) as Cari,
                     (select Ad from frKullanici Where Id= f.KullaniciId) as Kullanici
                     from frFis as f where Tip=7 and Aktif=1 order by Tarih desc";

                    List<frFis> Liste = con.Query<frFis>(sql).ToList();
                    return Liste;
                }
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFis>();
            }
        }

        /// <summary>
        /// Returns receipts of Tip 8 with their total and user name. There is no Aktif filter and
        /// no order by here, so inactive rows are included and the order is not fixed.
        /// </summary>
        public static List<frFis> Beklet(SqlConnection con)
        {
            try
            {
                string sql = @"select f.*,
                     (select sum(Miktar*Fiyat) from frFisDetay Where FisId=f.Id) as Tutar,
                     (select Ad from frKullanici Where Id= f.KullaniciId) as Kullanici
                     from frFis as f where Tip=8";

                List<frFis> Liste = con.Query<frFis>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFis>();
            }
        }

        /// <summary>
        /// Returns receipts whose Aktif bit is false, of any Tip, newest Id first, with the total
        /// of their lines and the name of their user.
        /// </summary>
        public static List<frFis> Silinen(SqlConnection con)
        {
            try
            {
                string sql = string.Format(
                    @"select f.*,
                     (select sum(Miktar*Fiyat) from frFisDetay Where FisId=f.Id) as Tutar,
                     (select Ad from frKullanici Where Id= f.KullaniciId) as Kullanici
                     from frFis as f where Aktif={0}order by Id desc", Format.Bit(false));

                List<frFis> Liste = con.Query<frFis>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFis>();
            }
        }

        /// <summary>
        /// Returns active receipts of Tip 8 with the user name, newest first. When Tarihli is true,
        /// the Tarih range is inclusive at both ends.
        /// </summary>
        public static List<frFis> Sayim(SqlConnection con, bool aktif, bool Tarihli, DateTime BasTarih, DateTime BitTarih)
        {
            try
            {
                if (Tarihli)
                {
                    string sql = string.Format(
                        @"select f.*,
                    (select Ad from frKullanici Where Id= f.KullaniciId) as Kullanici
                    from frFis as f where Tip=8 and Aktif=1 and Tarih >= {0} and Tarih <= {1}
                    order by Tarih desc", Format.Trh(BasTarih, true), Format.Trh(BitTarih, true));

                    List<frFis> Liste = con.Query<frFis>(sql).ToList();
                    return Liste;
                }
                else
                {
                    string sql = @"select f.*,
                     (select Ad from frKullanici Where Id= f.KullaniciId) as Kullanici
                     from frFis as f where Tip=8 and Aktif=1 order by Tarih desc";

                    List<frFis> Liste = con.Query<frFis>(sql).ToList();
                    return Liste;
                }
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFis>();
            }

        }

        /// <summary>
        /// Works like Sayim but selects Tip 2. The overload with only a connection, further down,
        /// uses sp_ListUretim instead.
        /// </summary>
        public static List<frFis> Uretim(SqlConnection con, bool aktif, bool Tarihli, DateTime BasTarih, DateTime BitTarih)
        {
            try
            {
                if (Tarihli)
                {
                    string sql = string.Format(
                        @"select f.*,
                    (select Ad from frKullanici Where Id= f.KullaniciId) as Kullanici
                    from frFis as f where Tip=2 and Aktif=1 and Tarih >= {0} and Tarih <= {1}
                    order by Tarih desc", Format.Trh(BasTarih, true), Format.Trh(BitTarih, true));

                    List<frFis> Liste = con.Query<frFis>(sql).ToList();
                    return Liste;
                }
                else
                {
                    string sql = @"select f.*,
                     (select Ad from frKullanici Where Id= f.KullaniciId) as Kullanici
                     from frFis as f where Tip=2 and Aktif=1 order by Tarih desc";

                    List<frFis> Liste = con.Query<frFis>(sql).ToList();
                    return Liste;
                }
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFis>();
            }
        }

        /// <summary>
        /// Returns every active frFis row dated on or after bas, of any Tip. Format.Trh is called
        /// here with false, as in the Sunucu methods, while the range queries call it with true.
        /// </summary>
        public static List<frFis> FisTumu(SqlConnection con, DateTime bas)
        {
            try
            {
                string sql = string.Format("select * from frFis Where Aktif=1 and Tarih >={0}", Format.Trh(bas, false));

                List<frFis> Liste = con.Query<frFis>(sql).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFis>();
            }
        }

        /// <summary>
        /// Runs sp_ListUretim with no parameters. Errors give an empty list.
        /// </summary>
        public static List<frFis> Uretim(SqlConnection con)
        {
            try
            {
                List<frFis> Liste = con.Query<frFis>("sp_ListUretim", commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFis>();
            }

        }

        /// <summary>
        /// Runs sp_ListFatura with no parameters and maps the rows onto frFis.
        /// </summary>
        public static List<frFis> Fatura(SqlConnection con)
        {
            try
            {
                List<frFis> Liste = con.Query<frFis>("sp_ListFatura", commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFis>();
            }

        }

        /// <summary>
        /// Runs sp_ListFisDetay for one receipt. An id with no lines and a failed call both produce
        /// an empty list.
        /// </summary>
        public static List<frFisDetay> FisDetay(SqlConnection con, int FisId)
        {
            try
            {
                var param = new { FisId = FisId };
                List<frFisDetay> Liste = con.Query<frFisDetay>("sp_ListFisDetay", param, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).ToList();
                return Liste;
            }
            catch (Exception hata)
            {
                LibdbHelper ldb = new LibdbHelper();
                Log.Yzdb(ldb.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,"");
                return new List<frFisDetay>();
            }

        }
    }
}
