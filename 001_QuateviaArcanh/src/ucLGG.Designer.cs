namespace Quatevia.Arcanh
{
    partial class ucLGG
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

        private void InitializeComponent()
        {
            this.ucSAListCheckBox1 = new Quatevia.ArcanhBase.IHM.ucSAListCheckBox();
            this.panelSousEcran = new System.Windows.Forms.Panel();
            this.lblInfoBulle = new System.Windows.Forms.Label();
            this.btValider = new System.Windows.Forms.Button();
            this.btAnnuler = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.rbServiceHorsGarage = new System.Windows.Forms.RadioButton();
            this.rbService = new System.Windows.Forms.RadioButton();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.rbSectionsDirection = new System.Windows.Forms.RadioButton();
            this.rbSectionsAdmin = new System.Windows.Forms.RadioButton();
            this.gbBlanchisserie = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbTypageBlanch = new System.Windows.Forms.ComboBox();
            this.gbRestauration = new System.Windows.Forms.GroupBox();
            this.cbTypageRestau = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbRestaurationAutre = new System.Windows.Forms.RadioButton();
            this.rbRestauration = new System.Windows.Forms.RadioButton();
            this.panelSousEcran.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.gbBlanchisserie.SuspendLayout();
            this.gbRestauration.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucSAListCheckBox1
            // 
            this.ucSAListCheckBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSAListCheckBox1.AutoScroll = true;
            this.ucSAListCheckBox1.AutoSize = true;
            this.ucSAListCheckBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucSAListCheckBox1.BoutonEnregistementDispo = true;
            this.ucSAListCheckBox1.BoutonImporterDispo = false;
            this.ucSAListCheckBox1.BoutonsActionsEnabled = true;
            this.ucSAListCheckBox1.BoutonsActionsVisibles = true;
            this.ucSAListCheckBox1.CadreInactif = false;
            this.ucSAListCheckBox1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucSAListCheckBox1.Location = new System.Drawing.Point(0, 0);
            this.ucSAListCheckBox1.Margin = new System.Windows.Forms.Padding(4);
            this.ucSAListCheckBox1.MaximumSize = new System.Drawing.Size(800, 800);
            this.ucSAListCheckBox1.MethodeClickCoche = null;
            this.ucSAListCheckBox1.Name = "ucSAListCheckBox1";
            this.ucSAListCheckBox1.NomTableSAGere = Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.LGG;
            this.ucSAListCheckBox1.Size = new System.Drawing.Size(800, 622);
            this.ucSAListCheckBox1.TabIndex = 131;
            this.ucSAListCheckBox1.TitreEcran = "Sections Logistique et Gestion Générale";
            this.ucSAListCheckBox1.TrierSelectionEnPremier = false;
            // 
            // panelSousEcran
            // 
            this.panelSousEcran.Controls.Add(this.lblInfoBulle);
            this.panelSousEcran.Controls.Add(this.btValider);
            this.panelSousEcran.Controls.Add(this.btAnnuler);
            this.panelSousEcran.Controls.Add(this.groupBox3);
            this.panelSousEcran.Controls.Add(this.gbBlanchisserie);
            this.panelSousEcran.Controls.Add(this.gbRestauration);
            this.panelSousEcran.Location = new System.Drawing.Point(2, 283);
            this.panelSousEcran.Margin = new System.Windows.Forms.Padding(2);
            this.panelSousEcran.Name = "panelSousEcran";
            this.panelSousEcran.Size = new System.Drawing.Size(798, 337);
            this.panelSousEcran.TabIndex = 132;
            // 
            // lblInfoBulle
            // 
            this.lblInfoBulle.AutoSize = true;
            this.lblInfoBulle.Location = new System.Drawing.Point(323, 311);
            this.lblInfoBulle.Name = "lblInfoBulle";
            this.lblInfoBulle.Size = new System.Drawing.Size(13, 13);
            this.lblInfoBulle.TabIndex = 133;
            this.lblInfoBulle.Text = "*";
            this.lblInfoBulle.Visible = false;
            // 
            // btValider
            // 
            this.btValider.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btValider.Location = new System.Drawing.Point(248, 305);
            this.btValider.Name = "btValider";
            this.btValider.Size = new System.Drawing.Size(75, 23);
            this.btValider.TabIndex = 131;
            this.btValider.Text = "&Valider";
            this.btValider.UseVisualStyleBackColor = true;
            this.btValider.Click += new System.EventHandler(this.btValider_Click);
            // 
            // btAnnuler
            // 
            this.btAnnuler.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAnnuler.Location = new System.Drawing.Point(421, 305);
            this.btAnnuler.Name = "btAnnuler";
            this.btAnnuler.Size = new System.Drawing.Size(75, 23);
            this.btAnnuler.TabIndex = 132;
            this.btAnnuler.Text = "&Annuler";
            this.btAnnuler.UseVisualStyleBackColor = true;
            this.btAnnuler.Click += new System.EventHandler(this.btAnnuler_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.groupBox7);
            this.groupBox3.Controls.Add(this.groupBox6);
            this.groupBox3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(11, 146);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(684, 148);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Autres sections";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.rbServiceHorsGarage);
            this.groupBox7.Controls.Add(this.rbService);
            this.groupBox7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox7.Location = new System.Drawing.Point(28, 87);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(632, 58);
            this.groupBox7.TabIndex = 1;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Découpage : ";
            // 
            // rbServiceHorsGarage
            // 
            this.rbServiceHorsGarage.AutoSize = true;
            this.rbServiceHorsGarage.Location = new System.Drawing.Point(83, 34);
            this.rbServiceHorsGarage.Name = "rbServiceHorsGarage";
            this.rbServiceHorsGarage.Size = new System.Drawing.Size(214, 17);
            this.rbServiceHorsGarage.TabIndex = 1;
            this.rbServiceHorsGarage.Text = "Services hôteliers hors garage / garage";
            this.rbServiceHorsGarage.UseVisualStyleBackColor = true;
            // 
            // rbService
            // 
            this.rbService.AutoSize = true;
            this.rbService.Checked = true;
            this.rbService.Location = new System.Drawing.Point(83, 15);
            this.rbService.Name = "rbService";
            this.rbService.Size = new System.Drawing.Size(109, 17);
            this.rbService.TabIndex = 0;
            this.rbService.TabStop = true;
            this.rbService.Text = "Services hôteliers";
            this.rbService.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.rbSectionsDirection);
            this.groupBox6.Controls.Add(this.rbSectionsAdmin);
            this.groupBox6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox6.Location = new System.Drawing.Point(28, 20);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(632, 58);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Découpage :";
            // 
            // rbSectionsDirection
            // 
            this.rbSectionsDirection.AutoSize = true;
            this.rbSectionsDirection.Location = new System.Drawing.Point(83, 34);
            this.rbSectionsDirection.Name = "rbSectionsDirection";
            this.rbSectionsDirection.Size = new System.Drawing.Size(542, 17);
            this.rbSectionsDirection.TabIndex = 1;
            this.rbSectionsDirection.Text = "Direction générale / Finances-Comptabilité / Gestion économique (3 sections : 931.111 / 931.112 / 931.113)";
            this.rbSectionsDirection.UseVisualStyleBackColor = true;
            // 
            // rbSectionsAdmin
            // 
            this.rbSectionsAdmin.AutoSize = true;
            this.rbSectionsAdmin.Checked = true;
            this.rbSectionsAdmin.Location = new System.Drawing.Point(83, 15);
            this.rbSectionsAdmin.Name = "rbSectionsAdmin";
            this.rbSectionsAdmin.Size = new System.Drawing.Size(354, 17);
            this.rbSectionsAdmin.TabIndex = 0;
            this.rbSectionsAdmin.TabStop = true;
            this.rbSectionsAdmin.Text = "Services administratifs à caractère général (1 section SACG, 931.11)";
            this.rbSectionsAdmin.UseVisualStyleBackColor = true;
            // 
            // gbBlanchisserie
            // 
            this.gbBlanchisserie.Controls.Add(this.label3);
            this.gbBlanchisserie.Controls.Add(this.cbTypageBlanch);
            this.gbBlanchisserie.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbBlanchisserie.Location = new System.Drawing.Point(11, 86);
            this.gbBlanchisserie.Name = "gbBlanchisserie";
            this.gbBlanchisserie.Size = new System.Drawing.Size(684, 50);
            this.gbBlanchisserie.TabIndex = 2;
            this.gbBlanchisserie.TabStop = false;
            this.gbBlanchisserie.Text = "Blanchisserie";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(30, 22);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 119;
            this.label3.Text = "Typage : ";
            // 
            // cbTypageBlanch
            // 
            this.cbTypageBlanch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTypageBlanch.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbTypageBlanch.FormattingEnabled = true;
            this.cbTypageBlanch.Location = new System.Drawing.Point(111, 19);
            this.cbTypageBlanch.Name = "cbTypageBlanch";
            this.cbTypageBlanch.Size = new System.Drawing.Size(541, 21);
            this.cbTypageBlanch.TabIndex = 118;
            // 
            // gbRestauration
            // 
            this.gbRestauration.Controls.Add(this.cbTypageRestau);
            this.gbRestauration.Controls.Add(this.label2);
            this.gbRestauration.Controls.Add(this.label1);
            this.gbRestauration.Controls.Add(this.panel1);
            this.gbRestauration.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbRestauration.Location = new System.Drawing.Point(11, 6);
            this.gbRestauration.Name = "gbRestauration";
            this.gbRestauration.Size = new System.Drawing.Size(684, 74);
            this.gbRestauration.TabIndex = 1;
            this.gbRestauration.TabStop = false;
            this.gbRestauration.Text = "Restauration";
            // 
            // cbTypageRestau
            // 
            this.cbTypageRestau.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTypageRestau.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbTypageRestau.FormattingEnabled = true;
            this.cbTypageRestau.Location = new System.Drawing.Point(111, 44);
            this.cbTypageRestau.Name = "cbTypageRestau";
            this.cbTypageRestau.Size = new System.Drawing.Size(541, 21);
            this.cbTypageRestau.TabIndex = 118;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(30, 46);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 119;
            this.label2.Text = "Typage : ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(30, 22);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 119;
            this.label1.Text = "Découpage : ";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbRestaurationAutre);
            this.panel1.Controls.Add(this.rbRestauration);
            this.panel1.Location = new System.Drawing.Point(105, 15);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(395, 24);
            this.panel1.TabIndex = 120;
            // 
            // rbRestaurationAutre
            // 
            this.rbRestaurationAutre.AutoSize = true;
            this.rbRestaurationAutre.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbRestaurationAutre.Location = new System.Drawing.Point(154, 5);
            this.rbRestaurationAutre.Name = "rbRestaurationAutre";
            this.rbRestaurationAutre.Size = new System.Drawing.Size(180, 17);
            this.rbRestaurationAutre.TabIndex = 1;
            this.rbRestaurationAutre.Text = "Restauration autre/biberonnerie";
            this.rbRestaurationAutre.UseVisualStyleBackColor = true;
            // 
            // rbRestauration
            // 
            this.rbRestauration.AutoSize = true;
            this.rbRestauration.Checked = true;
            this.rbRestauration.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbRestauration.Location = new System.Drawing.Point(6, 5);
            this.rbRestauration.Name = "rbRestauration";
            this.rbRestauration.Size = new System.Drawing.Size(87, 17);
            this.rbRestauration.TabIndex = 0;
            this.rbRestauration.TabStop = true;
            this.rbRestauration.Text = "Restauration";
            this.rbRestauration.UseVisualStyleBackColor = true;
            // 
            // ucLGG
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSousEcran);
            this.Controls.Add(this.ucSAListCheckBox1);
            this.Name = "ucLGG";
            this.Size = new System.Drawing.Size(800, 674);
            this.Load += new System.EventHandler(this.ucLGG_Load);
            this.panelSousEcran.ResumeLayout(false);
            this.panelSousEcran.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.gbBlanchisserie.ResumeLayout(false);
            this.gbBlanchisserie.PerformLayout();
            this.gbRestauration.ResumeLayout(false);
            this.gbRestauration.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Quatevia.ArcanhBase.IHM.ucSAListCheckBox ucSAListCheckBox1;
        private System.Windows.Forms.Panel panelSousEcran;
        private System.Windows.Forms.Label lblInfoBulle;
        private System.Windows.Forms.Button btValider;
        private System.Windows.Forms.Button btAnnuler;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.RadioButton rbServiceHorsGarage;
        private System.Windows.Forms.RadioButton rbService;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.RadioButton rbSectionsDirection;
        private System.Windows.Forms.RadioButton rbSectionsAdmin;
        private System.Windows.Forms.GroupBox gbBlanchisserie;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbTypageBlanch;
        private System.Windows.Forms.GroupBox gbRestauration;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbTypageRestau;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbRestaurationAutre;
        private System.Windows.Forms.RadioButton rbRestauration;
        private System.Windows.Forms.Label label1;
    }
}
