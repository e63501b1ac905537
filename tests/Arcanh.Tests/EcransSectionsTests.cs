/*
 * Drives the section screens in one shared form, as a user would. Each test instance makes its own
 * temporary directory, points XDG_DATA_HOME at it, initialises the application for RTC and sets
 * public establishment Id 1. Dispose undoes all of this. The helpers find controls by name, fill
 * them and click buttons. Most tests save and then check the result either in a newly created
 * screen or through the services, so what they see comes from the base and not from the screen
 * that was edited.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Domaine.Utils;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Ecrans des sections (001), sous Xvfb, comme l'utilisateur s'en sert : saisie puis
    /// enregistrement, et l'écran rouvert retrouve la saisie. Etablissement public courant Id 1.
    /// </summary>
    [Collection("Etat")]
    public class EcransSectionsTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps tests from sharing files. The trailing separator lets file
        /// names be appended directly.
        /// </summary>
        readonly string _rep = Path.Combine(Path.GetTempPath(), "arcanh_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        /// <summary>
        /// Kept so Dispose can restore it. It may be null if the variable was unset.
        /// </summary>
        readonly string _xdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly Form _fenetre = new Form();

        public EcransSectionsTests()
        {
            Directory.CreateDirectory(_rep);
            // Set before InitialiserApplication runs, so that initialisation sees the temporary
            // directory.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _rep);
            Etat.InitialiserApplication(Etat.EnumTypeLogicel.RTC);
            Etat.Etablissement = new EtablissementBase { Id = 1, Finess = "123456789", StatutEtab = EtablissementBase.EnumStatutEtab.EXDGDAF_Public };
        }

        public void Dispose()
        {
            // The form is disposed first and the base closed before the directory is deleted, and
            // the static Etat is reset so the next test starts clean.
            _fenetre.Dispose();
            Etat.BaseArcanh.FermetureBase();
            Etat.BaseArcanh = null;
            Etat.Etablissement = null;
            Etat.ModifEnCours = false;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _xdg);
            Directory.Delete(_rep, true);
        }

        /// <summary>
        /// L'écran affiché (donc chargé) seul dans la fenêtre.
        /// </summary>
        T Afficher<T>(T ecran) where T : Control
        {
            // Clearing first leaves the new screen alone in the form. Showing the form, or adding
            // to a form already shown, creates the screen and so runs its load.
            _fenetre.Controls.Clear();
            _fenetre.Controls.Add(ecran);
            _fenetre.Show();
            return ecran;
        }

        static T Controle<T>(Control ecran, string nom) where T : Control
        {
            // Searches all nested children. When the name is missing, indexing [0] throws.
            return (T)ecran.Controls.Find(nom, true)[0];
        }

        /// <summary>
        /// Les champs de saisie remplis, puis le bouton.
        /// </summary>
        static void Saisir(Control ecran, int code, string suffixe, string libelle, int choixFamille, string bouton)
        {
            // code is the index in cbCode, not a section code. choixFamille is applied to every
            // ComboBox in pnChampsFamille.
            Controle<ComboBox>(ecran, "cbCode").SelectedIndex = code;
            Controle<TextBox>(ecran, "txtSuffixe").Text = suffixe;
            Controle<TextBox>(ecran, "txtLibelle").Text = libelle;
            foreach (Control champ in Controle<FlowLayoutPanel>(ecran, "pnChampsFamille").Controls)
            {
                if (champ is ComboBox) ((ComboBox)champ).SelectedIndex = choixFamille;
            }
            Controle<Button>(ecran, bouton).PerformClick();
        }

        static List<string> Lignes(ListView liste)
        {
            List<string> lignes = new List<string>();
            foreach (ListViewItem element in liste.Items)
            {
                List<string> cellules = new List<string>();
                foreach (ListViewItem.ListViewSubItem cellule in element.SubItems) cellules.Add(cellule.Text);
                // Subitems are joined with "|", so an empty suffix shows as "||", as in
                // "9301||Médecine A".
                lignes.Add(String.Join("|", cellules));
            }
            return lignes;
        }

        [Theory]
        [InlineData(typeof(ucSAC_MCO), "9301||Médecine A|Hospitalisation complète")]
        [InlineData(typeof(ucSAMT), "93211||Médecine A|Passage|Dédié|Interne")]
        [InlineData(typeof(ucActSpe_SMUR), "Q0201||Médecine A")]
        [InlineData(typeof(ucSAC_SSR), "93511||Médecine A")]
        [InlineData(typeof(ucSAMTPlateaux), "9327171||Médecine A")]
        [InlineData(typeof(ucActSpe_SSR), "936611||Médecine A")]
        [InlineData(typeof(ucSAC_PSY), "93711||Médecine A")]
        [InlineData(typeof(ucSAMBU_PSY), "93731||Médecine A")]
        [InlineData(typeof(ucPlateaux_PSY), "93741||Médecine A")]
        public void ListeDeSections_AjouterModifierSupprimerEnregistrer_EcranRouvertLesRetrouve(Type typeEcran, string attendue)
        {
            // Trace: add "Médecine" with code index 0, add "Seconde" with index 1, rename row 0 to
            // "Médecine A", then delete row 1. One row is left, with the first code, an empty
            // suffix and the new label.
            Control ecran = Afficher((Control)Activator.CreateInstance(typeEcran));
            ListView liste = Controle<ListView>(ecran, "lvSA");
            Saisir(ecran, 0, "", "Médecine", 1, "btAjouter");
            Saisir(ecran, 1, "", "Seconde", 1, "btAjouter");
            liste.Items[0].Selected = true;
            Saisir(ecran, 0, "", "Médecine A", 1, "btModifier");
            liste.Items[1].Selected = true;
            Controle<Button>(ecran, "btSupprimer").PerformClick();
            Assert.True(Etat.ModifEnCours);

            Assert.True(((cadreBase)ecran).EnregistrerSaisie());
            Assert.False(Etat.ModifEnCours);
            // A newly created screen, not the edited one, must show exactly the saved row, so the
            // row has to come back from the base.
            Assert.Equal(new[] { attendue }, Lignes(Controle<ListView>(Afficher((Control)Activator.CreateInstance(typeEcran)), "lvSA")));
        }

        [Fact]
        public void ListeDeSections_SuffixeInvalideOuCodeEnDouble_RefusAvecLeMessageDuService()
        {
            ucSAC_SSR ecran = Afficher(new ucSAC_SSR());
            // A one-digit suffix such as "1" is refused with the service message. Nothing is
            // added, so ModifEnCours stays false.
            Saisir(ecran, 0, "1", "Polyvalent", 0, "btAjouter");
            Assert.Equal("Suffixe invalide : valeur possible entre 01 et 99 si non vide", Controle<Label>(ecran, "lblErreur").Text.Trim());
            Assert.Empty(Controle<ListView>(ecran, "lvSA").Items);
            Assert.False(Etat.ModifEnCours);

            Saisir(ecran, 0, "01", "Polyvalent", 0, "btAjouter");
            // The same code index with the same suffix "01" is refused as a duplicate, and the
            // list keeps its one row.
            Saisir(ecran, 0, "01", "Polyvalent bis", 0, "btAjouter");
            Assert.Equal("Code SA déjà existante", Controle<Label>(ecran, "lblErreur").Text.Trim());
            Assert.Single(Controle<ListView>(ecran, "lvSA").Items);
        }

        [Theory]
        [InlineData(typeof(ucMIG_SSR), SABase.enumTypeSA.MIG_SSR, "V0101")]
        [InlineData(typeof(ucActivitesSpecifiques_PSY), SABase.enumTypeSA.ACTSPE_PSY, "93751")]
        [InlineData(typeof(ucActivitesSpecifiques_MCO), SABase.enumTypeSA.ACTSPE_MCO, "93651")]
        [InlineData(typeof(ucBudgetsAnnexes), SABase.enumTypeSA.BudgetsAnnexes, "B")]
        public void ListeACocher_CocheEnregistree(Type typeEcran, SABase.enumTypeSA famille, string code)
        {
            ucSAListCheckBox ecran = Afficher((ucSAListCheckBox)Activator.CreateInstance(typeEcran));
            // Only the first item is checked, so after saving the service must return exactly that
            // one code.
            ecran.ListeViewSAPublic.Items[0].Checked = true;
            Assert.True(ecran.EnregistrerSaisie());
            Assert.Equal(new[] { code }, new SABAseSrv(famille).ObtenirLesSA().ConvertAll(delegate(SABase sa) { return sa.CodeSASaisi; }));
        }

        [Fact]
        public void TypageLGG_SecondValiderMetAJourLaMemeLigne_AnnulerSansModification()
        {
            ucLGG ecran = Afficher(new ucLGG());
            // Item 1 of the LGG list is 9314. Combo index 4 on blanchisserie is read back below as
            // Groupement.
            Controle<ucSAListCheckBox>(ecran, "ucSAListCheckBox1").ListeViewSAPublic.Items[1].Checked = true;
            Controle<ComboBox>(ecran, "cbTypageRestau").SelectedIndex = 1;
            Controle<ComboBox>(ecran, "cbTypageBlanch").SelectedIndex = 4;
            Assert.True(ecran.EnregistrerSaisie());
            Controle<RadioButton>(ecran, "rbRestaurationAutre").Checked = true;
            // A second save after changing the radio button must update the typage of
            // establishment 1, which is then read back with AutreRest.
            Assert.True(ecran.EnregistrerSaisie());

            LGG_Typage lgg = new LGG_TypageSrv().ObtenirLGG_Typage(1);
            Assert.Equal(LGG_Typage.EnumDecoupageRestau.AutreRest, lgg.Rest);
            Assert.Equal(LGG_Typage.EnumTypageBlanc.Groupement, lgg.TypageBlanch);
            Assert.Equal("9314", new SABAseSrv(SABase.enumTypeSA.LGG).ObtenirLesSA()[0].CodeSASaisi);

            Controle<ComboBox>(ecran, "cbTypageRestau").SelectedIndex = 2;
            // Annuler drops the unsaved change to index 2, clears ModifEnCours and brings the
            // combo back to the saved index 1.
            Controle<Button>(ecran, "btAnnuler").PerformClick();
            Assert.False(Etat.ModifEnCours);
            Assert.Equal(1, Controle<ComboBox>(ecran, "cbTypageRestau").SelectedIndex);
        }

        [Fact]
        public void TypageLM_EnregistreAvecLesSectionsCochees()
        {
            ucLM ecran = Afficher(new ucLM());
            // Item 0 of the LM list is 9361. It is saved together with the sous-traité pharmacy
            // type.
            Controle<ucSAListCheckBox>(ecran, "ucSAListCheckBox1").ListeViewSAPublic.Items[0].Checked = true;
            Controle<RadioButton>(ecran, "rbPharma_TypeSousTraite").Checked = true;
            Assert.True(ecran.EnregistrerSaisie());
            Assert.Equal(LM_Typage.EnumPharmaType.SousTraite, new LM_TypageSrv().ObtenirLM_Typage(1).PharmaType);
            Assert.Equal("9361", new SABAseSrv(SABase.enumTypeSA.LM).ObtenirLesSA()[0].CodeSASaisi);
        }

        [Fact]
        public void Correspondance_AncienCodeAvecUneSectionDeLAnnee_Enregistree()
        {
            // Old code 93510 and current section 93511 with suffix 01, whose full code 9351101 is
            // the text offered in the choice.
            new TranscodageSrv().InitialisationTable_ANCIEN_CODESA(new List<SABase> { new SABase("93510", "", "SSR 2024") { TypeSA = SABase.enumTypeSA.SAC_SSR } });
            new SAC_SSRSrv().Enregistrer(new SABase("93511", "01", "SSR polyvalent") { IdEtab = 1 });
            ucCorrespSA ecran = Afficher(new ucCorrespSA());
            // The choice combo has no name to search by. It is taken as the second control of
            // pnCorresp.
            ComboBox choix = (ComboBox)Controle<Panel>(ecran, "pnCorresp").Controls[1];
            choix.SelectedIndex = choix.FindStringExact("9351101 - SSR polyvalent");
            Assert.True(ecran.EnregistrerSaisie());
            CorrespAANA paire = Assert.Single(new TranscodageSrv().ObtenirLesCorrespAANA());
            Assert.Equal("93510 9351101", paire.CodeAncien + " " + paire.CodeNouveau);
        }
    }
}
