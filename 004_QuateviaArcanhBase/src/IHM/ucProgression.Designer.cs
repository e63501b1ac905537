namespace Quatevia.ArcanhBase.IHM
{
    partial class ucProgression
    {
        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            this.pbAttente = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // pbAttente
            // 
            this.pbAttente.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbAttente.MarqueeAnimationSpeed = 30;
            this.pbAttente.Name = "pbAttente";
            this.pbAttente.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbAttente.TabIndex = 0;
            // 
            // ucProgression
            // 
            this.Controls.Add(this.pbAttente);
            this.Name = "ucProgression";
            this.Size = new System.Drawing.Size(260, 20);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ProgressBar pbAttente;
    }
}
