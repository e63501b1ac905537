/*
 * Tests the checked-code section services and the transcoding service against a database file that
 * AvecBaseTemporaire creates fresh for each test, with establishment Id 1 as the current one. Each
 * test builds a service for one section family, gives it files written by Fichier, and reads the
 * stored codes back through Codes, so assertions compare plain code lists. Dispose clears the
 * shared Etat state and the directory afterwards. The Etat collection keeps these tests from
 * running in parallel with the other classes that change the same static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Domaine.Utils;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Sections d'ArcanhBase (004) : listes officielles livrées, codes cochés par établissement,
    /// import d'un fichier de codes, transcodage N-1. Base temporaire, établissement courant Id 1.
    /// </summary>
    [Collection("Etat")]
    public class SectionsBaseTests : AvecBaseTemporaire
    {
        /// <summary>
        /// Each call writes a new uniquely named file in the test directory, so several input files
        /// in one test never overwrite each other.
        /// </summary>
        string Fichier(string contenu)
        {
            string nom = _rep + Guid.NewGuid().ToString("N") + ".txt";
            File.WriteAllText(nom, contenu, Encoding.Default);
            return nom;
        }

        /// <summary>
        /// Reduces sections to their entered codes; the assertions rely on the order in which the
        /// service returns the list.
        /// </summary>
        static List<string> Codes(List<SABase> listeSA)
        {
            return listeSA.ConvertAll(delegate(SABase sa) { return sa.CodeSASaisi; });
        }

        [Fact]
        public void ImportListeCochee_LignesValides_CodesCochesAvecLibelleOfficiel()
        {
            SABAseSrv lmSrv = new SABAseSrv(SABase.enumTypeSA.LM);
            // The blank middle line raises no control, and the codes come back as 9361 then 9362
            // although the file lists 9362 first.
            dsControle ds = lmSrv.ImporterSABaseListCheckBox(Fichier("9362\n\n9361\n"), false);

            Assert.Equal(0, ds.ERREUR.Rows.Count);
            Assert.Equal(0, ds.NombreErreurBloquante);
            List<SABase> coches = lmSrv.ObtenirLesSA();
            Assert.Equal(new[] { "9361", "9362" }, Codes(coches));
            Assert.Equal("Pharmacie", coches[0].LibOfficiel.Libelle);
            Assert.Equal(SABase.enumTypeSA.LM, coches[0].TypeSA);
            // After the import, the official list table for this family exists in the base.
            Assert.True(Etat.BaseArcanh.VerificationTableExist("liste_LM"));
        }

        [Fact]
        public void ImportListeCochee_LigneBloquante_RapporteeEtRienChange()
        {
            SABAseSrv lmSrv = new SABAseSrv(SABase.enumTypeSA.LM);
            // A code that is already checked shows that a file with blocking errors leaves the
            // stored checks as they were.
            lmSrv.Enregistrer(new SABase("9363", "", "") { IdEtab = 1 });

            dsControle ds = lmSrv.ImporterSABaseListCheckBox(Fichier("9361\n9999;x\n9361\n"), false);

            Assert.Equal(2, ds.NombreErreurBloquante);
            dsControle.ERREURRow inconnu = (dsControle.ERREURRow)ds.ERREUR.Rows[0];
            Assert.Equal("CC02", inconnu.CodeControle);
            // The error text quotes the code and keeps the rest of the line after the separator.
            Assert.Equal("\"9999\";x", inconnu.Erreur);
            Assert.Equal(2, inconnu.NumeroLigne);
            Assert.True(inconnu.Bloquant);
            dsControle.ERREURRow doublon = (dsControle.ERREURRow)ds.ERREUR.Rows[1];
            Assert.Equal("CC04", doublon.CodeControle);
            Assert.Equal(3, doublon.NumeroLigne);
            Assert.Equal(new[] { "9363" }, Codes(lmSrv.ObtenirLesSA()));
        }

        [Fact]
        public void ImportListeCocheeNmoins1_CodesValidesRemplacentLesCoches()
        {
            SABAseSrv lmSrv = new SABAseSrv(SABase.enumTypeSA.LM);
            lmSrv.Enregistrer(new SABase("9363", "", "") { IdEtab = 1 });

            // The last argument is true here, for the N-1 import: the unknown 9999 is still
            // blocking, yet the valid 9361 replaces the earlier checked 9363.
            dsControle ds = lmSrv.ImporterSABaseListCheckBox(Fichier("9361\n9999\n"), true);

            Assert.Equal(1, ds.NombreErreurBloquante);
            Assert.StartsWith("Cette section n'existe plus", ((dsControle.ERREURRow)ds.ERREUR.Rows[0]).NomControle);
            Assert.Equal(new[] { "9361" }, Codes(lmSrv.ObtenirLesSA()));
        }

        [Fact]
        public void CochesEnregistreesParEtablissement_ExportReluParImport()
        {
            SABAseSrv migSrv = new SABAseSrv(SABase.enumTypeSA.MIG_SSR);
            migSrv.Enregistrer(new SABase("V0101", "", "") { IdEtab = 1 });
            migSrv.Enregistrer(new SABase("HORSMCO01", "", "") { IdEtab = 1 });
            migSrv.Enregistrer(new SABase("V0102", "", "") { IdEtab = 2 });
            // The table sequence counts all three inserts across both establishments, so the codes
            // of both establishments go into one table.
            Assert.Equal(3L, (long)Etat.BaseArcanh.SelectionScalar(String.Format(Requetes.SELECT_SEQUENCE_TABLE, "sa_mig_ssr")));

            EtablissementBase etab2 = new EtablissementBase { Id = 2 };
            // Without an argument, ObtenirLesSA reads the current establishment, Id 1. With etab2
            // it reads only that establishment's code.
            Assert.Equal(new[] { "HORSMCO01", "V0101" }, Codes(migSrv.ObtenirLesSA()));
            Assert.Equal(new[] { "V0102" }, Codes(migSrv.ObtenirLesSA(etab2)));

            string export = _rep + "Param_MIG_SSR.txt";
            migSrv.GenererFichierExportParam(export);
            // The export of establishment 1 is imported while establishment 2 is current, so
            // establishment 2 now holds the two codes from establishment 1 instead of V0102.
            Etat.Etablissement = etab2;
            migSrv.ImporterSABaseListCheckBox(export, false);
            Assert.Equal(new[] { "HORSMCO01", "V0101" }, Codes(migSrv.ObtenirLesSA()));

            // Deleting by establishment Id 1 empties that establishment and leaves the two codes
            // of establishment 2, as the count of 2 on the next lines shows.
            migSrv.SupprimerParIdEtablissement(1);
            Assert.Empty(migSrv.ObtenirLesSA(new EtablissementBase { Id = 1 }));
            Assert.Equal(2, migSrv.ObtenirLesSA(etab2).Count);
        }

        [Fact]
        public void CodeOfficielInconnu_NullEtLibelleVideSurLaSection()
        {
            SABAseSrv actSpeSrv = new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO);
            // A code that is not in the official list gives null, not an empty label.
            Assert.Null(actSpeSrv.ObtenirLibelleOfficiel("93999"));
            LibelleOfficiel lactarium = actSpeSrv.ObtenirLibelleOfficiel("93655");
            Assert.Equal("Montant", lactarium.NatureUoRTC);
            Assert.Equal("IMPUTATIONS SUR LES SA CONSOMMATRICES", lactarium.InfoRTC.ToUpper());

            // A section whose code has no official entry still loads, and its RTC info and long
            // label read back as empty strings, not null.
            actSpeSrv.Enregistrer(new SABase("93999", "", "") { IdEtab = 1 });
            SABase section = actSpeSrv.ObtenirLesSA()[0];
            Assert.Equal("", section.LibOfficiel.InfoRTC);
            Assert.Equal("", section.LibelleLong);
        }

        [Fact]
        public void Transcodage_AnciensCodesEtCorrespondancesEcritesDansAANA()
        {
            TranscodageSrv transcodage = new TranscodageSrv();
            // Before the table is filled, the current establishment reports no old section codes.
            Assert.False(transcodage.EtablissementAvecAncienCodeSA(Etat.Etablissement));
            // The two SAC entries are identical, so the expected list has the old code 930101
            // (root 9301 plus suffix 01) only once. Old codes are kept per establishment, as
            // establishment 2 reports none.
            transcodage.InitialisationTable_ANCIEN_CODESA(new List<SABase>
            {
                new SABase("9301", "01", "Médecine A") { TypeSA = SABase.enumTypeSA.SAC_MCO },
                new SABase("9301", "01", "Médecine A") { TypeSA = SABase.enumTypeSA.SAC_MCO },
                new SABase("9329909", "", "") { TypeSA = SABase.enumTypeSA.ACTSPE_SSR }
            });
            Assert.True(transcodage.EtablissementAvecAncienCodeSA(Etat.Etablissement));
            Assert.False(transcodage.EtablissementAvecAncienCodeSA(new EtablissementBase { Id = 2 }));
            Assert.Equal(new[] { "9329909", "930101" }, Codes(transcodage.ObtenirAnciensCodesSA()));

            // The second correspondence has no old label, and its new label contains angle
            // brackets to check escaping in the HTML output.
            transcodage.EnregistrerCorrespAANA(new List<CorrespAANA>
            {
                new CorrespAANA { CodeAncien = "930101", LibelleAncien = "Médecine A", CodeNouveau = "930112", LibelleNouveau = "Médecine interne" },
                new CorrespAANA { CodeAncien = "9329909", CodeNouveau = "9327171", LibelleNouveau = "Plateau <moteur>" }
            });
            transcodage.Fichier_AANA(_rep + "00aana.txt");
            transcodage.Fichier_AANA_HTML(_rep + "00aana.html");

            // The text file has one "old;new" line per correspondence, in the order they were
            // saved.
            Assert.Equal(new[] { "930101;930112", "9329909;9327171" }, File.ReadAllLines(_rep + "00aana.txt", Encoding.Default));
            string html = File.ReadAllText(_rep + "00aana.html", Encoding.Default);
            // The HTML is decoded before the match, so accented letters match whether they are
            // written as entities or not.
            Assert.Contains("<td>930101</td><td>Médecine A</td><td>930112</td><td>Médecine interne</td>", WebUtility.HtmlDecode(html));
            // The raw HTML must carry the angle brackets of a label as entities.
            Assert.Contains("Plateau &lt;moteur&gt;", html);
        }
    }

    /// <summary>
    /// Base temporaire (Arcanh.db dans un répertoire du test), établissement courant Id 1.
    /// </summary>
    public abstract class AvecBaseTemporaire : IDisposable
    {
        /// <summary>
        /// A new directory for each test instance. The trailing separator lets file paths be built
        /// by plain concatenation.
        /// </summary>
        protected readonly string _rep = Path.Combine(Path.GetTempPath(), "arcanh_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        protected AvecBaseTemporaire()
        {
            Directory.CreateDirectory(_rep);
            // The database file lives inside the test directory, so Dispose removes it together
            // with the directory.
            Etat.BaseArcanh = new GestionBase(new FileInfo(_rep + "Arcanh.db"));
            Etat.BaseArcanh.CreationBase();
            // Services that are called without an establishment use this current establishment, Id
            // 1.
            Etat.Etablissement = new EtablissementBase { Id = 1, Finess = "123456789", RaisonSociale = "Clinique d'essai" };
        }

        public void Dispose()
        {
            // The base is closed before the directory that holds its file is deleted.
            Etat.BaseArcanh.FermetureBase();
            Etat.BaseArcanh = null;
            Etat.Etablissement = null;
            // ModifEnCours is reset too, so the next test does not start with a change flagged as
            // in progress.
            Etat.ModifEnCours = false;
            Directory.Delete(_rep, true);
        }
    }
}
