/*
 * When the main form loads, builds a SQL Server connection string from the server, user, password
 * and database held in Reg's static fields, opens the connection, and puts the server and database
 * names in the title bar; if the connection cannot be opened, it only shows an error box.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace EvtaVel
{
    public partial class frmAnaSayfa : Form
    {
        #region Değişkenler
        SqlConnection baglanti;
        #endregion

        #region Form Kodları
        public frmAnaSayfa()
        {
            InitializeComponent();
        }

        private void frmAnaSayfa_Load(object sender, EventArgs e)
        {
            // The settings saved by frmBaglanti are read once into Reg's static fields.
            SqlConnectionStringBuilder baglantiBilgisi = new SqlConnectionStringBuilder();
            baglantiBilgisi.DataSource = Reg.sqlsunucu;
            baglantiBilgisi.UserID = Reg.sqlkullanici;
            baglantiBilgisi.Password = Reg.sqlparola;
            baglantiBilgisi.InitialCatalog = Reg.sqldata;
            baglanti = new SqlConnection(baglantiBilgisi.ConnectionString);

            try
            {
                baglanti.Open();
                this.Text = "Belrivex - " + baglanti.DataSource + " / " + baglanti.Database;
            }
            catch (Exception)
            {
                // When Open throws, baglanti still holds the unopened connection and the title
                // stays as it was; every exception gives this same settings message.
                MessageBox.Show("Hata! Ayarları Kontrol Et" + Environment.NewLine + "Sql Sunucu, Kullanıcı Adı, Parola ve Veritabanı doğruluğundan emin olun", "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
