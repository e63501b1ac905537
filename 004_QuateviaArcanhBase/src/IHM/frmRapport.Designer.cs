namespace Quatevia.ArcanhBase.IHM
{
    partial class frmRapport
    {
        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            this.tcRapports = new System.Windows.Forms.TabControl();
            this.btFermer = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tcRapports
            // 
            this.tcRapports.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcRapports.Location = new System.Drawing.Point(10, 10);
            this.tcRapports.Name = "tcRapports";
            this.tcRapports.SelectedIndex = 0;
            this.tcRapports.Size = new System.Drawing.Size(680, 380);
            this.tcRapports.TabIndex = 0;
            // 
            // btFermer
            // 
            this.btFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btFermer.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btFermer.Location = new System.Drawing.Point(615, 400);
            this.btFermer.Name = "btFermer";
            this.btFermer.Size = new System.Drawing.Size(75, 26);
            this.btFermer.TabIndex = 1;
            this.btFermer.Text = "Fermer";
            this.btFermer.UseVisualStyleBackColor = true;
            // 
            // frmRapport
            // 
            this.AcceptButton = this.btFermer;
            this.ClientSize = new System.Drawing.Size(700, 436);
            this.Controls.Add(this.tcRapports);
            this.Controls.Add(this.btFermer);
            this.MinimizeBox = false;
            this.Name = "frmRapport";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tcRapports;
        private System.Windows.Forms.Button btFermer;
    }
}
