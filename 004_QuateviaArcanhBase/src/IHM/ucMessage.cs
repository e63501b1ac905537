namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Ecran qui montre un texte (rubrique inaccessible, établissement non concerné). Les écrans
    /// de saisie qui en dérivent y écrivent leur message d'information.
    /// </summary>
    public partial class ucMessage : cadreBase
    {
        protected ucMessage()
        {
            InitializeComponent();
        }

        public ucMessage(string message)
            : this()
        {
            lblMessage.Text = message;
        }
    }
}
