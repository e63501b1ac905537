/*
 * Checkbox-list screen for the ACTSPE_MCO entry type, titled Activités spécifiques MCO. The
 * constructor turns on the base screen's info message, import button, selected-first sorting and
 * info column, and the choices come from the official labels returned by ActSpe_MCOSrv.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Service;

namespace Quatevia.Arcanh
{
    public partial class ucActivitesSpecifiques_MCO : Quatevia.ArcanhBase.IHM.ucSAListCheckBox
    {
        public ucActivitesSpecifiques_MCO()
            : base(SABase.enumTypeSA.ACTSPE_MCO, "Activités spécifiques MCO")
        {
            InitializeComponent();
            TexteMessageInfo = "Il faut paramétrer toutes les activités spécifiques de votre établissement. Une colonne vous informe du traitement de chacune d’entre elle dans le classeur.";
            BoutonImporterDispo = true;
            TrierSelectionEnPremier = true;
            AfficherColonneInfo = true;
        }

        /// <summary>
        /// Obtenir la liste des libellés officiels
        /// </summary>
        protected override List<LibelleOfficiel> ObtenirLibelleOfficielAAfficher()
        {
            // A new service instance is created on each call.
            return new ActSpe_MCOSrv().ObtenirLibellesSAOfficiel();
        }
    }
}
