/*
 * Sets the welcome dialog's caption, heading and message; the message inserts the year from
 * Etat.Annee and lists the four processing steps.
 */
#region Using Directives
using System.Windows.Forms;
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Message d'accueil : les étapes du retraitement dans le logiciel.
    /// </summary>
    public partial class frmAccueil : Form
    {
        public frmAccueil()
        {
            // Creates lblTitre and lblMessage, so it must run before their Text is set.
            InitializeComponent();
            Text = "Message d'accueil";
            lblTitre.Text = "Bienvenue dans " + Etat.TitreProduit;
            // The doubled \n leaves a blank line after the intro and after the step list.
            lblMessage.Text = "Le logiciel accompagne le retraitement comptable de l'établissement pour l'année " + Etat.Annee + " :\n\n" +
                              "1. identifier l'établissement ;\n" +
                              "2. déclarer ses sections d'analyse ;\n" +
                              "3. remplir le classeur de retraitement ;\n" +
                              "4. exporter les données pour la plateforme e-PMSI.\n\n" +
                              "Le manuel d'utilisation est accessible par le menu Aide.";
        }
    }
}
