/*
 * Starts the Windows Forms app and picks its first form from the per-user SQL flag. When the flag
 * reads 1 the main form opens; otherwise the connection form opens so SQL Server details can be
 * entered.
 */
using System;
using System.Windows.Forms;

namespace EvtaVel
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);


            // SQL AYARLANDI mı
            bool sqlAyari = Reg.OkuAyar("SQL");

            if (sqlAyari == true)
            {
                Application.Run(new frmAnaSayfa());

            }
            else
            {
                Application.Run(new frmBaglanti());
            }

        }
    }
}
