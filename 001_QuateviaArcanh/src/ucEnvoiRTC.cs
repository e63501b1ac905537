/*
 * Guards the data export. On Load it blocks export for the next year's data, then scans SAC_MCO
 * and SAMT codes by prefix to find réanimation, UHCD, dialysis and radiotherapy sections. A "we
 * have no such section" checkbox is enabled for each kind that is missing, and
 * GererAccessTransmission enables the embedded ucEnvoiEPMSI only when every enabled checkbox is
 * ticked. Load then disables the control if no workbook is saved, or checks SA correspondence for
 * an establishment with old SA codes in the current year. Finally the shared TransmissionRTCSrv is
 * handed to ucEnvoiEPMSI and CadreInactif follows Enabled.
 */
namespace Quatevia.Arcanh
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using Quatevia.ArcanhBase.Common;
    using Quatevia.ArcanhBase.Domaine;
    using Quatevia.ArcanhBase.Domaine.Utils;
    using Quatevia.ArcanhBase.IHM;
    using Quatevia.ArcanhBase.Service;
    using Quatevia.Arcanh.Service;
    using Quatevia.Arcanh.Domaine;

    public class ucEnvoiRTC : cadreBase
    {
        /// <summary>
        /// This service is shared: Load may set CorrespSA_ATransmettre on it before it is handed to
        /// ucEnvoiEPMSI.
        /// </summary>
        TransmissionRTCSrv _transRTCSrv;
        private IContainer components = null;
        private CheckBox chkSA_RadioT;
        private CheckBox chkSA_Dialyse;
        private CheckBox chkSA_UHCD;
        private CheckBox chkSA_Reanim;
        private Label label1;
        private Label lblTitre;
        private Label lblInfo;
        private GroupBox groupBox1;
        private Quatevia.ArcanhBase.IHM.ucEnvoiEPMSI ucEnvoiEPMSI;
        private Label label2;
        private LinkLabel lnkERTC;
        private SAC_MCOSrv _sacMCO_Srv = new SAC_MCOSrv();
        private SAMT_Srv _samt_Srv = new SAMT_Srv();

        public ucEnvoiRTC()
        {
            InitializeComponent();
            Text = "Exporter les données";
            lblTitre.Text = Text;

            // The service is created here so that it exists before Load configures it and passes
            // it on.
            _transRTCSrv= new TransmissionRTCSrv();
        }

        private void ucEnvoiRTC_Load(object sender, System.EventArgs e)
        {
            // When the establishment's data belong to the year after Etat.Annee, every check is
            // skipped and the whole control, including ucEnvoiEPMSI, is disabled.
            if (Etat.Etablissement.Annee == Etat.Annee + 1)
            {
                MessageEnc.MessageInfo("Envoi vers e-PMSI", "L'export des données est indisponible pour les données " + (Etat.Annee + 1));
                Enabled = false;
            }
            else
            {
                // Unchecked first, so the user must confirm each missing kind of section afresh on
                // every load.
                chkSA_Reanim.Checked = false;
                chkSA_UHCD.Checked = false;
                chkSA_Dialyse.Checked = false;
                chkSA_RadioT.Checked = false;

                QuateviaList<SAC_MCO> saCMCOs = _sacMCO_Srv.ObtenirLesSAC();
                bool saHosp = false;
                bool saUHCD = false;
                foreach (SAC_MCO saCMCO in saCMCOs)
                {
                    // A section is of réanimation by its root 9333, and UHCD by the UHCD root
                    // that SAC_MCO names (93415): the code is that root followed by its suffix.
                    if (saCMCO.CodeSASaisi.StartsWith("9333"))
                    {
                        saHosp = true;
                    }
                    else if (saCMCO.CodeSASaisi.StartsWith(SAC_MCO.RACINE_UNITE_UHCD))
                    {
                        saUHCD = true;
                    }

                }
                // Il peut y avoir plusieurs SAC UHCD pourvues chacune d'un code SA spécifique :
                // s'il y a au moins une SAC UHCD, cela suffit.

                QuateviaList<SAMT> samts = _samt_Srv.ObtenirLesSAMT();
                bool saDialyse = false;
                bool saRadioT = false;
                foreach (SAMT samt in samts)
                {
                    // Prefix 9331 marks a dialysis SAMT and 9332 a radiotherapy one, matching the
                    // checkbox texts.
                    if (samt.CodeSASaisi.StartsWith("9331"))
                    {
                        saDialyse = true;
                    }
                    else if (samt.CodeSASaisi.StartsWith("9332"))
                    {
                        saRadioT = true;
                    }
                }
                // A checkbox stays enabled, and so needs confirming, only when no section of its
                // kind was found. A found section disables the box, which removes it from the
                // export condition.
                chkSA_Reanim.Enabled = !saHosp;
                chkSA_UHCD.Enabled = !saUHCD;
                chkSA_Dialyse.Enabled = !saDialyse;
                chkSA_RadioT.Enabled = !saRadioT;

                // Must run after the Enabled flags are set. For example, with no réanimation
                // section, chkSA_Reanim is enabled and unchecked, so export stays off until it is
                // ticked.
                GererAccessTransmission();

                ClasseurBaseSrv clasbaseSrv = new ClasseurBaseSrv();

                // Without a saved workbook for this establishment, export is disabled even when
                // every confirmation is given.
                if (!clasbaseSrv.ClasseurExist(Convert.ToInt32(Etat.Etablissement.Id)))
                {
                    MessageEnc.MessageInfo("Export des données", "L'export des données est indisponible car il n'y a pas de classeur enregistré.");
                    Enabled = false;
                }
                else if (new TranscodageSrv().EtablissementAvecAncienCodeSA(Etat.Etablissement) && Etat.Etablissement.Annee == Etat.Annee)
                {
                    ucCorrespSA _ucCorrespSa = new ucCorrespSA();
                    System.Collections.Generic.List<CorrespAANA> lstCorrespAANA = new System.Collections.Generic.List<CorrespAANA>();
                    // Rows in the ERREUR table mean the correspondence is incomplete. The user is
                    // then asked to do that step and CorrespSA_ATransmettre is left unset; with no
                    // rows it is set to true so the correspondence is sent.
                    DataSet dsErreurs = _ucCorrespSa.ControlerCorrespSaisie(ref lstCorrespAANA);
                    if (dsErreurs.Tables["ERREUR"].Rows.Count > 0)
                    {
                        MessageEnc.MessageInfo("Correspondance des SA", "Pour des comparaisons avec " + (Etat.Annee - 1).ToString() + " dans les tableaux de contrôle, veuillez réaliser l'étape Correspondance des SA.");

                    }
                    else
                    {
                        _transRTCSrv.CorrespSA_ATransmettre = true;
                    }


                }

            }

            // Runs after every branch, so ucEnvoiEPMSI always receives the service even when the
            // control was disabled above.
            ucEnvoiEPMSI.ClasseTransmission = _transRTCSrv;
            this.CadreInactif = !this.Enabled;
        }

        private void GererAccessTransmission()
        {
            bool actif = true;
            // Any enabled but unticked box blocks the export, and boxes that are disabled, whether
            // found or not applicable, are ignored.
            if ((chkSA_Reanim.Enabled && !chkSA_Reanim.Checked) || (chkSA_UHCD.Enabled && !chkSA_UHCD.Checked) || (chkSA_Dialyse.Enabled && !chkSA_Dialyse.Checked) || (chkSA_RadioT.Enabled && !chkSA_RadioT.Checked))
            {
                actif = false;
            }
            ucEnvoiEPMSI.Enabled = actif;
        }

        /// <summary>
        /// All four checkbox handlers re-evaluate the same condition, so ticking or unticking any
        /// box updates the export button at once.
        /// </summary>
        private void chkSA_Reanim_CheckedChanged(object sender, EventArgs e)
        {
            GererAccessTransmission();
        }

        private void chkSA_UHCD_CheckedChanged(object sender, EventArgs e)
        {
            GererAccessTransmission();
        }

        private void chkSA_Dialyse_CheckedChanged(object sender, EventArgs e)
        {
            GererAccessTransmission();

        }

        private void chkSA_RadioT_CheckedChanged(object sender, EventArgs e)
        {
            GererAccessTransmission();
        }

        private void lnkERTC_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the e-RTC platform address through the system shell.
            System.Diagnostics.Process.Start("https://ertc.example/");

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
            this.chkSA_RadioT = new System.Windows.Forms.CheckBox();
            this.chkSA_Dialyse = new System.Windows.Forms.CheckBox();
            this.chkSA_UHCD = new System.Windows.Forms.CheckBox();
            this.chkSA_Reanim = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblTitre = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lnkERTC = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.ucEnvoiEPMSI = new Quatevia.ArcanhBase.IHM.ucEnvoiEPMSI();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkSA_RadioT
            // 
            this.chkSA_RadioT.AutoSize = true;
            this.chkSA_RadioT.Enabled = false;
            this.chkSA_RadioT.Location = new System.Drawing.Point(72, 274);
            this.chkSA_RadioT.Name = "chkSA_RadioT";
            this.chkSA_RadioT.Size = new System.Drawing.Size(395, 17);
            this.chkSA_RadioT.TabIndex = 6;
            this.chkSA_RadioT.Text = "Non, nous n'avons pas de SA de radiothérapie (SAMT commençant par 9332)";
            this.chkSA_RadioT.UseVisualStyleBackColor = true;
            this.chkSA_RadioT.CheckedChanged += new System.EventHandler(this.chkSA_RadioT_CheckedChanged);
            // 
            // chkSA_Dialyse
            // 
            this.chkSA_Dialyse.AutoSize = true;
            this.chkSA_Dialyse.Enabled = false;
            this.chkSA_Dialyse.Location = new System.Drawing.Point(72, 250);
            this.chkSA_Dialyse.Name = "chkSA_Dialyse";
            this.chkSA_Dialyse.Size = new System.Drawing.Size(364, 17);
            this.chkSA_Dialyse.TabIndex = 5;
            this.chkSA_Dialyse.Text = "Non, nous n'avons pas de SA de dialyse (SAMT commençant par 9331)";
            this.chkSA_Dialyse.UseVisualStyleBackColor = true;
            this.chkSA_Dialyse.CheckedChanged += new System.EventHandler(this.chkSA_Dialyse_CheckedChanged);
            // 
            // chkSA_UHCD
            // 
            this.chkSA_UHCD.AutoSize = true;
            this.chkSA_UHCD.Enabled = false;
            this.chkSA_UHCD.Location = new System.Drawing.Point(72, 226);
            this.chkSA_UHCD.Name = "chkSA_UHCD";
            this.chkSA_UHCD.Size = new System.Drawing.Size(372, 17);
            this.chkSA_UHCD.TabIndex = 4;
            this.chkSA_UHCD.Text = "Non, nous n'avons pas de SA UHCD  (SAC MCO commençant par 93415)";
            this.chkSA_UHCD.UseVisualStyleBackColor = true;
            this.chkSA_UHCD.CheckedChanged += new System.EventHandler(this.chkSA_UHCD_CheckedChanged);
            // 
            // chkSA_Reanim
            // 
            this.chkSA_Reanim.AutoSize = true;
            this.chkSA_Reanim.Enabled = false;
            this.chkSA_Reanim.Location = new System.Drawing.Point(72, 202);
            this.chkSA_Reanim.Name = "chkSA_Reanim";
            this.chkSA_Reanim.Size = new System.Drawing.Size(409, 17);
            this.chkSA_Reanim.TabIndex = 3;
            this.chkSA_Reanim.Text = "Non, nous n'avons aucune SA de réanimation (SAC MCO commençant par 9333)";
            this.chkSA_Reanim.UseVisualStyleBackColor = true;
            this.chkSA_Reanim.CheckedChanged += new System.EventHandler(this.chkSA_Reanim_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(40, 182);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(536, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Pour activer l'export des données, merci de confirmer les remarques relatives à v" +
    "otre paramétrage suivantes :";
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.Transparent;
            this.lblTitre.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitre.Location = new System.Drawing.Point(0, 0);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(632, 31);
            this.lblTitre.TabIndex = 11;
            this.lblTitre.Text = "lblTitre";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.Color.White;
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.lblInfo.Location = new System.Drawing.Point(50, 34);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(489, 106);
            this.lblInfo.TabIndex = 88;
            this.lblInfo.Text = "Fiabiliser vos données en consultant les tableaux de contrôle\r\nsur la plateforme e-" +
    "RTC, avant la transmission à votre ARS.\r\n \r\nTableaux hiérarchisés par degré d'analyse";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkSA_RadioT);
            this.groupBox1.Controls.Add(this.lnkERTC);
            this.groupBox1.Controls.Add(this.chkSA_Dialyse);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.chkSA_UHCD);
            this.groupBox1.Controls.Add(this.ucEnvoiEPMSI);
            this.groupBox1.Controls.Add(this.chkSA_Reanim);
            this.groupBox1.Controls.Add(this.lblInfo);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(3, 47);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(622, 432);
            this.groupBox1.TabIndex = 89;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Export des données";
            // 
            // lnkERTC
            // 
            this.lnkERTC.AutoSize = true;
            this.lnkERTC.BackColor = System.Drawing.Color.White;
            this.lnkERTC.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkERTC.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.lnkERTC.LinkColor = System.Drawing.Color.Purple;
            this.lnkERTC.Location = new System.Drawing.Point(236, 345);
            this.lnkERTC.Name = "lnkERTC";
            this.lnkERTC.Size = new System.Drawing.Size(120, 13);
            this.lnkERTC.TabIndex = 90;
            this.lnkERTC.TabStop = true;
            this.lnkERTC.Text = "la plateforme e-RTC";
            this.lnkERTC.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkERTC_LinkClicked);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label2.Location = new System.Drawing.Point(110, 310);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(8);
            this.label2.Size = new System.Drawing.Size(371, 64);
            this.label2.TabIndex = 89;
            this.label2.Text = "Cliquez sur Exporter pour constituer l'archive à déposer sur \r\n";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ucEnvoiEPMSI
            // 
            this.ucEnvoiEPMSI.AutoScroll = true;
            this.ucEnvoiEPMSI.BackColor = System.Drawing.Color.Transparent;
            this.ucEnvoiEPMSI.BoutonsActionsVisibles = true;
            this.ucEnvoiEPMSI.CadreInactif = false;
            this.ucEnvoiEPMSI.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucEnvoiEPMSI.Location = new System.Drawing.Point(239, 377);
            this.ucEnvoiEPMSI.Name = "ucEnvoiEPMSI";
            this.ucEnvoiEPMSI.Size = new System.Drawing.Size(401, 52);
            this.ucEnvoiEPMSI.TabIndex = 0;
            // 
            // ucEnvoiRTC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblTitre);
            this.Name = "ucEnvoiRTC";
            this.Size = new System.Drawing.Size(632, 748);
            this.Load += new System.EventHandler(this.ucEnvoiRTC_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
