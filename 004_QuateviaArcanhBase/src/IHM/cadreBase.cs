#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;
#endregion

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Base de tous les écrans (rubriques) montrés dans la fenêtre principale. L'écran se charge
    /// quand il est affiché ; Text porte son titre.
    /// </summary>
    public partial class cadreBase : UserControl
    {
        /// <summary>
        /// Le cadre est inactif (l'écran ne permet aucune action).
        /// </summary>
        bool _cadreInactif;
        public bool CadreInactif
        {
            get { return this._cadreInactif; }
            set { this._cadreInactif = value; }
        }

        /// <summary>
        /// Les boutons d'action de l'écran sont visibles.
        /// </summary>
        bool _boutonsActionsVisibles = true;
        public virtual bool BoutonsActionsVisibles
        {
            get { return this._boutonsActionsVisibles; }
            set { this._boutonsActionsVisibles = value; }
        }

        /// <summary>
        /// Vrai quand l'affichage Windows est agrandi au-delà de 100 % (plus de 96 points par pouce).
        /// </summary>
        public bool TexteWindowsSup100
        {
            get
            {
                using (Graphics graphique = CreateGraphics())
                {
                    return graphique.DpiX > 96;
                }
            }
        }

        public cadreBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// L'écran est chargé quand il est affiché ; le chargement n'est pas une saisie.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            ChargerEcran();
            Etat.ModifEnCours = false;
            base.OnLoad(e);
        }

        #region Saisie
        /// <summary>
        /// Recharge l'écran à partir des données.
        /// </summary>
        public virtual void ChargerEcran()
        {
        }

        /// <summary>
        /// Enregistre la saisie ; faux quand elle ne peut pas l'être (l'utilisateur reste sur l'écran).
        /// </summary>
        public virtual bool EnregistrerSaisie()
        {
            Etat.ModifEnCours = false;
            return true;
        }

        /// <summary>
        /// Abandonne la saisie en cours.
        /// </summary>
        public virtual void AnnulerSaisie()
        {
            Etat.ModifEnCours = false;
        }

        /// <summary>
        /// Contrôle la saisie avant enregistrement.
        /// </summary>
        public virtual bool VerifierSaisie()
        {
            return true;
        }

        /// <summary>
        /// Toute modification d'un contrôle saisissable sous controle (à toute profondeur), par
        /// l'utilisateur ou par le code, marque l'écran comme modifié.
        /// </summary>
        public void GererEtatModif(Control controle)
        {
            EventHandler marquer = delegate { Etat.ModifEnCours = true; };
            if (controle is TextBoxBase)
            {
                controle.TextChanged += marquer;
            }
            else if (controle is ComboBox)
            {
                ((ComboBox)controle).SelectedIndexChanged += marquer;
            }
            else if (controle is CheckBox)
            {
                ((CheckBox)controle).CheckedChanged += marquer;
            }
            else if (controle is RadioButton)
            {
                ((RadioButton)controle).CheckedChanged += marquer;
            }
            else if (controle is ListView)
            {
                ((ListView)controle).ItemChecked += delegate { Etat.ModifEnCours = true; };
            }
            foreach (Control enfant in controle.Controls)
            {
                GererEtatModif(enfant);
            }
        }

        /// <summary>
        /// Sélectionne l'élément de la liste qui a ce texte (aucun s'il n'y est pas).
        /// </summary>
        public void PositionneListeParLibelle(ComboBox liste, string libelle)
        {
            liste.SelectedIndex = liste.FindStringExact(libelle ?? "");
        }
        #endregion

        /// <summary>
        /// Enregistrement demandé par un bouton de l'écran : une infobulle sur le bouton dit qu'il a
        /// réussi, une erreur est affichée.
        /// </summary>
        protected void EnregistrerDepuisBouton(Control bouton)
        {
            try
            {
                if (EnregistrerSaisie())
                {
                    MessageEnc.MesssageToolTip("", "Données enregistrées avec succès", bouton);
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        #region Import de sections
        /// <summary>
        /// Fichier de sections choisi par l'utilisateur, null s'il renonce.
        /// </summary>
        protected string ChoisirFichierSections()
        {
            OpenFileDialog dialogue = new OpenFileDialog();
            dialogue.Title = "Importer les sections";
            dialogue.Filter = "Fichiers texte (*.txt;*.csv)|*.txt;*.csv|Tous les fichiers (*.*)|*.*";
            return dialogue.ShowDialog() == DialogResult.OK ? dialogue.FileName : null;
        }

        /// <summary>
        /// Montre le rapport d'un import de sections dont le fichier a des erreurs (il n'est pas
        /// importé) ; vrai dans ce cas.
        /// </summary>
        protected bool MontrerRapportImportRefuse(dsControle rapport)
        {
            if (rapport.ERREUR.Rows.Count == 0)
            {
                return false;
            }
            using (frmRapport fenetre = new frmRapport("Import des sections : le fichier n'est pas importé", rapport))
            {
                fenetre.ShowDialog(this);
            }
            return true;
        }
        #endregion

        #region Erreurs
        /// <summary>
        /// Montre l'erreur : une ArcanhInfoException en information, toute autre en erreur.
        /// </summary>
        public void AfficherErreur(Exception ex)
        {
            MontrerErreur(ex, ex.Message);
        }

        /// <summary>
        /// Traite une erreur attrapée par l'écran : elle est montrée comme par AfficherErreur.
        /// </summary>
        public void TraiterErreur(Exception ex)
        {
            AfficherErreur(ex);
        }

        /// <summary>
        /// Boîte qui montre l'exception : information pour une ArcanhInfoException, erreur sinon.
        /// </summary>
        internal static Action<string, string> ObtenirBoiteMessage(Exception ex)
        {
            if (ex is ArcanhInfoException)
            {
                return MessageEnc.MessageInfo;
            }
            return MessageEnc.MessageError;
        }

        /// <summary>
        /// Montre le message avec le titre porté par l'exception ; une erreur inattendue, ou une
        /// ArcanhException qui le demande, montre aussi la pile d'appels.
        /// </summary>
        internal static void MontrerErreur(Exception ex, string message)
        {
            ArcanhException arcanhEx = ex as ArcanhException;
            if (!(ex is ArcanhInfoException) && (arcanhEx == null || arcanhEx.AfficherStackTrace))
            {
                message += Environment.NewLine + Environment.NewLine + (ex.InnerException ?? ex).StackTrace;
            }
            ObtenirBoiteMessage(ex)(arcanhEx != null ? ex.Source : Etat.TitreProduit, message);
        }
        #endregion
    }
}
