#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
#endregion

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Sections d'une famille saisies en liste : code officiel, suffixe, libellé et les champs
    /// propres à la famille (AjouterChampFamille). Ajouter, Modifier et Supprimer changent la liste
    /// de l'écran, Enregistrer la garde ; Importer ajoute ou remplace les sections par celles d'un
    /// fichier. Ce qui est refusé l'est par le contrôle de l'import du service de la famille, passé
    /// sur la liste écrite au format de son fichier. Par défaut le service est un SA_Std_Srv ; un
    /// écran dont le service en diffère redéfinit les membres virtuels.
    /// </summary>
    public partial class ucSAListeSaisie : ucMessage
    {
        /// <summary>
        /// Fichier de travail où la liste est écrite pour le contrôle.
        /// </summary>
        const string FICHIER_SAISIE = "SA_SAISIE_TEMP.txt";

        SA_Std_Srv _saStdSrv;

        /// <summary>
        /// Les sections de l'écran (celles de la liste, dans son ordre), les codes officiels (ordre
        /// de cbCode) et les listes de saisie des champs de la famille (null pour un champ affiché
        /// seulement).
        /// </summary>
        List<SABase> _sections = new List<SABase>();
        List<LibelleOfficiel> _libelles = new List<LibelleOfficiel>();
        List<ComboBox> _champsFamille = new List<ComboBox>();

        /// <summary>
        /// saStdSrv : service de la famille, null quand l'écran redéfinit les membres virtuels.
        /// </summary>
        public ucSAListeSaisie(SA_Std_Srv saStdSrv, string titre)
        {
            InitializeComponent();
            lblMessage.Text = "Ajouter, Modifier et Supprimer changent la liste, Enregistrer la garde.";
            _saStdSrv = saStdSrv;
            Text = titre;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            lblTitre.Text = Text.Trim();
            base.OnTextChanged(e);
        }

        #region Membres propres à chaque famille
        /// <summary>
        /// Sections enregistrées de l'établissement courant.
        /// </summary>
        protected virtual List<SABase> ObtenirLesSections()
        {
            return _saStdSrv.ObtenirLesSAStd();
        }

        /// <summary>
        /// Codes officiels proposés.
        /// </summary>
        protected virtual List<LibelleOfficiel> ObtenirLibellesOfficiels()
        {
            return _saStdSrv.ObtenirLibellesOfficiel();
        }

        protected virtual SABase NouvelleSection()
        {
            return new SABase();
        }

        /// <summary>
        /// La section en ligne du fichier d'import de la famille.
        /// </summary>
        protected virtual string LigneFichier(SABase sa)
        {
            return sa.RacineSA + ";" + sa.SuffixeSaisi + ";" + sa.LibelleSaisi;
        }

        /// <summary>
        /// Import par le service : contrôle du fichier, puis insertion quand il n'a pas d'erreur
        /// (après suppression des sections de l'établissement quand ecraser).
        /// </summary>
        protected virtual dsControle ImporterFichier(string fichier, bool ecraser)
        {
            return _saStdSrv.ImporterSA(fichier, ecraser, false);
        }

        /// <summary>
        /// Textes des champs de la famille pour la section, dans l'ordre de AjouterChampFamille.
        /// </summary>
        protected virtual string[] ValeursFamille(SABase sa)
        {
            return new string[0];
        }

        /// <summary>
        /// Donne à la section le choix fait (index, -1 sans choix) dans la liste du champ.
        /// </summary>
        protected virtual void AffecterChoixFamille(SABase sa, int champ, int choix)
        {
        }

        /// <summary>
        /// Champ propre à la famille : une colonne de la liste et, quand il a des choix, une liste
        /// de saisie.
        /// </summary>
        protected void AjouterChampFamille(string titre, params string[] choix)
        {
            int largeur = TextRenderer.MeasureText(titre, lvSA.Font).Width;
            foreach (string texte in choix)
            {
                largeur = Math.Max(largeur, TextRenderer.MeasureText(texte, lvSA.Font).Width);
            }
            lvSA.Columns.Add(titre, largeur + 12);
            ComboBox liste = null;
            if (choix.Length > 0)
            {
                Label libelle = new Label();
                libelle.AutoSize = true;
                libelle.Margin = new Padding(0, 6, 3, 0);
                libelle.Text = titre + " :";
                liste = new ComboBox();
                liste.DropDownStyle = ComboBoxStyle.DropDownList;
                liste.Width = largeur + 30;
                liste.Items.AddRange(choix);
                pnChampsFamille.Controls.Add(libelle);
                pnChampsFamille.Controls.Add(liste);
            }
            _champsFamille.Add(liste);
        }
        #endregion

        #region Saisie
        public override void ChargerEcran()
        {
            try
            {
                lblErreur.Text = "";
                if (Etat.Etablissement == null)
                {
                    return;
                }
                _libelles = ObtenirLibellesOfficiels();
                cbCode.Items.Clear();
                foreach (LibelleOfficiel libelle in _libelles)
                {
                    cbCode.Items.Add(libelle.Code + " - " + libelle.Libelle);
                }
                _sections = ObtenirLesSections();
                AfficherSections(-1);
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        /// <summary>
        /// Garde la liste de l'écran : elle remplace les sections enregistrées quand le contrôle du
        /// service l'accepte ; sinon ses erreurs sont montrées et rien ne change.
        /// </summary>
        public override bool EnregistrerSaisie()
        {
            if (MontrerErreurs(Controler(_sections, true), 0))
            {
                return false;
            }
            ChargerEcran();
            return base.EnregistrerSaisie();
        }

        /// <summary>
        /// Ecrit la liste au format du fichier d'import de la famille et la passe à l'import du
        /// service, qui remplace les sections de l'établissement quand il ne trouve pas d'erreur.
        /// Le tout se fait dans une transaction, annulée quand la liste n'est que contrôlée.
        /// </summary>
        dsControle Controler(List<SABase> liste, bool enregistrer)
        {
            Directory.CreateDirectory(Etat.CheminTravailEtab);
            string fichier = Etat.CheminTravailEtab + FICHIER_SAISIE;
            using (StreamWriter ecrivain = new StreamWriter(fichier, false, Encoding.Default))
            {
                foreach (SABase sa in liste)
                {
                    ecrivain.WriteLine(LigneFichier(sa));
                }
            }
            dsControle rapport = null;
            Etat.BaseArcanh.DemarrerTransaction();
            try
            {
                rapport = ImporterFichier(fichier, true);
            }
            finally
            {
                if (enregistrer && rapport != null && rapport.ERREUR.Rows.Count == 0)
                {
                    Etat.BaseArcanh.ValiderTransaction();
                }
                else
                {
                    Etat.BaseArcanh.AnnulerTransaction();
                }
                File.Delete(fichier);
            }
            return rapport;
        }

        /// <summary>
        /// Montre sous la liste les erreurs du contrôle, celles de la ligne donnée (toutes pour 0) ;
        /// vrai quand il y en a.
        /// </summary>
        bool MontrerErreurs(dsControle rapport, int ligne)
        {
            StringBuilder texte = new StringBuilder();
            foreach (dsControle.ERREURRow erreur in rapport.ERREUR.Rows)
            {
                if (ligne == 0 || erreur.NumeroLigne == ligne)
                {
                    texte.AppendLine((ligne == 0 ? "Ligne " + erreur.NumeroLigne + " : " : "") + erreur.NomControle);
                }
            }
            lblErreur.Text = texte.ToString();
            return texte.Length > 0;
        }

        void AfficherSections(int selection)
        {
            lvSA.BeginUpdate();
            lvSA.Items.Clear();
            foreach (SABase sa in _sections)
            {
                ListViewItem element = new ListViewItem(sa.RacineSA);
                element.SubItems.Add(sa.SuffixeSaisi);
                element.SubItems.Add(sa.LibelleSaisi);
                foreach (string valeur in ValeursFamille(sa))
                {
                    element.SubItems.Add(valeur);
                }
                lvSA.Items.Add(element);
            }
            lvSA.EndUpdate();
            if (selection >= 0)
            {
                lvSA.Items[selection].Selected = true;
                lvSA.EnsureVisible(selection);
            }
            lvSA_SelectedIndexChanged(lvSA, EventArgs.Empty);
        }

        /// <summary>
        /// La saisie est donnée à sa, qui est dans liste ; la liste devient celle de l'écran quand
        /// le contrôle du service ne trouve pas d'erreur sur la ligne de sa.
        /// </summary>
        void Appliquer(List<SABase> liste, SABase sa)
        {
            if (cbCode.SelectedIndex >= 0)
            {
                sa.LibOfficiel = _libelles[cbCode.SelectedIndex];
                sa.RacineSA = sa.LibOfficiel.Code;
            }
            sa.SuffixeSaisi = txtSuffixe.Text.Trim();
            sa.LibelleSaisi = txtLibelle.Text.Trim();
            for (int champ = 0; champ < _champsFamille.Count; champ++)
            {
                if (_champsFamille[champ] != null)
                {
                    AffecterChoixFamille(sa, champ, _champsFamille[champ].SelectedIndex);
                }
            }
            int index = liste.IndexOf(sa);
            if (MontrerErreurs(Controler(liste, false), index + 1))
            {
                return;
            }
            _sections = liste;
            Etat.ModifEnCours = true;
            AfficherSections(index);
        }
        #endregion

        #region Evénements
        /// <summary>
        /// La section choisie est montrée dans les champs de saisie.
        /// </summary>
        private void lvSA_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool choisie = lvSA.SelectedIndices.Count > 0;
            btModifier.Enabled = choisie;
            btSupprimer.Enabled = choisie;
            if (!choisie)
            {
                return;
            }
            SABase sa = _sections[lvSA.SelectedIndices[0]];
            cbCode.SelectedIndex = _libelles.FindIndex(delegate(LibelleOfficiel libelle) { return libelle.Code == sa.RacineSA; });
            txtSuffixe.Text = sa.SuffixeSaisi;
            txtLibelle.Text = sa.LibelleSaisi;
            string[] valeurs = ValeursFamille(sa);
            for (int champ = 0; champ < _champsFamille.Count; champ++)
            {
                if (_champsFamille[champ] != null)
                {
                    PositionneListeParLibelle(_champsFamille[champ], valeurs[champ]);
                }
            }
        }

        private void btAjouter_Click(object sender, EventArgs e)
        {
            try
            {
                List<SABase> liste = new List<SABase>(_sections);
                liste.Add(NouvelleSection());
                Appliquer(liste, liste[liste.Count - 1]);
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btModifier_Click(object sender, EventArgs e)
        {
            try
            {
                List<SABase> liste = new List<SABase>(_sections);
                int index = lvSA.SelectedIndices[0];
                liste[index] = NouvelleSection();
                Appliquer(liste, liste[index]);
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btSupprimer_Click(object sender, EventArgs e)
        {
            _sections.RemoveAt(lvSA.SelectedIndices[0]);
            Etat.ModifEnCours = true;
            lblErreur.Text = "";
            AfficherSections(-1);
        }

        private void btEnregistrer_Click(object sender, EventArgs e)
        {
            EnregistrerDepuisBouton(btEnregistrer);
        }

        /// <summary>
        /// La saisie en cours est d'abord gardée. Un fichier avec une erreur n'est pas importé : son
        /// rapport est montré.
        /// </summary>
        private void btImporter_Click(object sender, EventArgs e)
        {
            try
            {
                if (Etat.ModifEnCours && !EnregistrerSaisie())
                {
                    return;
                }
                string fichier = ChoisirFichierSections();
                if (fichier == null)
                {
                    return;
                }
                bool ecraser = MessageEnc.MessageAsk("Importer les sections", "Les sections du fichier remplacent-elles celles de l'établissement ?\n(Non : elles s'y ajoutent.)");
                dsControle rapport = ImporterFichier(fichier, ecraser);
                ChargerEcran();
                if (MontrerRapportImportRefuse(rapport))
                {
                    return;
                }
                MessageEnc.MesssageToolTip("", "Import effectué avec succès", btImporter);
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }
        #endregion
    }
}
