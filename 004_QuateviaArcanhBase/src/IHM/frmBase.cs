#region Using Directives
using System;
using System.Windows.Forms;
#endregion

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Base de la fenêtre principale : montre les erreurs comme les écrans (cadreBase).
    /// </summary>
    public partial class frmBase : Form
    {
        public frmBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Montre l'erreur : une ArcanhInfoException en information, toute autre en erreur.
        /// </summary>
        public void AfficherErreur(Exception ex)
        {
            AfficherErreur(ex, ex.Message);
        }

        /// <summary>
        /// Montre l'erreur avec le texte donné à la place de son message.
        /// </summary>
        public void AfficherErreur(Exception ex, string message)
        {
            cadreBase.MontrerErreur(ex, message);
        }

        /// <summary>
        /// Traite une erreur attrapée par la fenêtre : elle est montrée comme par AfficherErreur.
        /// </summary>
        public void TraiterErreur(Exception ex)
        {
            AfficherErreur(ex);
        }
    }
}
