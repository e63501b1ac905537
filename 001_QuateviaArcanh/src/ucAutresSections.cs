/*
 * Shows two read-only lists of official section labels, one for structure sections and one for
 * subsidiary activities, filled when the control loads. Each list is fetched from its own
 * SABAseSrv, built for one section type, and passed to ChargerListe. ChargerListe turns each label
 * into a code and label row, keeps the label's Id in the row's Tag, shades alternate rows and
 * sizes both columns from the code lengths. Any exception during loading or filling is passed to
 * the base control's error display methods rather than being thrown.
 */
namespace Quatevia.Arcanh
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Quatevia.ArcanhBase.IHM;
    using Quatevia.ArcanhBase.Domaine;
    using Quatevia.ArcanhBase.Service;
    using Quatevia.ArcanhBase.Domaine.Utils;
    using System.Drawing;



    public class ucAutresSections : cadreBase
    {
        private SABAseSrv _sabaseStructSrv;
        private SABAseSrv _sabaseActSubsSrv;
        private SABAseSrv _sabaseLMSrv;
        private SABAseSrv _sabaseLGGSrv;

        private IContainer components = null;
        private Label lblInfo;
        private Label lblTitre;
        private GroupBox gbListeStruct;
        private ListView lvStruct;
        private ColumnHeader colCode;
        private ColumnHeader colLibLong;
        private Label lblInfoBulle;
        private GroupBox groupBox1;
        private ListView lvActSubs;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Label label1;

        public ucAutresSections()
        {
            this.InitializeComponent();


        }

        /// <summary>
        /// The title is set here instead of in the designer, which leaves the placeholder
        /// "lblTitre".
        /// </summary>
        private void ucAutresSections_Load(object sender, EventArgs e)
        {
            try
            {
                lblTitre.Text = "Autres sections";
                // Each section type gets its own service instance, and the labels it returns are
                // loaded into the matching list.
                _sabaseStructSrv = new SABAseSrv(Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.Structure);
                List<LibelleOfficiel> lstLibStructOff = _sabaseStructSrv.ObtenirLibellesSAOfficiel();
                ChargerListe(lstLibStructOff, lvStruct);

                _sabaseActSubsSrv = new SABAseSrv(Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.ActSubs);
                List<LibelleOfficiel> lstLibActSubsOff = _sabaseActSubsSrv.ObtenirLibellesSAOfficiel();
                ChargerListe(lstLibActSubsOff, lvActSubs);
            }

            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Enrichir pour une saba donnée, l'affichage des libelles officiels de cette sba et de celles qui lui sont liées
        /// </summary>
        /// <param name="lstLibOff"></param>
        /// <param name="listView"></param>
        private void ChargerListe(List<LibelleOfficiel> lstLibOff, ListView listView)
        {

            try
            {
                // The code column is at least 80 pixels wide and grows to fit the longest code, up
                // to 120.
                int largeurMaxColCode = 80;
                // This overrides the CheckBoxes = true set in InitializeComponent, so the lists
                // only display and cannot be ticked.
                listView.CheckBoxes = false;
                for (int i = 0; i < lstLibOff.Count; i++)
                {
                    ListViewItem item = new ListViewItem(lstLibOff[i].Code);
                    // Tag carries the label's Id, so a row can be traced back to its label without
                    // parsing the displayed code.
                    item.Tag = lstLibOff[i].Id;
                    item.SubItems.Add(lstLibOff[i].Libelle);

                    listView.Items.Add(item);

                    // Width is estimated at 10 pixels per character: a 9-character code gives 90,
                    // which widens the column from 80 to 90. An 11-character code gives 110, which
                    // forces 120, and later short codes cannot exceed that because they give at
                    // most 100.
                    int lg = lstLibOff[i].Code.Length * 10;
                    if (lg < 101)
                    {
                        if (lg > largeurMaxColCode) largeurMaxColCode = lg;
                    }

                    else
                        largeurMaxColCode = 120;

                }
                //Régulariser la couleur de fond de la grille
                foreach (ListViewItem item in listView.Items)
                {
                    // Even rows (0, 2, 4…) turn PowderBlue, and the others keep the Lavender
                    // background set by the designer.
                    if (item.Index % 2 == 0) item.BackColor = Color.PowderBlue;
                }
                listView.Columns[0].Width = largeurMaxColCode;
                // The label column takes the remaining width minus a 50-pixel margin: a 735-wide
                // list with a 90-wide code column gives 595.
                listView.Columns[1].Width = listView.Width - largeurMaxColCode - 50;
            }
            catch (Exception e)
            {
                TraiterErreur(e);
            }
        }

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

            this.lblInfo = new System.Windows.Forms.Label();
            this.lblTitre = new System.Windows.Forms.Label();
            this.gbListeStruct = new System.Windows.Forms.GroupBox();
            this.lvStruct = new System.Windows.Forms.ListView();
            this.colCode = new System.Windows.Forms.ColumnHeader();
            this.colLibLong = new System.Windows.Forms.ColumnHeader();
            this.lblInfoBulle = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvActSubs = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.gbListeStruct.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(26, 31);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(555, 13);
            this.lblInfo.TabIndex = 9;
            this.lblInfo.Text = "Les sections suivantes sont non paramétrables et ouvertes automatiquement en colo" +
    "nne dans le classeur ARCAnH";
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.Transparent;
            this.lblTitre.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitre.Location = new System.Drawing.Point(0, 0);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(830, 31);
            this.lblTitre.TabIndex = 8;
            this.lblTitre.Text = "lblTitre";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // gbListeStruct
            // 
            this.gbListeStruct.Controls.Add(this.lvStruct);
            this.gbListeStruct.Controls.Add(this.lblInfoBulle);
            this.gbListeStruct.Location = new System.Drawing.Point(0, 57);
            this.gbListeStruct.Name = "gbListeStruct";
            this.gbListeStruct.Size = new System.Drawing.Size(747, 115);
            this.gbListeStruct.TabIndex = 7;
            this.gbListeStruct.TabStop = false;
            this.gbListeStruct.Text = "Structure";
            // 
            // lvStruct
            // 
            this.lvStruct.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom 
            | System.Windows.Forms.AnchorStyles.Left;
            this.lvStruct.AutoArrange = false;
            this.lvStruct.BackColor = System.Drawing.Color.Lavender;
            this.lvStruct.CheckBoxes = true;
            this.lvStruct.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colCode,
            this.colLibLong});
            this.lvStruct.FullRowSelect = true;
            this.lvStruct.Location = new System.Drawing.Point(6, 19);
            this.lvStruct.MultiSelect = false;
            this.lvStruct.Name = "lvStruct";
            this.lvStruct.ShowItemToolTips = true;
            this.lvStruct.Size = new System.Drawing.Size(735, 81);
            this.lvStruct.TabIndex = 10;
            this.lvStruct.UseCompatibleStateImageBehavior = false;
            this.lvStruct.View = System.Windows.Forms.View.Details;
            // 
            // colCode
            // 
            this.colCode.Text = "Code";
            // 
            // colLibLong
            // 
            this.colLibLong.Text = "Libellé";
            this.colLibLong.Width = 484;
            // 
            // lblInfoBulle
            // 
            this.lblInfoBulle.AutoSize = true;
            this.lblInfoBulle.Location = new System.Drawing.Point(367, 435);
            this.lblInfoBulle.Name = "lblInfoBulle";
            this.lblInfoBulle.Size = new System.Drawing.Size(13, 13);
            this.lblInfoBulle.TabIndex = 130;
            this.lblInfoBulle.Text = "*";
            this.lblInfoBulle.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lvActSubs);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(0, 176);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(747, 149);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Activités subsidiaires";
            // 
            // lvActSubs
            // 
            this.lvActSubs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom 
            | System.Windows.Forms.AnchorStyles.Left;
            this.lvActSubs.AutoArrange = false;
            this.lvActSubs.BackColor = System.Drawing.Color.Lavender;
            this.lvActSubs.CheckBoxes = true;
            this.lvActSubs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvActSubs.FullRowSelect = true;
            this.lvActSubs.Location = new System.Drawing.Point(6, 19);
            this.lvActSubs.MultiSelect = false;
            this.lvActSubs.Name = "lvActSubs";
            this.lvActSubs.ShowItemToolTips = true;
            this.lvActSubs.Size = new System.Drawing.Size(735, 115);
            this.lvActSubs.TabIndex = 10;
            this.lvActSubs.UseCompatibleStateImageBehavior = false;
            this.lvActSubs.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Code";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Libellé";
            this.columnHeader2.Width = 484;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(367, 435);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(13, 13);
            this.label1.TabIndex = 130;
            this.label1.Text = "*";
            this.label1.Visible = false;
            // 
            // ucAutresSections
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblTitre);
            this.Controls.Add(this.gbListeStruct);
            this.Name = "ucAutresSections";
            this.Size = new System.Drawing.Size(830, 400);
            this.Load += new System.EventHandler(this.ucAutresSections_Load);
            this.gbListeStruct.ResumeLayout(false);
            this.gbListeStruct.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
