/*
 * Sets up a checkbox list for the PSY specific-activity type, with a title, an info message, the
 * import button available and checked entries sorted first.
 */
using Quatevia.ArcanhBase.Domaine;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Activités spécifiques PSY : codes officiels cochés.
    /// </summary>
    public class ucActivitesSpecifiques_PSY : Quatevia.ArcanhBase.IHM.ucSAListCheckBox
    {
        public ucActivitesSpecifiques_PSY()
            : base(SABase.enumTypeSA.ACTSPE_PSY, "Activités spécifiques PSY")
        {
            // These assignments run after the base constructor, so they replace any values it set
            // for these properties.
            TexteMessageInfo = "Il faut paramétrer toutes les activités spécifiques PSY de votre établissement.";
            BoutonImporterDispo = true;
            TrierSelectionEnPremier = true;
        }
    }
}
