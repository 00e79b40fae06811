/*
 * Collects SQL Server connection details, lets the user try them, and saves them to the registry
 * through Reg. The test button opens and closes a connection built from the server, user and
 * password only. The save button requires all four fields, writes them to the SQL subkey, sets the
 * SQL flag, and restarts the application so that Program opens the main form.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Data.SqlClient;
using System.Data.Sql;
using Microsoft.Win32;

namespace EvtaVel
{
    public partial class frmBaglanti : Form
    {
        #region Değişkenler
        bool kaydedildi = false;
        #endregion

        #region Form Kodları
        public frmBaglanti()
        {
            InitializeComponent();
        }

        
        #endregion

        #region SQL Kayıt

        private void btnKaydet_Click(object sender, EventArgs e)
        {
            // Every field, the database included, must be non-empty; otherwise the click does
            // nothing and shows no message.
            if (!(cmbSqlSunucu.Text == "") && !(txtSqlKullanici.Text == "") && !(txtSqlParola.Text == "") && !(cmbSqlVeriTabanı.Text == ""))
            {
                bool sqlKayit = RegKaydet();
                if (sqlKayit == true)
                {
                    MessageBox.Show("Parametrlər Tamamlandı");
                    MessageBox.Show("Sistem yenidən yüklənir");
                    // Restart starts a new process. This is needed because Reg reads the
                    // connection values into static fields only once, so the new process picks up
                    // the saved values.
                    Application.Restart();
                }
            }
        }

        bool RegKaydet()
        {
            try
            {
                Reg.SqlKaydet("SQLServer", cmbSqlSunucu.Text.Trim());
                Reg.SqlKaydet("SQLUser", txtSqlKullanici.Text.Trim());
                // The password is stored untrimmed, so any leading or trailing spaces in it are
                // kept, unlike the other three fields.
                Reg.SqlKaydet("SQLPass", txtSqlParola.Text);
                Reg.SqlKaydet("SQLData", cmbSqlVeriTabanı.Text.Trim());
                // The SQL flag is written last, so if the process stops before this line, the next
                // start still shows this form.
                Reg.KaydetAyar("SQL", true);

                kaydedildi = true;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // The database is not required for the test, because without InitialCatalog the
            // connection uses the login's default database.
            if (txtSqlKullanici.Text == "" || txtSqlParola.Text == "" || cmbSqlSunucu.Text=="")
            {
                MessageBox.Show ("Lütfen Bilgileri Eksiksiz Doldurun!" + Environment.NewLine + "SQL Sunucu seçimini ve sunucunun SQL kullanıcı adı ve parolasını eksiksiz doldurun!","Eksik Bilgiler",MessageBoxButtons.OK,MessageBoxIcon.Error);
                return;
            }

            SqlConnectionStringBuilder baglantiBilgisi = new SqlConnectionStringBuilder();
            baglantiBilgisi.DataSource = cmbSqlSunucu.Text;
            baglantiBilgisi.UserID = txtSqlKullanici.Text;
            baglantiBilgisi.Password = txtSqlParola.Text;
            SqlConnection conn = new SqlConnection(baglantiBilgisi.ConnectionString);

            try
            {
                // Any failure, whether wrong credentials or an unreachable server, falls into the
                // catch and shows the same generic message.
                conn.Open();
                conn.Close();
                MessageBox.Show("Bağlantı BAŞARILI", "Tebrikler!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            catch (Exception)
            {
                MessageBox.Show("Hata! Ayarları Kontrol Et" + Environment.NewLine + "Bilgisayarınızda SqlExpress yüklü olduğundan emin olun"+Environment.NewLine+ "Sql Kullanıcı Adı ve Parola doğruluğundan emin olun", "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        #endregion

    }
}
