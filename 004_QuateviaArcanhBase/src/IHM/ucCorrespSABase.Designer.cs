namespace Quatevia.ArcanhBase.IHM
{
    partial class ucCorrespSABase
    {
        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            this.lblTitre = new System.Windows.Forms.Label();
            this.pnCorresp = new System.Windows.Forms.Panel();
            this.btEnregistrer = new System.Windows.Forms.Button();
            this.btAnnuler = new System.Windows.Forms.Button();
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
            this.lblMessage.Size = new System.Drawing.Size(760, 20);
            // 
            // pnCorresp
            // 
            this.pnCorresp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnCorresp.AutoScroll = true;
            this.pnCorresp.Location = new System.Drawing.Point(10, 62);
            this.pnCorresp.Name = "pnCorresp";
            this.pnCorresp.Size = new System.Drawing.Size(760, 490);
            this.pnCorresp.TabIndex = 2;
            // 
            // btEnregistrer
            // 
            this.btEnregistrer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btEnregistrer.Location = new System.Drawing.Point(10, 562);
            this.btEnregistrer.Name = "btEnregistrer";
            this.btEnregistrer.Size = new System.Drawing.Size(100, 28);
            this.btEnregistrer.TabIndex = 3;
            this.btEnregistrer.Text = "&Enregistrer";
            this.btEnregistrer.UseVisualStyleBackColor = true;
            this.btEnregistrer.Click += new System.EventHandler(this.btEnregistrer_Click);
            // 
            // btAnnuler
            // 
            this.btAnnuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btAnnuler.Location = new System.Drawing.Point(120, 562);
            this.btAnnuler.Name = "btAnnuler";
            this.btAnnuler.Size = new System.Drawing.Size(100, 28);
            this.btAnnuler.TabIndex = 4;
            this.btAnnuler.Text = "&Annuler";
            this.btAnnuler.UseVisualStyleBackColor = true;
            this.btAnnuler.Click += new System.EventHandler(this.btAnnuler_Click);
            // 
            // ucCorrespSABase
            // 
            this.Controls.Add(this.lblTitre);
            this.Controls.Add(this.pnCorresp);
            this.Controls.Add(this.btEnregistrer);
            this.Controls.Add(this.btAnnuler);
            this.Name = "ucCorrespSABase";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.Panel pnCorresp;
        private System.Windows.Forms.Button btEnregistrer;
        private System.Windows.Forms.Button btAnnuler;
    }
}
