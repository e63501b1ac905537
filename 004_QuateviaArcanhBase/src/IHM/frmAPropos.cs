/*
 * Fills the about dialog's caption and two labels from the product name, title and version held in
 * Etat.
 */
#region Using Directives
using System.Windows.Forms;
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// A propos : nom et version du produit.
    /// </summary>
    public partial class frmAPropos : Form
    {
        public frmAPropos()
        {
            // Creates the labels, so it must run before their Text is set.
            InitializeComponent();
            Text = "A propos de " + Etat.NomProduit;
            lblProduit.Text = Etat.TitreProduit;
            lblVersion.Text = "Version " + Etat.VersionProduit;
        }
    }
}
