namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Ecran qui ne montre qu'un texte (rubrique inaccessible, établissement non concerné).
    /// </summary>
    public partial class ucMessage : cadreBase
    {
        public ucMessage(string message)
        {
            InitializeComponent();
            lblMessage.Text = message;
        }
    }
}
