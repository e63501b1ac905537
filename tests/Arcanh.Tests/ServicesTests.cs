/*
 * Tests the establishment, identification package, section and typing services after a real start
 * of the application, with its data sent to a temporary directory for each test through
 * XDG_DATA_HOME. The constructor starts the application and sets establishment Id 1 as current.
 * Dispose closes the base and restores the variable, so each test begins with no data. Helpers
 * write input files (Fichier), run an export and read it back (Export), and reduce results to code
 * lists (Codes) or to "line:control" strings (Controles). They also build larger fixtures: an
 * establishment with one section in each family (EtablissementAvecSections, read back by Sections)
 * and a zipped identification package with its integrity manifest (PaquetIdentification).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.ePMSI;
using Quatevia.Outils.ZipLib;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Services de 003 : établissements, paquet d'identification, sections, typages LGG et LM.
    /// Données du logiciel dans un répertoire temporaire, établissement courant Id 1.
    /// </summary>
    [Collection("Etat")]
    public partial class ServicesTests : IDisposable
    {
        /// <summary>
        /// The trailing separator lets paths such as _rep + "export/" be built by concatenation.
        /// </summary>
        readonly string _rep = Path.Combine(Path.GetTempPath(), "arcanh_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        /// <summary>
        /// The value the variable had before the test, kept so that Dispose can put it back.
        /// </summary>
        readonly string _xdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        /// <summary>
        /// Démarrage du programme (campagne 2025), ses données sous le répertoire du test.
        /// </summary>
        public ServicesTests()
        {
            Directory.CreateDirectory(_rep);
            // The variable is set before InitialiserApplication, so the program's data, the base
            // included, is created under the test directory.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _rep);
            Etat.InitialiserApplication(Etat.EnumTypeLogicel.RTC);
            Etat.Etablissement = new EtablissementBase { Id = 1, Finess = "123456789", RaisonSociale = "Clinique d'essai" };
        }

        public void Dispose()
        {
            // InitialiserApplication opened Etat.BaseArcanh, so it is closed here before its
            // directory is deleted.
            Etat.BaseArcanh.FermetureBase();
            Etat.BaseArcanh = null;
            Etat.Etablissement = null;
            // Restoring a null value removes the variable again, as it was before the test.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _xdg);
            Directory.Delete(_rep, true);
        }

        /// <summary>
        /// A new uniquely named input file for each call, written with the same Encoding.Default
        /// that Export reads with.
        /// </summary>
        string Fichier(string contenu)
        {
            string nom = _rep + Guid.NewGuid().ToString("N") + ".txt";
            File.WriteAllText(nom, contenu, Encoding.Default);
            return nom;
        }

        /// <summary>
        /// Runs an export into the given path and returns its text with carriage returns removed.
        /// The text then compares equal to the input files, which use "\n" only, whatever line
        /// ending the export writes.
        /// </summary>
        static string Export(Action<string> generer, string nom)
        {
            generer(nom);
            return File.ReadAllText(nom, Encoding.Default).Replace("\r", "");
        }

        static List<string> Codes<T>(List<T> listeSA) where T : SABase
        {
            return listeSA.ConvertAll(delegate(T sa) { return sa.CodeSASaisi; });
        }

        static string Controles(dsControle ds)
        {
            List<string> codes = new List<string>();
            foreach (dsControle.ERREURRow erreur in ds.ERREUR.Rows)
            {
                codes.Add(erreur.NumeroLigne + ":" + erreur.CodeControle);
            }
            return String.Join(" ", codes);
        }

        /// <summary>
        /// Each row gives a standard section service, a valid two-line file, one blocking line for
        /// that family, and the control code that line must raise.
        /// </summary>
        [Theory]
        [InlineData(typeof(SAC_SSRSrv), "93511;01;SSR polyvalent A\n93512;;Locomoteur\n", "93511;1;Suffixe court", "CC03")]
        [InlineData(typeof(SAMTPlateauxSrv), "9327171;;Rééducation motrice\n9327176;;Balnéo\n", "9999999;;Inconnu", "CC02")]
        [InlineData(typeof(ActSpe_SMURSrv), "Q0201;;SMUR terrestre\nQ0202;1;Héliporté\n", "Q0201;123;Suffixe long", "CC04")]
        [InlineData(typeof(ActSpe_SSRSrv), "936611;01;Atelier A\nSSR01;;Équipe mobile\n", "936612;1;Parcours", "CC03")]
        [InlineData(typeof(Plateau_PSYSrv), "93741;;ECT\n93742;1;rTMS\n", "93741;123;Suffixe long", "CC04")]
        [InlineData(typeof(SAC_PSYSrv), "93711;;Psychiatrie adultes\n93712;01;Hôpital de jour\n", "93721;;", "CC05")]
        [InlineData(typeof(SAMBU_PSYSrv), "93731;;CMP\n93732;;CATTP\n", "93799;;Inconnu", "CC02")]
        public void SectionsStd_ImportExportEnregistrementSuppression(Type typeSrv, string fichierValide, string ligneBloquante, string controle)
        {
            // Each type in the rows is created with its parameterless constructor and used through
            // the shared SA_Std_Srv base.
            SA_Std_Srv srv = (SA_Std_Srv)Activator.CreateInstance(typeSrv);

            // A clean import followed by an export must give back exactly the input file, once
            // line endings are normalised.
            Assert.Equal(0, srv.ImporterSA(Fichier(fichierValide), true, false).ERREUR.Rows.Count);
            Assert.Equal(2, srv.ObtenirLesSAStd().Count);
            Assert.Equal(fichierValide, Export(srv.GenererFichierExportParam, _rep + "Param.txt"));

            dsControle ds = srv.ImporterSA(Fichier("\n" + ligneBloquante + "\n" + fichierValide), true, false);
            Assert.Equal("2:" + controle, Controles(ds));
            Assert.Equal(1, ds.NombreErreurBloquante);
            Assert.Equal(2, srv.ObtenirLesSAStd().Count);

            // A third section reuses the root of the first section with suffix 09.
            // ObtenirLesSAStd(1) reads it by explicit establishment Id.
            srv.Enregistrer(new SABase(srv.ObtenirLesSAStd()[0].RacineSA, "09", "Ajoutée") { IdEtab = 1 });
            Assert.Equal(3, srv.ObtenirLesSAStd(1).Count);
            srv.SupprimerParIdEtablissement(1);
            Assert.Empty(srv.ObtenirLesSAStd());
        }

        [Fact]
        public void SAC_MCO_ImportExportEnregistrementSuppression()
        {
            SAC_MCOSrv srv = new SAC_MCOSrv();
            // The fourth field is the hospitalisation type. The line "9333;5" is stored under the
            // code 93335, that is root plus suffix.
            const string valide = "930112;;Médecine interne A;01\n9333;5;Réanimation;02\n";

            Assert.Equal(0, srv.ImporterSAC(Fichier(valide), true, false).ERREUR.Rows.Count);
            QuateviaList<SAC_MCO> sections = srv.ObtenirLesSAC();
            Assert.Equal(new[] { "930112", "93335" }, Codes(sections));
            // The type 02 on the second line reads back as SEMAINE.
            Assert.Equal(SAC_MCO.EnumTypeHospit.SEMAINE, sections[1].TypeHospit);
            Assert.Equal("Réanimation", sections[1].LibOfficiel.Libelle);
            Assert.Equal(valide, Export(srv.GenererFichierExportParam, _rep + "Param_SAC_MCO.txt"));

            dsControle ds = srv.ImporterSAC(Fichier("9301;;Médecine;03\n"), true, false);
            Assert.Equal("1:CC07", Controles(ds));
            Assert.Equal(2, srv.ObtenirLesSAC().Count);

            // The first save inserts the section. Once Id is taken from DerniereSequence, the
            // second save updates that row, so there are three codes, not four, and the new label
            // is read back.
            SAC_MCO sac = new SAC_MCO { RacineSA = "9301", SuffixeSaisi = "7", LibelleSaisi = "Médecine B", IdEtab = 1, TypeHospit = SAC_MCO.EnumTypeHospit.JOUR };
            srv.Enregistrer(sac);
            sac.Id = srv.DerniereSequence();
            sac.LibelleSaisi = "Médecine C";
            srv.Enregistrer(sac);
            Assert.Equal(new[] { "93017", "930112", "93335" }, Codes(srv.ObtenirLesSAC()));
            Assert.Equal("Médecine C", srv.ObtenirLesSAC()[0].LibelleSaisi);
            // SupprimerParId removes only the added section. The call after it deletes every SAC
            // of establishment 1.
            srv.SupprimerParId(sac.Id);
            Assert.Equal(2, srv.ObtenirLesSAC(1).Count);
            srv.SupprimerSACParIdEtablissement(1);
            Assert.Empty(srv.ObtenirLesSAC());
        }

        [Fact]
        public void SAMT_ImportExportEnregistrementSuppression()
        {
            SAMT_Srv srv = new SAMT_Srv();
            // The second line's last two fields, 2;3, read back as NonAmbulatoire and Groupement.
            // The first line reads back with nature Passage.
            const string valide = "93211;;Urgences;1;1\n9322;01;Bloc;2;3\n";

            Assert.Equal(0, srv.ImporterSAMT(Fichier(valide), true, false).ERREUR.Rows.Count);
            QuateviaList<SAMT> sections = srv.ObtenirLesSAMT();
            Assert.Equal(new[] { "93211", "932201" }, Codes(sections));
            Assert.Equal("Passage", sections[0].NatureUO);
            Assert.Equal(SAMT.EnumTypeSAMT.NonAmbulatoire, sections[1].TypeSAMT);
            Assert.Equal(SAMT.EnumModeSAMT.Groupement, sections[1].ModeSAMT);
            Assert.Equal(valide, Export(srv.GenererFichierExportParam, _rep + "Param_SAMT.txt"));

            dsControle ds = srv.ImporterSAMT(Fichier("9324;;Labo;3;1\n"), true, false);
            Assert.Equal("1:CC09", Controles(ds));
            Assert.Equal(2, srv.ObtenirLesSAMT().Count);

            // The section read back has an Id, so the first save updates its label. With Id set to
            // -1 and a new suffix, the second save inserts a third row, and DerniereSequence
            // reports 3 for it.
            SAMT samt = sections[0];
            samt.LibelleSaisi = "Urgences adultes";
            srv.Enregistrer(samt);
            samt.Id = -1;
            samt.SuffixeSaisi = "2";
            srv.Enregistrer(samt);
            Assert.Equal(3L, srv.DerniereSequence());
            Assert.Equal("Urgences adultes", srv.ObtenirLesSAMT()[0].LibelleSaisi);
            srv.SupprimerParId(3);
            Assert.Equal(2, srv.ObtenirLesSAMT(1).Count);
            srv.SupprimerSAMTParIdEtablissement(1);
            Assert.Empty(srv.ObtenirLesSAMT());
        }

        [Fact]
        public void ControlesDesLignes_RejetsEtAvertissements()
        {
            dsControle ds = new SAC_MCOSrv().ImporterSAC(Fichier(
                "9301\n9301;;Médecine\n;;Sans code;01\n9399;;Inconnue;01\n9301;A;Suffixe;01\n9301;12;Suffixe officiel;01\n" +
                "9301;;Médecine;01\n9301;;Doublon;01\n9333;;;01\n934141;;Soins intensifs;\n"), true, false);
            Assert.Equal("1:CG001 1:CG002 2:CG002 3:CC01 4:CC02 5:CC03 6:CC04b 8:CC04 9:CC05 10:CC06", Controles(ds));
            Assert.Equal(10, ds.NombreErreurBloquante);
            Assert.Empty(new SAC_MCOSrv().ObtenirLesSAC());

            ds = new SAMT_Srv().ImporterSAMT(Fichier("9324;;Labo;1;4\n9324;;;1;1\n9324;;Labo;1;1\n9324;;Labo;1;1\n"), true, false);
            Assert.Equal("1:CC10 2:CC07 4:CC04", Controles(ds));

            ds = new ActSpe_SSRSrv().ImporterSA(Fichier("SSR01;05;Équipe mobile\n936611;00;Atelier\n"), true, false);
            Assert.Equal("1:CC03bis 2:CC03", Controles(ds));
            Assert.False(((dsControle.ERREURRow)ds.ERREUR.Rows[0]).Bloquant);

            ds = new SAMTPlateauxSrv().ImporterSA(Fichier("9327171;Moteur\n9327171;;Moteur bis\n9327171;Moteur ter\n"), true, false);
            Assert.Equal("2:CC14 3:CC04", Controles(ds));
            Assert.Equal(1, ds.NombreErreurBloquante);

            // For SAC PSY the suffix 123 raises CC03, whereas the same suffix raised CC04 for the
            // PSY plateaux in the theory above.
            ds = new SAC_PSYSrv().ImporterSA(Fichier("93711;;Adultes\n93711;;Adultes bis\n93711;123;Suffixe\n"), true, false);
            Assert.Equal("2:CC04 3:CC03", Controles(ds));
        }

        /// <summary>
        /// Lignes du fichier faites du format pour i = 1 à nombre.
        /// </summary>
        static string Lignes(string format, int nombre)
        {
            // For example, Lignes("9301;{0:000};Médecine;01", 2) gives
            // "9301;001;Médecine;01\n9301;002;Médecine;01\n".
            StringBuilder lignes = new StringBuilder();
            for (int i = 1; i <= nombre; i++)
            {
                lignes.AppendFormat(format, i).Append('\n');
            }
            return lignes.ToString();
        }

        /// <summary>
        /// Le nombre maximal de sections annoncé est atteint, la section de trop refusée : SAC MCO 200,
        /// SAC SSR 40, plateaux PSY 50, activités spécifiques SSR 100, plateaux SSR 80 hors
        /// balnéothérapie et 10 de balnéothérapie (codes de la racine 9327176, ajoutés ici à la liste
        /// officielle).
        /// </summary>
        [Fact]
        public void NombreMaximalDeSections_AtteintPuisSectionDeTropRefusee()
        {
            Assert.Equal("201:CG010", Controles(new SAC_MCOSrv().ImporterSAC(Fichier(Lignes("9301;{0:000};Médecine;01", 201)), true, false)));
            Assert.Equal("41:CG010", Controles(new SAC_SSRSrv().ImporterSA(Fichier(Lignes("93511;{0:00};SSR", 41)), true, false)));
            Assert.Equal("51:CG010", Controles(new Plateau_PSYSrv().ImporterSA(Fichier(Lignes("93741;{0};ECT", 51)), true, false)));
            Assert.Equal("101:CG010", Controles(new ActSpe_SSRSrv().ImporterSA(Fichier(Lignes("936611;{0:00};Atelier", 99) + Lignes("936612;{0:00};Parcours", 2)), true, false)));

            // The official labels are loaded before codes are written directly into
            // liste_SAMTPlateaux below.
            new SAMTPlateauxSrv().ObtenirLibellesOfficiel();
            for (int i = 1; i <= 80; i++)
            {
                // Each pass adds two official codes, for example 9328007 and 932717607 for i = 7,
                // so 80 of each are available.
                Etat.BaseArcanh.ExecuterRequete("INSERT INTO liste_SAMTPlateaux (Code) VALUES ('9328" + i.ToString("000") + "'), ('9327176" + i.ToString("00") + "')");
            }
            SAMTPlateauxSrv plateaux = new SAMTPlateauxSrv();
            // The 80 plateaux outside the balnéothérapie root are accepted with no error.
            Assert.Equal("", Controles(plateaux.ImporterSA(Fichier(Lignes("9328{0:000};Plateau", 80)), true, false)));
            Assert.Equal(80, plateaux.ObtenirLesSAStd().Count);
            // The 80 plateaux are already stored, and the eleventh balnéothérapie line raises
            // CG011.
            Assert.Equal("11:CG011", Controles(plateaux.ImporterSA(Fichier(Lignes("9327176{0:00};Balnéo", 11)), true, false)));
        }

        /// <summary>
        /// Une ligne refusée (libellé manquant) ne réserve pas son code : la ligne valide du même code
        /// qui la suit n'est pas refusée comme doublon et, en import N-1, elle est importée.
        /// </summary>
        [Theory]
        [InlineData(typeof(Plateau_PSYSrv), "93741;1;")]
        [InlineData(typeof(SAC_SSRSrv), "93511;01;")]
        [InlineData(typeof(ActSpe_SSRSrv), "936611;01;")]
        [InlineData(typeof(ActSpe_SMURSrv), "Q0201;;")]
        public void LigneRefusee_LaLigneValideDuMemeCodeImportee(Type typeSrv, string ligneSansLibelle)
        {
            SA_Std_Srv srv = (SA_Std_Srv)Activator.CreateInstance(typeSrv);
            Assert.Equal("1:CC05", Controles(srv.ImporterSA(Fichier(ligneSansLibelle + "\n" + ligneSansLibelle + "Libellé\n"), true, true)));
            Assert.Single(srv.ObtenirLesSAStd());
        }

        /// <summary>
        /// SAMT d'un établissement de psychiatrie (nature d'UO en 4e champ) : une nature inconnue est
        /// l'erreur de sa ligne, les autres lignes sont contrôlées et, en import N-1, importées.
        /// </summary>
        [Fact]
        public void SAMT_Psychiatrie_NatureInconnueErreurDeLaLigne()
        {
            // The type is set on the current establishment before the service reads the six-field
            // lines.
            Etat.Etablissement.TypeLogiciel = Etat.EnumTypeLogicel.PSYCHIATRIE;
            SAMT_Srv srv = new SAMT_Srv();
            Assert.Equal("1:CC08", Controles(srv.ImporterSAMT(Fichier("9322;;Bloc;0;1;1\n9324;;Labo;7;1;1\n"), true, true)));
            Assert.Equal("Minute", srv.ObtenirLesSAMT()[0].NatureUO);
        }

        [Fact]
        public void TypagesLGGetLM_LectureEnregistrementMiseAJour()
        {
            LGG_TypageSrv lggSrv = new LGG_TypageSrv();
            // Before any save, reading the typing of establishment 1 gives null.
            Assert.Null(lggSrv.ObtenirLGG_Typage(1));
            LGG_Typage lgg = new LGG_Typage { IdEtab = 1, Rest = LGG_Typage.EnumDecoupageRestau.AutreRest, TypageBlanch = LGG_Typage.EnumTypageBlanc.Groupement };
            // Insert, then update once Id is taken from DerniereSequence. The count of 1 in the
            // table shows the second save updated the row.
            lggSrv.Enregistrer(lgg);
            lgg.Id = lggSrv.DerniereSequence();
            lgg.ServiceHospit = LGG_Typage.EnumServiceHospit.HospitGarage;
            lggSrv.Enregistrer(lgg);
            LGG_Typage lu = lggSrv.ObtenirLGG_Typage(1);
            Assert.Equal(lgg.Id, lu.Id);
            Assert.Equal(LGG_Typage.EnumDecoupageRestau.AutreRest, lu.Rest);
            Assert.Equal(LGG_Typage.EnumTypageBlanc.Groupement, lu.TypageBlanch);
            Assert.Equal(LGG_Typage.EnumServiceHospit.HospitGarage, lu.ServiceHospit);
            Assert.Equal(1L, Etat.BaseArcanh.SelectionCount("SELECT count(*) FROM LGG_TYPAGE"));

            LM_TypageSrv lmSrv = new LM_TypageSrv();
            Assert.Null(lmSrv.ObtenirLM_Typage(1));
            LM_Typage lm = new LM_Typage { IdEtab = 1, PharmaType = LM_Typage.EnumPharmaType.SousTraite };
            // Same insert then update pattern for the LM typing, checked by its table count.
            lmSrv.Enregistrer(lm);
            lm.Id = lmSrv.DerniereSequence();
            lm.SterilType = LM_Typage.EnumSterilType.Groupement;
            lmSrv.Enregistrer(lm);
            LM_Typage lmLu = lmSrv.ObtenirLM_Typage(1);
            Assert.Equal(LM_Typage.EnumPharmaType.SousTraite, lmLu.PharmaType);
            Assert.Equal(LM_Typage.EnumSterilType.Groupement, lmLu.SterilType);
            Assert.Equal(1L, Etat.BaseArcanh.SelectionCount("SELECT count(*) FROM LM_TYPAGE"));
            // Deleting by establishment removes both typings, so both reads go back to null.
            lggSrv.SupprimerParIdEtablissement(1);
            lmSrv.SupprimerParIdEtablissement(1);
            Assert.Null(lggSrv.ObtenirLGG_Typage(1));
            Assert.Null(lmSrv.ObtenirLM_Typage(1));
        }

        #region Etablissements
        /// <summary>
        /// LignesStd[i] is one valid line for FamillesStd()[i], so the two must keep the same order
        /// and length.
        /// </summary>
        static readonly string[] LignesStd = { "93511;;SSR polyvalent", "93711;01;Psychiatrie adultes", "9327171;;Moteur", "936611;01;Atelier A", "Q0201;;SMUR terrestre", "93741;;ECT", "93731;;CMP" };
        /// <summary>
        /// FamillesCochees[i] is checked with CodesCoches[i], in parallel order.
        /// </summary>
        static readonly SABase.enumTypeSA[] FamillesCochees = { SABase.enumTypeSA.ACTSPE_MCO, SABase.enumTypeSA.ACTSPE_PSY, SABase.enumTypeSA.MIG_SSR, SABase.enumTypeSA.Consult };
        static readonly string[] CodesCoches = { "93651", "93751", "V0101", "93471" };

        static SA_Std_Srv[] FamillesStd()
        {
            // New service instances on each call, in the order that LignesStd follows.
            return new SA_Std_Srv[] { new SAC_SSRSrv(), new SAC_PSYSrv(), new SAMTPlateauxSrv(), new ActSpe_SSRSrv(), new ActSpe_SMURSrv(), new Plateau_PSYSrv(), new SAMBU_PSYSrv() };
        }

        /// <summary>
        /// Etablissement MCO, SSR et PSY enregistré, devenu l'établissement courant, avec une section
        /// dans chaque famille.
        /// </summary>
        EtablissementBase EtablissementAvecSections(string finess, int annee)
        {
            EtablissementSrv srv = new EtablissementSrv();
            // Id -1 makes Enregistrer insert. The real Id is then read from DerniereSequence.
            EtablissementBase etab = new EtablissementBase { Id = -1, Finess = finess, RaisonSociale = "Clinique " + finess, Annee = annee, SanitaireMCO = true, SanitaireSSR = true, SanitairePSY = true };
            srv.Enregistrer(etab);
            etab.Id = srv.DerniereSequence();
            // The new establishment becomes current before the imports, so every section below is
            // attached to it.
            Etat.Etablissement = etab;
            // One SAC MCO, one SAMT, seven standard and four checked sections give 13 in all, the
            // count that the duplication and deletion tests expect.
            new SAC_MCOSrv().ImporterSAC(Fichier("9301;;Médecine;01\n"), true, false);
            new SAMT_Srv().ImporterSAMT(Fichier("9322;;Bloc;0;1\n"), true, false);
            SA_Std_Srv[] familles = FamillesStd();
            for (int i = 0; i < familles.Length; i++)
            {
                familles[i].ImporterSA(Fichier(LignesStd[i] + "\n"), true, false);
            }
            for (int i = 0; i < FamillesCochees.Length; i++)
            {
                new SABAseSrv(FamillesCochees[i]).Enregistrer(new SABase(CodesCoches[i], "", "") { IdEtab = etab.Id });
            }
            return etab;
        }

        /// <summary>
        /// Sections de l'établissement, toutes familles : famille:code;suffixe;libellé.
        /// </summary>
        static List<string> Sections(long idEtab)
        {
            List<string> sections = new List<string>();
            List<SABase> listeSA = new List<SABase>();
            // Families are always read in the same order, so two establishments can be compared
            // with one list equality.
            listeSA.AddRange(new SAC_MCOSrv().ObtenirLesSAC(idEtab));
            listeSA.AddRange(new SAMT_Srv().ObtenirLesSAMT(idEtab));
            foreach (SA_Std_Srv famille in FamillesStd())
            {
                listeSA.AddRange(famille.ObtenirLesSAStd(idEtab));
            }
            foreach (SABase.enumTypeSA famille in FamillesCochees)
            {
                listeSA.AddRange(new SABAseSrv(famille).ObtenirLesSA(new EtablissementBase { Id = idEtab }));
            }
            foreach (SABase sa in listeSA)
            {
                // One line per section: its type, root, suffix and label, without the
                // establishment Id, so copies of an establishment compare equal.
                sections.Add(sa.TypeSA + ":" + sa.RacineSA + ";" + sa.SuffixeSaisi + ";" + sa.LibelleSaisi);
            }
            return sections;
        }

        [Fact]
        public void Etablissements_EnregistrementParAnneeLectureEtChangementDeFiness()
        {
            EtablissementSrv srv = new EtablissementSrv();
            Assert.Empty(srv.ObtenirLesEtablissements());
            EtablissementBase etab = new EtablissementBase { Id = -1, Finess = "123456789", RaisonSociale = "Clinique", Annee = 2024, StatutEtab = EtablissementBase.EnumStatutEtab.EXOQN_PL, SanitaireMCO = true, EncSSR = false };
            // Each FINESS and year pair is a separate row: the 2025 save below adds a second
            // establishment for the same FINESS, and the third save updates the 2024 one.
            srv.Enregistrer(etab);
            etab.Id = srv.DerniereSequence();
            srv.Enregistrer(new EtablissementBase { Id = -1, Finess = "123456789", RaisonSociale = "Clinique", Annee = 2025 });
            etab.RaisonSociale = "Clinique du Parc";
            etab.SanitaireSSR = true;
            srv.Enregistrer(etab);

            Assert.Equal(2, srv.ObtenirLesEtablissements().Count);
            EtablissementBase lu = srv.ObtenirUnEtablissement("123456789", 2024);
            Assert.Equal(etab.Id, lu.Id);
            Assert.Equal("Clinique du Parc", lu.RaisonSociale);
            Assert.Equal(EtablissementBase.EnumStatutEtab.EXOQN_PL, lu.StatutEtab);
            // Flags that are set come back as set, EncSSR false included. SanitaireHAD was never
            // set and reads back as null, not false.
            Assert.True(lu.SanitaireMCO == true && lu.SanitaireSSR == true && lu.EncSSR == false);
            Assert.Null(lu.SanitaireHAD);
            Assert.NotEqual(etab.Id, srv.ObtenirUnEtablissement("123456789", 2025).Id);
            // A year with no saved row gives null.
            Assert.Null(srv.ObtenirUnEtablissement("123456789", 2023));

            // ModifierFiness renames the etab_<finess> folder under the data path: the file inside
            // moves with it, and the old folder no longer exists.
            string donnees = Etat.CheminTravailArcanh;
            Directory.CreateDirectory(donnees + "etab_123456789/Travail");
            File.WriteAllText(donnees + "etab_123456789/Travail/classeur.txt", "x");
            Assert.True(srv.ModifierFiness("987654321", etab));
            Assert.True(File.Exists(donnees + "etab_987654321/Travail/classeur.txt"));
            Assert.False(Directory.Exists(donnees + "etab_123456789"));
        }

        [Fact]
        public void Enregistrer_EtablissementHADGardeSesActivitesSpecifiquesMCO()
        {
            EtablissementSrv srv = new EtablissementSrv();
            EtablissementBase etab = new EtablissementBase { Id = -1, Finess = "123456789", RaisonSociale = "HAD", Annee = 2025, SanitaireHAD = true };
            srv.Enregistrer(etab);
            etab.Id = srv.DerniereSequence();
            SABAseSrv actSpeMCO = new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO);
            actSpeMCO.Enregistrer(new SABase("93651", "", "") { IdEtab = etab.Id });

            // Saving again with SanitaireHAD true keeps the MCO specific activity. Saving with it
            // false removes that activity.
            srv.Enregistrer(etab);
            Assert.Single(actSpeMCO.ObtenirLesSA(etab));
            etab.SanitaireHAD = false;
            srv.Enregistrer(etab);
            Assert.Empty(actSpeMCO.ObtenirLesSA(etab));
        }

        [Fact]
        public void DupliquerEtablissement_LaCopieDeLAnneeSuivanteALesSections()
        {
            EtablissementBase source = EtablissementAvecSections("123456789", 2024);
            long idSource = source.Id;

            // DupliquerEtablissement leaves the source's Id and year unchanged, and gives the copy
            // a new Id with the same 13 sections.
            EtablissementBase copie = new EtablissementSrv().DupliquerEtablissement(source, 2025);

            Assert.Equal(idSource, source.Id);
            Assert.Equal(2024, source.Annee);
            Assert.Equal(2025, copie.Annee);
            Assert.Equal("123456789", copie.Finess);
            Assert.NotEqual(idSource, copie.Id);
            Assert.Equal(13, Sections(copie.Id).Count);
            Assert.Equal(Sections(idSource), Sections(copie.Id));
        }

        [Fact]
        public void SupprimerEtablissement_SectionsEtClasseurSupprimes()
        {
            EtablissementSrv srv = new EtablissementSrv();
            EtablissementBase garde = EtablissementAvecSections("111111111", 2025);
            EtablissementBase etab = EtablissementAvecSections("123456789", 2025);
            // A typing for the deleted establishment, to check that deletion reaches it too.
            new LGG_TypageSrv().Enregistrer(new LGG_Typage { IdEtab = etab.Id });
            // The test creates DATA_STREAM itself, with one row for each establishment.
            Etat.BaseArcanh.CreationNouvelleTable("CREATE TABLE DATA_STREAM (idEtab INTEGER PRIMARY KEY, stream BLOB, Version VARCHAR(20))");
            Etat.BaseArcanh.ExecuterRequete("INSERT INTO DATA_STREAM (idEtab) VALUES (" + garde.Id + "), (" + etab.Id + ")");

            // Only the deleted establishment loses its row, sections, typing and stream. The other
            // establishment keeps its 13 sections and its stream row.
            srv.SupprimerEtablissement(etab);

            Assert.Null(srv.ObtenirUnEtablissement("123456789", 2025));
            Assert.Empty(Sections(etab.Id));
            Assert.Null(new LGG_TypageSrv().ObtenirLGG_Typage(etab.Id));
            Assert.Equal(13, Sections(garde.Id).Count);
            Assert.Equal(garde.Id.ToString(), Etat.BaseArcanh.SelectionScalar("SELECT group_concat(idEtab) FROM DATA_STREAM"));
        }
        /// <summary>
        /// Paquet d'identification .rtc tel que la plateforme le rend : finess_RTC_2025.info, le zip
        /// des Param_*.txt que l'export écrit pour l'établissement courant, plus un code SMUR inconnu
        /// (ancien format des activités spécifiques MCO) et un plateau inconnu, et manifeste.mnf
        /// (empreinte des deux fichiers). alterer change le fichier .info après l'empreinte.
        /// </summary>
        string PaquetIdentification(string finess, bool alterer)
        {
            // Export files go into one folder and the package parts into another, both under the
            // test directory.
            string dossier = _rep + "export/", paquet = _rep + "paquet/";
            Directory.CreateDirectory(dossier);
            Directory.CreateDirectory(paquet);
            // Each key gives a file name Param_<key>.txt, exported from the current
            // establishment's data.
            Dictionary<string, Action<string>> exports = new Dictionary<string, Action<string>>
            {
                { "IDENT", new EtablissementSrv().GenererFichierExportParam },
                { "SAC_MCO", new SAC_MCOSrv().GenererFichierExportParam },
                { "SMUR_MCO", new ActSpe_SMURSrv().GenererFichierExportParam },
                { "ActSpecMCO", new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO).GenererFichierExportParam },
                { "SAC_SSR", new SAC_SSRSrv().GenererFichierExportParam },
                { "SAMT_PLATEAUX", new SAMTPlateauxSrv().GenererFichierExportParam },
                { "ActSpecSSR", new ActSpe_SSRSrv().GenererFichierExportParam },
                { "MIG_SSR", new SABAseSrv(SABase.enumTypeSA.MIG_SSR).GenererFichierExportParam },
                { "SAC_PSY", new SAC_PSYSrv().GenererFichierExportParam },
                { "SAMBU_PSY", new SAMBU_PSYSrv().GenererFichierExportParam },
                { "ActSpecPSY", new SABAseSrv(SABase.enumTypeSA.ACTSPE_PSY).GenererFichierExportParam },
                { "Plateaux_PSY", new Plateau_PSYSrv().GenererFichierExportParam },
                { "SAMT", new SAMT_Srv().GenererFichierExportParam },
                { "Consult_Externe", new SABAseSrv(SABase.enumTypeSA.Consult).GenererFichierExportParam }
            };
            foreach (KeyValuePair<string, Action<string>> export in exports)
            {
                export.Value(dossier + "Param_" + export.Key + ".txt");
            }
            // The unknown SMUR code and the unknown plateau are added after the export, so that
            // the import of the package has lines to reject.
            File.AppendAllText(dossier + "Param_ActSpecMCO.txt", "Q0299\n", Encoding.Default);
            File.AppendAllText(dossier + "Param_SAMT_PLATEAUX.txt", "9329999;;Plateau inconnu\n", Encoding.Default);
            string dataZip = paquet + finess + ".2025.rtc.import_data.zip", info = paquet + "finess_RTC_2025.info";
            new QuateviaZipNetLib { FolderToZip = dossier, ZipFileName = dataZip }.ZipFolder();
            File.WriteAllText(info, "annee:2025\nfiness:" + finess + "\nraison:Clinique importée\n", Encoding.Default);
            // The manifest is computed over the .info file and the data zip before any change, so
            // an alteration made afterwards no longer matches it.
            File.WriteAllText(paquet + "manifeste.mnf", ControlIntegrite.CalculVersion(new[] { info, dataZip }) + "\n");
            if (alterer)
            {
                File.AppendAllText(info, "x");
            }
            string rtc = _rep + "RTC_2025_" + finess + ".rtc";
            // The package folder, with its .info file, data zip and manifest, is zipped into the
            // .rtc file that the import receives.
            new QuateviaZipNetLib { FolderToZip = paquet, ZipFileName = rtc }.ZipFolder();
            return rtc;
        }

        [Fact]
        public void PaquetIdentification_EtablissementCreePuisParametrageImporte()
        {
            EtablissementBase source = EtablissementAvecSections("123456789", 2024);
            string rtc = PaquetIdentification("987654321", false);
            EtablissementSrv srv = new EtablissementSrv();
            FileInfo dataZip = null;

            // The import creates the establishment from the .info file and fills dataZip.
            // ImporterParametrage below uses that file.
            EtablissementBase importe = srv.ImporterIdentificationEtablissement(rtc, ref dataZip);
            Assert.Equal("987654321", importe.Finess);
            Assert.Equal("Clinique importée", importe.RaisonSociale);
            Assert.Equal(importe.Id, srv.ObtenirUnEtablissement("987654321", 2025).Id);

            dsControle ds = srv.ImporterParametrage(dataZip, importe);

            // The export was written while the source establishment was current, so the imported
            // establishment gets the same sections.
            Assert.Equal(Sections(source.Id), Sections(importe.Id));
            EtablissementBase lu = srv.ObtenirUnEtablissement("987654321", 2025);
            Assert.True(lu.SanitaireMCO == true && lu.SanitaireSSR == true && lu.SanitairePSY == true);
            List<string> rejets = new List<string>();
            // Column 1 of each RAPPORT2 row holds the quoted text of a rejected line. The Q0299
            // line is expected there twice.
            foreach (System.Data.DataRow ligne in ds.Tables["RAPPORT2"].Rows)
            {
                rejets.Add((string)ligne[1]);
            }
            Assert.Equal(new[] { "\"Q0299\";;", "\"Q0299\";;", "\"9329999\";;Plateau inconnu" }, rejets);
            // l'établissement courant est rendu ; les anciens codes sont ceux de l'établissement importé
            Assert.Same(source, Etat.Etablissement);
            // Old codes are read for the current establishment, so the imported one is made
            // current first. The unknown plateau must be among its old codes.
            Etat.Etablissement = importe;
            Assert.Contains(new TranscodageSrv().ObtenirAnciensCodesSA(), delegate(SABase sa) { return sa.RacineSA == "9329999" && sa.LibelleSaisi == "Plateau inconnu"; });
        }

        [Fact]
        public void PaquetIdentification_FichierModifieRefuse()
        {
            string rtc = PaquetIdentification("987654321", true);
            EtablissementSrv srv = new EtablissementSrv();
            FileInfo dataZip = null;
            // The .info file changed after the manifest was computed, so the import throws, its
            // message mentions the signature, and no establishment is saved.
            ArcanhInfoException refus = Assert.Throws<ArcanhInfoException>(delegate { srv.ImporterIdentificationEtablissement(rtc, ref dataZip); });
            Assert.Contains("signature", refus.Message);
            Assert.Empty(srv.ObtenirLesEtablissements());
        }
        #endregion
    }
}
