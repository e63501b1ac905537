namespace Quatevia.ArcanhBase.IHM
{
    partial class ucEnvoiEPMSI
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

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucEnvoiEPMSI));
            this.picAideTransmission = new System.Windows.Forms.PictureBox();
            this.lnkParametrage = new System.Windows.Forms.LinkLabel();
            this.btExport = new System.Windows.Forms.Button();
            this.btEnvoyer = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picAideTransmission)).BeginInit();
            this.SuspendLayout();
            // 
            // picAideTransmission
            // 
            this.picAideTransmission.Image = ((System.Drawing.Image)(resources.GetObject("picAideTransmission.Image")));
            this.picAideTransmission.Location = new System.Drawing.Point(403, 34);
            this.picAideTransmission.Name = "picAideTransmission";
            this.picAideTransmission.Size = new System.Drawing.Size(17, 16);
            this.picAideTransmission.TabIndex = 120;
            this.picAideTransmission.TabStop = false;
            this.picAideTransmission.Visible = false;
            this.picAideTransmission.Click += new System.EventHandler(this.picAideTransmission_Click);
            // 
            // lnkParametrage
            // 
            this.lnkParametrage.AutoSize = true;
            this.lnkParametrage.Location = new System.Drawing.Point(216, 37);
            this.lnkParametrage.Name = "lnkParametrage";
            this.lnkParametrage.Size = new System.Drawing.Size(191, 13);
            this.lnkParametrage.TabIndex = 3;
            this.lnkParametrage.TabStop = true;
            this.lnkParametrage.Text = "Paramétrage de connexion à e-pmsi...";
            this.lnkParametrage.Visible = false;
            this.lnkParametrage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkParametrage_LinkClicked);
            // 
            // btExport
            // 
            this.btExport.Location = new System.Drawing.Point(0, 0);
            this.btExport.Name = "btExport";
            this.btExport.Size = new System.Drawing.Size(97, 34);
            this.btExport.TabIndex = 4;
            this.btExport.Text = "E&xporter";
            this.btExport.UseVisualStyleBackColor = true;
            this.btExport.Click += new System.EventHandler(this.btExport_Click);
            // 
            // btEnvoyer
            // 
            this.btEnvoyer.Location = new System.Drawing.Point(270, 0);
            this.btEnvoyer.Name = "btEnvoyer";
            this.btEnvoyer.Size = new System.Drawing.Size(97, 34);
            this.btEnvoyer.TabIndex = 2;
            this.btEnvoyer.Text = "&Transmettre";
            this.btEnvoyer.UseVisualStyleBackColor = true;
            this.btEnvoyer.Visible = false;
            this.btEnvoyer.Click += new System.EventHandler(this.btEnvoyer_Click);
            // 
            // ucEnvoiEPMSI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picAideTransmission);
            this.Controls.Add(this.lnkParametrage);
            this.Controls.Add(this.btExport);
            this.Controls.Add(this.btEnvoyer);
            this.Name = "ucEnvoiEPMSI";
            this.Size = new System.Drawing.Size(424, 55);
            ((System.ComponentModel.ISupportInitialize)(this.picAideTransmission)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btEnvoyer;
        private System.Windows.Forms.Button btExport;
        private System.Windows.Forms.LinkLabel lnkParametrage;
        private System.Windows.Forms.PictureBox picAideTransmission;
    }
}
