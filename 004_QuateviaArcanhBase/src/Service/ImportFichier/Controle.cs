namespace Quatevia.ArcanhBase.Service.ImportFichier
{
    /// <summary>
    /// Libellés des contrôles généraux (CG) de format des fichiers importés.
    /// </summary>
    public static class Controle
    {
        public const string LIB_CG001 = "Le séparateur de champs attendu est le point-virgule (;)";
        public const string LIB_CG002 = "Nombre de champs incorrect";
    }
}
