namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Initialisation de la base au démarrage (établissement courant, mise à jour) donnée à la
    /// fenêtre principale ; faux en cas d'échec.
    /// </summary>
    public delegate bool RoutineInitBase();
}
