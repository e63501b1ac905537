using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Ecran d'identification (ucIdentification) : l'établissement choisi est repris au démarrage
    /// suivant, dans un domaine où l'exécutable a tourné (Program.InitBaseEtPatch).
    /// </summary>
    [Collection("Etat")]
    public class IdentificationTests
    {
        public class Redemarrage : MarshalByRefObject
        {
            /// <summary>
            /// Premier démarrage, deux établissements, le second choisi par l'écran, puis un nouveau
            /// démarrage sur les mêmes données : rend l'établissement courant repris (FINESS_année).
            /// </summary>
            public string EtablissementRepris()
            {
                Assert.True(Program.InitBaseEtPatch());
                EtablissementSrv srv = new EtablissementSrv();
                srv.Enregistrer(new EtablissementBase { Finess = "111111111", RaisonSociale = "Clinique A", Annee = 2025 });
                srv.Enregistrer(new EtablissementBase { Finess = "222222222", RaisonSociale = "Clinique B", Annee = 2025 });
                new ucIdentification().SelectionnerEtablissement(srv.ObtenirUnEtablissement("222222222", 2025), true);

                Etat.BaseArcanh.FermetureBase();
                Etat.Etablissement = null;
                Etat.InitialiserApplication(Etat.EnumTypeLogicel.RTC);
                Assert.True(Program.InitBaseEtPatch());
                return Etat.Etablissement.Finess + "_" + Etat.Etablissement.Annee;
            }
        }

        [Fact]
        public void EtablissementChoisi_ReprisAuDemarrageSuivant()
        {
            DemarrageTests.DansLeProgramme(delegate(Redemarrage redemarrage) { Assert.Equal("222222222_2025", redemarrage.EtablissementRepris()); });
        }
    }

    public partial class ServicesTests
    {
        /// <summary>
        /// Paquet d'identification importé par l'écran : le rapport montré liste au rapport détaillé
        /// la ligne du plateau inconnu ; l'établissement importé devient l'établissement courant.
        /// </summary>
        [Fact]
        public void Identification_PaquetAvecLigneEnErreur_RapportEtEtablissementCourant()
        {
            EtablissementAvecSections("123456789", 2024);
            string rtc = PaquetIdentification("987654321", false);

            using (ucIdentification ecran = new ucIdentification())
            using (frmRapport rapport = ecran.ImporterIdentification(rtc))
            {
                TabControl onglets = (TabControl)rapport.Controls.Find("tcRapports", true)[0];
                Assert.Equal(new[] { "Rapport", "Rapport détaillé" }, onglets.TabPages.Cast<TabPage>().Select(onglet => onglet.Text));
                DataTable detail = (DataTable)((DataGridView)onglets.TabPages[1].Controls[0]).DataSource;
                Assert.Contains(detail.Rows.Cast<DataRow>(), ligne => (string)ligne[1] == "\"9329999\";;Plateau inconnu");
            }
            Assert.Equal("987654321", Etat.Etablissement.Finess);
            Assert.Equal("987654321_2025", new ParamSrv().Obtenir_FinessEtabCourant());
        }
    }
}
