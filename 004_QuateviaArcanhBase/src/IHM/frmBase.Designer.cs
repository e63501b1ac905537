namespace Quatevia.ArcanhBase.IHM
{
    partial class frmBase
    {
        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // frmBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "frmBase";
            this.Text = "frmBase";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
