/*
 * Fills a WinForms ComboBox according to a DoldurTipi. It queries the rows, sometimes adds an Id 0
 * entry labelled "Hamısı", sets the display and value member names, and binds the list sorted by
 * Id. Errors are logged through Log.Yzdb and reported as a false return instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dapper;

namespace Lib
{
    public class Doldur
    {
        #region Combobox
        /// <summary>
        /// Returns true for any tip without a case, leaving the box unbound.
        /// </summary>
        public static bool Combo(SqlConnection con, ComboBox cbb, DoldurTipi tip)
        {
            try
            {
                switch (tip)
                {
                    case DoldurTipi.Kullanici:
                        {
                            // Id > 1 leaves out the user with Id 1, the one Bilgi.KullaniciAdmin
                            // reads.
                            List<frKullanici> liste = con.Query<frKullanici>("select * from frKullanici where Aktif = 1 and Id >1").ToList();
                            // Adds an extra Id 0 row. Sorting by Id lists it first, so it is the
                            // first item and its SelectedValue is 0.
                            frKullanici frKullanici = new frKullanici();
                            frKullanici.Id = 0;
                            frKullanici.Aktif = true;
                            frKullanici.Ad = "Hamısı";
                            liste.Add(frKullanici);
                            // The member names are set before DataSource, so the binding uses Ad
                            // for display and Id for value as soon as the list is attached.
                            cbb.DisplayMember = "Ad";
                            cbb.ValueMember = "Id";
                            cbb.DataSource = (from u in liste orderby u.Id select u).ToList();
                            break;
                        }
                    case DoldurTipi.Satici:
                        {
                            List<frKullanici> liste = con.Query<frKullanici>("select * from frKullanici where Aktif = 1 and Id >1").ToList();
                            cbb.DisplayMember = "Ad";
                            cbb.ValueMember = "Id";
                            cbb.DataSource = (from u in liste orderby u.Id select u).ToList();
                            break;
                        }
                    case DoldurTipi.Cari:
                        {
                            // Customer rows are mapped into frKullanici, which works because the
                            // combo only reads Id and Ad. Barkod = '' leaves out customers that
                            // have a barcode, the ones the bonus methods in Bilgi work with.
                            List<frKullanici> liste = con.Query<frKullanici>("select * from frCari where Aktif = 1 and Barkod='' ").ToList();
                            frKullanici frCari = new frKullanici();
                            frCari.Id = 0;
                            frCari.Aktif = true;
                            frCari.Ad = "Hamısı";
                            liste.Add(frCari);

                            cbb.DisplayMember = "Ad";
                            cbb.ValueMember = "Id";
                            cbb.DataSource = (from u in liste orderby u.Id select u).ToList();

                            break;
                        }
                    case DoldurTipi.CariHepsisiz:
                        {
                            // Same customer list as the Cari case, without the Id 0 entry.
                            List<frKullanici> liste = con.Query<frKullanici>("select * from frCari where Aktif = 1 and Barkod='' ").ToList();


                            cbb.DisplayMember = "Ad";
                            cbb.ValueMember = "Id";
                            cbb.DataSource = (from u in liste orderby u.Id select u).ToList();

                            break;
                        }
                    case DoldurTipi.Vt:
                        {
                            // Lists every database on the connected server from sys.databases. The
                            // members use that view's own column names, name and database_id, and
                            // the list is bound without sorting.
                            List<frVt> liste =
                   con.Query<frVt>(
                       "SELECT * FROM sys.databases").ToList();

                            cbb.DisplayMember = "name";
                            cbb.ValueMember = "database_id";
                            cbb.DataSource = liste;

                            break;
                        }
                }
                return true;
            }
            
            catch (Exception ex)
            {
                LibdbHelper lb = new LibdbHelper();
                Log.Yzdb(lb.Sunucu(), ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
                  MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }
        #endregion
    }
}
