/*
 * Tests the static helpers of ClasseurBaseSrv and TransmissionBaseSrv on small workbooks. Each
 * workbook is written with EPPlus, saved to disk and reopened through
 * ClasseurBaseSrv.OuvrirClasseur. Further tests check the delivered model's layout as FeuilleARC
 * reads it, and a cycle of saving to the database and reloading. Each test instance gets a fresh
 * temporary directory, which Dispose deletes. Tests that start the program first point
 * XDG_DATA_HOME into that directory. Dispose also closes the database and clears the static Etat
 * fields, and the Etat collection keeps these tests from running in parallel with other tests that
 * share that static state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using OfficeOpenXml;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using SpreadsheetGear;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Classeur d'ArcanhBase (004) : aides de ClasseurBaseSrv sur des classeurs faits par EPPlus,
    /// valeurs des fichiers de sortie, modèle livré lu par FeuilleARC, classeur enregistré en base et
    /// relu. Les données du logiciel vont dans un répertoire temporaire (XDG_DATA_HOME).
    /// </summary>
    [Collection("Etat")]
    public class ClasseurBaseTests : IDisposable
    {
        /// <summary>
        /// Unique per test because xUnit builds a new instance for each test. The trailing
        /// separator lets callers append file names by plain concatenation.
        /// </summary>
        readonly string _rep = Path.Combine(Path.GetTempPath(), "arcanh_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        /// <summary>
        /// Value before any test changes it, put back by Dispose. If it is null, setting it back
        /// removes the variable again.
        /// </summary>
        readonly string _xdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public ClasseurBaseTests()
        {
            Directory.CreateDirectory(_rep);
        }

        public void Dispose()
        {
            // Closed and cleared so that the next test starts with no database or establishment
            // left in the static Etat.
            if (Etat.BaseArcanh != null) Etat.BaseArcanh.FermetureBase();
            Etat.BaseArcanh = null;
            Etat.Etablissement = null;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _xdg);
            // The recursive delete removes the test workbooks and any program data created under
            // donnees.
            Directory.Delete(_rep, true);
        }

        /// <summary>
        /// Démarrage du programme, ses données sous le répertoire du test.
        /// </summary>
        void InitialiserApplication()
        {
            // The order matters: the variable is set before the program starts, so its data land
            // under _rep rather than in the user's data directory.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _rep + "donnees");
            Etat.InitialiserApplication(Etat.EnumTypeLogicel.RTC);
        }

        string Fichier(Action<ExcelWorksheet> remplir)
        {
            // A random name keeps several workbooks made in one test from colliding.
            string chemin = _rep + Guid.NewGuid().ToString("N") + ".xlsx";
            using (ExcelPackage paquet = new ExcelPackage())
            {
                // The sheet is named Identification because the version helpers read and write
                // that sheet.
                remplir(paquet.Workbook.Worksheets.Add("Identification"));
                paquet.SaveAs(new FileInfo(chemin));
            }
            return chemin;
        }

        IWorksheet Feuille(Action<ExcelWorksheet> remplir)
        {
            // Going through OuvrirClasseur makes the sheet under test the SpreadsheetGear view of
            // the saved file, addressed with zero-based indexes.
            return ClasseurBaseSrv.OuvrirClasseur(Fichier(remplir)).Worksheets[0];
        }

        [Fact]
        public void RepertorierLignes_ZoneFusionneeEtCodeCompose()
        {
            IWorksheet feuille = Feuille(ws =>
            {
                ws.Cells["B3"].Value = "x1";
                ws.Cells["B3:B6"].Merge = true;
                ws.Cells["B8"].Value = "a+b";
                ws.Cells["B9"].Value = "x1";
            });
            // la fusion des lignes 2 à 5 donne sa ligne du milieu ; le premier code l'emporte
            Dictionary<string, int> lignes = ClasseurBaseSrv.RepertorierLignes(feuille, 1, 2, 8, null);
            // The arguments are column B (index 1) and rows 2 to 8. Codes come back upper-cased.
            // a+b on row 7 yields A+B and also its parts A and B, each mapped to row 7. X1 maps to
            // 4 from the merged rows 2 to 5.
            Assert.Equal(new Dictionary<string, int> { { "X1", 4 }, { "A", 7 }, { "B", 7 }, { "A+B", 7 } }, lignes);
            // With the last argument false, the composite code stays whole and is not split.
            // Comparing Keys also checks that entries keep the order in which the rows were read.
            Assert.Equal(new[] { "X1", "A+B" }, ClasseurBaseSrv.RepertorierLignes(feuille, 1, 2, 8, null, false).Keys);
        }

        [Fact]
        public void RepertorierColonnes_CodesEntreLesBornesDeFeuilleARC()
        {
            IWorksheet feuille = Feuille(ws =>
            {
                // TAB_DEB in B1 and TAB_FIN in E1 bound the code columns to indexes 1 through 4.
                // The A4 and A5 markers are the row markers FeuilleARC looks for.
                ws.Cells["B1"].Value = "TAB_DEB";
                ws.Cells["E1"].Value = "TAB_FIN";
                ws.Cells["A4"].Value = "CODE_SA";
                ws.Cells["A5"].Value = "TAB_DEB TAB_FIN";
                ws.Cells["B4"].Value = "sa1";
                ws.Cells["D4"].Value = "SA1";
                ws.Cells["E4"].Value = " 9361 ";
                ws.Cells["F4"].Value = "hors";
            });
            // sa1 in B4 becomes SA1 at column 1, and D4's repeat of it is dropped. The padded 9361
            // in E4 is trimmed. hors in F4 lies past TAB_FIN and is left out.
            Assert.Equal(new Dictionary<string, int> { { "SA1", 1 }, { "9361", 4 } }, ClasseurBaseSrv.RepertorierColonnes(new FeuilleARC(feuille)));
        }

        [Fact]
        public void CopieModeleColonne_FormatsEtFormulesVerrouilleesDuModele()
        {
            IWorksheet feuille = Feuille(ws =>
            {
                ws.Cells["A1"].Value = "Libellé";
                ws.Cells["A2"].Style.Locked = false;
                ws.Cells["A3"].Formula = "SUM(A2:A2)";
                ws.Cells["C2"].Value = 5;
                ws.Cells["C3"].Formula = "1";
            });
            // Zero-based (first row, first column, last row, last column): column A rows 1–3 is
            // the model and column C the target.
            ClasseurBaseSrv.CopieModeleColonne(feuille.Range[0, 0, 2, 0], feuille.Range[0, 2, 2, 2]);
            Assert.Equal("Libellé", feuille.Cells["C1"].Text);
            // The lock state comes from A2, while C2's own value 5 is kept, since A2 holds no
            // value.
            Assert.False(feuille.Cells["C2"].Locked);
            Assert.Equal(5.0, feuille.Cells["C2"].Value);
            // The formula is copied relative to the target column, so SUM(A2:A2) becomes a sum
            // starting at C2. It evaluates to C2's 5, replacing the formula 1.
            Assert.StartsWith("=SUM(C2", feuille.Cells["C3"].Formula);
            Assert.Equal(5.0, feuille.Cells["C3"].Value);
        }

        [Fact]
        public void MasquerLignes_VerrouilleEtMasque_DemasquerLignesRemontre()
        {
            IWorksheet feuille = Feuille(ws =>
            {
                ws.Cells["A3"].Value = "MASQUER";
                ws.Cells["B3"].Style.Locked = false;
                ws.Cells["A6"].Value = "repère";
                ws.Cells["B6"].Value = 2;
            });
            // Zero-based rows 2 to 3 are sheet rows 3 and 4. The unlocked B3 ends up locked, and
            // the text in A3 stays.
            ClasseurBaseSrv.MasquerLignes(feuille, 2, 3);
            Assert.True(feuille.Range[2, 0, 3, 0].EntireRow.Hidden);
            Assert.True(feuille.Cells["B3"].Locked);
            Assert.Equal("MASQUER", feuille.Cells["A3"].Text);

            // effacer la zone ne vide que la colonne A
            ClasseurBaseSrv.MasquerLignes(feuille, 5, 5, true);
            // Row 5 is sheet row 6: the true flag empties A6, but B6 keeps its 2.
            Assert.Equal("", feuille.Cells["A6"].Text);
            Assert.Equal(2.0, feuille.Cells["B6"].Value);

            // Only the given rows are shown again. Row 5, hidden by the second call, must stay
            // hidden.
            ClasseurBaseSrv.DemasquerLignes(feuille, 2, 3);
            Assert.False(feuille.Cells[2, 0].EntireRow.Hidden);
            Assert.False(feuille.Cells[3, 0].EntireRow.Hidden);
            Assert.True(feuille.Cells[5, 0].EntireRow.Hidden);
        }

        [Fact]
        public void EffaceZoneSansFormule_GardeLesFormules()
        {
            IWorksheet feuille = Feuille(ws =>
            {
                ws.Cells["B2"].Value = 1;
                ws.Cells["C2"].Value = "texte";
                ws.Cells["B3"].Formula = "B2*2";
                ws.Cells["D2"].Value = 9;
            });
            // The zone is rows 1 to 2 and columns 1 to 2, that is B2:C3. Constant values there are
            // emptied, the formula in B3 stays, and D2 outside the zone keeps 9.
            ClasseurBaseSrv.EffaceZoneSansFormule(feuille, 1, 2, 1, 2);
            Assert.Null(feuille.Cells["B2"].Value);
            Assert.Null(feuille.Cells["C2"].Value);
            Assert.Equal("=B2*2", feuille.Cells["B3"].Formula);
            Assert.Equal(9.0, feuille.Cells["D2"].Value);
        }

        [Fact]
        public void CalculerPlage_DeDeuxAdresses()
        {
            // One range built from two corner addresses. B2 to D5 spans sheet rows 2 to 5, hence
            // four rows.
            IRange plage = ClasseurBaseSrv.CalculerPlage(Feuille(ws => { }), "B2", "D5");
            Assert.Equal("$B$2:$D$5", plage.Address);
            Assert.Equal(4, plage.RowCount);
        }

        [Fact]
        public void CrypteDecrypteClasseur_PuisOuvrirClasseurRetablitEntete()
        {
            string chemin = Fichier(ws => ws.Cells["A1"].Value = "ok");
            // After encoding, the file no longer starts with the zip signature: its first two
            // bytes are zero.
            ClasseurBaseSrv.CrypteDecrypteClasseur(chemin, true);
            Assert.Equal(new byte[] { 0, 0 }, File.ReadAllBytes(chemin).Take(2));

            // OuvrirClasseur still reads the encoded file, and afterwards the file on disk starts
            // with PK again, so opening restores the header in place.
            Assert.Equal("ok", ClasseurBaseSrv.OuvrirClasseur(chemin).Worksheets[0].Cells["A1"].Text);
            Assert.Equal("PK", Encoding.ASCII.GetString(File.ReadAllBytes(chemin), 0, 2));
        }

        [Fact]
        public void VersionClasseur_EcriteEnE8EtRelueSansPrefixe()
        {
            IWorkbook classeur = Feuille(ws => { }).Workbook;
            // A workbook never given a version reads as an empty string.
            Assert.Equal("", ClasseurBaseSrv.GetVersionClasseurTexte(classeur));
            ClasseurBaseSrv.SetVersionClasseur(classeur, "2025.1.0.3", true);
            // E8 holds the prefixed version and F8 the model label. The getter returns the version
            // without its Version prefix.
            Assert.Equal("Version 2025.1.0.3", classeur.Sheets["Identification"].Cells["E8"].Text);
            Assert.Equal("Version MODELE QUATEVIA", classeur.Sheets["Identification"].Cells["F8"].Text);
            Assert.Equal("2025.1.0.3", ClasseurBaseSrv.GetVersionClasseurTexte(classeur));
        }

        [Fact]
        public void FormaterValeurFichierSortie_PetitNombreTexteSurDeuxLignesEtNA()
        {
            IWorksheet feuille = Feuille(ws =>
            {
                ws.Cells["A1"].Value = 0.00001;
                ws.Cells["A2"].Value = 0.00001;
                ws.Cells["A2"].Style.Numberformat.Format = "0.00E+00";
                ws.Cells["A3"].Value = " deux\nlignes ";
                ws.Cells["A4"].Formula = "NA()";
                ws.Cells["A5"].Value = "x #N/A";
            });
            // The separator is taken from the running culture, so the expectation holds in any
            // locale.
            string separateur = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // A tiny number in General format comes out in plain decimal notation rather than
            // scientific notation.
            Assert.Equal("0" + separateur + "00001", TransmissionBaseSrv.FormaterValeurFichierSortie(feuille.Cells["A1"]));
            // With a scientific number format, the result instead matches the double's default
            // ToString.
            Assert.Equal((0.00001).ToString(), TransmissionBaseSrv.FormaterValeurFichierSortie(feuille.Cells["A2"]));
            // Surrounding spaces are trimmed, and the newline becomes a single space.
            Assert.Equal("deux lignes", TransmissionBaseSrv.FormaterValeurFichierSortie(feuille.Cells["A3"]));
            // An #N/A error gives 0. The #N/A text inside a string is also replaced by 0.
            Assert.Equal("0", TransmissionBaseSrv.FormaterValeurFichierSortie(feuille.Cells["A4"]));
            Assert.Equal("x 0", TransmissionBaseSrv.FormaterValeurFichierSortie(feuille.Cells["A5"]));
        }

        /// <summary>
        /// Collects, in column order, the codes of the columns inside block cle whose type row
        /// repeats cle. Columns of another type within the range are skipped.
        /// </summary>
        static List<string> Codes(FeuilleARC feuille, string cle)
        {
            List<string> codes = new List<string>();
            for (int col = feuille.PlageCols[cle].Debut; col <= feuille.PlageCols[cle].Fin; col++)
            {
                if (feuille.Sheet.Cells[feuille.LigneTypeSA, col].Text == cle) codes.Add(feuille.Sheet.Cells[feuille.LigneCodeSA, col].Text);
            }
            return codes;
        }

        /// <summary>
        /// The code list of one family as delivered in the official label lists.
        /// </summary>
        static List<string> CodesOfficiels(SABase.enumTypeSA famille)
        {
            return new LibelleOfficielSrv(famille).ObtenirLibellesOfficiels().Select(l => l.Code).ToList();
        }

        [Fact]
        public void ModeleLivre_DispositionLueParFeuilleARC_ColonnesFixesDesListes()
        {
            InitialiserApplication();
            // The delivered model, whose stored version must equal the running product version.
            IWorkbook modele = ClasseurBaseSrv.OuvrirClasseurModele();
            Assert.Equal(Etat.VersionProduit, ClasseurBaseSrv.GetVersionClasseurTexte(modele));

            FeuilleARC cn = new FeuilleARC(modele.Worksheets["CN"]);
            // Zero-based positions that FeuilleARC reads from CN: table rows 12 to 22 from column
            // 3, codes on row 11, types on row 3. There is no type column in line (-1), unlike
            // C_ind below.
            Assert.Equal(new[] { 12, 22, 3, 1, 1, 11, 3, -1 }, new[] { cn.TabLigneDeb, cn.TabLigneFin, cn.TabColDeb, cn.ColCodeImport, cn.ColCodeSortie, cn.LigneCodeSA, cn.LigneTypeSA, cn.ColTypeSAEnLigne });
            // CRPA is the last column block, so it ends at the table's last column.
            Assert.Equal(cn.TabColFin, cn.PlageCols["CRPA"].Fin);
            Assert.Equal(20, cn.PlageCols["SAC_MCO"].NbCol);
            // SAC_MCO spans 20 columns, and its first code cell is empty.
            Assert.Equal("", cn.Sheet.Cells[cn.LigneCodeSA, cn.PlageCols["SAC_MCO"].Debut].Text);
            // blanchisserie, puis la restauration en une section (+1) ou découpée (+2)
            int lgg = cn.PlageCols["LGG"].Debut;
            Assert.Equal(new[] { "9314", "9313", "93130" }, new[] { lgg, lgg + 1, lgg + 2 }.Select(c => cn.Sheet.Cells[cn.LigneCodeSA, c].Text));

            // une colonne fixe par code des listes livrées
            Assert.Equal(CodesOfficiels(SABase.enumTypeSA.LGG).OrderBy(c => c), Codes(cn, "LGG").OrderBy(c => c));
            Assert.Equal(CodesOfficiels(SABase.enumTypeSA.LM), Codes(cn, "LM"));
            Assert.Equal(new[] { "CRPA_HGHT" }.Concat(CodesOfficiels(SABase.enumTypeSA.BudgetsAnnexes)), Codes(cn, "CRPA"));
            // Consultation codes not starting with 93472 are spread over the CONSULT_MCO block and
            // then the ACTEXT block.
            Assert.Equal(CodesOfficiels(SABase.enumTypeSA.Consult).Where(c => !c.StartsWith("93472")), Codes(cn, "CONSULT_MCO").Concat(Codes(cn, "ACTEXT")));

            FeuilleARC cInd = new FeuilleARC(modele.Worksheets["C_ind"]);
            // PlageLignes reuses NbCol as the row count of the LM block.
            IEnumerable<int> lignesLM = Enumerable.Range(cInd.PlageLignes["LM"].Debut, cInd.PlageLignes["LM"].NbCol);
            // On C_ind each LM code sits one column right of the type column, and that column is
            // also the import code column.
            Assert.Equal(CodesOfficiels(SABase.enumTypeSA.LM), lignesLM.Select(l => cInd.Sheet.Cells[l, cInd.ColTypeSAEnLigne + 1].Text));
            Assert.Equal(cInd.ColTypeSAEnLigne + 1, cInd.ColCodeImport);

            FeuilleARC controle = new FeuilleARC(modele.Worksheets["Contrôle saisie RTC"]);
            // The control sheet has no import code column; its two output codes sit on rows 4 and
            // 6.
            Assert.Equal(-1, controle.ColCodeImport);
            Assert.Equal(new Dictionary<string, int> { { "LIG_SORTIE_1", 4 }, { "LIG_SORTIE_2", 6 } }, controle.LignesCodeSortieRTC);
            // Negative amounts are refused on ETPR but allowed on CN.
            Assert.True(new FeuilleARC(modele.Worksheets["ETPR"]).MontantNegatifInterdit);
            Assert.False(cn.MontantNegatifInterdit);
        }

        [Fact]
        public void EnregistrerClasseur_ZipEnBase_RelienChargerClasseurPourGeneration()
        {
            InitialiserApplication();
            // Saving needs a current establishment. Id 3 is what ClasseurExist is asked about
            // below.
            Etat.Etablissement = new EtablissementBase { Id = 3, Finess = "123456789" };
            ClasseurBaseSrv service = new ClasseurBaseSrv();
            IWorkbook classeur = service.ChargerClasseurPourGeneration();
            classeur.Worksheets["CRP"].Cells["D5"].Value = 400.0;
            // The checks below show what the save does: it stores the workbook for Id 3 with the
            // product version, leaves the working directory empty and writes info_onglet.txt.
            Assert.True(service.EnregistrerClasseur(false));

            Assert.True(service.ClasseurExist(3));
            Assert.False(service.ClasseurExist(4));
            Assert.Equal(Etat.VersionProduit, service.ObtenirVersionClasseur(3));
            Assert.Empty(Directory.GetFiles(Etat.CheminTravailEtab));
            Assert.Contains("Name:CRP;", File.ReadAllText(Etat.CheminFichiersEtab + "info_onglet.txt"));

            // une nouvelle génération part du modèle et retrouve le classeur enregistré dans le répertoire de travail
            IWorkbook modele = new ClasseurBaseSrv().ChargerClasseurPourGeneration();
            // The regenerated workbook starts from the blank model, so D5 is empty there.
            Assert.Null(modele.Worksheets["CRP"].Cells["D5"].Value);
            IWorkbook relu = ClasseurBaseSrv.OuvrirClasseur(Etat.CheminClasseur + ".xlsx");
            Assert.Equal(400.0, relu.Worksheets["CRP"].Cells["D5"].Value);
            // The reloaded sheet keeps both the entered 400 and its protection.
            Assert.True(relu.Worksheets["CRP"].ProtectContents);
        }

        /// <summary>
        /// Service sur un classeur donné, pour rétablir l'affichage des onglets comme la génération.
        /// </summary>
        class ClasseurAffiche : ClasseurBaseSrv
        {
            /// <summary>
            /// Puts the given workbook into the protected _workbook field that
            /// ReappliquerInfosAffichageOnglet works on. Reappliquer exposes that protected method
            /// to the test.
            /// </summary>
            public ClasseurAffiche(IWorkbook classeur) { _workbook = classeur; }
            public void Reappliquer() { ReappliquerInfosAffichageOnglet(); }
        }

        [Fact]
        public void ReappliquerInfosAffichageOnglet_VueEnregistreeRetablie_VerrouRendu()
        {
            InitialiserApplication();
            Etat.Etablissement = new EtablissementBase { Id = 3, Finess = "123456789" };
            ClasseurBaseSrv service = new ClasseurBaseSrv();
            // A split of 3 rows on CRP is the display setting recorded when the workbook is saved.
            service.ChargerClasseurPourGeneration().Worksheets["CRP"].WindowInfo.SplitRows = 3;
            Assert.True(service.EnregistrerClasseur(false));

            IWorkbook classeur = new ClasseurBaseSrv().ChargerClasseurPourGeneration();
            // Regeneration starts from the model, so the split can only come back through
            // reapplying the saved display info.
            new ClasseurAffiche(classeur).Reappliquer();
            Assert.Equal(3, classeur.Worksheets["CRP"].WindowInfo.SplitRows);
            // Reapplying must leave the workbook set unlocked.
            Assert.False(classeur.WorkbookSet.HasLock);
        }
    }
}
