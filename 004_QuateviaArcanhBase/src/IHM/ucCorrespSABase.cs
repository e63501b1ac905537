#region Using Directives
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Domaine.Utils;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
#endregion

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Correspondance des sections : chaque code de l'année précédente de l'établissement courant
    /// (TranscodageSrv) reçoit un code de l'année choisi parmi ListeNouveauCodesSA, que l'écran
    /// dérivé remplit avant d'appeler ce ChargerEcran.
    /// </summary>
    public partial class ucCorrespSABase : ucMessage
    {
        TranscodageSrv _transcodageSrv = new TranscodageSrv();

        /// <summary>
        /// Les anciens codes, et pour chacun la liste de choix de son nouveau code (même ordre).
        /// </summary>
        List<SABase> _anciensCodes = new List<SABase>();
        List<SABase> _nouveauxCodesProposes = new List<SABase>();
        List<ComboBox> _listesChoix = new List<ComboBox>();

        /// <summary>
        /// L'écran a été chargé (il l'est par ControlerCorrespSaisie s'il n'a jamais été affiché).
        /// </summary>
        bool _ecranCharge;

        List<SABase> _listeNouveauCodesSA;
        public List<SABase> ListeNouveauCodesSA
        {
            get { return this._listeNouveauCodesSA; }
            set { this._listeNouveauCodesSA = value; }
        }

        public ucCorrespSABase()
        {
            InitializeComponent();
            Text = "Correspondance des sections d'analyse";
        }

        /// <summary>
        /// Une ligne par ancien code : son code et son libellé, et la liste des nouveaux codes où
        /// la correspondance enregistrée est choisie.
        /// </summary>
        public override void ChargerEcran()
        {
            try
            {
                lblTitre.Text = Text + " " + (Etat.Annee - 1) + " - " + Etat.Annee;
                lblMessage.Text = "Choisissez pour chaque section " + (Etat.Annee - 1) + " la section " + Etat.Annee + " qui lui correspond.";
                _nouveauxCodesProposes = new List<SABase>(_listeNouveauCodesSA ?? new List<SABase>());
                Dictionary<string, string> correspEnregistrees = new Dictionary<string, string>();
                foreach (CorrespAANA corresp in _transcodageSrv.ObtenirLesCorrespAANA())
                {
                    correspEnregistrees[corresp.CodeAncien] = corresp.CodeNouveau;
                }

                pnCorresp.SuspendLayout();
                pnCorresp.Controls.Clear();
                _listesChoix.Clear();
                _anciensCodes = _transcodageSrv.ObtenirAnciensCodesSA();
                for (int i = 0; i < _anciensCodes.Count; i++)
                {
                    Label libelle = new Label();
                    libelle.AutoEllipsis = true;
                    libelle.Location = new Point(0, i * 27 + 4);
                    libelle.Size = new Size(340, 20);
                    libelle.Text = _anciensCodes[i].CodeSASaisi + " - " + _anciensCodes[i].LibelleSaisi;

                    ComboBox choix = new ComboBox();
                    choix.DropDownStyle = ComboBoxStyle.DropDownList;
                    choix.Location = new Point(350, i * 27);
                    choix.Size = new Size(Math.Max(pnCorresp.ClientSize.Width - 370, 200), 21);
                    choix.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    choix.Items.Add("");
                    string codeEnregistre;
                    correspEnregistrees.TryGetValue(_anciensCodes[i].CodeSASaisi, out codeEnregistre);
                    choix.SelectedIndex = 0;
                    foreach (SABase nouveau in _nouveauxCodesProposes)
                    {
                        int index = choix.Items.Add(nouveau.CodeSASaisi + " - " + nouveau.LibelleLong);
                        if (nouveau.CodeSASaisi == codeEnregistre && choix.SelectedIndex == 0)
                        {
                            choix.SelectedIndex = index;
                        }
                    }
                    GererEtatModif(choix);

                    pnCorresp.Controls.Add(libelle);
                    pnCorresp.Controls.Add(choix);
                    _listesChoix.Add(choix);
                }
                pnCorresp.ResumeLayout();
                _ecranCharge = true;
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        /// <summary>
        /// Contrôle la saisie : chaque ancien code sans nouveau code est une ligne de la table ERREUR
        /// du résultat ; les correspondances choisies sont ajoutées à listeCorresp. Un écran jamais
        /// affiché est d'abord chargé.
        /// </summary>
        public DataSet ControlerCorrespSaisie(ref List<CorrespAANA> listeCorresp)
        {
            if (!_ecranCharge)
            {
                ChargerEcran();
            }
            dsControle resultat = new dsControle();
            for (int i = 0; i < _anciensCodes.Count; i++)
            {
                SABase ancien = _anciensCodes[i];
                int choisi = _listesChoix[i].SelectedIndex;
                if (choisi < 1)
                {
                    dsControle.ERREURRow erreur = resultat.ERREUR.NewERREURRow();
                    erreur.CodeControle = "CORRESP";
                    erreur.NomControle = "Section " + (Etat.Annee - 1) + " sans correspondance";
                    erreur.Erreur = ancien.CodeSASaisi + " - " + ancien.LibelleSaisi;
                    erreur.Bloquant = false;
                    erreur.NumeroLigne = i + 1;
                    resultat.ERREUR.Rows.Add(erreur);
                    continue;
                }
                SABase nouveau = _nouveauxCodesProposes[choisi - 1];
                CorrespAANA corresp = new CorrespAANA();
                corresp.CodeAncien = ancien.CodeSASaisi;
                corresp.LibelleAncien = ancien.LibelleSaisi;
                corresp.CodeNouveau = nouveau.CodeSASaisi;
                corresp.LibelleNouveau = nouveau.LibelleLong;
                listeCorresp.Add(corresp);
            }
            return resultat;
        }

        /// <summary>
        /// Enregistre les correspondances choisies (celles de l'établissement sont remplacées).
        /// </summary>
        public override bool EnregistrerSaisie()
        {
            List<CorrespAANA> listeCorresp = new List<CorrespAANA>();
            ControlerCorrespSaisie(ref listeCorresp);
            _transcodageSrv.EnregistrerCorrespAANA(listeCorresp);
            return base.EnregistrerSaisie();
        }

        private void btEnregistrer_Click(object sender, EventArgs e)
        {
            EnregistrerDepuisBouton(btEnregistrer);
        }

        private void btAnnuler_Click(object sender, EventArgs e)
        {
            try
            {
                ChargerEcran();
                Etat.ModifEnCours = false;
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }
    }
}
