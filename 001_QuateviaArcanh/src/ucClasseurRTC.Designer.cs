namespace Quatevia.Arcanh
{
    partial class ucClasseurRTC
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            this.lblTitre = new System.Windows.Forms.Label();
            this.pnBoutons = new System.Windows.Forms.Panel();
            this.btEnregistrer = new System.Windows.Forms.Button();
            this.btImporter = new System.Windows.Forms.Button();
            this.btImporterDGFIP = new System.Windows.Forms.Button();
            this.btImporterTIC = new System.Windows.Forms.Button();
            this.btSupprimer = new System.Windows.Forms.Button();
            this.wbvClasseur = new SpreadsheetGear.Windows.Forms.WorkbookView();
            this.pnBoutons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitre
            // 
            this.lblTitre.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Padding = new System.Windows.Forms.Padding(10, 8, 0, 0);
            this.lblTitre.Size = new System.Drawing.Size(800, 32);
            this.lblTitre.TabIndex = 0;
            this.lblTitre.Text = "Classeur RTC";
            // 
            // pnBoutons
            // 
            this.pnBoutons.Controls.Add(this.btEnregistrer);
            this.pnBoutons.Controls.Add(this.btImporter);
            this.pnBoutons.Controls.Add(this.btImporterDGFIP);
            this.pnBoutons.Controls.Add(this.btImporterTIC);
            this.pnBoutons.Controls.Add(this.btSupprimer);
            this.pnBoutons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnBoutons.Name = "pnBoutons";
            this.pnBoutons.Size = new System.Drawing.Size(800, 36);
            this.pnBoutons.TabIndex = 1;
            // 
            // btEnregistrer
            // 
            this.btEnregistrer.Enabled = false;
            this.btEnregistrer.Location = new System.Drawing.Point(10, 2);
            this.btEnregistrer.Name = "btEnregistrer";
            this.btEnregistrer.Size = new System.Drawing.Size(100, 28);
            this.btEnregistrer.TabIndex = 0;
            this.btEnregistrer.Text = "&Enregistrer";
            this.btEnregistrer.UseVisualStyleBackColor = true;
            this.btEnregistrer.Click += new System.EventHandler(this.btEnregistrer_Click);
            // 
            // btImporter
            // 
            this.btImporter.Enabled = false;
            this.btImporter.Location = new System.Drawing.Point(120, 2);
            this.btImporter.Name = "btImporter";
            this.btImporter.Size = new System.Drawing.Size(100, 28);
            this.btImporter.TabIndex = 1;
            this.btImporter.Text = "&Importer...";
            this.btImporter.UseVisualStyleBackColor = true;
            this.btImporter.Click += new System.EventHandler(this.btImporter_Click);
            // 
            // btImporterDGFIP
            // 
            this.btImporterDGFIP.Enabled = false;
            this.btImporterDGFIP.Location = new System.Drawing.Point(230, 2);
            this.btImporterDGFIP.Name = "btImporterDGFIP";
            this.btImporterDGFIP.Size = new System.Drawing.Size(130, 28);
            this.btImporterDGFIP.TabIndex = 2;
            this.btImporterDGFIP.Text = "Importer &DGFIP...";
            this.btImporterDGFIP.UseVisualStyleBackColor = true;
            this.btImporterDGFIP.Click += new System.EventHandler(this.btImporterDGFIP_Click);
            // 
            // btImporterTIC
            // 
            this.btImporterTIC.Enabled = false;
            this.btImporterTIC.Location = new System.Drawing.Point(370, 2);
            this.btImporterTIC.Name = "btImporterTIC";
            this.btImporterTIC.Size = new System.Drawing.Size(120, 28);
            this.btImporterTIC.TabIndex = 3;
            this.btImporterTIC.Text = "Importer le &TIC...";
            this.btImporterTIC.UseVisualStyleBackColor = true;
            this.btImporterTIC.Click += new System.EventHandler(this.btImporterTIC_Click);
            // 
            // btSupprimer
            // 
            this.btSupprimer.Enabled = false;
            this.btSupprimer.Location = new System.Drawing.Point(500, 2);
            this.btSupprimer.Name = "btSupprimer";
            this.btSupprimer.Size = new System.Drawing.Size(100, 28);
            this.btSupprimer.TabIndex = 4;
            this.btSupprimer.Text = "&Supprimer";
            this.btSupprimer.UseVisualStyleBackColor = true;
            this.btSupprimer.Click += new System.EventHandler(this.btSupprimer_Click);
            // 
            // wbvClasseur
            // 
            this.wbvClasseur.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbvClasseur.Name = "wbvClasseur";
            this.wbvClasseur.TabIndex = 2;
            this.wbvClasseur.CellEndEdit += new SpreadsheetGear.Windows.Forms.CellEndEditEventHandler(this.wbvClasseur_CellEndEdit);
            this.wbvClasseur.ActiveTabChanged += new System.EventHandler(this.wbvClasseur_ActiveTabChanged);
            // 
            // ucClasseurRTC
            // 
            this.Controls.Add(this.wbvClasseur);
            this.Controls.Add(this.pnBoutons);
            this.Controls.Add(this.lblTitre);
            this.Name = "ucClasseurRTC";
            this.pnBoutons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.Panel pnBoutons;
        private System.Windows.Forms.Button btEnregistrer;
        private System.Windows.Forms.Button btImporter;
        private System.Windows.Forms.Button btImporterDGFIP;
        private System.Windows.Forms.Button btImporterTIC;
        private System.Windows.Forms.Button btSupprimer;
        private SpreadsheetGear.Windows.Forms.WorkbookView wbvClasseur;
    }
}
