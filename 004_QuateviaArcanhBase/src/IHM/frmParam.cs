#region Using Directives
using System;
using System.IO;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Paramétrage : le fichier de données en cours et les trois façons d'en changer
    /// (frmPrincipale.BasculerBase) : ouvrir un autre fichier, déplacer le fichier en cours,
    /// importer la copie d'un autre fichier à sa place.
    /// </summary>
    public partial class frmParam : Form
    {
        const string FILTRE_DONNEES = "Données Arcanh (*.db)|*.db|Tous les fichiers (*.*)|*.*";

        frmPrincipale _frmPrincipale;

        /// <param name="frmPrincipale">Fenêtre principale, qui change de fichier de données.</param>
        /// <param name="option">Passé à faux par tous les appelants ; sans effet sur l'écran.</param>
        public frmParam(frmPrincipale frmPrincipale, bool option)
        {
            InitializeComponent();
            _frmPrincipale = frmPrincipale;
            txtFichierDonnees.Text = Etat.Ficher_BDD_Arcanh;
        }

        private void btOuvrir_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialogue = new OpenFileDialog();
            dialogue.Title = "Ouvrir un autre fichier de données";
            dialogue.Filter = FILTRE_DONNEES;
            if (dialogue.ShowDialog(this) == DialogResult.OK)
            {
                Basculer(dialogue.FileName, frmPrincipale.EnummodeBasculeBDD.BASE_EXISTANTE);
            }
        }

        private void btDeplacer_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialogue = new SaveFileDialog();
            dialogue.Title = "Déplacer le fichier de données";
            dialogue.Filter = FILTRE_DONNEES;
            dialogue.FileName = Path.GetFileName(Etat.Ficher_BDD_Arcanh);
            if (dialogue.ShowDialog(this) == DialogResult.OK)
            {
                Basculer(dialogue.FileName, frmPrincipale.EnummodeBasculeBDD.DEPLACEMENT);
            }
        }

        private void btImporter_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialogue = new OpenFileDialog();
            dialogue.Title = "Importer une copie de données";
            dialogue.Filter = FILTRE_DONNEES;
            if (dialogue.ShowDialog(this) == DialogResult.OK &&
                MessageEnc.MessageAsk("Importer des données", "Les données en cours seront remplacées par une copie de ce fichier (l'ancien fichier est gardé sous le nom " + Path.GetFileName(Etat.Ficher_BDD_Arcanh) + "backup).\n\nVoulez-vous continuer ?"))
            {
                Basculer(dialogue.FileName, frmPrincipale.EnummodeBasculeBDD.IMPORT);
            }
        }

        /// <summary>
        /// Le fichier en cours lui-même ne change rien (BasculerBase le copierait sur lui-même).
        /// </summary>
        private void Basculer(string fichier, frmPrincipale.EnummodeBasculeBDD mode)
        {
            if (string.Equals(Path.GetFullPath(fichier), Path.GetFullPath(Etat.Ficher_BDD_Arcanh), StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            _frmPrincipale.BasculerBase(fichier, mode);
            txtFichierDonnees.Text = Etat.Ficher_BDD_Arcanh;
        }
    }
}
