namespace Quatevia.ArcanhBase.IHM
{
    partial class frmParam
    {
        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            this.lblFichierDonnees = new System.Windows.Forms.Label();
            this.txtFichierDonnees = new System.Windows.Forms.TextBox();
            this.gbChanger = new System.Windows.Forms.GroupBox();
            this.btOuvrir = new System.Windows.Forms.Button();
            this.lblOuvrir = new System.Windows.Forms.Label();
            this.btDeplacer = new System.Windows.Forms.Button();
            this.lblDeplacer = new System.Windows.Forms.Label();
            this.btImporter = new System.Windows.Forms.Button();
            this.lblImporter = new System.Windows.Forms.Label();
            this.btFermer = new System.Windows.Forms.Button();
            this.gbChanger.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblFichierDonnees
            // 
            this.lblFichierDonnees.AutoSize = true;
            this.lblFichierDonnees.Location = new System.Drawing.Point(15, 15);
            this.lblFichierDonnees.Name = "lblFichierDonnees";
            this.lblFichierDonnees.TabIndex = 0;
            this.lblFichierDonnees.Text = "Fichier de données en cours :";
            // 
            // txtFichierDonnees
            // 
            this.txtFichierDonnees.Location = new System.Drawing.Point(15, 33);
            this.txtFichierDonnees.Name = "txtFichierDonnees";
            this.txtFichierDonnees.ReadOnly = true;
            this.txtFichierDonnees.Size = new System.Drawing.Size(520, 20);
            this.txtFichierDonnees.TabIndex = 1;
            // 
            // gbChanger
            // 
            this.gbChanger.Controls.Add(this.btOuvrir);
            this.gbChanger.Controls.Add(this.lblOuvrir);
            this.gbChanger.Controls.Add(this.btDeplacer);
            this.gbChanger.Controls.Add(this.lblDeplacer);
            this.gbChanger.Controls.Add(this.btImporter);
            this.gbChanger.Controls.Add(this.lblImporter);
            this.gbChanger.Location = new System.Drawing.Point(15, 65);
            this.gbChanger.Name = "gbChanger";
            this.gbChanger.Size = new System.Drawing.Size(520, 140);
            this.gbChanger.TabIndex = 2;
            this.gbChanger.TabStop = false;
            this.gbChanger.Text = "Changer de fichier de données";
            // 
            // btOuvrir
            // 
            this.btOuvrir.Location = new System.Drawing.Point(12, 22);
            this.btOuvrir.Name = "btOuvrir";
            this.btOuvrir.Size = new System.Drawing.Size(130, 28);
            this.btOuvrir.TabIndex = 0;
            this.btOuvrir.Text = "&Ouvrir...";
            this.btOuvrir.UseVisualStyleBackColor = true;
            this.btOuvrir.Click += new System.EventHandler(this.btOuvrir_Click);
            // 
            // lblOuvrir
            // 
            this.lblOuvrir.Location = new System.Drawing.Point(150, 22);
            this.lblOuvrir.Name = "lblOuvrir";
            this.lblOuvrir.Size = new System.Drawing.Size(360, 30);
            this.lblOuvrir.Text = "Travailler sur un autre fichier de données existant.";
            // 
            // btDeplacer
            // 
            this.btDeplacer.Location = new System.Drawing.Point(12, 60);
            this.btDeplacer.Name = "btDeplacer";
            this.btDeplacer.Size = new System.Drawing.Size(130, 28);
            this.btDeplacer.TabIndex = 1;
            this.btDeplacer.Text = "&Déplacer...";
            this.btDeplacer.UseVisualStyleBackColor = true;
            this.btDeplacer.Click += new System.EventHandler(this.btDeplacer_Click);
            // 
            // lblDeplacer
            // 
            this.lblDeplacer.Location = new System.Drawing.Point(150, 60);
            this.lblDeplacer.Name = "lblDeplacer";
            this.lblDeplacer.Size = new System.Drawing.Size(360, 30);
            this.lblDeplacer.Text = "Copier le fichier en cours à un autre emplacement et y continuer le travail.";
            // 
            // btImporter
            // 
            this.btImporter.Location = new System.Drawing.Point(12, 98);
            this.btImporter.Name = "btImporter";
            this.btImporter.Size = new System.Drawing.Size(130, 28);
            this.btImporter.TabIndex = 2;
            this.btImporter.Text = "&Importer...";
            this.btImporter.UseVisualStyleBackColor = true;
            this.btImporter.Click += new System.EventHandler(this.btImporter_Click);
            // 
            // lblImporter
            // 
            this.lblImporter.Location = new System.Drawing.Point(150, 98);
            this.lblImporter.Name = "lblImporter";
            this.lblImporter.Size = new System.Drawing.Size(360, 30);
            this.lblImporter.Text = "Remplacer les données en cours par une copie d'un autre fichier.";
            // 
            // btFermer
            // 
            this.btFermer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btFermer.Location = new System.Drawing.Point(460, 215);
            this.btFermer.Name = "btFermer";
            this.btFermer.Size = new System.Drawing.Size(75, 26);
            this.btFermer.TabIndex = 3;
            this.btFermer.Text = "&Fermer";
            this.btFermer.UseVisualStyleBackColor = true;
            // 
            // frmParam
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btFermer;
            this.ClientSize = new System.Drawing.Size(550, 255);
            this.Controls.Add(this.lblFichierDonnees);
            this.Controls.Add(this.txtFichierDonnees);
            this.Controls.Add(this.gbChanger);
            this.Controls.Add(this.btFermer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmParam";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Paramétrage";
            this.gbChanger.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblFichierDonnees;
        private System.Windows.Forms.TextBox txtFichierDonnees;
        private System.Windows.Forms.GroupBox gbChanger;
        private System.Windows.Forms.Button btOuvrir;
        private System.Windows.Forms.Label lblOuvrir;
        private System.Windows.Forms.Button btDeplacer;
        private System.Windows.Forms.Label lblDeplacer;
        private System.Windows.Forms.Button btImporter;
        private System.Windows.Forms.Label lblImporter;
        private System.Windows.Forms.Button btFermer;
    }
}
