namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Avancement d'un traitement long : étape courante sur nbEtapes, avec son libellé.
    /// </summary>
    public delegate void RoutineProgression(int nbEtapes, int etape, string libelle);
}
