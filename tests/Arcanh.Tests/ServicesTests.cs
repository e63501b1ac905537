using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Services de 003 : sections de l'établissement, typages LGG et LM. Base temporaire,
    /// répertoire de données temporaire (campagne 2025), établissement courant Id 1.
    /// </summary>
    [Collection("Etat")]
    public class ServicesTests : IDisposable
    {
        readonly string _rep = Path.Combine(Path.GetTempPath(), "arcanh_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public ServicesTests()
        {
            Directory.CreateDirectory(_rep);
            FixerEtat("_cheminTravailArcanh", _rep);
            FixerEtat("_annee", 2025);
            Etat.BaseArcanh = new GestionBase(new FileInfo(_rep + "Arcanh.db"));
            Etat.BaseArcanh.CreationBase();
            Etat.Etablissement = new EtablissementBase { Id = 1, Finess = "123456789", RaisonSociale = "Clinique d'essai" };
        }

        public void Dispose()
        {
            Etat.BaseArcanh.FermetureBase();
            Etat.BaseArcanh = null;
            Etat.Etablissement = null;
            FixerEtat("_cheminTravailArcanh", null);
            FixerEtat("_annee", 0);
            Directory.Delete(_rep, true);
        }

        /// <summary>
        /// Répertoire de données et année qu'InitialiserApplication tire de l'exécutable.
        /// </summary>
        static void FixerEtat(string champ, object valeur)
        {
            typeof(Etat).GetField(champ, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, valeur);
        }

        string Fichier(string contenu)
        {
            string nom = _rep + Guid.NewGuid().ToString("N") + ".txt";
            File.WriteAllText(nom, contenu, Encoding.Default);
            return nom;
        }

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
            SA_Std_Srv srv = (SA_Std_Srv)Activator.CreateInstance(typeSrv);

            Assert.Equal(0, srv.ImporterSA(Fichier(fichierValide), true, false).ERREUR.Rows.Count);
            Assert.Equal(2, srv.ObtenirLesSAStd().Count);
            Assert.Equal(fichierValide, Export(srv.GenererFichierExportParam, _rep + "Param.txt"));

            dsControle ds = srv.ImporterSA(Fichier("\n" + ligneBloquante + "\n" + fichierValide), true, false);
            Assert.Equal("2:" + controle, Controles(ds));
            Assert.Equal(1, ds.NombreErreurBloquante);
            Assert.Equal(2, srv.ObtenirLesSAStd().Count);

            srv.Enregistrer(new SABase(srv.ObtenirLesSAStd()[0].RacineSA, "09", "Ajoutée") { IdEtab = 1 });
            Assert.Equal(3, srv.ObtenirLesSAStd(1).Count);
            srv.SupprimerParIdEtablissement(1);
            Assert.Empty(srv.ObtenirLesSAStd());
        }

        [Fact]
        public void SAC_MCO_ImportExportEnregistrementSuppression()
        {
            SAC_MCOSrv srv = new SAC_MCOSrv();
            const string valide = "930112;;Médecine interne A;01\n9333;5;Réanimation;02\n";

            Assert.Equal(0, srv.ImporterSAC(Fichier(valide), true, false).ERREUR.Rows.Count);
            QuateviaList<SAC_MCO> sections = srv.ObtenirLesSAC();
            Assert.Equal(new[] { "930112", "93335" }, Codes(sections));
            Assert.Equal(SAC_MCO.EnumTypeHospit.SEMAINE, sections[1].TypeHospit);
            Assert.Equal("Réanimation", sections[1].LibOfficiel.Libelle);
            Assert.Equal(valide, Export(srv.GenererFichierExportParam, _rep + "Param_SAC_MCO.txt"));

            dsControle ds = srv.ImporterSAC(Fichier("9301;;Médecine;03\n"), true, false);
            Assert.Equal("1:CC07", Controles(ds));
            Assert.Equal(2, srv.ObtenirLesSAC().Count);

            SAC_MCO sac = new SAC_MCO { RacineSA = "9301", SuffixeSaisi = "7", LibelleSaisi = "Médecine B", IdEtab = 1, TypeHospit = SAC_MCO.EnumTypeHospit.JOUR };
            srv.Enregistrer(sac);
            sac.Id = srv.DerniereSequence();
            sac.LibelleSaisi = "Médecine C";
            srv.Enregistrer(sac);
            Assert.Equal(new[] { "93017", "930112", "93335" }, Codes(srv.ObtenirLesSAC()));
            Assert.Equal("Médecine C", srv.ObtenirLesSAC()[0].LibelleSaisi);
            srv.SupprimerParId(sac.Id);
            Assert.Equal(2, srv.ObtenirLesSAC(1).Count);
            srv.SupprimerSACParIdEtablissement(1);
            Assert.Empty(srv.ObtenirLesSAC());
        }

        [Fact]
        public void SAMT_ImportExportEnregistrementSuppression()
        {
            SAMT_Srv srv = new SAMT_Srv();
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

            ds = new SAMT_Srv().ImporterSAMT(Fichier("9324;;Labo;1;4\n9324;;;1;1\n9324;;Labo;1;1\n"), true, false);
            Assert.Equal("1:CC10 2:CC07 3:CC04", Controles(ds));

            ds = new ActSpe_SSRSrv().ImporterSA(Fichier("SSR01;05;Équipe mobile\n936611;00;Atelier\n"), true, false);
            Assert.Equal("1:CC03bis 2:CC03", Controles(ds));
            Assert.False(((dsControle.ERREURRow)ds.ERREUR.Rows[0]).Bloquant);

            ds = new SAMTPlateauxSrv().ImporterSA(Fichier("9327171;Moteur\n9327171;;Moteur bis\n9327171;Moteur ter\n"), true, false);
            Assert.Equal("2:CC14 3:CC04", Controles(ds));
            Assert.Equal(1, ds.NombreErreurBloquante);

            ds = new SAC_PSYSrv().ImporterSA(Fichier("93711;;Adultes\n93711;;Adultes bis\n93711;123;Suffixe\n"), true, false);
            Assert.Equal("2:CC04 3:CC03", Controles(ds));
        }

        [Fact]
        public void TypagesLGGetLM_LectureEnregistrementMiseAJour()
        {
            LGG_TypageSrv lggSrv = new LGG_TypageSrv();
            Assert.Null(lggSrv.ObtenirLGG_Typage(1));
            LGG_Typage lgg = new LGG_Typage { IdEtab = 1, Rest = LGG_Typage.EnumDecoupageRestau.AutreRest, TypageBlanch = LGG_Typage.EnumTypageBlanc.Groupement };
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
            lmSrv.Enregistrer(lm);
            lm.Id = lmSrv.DerniereSequence();
            lm.SterilType = LM_Typage.EnumSterilType.Groupement;
            lmSrv.Enregistrer(lm);
            LM_Typage lmLu = lmSrv.ObtenirLM_Typage(1);
            Assert.Equal(LM_Typage.EnumPharmaType.SousTraite, lmLu.PharmaType);
            Assert.Equal(LM_Typage.EnumSterilType.Groupement, lmLu.SterilType);
            Assert.Equal(1L, Etat.BaseArcanh.SelectionCount("SELECT count(*) FROM LM_TYPAGE"));
            lggSrv.SupprimerParIdEtablissement(1);
            lmSrv.SupprimerParIdEtablissement(1);
            Assert.Null(lggSrv.ObtenirLGG_Typage(1));
            Assert.Null(lmSrv.ObtenirLM_Typage(1));
        }
    }
}
