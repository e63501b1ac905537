using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ePMSI;
using Quatevia.Outils.ZipLib;
using SpreadsheetGear;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Les exports depuis le classeur enregistré : l'écran Exporter les données (001) et l'export
    /// vers Aramis. Leurs boutons demandent d'abord un dossier (dialogue modal) : l'export est fait
    /// ici par l'appel de service que fait le bouton.
    /// </summary>
    public partial class ServicesTests
    {
        /// <summary>
        /// Une SAC UHCD désactive sa case ; l'export attend les trois autres cases cochées. L'archive
        /// faite avec la barre de la bulle, comme par Exporter, mène la barre à sa dernière étape.
        /// </summary>
        [Fact]
        public void EnvoiRTC_CaseUHCDInactiveAvecUneSAC_ArchiveAvecLaProgression()
        {
            IWorkbook classeur;
            ClasseurRTCSrv srv = Classeur(out classeur);
            new SAC_MCOSrv().Enregistrer(new SAC_MCO { RacineSA = SAC_MCO.RACINE_UNITE_UHCD, SuffixeSaisi = "1", LibelleSaisi = "UHCD", IdEtab = Etat.Etablissement.Id, TypeHospit = SAC_MCO.EnumTypeHospit.COMPLET });
            srv.EnregistrerClasseur();
            string dossier = _rep + "sortie";
            Directory.CreateDirectory(dossier);

            using (Form fenetre = new Form())
            {
                ucEnvoiRTC ecran = new ucEnvoiRTC();
                fenetre.Controls.Add(ecran);
                fenetre.Show();
                CheckBox[] cases = Array.ConvertAll(new[] { "chkSA_Reanim", "chkSA_UHCD", "chkSA_Dialyse", "chkSA_RadioT" }, delegate(string nom) { return (CheckBox)ecran.Controls.Find(nom, true)[0]; });
                Control envoi = ecran.Controls.Find("ucEnvoiEPMSI", true)[0];
                Assert.Equal(new[] { true, false, true, true }, Array.ConvertAll(cases, delegate(CheckBox c) { return c.Enabled; }));
                cases[0].Checked = cases[2].Checked = true;
                Assert.False(envoi.Enabled);
                cases[3].Checked = true;
                Assert.True(envoi.Enabled);
            }

            ucProgression barre = new ucProgression();
            Assert.True(new TransmissionRTCSrv().TraiterArchiveEPMSI(dossier, "", barre.AfficherProgression));
            ProgressBar pb = (ProgressBar)barre.Controls[0];
            Assert.Equal(new[] { 5, 5 }, new[] { pb.Value, pb.Maximum });
            Assert.True(File.Exists(Path.Combine(dossier, "123456789.arcrtc.2025.pop.zip")));
        }

        /// <summary>
        /// SA_ARCAnH_FINESS_année.zip dans le dossier : les saisies (Onglet_*.txt) et les sections
        /// (Param_*.txt), chacun zippé, et le manifeste des deux ; le répertoire de travail reste vide.
        /// </summary>
        [Fact]
        public void ExporterVersAramis_SaisiesEtSectionsAvecLeurManifeste()
        {
            IWorkbook classeur;
            Classeur(out classeur).EnregistrerClasseur();
            string dossier = _rep + "aramis", contenu = _rep + "contenu/";
            Directory.CreateDirectory(dossier);

            FileInfo fichier = new TransmissionRTCSrv().ExporterVersAramis(dossier);

            Assert.Equal(new[] { "SA_ARCAnH_123456789_2025.zip" }, Array.ConvertAll(Directory.GetFiles(dossier), Path.GetFileName));
            new QuateviaZipNetLib { ZipFileName = fichier.FullName, OutputFolder = contenu }.Unzip();
            string data = contenu + "123456789.2025.rtc.data.zip", sa = contenu + "123456789.2025.rtc.sa.zip";
            Assert.Equal(ControlIntegrite.CalculVersion(new[] { data, sa }), File.ReadAllLines(contenu + "manifeste.mnf")[0]);
            new QuateviaZipNetLib { ZipFileName = data, OutputFolder = contenu + "data/" }.Unzip();
            new QuateviaZipNetLib { ZipFileName = sa, OutputFolder = contenu + "sa/" }.Unzip();
            Assert.Equal("PM_REMU;9301;100", File.ReadAllText(contenu + "data/Onglet_CN.txt", Encoding.Default).Trim());
            Assert.Equal("9301;;Médecine;01", File.ReadAllText(contenu + "sa/Param_SAC_MCO.txt", Encoding.Default).Trim());
            Assert.Equal(15, Directory.GetFiles(contenu + "sa/", "Param_*.txt").Length);
            Assert.Empty(Directory.GetFiles(Etat.CheminTravailEtab));
        }
    }
}
