namespace EvtaVel
{
    partial class frmBaglanti
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBaglanti));
            this.btnKaydet = new DevExpress.XtraEditors.SimpleButton();
            this.btnTest = new DevExpress.XtraEditors.SimpleButton();
            this.txtSqlParola = new System.Windows.Forms.TextBox();
            this.txtSqlKullanici = new System.Windows.Forms.TextBox();
            this.cmbSqlVeriTabanı = new System.Windows.Forms.ComboBox();
            this.cmbSqlSunucu = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnKaydet
            // 
            this.btnKaydet.Image = ((System.Drawing.Image)(resources.GetObject("btnKaydet.Image")));
            this.btnKaydet.Location = new System.Drawing.Point(454, 89);
            this.btnKaydet.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnKaydet.Name = "btnKaydet";
            this.btnKaydet.Size = new System.Drawing.Size(116, 79);
            this.btnKaydet.TabIndex = 110;
            this.btnKaydet.Text = "Yaddaşa Yaz";
            this.btnKaydet.Click += new System.EventHandler(this.btnKaydet_Click);
            // 
            // btnTest
            // 
            this.btnTest.Image = ((System.Drawing.Image)(resources.GetObject("btnTest.Image")));
            this.btnTest.Location = new System.Drawing.Point(454, 10);
            this.btnTest.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(116, 71);
            this.btnTest.TabIndex = 109;
            this.btnTest.Text = "Test";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // txtSqlParola
            // 
            this.txtSqlParola.Location = new System.Drawing.Point(133, 99);
            this.txtSqlParola.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtSqlParola.Name = "txtSqlParola";
            this.txtSqlParola.Size = new System.Drawing.Size(313, 25);
            this.txtSqlParola.TabIndex = 106;
            this.txtSqlParola.UseSystemPasswordChar = true;
            // 
            // txtSqlKullanici
            // 
            this.txtSqlKullanici.Location = new System.Drawing.Point(133, 56);
            this.txtSqlKullanici.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtSqlKullanici.Name = "txtSqlKullanici";
            this.txtSqlKullanici.Size = new System.Drawing.Size(313, 25);
            this.txtSqlKullanici.TabIndex = 104;
            // 
            // cmbSqlVeriTabanı
            // 
            this.cmbSqlVeriTabanı.FormattingEnabled = true;
            this.cmbSqlVeriTabanı.Location = new System.Drawing.Point(133, 143);
            this.cmbSqlVeriTabanı.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmbSqlVeriTabanı.Name = "cmbSqlVeriTabanı";
            this.cmbSqlVeriTabanı.Size = new System.Drawing.Size(313, 25);
            this.cmbSqlVeriTabanı.TabIndex = 108;
            // 
            // cmbSqlSunucu
            // 
            this.cmbSqlSunucu.FormattingEnabled = true;
            this.cmbSqlSunucu.Location = new System.Drawing.Point(133, 13);
            this.cmbSqlSunucu.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmbSqlSunucu.Name = "cmbSqlSunucu";
            this.cmbSqlSunucu.Size = new System.Drawing.Size(313, 25);
            this.cmbSqlSunucu.TabIndex = 102;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 143);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 17);
            this.label4.TabIndex = 107;
            this.label4.Text = "Veritabanı :";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 101);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 17);
            this.label3.TabIndex = 105;
            this.label3.Text = "SQL Parola :";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 59);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 17);
            this.label2.TabIndex = 103;
            this.label2.Text = "SQL Kullanıcı :";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 17);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 17);
            this.label1.TabIndex = 101;
            this.label1.Text = "SQL Sunucu :";
            // 
            // frmBaglanti
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(577, 176);
            this.Controls.Add(this.btnKaydet);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.txtSqlParola);
            this.Controls.Add(this.txtSqlKullanici);
            this.Controls.Add(this.cmbSqlVeriTabanı);
            this.Controls.Add(this.cmbSqlSunucu);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmBaglanti";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Belrivex Bağlantı";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnKaydet;
        private DevExpress.XtraEditors.SimpleButton btnTest;
        private System.Windows.Forms.TextBox txtSqlParola;
        private System.Windows.Forms.TextBox txtSqlKullanici;
        private System.Windows.Forms.ComboBox cmbSqlVeriTabanı;
        private System.Windows.Forms.ComboBox cmbSqlSunucu;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
    }
}
