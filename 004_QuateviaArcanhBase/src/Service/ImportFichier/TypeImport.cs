namespace Quatevia.ArcanhBase.Service.ImportFichier
{
    /// <summary>
    /// Nature du fichier importé (dsControle.IdFichier).
    /// </summary>
    public enum TypeImport
    {
        /// <summary>
        /// Référentiel des sections sanitaires de l'établissement.
        /// </summary>
        REFSANITAIRE = 1
    }
}
