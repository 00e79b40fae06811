/*
 * Reads weights from a serial-port scale and keeps the latest reading as a string in Oku. Dinle
 * opens the port through teraziDinle, which attaches DataReceivedHandler. Each received line then
 * goes to Dinledim, which parses it according to Ayar.TeraziModel. The handler reads only while
 * both static flags devam and okuyalim are true, and devam is cleared whenever opening fails. All
 * of this state is static and shared across the process.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;

namespace Lib
{
    public class Tem
    {
        /// <summary>
        /// Built once, with the port name that Ayar.TeraziPort holds when the type is first used.
        /// teraziDinle reconfigures this same instance, so a later change to the setting does not
        /// change the name it opens.
        /// </summary>
        public static SerialPort mySerialPort = new SerialPort(Ayar.TeraziPort);
        public static bool okuyalim = false;
        public static bool devam = false;

        public static string Oku { get; set; }
        public static decimal Dara { get; set; }
        public static decimal TartimTutar { get; set; }

        /// <summary>
        /// Only ports whose names start with "COM" are opened. devam and the result follow
        /// teraziDinle, so they stay false when opening failed.
        /// </summary>
        public static bool Dinle()
        {
            try
            {
                if (Ayar.TeraziPort.StartsWith("COM"))
                {
                    bool Deg = teraziDinle();
                    // okuyalim is set even when opening failed; the handler still stays idle then
                    // because devam is false.
                    okuyalim = true;
                    devam = Deg;
                    return Deg;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.YazTxt("Dinle - " + ex.Message);
                devam = false;
                return false;
            }
        }

        /// <summary>
        /// Only the block whose model string exactly equals Ayar.TeraziModel runs. An unknown model
        /// or an unmatched line leaves Oku unchanged, and the method still returns true. Any
        /// exception, such as a line too short for a fixed Substring, is logged and returns false;
        /// both flags end up true either way.
        /// </summary>
        private static bool Dinledim(string indata)
        {
            try
            {
                string sonuc = "";
                if (Ayar.TeraziModel == "TEM EGE NT")
                {
                    // For example, "+  1.250kg" is cut before "kg", stripped of signs and trimmed
                    // to "1.250", while a line starting with "-" always reports "0.000".
                    if (indata.StartsWith("+") || indata.StartsWith("-"))
                    {
                        int val = indata.IndexOf("kg");
                        if (val != -1)
                        {
                            sonuc = indata.Substring(0, val);
                            sonuc = sonuc.Replace("+", "").Replace("-", "").Trim();
                            if (indata.StartsWith("-")) sonuc = "0.000";
                            Oku = sonuc;
                        }
                    }
                }
                if (Ayar.TeraziModel == "TEM TNT015")
                {
                    if (indata.StartsWith("ST"))
                    {
                        // Takes six characters from index 9; any line not starting with "ST"
                        // resets the reading to "0.000".
                        sonuc = indata.Substring(9, 6);
                        Oku = sonuc;
                    }
                    else
                    {
                        sonuc = "0.000";
                        Oku = sonuc;
                    }
                }
                if (Ayar.TeraziModel == "WINTEC")
                {
                    if (indata.StartsWith("WGT:"))
                    {
                        if (indata.Contains("."))
                        {
                            if (indata.Contains("P"))
                            {
                                // A '-' anywhere in the line, not only as a sign, reports "0.000".
                                if (indata.Contains("-"))
                                {
                                    sonuc = "0.000";
                                    Oku = sonuc;
                                }
                                else
                                {
                                    int val = indata.IndexOf("P");
                                    if (val != -1)
                                    {
                                        int val2 = indata.IndexOf(":");
                                        if (val2 != -1)
                                        {
                                            // Reads six characters starting two past the first
                                            // ':'. In "WGT:  1.250P" the ':' is at 3, so " 1.250"
                                            // becomes "1.250". If those six characters contain no
                                            // '.', the reading is left unchanged.
                                            int ilk = val2 + 2;
                                            string son = indata.Substring(ilk, 6);
                                            if (son.Contains("."))
                                            {
                                                string yaz = son.Replace(" ", "").Trim();
                                                sonuc = yaz;
                                                Oku = sonuc;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (Ayar.TeraziModel == "CAS ER JR")
                {
                    // Lines that contain "FFF", lack "kg" or have eight characters or fewer are
                    // only logged, and the previous reading stays.
                    if (!indata.Contains("FFF"))
                    {
                        if (indata.Contains("kg"))
                        {
                            if (indata.Length > 8)
                            {
                                if (indata.Contains("-"))
                                {
                                    sonuc = "0.000";
                                    Oku = sonuc;
                                }
                                else
                                {
                                    // A line such as "= 1.250 kg" becomes "1.250": the first
                                    // character is dropped, "kg" is removed and spaces are
                                    // trimmed.
                                    string ilk = indata.Substring(1, indata.Length - 1);
                                    ilk = ilk.Replace("kg", "").Replace("-", "");
                                    ilk = ilk.Trim();
                                    sonuc = ilk;
                                    Oku = sonuc;
                                }
                            }
                            else
                            {
                                Log.YazTxt("Cas indata < 8 : " + indata);
                            }
                        }
                        else
                        {
                            Log.YazTxt("Cas Kg içermiyor : " + indata);
                        }
                    }
                    else
                    {
                        Log.YazTxt("Cas Kg Sınırı Aşımı : " + indata);
                    }
                }
                okuyalim = true;
                devam = true;
                return true;
            }
            catch (Exception ex)
            {
                Log.YazTxt("Dinledim - " + ex.Message);
                okuyalim = true;
                devam = true;
                return false;
            }
        }
        /// <summary>
        /// SerialPort raises this event on a secondary thread. ReadLine blocks until the port's
        /// NewLine arrives, so each call parses one whole line. A read error is logged and the
        /// event ends without touching Oku.
        /// </summary>
        private static void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            if (devam)
            {
                if (okuyalim)
                {
                    try
                    {
                        var sp = (SerialPort)sender;
                        var indata = sp.ReadLine();
                        Dinledim(indata);
                        okuyalim = true;
                    }
                    catch (Exception hata)
                    {
                        Log.YazTxt("DataReceivedHandler - " + hata.Message);
                        return;
                    }
                }
            }
        }

        private static bool teraziKapat()
        {
            try
            {
                if (mySerialPort.IsOpen)
                {
                    mySerialPort.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.YazTxt("Tem Hata : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Any open session is closed first because the settings are applied to the shared
        /// instance, and Open throws on a port that is already open. On any failure the method
        /// closes the port, clears devam and returns false, and Dinle copies that result.
        /// </summary>
        private static bool teraziDinle()
        {
            try
            {
                if (!Ayar.TeraziPort.StartsWith("COM"))
                {
                    return false;
                }

                if (mySerialPort != null && mySerialPort.IsOpen) mySerialPort.Close();
                if (mySerialPort != null) mySerialPort.Dispose();

                mySerialPort.BaudRate = 9600;
                mySerialPort.Parity = Parity.None;
                mySerialPort.StopBits = StopBits.One;
                mySerialPort.DataBits = 8;
                mySerialPort.Handshake = Handshake.None;
                mySerialPort.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
                mySerialPort.Open();
                return true;
            }
            catch (Exception ex)
            {
                // Clearing devam keeps the handler from reading after a failed open.
                Log.YazTxt("teraziDinle - " + ex.Message);
                teraziKapat();
                devam = false;
                return false;
            }
        }
    }
}
