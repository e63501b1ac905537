namespace Quatevia.ArcanhBase.Common
{
    /// <summary>
    /// Messages d'erreur des accès à la base ({0} : la table ou la requête en cause).
    /// </summary>
    public static class MessageErreur
    {
        public const string ERR_INSERTION_TABLE = "Erreur à l'enregistrement dans la base : {0}";
        public const string ERR_CREATION_TABLE = "Erreur à la création de la table {0}";
        public const string ERR_DROP_TABLE = "Erreur à la suppression dans la table {0}";
    }
}
