/*
 * Checkbox-list screen for BudgetsAnnexes entries that can only be edited for a public
 * establishment. ChargerEcran sets the state of the list and of the action buttons before letting
 * the base class reload the data.
 */
using System.Windows.Forms;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Service;

namespace Quatevia.Arcanh
{
    public partial class ucBudgetsAnnexes : Quatevia.ArcanhBase.IHM.ucSAListCheckBox
    {
        public ucBudgetsAnnexes() : base(SABase.enumTypeSA.BudgetsAnnexes, "Budgets annexes")
        {
            InitializeComponent();
        }

        /// <summary>
        /// Recharger l'ecran à partir des donnés du services
        /// </summary>
        public override void ChargerEcran()
        {
            // A null Etat.Etablissement falls into the else branch, so the list stays disabled and
            // greyed until an establishment is loaded.
            if (Etat.Etablissement != null && Etat.Etablissement.EtablissementPublic)
            {
                TexteMessageInfo = "";
                ListeViewSAPublic.Enabled = true;
                BoutonsActionsEnabled = true;
                ListeViewSAPublic.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                TexteMessageInfo = "                                                   Les établissements ex-OQN ne sont pas concernés par cette rubrique";
                Text = "Budgets annexes (établissement ex-DG)";

                ListeViewSAPublic.Enabled = false;
                BoutonsActionsEnabled = false;
                ListeViewSAPublic.ForeColor = System.Drawing.Color.Gray;
            }
            // Called last in both branches, after the enabled state and the texts are set.
            base.ChargerEcran();
        }
    }
}
