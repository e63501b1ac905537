namespace Quatevia.ArcanhBase.IHM
{
    partial class ucSAListeSaisie
    {
        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            this.lblTitre = new System.Windows.Forms.Label();
            this.lvSA = new System.Windows.Forms.ListView();
            this.colCode = new System.Windows.Forms.ColumnHeader();
            this.colSuffixe = new System.Windows.Forms.ColumnHeader();
            this.colLibelle = new System.Windows.Forms.ColumnHeader();
            this.gbSaisie = new System.Windows.Forms.GroupBox();
            this.lblCode = new System.Windows.Forms.Label();
            this.cbCode = new System.Windows.Forms.ComboBox();
            this.lblSuffixe = new System.Windows.Forms.Label();
            this.txtSuffixe = new System.Windows.Forms.TextBox();
            this.lblLibelle = new System.Windows.Forms.Label();
            this.txtLibelle = new System.Windows.Forms.TextBox();
            this.pnChampsFamille = new System.Windows.Forms.FlowLayoutPanel();
            this.lblErreur = new System.Windows.Forms.Label();
            this.btAjouter = new System.Windows.Forms.Button();
            this.btModifier = new System.Windows.Forms.Button();
            this.btSupprimer = new System.Windows.Forms.Button();
            this.btImporter = new System.Windows.Forms.Button();
            this.btEnregistrer = new System.Windows.Forms.Button();
            this.gbSaisie.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitre
            // 
            this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblTitre.Location = new System.Drawing.Point(10, 10);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(760, 22);
            this.lblTitre.TabIndex = 0;
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMessage.Location = new System.Drawing.Point(10, 36);
            this.lblMessage.Size = new System.Drawing.Size(760, 30);
            // 
            // lvSA
            // 
            this.lvSA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSA.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colCode,
            this.colSuffixe,
            this.colLibelle});
            this.lvSA.FullRowSelect = true;
            this.lvSA.GridLines = true;
            this.lvSA.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvSA.HideSelection = false;
            this.lvSA.Location = new System.Drawing.Point(10, 70);
            this.lvSA.MultiSelect = false;
            this.lvSA.Name = "lvSA";
            this.lvSA.Size = new System.Drawing.Size(760, 260);
            this.lvSA.TabIndex = 2;
            this.lvSA.UseCompatibleStateImageBehavior = false;
            this.lvSA.View = System.Windows.Forms.View.Details;
            this.lvSA.SelectedIndexChanged += new System.EventHandler(this.lvSA_SelectedIndexChanged);
            // 
            // colCode
            // 
            this.colCode.Text = "Code";
            this.colCode.Width = 90;
            // 
            // colSuffixe
            // 
            this.colSuffixe.Text = "Suffixe";
            this.colSuffixe.Width = 60;
            // 
            // colLibelle
            // 
            this.colLibelle.Text = "Libellé";
            this.colLibelle.Width = 260;
            // 
            // gbSaisie
            // 
            this.gbSaisie.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSaisie.Controls.Add(this.lblCode);
            this.gbSaisie.Controls.Add(this.cbCode);
            this.gbSaisie.Controls.Add(this.lblSuffixe);
            this.gbSaisie.Controls.Add(this.txtSuffixe);
            this.gbSaisie.Controls.Add(this.lblLibelle);
            this.gbSaisie.Controls.Add(this.txtLibelle);
            this.gbSaisie.Controls.Add(this.pnChampsFamille);
            this.gbSaisie.Location = new System.Drawing.Point(10, 340);
            this.gbSaisie.Name = "gbSaisie";
            this.gbSaisie.Size = new System.Drawing.Size(760, 112);
            this.gbSaisie.TabIndex = 3;
            this.gbSaisie.TabStop = false;
            this.gbSaisie.Text = "Section";
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.Location = new System.Drawing.Point(10, 24);
            this.lblCode.Name = "lblCode";
            this.lblCode.Text = "Code :";
            // 
            // cbCode
            // 
            this.cbCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCode.Location = new System.Drawing.Point(80, 20);
            this.cbCode.Name = "cbCode";
            this.cbCode.Size = new System.Drawing.Size(400, 21);
            this.cbCode.TabIndex = 0;
            // 
            // lblSuffixe
            // 
            this.lblSuffixe.AutoSize = true;
            this.lblSuffixe.Location = new System.Drawing.Point(500, 24);
            this.lblSuffixe.Name = "lblSuffixe";
            this.lblSuffixe.Text = "Suffixe :";
            // 
            // txtSuffixe
            // 
            this.txtSuffixe.Location = new System.Drawing.Point(560, 20);
            this.txtSuffixe.Name = "txtSuffixe";
            this.txtSuffixe.Size = new System.Drawing.Size(80, 20);
            this.txtSuffixe.TabIndex = 1;
            // 
            // lblLibelle
            // 
            this.lblLibelle.AutoSize = true;
            this.lblLibelle.Location = new System.Drawing.Point(10, 52);
            this.lblLibelle.Name = "lblLibelle";
            this.lblLibelle.Text = "Libellé :";
            // 
            // txtLibelle
            // 
            this.txtLibelle.Location = new System.Drawing.Point(80, 48);
            this.txtLibelle.Name = "txtLibelle";
            this.txtLibelle.Size = new System.Drawing.Size(560, 20);
            this.txtLibelle.TabIndex = 2;
            // 
            // pnChampsFamille
            // 
            this.pnChampsFamille.Location = new System.Drawing.Point(10, 76);
            this.pnChampsFamille.Name = "pnChampsFamille";
            this.pnChampsFamille.Size = new System.Drawing.Size(740, 30);
            this.pnChampsFamille.TabIndex = 3;
            // 
            // lblErreur
            // 
            this.lblErreur.ForeColor = System.Drawing.Color.Firebrick;
            this.lblErreur.Location = new System.Drawing.Point(10, 458);
            this.lblErreur.Name = "lblErreur";
            this.lblErreur.Size = new System.Drawing.Size(760, 32);
            // 
            // btAjouter
            // 
            this.btAjouter.Location = new System.Drawing.Point(10, 494);
            this.btAjouter.Name = "btAjouter";
            this.btAjouter.Size = new System.Drawing.Size(100, 28);
            this.btAjouter.TabIndex = 4;
            this.btAjouter.Text = "A&jouter";
            this.btAjouter.UseVisualStyleBackColor = true;
            this.btAjouter.Click += new System.EventHandler(this.btAjouter_Click);
            // 
            // btModifier
            // 
            this.btModifier.Enabled = false;
            this.btModifier.Location = new System.Drawing.Point(120, 494);
            this.btModifier.Name = "btModifier";
            this.btModifier.Size = new System.Drawing.Size(100, 28);
            this.btModifier.TabIndex = 5;
            this.btModifier.Text = "&Modifier";
            this.btModifier.UseVisualStyleBackColor = true;
            this.btModifier.Click += new System.EventHandler(this.btModifier_Click);
            // 
            // btSupprimer
            // 
            this.btSupprimer.Enabled = false;
            this.btSupprimer.Location = new System.Drawing.Point(230, 494);
            this.btSupprimer.Name = "btSupprimer";
            this.btSupprimer.Size = new System.Drawing.Size(100, 28);
            this.btSupprimer.TabIndex = 6;
            this.btSupprimer.Text = "&Supprimer";
            this.btSupprimer.UseVisualStyleBackColor = true;
            this.btSupprimer.Click += new System.EventHandler(this.btSupprimer_Click);
            // 
            // btImporter
            // 
            this.btImporter.Location = new System.Drawing.Point(340, 494);
            this.btImporter.Name = "btImporter";
            this.btImporter.Size = new System.Drawing.Size(100, 28);
            this.btImporter.TabIndex = 7;
            this.btImporter.Text = "&Importer...";
            this.btImporter.UseVisualStyleBackColor = true;
            this.btImporter.Click += new System.EventHandler(this.btImporter_Click);
            // 
            // btEnregistrer
            // 
            this.btEnregistrer.Location = new System.Drawing.Point(450, 494);
            this.btEnregistrer.Name = "btEnregistrer";
            this.btEnregistrer.Size = new System.Drawing.Size(100, 28);
            this.btEnregistrer.TabIndex = 8;
            this.btEnregistrer.Text = "&Enregistrer";
            this.btEnregistrer.UseVisualStyleBackColor = true;
            this.btEnregistrer.Click += new System.EventHandler(this.btEnregistrer_Click);
            // 
            // ucSAListeSaisie
            // 
            this.Controls.Add(this.lblTitre);
            this.Controls.Add(this.lvSA);
            this.Controls.Add(this.gbSaisie);
            this.Controls.Add(this.lblErreur);
            this.Controls.Add(this.btAjouter);
            this.Controls.Add(this.btModifier);
            this.Controls.Add(this.btSupprimer);
            this.Controls.Add(this.btImporter);
            this.Controls.Add(this.btEnregistrer);
            this.Name = "ucSAListeSaisie";
            this.gbSaisie.ResumeLayout(false);
            this.gbSaisie.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.ListView lvSA;
        private System.Windows.Forms.ColumnHeader colCode;
        private System.Windows.Forms.ColumnHeader colSuffixe;
        private System.Windows.Forms.ColumnHeader colLibelle;
        private System.Windows.Forms.GroupBox gbSaisie;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.ComboBox cbCode;
        private System.Windows.Forms.Label lblSuffixe;
        private System.Windows.Forms.TextBox txtSuffixe;
        private System.Windows.Forms.Label lblLibelle;
        private System.Windows.Forms.TextBox txtLibelle;
        private System.Windows.Forms.FlowLayoutPanel pnChampsFamille;
        private System.Windows.Forms.Label lblErreur;
        private System.Windows.Forms.Button btAjouter;
        private System.Windows.Forms.Button btModifier;
        private System.Windows.Forms.Button btSupprimer;
        private System.Windows.Forms.Button btImporter;
        private System.Windows.Forms.Button btEnregistrer;
    }
}
