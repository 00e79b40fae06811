/*
 * Loads a user's permission rows from the frYetki table with Dapper and turns them into
 * process-wide boolean flags. Each of the fifteen permissions is found by an exact text match on
 * the Ad column, and its Durum value becomes the flag. Toparla inserts a Durum=false row for every
 * name the user lacks, so calling it before YetkiCek makes sure each lookup finds a row. YetkiGor
 * reads one permission without touching the shared flags. Every method catches any exception, logs
 * it through Log.Yzdb and returns a failure value instead of throwing.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Lib
{
    /// <summary>
    /// All state here is static, so the flags hold the rights of whichever user YetkiCek last
    /// loaded, shared by every caller in the process until the next load overwrites them.
    /// </summary>
    public static class Yetki
    {
        /// <summary>
        /// Each flag mirrors the Durum of one named row; until YetkiCek assigns it, it holds the
        /// bool default, false.
        /// </summary>
        public static bool FiyatDegistirme { get; set; }
        public static bool FisSil { get; set; }
        public static bool Iskonto { get; set; }
        public static bool UrunYonetimi { get; set; }
        public static bool Ayarlar { get; set; }
        public static bool ZRaporu { get; set; }
        public static bool KullaniciIslemleri { get; set; }
        public static bool SatisLog { get; set; }
        public static bool Menu { get; set; }
        public static bool Iade { get; set; }
        public static bool FaturaIslemleri { get; set; }
        public static bool FaturaGuncelle { get; set; }
        public static bool FaturaSil { get; set; }
        public static bool UretimIslemleri { get; set; }
        public static bool SayimIslemleri { get; set; }

        /// <summary>
        /// Returns true only when all fifteen names are found. When one is absent, FirstOrDefault
        /// gives null, reading Durum throws, and the catch returns false; flags assigned before
        /// that point keep their new values and the rest keep their old ones. For example, with no
        /// Menyu row the first eight flags are updated, while Menu through SayimIslemleri are left
        /// unchanged.
        /// </summary>
        public static bool YetkiCek(SqlConnection con, int kullaniciId)
        {
            try
            {
                string sorguStr = "select * from frYetki where KullaniciId = @KullaniciId";
                // The id is sent as a query parameter, not pasted into the text. The query has no
                // ORDER BY, so when a name appears twice the row used is whichever the server
                // returns first.
                List<frYetki> tb = con.Query<frYetki>(sorguStr, new { KullaniciId = kullaniciId }).ToList();

                //Qiymət Dəyişdirmə
                FiyatDegistirme = tb.Where(u => u.Ad == "Qiymət Dəyişdirmə").FirstOrDefault().Durum;
                //Satış Sənəd Sil
                FisSil= tb.Where(u => u.Ad == "Satış Sənəd Sil").FirstOrDefault().Durum;
                //Endirim Edə Bilsin
                Iskonto = tb.Where(u => u.Ad == "Endirim Edə Bilsin").FirstOrDefault().Durum;
                //Məhsulları İdarə Edə Bilsin
                UrunYonetimi = tb.Where(u => u.Ad == "Məhsulları İdarə Edə Bilsin").FirstOrDefault().Durum;
                //Ayarlara Giriş
                Ayarlar = tb.Where(u => u.Ad == "Ayarlara Giriş").FirstOrDefault().Durum;
                //Zhesabatı
                ZRaporu = tb.Where(u => u.Ad == "Z-Hesabatı").FirstOrDefault().Durum;
                //İstifadəçi Əməliyyatları
                KullaniciIslemleri = tb.Where(u => u.Ad == "İstifadəçi Əməliyyatları").FirstOrDefault().Durum;
                //Hərəkətlər
                SatisLog = tb.Where(u => u.Ad == "Hərəkətlər").FirstOrDefault().Durum;
                //Menyu
                Menu = tb.Where(u => u.Ad == "Menyu").FirstOrDefault().Durum;
                //Qartarma Edə Bilsin
                Iade = tb.Where(u => u.Ad == "Qartarma Edə Bilsin").FirstOrDefault().Durum;
                //Sənəd Əməliyyatları
                FaturaIslemleri = tb.Where(u => u.Ad == "Sənəd Əməliyyatları").FirstOrDefault().Durum;
                //Sənəd Yenilə
                FaturaGuncelle = tb.Where(u => u.Ad == "Sənəd Yenilə").FirstOrDefault().Durum;
                //Sənəd Sil
                FaturaSil = tb.Where(u => u.Ad == "Sənəd Sil").FirstOrDefault().Durum;
                //İstehsalat Əməliyyatları
                UretimIslemleri = tb.Where(u => u.Ad == "İstehsalat Əməliyyatları").FirstOrDefault().Durum;
                //Sayım Əməliyyatları
                SayimIslemleri = tb.Where(u => u.Ad == "Sayım Əməliyyatları").FirstOrDefault().Durum;

                // Reaching here means every assignment above found its row.
                return true;
            }
            catch (Exception hata)
            {
                LibdbHelper db = new LibdbHelper();
                // db.Sunucu() supplies the first argument, the class and method names come from
                // reflection, and the last argument is empty.
                Log.Yzdb(db.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                // A false result covers a missing name, a failed query and any other exception
                // alike.
                return false;
            }
        }

        /// <summary>
        /// Reads only the Z-Hesabatı row and returns its Durum, leaving the static flags untouched;
        /// a missing row or any error both give false, the same answer as a denied right.
        /// </summary>
        public static bool YetkiGor(SqlConnection con, int kullaniciId)
        {
            try
            {
                string sorguStr = "select * from frYetki where KullaniciId = @KullaniciId";
                // Same query as YetkiCek; every row of the user is loaded, though only one is
                // used.
                List<frYetki> tb = con.Query<frYetki>(sorguStr, new { KullaniciId = kullaniciId }).ToList();

                //z hesabatı
                var zRaporu = tb.Where(u => u.Ad == "Z-Hesabatı").FirstOrDefault().Durum;
                return zRaporu;
            }
            catch (Exception hata)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }

        /// <summary>
        /// Makes sure the user has a row for each of the fifteen names, inserting any that are
        /// missing with Durum false, then returns all of the user's rows. Once every name has a
        /// row, a further call inserts nothing. For example, a user lacking only Menyu and Sənəd
        /// Sil gets two inserts, and the returned list holds those two new rows as well.
        /// </summary>
        public static List<frYetki> Toparla(SqlConnection con, int kullaniciId)
        {
            try
            {
                string sorguStr = "select * from frYetki where KullaniciId = @KullaniciId";
                // This snapshot, taken before any insert, only tells which names are missing.
                List<frYetki> tb = con.Query<frYetki>(sorguStr, new { KullaniciId = kullaniciId }).ToList();

                // One object is reused for every insert: Id, KullaniciId and Durum stay as set
                // here, and only Ad is changed before each Ekle.Yetki call.
                frYetki yetki = new frYetki
                {
                    Id = 0,
                    KullaniciId = kullaniciId,
                    Durum = false
                };

                //Qiymət Dəyişdirmə
                var QiymetDeyisdirme = tb.Where(u => u.Ad == "Qiymət Dəyişdirmə").FirstOrDefault();
                // The check is against the snapshot, and each name is checked once, so a name is
                // inserted at most once per call.
                if (QiymetDeyisdirme == null)
                {
                    yetki.Ad = "Qiymət Dəyişdirmə";
                    Ekle.Yetki(con, yetki);
                }

                //Satış Sənəd Sil
                var FisSil = tb.Where(u => u.Ad == "Satış Sənəd Sil").FirstOrDefault();
                if (FisSil == null)
                {
                    yetki.Ad = "Satış Sənəd Sil";
                    Ekle.Yetki(con, yetki);
                }

                //Endirim Edə Bilsin
                var Iskonto = tb.Where(u => u.Ad == "Endirim Edə Bilsin").FirstOrDefault();
                if (Iskonto == null)
                {
                    yetki.Ad = "Endirim Edə Bilsin";
                    Ekle.Yetki(con, yetki);
                }

                //Məhsulları İdarə Edə Bilsin
                var UrunYonetimi = tb.Where(u => u.Ad == "Məhsulları İdarə Edə Bilsin").FirstOrDefault();
                if (UrunYonetimi == null)
                {
                    yetki.Ad = "Məhsulları İdarə Edə Bilsin";
                    Ekle.Yetki(con, yetki);
                }

                //Ayarlara Giriş
                var Ayarlar = tb.Where(u => u.Ad == "Ayarlara Giriş").FirstOrDefault();
                if (Ayarlar == null)
                {
                    yetki.Ad = "Ayarlara Giriş";
                    Ekle.Yetki(con, yetki);
                }

                //Zhesabatı
                var ZRaporu = tb.Where(u => u.Ad == "Z-Hesabatı").FirstOrDefault();
                if (ZRaporu == null)
                {
                    yetki.Ad = "Z-Hesabatı";
                    Ekle.Yetki(con, yetki);
                }

                //İstifadəçi Əməliyyatları
                var KullaniciIslemleri = tb.Where(u => u.Ad == "İstifadəçi Əməliyyatları").FirstOrDefault();
                if (KullaniciIslemleri == null)
                {
                    yetki.Ad = "İstifadəçi Əməliyyatları";
                    Ekle.Yetki(con, yetki);
                }

                //Hərəkətlər
                var SatisLog = tb.Where(u => u.Ad == "Hərəkətlər").FirstOrDefault();
                if (SatisLog == null)
                {
                    yetki.Ad = "Hərəkətlər";
                    Ekle.Yetki(con, yetki);
                }

                //Menyu
                var Menu = tb.Where(u => u.Ad == "Menyu").FirstOrDefault();
                if (Menu == null)
                {
                    yetki.Ad = "Menyu";
                    Ekle.Yetki(con, yetki);
                }

                //Qartarma Edə Bilsin
                var Iade = tb.Where(u => u.Ad == "Qartarma Edə Bilsin").FirstOrDefault();
                if (Iade == null)
                {
                    yetki.Ad = "Qartarma Edə Bilsin";
                    Ekle.Yetki(con, yetki);
                }

                //Sənəd Əməliyyatları
                var FaturaIslemleri = tb.Where(u => u.Ad == "Sənəd Əməliyyatları").FirstOrDefault();
                if (FaturaIslemleri == null)
                {
                    yetki.Ad = "Sənəd Əməliyyatları";
                    Ekle.Yetki(con, yetki);
                }

                //Sənəd Yenilə
                var FaturaGuncelle = tb.Where(u => u.Ad == "Sənəd Yenilə").FirstOrDefault();
                if (FaturaGuncelle == null)
                {
                    yetki.Ad = "Sənəd Yenilə";
                    Ekle.Yetki(con, yetki);
                }

                //Sənəd Sil
                var FaturaSil = tb.Where(u => u.Ad == "Sənəd Sil").FirstOrDefault();
                if (FaturaSil == null)
                {
                    yetki.Ad = "Sənəd Sil";
                    Ekle.Yetki(con, yetki);
                }

                //İstehsalat Əməliyyatları
                var UretimIslemleri = tb.Where(u => u.Ad == "İstehsalat Əməliyyatları").FirstOrDefault();
                if (UretimIslemleri == null)
                {
                    yetki.Ad = "İstehsalat Əməliyyatları";
                    Ekle.Yetki(con, yetki);
                }

                //Sayım Əməliyyatları
                var SayimIslemleri = tb.Where(u => u.Ad == "Sayım Əməliyyatları").FirstOrDefault();
                if (SayimIslemleri == null)
                {
                    yetki.Ad = "Sayım Əməliyyatları";
                    Ekle.Yetki(con, yetki);
                }

                // The rows are read again, so the list holds the ones added here too.
                return con.Query<frYetki>(sorguStr, new { KullaniciId = kullaniciId }).ToList();
            }
            catch (Exception hata)
            {
                LibdbHelper db = new LibdbHelper();
                Log.Yzdb(db.Sunucu(), hata, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                // No transaction is opened in this method, so this code does not undo inserts made
                // before a failure; the caller gets an empty list either way.
                return new List<frYetki>();
            }
        }
    }
}
