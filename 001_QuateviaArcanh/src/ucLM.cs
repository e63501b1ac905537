/*
 * Shows the medical logistics section list for the current establishment (Etat.Etablissement) next
 * to two radio groups that record a sterilisation type and a pharmacy type, and saves both
 * together. On Load the typing panel is placed below the embedded list, then ChargerEcran loads
 * the list and the stored LM_Typage. Checking items in the list calls GererCochageSA, which
 * enables or clears each radio group and sets the flags that VerifierSaisie reads. Valider runs
 * EnregistrerSaisie, which validates, saves the list, then writes the typing through LM_TypageSrv;
 * Annuler reloads. _idEnCours carries the record id from load to save.
 */
namespace Quatevia.Arcanh {
    using System;
    using System.Windows.Forms;
    using Quatevia.ArcanhBase.Domaine;
    using Quatevia.Arcanh.Service;
    using Quatevia.Arcanh.Domaine;
    using Quatevia.ArcanhBase.Common;
    using Quatevia.ArcanhBase.IHM;
    /// <summary>
	/// Projet : ARCANH - SANTE, fichier : ARCANH/RTC/ucLM.cs
	/// <para>Objet       : Permettre la gestion du typage des sections de logistique médicale</para>
    /// </summary>
	public class ucLM : cadreBase {

        #region Déclarations

        /// <summary>
        /// Service that reads the typing for an establishment, writes it, and supplies the last
        /// sequence value after a save that had no id.
        /// </summary>
        private LM_TypageSrv _lmSrv = new LM_TypageSrv();
        /// <summary>
        /// Set only by GererCochageSA; it stays false until that callback first runs, and while
        /// false VerifierSaisie does not require a sterilisation type.
        /// </summary>
        private bool _sterilCoche;
        private bool _pharmaCoche;
        private LM_Typage _objetEncours = new LM_Typage();
        /// <summary>
        /// -1 means no stored typing record is known; it becomes the record id after a load or a
        /// save and is copied into the object built on each save.
        /// </summary>
        private long _idEnCours = -1;

        private System.ComponentModel.IContainer components;
        private ucSAListCheckBox ucSAListCheckBox1;
        private Panel panelSousEcran;
        private Label lblInfoBulle;
        private Button btValider;
        private Button btAnnuler;
        private GroupBox gbPharma;
        private RadioButton rbPharma_TypeGroupement;
        private RadioButton rbPharma_TypeSousTraite;
        private RadioButton rbPharma_TypeInterne;
        private GroupBox gbSteril;
        private RadioButton rbSteril_TypeGroupement;
        private RadioButton rbSteril_TypeSousTraite;
        private RadioButton rbSteril_TypeInterne;

        #endregion

        #region Constructeur

        ///<summary>
        ///Constructeur
        ///</summary>
        public ucLM() {
            InitializeComponent();
            // Overrides the true set in InitializeComponent; the list's sections are saved instead
            // from EnregistrerSaisie on this screen.
            this.ucSAListCheckBox1.BoutonEnregistementDispo = false;
            // Must follow InitializeComponent, which sets MethodeClickCoche to null; from here
            // each check click in the list reaches GererCochageSA.
            this.ucSAListCheckBox1.MethodeClickCoche = new ucSAListCheckBox.DelegClickCoche(GererCochageSA);
            this.GererEtatModif(this);
            this.Text = "Sections de Logistique médicale - Typage";

            // Tool tips
            ToolTip toolTipInfo = new ToolTip();
            toolTipInfo.SetToolTip(this.btValider, "Enregistre les modifications en cours");
            toolTipInfo.SetToolTip(this.btAnnuler, "Annule les modifications en cours");
            Etat.ModifEnCours = false;
        }

        #endregion Constructeur

        #region Méthodes privées

        #region événements du formulaire

        ///<summary>
        ///Positionnement du panneau de typage sous la liste et chargement de l'écran
        ///</summary>
        private void ucLM_Load(object sender, EventArgs e) {
            // Attribution la hauteur de la liste en fonction de la hauteur du panel qui affiche les membres sélectionnés
            this.ucSAListCheckBox1.Height = ucSAListCheckBox1.ListeViewSAPublic.Height + 200;

            // Example: with a list view 400 pixels high the list gets height 600, and the panel's
            // top is 555 in the first branch or 530 in the second; X is kept.
            if (this.TexteWindowsSup100) {
                this.panelSousEcran.Location = new System.Drawing.Point(this.panelSousEcran.Location.X, ucSAListCheckBox1.ListeViewSAPublic.Height + 155);
            }
            else {
                this.panelSousEcran.Location = new System.Drawing.Point(this.panelSousEcran.Location.X, ucSAListCheckBox1.ListeViewSAPublic.Height + 130);
            }

            ChargerEcran();
            // Reset after loading so that the freshly loaded values count as unmodified.
            Etat.ModifEnCours = false;
        }

        #endregion événements du formulaire

        #region événements du contrôle

        /// <summary>
        /// Charge la liste des sections et le typage de l'établissement en cours.
        /// </summary>
        /// 
        /// <remarks>
        /// Méthode derivée suite à l'utilisation du contrôle ucSAListCheckBox qui est une classe dérivée de cadreBase
        /// </remarks>
        /// 
        public override void ChargerEcran() {
            try {
                ((cadreBase)this.ucSAListCheckBox1).ChargerEcran();

                // With no establishment only the list is reloaded; the radio buttons and
                // _idEnCours keep their previous values.
                if (Etat.Etablissement != null) {
                    // All six are cleared first so that a null result from the service leaves both
                    // groups empty and _idEnCours at -1.
                    rbSteril_TypeInterne.Checked = false;
                    rbSteril_TypeSousTraite.Checked = false;
                    rbSteril_TypeGroupement.Checked = false;
                    rbPharma_TypeInterne.Checked = false;
                    rbPharma_TypeSousTraite.Checked = false;
                    rbPharma_TypeGroupement.Checked = false;

                    _idEnCours = -1;
                    _objetEncours = _lmSrv.ObtenirLM_Typage(Etat.Etablissement.Id);
                    if (_objetEncours != null) {
                        // Each button is set from an equality test, so an NC value leaves all
                        // three buttons of that group unchecked.
                        rbSteril_TypeInterne.Checked = _objetEncours.SterilType == LM_Typage.EnumSterilType.Interne;
                        rbSteril_TypeSousTraite.Checked = _objetEncours.SterilType == LM_Typage.EnumSterilType.SousTraite;
                        rbSteril_TypeGroupement.Checked = _objetEncours.SterilType == LM_Typage.EnumSterilType.Groupement;
                        rbPharma_TypeInterne.Checked = _objetEncours.PharmaType == LM_Typage.EnumPharmaType.Interne;
                        rbPharma_TypeSousTraite.Checked = _objetEncours.PharmaType == LM_Typage.EnumPharmaType.SousTraite;
                        rbPharma_TypeGroupement.Checked = _objetEncours.PharmaType == LM_Typage.EnumPharmaType.Groupement;
                        _idEnCours = _objetEncours.Id;
                    }
                }
            }
            catch (Exception ex) {
                this.TraiterErreur(ex);
            }
        }

		/// <summary>
		/// Enregistre la saisie après validation des données.
        /// Redéfinition de méthode dérivée de cadreBase.
		/// </summary>
		/// <returns>Vrai si tout va bien</returns>
		public override bool EnregistrerSaisie() {
			try {
                // When validation fails, nothing is written, neither the sections nor the typing,
                // and the method returns false; the error tooltip has already been shown.
                if (VerifierSaisie()) {
                    ((cadreBase)this.ucSAListCheckBox1).EnregistrerSaisie();
                    // A new object is built from the form rather than editing the loaded one; its
                    // Id is the loaded id or -1.
                    _objetEncours = new LM_Typage();
                    _objetEncours.IdEtab = Etat.Etablissement.Id;
                    _objetEncours.Id = _idEnCours;

                    // Si on ne renseigne pas de typage, il est enregistré comme non renseigné.
                    if (rbSteril_TypeInterne.Checked) {
                        _objetEncours.SterilType = LM_Typage.EnumSterilType.Interne;
                    }
                    else if (rbSteril_TypeSousTraite.Checked) {
                        _objetEncours.SterilType = LM_Typage.EnumSterilType.SousTraite;
                    }
                    else if (rbSteril_TypeGroupement.Checked) {
                        _objetEncours.SterilType = LM_Typage.EnumSterilType.Groupement;
                    }
                    else {
                        _objetEncours.SterilType = LM_Typage.EnumSterilType.NC;
                    }
                    if (rbPharma_TypeInterne.Checked) {
                        _objetEncours.PharmaType = LM_Typage.EnumPharmaType.Interne;
                    }
                    else if (rbPharma_TypeSousTraite.Checked) {
                        _objetEncours.PharmaType = LM_Typage.EnumPharmaType.SousTraite;
                    }
                    else if (rbPharma_TypeGroupement.Checked) {
                        _objetEncours.PharmaType = LM_Typage.EnumPharmaType.Groupement;
                    }
                    else {
                        _objetEncours.PharmaType = LM_Typage.EnumPharmaType.NC;
                    }
                    _lmSrv.Enregistrer(_objetEncours);
                    // A record saved with Id -1 takes its id from DerniereSequence, so the next
                    // save from this screen carries that id instead of -1.
                    if (_objetEncours.Id == -1) {
                        _objetEncours.Id = _lmSrv.DerniereSequence();
                    }
                    _idEnCours = _objetEncours.Id;
                    Etat.ModifEnCours = false;
                    return true;
                }
                return false;
			}
			catch (Exception ex) {
				// Any failure, including one from the list's own save, is rethrown wrapped as
				// ArcanhException tagged with this method's name; btValider_Click catches it and
				// displays it.
				throw new ArcanhException(ex, "EnregistrerSaisie");
			}
		}

		/// <summary>
		/// Effectue une validation de la saisie control par control selon les champs à renseigner obligatoirement
        /// Redéfinition de méthode dérivée de cadreBase.
		/// </summary>
		/// <returns>Vrai si les contrôles sont conformes</returns>
		public override bool VerifierSaisie() {
			try {
                // A type is demanded only for a group whose section is flagged as checked;
                // sterilisation is tested first, so at most one tooltip is shown per call.
                if (_sterilCoche && !rbSteril_TypeInterne.Checked && !rbSteril_TypeSousTraite.Checked && !rbSteril_TypeGroupement.Checked) {
                    MessageEnc.MesssageToolTip(string.Empty, "Le choix du typage pour la « Stérilisation » est obligatoire", gbSteril);
                    return false;
                }
                if (_pharmaCoche && !rbPharma_TypeInterne.Checked && !rbPharma_TypeSousTraite.Checked && !rbPharma_TypeGroupement.Checked) {
                    MessageEnc.MesssageToolTip(string.Empty, "Le choix du typage de la « Pharmacie » est obligatoire", gbPharma);
                    return false;
                }
                return true;
            }
			catch (Exception ex) {
				throw new ArcanhException(ex, "VerifierSaisie");
			}
		}

        /// <summary>
        /// Gestion du bouton Valider
        /// </summary>
        private void btValider_Click(object sender, EventArgs e) {
            try {
                if (this.EnregistrerSaisie()) {
                    Etat.ModifEnCours = false;
                    // The success message is anchored on lblInfoBulle, placed next to the buttons.
                    MessageEnc.MesssageToolTip(string.Empty, "Données enregistrées avec succès", lblInfoBulle);
                }
            }
            catch (Exception ex) {
                this.AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Gestion du bouton Annuler : Recharge le formulaire
        /// </summary>
        private void btAnnuler_Click(object sender, EventArgs e) {
            try {
                // Without an establishment Annuler does nothing; otherwise ChargerEcran reloads
                // the stored values over the unsaved choices.
                if (Etat.Etablissement != null) {
                    this.ChargerEcran();
                    Etat.ModifEnCours = false;
                }
            }
            catch (Exception ex) {
                this.AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Gérer l'action lorsque l'on clique sur une section pour savoir si elle est coché.
        /// </summary>
        /// <remarks>
        /// Méthode derivée suite à l'utilisation du contrôle ucSAListCheckBox qui est une classe dérivée de cadreBase
        /// </remarks>
        private void GererCochageSA() {
            // Both flags are recomputed from scratch on every click using all checked items, so
            // unchecking a section clears its flag.
            _sterilCoche = false;
            _pharmaCoche = false;

            foreach (ListViewItem item in ucSAListCheckBox1.ListeViewSAPublic.CheckedItems) {
                // Items are matched on their exact Text; any other checked item changes neither
                // flag.
                if (item.Text == "9362") {
                    _sterilCoche = true;
                }
                else if (item.Text == "9361") {
                    _pharmaCoche = true;
                }
            }
            // A disabled group also has its buttons cleared, so a save made in that state writes
            // NC for that type.
            this.gbSteril.Enabled = _sterilCoche;
            if (!_sterilCoche) {
                rbSteril_TypeInterne.Checked = false;
                rbSteril_TypeSousTraite.Checked = false;
                rbSteril_TypeGroupement.Checked = false;
            }
            this.gbPharma.Enabled = _pharmaCoche;
            if (!_pharmaCoche) {
                rbPharma_TypeInterne.Checked = false;
                rbPharma_TypeSousTraite.Checked = false;
                rbPharma_TypeGroupement.Checked = false;
            }
        }

        #endregion événements du contrôle

        #endregion Méthodes privées

        #region Code généré par le Concepteur

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components is null unless the designer created container-managed components; child
            // controls are released by base.Dispose.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls in the layout used by the rest of the class; the three radio buttons
        /// inside each GroupBox share that container, so each group allows one choice independently
        /// of the other.
        /// </summary>
        private void InitializeComponent() {
            this.ucSAListCheckBox1 = new ucSAListCheckBox();
            this.panelSousEcran = new Panel();
            this.lblInfoBulle = new Label();
            this.btValider = new Button();
            this.btAnnuler = new Button();
            this.gbPharma = new GroupBox();
            this.rbPharma_TypeGroupement = new RadioButton();
            this.rbPharma_TypeSousTraite = new RadioButton();
            this.rbPharma_TypeInterne = new RadioButton();
            this.gbSteril = new GroupBox();
            this.rbSteril_TypeGroupement = new RadioButton();
            this.rbSteril_TypeSousTraite = new RadioButton();
            this.rbSteril_TypeInterne = new RadioButton();
            this.panelSousEcran.SuspendLayout();
            this.gbPharma.SuspendLayout();
            this.gbSteril.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucSAListCheckBox1
            // 
            this.ucSAListCheckBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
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
            this.ucSAListCheckBox1.Margin = new Padding(4, 4, 4, 4);
            this.ucSAListCheckBox1.MaximumSize = new System.Drawing.Size(800, 800);
            this.ucSAListCheckBox1.MethodeClickCoche = null;
            this.ucSAListCheckBox1.Name = "ucSAListCheckBox1";
            this.ucSAListCheckBox1.NomTableSAGere = SABase.enumTypeSA.LM;
            this.ucSAListCheckBox1.Size = new System.Drawing.Size(800, 622);
            this.ucSAListCheckBox1.TabIndex = 131;
            this.ucSAListCheckBox1.TitreEcran = "Sections de Logistique médicale";
            this.ucSAListCheckBox1.TrierSelectionEnPremier = false;
            // 
            // panelSousEcran
            // 
            this.panelSousEcran.Controls.Add(this.lblInfoBulle);
            this.panelSousEcran.Controls.Add(this.btValider);
            this.panelSousEcran.Controls.Add(this.btAnnuler);
            this.panelSousEcran.Controls.Add(this.gbPharma);
            this.panelSousEcran.Controls.Add(this.gbSteril);
            this.panelSousEcran.Location = new System.Drawing.Point(8, 311);
            this.panelSousEcran.Margin = new Padding(2, 2, 2, 2);
            this.panelSousEcran.Name = "panelSousEcran";
            this.panelSousEcran.Size = new System.Drawing.Size(793, 270);
            this.panelSousEcran.TabIndex = 132;
            // 
            // lblInfoBulle
            // 
            this.lblInfoBulle.AutoSize = true;
            this.lblInfoBulle.Location = new System.Drawing.Point(290, 233);
            this.lblInfoBulle.Name = "lblInfoBulle";
            this.lblInfoBulle.Size = new System.Drawing.Size(13, 13);
            this.lblInfoBulle.TabIndex = 133;
            this.lblInfoBulle.Text = "*";
            this.lblInfoBulle.Visible = false;
            // 
            // btValider
            // 
            this.btValider.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btValider.Location = new System.Drawing.Point(215, 228);
            this.btValider.Name = "btValider";
            this.btValider.Size = new System.Drawing.Size(75, 23);
            this.btValider.TabIndex = 131;
            this.btValider.Text = "&Valider";
            this.btValider.UseVisualStyleBackColor = true;
            this.btValider.Click += new EventHandler(this.btValider_Click);
            // 
            // btAnnuler
            // 
            this.btAnnuler.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAnnuler.Location = new System.Drawing.Point(388, 228);
            this.btAnnuler.Name = "btAnnuler";
            this.btAnnuler.Size = new System.Drawing.Size(75, 23);
            this.btAnnuler.TabIndex = 132;
            this.btAnnuler.Text = "&Annuler";
            this.btAnnuler.UseVisualStyleBackColor = true;
            this.btAnnuler.Click += new EventHandler(this.btAnnuler_Click);
            // 
            // gbPharma
            // 
            this.gbPharma.Controls.Add(this.rbPharma_TypeGroupement);
            this.gbPharma.Controls.Add(this.rbPharma_TypeSousTraite);
            this.gbPharma.Controls.Add(this.rbPharma_TypeInterne);
            this.gbPharma.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbPharma.Location = new System.Drawing.Point(5, 115);
            this.gbPharma.Name = "gbPharma";
            this.gbPharma.Size = new System.Drawing.Size(632, 94);
            this.gbPharma.TabIndex = 3;
            this.gbPharma.TabStop = false;
            this.gbPharma.Text = "Typage « Pharmacie » :";
            // 
            // rbPharma_TypeGroupement
            // 
            this.rbPharma_TypeGroupement.AutoSize = true;
            this.rbPharma_TypeGroupement.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbPharma_TypeGroupement.Location = new System.Drawing.Point(32, 66);
            this.rbPharma_TypeGroupement.Name = "rbPharma_TypeGroupement";
            this.rbPharma_TypeGroupement.Size = new System.Drawing.Size(84, 17);
            this.rbPharma_TypeGroupement.TabIndex = 4;
            this.rbPharma_TypeGroupement.TabStop = true;
            this.rbPharma_TypeGroupement.Text = "Groupement";
            this.rbPharma_TypeGroupement.UseVisualStyleBackColor = true;
            // 
            // rbPharma_TypeSousTraite
            // 
            this.rbPharma_TypeSousTraite.AutoSize = true;
            this.rbPharma_TypeSousTraite.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbPharma_TypeSousTraite.Location = new System.Drawing.Point(32, 44);
            this.rbPharma_TypeSousTraite.Name = "rbPharma_TypeSousTraite";
            this.rbPharma_TypeSousTraite.Size = new System.Drawing.Size(84, 17);
            this.rbPharma_TypeSousTraite.TabIndex = 1;
            this.rbPharma_TypeSousTraite.TabStop = true;
            this.rbPharma_TypeSousTraite.Text = "Sous-traitée";
            this.rbPharma_TypeSousTraite.UseVisualStyleBackColor = true;
            // 
            // rbPharma_TypeInterne
            // 
            this.rbPharma_TypeInterne.AutoSize = true;
            this.rbPharma_TypeInterne.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbPharma_TypeInterne.Location = new System.Drawing.Point(32, 22);
            this.rbPharma_TypeInterne.Name = "rbPharma_TypeInterne";
            this.rbPharma_TypeInterne.Size = new System.Drawing.Size(61, 17);
            this.rbPharma_TypeInterne.TabIndex = 0;
            this.rbPharma_TypeInterne.TabStop = true;
            this.rbPharma_TypeInterne.Text = "Interne";
            this.rbPharma_TypeInterne.UseVisualStyleBackColor = true;
            // 
            // gbSteril
            // 
            this.gbSteril.Controls.Add(this.rbSteril_TypeGroupement);
            this.gbSteril.Controls.Add(this.rbSteril_TypeSousTraite);
            this.gbSteril.Controls.Add(this.rbSteril_TypeInterne);
            this.gbSteril.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbSteril.Location = new System.Drawing.Point(5, 1);
            this.gbSteril.Name = "gbSteril";
            this.gbSteril.Size = new System.Drawing.Size(632, 95);
            this.gbSteril.TabIndex = 2;
            this.gbSteril.TabStop = false;
            this.gbSteril.Text = "Typage « Stérilisation » :";
            // 
            // rbSteril_TypeGroupement
            // 
            this.rbSteril_TypeGroupement.AutoSize = true;
            this.rbSteril_TypeGroupement.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbSteril_TypeGroupement.Location = new System.Drawing.Point(32, 66);
            this.rbSteril_TypeGroupement.Name = "rbSteril_TypeGroupement";
            this.rbSteril_TypeGroupement.Size = new System.Drawing.Size(84, 17);
            this.rbSteril_TypeGroupement.TabIndex = 4;
            this.rbSteril_TypeGroupement.TabStop = true;
            this.rbSteril_TypeGroupement.Text = "Groupement";
            this.rbSteril_TypeGroupement.UseVisualStyleBackColor = true;
            // 
            // rbSteril_TypeSousTraite
            // 
            this.rbSteril_TypeSousTraite.AutoSize = true;
            this.rbSteril_TypeSousTraite.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbSteril_TypeSousTraite.Location = new System.Drawing.Point(32, 44);
            this.rbSteril_TypeSousTraite.Name = "rbSteril_TypeSousTraite";
            this.rbSteril_TypeSousTraite.Size = new System.Drawing.Size(84, 17);
            this.rbSteril_TypeSousTraite.TabIndex = 1;
            this.rbSteril_TypeSousTraite.TabStop = true;
            this.rbSteril_TypeSousTraite.Text = "Sous-traitée";
            this.rbSteril_TypeSousTraite.UseVisualStyleBackColor = true;
            // 
            // rbSteril_TypeInterne
            // 
            this.rbSteril_TypeInterne.AutoSize = true;
            this.rbSteril_TypeInterne.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbSteril_TypeInterne.Location = new System.Drawing.Point(32, 22);
            this.rbSteril_TypeInterne.Name = "rbSteril_TypeInterne";
            this.rbSteril_TypeInterne.Size = new System.Drawing.Size(61, 17);
            this.rbSteril_TypeInterne.TabIndex = 0;
            this.rbSteril_TypeInterne.TabStop = true;
            this.rbSteril_TypeInterne.Text = "Interne";
            this.rbSteril_TypeInterne.UseVisualStyleBackColor = true;
            // 
            // ucLM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelSousEcran);
            this.Controls.Add(this.ucSAListCheckBox1);
            this.Name = "ucLM";
            this.Size = new System.Drawing.Size(811, 668);
            this.Load += new EventHandler(this.ucLM_Load);
            this.panelSousEcran.ResumeLayout(false);
            this.panelSousEcran.PerformLayout();
            this.gbPharma.ResumeLayout(false);
            this.gbPharma.PerformLayout();
            this.gbSteril.ResumeLayout(false);
            this.gbSteril.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Code généré par le Concepteur

    }
}
