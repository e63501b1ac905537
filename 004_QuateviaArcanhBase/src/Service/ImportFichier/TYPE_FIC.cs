namespace Quatevia.ArcanhBase.Service.ImportFichier
{
    /// <summary>
    /// Format des fichiers de saisies d'un onglet du classeur.
    /// </summary>
    public enum TYPE_FIC
    {
        /// <summary>
        /// Fichier texte, une ligne par cellule : code ligne;code colonne;valeur.
        /// </summary>
        TEXTE
    }
}
