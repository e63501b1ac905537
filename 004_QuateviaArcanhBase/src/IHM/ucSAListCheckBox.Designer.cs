namespace Quatevia.ArcanhBase.IHM
{
    partial class ucSAListCheckBox
    {
        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            this.lblTitre = new System.Windows.Forms.Label();
            this.lvSA = new System.Windows.Forms.ListView();
            this.colCode = new System.Windows.Forms.ColumnHeader();
            this.colLibelle = new System.Windows.Forms.ColumnHeader();
            this.colInfo = new System.Windows.Forms.ColumnHeader();
            this.pnBoutons = new System.Windows.Forms.Panel();
            this.btEnregistrer = new System.Windows.Forms.Button();
            this.btImporter = new System.Windows.Forms.Button();
            this.pnBoutons.SuspendLayout();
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
            this.lvSA.CheckBoxes = true;
            this.lvSA.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colCode,
            this.colLibelle});
            this.lvSA.FullRowSelect = true;
            this.lvSA.GridLines = true;
            this.lvSA.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvSA.Location = new System.Drawing.Point(10, 70);
            this.lvSA.Name = "lvSA";
            this.lvSA.Size = new System.Drawing.Size(760, 200);
            this.lvSA.TabIndex = 2;
            this.lvSA.UseCompatibleStateImageBehavior = false;
            this.lvSA.View = System.Windows.Forms.View.Details;
            this.lvSA.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvSA_ItemChecked);
            // 
            // colCode
            // 
            this.colCode.Text = "Code";
            this.colCode.Width = 100;
            // 
            // colLibelle
            // 
            this.colLibelle.Text = "Libellé";
            this.colLibelle.Width = 400;
            // 
            // colInfo
            // 
            this.colInfo.Text = "Traitement dans le classeur";
            this.colInfo.Width = 240;
            // 
            // pnBoutons
            // 
            this.pnBoutons.Controls.Add(this.btEnregistrer);
            this.pnBoutons.Controls.Add(this.btImporter);
            this.pnBoutons.Location = new System.Drawing.Point(10, 278);
            this.pnBoutons.Name = "pnBoutons";
            this.pnBoutons.Size = new System.Drawing.Size(230, 30);
            this.pnBoutons.TabIndex = 3;
            // 
            // btEnregistrer
            // 
            this.btEnregistrer.Location = new System.Drawing.Point(0, 0);
            this.btEnregistrer.Name = "btEnregistrer";
            this.btEnregistrer.Size = new System.Drawing.Size(100, 28);
            this.btEnregistrer.TabIndex = 0;
            this.btEnregistrer.Text = "&Enregistrer";
            this.btEnregistrer.UseVisualStyleBackColor = true;
            this.btEnregistrer.Click += new System.EventHandler(this.btEnregistrer_Click);
            // 
            // btImporter
            // 
            this.btImporter.Location = new System.Drawing.Point(110, 0);
            this.btImporter.Name = "btImporter";
            this.btImporter.Size = new System.Drawing.Size(100, 28);
            this.btImporter.TabIndex = 1;
            this.btImporter.Text = "&Importer...";
            this.btImporter.UseVisualStyleBackColor = true;
            this.btImporter.Visible = false;
            this.btImporter.Click += new System.EventHandler(this.btImporter_Click);
            // 
            // ucSAListCheckBox
            // 
            this.Controls.Add(this.lblTitre);
            this.Controls.Add(this.lvSA);
            this.Controls.Add(this.pnBoutons);
            this.Name = "ucSAListCheckBox";
            this.pnBoutons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.ListView lvSA;
        private System.Windows.Forms.ColumnHeader colCode;
        private System.Windows.Forms.ColumnHeader colLibelle;
        private System.Windows.Forms.ColumnHeader colInfo;
        private System.Windows.Forms.Panel pnBoutons;
        private System.Windows.Forms.Button btEnregistrer;
        private System.Windows.Forms.Button btImporter;
    }
}
