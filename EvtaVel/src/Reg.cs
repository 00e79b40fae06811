/*
 * Wraps reads and writes of settings and licence values in the Windows registry. Nearly every read
 * catches any exception and returns a fallback such as an empty string, false, "yok" or a default
 * number. Many reads also write a default value so that the key exists next time. A missing value
 * usually comes back as an empty string or zero, because Convert turns the null from GetValue into
 * those. A missing key makes the chained OpenSubKey call throw, so that case takes the catch path.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace EvtaVel
{
    /// <summary>
    /// All settings live as per-user values under Software\VelroZo, in the subkeys SQL, Yazici and
    /// Dizayn. Licence values are kept under LocalMachine.
    /// </summary>
    public class Reg
    {
        #region

        /// <summary>
        /// Returns true only when the value converts to 1. A missing value converts to 0, and a
        /// missing key or non-numeric text throws and is logged, so each of these reads as false.
        /// For example, "1" gives true, while "0" or an absent value gives false.
        /// </summary>
        public static bool OkuAyar(string anahtar)
        {
            try
            {
                int sonuc = Convert.ToInt32(Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("VelroZo").GetValue(anahtar));
                if (sonuc == 1) return true;
                else return false;
            }
            catch (Exception ex)
            {
                Lib.Log.YazTxt("Reg OkuAyar - " + ex.Message);
                return false;
            }
        }

        public static string LisansOku()
        {
            string LisansDurumu = "";
            try
            {
                // If either key is missing, the exception is raised before the assignment, so the
                // caller gets an empty string rather than half of the joined value. Registry key
                // names are case-insensitive, so OutPut here and Output in the writers open the
                // same key.
                LisansDurumu = Convert.ToString(Registry.LocalMachine.OpenSubKey("SYSTEM").OpenSubKey("OutPut").OpenSubKey("Buttons").GetValue("NNT"))
                    + Convert.ToString(Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("Microsoft").OpenSubKey("MFS").GetValue("NOut"));
                return LisansDurumu;
            }
            catch (Exception ex)
            {
                Lib.Log.YazTxt("Lisans Verirken Hdd No Okunamadı: " + ex.Message);
                return LisansDurumu;
            }
        }

        public static bool LisansDusur()
        {
            try
            {
                // Overwrites the NNT value that LisansVer stored with a fixed string, so LisansOku
                // afterwards returns that string followed by NOut. Access errors are logged and
                // reported as false.
                RegistryKey regB = Registry.LocalMachine.CreateSubKey("SYSTEM").CreateSubKey("Output").CreateSubKey("Buttons");
                regB.SetValue("NNT", "12B1");
                return true;
            }
            catch (Exception ex)
            {
                Lib.Log.YazTxt("Lisans D Hatası" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the three licence values that LisansOku and OkuAnahtar read back. Unlike the
        /// other methods it has no try block, so any registry failure propagates to the caller;
        /// otherwise it always returns true.
        /// </summary>
        public static bool LisansVer(int NoNet, string Cpu, string Anahtar)
        {
           RegistryKey regB = Registry.LocalMachine.CreateSubKey("SYSTEM").CreateSubKey("Output").CreateSubKey("Buttons");
            regB.SetValue("NNT", Cpu);
            RegistryKey regC = Registry.LocalMachine.CreateSubKey("SOFTWARE").CreateSubKey("Microsoft").CreateSubKey("MFS");
            regC.SetValue("NOut", "65F");
            RegistryKey regD = Registry.LocalMachine.CreateSubKey("SYSTEM").CreateSubKey("WPS").CreateSubKey("8DEC0AF1-0341-4b93-85CD-72606C2DF94C-7P-1");
            regD.SetValue("MCI", Anahtar);

            // A NoNet of 0 is logged as 50. The changed value is used only for the log entry and
            // nothing is written with it.
            if (NoNet == 0)
            {
                NoNet = 50;
            }
            Lib.Log.YazLisans(NoNet.ToString(), Cpu);
            return true;
        }

        #endregion

        #region Kaydet
        /// <summary>
        /// Stores flags as the strings "1" and "0" in the VelroZo root through Kaydet, the format
        /// that OkuAyar parses back into true and false.
        /// </summary>
        public static bool KaydetAyar(string anahtar, bool aktifPasif)
        {
            if (aktifPasif)
            {
                return Kaydet(anahtar, "1");
            }
            else
            {
                return Kaydet(anahtar, "0");
            }
        }

        public static string OkuSQL(string anahtar)
        {
            try
            {
                // A missing value yields an empty string through Convert.ToString. Only a missing
                // key throws, and the catch then creates the SQL subkey with an empty value so
                // that the next read succeeds.
                string okunan = Convert.ToString(Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("VelroZo").OpenSubKey("SQL").GetValue(anahtar));
                return okunan;
            }
            catch (Exception ex)
            {
                Lib.Log.YazTxt("Reg OkuSQL - " + ex.Message);
                Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("VelroZo").CreateSubKey("SQL").SetValue(anahtar, "");
                return "";
            }
        }

        public static string SqlVarmi()
        {
            try
            {
                // Opens the 64-bit registry view explicitly so that a 32-bit process can still see
                // a SQL Server registered there. The later lookups use the process's default view.
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

                RegistryKey sqlSrv = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server");

                // InstalledInstances is a multi-string value, so it is read as string[]. If the
                // Microsoft SQL Server key is absent from this view, sqlSrv is null and the default
                // view is read next.
                string[] SqlInsOnQuery = (String[])sqlSrv?.GetValue("InstalledInstances");

                // Returns the first listed instance name; for example, {"SQLEXPRESS", "DEV"} gives
                // "SQLEXPRESS". A null or empty list falls through to the default-view lookup.
                if (SqlInsOnQuery != null)
                {
                    if (SqlInsOnQuery.Count() > 0)
                    {
                        string sqlServer = SqlInsOnQuery.FirstOrDefault();
                        return sqlServer;
                    }
                }

                // If the key is missing in the default view, OpenSubKey returns null and the
                // chained call throws, which the catch turns into "yok".
                String[] SqlIns32 = (String[])Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("Microsoft").OpenSubKey("Microsoft SQL Server").GetValue("InstalledInstances");

                if (SqlIns32 != null)
                {
                    if (SqlIns32.Count() > 0)
                    {
                        string sqlServer = SqlIns32.FirstOrDefault();
                        return sqlServer;
                    }
                }

                string sqlServerX = Convert.ToString(Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("Microsoft").OpenSubKey("Microsoft SQL Server").GetValue("InstalledInstances"));

                if (!string.IsNullOrEmpty(sqlServerX)) return sqlServerX;

                
                // "yok" is returned both when no instance is found and on an exception, so a
                // caller tells failure apart from an instance name only by this string.
                return "yok";   // SQL BULUNAMADI
            }
            catch (Exception ex)
            {
                Lib.Log.YazTxt("Reg SqlVarmi - " + ex.Message);
                return "yok"; // SQL BULUNAMADI
            }
        }

        public static string OkuAnahtar()
        {
            try
            {
                // Reads the value that LisansVer stores from its Anahtar argument. On any
                // exception the key path is created with an empty MCI, without logging, and an
                // empty string is returned.
                string okunan = Convert.ToString(Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM").OpenSubKey("WPS").OpenSubKey("8DEC0AF1-0341-4b93-85CD-72606C2DF94C-7P-1").GetValue("MCI"));
                return okunan;
            }
            catch (Exception ex)
            {
                string hata = ex.Message.ToString();
                Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SYSTEM").CreateSubKey("WPS").CreateSubKey("8DEC0AF1-0341-4b93-85CD-72606C2DF94C-7P-1").SetValue("MCI", ""); // yoksa oluşturdu
                return "";
            }
        }

        public static string OkuYazici(string anahtar)
        {
            try
            {
                // Follows the same pattern as OkuSQL for the Yazici subkey: a missing value
                // returns "", and a missing key is logged and then created through KaydetYazici.
                string okunan = Convert.ToString(Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("VelroZo").OpenSubKey("Yazici").GetValue(anahtar));
                return okunan;
            }
            catch (Exception ex)
            {
                Lib.Log.YazTxt("Reg OkuYazici - " + ex.Message);
                KaydetYazici(anahtar, "");
                return "";
            }
        }

        public static string OkuDizayn(string anahtar)
        {
            try
            {
                // Works like OkuYazici but for the Dizayn subkey, creating a missing key through
                // KaydetDizayn.
                string okunan = Convert.ToString(Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("VelroZo").OpenSubKey("Dizayn").GetValue(anahtar));
                return okunan;
            }
            catch (Exception ex)
            {
                Lib.Log.YazTxt("Reg OkuDizayn - " + ex.Message);
                KaydetDizayn(anahtar, "");
                return "";
            }
        }

        public static string Oku(string anahtar)
        {
            try
            {
                // An absent value returns "" without writing anything. Only an exception, such as
                // a missing VelroZo key, stores an empty value through Kaydet.
                string okunan = Convert.ToString(Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("VelroZo").GetValue(anahtar));
                return okunan;
            }
            catch (Exception ex)
            {
                Lib.Log.YazTxt("Reg Oku - " + ex.Message);
                Kaydet(anahtar,"");
                return "";
            }
        }

        public static string AktifFiyatIdOku()
        {
            try
            {
                // The default "1" is written and returned only when reading throws. An existing
                // key without this value still yields an empty string.
                string okunan = Convert.ToString(Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("VelroZo").GetValue("AktifFiyatId"));
                return okunan;
            }
            catch (Exception ex)
            {
                Lib.Log.YazTxt("Reg Oku - " + ex.Message);
                Kaydet("AktifFiyatId", "1");
                return "1";
            }
        }

        public static int IntOku(string anahtar)
        {
            try
            {
                // An absent value converts to 0, and a non-numeric one throws FormatException. In
                // the catch, "1" is stored while this call returns 10, so the next call reads 1.
                int okunan = Convert.ToInt32(Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("VelroZo").GetValue(anahtar));
                return okunan;
            }
            catch (Exception ex)
            {
                Lib.Log.YazTxt("Reg Oku - " + ex.Message);
                Kaydet(anahtar,"1");
                return 10;
            }
        }

        public static bool SqlKaydet(string anahtar, string deger)
        {
            try
            {
                // CreateSubKey opens existing keys or creates missing ones along the path, so this
                // works on a first run when no VelroZo key exists yet.
                Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("VelroZo").CreateSubKey("SQL").SetValue(anahtar, deger);
                return true;
            }
            catch (Exception ex)
            {
                Lib.Log.YazTxt("Reg SqlKaydet - " + ex.Message);
                return false;
            }
        }

        

        public static bool KlasorKaydet(string klasorAdi, string anahtar, string deger)
        {
            try
            {
                // klasorAdi names any subkey under VelroZo, so passing "Yazici" or "Dizayn" writes
                // where OkuYazici and OkuDizayn read.
                Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("VelroZo").CreateSubKey(klasorAdi).SetValue(anahtar, deger);
                return true;
            }
            catch (Exception ex)
            {
                Lib.Log.YazTxt("Reg KlasorKaydet - " + ex.Message);
                return false;
            }
        }

        public static bool Kaydet(string anahtar, string deger)
        {
            try
            {
                // When Lib.Genel.IntKontrol accepts the text, a SunucuGun value above 10 is
                // replaced with "2" before saving. For example, "15" is stored as "2" and "7"
                // stays "7". Other keys are stored unchanged.
                if (anahtar == "SunucuGun")
                {
                    bool kontrol = Lib.Genel.IntKontrol(deger);
                    if (kontrol)
                    {
                        int sunucuGun = Convert.ToInt32(deger);
                        if (sunucuGun > 10)
                        {
                            deger = "2";
                        }
                    }
                    
                }
                Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("VelroZo").SetValue(anahtar, deger);
                return true;
            }
            catch (Exception)
            {

                // Failures here are not logged; callers only see false.
                return false;
            }
        }


        /// <summary>
        /// These connection settings are read once, when the class initializes, and SqlKaydet does
        /// not refresh them, so new values take effect only in a new process. Reading them may also
        /// create the SQL subkey with empty values through the OkuSQL fallback.
        /// </summary>
        public static string sqlsunucu = OkuSQL("SQLServer");
        public static string sqlkullanici = OkuSQL("SQLUser");
        public static string sqlparola = OkuSQL("SQLPass");
        public static string sqldata = OkuSQL("SQLData");
        public static bool ayarSor = OkuAyar("AyarlarYapildi");


        public static int SunucuGun()
        {
            try
            {
                // Oku returns "" for a missing value, which Convert.ToInt32 rejects with
                // FormatException. A first run therefore lands in the catch, stores "2" and
                // returns 2.
                int sunucuGun = Convert.ToInt32(Oku("SunucuGun"));

                return sunucuGun;
            }
            catch (Exception ex)
            {
                Kaydet("SunucuGun", "2");
                return 2;
            }
        }

        public static bool KaydetYazici(string anahtar, string deger)
        {
            try
            {
                // Errors are swallowed without logging. OkuYazici relies on this call to create a
                // missing Yazici key.
                Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("VelroZo").CreateSubKey("Yazici").SetValue(anahtar, deger);
                return true;
            }
            catch (Exception ex)
            {

                return false;
            }
        }


        public static bool KaydetDizayn(string anahtar, string deger)
        {
            try
            {
                // Errors are swallowed without logging. OkuDizayn relies on this call to create a
                // missing Dizayn key.
                Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("VelroZo").CreateSubKey("Dizayn").SetValue(anahtar, deger);
                return true;
            }
            catch (Exception ex)
            {

                return false;
            }
        }
        #endregion

    }
}
