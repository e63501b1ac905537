namespace Quatevia.ArcanhBase.IHM
{
    partial class frmPrincipale
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrincipale));
            this.menuPrincipal = new System.Windows.Forms.MainMenu(this.components);
            this.menuFichier = new System.Windows.Forms.MenuItem();
            this.miQuitter = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuAide = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.miAPropos = new System.Windows.Forms.MenuItem();
            this.spSplitter = new System.Windows.Forms.SplitContainer();
            this.trvMenu = new System.Windows.Forms.TreeView();
            this.ilImagesArbre = new System.Windows.Forms.ImageList(this.components);
            this.pnContenu = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.spSplitter)).BeginInit();
            this.spSplitter.Panel1.SuspendLayout();
            this.spSplitter.Panel2.SuspendLayout();
            this.spSplitter.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuPrincipal
            // 
            this.menuPrincipal.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFichier,
            this.menuItem1,
            this.menuAide});
            // 
            // menuFichier
            // 
            this.menuFichier.Index = 0;
            this.menuFichier.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miQuitter});
            this.menuFichier.Text = "&Fichier";
            // 
            // miQuitter
            // 
            this.miQuitter.Index = 0;
            this.miQuitter.Text = "&Quitter";
            this.miQuitter.Click += new System.EventHandler(this.miQuitter_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem2,
            this.menuItem3});
            this.menuItem1.Text = "&Outils";
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 0;
            this.menuItem2.Text = "Paramétrage";
            this.menuItem2.Click += new System.EventHandler(this.miParametrage_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Text = "Calcul des ICR par SAMT ";
            this.menuItem3.Visible = false;
            // 
            // menuAide
            // 
            this.menuAide.Index = 2;
            this.menuAide.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem5,
            this.menuItem6,
            this.menuItem8,
            this.menuItem4,
            this.miAPropos});
            this.menuAide.Text = "&Aide";
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 0;
            this.menuItem5.Text = "Manuel d'utilisation";
            this.menuItem5.Click += new System.EventHandler(this.miManuel_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 1;
            this.menuItem6.Text = "Nouveautés 2015";
            this.menuItem6.Visible = false;
            this.menuItem6.Click += new System.EventHandler(this.miNouveautes_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 2;
            this.menuItem8.Text = "-";
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 3;
            this.menuItem4.Text = "Message d'Accueil";
            this.menuItem4.Click += new System.EventHandler(this.miAccueil_Click);
            // 
            // miAPropos
            // 
            this.miAPropos.Index = 4;
            this.miAPropos.Text = "A &propos";
            this.miAPropos.Click += new System.EventHandler(this.miAPropos_Click);
            // 
            // spSplitter
            // 
            this.spSplitter.BackColor = System.Drawing.Color.Transparent;
            this.spSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spSplitter.Location = new System.Drawing.Point(0, 0);
            this.spSplitter.Name = "spSplitter";
            // 
            // spSplitter.Panel1
            // 
            this.spSplitter.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.spSplitter.Panel1.Controls.Add(this.trvMenu);
            // 
            // spSplitter.Panel2
            // 
            this.spSplitter.Panel2.AutoScroll = true;
            this.spSplitter.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.spSplitter.Panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.spSplitter.Panel2.Controls.Add(this.pnContenu);
            this.spSplitter.Size = new System.Drawing.Size(1022, 638);
            this.spSplitter.SplitterDistance = 248;
            this.spSplitter.TabIndex = 9;
            // 
            // trvMenu
            // 
            this.trvMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trvMenu.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.trvMenu.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.trvMenu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.trvMenu.ForeColor = System.Drawing.SystemColors.WindowText;
            this.trvMenu.HideSelection = false;
            this.trvMenu.HotTracking = true;
            this.trvMenu.ImageIndex = 0;
            this.trvMenu.ImageList = this.ilImagesArbre;
            this.trvMenu.Indent = 15;
            this.trvMenu.ItemHeight = 28;
            this.trvMenu.Location = new System.Drawing.Point(0, 0);
            this.trvMenu.Margin = new System.Windows.Forms.Padding(0);
            this.trvMenu.Name = "trvMenu";
            this.trvMenu.SelectedImageIndex = 3;
            this.trvMenu.ShowPlusMinus = false;
            this.trvMenu.Size = new System.Drawing.Size(248, 631);
            this.trvMenu.TabIndex = 0;
            this.trvMenu.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvMenu_BeforeCollapse);
            this.trvMenu.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.trvMenu_DrawNode);
            this.trvMenu.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvMenu_BeforeSelect);
            this.trvMenu.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvMenu_AfterSelect);
            // 
            // ilImagesArbre
            // 
            this.ilImagesArbre.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilImagesArbre.ImageStream")));
            this.ilImagesArbre.TransparentColor = System.Drawing.Color.Transparent;
            this.ilImagesArbre.Images.SetKeyName(0, "bullet_ball_blue_16\'\'.png");
            this.ilImagesArbre.Images.SetKeyName(1, "bullet_ball_yellow_16\'.png");
            this.ilImagesArbre.Images.SetKeyName(2, "bullet_ball_grey_16\'.png");
            this.ilImagesArbre.Images.SetKeyName(3, "bullet_ball_glass_blue.ico");
            this.ilImagesArbre.Images.SetKeyName(4, "bullet_ball_glass_yellow.ico");
            // 
            // pnContenu
            // 
            this.pnContenu.BackColor = System.Drawing.Color.Transparent;
            this.pnContenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnContenu.Location = new System.Drawing.Point(0, 0);
            this.pnContenu.Margin = new System.Windows.Forms.Padding(0);
            this.pnContenu.Name = "pnContenu";
            this.pnContenu.Size = new System.Drawing.Size(770, 638);
            this.pnContenu.TabIndex = 9;
            // 
            // frmPrincipale
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(1022, 638);
            this.Controls.Add(this.spSplitter);
            this.Menu = this.menuPrincipal;
            this.Name = "frmPrincipale";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmPrincipale";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPrincipale_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmPrincipale_FormClosed);
            this.Load += new System.EventHandler(this.frmPrincipale_Load);
            this.spSplitter.Panel1.ResumeLayout(false);
            this.spSplitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spSplitter)).EndInit();
            this.spSplitter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.MainMenu menuPrincipal;
        private System.Windows.Forms.TreeView trvMenu;
        private System.Windows.Forms.SplitContainer spSplitter;
        private System.Windows.Forms.MenuItem menuFichier;
        private System.Windows.Forms.MenuItem miQuitter;
        private System.Windows.Forms.MenuItem menuAide;
        private System.Windows.Forms.MenuItem miAPropos;
        private System.Windows.Forms.Panel pnContenu;
        private System.Windows.Forms.ImageList ilImagesArbre;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItem8;
    }
}
