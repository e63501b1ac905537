#region Using Directives
using System;
using System.IO;
using System.Windows.Forms;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
#endregion

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Identification des établissements : la liste (FINESS, raison sociale, année), le choix de
    /// l'établissement courant, la saisie d'un établissement (création, modification, changement
    /// de n° FINESS), sa duplication sur l'année suivante, sa suppression et l'import d'un fichier
    /// d'identification (.rtc). Seul écran accessible sans établissement courant.
    /// </summary>
    public partial class ucIdentification : cadreBase
    {
        EtablissementSrv _etabSrv = new EtablissementSrv();

        /// <summary>
        /// Etablissement de la zone de saisie, tel qu'enregistré (Id -1 : nouvel établissement).
        /// </summary>
        EtablissementBase _etabEnCours = new EtablissementBase();

        /// <summary>
        /// Vrai pendant que le code remplit la liste ou y place la sélection.
        /// </summary>
        bool _chargementListe;

        public ucIdentification()
        {
            InitializeComponent();
            this.Text = "Identification de l'établissement";

            // Dans l'ordre des valeurs de EtablissementBase.EnumStatutEtab.
            cbStatut.Items.Add("Privé non lucratif ex-DG / DAF");
            cbStatut.Items.Add("Public ex-DG / DAF");
            cbStatut.Items.Add("Privé lucratif ex-OQN / OQN");
            cbStatut.Items.Add("Privé non lucratif ex-OQN / OQN");
            GererEtatModif(gbIdentification);
        }

        public override void ChargerEcran()
        {
            try
            {
                ChargerListe(Etat.Etablissement != null ? Etat.Etablissement.Id : -1);
            }
            catch (Exception e)
            {
                TraiterErreur(e);
            }
        }

        /// <summary>
        /// Remplit la liste des établissements et affiche dans la zone de saisie celui d'Id idEtab
        /// (le premier s'il n'y est pas, un nouvel établissement si la liste est vide).
        /// </summary>
        private void ChargerListe(long idEtab)
        {
            EtablissementBase aAfficher = null;
            _chargementListe = true;
            lvEtablissements.Items.Clear();
            foreach (EtablissementBase etab in _etabSrv.ObtenirLesEtablissements())
            {
                ListViewItem ligne = lvEtablissements.Items.Add(etab.Finess);
                ligne.SubItems.Add(etab.RaisonSociale);
                ligne.SubItems.Add(etab.Annee.ToString());
                ligne.SubItems.Add(Etat.Etablissement != null && Etat.Etablissement.Id == etab.Id ? "Oui" : "");
                ligne.Tag = etab;
                if (aAfficher == null || etab.Id == idEtab)
                    aAfficher = etab;
            }
            _chargementListe = false;
            AfficherEtablissement(aAfficher ?? new EtablissementBase { Annee = Etat.Annee });
        }

        /// <summary>
        /// Affiche l'établissement dans la zone de saisie et sélectionne sa ligne (aucune pour un
        /// nouvel établissement) ; l'affichage n'est pas une saisie.
        /// </summary>
        private void AfficherEtablissement(EtablissementBase etab)
        {
            _etabEnCours = etab;
            _chargementListe = true;
            foreach (ListViewItem ligne in lvEtablissements.Items)
            {
                ligne.Selected = ((EtablissementBase)ligne.Tag).Id == etab.Id && etab.Id != -1;
            }
            _chargementListe = false;

            txtFiness.Text = etab.Finess;
            txtRaisonSociale.Text = etab.RaisonSociale;
            nudAnnee.Value = etab.Annee;
            cbStatut.SelectedIndex = (int)etab.StatutEtab;
            chkSanitaireMCO.Checked = etab.SanitaireMCO == true;
            chkSanitaireSSR.Checked = etab.SanitaireSSR == true;
            chkSanitaireHAD.Checked = etab.SanitaireHAD == true;
            chkSanitairePSY.Checked = etab.SanitairePSY == true;
            chkEncMCO.Checked = etab.EncMCO == true;
            chkEncSSR.Checked = etab.EncSSR == true;
            chkEncHAD.Checked = etab.EncHAD == true;
            chkMontantParCpte.Checked = etab.MontantParCpte == true;
            Etat.ModifEnCours = false;
        }

        /// <summary>
        /// L'établissement devient l'établissement courant (aucun pour null) : il est retenu pour le
        /// prochain démarrage ("FINESS_année", que lit Program.InitBaseEtPatch), la liste, le titre
        /// de la fenêtre principale et les icônes du menu le suivent.
        /// </summary>
        internal void SelectionnerEtablissement(EtablissementBase etab, bool afficherMessage)
        {
            Etat.Etablissement = etab;
            new ParamSrv().Enregistrer_FinessEtabCourant(etab != null ? etab.Finess + "_" + etab.Annee : "");
            ChargerListe(etab != null ? etab.Id : -1);
            frmPrincipale fenetre = ParentForm as frmPrincipale;
            if (fenetre != null)
            {
                fenetre.SelectionEtablissement(afficherMessage);
                fenetre.GererAffichageMenu();
            }
        }

        #region Saisie
        public override bool VerifierSaisie()
        {
            string message = null;
            if (txtFiness.Text.Trim() == "")
            {
                message = "Le n° FINESS est obligatoire.";
            }
            else if (txtRaisonSociale.Text.Trim() == "")
            {
                message = "La raison sociale est obligatoire.";
            }
            else
            {
                EtablissementBase existant = _etabSrv.ObtenirUnEtablissement(txtFiness.Text.Trim(), (int)nudAnnee.Value);
                if (existant != null && existant.Id != _etabEnCours.Id)
                    message = "L'établissement de n° FINESS " + existant.Finess + " existe déjà pour l'année " + existant.Annee + ".";
            }
            if (message != null)
                MessageEnc.MessageInfo(this.Text, message);
            return message == null;
        }

        /// <summary>
        /// Enregistre la zone de saisie. Un changement de n° FINESS renomme d'abord le répertoire
        /// de l'établissement (ModifierFiness), puis la ligne de l'établissement prend le nouveau
        /// n°. L'établissement courant suit ce qui est enregistré.
        /// </summary>
        public override bool EnregistrerSaisie()
        {
            if (!VerifierSaisie())
                return false;

            EtablissementBase etab = new EtablissementBase();
            etab.Id = _etabEnCours.Id;
            etab.TypeLogiciel = _etabEnCours.TypeLogiciel;
            etab.Finess = txtFiness.Text.Trim();
            etab.RaisonSociale = txtRaisonSociale.Text.Trim();
            etab.Annee = (int)nudAnnee.Value;
            etab.StatutEtab = (EtablissementBase.EnumStatutEtab)cbStatut.SelectedIndex;
            etab.SanitaireMCO = chkSanitaireMCO.Checked;
            etab.SanitaireSSR = chkSanitaireSSR.Checked;
            etab.SanitaireHAD = chkSanitaireHAD.Checked;
            etab.SanitairePSY = chkSanitairePSY.Checked;
            etab.EncMCO = chkEncMCO.Checked;
            etab.EncSSR = chkEncSSR.Checked;
            etab.EncHAD = chkEncHAD.Checked;
            etab.MontantParCpte = chkMontantParCpte.Checked;

            if (etab.Id != -1 && etab.Finess != _etabEnCours.Finess)
                _etabSrv.ModifierFiness(etab.Finess, _etabEnCours);
            _etabSrv.Enregistrer(etab);
            if (etab.Id == -1)
                etab.Id = _etabSrv.DerniereSequence();

            _etabEnCours = etab;
            Etat.ModifEnCours = false;
            if (Etat.Etablissement != null && Etat.Etablissement.Id == etab.Id)
                SelectionnerEtablissement(etab, false);
            return true;
        }

        public override void AnnulerSaisie()
        {
            AfficherEtablissement(_etabEnCours);
        }

        /// <summary>
        /// Avant de quitter la saisie en cours : propose de l'enregistrer, sinon l'abandonne ; faux
        /// quand elle n'a pas pu être enregistrée.
        /// </summary>
        private bool QuitterSaisie()
        {
            if (Etat.ModifEnCours && MessageEnc.MessageAsk("Information", "Voulez vous enregistrer les dernières modifications ?"))
                return EnregistrerSaisie();
            AnnulerSaisie();
            return true;
        }
        #endregion

        /// <summary>
        /// Importe le fichier d'identification (.rtc) : l'établissement qu'il identifie (créé s'il
        /// n'existe pas), puis le paramétrage qu'il porte. L'établissement devient l'établissement
        /// courant, dont l'utilisateur vérifie ensuite les sections. Rend le rapport d'import, null
        /// quand le fichier ne porte pas de paramétrage.
        /// </summary>
        internal frmRapport ImporterIdentification(string fichier)
        {
            FileInfo dataZip = null;
            EtablissementBase etab = _etabSrv.ImporterIdentificationEtablissement(fichier, ref dataZip);
            dsControle rapport = dataZip != null ? _etabSrv.ImporterParametrage(dataZip, etab) : null;
            SelectionnerEtablissement(etab, rapport == null);
            return rapport != null ? new frmRapport("Import du fichier d'identification", rapport) : null;
        }

        #region Evénements
        private void lvEtablissements_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (_chargementListe || lvEtablissements.SelectedItems.Count != 1)
                    return;
                long idChoisi = ((EtablissementBase)lvEtablissements.SelectedItems[0].Tag).Id;
                // Une saisie qui ne peut pas être enregistrée reste affichée, avec sa ligne.
                if (QuitterSaisie())
                    ChargerListe(idChoisi);
                else
                    AfficherEtablissement(_etabEnCours);
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btSelectionner_Click(object sender, EventArgs e)
        {
            try
            {
                if (QuitterSaisie() && _etabEnCours.Id != -1)
                    SelectionnerEtablissement(_etabEnCours, true);
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btNouveau_Click(object sender, EventArgs e)
        {
            try
            {
                if (QuitterSaisie())
                {
                    AfficherEtablissement(new EtablissementBase { Annee = Etat.Annee });
                    txtFiness.Focus();
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btDupliquer_Click(object sender, EventArgs e)
        {
            try
            {
                if (QuitterSaisie() && _etabEnCours.Id != -1)
                {
                    int anneeCopie = _etabEnCours.Annee + 1;
                    if (_etabSrv.ObtenirUnEtablissement(_etabEnCours.Finess, anneeCopie) != null)
                        throw new ArcanhInfoException("L'établissement de n° FINESS " + _etabEnCours.Finess + " existe déjà pour l'année " + anneeCopie + ".", "Duplication de l'établissement");
                    ChargerListe(_etabSrv.DupliquerEtablissement(_etabEnCours, anneeCopie).Id);
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btSupprimer_Click(object sender, EventArgs e)
        {
            try
            {
                if (_etabEnCours.Id != -1 && MessageEnc.MessageAsk("Suppression de l'établissement", "Voulez-vous supprimer l'établissement « " + _etabEnCours.RaisonSociale
                    + " » (FINESS " + _etabEnCours.Finess + ", année " + _etabEnCours.Annee + ") et toutes ses données ?"))
                {
                    _etabSrv.SupprimerEtablissement(_etabEnCours);
                    if (Etat.Etablissement != null && Etat.Etablissement.Id == _etabEnCours.Id)
                        SelectionnerEtablissement(null, false);
                    ChargerEcran();
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btImporter_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dialogue = new OpenFileDialog())
                {
                    dialogue.Title = "Import Identification établissement";
                    dialogue.Filter = "Fichier d'identification (*.rtc)|*.rtc";
                    if (QuitterSaisie() && dialogue.ShowDialog(this) == DialogResult.OK)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        frmRapport rapport = ImporterIdentification(dialogue.FileName);
                        Cursor.Current = Cursors.Default;
                        if (rapport != null)
                            rapport.ShowDialog(this);
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                AfficherErreur(ex);
                // L'établissement du fichier a pu être créé avant l'erreur.
                ChargerEcran();
            }
        }

        private void btValider_Click(object sender, EventArgs e)
        {
            try
            {
                if (EnregistrerSaisie())
                    ChargerListe(_etabEnCours.Id);
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btAnnuler_Click(object sender, EventArgs e)
        {
            AnnulerSaisie();
        }
        #endregion
    }
}
