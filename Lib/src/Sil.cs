/*
 * Removes records by id, or by firm and date; each method takes an open connection and returns a
 * count. Fis and Urun call stored procedures, and FisPasif sets Aktif=0 on frFis, frFisDetay and
 * frOdeme rows instead of deleting them. The other methods run DELETE text with the ids and dates
 * formatted into it. On any exception a method reports the error to Log.Yzdb with its class and
 * method name and returns 0, so 0 means both failure and nothing removed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;

namespace Lib
{
    public class Sil
    {
        public static int Fis(SqlConnection con, int FisId)
        {
            try
            {
                var p = new DynamicParameters();
                p.Add("@Id", FisId);
                int sonuc = con.Query<int>("sp_SilFis", p, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).FirstOrDefault();

                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper db = new LibdbHelper();
                // GetCurrentMethod gives the catching method itself, so the names passed here are
                // "Sil" and "Fis"; the same line in each method reports that method's own name.
                Log.Yzdb(db.Sunucu(), ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        /// <summary>
        /// Soft delete. The receipt, its lines and its payments are all marked Aktif=0 in one
        /// batch. The receipt row also records the deletion time, plus the machine name, local IP
        /// and active user, in SilinmeAciklama. That text goes in as a parameter, so it can contain
        /// any characters. Returns the number of rows marked, or 0 when nothing was marked or the
        /// batch failed.
        /// </summary>
        public static int FisPasif(SqlConnection con, int FisId)
        {
            try
            {
                string PCAdi = Genel.BilgisayarAdiOgren();
                string LocalIp = Genel.LocalIpOgren();
                string Kullanici = Global.AktifKullanici;

                string bilgi = "Computer Adı : " + PCAdi + " Local Ip : " + LocalIp + " Kullanici : " + Kullanici + " KullaniciId : " + Global.AktifKullaniciId;
                // FisId fills placeholders {1}, {2} and {3}, so one id drives all three
                // statements; the Format.Trh text is placed into the SQL as it is produced.
                string SqlQuery = string.Format(@"Update frFis Set Aktif=0 ,SilinmeTarihi={0},SilinmeAciklama=@SilinmeAciklama where Id = {1}
                              Update frFisDetay Set Aktif=0 Where FisId={2}
                              Update frOdeme Set Aktif=0 Where FisId={3}", Format.Trh(DateTime.Now, true), FisId, FisId, FisId);
                // Execute sums the rows changed by all three statements: a receipt with three
                // lines and one payment gives 1 + 3 + 1 = 5.
                int sonuc = con.Execute(SqlQuery, new { SilinmeAciklama = bilgi });

                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        public static int Urun(SqlConnection con, int UrunId)
        {
            try
            {
                var p = new DynamicParameters();
                p.Add("@UrunId", UrunId);
                int sonuc = con.Query<int>("sp_SilUrun", p, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).FirstOrDefault();

                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        public static int Kategori(SqlConnection con, int KategoriId)
        {
            try
            {
                // Hard delete that returns the number of rows removed. An unknown id returns 0,
                // the same value a failure produces.
                string SqlQuery = string.Format(@"Delete from frKategori where Id = {0}", KategoriId);
                int sonuc = con.Execute(SqlQuery);

                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        public static int SunucuCari(SqlConnection con, int FirmaId)
        {
            try
            {
                // Removes every SunucuCari row of the firm with no date limit, unlike the
                // date-based Sunucu methods below.
                string SqlQuery = string.Format(@"Delete from SunucuCari where FirmaId = {0}", FirmaId);
                int sonuc = con.Execute(SqlQuery);

                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        public static int SunucuUrunSatis(SqlConnection con, int FirmaId, DateTime Tarih)
        {
            try
            {
                // Tarih >= removes the firm's rows from that moment onward, including any dated
                // later. Format.Trh output goes straight into the SQL text, so it must be a form
                // SQL Server accepts as a date literal.
                string SqlQuery = string.Format(@"Delete from SunucuUrunSatis where Tarih >= {0} and FirmaId = {1}", Format.Trh(Tarih, true), FirmaId);
                int sonuc = con.Execute(SqlQuery);

                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        public static int SunucuFis(SqlConnection con, int FirmaId, DateTime Tarih)
        {
            try
            {
                // Uses the same date cut as SunucuUrunSatis, applied to SunucuFis.
                string SqlQuery = string.Format(@"Delete from SunucuFis Where Tarih >= {0} and FirmaId = {1}", Format.Trh(Tarih, true), FirmaId);
                int sonuc = con.Execute(SqlQuery);

                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        public static int SunucuFisDetay(SqlConnection con, int FirmaId, DateTime Tarih)
        {
            try
            {
                // Uses the same date cut on SunucuFisDetay; these rows match on their own Tarih
                // and FirmaId, not through SunucuFis.
                string SqlQuery = string.Format(@"Delete from SunucuFisDetay where Tarih >= {0} and FirmaId = {1}", Format.Trh(Tarih, true), FirmaId);
                int sonuc = con.Execute(SqlQuery);

                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        public static int SunucuOdeme(SqlConnection con, int FirmaId, DateTime Tarih)
        {
            try
            {
                // Uses the same date cut on SunucuOdeme.
                string SqlQuery = string.Format(@"Delete from SunucuOdeme where Tarih >= {0} and FirmaId = {1}", Format.Trh(Tarih, true), FirmaId);
                int sonuc = con.Execute(SqlQuery);

                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        public static int Cari(SqlConnection con, int CariId)
        {
            try
            {
                // Hard delete of frCari rows with this Id, returning the count removed, or 0.
                string SqlQuery = string.Format(@"Delete from frCari where Id = {0}", CariId);
                int sonuc = con.Execute(SqlQuery);

                return sonuc;
            }
            catch (Exception ex)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
    }
}
