/*
 * Appends timestamped text lines to two fixed log files on drive C, and keeps a one-line count
 * file under C:\Windows that YazLisans writes and NoNetSayiOgren reads back, checks and
 * decrements. The file methods catch any exception, print its message to the console and report
 * failure only through their return value.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
namespace Lib
{
    public class Log
    {
        /// <summary>
        /// Opens C:\HuginLog.txt in append mode, creating it if absent, and writes one line: the
        /// current local time, a space and the text, in windows-1254. It returns false if opening
        /// or writing fails.
        /// </summary>
        public static bool YazHg(string yazi)
        {
            try
            {
                System.IO.StreamWriter SW;
                SW = new System.IO.StreamWriter("C:\\HuginLog.txt", true, System.Text.Encoding.GetEncoding("windows-1254"));
                SW.WriteLine(DateTime.Now.ToString() + " " + yazi);
                SW.Close();
                return true;
            }
            catch (Exception excpt)
            {
                Console.WriteLine(excpt.Message);
                return false;
            }
        }
        /// <summary>
        /// Same as YazHg, but writes to C:\TalvaDexLog.txt.
        /// </summary>
        public static bool YazTxt(string yazi)
        {
            try
            {
                System.IO.StreamWriter SW;
                SW = new System.IO.StreamWriter("C:\\TalvaDexLog.txt", true, System.Text.Encoding.GetEncoding("windows-1254"));
                SW.WriteLine(DateTime.Now.ToString() + " " + yazi);
                SW.Close();
                return true;
            }
            catch (Exception excpt)
            {
                Console.WriteLine(excpt.Message);
                return false;
            }
        }

        /// <summary>
        /// Replaces the file with one line: IslemciIlkUc, then the first character of hak, then the
        /// rest of hak, each followed by '#'. For example, hak "25" and IslemciIlkUc "X" give
        /// "X#2#5#". An empty hak throws after the old file is already deleted, which leaves no
        /// file and returns false.
        /// </summary>
        public static bool YazLisans(string hak, string IslemciIlkUc)
        {
            try
            {
                if (System.IO.File.Exists("C:\\Windows\\Windows.Codecs.txt"))
                {
                    System.IO.File.Delete("C:\\Windows\\Windows.Codecs.txt");
                }
                System.IO.StreamWriter SW;
                SW = new System.IO.StreamWriter("C:\\Windows\\Windows.Codecs.txt", true, System.Text.Encoding.GetEncoding("windows-1254"));
                SW.WriteLine(IslemciIlkUc + "#" + hak.Substring(0, 1) + "#" + hak.Substring(1) + "#");
                SW.Close();
                return true;
            }
            catch (Exception excpt)
            {
                Console.WriteLine(excpt.Message.ToString());
                return false;
            }
        }
        /// <summary>
        /// If the first field equals IslemciIlkUc, the next two fields are joined into a number and
        /// that number minus one is returned, so "X#2#5#" gives 24. A different first field, a
        /// missing file or a non-numeric value all return 0, the same result as a stored count of
        /// 1.
        /// </summary>
        public static int NoNetSayiOgren(string IslemciIlkUc)
        {
            try
            {
                System.IO.StreamReader SR;
                SR = new System.IO.StreamReader("C:\\Windows\\Windows.Codecs.txt", System.Text.Encoding.Default);
                string S;
                S = "";
                S = SR.ReadLine();
                SR.Close();
                string[] veri;
                veri = S.Split('#');
                string birlesmis;
                birlesmis = "";
                if (IslemciIlkUc == veri[0])
                {
                    birlesmis = veri[1] + veri[2];
                    int derece;
                    derece = Convert.ToInt32(birlesmis) - 1;
                    return derece;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
        public static bool Yzdb(SqlConnection con, Exception exc, string form, string islem, string detay)
        {
            return true;
        }

        public static bool SunucuLogYaz(SqlConnection con, frLog log)
        {
            return true;
        }




    }
}
