namespace Quatevia.Arcanh
{
    partial class ucIdentification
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
            this.gbEtablissements = new System.Windows.Forms.GroupBox();
            this.lvEtablissements = new System.Windows.Forms.ListView();
            this.colFiness = new System.Windows.Forms.ColumnHeader();
            this.colRaisonSociale = new System.Windows.Forms.ColumnHeader();
            this.colAnnee = new System.Windows.Forms.ColumnHeader();
            this.colCourant = new System.Windows.Forms.ColumnHeader();
            this.btSelectionner = new System.Windows.Forms.Button();
            this.btNouveau = new System.Windows.Forms.Button();
            this.btDupliquer = new System.Windows.Forms.Button();
            this.btSupprimer = new System.Windows.Forms.Button();
            this.btImporter = new System.Windows.Forms.Button();
            this.gbIdentification = new System.Windows.Forms.GroupBox();
            this.lblFiness = new System.Windows.Forms.Label();
            this.txtFiness = new System.Windows.Forms.TextBox();
            this.lblAnnee = new System.Windows.Forms.Label();
            this.nudAnnee = new System.Windows.Forms.NumericUpDown();
            this.lblRaisonSociale = new System.Windows.Forms.Label();
            this.txtRaisonSociale = new System.Windows.Forms.TextBox();
            this.lblStatut = new System.Windows.Forms.Label();
            this.cbStatut = new System.Windows.Forms.ComboBox();
            this.gbActivites = new System.Windows.Forms.GroupBox();
            this.chkSanitaireMCO = new System.Windows.Forms.CheckBox();
            this.chkSanitaireSSR = new System.Windows.Forms.CheckBox();
            this.chkSanitaireHAD = new System.Windows.Forms.CheckBox();
            this.chkSanitairePSY = new System.Windows.Forms.CheckBox();
            this.gbEnc = new System.Windows.Forms.GroupBox();
            this.chkEncMCO = new System.Windows.Forms.CheckBox();
            this.chkEncSSR = new System.Windows.Forms.CheckBox();
            this.chkEncHAD = new System.Windows.Forms.CheckBox();
            this.chkMontantParCpte = new System.Windows.Forms.CheckBox();
            this.btValider = new System.Windows.Forms.Button();
            this.btAnnuler = new System.Windows.Forms.Button();
            this.gbEtablissements.SuspendLayout();
            this.gbIdentification.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAnnee)).BeginInit();
            this.gbActivites.SuspendLayout();
            this.gbEnc.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbEtablissements
            // 
            this.gbEtablissements.Controls.Add(this.lvEtablissements);
            this.gbEtablissements.Controls.Add(this.btSelectionner);
            this.gbEtablissements.Controls.Add(this.btNouveau);
            this.gbEtablissements.Controls.Add(this.btDupliquer);
            this.gbEtablissements.Controls.Add(this.btSupprimer);
            this.gbEtablissements.Controls.Add(this.btImporter);
            this.gbEtablissements.Location = new System.Drawing.Point(10, 10);
            this.gbEtablissements.Name = "gbEtablissements";
            this.gbEtablissements.Size = new System.Drawing.Size(760, 230);
            this.gbEtablissements.TabIndex = 0;
            this.gbEtablissements.TabStop = false;
            this.gbEtablissements.Text = " Etablissements ";
            // 
            // lvEtablissements
            // 
            this.lvEtablissements.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFiness,
            this.colRaisonSociale,
            this.colAnnee,
            this.colCourant});
            this.lvEtablissements.FullRowSelect = true;
            this.lvEtablissements.GridLines = true;
            this.lvEtablissements.HideSelection = false;
            this.lvEtablissements.Location = new System.Drawing.Point(12, 22);
            this.lvEtablissements.MultiSelect = false;
            this.lvEtablissements.Name = "lvEtablissements";
            this.lvEtablissements.Size = new System.Drawing.Size(590, 195);
            this.lvEtablissements.TabIndex = 0;
            this.lvEtablissements.UseCompatibleStateImageBehavior = false;
            this.lvEtablissements.View = System.Windows.Forms.View.Details;
            this.lvEtablissements.SelectedIndexChanged += new System.EventHandler(this.lvEtablissements_SelectedIndexChanged);
            this.lvEtablissements.DoubleClick += new System.EventHandler(this.btSelectionner_Click);
            // 
            // colFiness
            // 
            this.colFiness.Text = "FINESS";
            this.colFiness.Width = 90;
            // 
            // colRaisonSociale
            // 
            this.colRaisonSociale.Text = "Raison sociale";
            this.colRaisonSociale.Width = 280;
            // 
            // colAnnee
            // 
            this.colAnnee.Text = "Année";
            this.colAnnee.Width = 60;
            // 
            // colCourant
            // 
            this.colCourant.Text = "Etablissement courant";
            this.colCourant.Width = 140;
            // 
            // btSelectionner
            // 
            this.btSelectionner.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btSelectionner.Location = new System.Drawing.Point(615, 22);
            this.btSelectionner.Name = "btSelectionner";
            this.btSelectionner.Size = new System.Drawing.Size(130, 26);
            this.btSelectionner.TabIndex = 1;
            this.btSelectionner.Text = "&Sélectionner";
            this.btSelectionner.UseVisualStyleBackColor = true;
            this.btSelectionner.Click += new System.EventHandler(this.btSelectionner_Click);
            // 
            // btNouveau
            // 
            this.btNouveau.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btNouveau.Location = new System.Drawing.Point(615, 62);
            this.btNouveau.Name = "btNouveau";
            this.btNouveau.Size = new System.Drawing.Size(130, 26);
            this.btNouveau.TabIndex = 2;
            this.btNouveau.Text = "&Nouveau";
            this.btNouveau.UseVisualStyleBackColor = true;
            this.btNouveau.Click += new System.EventHandler(this.btNouveau_Click);
            // 
            // btDupliquer
            // 
            this.btDupliquer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btDupliquer.Location = new System.Drawing.Point(615, 94);
            this.btDupliquer.Name = "btDupliquer";
            this.btDupliquer.Size = new System.Drawing.Size(130, 26);
            this.btDupliquer.TabIndex = 3;
            this.btDupliquer.Text = "&Dupliquer sur N+1";
            this.btDupliquer.UseVisualStyleBackColor = true;
            this.btDupliquer.Click += new System.EventHandler(this.btDupliquer_Click);
            // 
            // btSupprimer
            // 
            this.btSupprimer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btSupprimer.Location = new System.Drawing.Point(615, 126);
            this.btSupprimer.Name = "btSupprimer";
            this.btSupprimer.Size = new System.Drawing.Size(130, 26);
            this.btSupprimer.TabIndex = 4;
            this.btSupprimer.Text = "S&upprimer";
            this.btSupprimer.UseVisualStyleBackColor = true;
            this.btSupprimer.Click += new System.EventHandler(this.btSupprimer_Click);
            // 
            // btImporter
            // 
            this.btImporter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btImporter.Location = new System.Drawing.Point(615, 191);
            this.btImporter.Name = "btImporter";
            this.btImporter.Size = new System.Drawing.Size(130, 26);
            this.btImporter.TabIndex = 5;
            this.btImporter.Text = "&Importer (.rtc)...";
            this.btImporter.UseVisualStyleBackColor = true;
            this.btImporter.Click += new System.EventHandler(this.btImporter_Click);
            // 
            // gbIdentification
            // 
            this.gbIdentification.Controls.Add(this.lblFiness);
            this.gbIdentification.Controls.Add(this.txtFiness);
            this.gbIdentification.Controls.Add(this.lblAnnee);
            this.gbIdentification.Controls.Add(this.nudAnnee);
            this.gbIdentification.Controls.Add(this.lblRaisonSociale);
            this.gbIdentification.Controls.Add(this.txtRaisonSociale);
            this.gbIdentification.Controls.Add(this.lblStatut);
            this.gbIdentification.Controls.Add(this.cbStatut);
            this.gbIdentification.Controls.Add(this.gbActivites);
            this.gbIdentification.Controls.Add(this.gbEnc);
            this.gbIdentification.Controls.Add(this.chkMontantParCpte);
            this.gbIdentification.Controls.Add(this.btValider);
            this.gbIdentification.Controls.Add(this.btAnnuler);
            this.gbIdentification.Location = new System.Drawing.Point(10, 250);
            this.gbIdentification.Name = "gbIdentification";
            this.gbIdentification.Size = new System.Drawing.Size(760, 265);
            this.gbIdentification.TabIndex = 1;
            this.gbIdentification.TabStop = false;
            this.gbIdentification.Text = " Identification de l'établissement ";
            // 
            // lblFiness
            // 
            this.lblFiness.AutoSize = true;
            this.lblFiness.Location = new System.Drawing.Point(15, 28);
            this.lblFiness.Name = "lblFiness";
            this.lblFiness.Size = new System.Drawing.Size(60, 13);
            this.lblFiness.TabIndex = 0;
            this.lblFiness.Text = "N° FINESS :";
            // 
            // txtFiness
            // 
            this.txtFiness.Location = new System.Drawing.Point(130, 25);
            this.txtFiness.MaxLength = 9;
            this.txtFiness.Name = "txtFiness";
            this.txtFiness.Size = new System.Drawing.Size(100, 20);
            this.txtFiness.TabIndex = 1;
            // 
            // lblAnnee
            // 
            this.lblAnnee.AutoSize = true;
            this.lblAnnee.Location = new System.Drawing.Point(260, 28);
            this.lblAnnee.Name = "lblAnnee";
            this.lblAnnee.Size = new System.Drawing.Size(44, 13);
            this.lblAnnee.TabIndex = 2;
            this.lblAnnee.Text = "Année :";
            // 
            // nudAnnee
            // 
            this.nudAnnee.Location = new System.Drawing.Point(315, 25);
            this.nudAnnee.Maximum = new decimal(new int[] {
            2100,
            0,
            0,
            0});
            this.nudAnnee.Minimum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.nudAnnee.Name = "nudAnnee";
            this.nudAnnee.Size = new System.Drawing.Size(65, 20);
            this.nudAnnee.TabIndex = 3;
            this.nudAnnee.Value = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            // 
            // lblRaisonSociale
            // 
            this.lblRaisonSociale.AutoSize = true;
            this.lblRaisonSociale.Location = new System.Drawing.Point(15, 58);
            this.lblRaisonSociale.Name = "lblRaisonSociale";
            this.lblRaisonSociale.Size = new System.Drawing.Size(83, 13);
            this.lblRaisonSociale.TabIndex = 4;
            this.lblRaisonSociale.Text = "Raison sociale :";
            // 
            // txtRaisonSociale
            // 
            this.txtRaisonSociale.Location = new System.Drawing.Point(130, 55);
            this.txtRaisonSociale.MaxLength = 200;
            this.txtRaisonSociale.Name = "txtRaisonSociale";
            this.txtRaisonSociale.Size = new System.Drawing.Size(420, 20);
            this.txtRaisonSociale.TabIndex = 5;
            // 
            // lblStatut
            // 
            this.lblStatut.AutoSize = true;
            this.lblStatut.Location = new System.Drawing.Point(15, 88);
            this.lblStatut.Name = "lblStatut";
            this.lblStatut.Size = new System.Drawing.Size(41, 13);
            this.lblStatut.TabIndex = 6;
            this.lblStatut.Text = "Statut :";
            // 
            // cbStatut
            // 
            this.cbStatut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStatut.Location = new System.Drawing.Point(130, 85);
            this.cbStatut.Name = "cbStatut";
            this.cbStatut.Size = new System.Drawing.Size(260, 21);
            this.cbStatut.TabIndex = 7;
            // 
            // gbActivites
            // 
            this.gbActivites.Controls.Add(this.chkSanitaireMCO);
            this.gbActivites.Controls.Add(this.chkSanitaireSSR);
            this.gbActivites.Controls.Add(this.chkSanitaireHAD);
            this.gbActivites.Controls.Add(this.chkSanitairePSY);
            this.gbActivites.Location = new System.Drawing.Point(15, 118);
            this.gbActivites.Name = "gbActivites";
            this.gbActivites.Size = new System.Drawing.Size(330, 50);
            this.gbActivites.TabIndex = 8;
            this.gbActivites.TabStop = false;
            this.gbActivites.Text = " Activités sanitaires exercées ";
            // 
            // chkSanitaireMCO
            // 
            this.chkSanitaireMCO.AutoSize = true;
            this.chkSanitaireMCO.Location = new System.Drawing.Point(15, 21);
            this.chkSanitaireMCO.Name = "chkSanitaireMCO";
            this.chkSanitaireMCO.Size = new System.Drawing.Size(50, 17);
            this.chkSanitaireMCO.TabIndex = 0;
            this.chkSanitaireMCO.Text = "MCO";
            this.chkSanitaireMCO.UseVisualStyleBackColor = true;
            // 
            // chkSanitaireSSR
            // 
            this.chkSanitaireSSR.AutoSize = true;
            this.chkSanitaireSSR.Location = new System.Drawing.Point(95, 21);
            this.chkSanitaireSSR.Name = "chkSanitaireSSR";
            this.chkSanitaireSSR.Size = new System.Drawing.Size(48, 17);
            this.chkSanitaireSSR.TabIndex = 1;
            this.chkSanitaireSSR.Text = "SSR";
            this.chkSanitaireSSR.UseVisualStyleBackColor = true;
            // 
            // chkSanitaireHAD
            // 
            this.chkSanitaireHAD.AutoSize = true;
            this.chkSanitaireHAD.Location = new System.Drawing.Point(175, 21);
            this.chkSanitaireHAD.Name = "chkSanitaireHAD";
            this.chkSanitaireHAD.Size = new System.Drawing.Size(49, 17);
            this.chkSanitaireHAD.TabIndex = 2;
            this.chkSanitaireHAD.Text = "HAD";
            this.chkSanitaireHAD.UseVisualStyleBackColor = true;
            // 
            // chkSanitairePSY
            // 
            this.chkSanitairePSY.AutoSize = true;
            this.chkSanitairePSY.Location = new System.Drawing.Point(255, 21);
            this.chkSanitairePSY.Name = "chkSanitairePSY";
            this.chkSanitairePSY.Size = new System.Drawing.Size(47, 17);
            this.chkSanitairePSY.TabIndex = 3;
            this.chkSanitairePSY.Text = "PSY";
            this.chkSanitairePSY.UseVisualStyleBackColor = true;
            // 
            // gbEnc
            // 
            this.gbEnc.Controls.Add(this.chkEncMCO);
            this.gbEnc.Controls.Add(this.chkEncSSR);
            this.gbEnc.Controls.Add(this.chkEncHAD);
            this.gbEnc.Location = new System.Drawing.Point(360, 118);
            this.gbEnc.Name = "gbEnc";
            this.gbEnc.Size = new System.Drawing.Size(260, 50);
            this.gbEnc.TabIndex = 9;
            this.gbEnc.TabStop = false;
            this.gbEnc.Text = " Participation à l'ENC ";
            // 
            // chkEncMCO
            // 
            this.chkEncMCO.AutoSize = true;
            this.chkEncMCO.Location = new System.Drawing.Point(15, 21);
            this.chkEncMCO.Name = "chkEncMCO";
            this.chkEncMCO.Size = new System.Drawing.Size(50, 17);
            this.chkEncMCO.TabIndex = 0;
            this.chkEncMCO.Text = "MCO";
            this.chkEncMCO.UseVisualStyleBackColor = true;
            // 
            // chkEncSSR
            // 
            this.chkEncSSR.AutoSize = true;
            this.chkEncSSR.Location = new System.Drawing.Point(95, 21);
            this.chkEncSSR.Name = "chkEncSSR";
            this.chkEncSSR.Size = new System.Drawing.Size(48, 17);
            this.chkEncSSR.TabIndex = 1;
            this.chkEncSSR.Text = "SSR";
            this.chkEncSSR.UseVisualStyleBackColor = true;
            // 
            // chkEncHAD
            // 
            this.chkEncHAD.AutoSize = true;
            this.chkEncHAD.Location = new System.Drawing.Point(175, 21);
            this.chkEncHAD.Name = "chkEncHAD";
            this.chkEncHAD.Size = new System.Drawing.Size(49, 17);
            this.chkEncHAD.TabIndex = 2;
            this.chkEncHAD.Text = "HAD";
            this.chkEncHAD.UseVisualStyleBackColor = true;
            // 
            // chkMontantParCpte
            // 
            this.chkMontantParCpte.AutoSize = true;
            this.chkMontantParCpte.Location = new System.Drawing.Point(15, 182);
            this.chkMontantParCpte.Name = "chkMontantParCpte";
            this.chkMontantParCpte.Size = new System.Drawing.Size(180, 17);
            this.chkMontantParCpte.TabIndex = 10;
            this.chkMontantParCpte.Text = "Saisie des montants par compte";
            this.chkMontantParCpte.UseVisualStyleBackColor = true;
            // 
            // btValider
            // 
            this.btValider.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btValider.Location = new System.Drawing.Point(248, 225);
            this.btValider.Name = "btValider";
            this.btValider.Size = new System.Drawing.Size(75, 26);
            this.btValider.TabIndex = 11;
            this.btValider.Text = "&Valider";
            this.btValider.UseVisualStyleBackColor = true;
            this.btValider.Click += new System.EventHandler(this.btValider_Click);
            // 
            // btAnnuler
            // 
            this.btAnnuler.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAnnuler.Location = new System.Drawing.Point(421, 225);
            this.btAnnuler.Name = "btAnnuler";
            this.btAnnuler.Size = new System.Drawing.Size(75, 26);
            this.btAnnuler.TabIndex = 12;
            this.btAnnuler.Text = "&Annuler";
            this.btAnnuler.UseVisualStyleBackColor = true;
            this.btAnnuler.Click += new System.EventHandler(this.btAnnuler_Click);
            // 
            // ucIdentification
            // 
            this.Controls.Add(this.gbEtablissements);
            this.Controls.Add(this.gbIdentification);
            this.Name = "ucIdentification";
            this.Size = new System.Drawing.Size(790, 530);
            this.gbEtablissements.ResumeLayout(false);
            this.gbIdentification.ResumeLayout(false);
            this.gbIdentification.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAnnee)).EndInit();
            this.gbActivites.ResumeLayout(false);
            this.gbActivites.PerformLayout();
            this.gbEnc.ResumeLayout(false);
            this.gbEnc.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbEtablissements;
        private System.Windows.Forms.ListView lvEtablissements;
        private System.Windows.Forms.ColumnHeader colFiness;
        private System.Windows.Forms.ColumnHeader colRaisonSociale;
        private System.Windows.Forms.ColumnHeader colAnnee;
        private System.Windows.Forms.ColumnHeader colCourant;
        private System.Windows.Forms.Button btSelectionner;
        private System.Windows.Forms.Button btNouveau;
        private System.Windows.Forms.Button btDupliquer;
        private System.Windows.Forms.Button btSupprimer;
        private System.Windows.Forms.Button btImporter;
        private System.Windows.Forms.GroupBox gbIdentification;
        private System.Windows.Forms.Label lblFiness;
        private System.Windows.Forms.TextBox txtFiness;
        private System.Windows.Forms.Label lblAnnee;
        private System.Windows.Forms.NumericUpDown nudAnnee;
        private System.Windows.Forms.Label lblRaisonSociale;
        private System.Windows.Forms.TextBox txtRaisonSociale;
        private System.Windows.Forms.Label lblStatut;
        private System.Windows.Forms.ComboBox cbStatut;
        private System.Windows.Forms.GroupBox gbActivites;
        private System.Windows.Forms.CheckBox chkSanitaireMCO;
        private System.Windows.Forms.CheckBox chkSanitaireSSR;
        private System.Windows.Forms.CheckBox chkSanitaireHAD;
        private System.Windows.Forms.CheckBox chkSanitairePSY;
        private System.Windows.Forms.GroupBox gbEnc;
        private System.Windows.Forms.CheckBox chkEncMCO;
        private System.Windows.Forms.CheckBox chkEncSSR;
        private System.Windows.Forms.CheckBox chkEncHAD;
        private System.Windows.Forms.CheckBox chkMontantParCpte;
        private System.Windows.Forms.Button btValider;
        private System.Windows.Forms.Button btAnnuler;
    }
}
