/*
 * Writes the program's records to SQL Server through Dapper. Every public static method takes an
 * open SqlConnection from the caller and either builds SQL text with string.Format or calls a
 * stored procedure. It returns an int: a new identity, an existing Id, an affected-row count, or
 * whatever the procedure selects. No state is shared between calls. Every method catches every
 * exception, passes it to Log.Yzdb along with the class and method name, and returns 0, so 0
 * stands for both failure and "nothing happened". User-supplied strings go in as Dapper
 * parameters, while numbers, and values passed through the Format helpers, are written straight
 * into the SQL text.
 */
using System;
using System.Linq;
using Dapper;
using System.Data.SqlClient;
using System.Data;
using System.Reflection;
namespace Lib
{
    public class Ekle
    {

        /// <summary>
        /// Saves a frYetki row and chooses between update and insert by t.Id. For example, with
        /// t.Id = 7 the method runs UPDATE ... WHERE Id = 7 and returns 7. With t.Id = 0 it inserts
        /// a row and returns the new identity, such as 15.
        /// </summary>
        public static int Yetki(SqlConnection con, frYetki t)
        {
            try
            {

                if (t.Id > 0)
                {
                    // The format fills "{0}" with the text "@Ad", giving "SET [Ad] = @Ad", so only
                    // Ad is bound as a parameter. KullaniciId, the formatted Durum value and Id
                    // are written into the SQL as text.
                    var sql = string.Format(@"UPDATE [dbo].[frYetki]
                                   SET [Ad] = {0}
                                      ,[KullaniciId] = {1}
                                      ,[Durum] = {2}
                                     WHERE Id = {3}", "@Ad", t.KullaniciId, Format.Bit(t.Durum), t.Id);
                    // The affected-row count is discarded, so the update branch returns t.Id even
                    // when no row has that Id.
                    con.Execute(sql, new { t.Ad });
                    return t.Id;
                }
                else
                {
                    // "select SCOPE_IDENTITY()" runs in the same batch, right after the INSERT, so
                    // it returns the identity created by this statement in this scope and not one
                    // created by triggers or other sessions.
                    var sql = string.Format(@"INSERT INTO [dbo].[frYetki]
                                   ([Ad]
                                   ,[KullaniciId]
                                   ,[Durum])
                             VALUES
                                   ({0}
                                   ,{1}
                                   ,{2}
                                   ) select SCOPE_IDENTITY()", "@Ad", t.KullaniciId, Format.Bit(t.Durum));
                    // FirstOrDefault gives 0 if no row comes back, which is the same value the
                    // catch block returns on an error.
                    var result = con.Query<int>(sql, new { t.Ad }).FirstOrDefault();
                    return result;
                }

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                // The method name is read through reflection at run time, so the log entry names
                // the method that failed without a hard-coded string. The last argument is always
                // an empty string.
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        /// <summary>
        /// Always inserts a new category with Aktif written as the literal 1. It does not check
        /// whether a category with the same Ad already exists, so calling it twice with the same
        /// name makes two rows.
        /// </summary>
        public static int Kategori(SqlConnection con, string Ad)
        {
            try
            {
                var sql = string.Format(@"INSERT INTO [dbo].[frKategori]
                                   ([Ad]
                                   ,[Aktif])
                             VALUES
                                   ({0}
                                   ,{1}
                                   ) select SCOPE_IDENTITY()", "@Ad", 1);
                var result = con.Query<int>(sql, new { Ad }).FirstOrDefault();
                return result;

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        /// <summary>
        /// Records a quantity change for a product, from EskiMiktar to YeniMiktar, along with a
        /// note. The timestamp comes from the local clock at the moment of the call, not from a
        /// value the caller supplies.
        /// </summary>
        public static int SatisLog(SqlConnection con, int UrunId, int KullaniciId, string Aciklama, decimal EskiMiktar, decimal YeniMiktar)
        {
            try
            {
                var sql = string.Format(@"INSERT INTO [dbo].[frSatisLog]
                                   ([UrunId]
                                   ,[KullaniciId]
                                   ,[Tarih]
                                   ,[Aciklama]
                                   ,[EskiMiktar]
                                   ,[YeniMiktar])
                               VALUES
                                   ({0}
                                   ,{1}
                                   ,{2}
                                   ,{3}
                                   ,{4}
                                   ,{5}
                                   ) select SCOPE_IDENTITY()", UrunId, KullaniciId, Format.Trh(DateTime.Now, true), "@Aciklama", Format.Dec(EskiMiktar), Format.Dec(YeniMiktar));
                var result = con.Query<int>(sql, new { Aciklama }).FirstOrDefault();
                return result;

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        /// <summary>
        /// Creates or updates a user, depending on whether Id is greater than 0, in the same way as
        /// Yetki.
        /// </summary>
        public static int Kullanici(SqlConnection con, int Id, string Ad, string Parola, bool Aktif, int PrimYuzde)
        {
            try
            {
                if (Id > 0)
                {
                    // The update branch always overwrites Parola with the value passed in. A
                    // caller that only wants to change Ad or PrimYuzde must still pass the current
                    // Parola, or the stored one is replaced.
                    var sql = string.Format(@"UPDATE [dbo].[frKullanici]
                                   SET [Ad] = {0}
                                      ,[Aktif] = {1}
                                      ,[PrimYuzde] = {2}
                                      ,[Parola] = {3}
                                     WHERE Id = {4}", "@Ad", Format.Bit(Aktif), PrimYuzde, "@Parola", Id);
                    // Both string fields are bound by name. The anonymous object's properties Ad
                    // and Parola match the "@Ad" and "@Parola" placeholders written in by the
                    // format.
                    con.Execute(sql, new { Ad, Parola });
                    return Id;
                }
                else
                {
                    var sql = string.Format(@"INSERT INTO [dbo].[frKullanici]
                                   ([Ad]
                                   ,[Aktif]
                                   ,[PrimYuzde]
                                   ,[Parola])
                             VALUES
                                   ({0}
                                   ,{1}
                                   ,{2}
                                   ,{3}
                                   ) select SCOPE_IDENTITY()", "@Ad", Format.Bit(Aktif), PrimYuzde, "@Parola");
                    var result = con.Query<int>(sql, new { Ad, Parola }).FirstOrDefault();
                    return result;
                }

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        /// <summary>
        /// Hands every product field, including Id, to the stored procedure sp_AddUrun, and returns
        /// the first integer of the first row it selects. This is 0 if the procedure selects
        /// nothing.
        /// </summary>
        public static int Urun(SqlConnection con, frUrun t)
        {
            try
            {
             
                // Dapper turns each property of this anonymous object into a procedure parameter
                // of the same name. A property added here must match a parameter of sp_AddUrun,
                // and a renamed field on frUrun changes the parameter name with it.
                var parameter = new
                {
                    t.Id,
                    t.Ad,
                    t.Aktif,
                    t.KategoriId,
                    t.Dokunmatik,
                    t.Tartim,
                    t.AlisFiyat,
                    t.SatisFiyat,
                    t.SatisFiyat2,
                    t.SatisFiyat3,
                    t.Barkod,
                    t.KdvOrani,
                    t.PluNo,
                    t.Minimal
                  
                };

                // commandTimeout is int.MaxValue, so the call waits on the procedure with no
                // practical limit.
                var result = con.Query<int>("sp_AddUrun", parameter, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        /// <summary>
        /// Creates or updates a customer or supplier record. The insert writes Barkod, but the
        /// update branch changes only Ad, Tip and Telefon, so the Barkod argument has no effect
        /// when Id is greater than 0.
        /// </summary>
        public static int Cari(SqlConnection con,int Id, string Ad, string Telefon, int Tip,string Barkod)
        {
            try
            {
                if (Id > 0)
                {
                    var sql = string.Format(@"UPDATE [dbo].[frCari]
                                   SET [Ad] = {0}
                                      ,[Tip] = {1}
                                      ,[Telefon] = {2}
                                     WHERE Id = {3}", "@Ad", Tip, "@Telefon", Id);
                    // Barkod is left out of this parameter object because the UPDATE text has no
                    // "@Barkod" placeholder.
                    con.Execute(sql, new { Ad, Telefon });
                    return Id;
                }
                else
                {
                    // Aktif is the first column and receives the literal 1, so every new record
                    // starts active. Format slots 1, 3 and 4 carry the parameter names for Ad,
                    // Telefon and Barkod.
                    var sql = string.Format(@"
                                    INSERT INTO [dbo].[frCari]
                                   ([Aktif]
                                   ,[Ad]
                                   ,[Tip]
                                   ,[Telefon]
                                   ,[Barkod])
                                    VALUES      
                                   ({0}
                                   ,{1}
                                   ,{2}
                                   ,{3}
                                   ,{4}
                                   ) select SCOPE_IDENTITY()", 1, "@Ad", Tip, "@Telefon", "@Barkod");
                    var result = con.Query<int>(sql, new { Ad, Telefon, Barkod }).FirstOrDefault();
                    return result;
                }

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        #region sunucu


        /// <summary>
        /// Inserts one row into SunucuCari, keyed by the caller's local id and a FirmaId, and
        /// returns the new identity. Its parameter order is LocalId, FirmaId, which is the reverse
        /// of SunucuKategori's signature.
        /// </summary>
        public static int SunucuCari(SqlConnection con, int LocalId, int FirmaId, string Ad, decimal Bakiye)
        {
            try
            {
                // This table name carries no schema prefix, unlike the shopdb_owner tables in the
                // methods below, so it resolves through the connection user's default schema.
                var sql = string.Format(@"
                                   INSERT INTO [SunucuCari]
                                   ([LocalId]
                                   ,[FirmaId]
                                   ,[Ad]
                                   ,[Bakiye])
                                    VALUES      
                                   ({0}
                                   ,{1}
                                   ,{2}
                                   ,{3}
                                   ) select SCOPE_IDENTITY()", LocalId, FirmaId, "@Ad", Format.Dec(Bakiye));
                var result = con.Query<int>(sql, new { Ad }).FirstOrDefault();
                return result;


            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        /// <summary>
        /// The signature takes FirmaId before LocalId, but the format arguments are given as
        /// LocalId, FirmaId to match the column order. A caller copying a call from SunucuCari must
        /// swap the two ints.
        /// </summary>
        public static int SunucuKategori(SqlConnection con, int FirmaId, int LocalId, string Ad, bool Aktif)
        {
            try
            {
                var sql = string.Format(@"
                                   INSERT INTO [SunucuKategori]
                                   ([LocalId]
                                   ,[FirmaId]
                                   ,[Ad]
                                   ,[Aktif])
                                    VALUES      
                                   ({0}
                                   ,{1}
                                   ,{2}
                                   ,{3}
                                   ) select SCOPE_IDENTITY()", LocalId, FirmaId, "@Ad", Format.Bit(Aktif));
                var result = con.Query<int>(sql, new { Ad }).FirstOrDefault();
                return result;

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        /// <summary>
        /// Inserts one line of sale data for a firm, with the product and customer names stored as
        /// text next to the ids.
        /// </summary>
        public static int SunucuUrunSatis(SqlConnection con, int FirmaId,int UrunId, DateTime Tarih, string UrunAd, decimal Miktar, decimal Fiyat,string CariAd)
        {
            try
            {
                var sql = string.Format(@"
                                   INSERT INTO [shopdb_owner].[SunucuUrunSatis]
                                   ([FirmaId]
                                   ,[UrunId]
                                   ,[Tarih]
                                   ,[UrunAd]
                                   ,[Miktar]
                                   ,[Fiyat]
                                   ,[CariAd])
                                    VALUES      
                                   ({0}
                                   ,{1}
                                   ,{2}
                                   ,{3}
                                   ,{4}
                                   ,{5}
                                   ,{6}
                                   ) select SCOPE_IDENTITY()", FirmaId, UrunId, Format.Trh(Tarih,true), "@UrunAd",Format.Dec(Miktar),Format.Dec(Fiyat),"@CariAd");
                // UrunAd and CariAd are the two parameterised values. Tarih, Miktar and Fiyat are
                // written in through the Format helpers.
                var result = con.Query<int>(sql, new { UrunAd, CariAd }).FirstOrDefault();
                return result;


            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        /// <summary>
        /// Inserts a receipt header for a firm and returns its new identity. That id is the value a
        /// caller would pass as FisId to SunucuFisDetay and SunucuOdeme.
        /// </summary>
        public static int SunucuFis(SqlConnection con, int FirmaId, int LocalId, bool Aktif, int KullaniciId, DateTime Tarih, int CariId, int Tip, string Aciklama, string FaturaNo)
        {
            try
            {
                var sql = string.Format(@"
                                   INSERT INTO [shopdb_owner].[SunucuFis]
                                   ([FirmaId]
                                   ,[LocalId]
                                   ,[Aktif]
                                   ,[KullaniciId]
                                   ,[Tarih]
                                   ,[CariId]
                                   ,[Tip]
                                   ,[Aciklama]        
                                   ,[FaturaNo])
                                    VALUES      
                                   ({0}
                                   ,{1}
                                   ,{2}
                                   ,{3}
                                   ,{4}
                                   ,{5}
                                   ,{6}
                                   ,{7}
                                   ,{8}
                                   ) select SCOPE_IDENTITY()", FirmaId,LocalId,Format.Bit(Aktif),KullaniciId,Format.Trh(Tarih,true),CariId,Tip,"@Aciklama","@FaturaNo");
                // Only Aciklama and FaturaNo are bound. The other eight values are written into
                // the SQL text.
                var result = con.Query<int>(sql, new { Aciklama, FaturaNo }).FirstOrDefault();
                return result;


            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        public static int SunucuFisDetay(SqlConnection con, int FirmaId, bool Aktif, int FisId, int UrunId, string Urun, decimal Fiyat, decimal Miktar, int CariId, int KdvYuzde, DateTime Tarih)
        {
            try
            {
                var sql = string.Format(@"
                                   INSERT INTO [shopdb_owner].[SunucuFisDetay]
                                   ([FirmaId]
                                   ,[Aktif]
                                   ,[FisId]
                                   ,[UrunId]
                                   ,[UrunAd]
                                   ,[Fiyat]
                                   ,[Miktar]        
                                   ,[CariId]
                                   ,[KdvYuzde]
                                   ,[Tarih]
                                    )
                                    VALUES      
                                   ({0}
                                   ,{1}
                                   ,{2}
                                   ,{3}
                                   ,{4}
                                   ,{5}
                                   ,{6}
                                   ,{7}
                                   ,{8}
                                   ,{9}
                                   ) select SCOPE_IDENTITY()", FirmaId, Format.Bit(Aktif), FisId,UrunId,"@Urun", Format.Dec(Fiyat), Format.Dec(Miktar), CariId,KdvYuzde,Format.Trh(Tarih,true));
                var result = con.Query<int>(sql, new { Urun }).FirstOrDefault();
                return result;


            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        /// <summary>
        /// Inserts a payment against a receipt. Every value is numeric, boolean or a date, so the
        /// query runs with no parameter object at all.
        /// </summary>
        public static int SunucuOdeme(SqlConnection con, int FirmaId, bool Aktif, int FisId,  int OdemeTipiId, decimal Tutar, int CariId, DateTime Tarih)
        {
            try
            {
                var sql = string.Format(@"
                                   INSERT INTO [shopdb_owner].[SunucuOdeme]
                                   ([FirmaId]
                                   ,[Aktif]
                                   ,[FisId]
                                   ,[OdemeTipiId]
                                   ,[Tutar]
                                   ,[CariId]
                                   ,[Tarih]
                                    )
                                    VALUES      
                                   ({0}
                                   ,{1}
                                   ,{2}
                                   ,{3}
                                   ,{4}
                                   ,{5}
                                   ,{6}
                                   ) select SCOPE_IDENTITY()", FirmaId, Format.Bit(Aktif), FisId,OdemeTipiId, Format.Dec(Tutar), CariId,Format.Trh(Tarih,true));
                var result = con.Query<int>(sql).FirstOrDefault();
                return result;


            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        #endregion
        /// <summary>
        /// Sets FaturaNo on the frFis row with the given Id and returns how many rows changed. The
        /// result is 1 when the row exists and 0 when it does not or when an error occurred.
        /// </summary>
        public static int FaturaUpdate(SqlConnection con, int Id, string FaturaNo)
        {
            try
            {
                var sql = string.Format(@"UPDATE [dbo].[frFis]
                                   SET [FaturaNo] = {0}
                                     WHERE Id = {1}", "@FaturaNo", Id);
                int r = con.Execute(sql, new { FaturaNo });
                return r;

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        /// <summary>
        /// Creates a receipt through sp_AddFis and returns the first integer it selects. No date is
        /// passed, so any Tarih value on f is ignored by this path.
        /// </summary>
        public static int Fis(SqlConnection con, frFis f)
        {
            try
            {
                var parameter = new
                {
                    f.Aktif,
                    f.KullaniciId,
                    f.CariId,
                    f.BonusCariId,
                    f.Tip,
                    f.Aciklama,
                    f.FaturaNo,
                    f.AlinanPara
               
                };

                // Any BonusCariId and AlinanPara values reach the procedure here, while Fatura
                // below does not pass BonusCariId.
                var result = con.Query<int>("sp_AddFis", parameter, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
       
        /// <summary>
        /// Inserts straight into frFis instead of calling sp_AddFis. Aktif is always true, the
        /// caller's f.Tarih is stored, and BonusCariId is not written.
        /// </summary>
        public static int Fatura(SqlConnection con, frFis f)
        {
            try
            {
                var sql = string.Format(@"
                                   INSERT INTO [frFis]
                                   ([Aktif]
                                   ,[KullaniciId]
                                   ,[CariId]
                                   ,[Tip]
                                   ,[Aciklama]
                                   ,[FaturaNo]
                                   ,[AlinanPara]
                                   ,[Tarih])
                                    VALUES      
                                   ({0}
                                   ,{1}
                                   ,{2}
                                   ,{3}
                                   ,{4}
                                   ,{5}
                                   ,{6}
                                   ,{7}
                                   ) select SCOPE_IDENTITY()", Format.Bit(true), f.KullaniciId, f.CariId,f.Tip,"@Aciklama","@FaturaNo",Format.Dec(f.AlinanPara),Format.Trh(f.Tarih,true));
                // Dapper names the anonymous properties after the members f.Aciklama and
                // f.FaturaNo, so they bind to "@Aciklama" and "@FaturaNo".
                var result = con.Query<int>(sql, new { f.Aciklama, f.FaturaNo }).FirstOrDefault();
                return result;


            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        } 
        
        /// <summary>
        /// Adds one receipt line through sp_AddFisDetay. The inner catch handles every exception
        /// from the procedure call and returns 0. The outer catch runs only if that inner logging
        /// itself throws, and then it tries the same logging once more.
        /// </summary>
        public static int FisDetay(SqlConnection con, frFisDetay  fd)
        {
            try
            {

                try
                {
                    // The parameter names Aktif, FisId, UrunId, Fiyat, Miktar, CariId, KdvYuzde
                    // and SaticiId must match the procedure's parameters. A product name is not
                    // sent; only UrunId is.
                    var parameter = new
                    {
                        fd.Aktif,
                        fd.FisId,
                        fd.UrunId,
                        fd.Fiyat,
                        fd.Miktar,
                        fd.CariId,
                        fd.KdvYuzde,
                        fd.SaticiId

                    };

                    var result = con.Query<int>("sp_AddFisDetay", parameter, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).FirstOrDefault();
                    return result;
                }
                catch (Exception ex)
                {
                    var db = new LibdbHelper();
                    Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                    return 0;
                }

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }  
      
        /// <summary>
        /// Inserts a payment row with Aktif set to 1. All values go in as text, so no parameter
        /// object is passed, and the method returns the new identity or 0.
        /// </summary>
        public static int Odeme(SqlConnection con, frOdeme f)
        {
            try
            {
                var sql = string.Format(@"INSERT INTO [dbo].[frOdeme]
                                           ([Aktif]
                                           ,[FisId]
                                           ,[Tutar]
                                           ,[CariId]
                                           ,[OdemeTipiId])
                                     VALUES
                                           ({0}
                                           ,{1}
                                           ,{2}
                                           ,{3}
                                           ,{4})
                                           select SCOPE_IDENTITY()", 1,f.FisId,Format.Dec(f.Tutar),f.CariId,f.OdemeTipiId);
                var result = con.Query<int>(sql).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        /// <summary>
        /// Changes only SatisFiyat. SatisFiyat2 and SatisFiyat3, which Urun sends to sp_AddUrun,
        /// are left as they were. The method returns the affected-row count: 1 on a hit, 0 on a
        /// miss or an error.
        /// </summary>
        public static int UrunFiyat(SqlConnection con, decimal Fiyat, int Id)
        {
            try
            {
                var sql = string.Format(@"UPDATE [dbo].[frUrun]
                                   SET [SatisFiyat] = {0}  
                                     WHERE Id = {1}", Format.Dec(Fiyat),Id);
                int r = con.Execute(sql);
                return r;

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        /// <summary>
        /// Passes the purchase price and VAT rate for product Id to sp_UpdateUrunAlis. The int that
        /// comes back is whatever that procedure selects first, not a row count computed here.
        /// </summary>
        public static int UrunAlis(SqlConnection con, int Id, decimal AlisFiyat,int KdvOran)
        {

            try
            {
                var parameter = new
                {
                    Id,
                    AlisFiyat,
                    KdvOran
                };

                var result = con.Query<int>("sp_UpdateUrunAlis", parameter, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        
        /// <summary>
        /// Sets Aktif to 1 for one category by Id. It is the counterpart of KategoriPasif, which
        /// writes 0; both return the number of rows changed.
        /// </summary>
        public static int KategoriAktif(SqlConnection con, int KategoriId)
        {
            try
            {
                var sql = string.Format(@"UPDATE [dbo].[frKategori]
                                   SET [Aktif] = {0}  
                                     WHERE Id = {1}", 1, KategoriId);
                int r = con.Execute(sql);
                return r;

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        
        /// <summary>
        /// Deactivates a category by Id. The row is kept, so calling KategoriAktif later with the
        /// same Id restores it.
        /// </summary>
        public static int KategoriPasif(SqlConnection con, int KategoriId)
        {
            try
            {
                var sql = string.Format(@"UPDATE [dbo].[frKategori]
                                   SET [Aktif] = {0}  
                                     WHERE Id = {1}", 0, KategoriId);
                int r = con.Execute(sql);
                return r;

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        /// <summary>
        /// Deactivates a record by Id, setting Aktif to 0, and returns the affected-row count.
        /// </summary>
        public static int CariPasif(SqlConnection con, int CariId)
        {
            try
            {
                var sql = string.Format(@"UPDATE [dbo].[frCari]
                                   SET [Aktif] = {0}  
                                     WHERE Id = {1}", 0, CariId);
                int r = con.Execute(sql);
                return r;

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }   
        
        /// <summary>
        /// Reactivates by name, not by Id. Every frCari row whose Ad equals CariAd is set active,
        /// so with two rows named the same the result is 2. An unknown name gives 0.
        /// </summary>
        public static int CariAktif(SqlConnection con, string CariAd)
        {
            try
            {
                var sql = string.Format(@"UPDATE [dbo].[frCari]
                                   SET [Aktif] = {0}  
                                     WHERE Ad = {1}", 1, "@CariAd");
                int r = con.Execute(sql, new { CariAd });
                return r;

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        /// <summary>
        /// Sets Aktif to 1 on one product by Id and returns the affected-row count. No method in
        /// this class sets a product's Aktif back to 0.
        /// </summary>
        public static int UrunAktif(SqlConnection con, int UrunId)
        {
            try
            {
                var sql = string.Format(@"UPDATE [dbo].[frUrun]
                                   SET [Aktif] = {0}  
                                     WHERE Id = {1}", 1, UrunId);
                int r = con.Execute(sql);
                return r;

            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        /// <summary>
        /// Sends Yapildi, GorevId and FirmaId to sp_UpdateGorev and returns the first int it
        /// selects. The bool goes through Dapper as a parameter rather than through Format.Bit.
        /// </summary>
        public static int GorevTamamla(SqlConnection con, int GorevId, int FirmaId, bool Yapildi)
        {
            try
            {
                var parameter = new
                {
                    Yapildi,
                    GorevId,
                    FirmaId
                };

                var result = con.Query<int>("sp_UpdateGorev", parameter, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
        /// <summary>
        /// Passes Anahtar, FirmaAdi, Tel, HddNo and CpuNo from f to sp_UpdateTalvaDex, all as bound
        /// parameters. It returns the procedure's first selected int, or 0 on an error.
        /// </summary>
        public static int Lisans(SqlConnection con, frTalvaDex f)
        {

           
            try
            {
                var parameter = new
                {
                    f.Anahtar,
                    f.FirmaAdi,
                    f.Tel,
                    f.HddNo,
                    f.CpuNo
                };

                var result = con.Query<int>("sp_UpdateTalvaDex", parameter, commandTimeout: int.MaxValue, commandType: CommandType.StoredProcedure).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }

        /// <summary>
        /// Inserts a frFirma row for the given Anahtar, with fixed values 0, 1, 250 and 1 in
        /// Kullanildi, Aktif, NoNet and Aktarim. It returns the new identity, and only Anahtar is a
        /// bound parameter.
        /// </summary>
        public static int LisansOlustur(SqlConnection con, string Anahtar)
        {
          
            try
            {
                var sql = string.Format(@"INSERT INTO [frFirma]
                                           ([Kullanildi]
                                           ,[Aktif]
                                           ,[NoNet]
                                           ,[Aktarim]
                                           ,[Anahtar])
                                     VALUES
                                           ({0}
                                           ,{1}
                                           ,{2}
                                           ,{3}
                                           ,{4})
                                           select SCOPE_IDENTITY()", 0,1,250,1,"@Anahtar");
                var result = con.Query<int>(sql, new { Anahtar }).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                var db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return 0;
            }
        }
    }
}
