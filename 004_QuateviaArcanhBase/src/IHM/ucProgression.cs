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
    }
}
