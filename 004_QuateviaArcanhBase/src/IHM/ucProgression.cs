#region Using Directives
using System.Windows.Forms;
#endregion

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Barre d'attente placée dans les bulles des traitements longs (export, transmission).
    /// </summary>
    public partial class ucProgression : UserControl
    {
        public ucProgression()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Avancement d'un traitement (RoutineProgression) : la barre montre l'étape sur nbEtapes et se
        /// redessine aussitôt, le traitement occupant le fil de l'interface. (0, 0, null) en marque la fin.
        /// </summary>
        public void AfficherProgression(int nbEtapes, int etape, string libelle)
        {
            if (nbEtapes <= 0) return;
            pbAttente.Style = ProgressBarStyle.Continuous;
            pbAttente.Maximum = nbEtapes;
            pbAttente.Value = etape;
            pbAttente.Refresh();
        }
    }
}
