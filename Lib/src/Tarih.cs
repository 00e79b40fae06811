/*
 * Static helpers that build day, week, month and year boundaries from a DateTime, parse date
 * strings with a fixed fallback, and fetch today's date from a public time server. They keep no
 * state between calls.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;

namespace Lib
{
    public class Tarih
    {
        public static DateTime GunBasi(DateTime trh)
        {
            return new DateTime(trh.Year, trh.Month, trh.Day, 0, 0, 0);
        }

        public static DateTime AyBasi(DateTime trh)
        {
            return new DateTime(trh.Year, trh.Month, 1, 0, 0, 0);
        }

        /// <summary>
        /// Returns the Monday of trh's week and keeps its time of day. DayOfWeek counts Sunday as
        /// 0, so Sunday steps back 6 days, while Wednesday (3) steps 1 - 3 = -2 days.
        /// </summary>
        public static DateTime HaftaBasi(DateTime trh)
        {
            if (trh.DayOfWeek == DayOfWeek.Sunday)
            {
                return trh.AddDays(-6);
            }
            else
            {
                return trh.AddDays(1 - Convert.ToInt32(trh.DayOfWeek));
            }
        }

        /// <summary>
        /// Parses with the current culture. An unparsable string is logged and yields a fixed
        /// fallback date instead of an exception.
        /// </summary>
        public static DateTime StringToTarih(string trh)
        {
            try
            {
                DateTime dt = Convert.ToDateTime(trh);
                return dt;
            }
            catch (Exception ex)
            {
                Log.YazTxt("Tarih StringToTarih - " + ex.Message);
                return new DateTime(1992, 8, 7);
            }
        }


        public static DateTime YilBasi()
        {
            return new DateTime(DateTime.Today.Year, 1, 1);
        }

        public static DateTime EzeldenBeri()
        {
            return new DateTime(1992, 1, 1);
        }

        /// <summary>
        /// Yields 23:59:00 of trh's day, so times in that day's last minute fall after it.
        /// </summary>
        public static DateTime GunSonu(DateTime trh)
        {
            trh = GunBasi(trh);
            trh = trh.AddDays(+1);
            trh = trh.AddMinutes(-1);
            return trh;
        }

        /// <summary>
        /// Combines trh's date with the current clock time to the second, dropping milliseconds.
        /// </summary>
        public static DateTime Simdi(DateTime trh)
        {
            DateTime simdi = DateTime.Now;
            DateTime dt = new DateTime(trh.Year, trh.Month, trh.Day, simdi.Hour, simdi.Minute, simdi.Second);
            return dt;
        }

        public static DateTime Ezel()
        {
            return new DateTime(1992, 1, 1, 0, 0, 0);
        }

        /// <summary>
        /// Reads the daytime reply from time.nist.gov port 13 and takes 17 characters from index 7
        /// as a UTC "yy-MM-dd HH:mm:ss" value. It returns the local-time date of that value as
        /// "yyyy-MM-dd"; any failure returns "NetYok".
        /// </summary>
        public static string OnlineCek()
        {
            try
            {
                TcpClient timeServerSocket = new TcpClient("time.nist.gov", 13);
                using (StreamReader strReader = new StreamReader(timeServerSocket.GetStream()))
                {
                    string strTimeAsJulianDate = strReader.ReadToEnd();
                    string strDateTime = strTimeAsJulianDate.Substring(7, 17);
                    DateTime dtServerTime = DateTime.ParseExact(strDateTime, "yy-MM-dd HH:mm:ss",
                    CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                    return dtServerTime.ToString("yyyy-MM-dd");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return "NetYok";
            }

        }
    }
}
