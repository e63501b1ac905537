#region Using Directives
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
#endregion

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Codes officiels d'une famille de sections en liste à cocher : un code coché est une section
    /// de l'établissement courant (SABAseSrv). Enregistrer garde les coches, Importer les remplace
    /// par celles d'un fichier (un code par ligne).
    /// </summary>
    public partial class ucSAListCheckBox : ucMessage
    {
        /// <summary>
        /// Méthode appelée après chaque coche ou décoche, et après le chargement.
        /// </summary>
        public delegate void DelegClickCoche();

        /// <summary>
        /// Vrai pendant que ChargerEcran remplit la liste : ses coches ne sont pas une saisie.
        /// </summary>
        bool _chargementEnCours;

        SABase.enumTypeSA _nomTableSAGere;
        public SABase.enumTypeSA NomTableSAGere
        {
            get { return this._nomTableSAGere; }
            set { this._nomTableSAGere = value; }
        }

        /// <summary>
        /// Titre affiché au-dessus de la liste (le Text de l'écran).
        /// </summary>
        public string TitreEcran
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public string TexteMessageInfo
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        bool _boutonImporterDispo;
        public bool BoutonImporterDispo
        {
            get { return this._boutonImporterDispo; }
            set
            {
                this._boutonImporterDispo = value;
                btImporter.Visible = value;
            }
        }

        bool _boutonEnregistementDispo = true;
        public bool BoutonEnregistementDispo
        {
            get { return this._boutonEnregistementDispo; }
            set
            {
                this._boutonEnregistementDispo = value;
                btEnregistrer.Visible = value;
            }
        }

        public bool BoutonsActionsEnabled
        {
            get { return btEnregistrer.Enabled; }
            set
            {
                btEnregistrer.Enabled = value;
                btImporter.Enabled = value;
            }
        }

        public override bool BoutonsActionsVisibles
        {
            get { return base.BoutonsActionsVisibles; }
            set
            {
                base.BoutonsActionsVisibles = value;
                pnBoutons.Visible = value;
            }
        }

        /// <summary>
        /// Les codes cochés sont listés avant les autres.
        /// </summary>
        bool _trierSelectionEnPremier;
        public bool TrierSelectionEnPremier
        {
            get { return this._trierSelectionEnPremier; }
            set { this._trierSelectionEnPremier = value; }
        }

        /// <summary>
        /// Une colonne donne le traitement de chaque code dans le classeur (InfoRTC).
        /// </summary>
        bool _afficherColonneInfo;
        public bool AfficherColonneInfo
        {
            get { return this._afficherColonneInfo; }
            set { this._afficherColonneInfo = value; }
        }

        public ListView ListeViewSAPublic
        {
            get { return lvSA; }
        }

        DelegClickCoche _methodeClickCoche;
        public DelegClickCoche MethodeClickCoche
        {
            get { return this._methodeClickCoche; }
            set { this._methodeClickCoche = value; }
        }

        /// <summary>
        /// La famille est donnée ensuite par NomTableSAGere ; la liste se remplit au chargement.
        /// </summary>
        public ucSAListCheckBox()
        {
            InitializeComponent();
        }

        public ucSAListCheckBox(SABase.enumTypeSA typeSA, string titre)
            : this()
        {
            _nomTableSAGere = typeSA;
            TitreEcran = titre;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            lblTitre.Text = Text.Trim();
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Codes officiels à lister : par défaut toute la liste officielle de la famille.
        /// </summary>
        protected virtual List<LibelleOfficiel> ObtenirLibelleOfficielAAfficher()
        {
            return new SABAseSrv(_nomTableSAGere).ObtenirLibellesSAOfficiel();
        }

        /// <summary>
        /// Liste les codes officiels, cochés quand l'établissement courant les a. L'état des
        /// boutons, de la liste et du texte d'information reste celui que l'écran a fixé.
        /// </summary>
        public override void ChargerEcran()
        {
            _chargementEnCours = true;
            try
            {
                List<string> codesCoches = new List<string>();
                if (Etat.Etablissement != null)
                {
                    foreach (SABase sa in new SABAseSrv(_nomTableSAGere).ObtenirLesSA())
                    {
                        codesCoches.Add(sa.CodeSASaisi);
                    }
                }

                List<ListViewItem> elements = new List<ListViewItem>();
                foreach (LibelleOfficiel libelle in ObtenirLibelleOfficielAAfficher())
                {
                    ListViewItem element = new ListViewItem(libelle.Code);
                    element.SubItems.Add(libelle.Libelle);
                    element.SubItems.Add(libelle.InfoRTC);
                    element.Checked = codesCoches.Contains(libelle.Code);
                    elements.Add(element);
                }
                if (_trierSelectionEnPremier)
                {
                    List<ListViewItem> triee = elements.FindAll(delegate(ListViewItem element) { return element.Checked; });
                    triee.AddRange(elements.FindAll(delegate(ListViewItem element) { return !element.Checked; }));
                    elements = triee;
                }

                lvSA.BeginUpdate();
                lvSA.Items.Clear();
                lvSA.Columns.Clear();
                lvSA.Columns.Add(colCode);
                lvSA.Columns.Add(colLibelle);
                if (_afficherColonneInfo)
                {
                    lvSA.Columns.Add(colInfo);
                }
                lvSA.Items.AddRange(elements.ToArray());
                colLibelle.Width = lvSA.ClientSize.Width - colCode.Width - (_afficherColonneInfo ? colInfo.Width : 0) - 25;
                lvSA.EndUpdate();

                // La liste prend la hauteur de ses lignes (au plus 420 points), les boutons suivent.
                lvSA.Height = Math.Min(Math.Max(elements.Count, 3) * (lvSA.Font.Height + 6) + 30, 420);
                pnBoutons.Top = lvSA.Bottom + 8;
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
            finally
            {
                _chargementEnCours = false;
            }
            if (_methodeClickCoche != null)
            {
                _methodeClickCoche();
            }
        }

        /// <summary>
        /// Les codes cochés deviennent les sections de l'établissement courant.
        /// </summary>
        public override bool EnregistrerSaisie()
        {
            SABAseSrv saSrv = new SABAseSrv(_nomTableSAGere);
            Requetes.ExecuterEnTransaction(delegate
            {
                saSrv.SupprimerParIdEtablissement(Etat.Etablissement.Id);
                foreach (ListViewItem element in lvSA.CheckedItems)
                {
                    saSrv.Enregistrer(new SABase(element.Text, "", "") { IdEtab = Etat.Etablissement.Id });
                }
            });
            return base.EnregistrerSaisie();
        }

        private void lvSA_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (_chargementEnCours)
            {
                return;
            }
            Etat.ModifEnCours = true;
            if (_methodeClickCoche != null)
            {
                _methodeClickCoche();
            }
        }

        private void btEnregistrer_Click(object sender, EventArgs e)
        {
            EnregistrerDepuisBouton(btEnregistrer);
        }

        /// <summary>
        /// Import d'un fichier d'un code par ligne : sans erreur les coches sont remplacées, sinon
        /// les lignes refusées sont montrées et rien ne change.
        /// </summary>
        private void btImporter_Click(object sender, EventArgs e)
        {
            try
            {
                string fichier = ChoisirFichierSections();
                if (fichier == null)
                {
                    return;
                }
                dsControle rapport = new SABAseSrv(_nomTableSAGere).ImporterSABaseListCheckBox(fichier, false);
                if (MontrerRapportImportRefuse(rapport))
                {
                    return;
                }
                ChargerEcran();
                Etat.ModifEnCours = false;
                MessageEnc.MesssageToolTip("", "Import effectué avec succès", btImporter);
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }
    }
}
