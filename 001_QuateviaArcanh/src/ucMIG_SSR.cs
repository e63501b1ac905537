using Quatevia.ArcanhBase.Domaine;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Missions d'intérêt général et activités hors MCO financées en SSR : codes officiels cochés.
    /// </summary>
    public class ucMIG_SSR : Quatevia.ArcanhBase.IHM.ucSAListCheckBox
    {
        public ucMIG_SSR()
            : base(SABase.enumTypeSA.MIG_SSR, "MIG et activités hors MCO financées en SSR")
        {
            TexteMessageInfo = "Cochez les missions et activités de l'établissement ; une colonne donne leur traitement dans le classeur.";
            BoutonImporterDispo = true;
            TrierSelectionEnPremier = true;
            AfficherColonneInfo = true;
        }
    }
}
