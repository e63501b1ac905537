namespace Quatevia.ArcanhBase.IHM
{
    partial class ucMessage
    {
        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblMessage.Location = new System.Drawing.Point(20, 20);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(700, 60);
            this.lblMessage.TabIndex = 0;
            // 
            // ucMessage
            // 
            this.Controls.Add(this.lblMessage);
            this.Name = "ucMessage";
            this.ResumeLayout(false);
        }

        #endregion

        protected System.Windows.Forms.Label lblMessage;
    }
}
