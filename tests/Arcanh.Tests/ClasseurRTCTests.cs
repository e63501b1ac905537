/*
 * Drives ClasseurRTCSrv on the delivered model for one establishment whose sections span several
 * families. The tests cover generation, saving with backups, and imports of flat, balance, TIC and
 * Excel files. They also cover export of entered data and the transmission archive. Each test
 * starts from Classeur, which stores the establishment's typings and checked codes, generates the
 * workbook and enters three values. Assertions read cells back through Cellule, which locates a
 * cell by its row and column codes rather than by position. Imports go through Importer, which
 * returns the dsControle that collects the control messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using OfficeOpenXml;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.Outils.ZipLib;
using SpreadsheetGear;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Classeur RTC (003) : génération sur le modèle livré, enregistrement, imports, export des
    /// saisies et archive de transmission, pour l'établissement aux sections de plusieurs familles.
    /// </summary>
    public partial class ServicesTests
    {
        /// <summary>
        /// EtablissementAvecSections, plus ses typages LGG et LM et des codes LGG et LM cochés, et
        /// son classeur généré, saisi : CRP 601 = 400, CN PM_REMU × 9301 = 100, adresse e-mail.
        /// </summary>
        ClasseurRTCSrv Classeur(out IWorkbook classeur)
        {
            // MontantParCpte is turned off. The LGG code 9314 and the LM codes 9361 and 9362 are
            // stored before generation, and their columns then appear among the visible CN codes.
            EtablissementBase etab = EtablissementAvecSections("123456789", 2025);
            etab.MontantParCpte = false;
            new SABAseSrv(SABase.enumTypeSA.LGG).Enregistrer(new SABase("9314", "", "") { IdEtab = etab.Id });
            new SABAseSrv(SABase.enumTypeSA.LM).Enregistrer(new SABase("9361", "", "") { IdEtab = etab.Id });
            new SABAseSrv(SABase.enumTypeSA.LM).Enregistrer(new SABase("9362", "", "") { IdEtab = etab.Id });
            // These typings produce the sub-contracting labels that generation writes on row 9
            // above the 9314 and 9361 columns.
            new LGG_TypageSrv().Enregistrer(new LGG_Typage { IdEtab = etab.Id, TypageBlanch = LGG_Typage.EnumTypageBlanc.PartielSousTrait });
            new LM_TypageSrv().Enregistrer(new LM_Typage { IdEtab = etab.Id, PharmaType = LM_Typage.EnumPharmaType.SousTraite });
            ClasseurRTCSrv srv = new ClasseurRTCSrv();
            // Values are entered only after generation, because the cells are looked up in the
            // generated sheets.
            classeur = srv.GenererClasseur(null);
            Cellule(srv, "CRP", "601", "MONTANT").Value = 400.0;
            Cellule(srv, "CN", "PM_REMU", "9301").Value = 100.0;
            Cellule(srv, "Identification", "MAIL", "V1").Value = "dim@clinique.fr";
            return srv;
        }

        /// <summary>
        /// Cellule d'un onglet au croisement de ses codes ligne et colonne.
        /// </summary>
        static IRange Cellule(ClasseurRTCSrv srv, string onglet, string codeLigne, string codeColonne)
        {
            // Both code maps are rebuilt on every call. A code missing from either map throws
            // KeyNotFoundException from the dictionary indexer.
            FeuilleARC feuille = srv.FeuillesARC[onglet];
            int ligne = ClasseurBaseSrv.RepertorierLignes(feuille.Sheet, feuille.ColCodeImport, feuille.TabLigneDeb, feuille.TabLigneFin, null)[codeLigne];
            return feuille.Sheet.Cells[ligne, ClasseurBaseSrv.RepertorierColonnes(feuille)[codeColonne]];
        }

        /// <summary>
        /// Codes des colonnes visibles de l'onglet, ou de ses lignes visibles (parLigne).
        /// </summary>
        static string Visibles(ClasseurRTCSrv srv, string onglet, bool parLigne)
        {
            FeuilleARC f = srv.FeuillesARC[onglet];
            List<string> codes = new List<string>();
            // Walks the table rows while reading the import code column, or the table columns
            // while reading the code row. Empty codes and hidden rows or columns are skipped.
            for (int i = parLigne ? f.TabLigneDeb : f.TabColDeb; i <= (parLigne ? f.TabLigneFin : f.TabColFin); i++)
            {
                IRange cellule = parLigne ? f.Sheet.Cells[i, f.ColCodeImport] : f.Sheet.Cells[f.LigneCodeSA, i];
                if (cellule.Text != "" && !(parLigne ? cellule.Rows.Hidden : cellule.Columns.Hidden)) codes.Add(cellule.Text);
            }
            return String.Join(" ", codes);
        }

        string Xlsx(string onglet, Action<ExcelWorksheet> remplir)
        {
            // Works like the one-sheet workbook helper but takes the sheet name, which the TIC
            // import needs.
            string chemin = _rep + Guid.NewGuid().ToString("N") + ".xlsx";
            using (ExcelPackage paquet = new ExcelPackage())
            {
                remplir(paquet.Workbook.Worksheets.Add(onglet));
                paquet.SaveAs(new FileInfo(chemin));
            }
            return chemin;
        }

        static dsControle Importer(ClasseurRTCSrv srv, string type, string fichier)
        {
            dsControle ds = new dsControle();
            // Importer fills the dataset passed by reference, and a new one per call keeps each
            // import's controls apart.
            srv.Importer(type, fichier, ref ds);
            return ds;
        }

        static string Rapport(dsControle ds)
        {
            List<string> lignes = new List<string>();
            // Each RAPPORT1 row becomes its fields joined by spaces, with rows separated by
            // newlines.
            foreach (System.Data.DataRow ligne in ds.Tables["RAPPORT1"].Rows)
            {
                lignes.Add(String.Join(" ", ligne.ItemArray));
            }
            return String.Join("\n", lignes);
        }

        [Fact]
        public void GenererClasseur_UneColonneOuLigneParSectionEtIdentification()
        {
            IWorkbook classeur;
            ClasseurRTCSrv srv = Classeur(out classeur);
            // The assertions below read the workbook of this second generation on the same
            // service.
            classeur = srv.GenererClasseur(null);

            Assert.Equal("9314 9313 93111 93116 9361 9362 9322 9301 93471 93511 9371101 93731 93741 93651 Q0201 93661101 9327171 V0101 93751 CRPA_HGHT", Visibles(srv, "CN", false));
            Assert.Equal(SheetVisibility.Hidden, classeur.Worksheets["cpte_CN"].Visible);
            IWorksheet cn = classeur.Worksheets["CN"];
            // bloc and mig are columns found through the TOTAL row; their header rows 6 to 10 are
            // then read directly.
            int bloc = Cellule(srv, "CN", "TOTAL", "9322").Column, mig = Cellule(srv, "CN", "TOTAL", "V0101").Column;
            Assert.Equal(new[] { "Bloc", "9322", "Non concerné", "Interne", "Recherche et innovation en SSR" }, new[] { cn.Cells[10, bloc].Text, cn.Cells[6, bloc].Text, cn.Cells[8, bloc].Text, cn.Cells[9, bloc].Text, cn.Cells[10, mig].Text });
            // The typings stored in Classeur show on row 9: LGG partial sub-contracting for 9314
            // and LM pharmacy sub-contracting for 9361.
            Assert.Equal("Partiellement sous-traitée Sous-traitée", cn.Cells[9, Cellule(srv, "CN", "TOTAL", "9314").Column].Text + " " + cn.Cells[9, Cellule(srv, "CN", "TOTAL", "9361").Column].Text);
            // On C_ind the sections run down the rows, after the composite row of product
            // accounts.
            Assert.Equal("752+7471+756+758+7485+7486 9361 9362 9314 9313 93111 93116 9322 93741", Visibles(srv, "C_ind", true));
            Assert.Equal("ICR", classeur.Worksheets["cle_UO"].Cells[7, Cellule(srv, "cle_UO", "TOTAL", "9322").Column].Text);
            Assert.Equal("Q0201 Q0201_H Q0201_EX Q0201_EV Q0201_T Q0201_A", Visibles(srv, "SCU_SMUR", false));
            IWorksheet ident = classeur.Worksheets["Identification"];
            // Identification shows the FINESS, the name built from it, the status and NON in E20.
            Assert.Equal("123456789|Clinique 123456789|Privé non lucratif ex-DG / DAF|NON", ident.Cells["E5"].Text + "|" + ident.Cells["E6"].Text + "|" + ident.Cells["E7"].Text + "|" + ident.Cells["E20"].Text);
        }

        [Fact]
        public void EnregistrerClasseur_EnBaseAvecSauvegarde_RegenerationRamenantLesSaisies()
        {
            IWorkbook classeur;
            ClasseurRTCSrv srv = Classeur(out classeur);
            // Fifteen backup folders with an old date are made beforehand.
            for (int i = 0; i < 15; i++)
            {
                Directory.CreateDirectory(Etat.CheminSauvegarde + "Sauve_2000-01-01-00-00-" + i.ToString("00"));
            }

            // The save stores one DATA_STREAM row and adds a new backup folder. The count stays at
            // 15, so one old folder is gone.
            Assert.True(srv.EnregistrerClasseur());

            Assert.Equal(1, Etat.BaseArcanh.SelectionCount("SELECT count(*) FROM DATA_STREAM WHERE idEtab = " + Etat.Etablissement.Id));
            string[] sauvegardes = Directory.GetDirectories(Etat.CheminSauvegarde);
            Assert.Equal(15, sauvegardes.Length);
            // The only folder without the old prefix is the one this save created.
            string sauvegarde = Array.Find(sauvegardes, delegate(string rep) { return !rep.Contains("Sauve_2000"); }) + "/";
            Assert.True(File.Exists(sauvegarde + "RTC_2025.xlsx") && File.Exists(sauvegarde + "Arcanh.db"));
            // The backup also holds the CRP entries in code;column;value form.
            Assert.Equal("601;MONTANT;400", File.ReadAllText(sauvegarde + "Onglet_CRP.txt", Encoding.Default).Trim());
            Assert.Contains("Name:CN;", File.ReadAllText(Etat.CheminFichiersEtab + "info_onglet.txt", Encoding.Default));

            ClasseurRTCSrv regenere = new ClasseurRTCSrv();
            regenere.GenererClasseur(null);
            // A fresh service regenerating the workbook finds all three entered values again.
            Assert.Equal(new object[] { 400.0, 100.0, "dim@clinique.fr" }, new[] { Cellule(regenere, "CRP", "601", "MONTANT").Value, Cellule(regenere, "CN", "PM_REMU", "9301").Value, Cellule(regenere, "Identification", "MAIL", "V1").Value });
        }

        [Fact]
        public void Importer_FichierPlatDansLOngletActif_CodesInconnusRapportes()
        {
            IWorkbook classeur;
            ClasseurRTCSrv srv = Classeur(out classeur);
            // The flat file goes into the active sheet, hence selecting CRP first.
            classeur.Worksheets["CRP"].Select();

            dsControle ds = Importer(srv, "TEXT", Fichier("601;MONTANT;123\n602;montant;" + 7.5 + "\n999;MONTANT;1\n606;XX;5\n"));

            Assert.Equal("3:C110 4:C111", Controles(ds));
            Assert.Equal(2, ds.NombreErreurBloquante);
            // 123 + 7.5 = 130.5, so the earlier 400 in 601 was replaced rather than added to.
            Assert.Equal(130.5, Cellule(srv, "CRP", "TOTAL_CHARGES", "MONTANT").Value);
        }

        [Fact]
        public void Importer_BalancesDGFIPxlsxEtCsvDansCRP_CompteInconnuRapporte()
        {
            IWorkbook classeur;
            ClasseurRTCSrv srv = Classeur(out classeur);
            // Balances are likewise imported into the selected CRP sheet.
            classeur.Worksheets["CRP"].Select();
            // balance avec ses lignes de séparation : 611 vient après 5 cellules A vides en tout
            string balance = Xlsx("Balance", delegate(ExcelWorksheet ws)
            {
                ws.Cells["A1"].Value = "Balance";
                // The account of index i goes on EPPlus row i+3, with 10·i in column K and 1 in
                // column L.
                string[] comptes = { "Compte", "601", "", "602", "", "6999", "", "", "611" };
                for (int i = 0; i < comptes.Length; i++)
                {
                    ws.Cells[i + 3, 1].Value = comptes[i];
                    ws.Cells[i + 3, 11].Value = 10.0 * i;
                    ws.Cells[i + 3, 12].Value = 1.0;
                }
            });

            // 6999, the third account read, is the one reported as unknown, and the blank A cells
            // do not stop reading before 611.
            Assert.Equal("3:C110", Controles(Importer(srv, "DGFIP", balance)));
            // Each amount is column K plus column L of its row: 601 at i=1 gives 10 + 1 = 11, 602
            // gives 31 and 611 gives 81.
            Assert.Equal(new object[] { 11.0, 31.0, 81.0 }, new[] { Cellule(srv, "CRP", "601", "MONTANT").Value, Cellule(srv, "CRP", "602", "MONTANT").Value, Cellule(srv, "CRP", "611", "MONTANT").Value });

            // The same check from a .csv with a header row. 601's 11 becomes 100 rather than 111,
            // 706 takes its credit of 300, and 6999, the second account, is reported.
            dsControle ds = Importer(srv, "DGFIP", Fichier("Compte;;;;;;;;;;Débit;Crédit\n601;;;;;;;;;;100;0\n6999;;;;;;;;;;1;1\n706;;;;;;;;;;0;300\n"));
            Assert.Equal("2:C110", Controles(ds));
            Assert.Equal(new object[] { 100.0, 300.0 }, new[] { Cellule(srv, "CRP", "601", "MONTANT").Value, Cellule(srv, "CRP", "706", "MONTANT").Value });

            // montants décimaux du .csv, le programme en culture française
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // fr-FR is set only around this import and restored in finally so other tests keep
            // their culture. 100,5 must be read as 100.5.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
            try { Importer(srv, "DGFIP", Fichier("601;;;;;;;;;;100,5;0\n")); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
            Assert.Equal(100.5, Cellule(srv, "CRP", "601", "MONTANT").Value);
        }

        [Fact]
        public void Importer_TIC_ControleDesSectionsPuisMontantsDansCN()
        {
            IWorkbook classeur;
            ClasseurRTCSrv srv = Classeur(out classeur);
            // comptes dans l'ordre du TIC : le titre 3 (6319PM) avant P3
            string tic = Xlsx("6.1 - Tab. réel CDN du RTC", delegate(ExcelWorksheet ws)
            {
                // Section codes sit on EPPlus row 5 from column I, and accounts on rows 6 to 8 in
                // column D. Each amount is 100·(j+1)+i.
                string[] sections = { "9301", "9322", "9999", "B" }, comptes = { "T1PM", "6319PM", "P3" };
                for (int i = 0; i < sections.Length; i++)
                {
                    ws.Cells[4, 9 + i].Value = "Section " + sections[i];
                    ws.Cells[5, 9 + i].Value = sections[i];
                    for (int j = 0; j < comptes.Length; j++)
                    {
                        ws.Cells[6 + j, 4].Value = comptes[j];
                        ws.Cells[6 + j, 9 + i].Value = 100.0 * (j + 1) + i;
                    }
                }
            });

            // The control pass lists only 9999, as absent from the establishment.
            dsControle ds = Importer(srv, "TIC_CTRL", tic);
            Assert.Equal("SA Absente dans ArcanH 9999 - Section 9999", Rapport(ds));
            // The amounts are imported in a separate run after the control.
            Importer(srv, "TIC_IMPORT", tic);

            // PM_REMU for 9301 takes T1PM's 100, and PT3PMX9 for 9322 takes 6319PM's 100·2+1 =
            // 201.
            Assert.Equal(new object[] { 100.0, 201.0, 100.0, 100.0 }, new[] { Cellule(srv, "CN", "PM_REMU", "9301").Value, Cellule(srv, "CN", "PT3PMX9", "9322").Value, Cellule(srv, "CN", "PT", "9301").Value, Cellule(srv, "CN", "PT", "9322").Value });
        }

        [Fact]
        public void Importer_ClasseurEnregistreParLeLogiciel_ColonneInconnueRapportee()
        {
            IWorkbook classeur;
            ClasseurRTCSrv srv = Classeur(out classeur);
            // The generated workbook, saved as it is, must import back without any control.
            classeur.SaveAs(_rep + "classeur.xlsx", FileFormat.OpenXMLWorkbook);
            IWorkbook autre = ClasseurBaseSrv.OuvrirClasseur(_rep + "classeur.xlsx");
            autre.Worksheets["CN"].Unprotect("CHANGE_ME");
            // In a copy, CN is unprotected and the code of the 9301 column on the code row 11 is
            // changed to 9399.
            autre.Worksheets["CN"].Cells[11, Cellule(srv, "CN", "TOTAL", "9301").Column].Value = "9399";
            autre.SaveAs(_rep + "autre.xlsx", FileFormat.OpenXMLWorkbook);
            // Changing 601 in the live workbook lets the test see that the import restores 400.
            Cellule(srv, "CRP", "601", "MONTANT").Value = 1.0;

            Assert.Equal("", Controles(Importer(srv, "EXCEL", _rep + "classeur.xlsx")));
            Assert.Equal(new object[] { 400.0, 100.0 }, new[] { Cellule(srv, "CRP", "601", "MONTANT").Value, Cellule(srv, "CN", "PM_REMU", "9301").Value });
            // Importing must leave CN protected.
            Assert.True(classeur.Worksheets["CN"].ProtectContents);

            dsControle ds = Importer(srv, "EXCEL", _rep + "autre.xlsx");
            // The renamed column yields one C111 control whose text gives the row code, the
            // unknown column and the value.
            Assert.Equal("1:C111", Controles(ds));
            Assert.Equal("\"PM_REMU\";9399;100", ((dsControle.ERREURRow)ds.ERREUR.Rows[0]).Erreur);
        }

        [Fact]
        public void SupprimerDonneesFeuilleActive_PuisExporterDonneesSaisies()
        {
            IWorkbook classeur;
            ClasseurRTCSrv srv = Classeur(out classeur);
            classeur.Worksheets["CRP"].Select();

            // Only the active CRP sheet is emptied.
            Assert.True(srv.SupprimerDonneesFeuille());
            Assert.Null(Cellule(srv, "CRP", "601", "MONTANT").Value);

            srv.ExporterDonneesSaisies(_rep + "saisies/");
            // Export writes eleven Onglet_*.txt files. The one for the cleared CRP is empty, and
            // CN holds its single entry in code;column;value form.
            Assert.Equal(11, Directory.GetFiles(_rep + "saisies/", "Onglet_*.txt").Length);
            Assert.Equal("", File.ReadAllText(_rep + "saisies/Onglet_CRP.txt"));
            Assert.Equal("PM_REMU;9301;100", File.ReadAllText(_rep + "saisies/Onglet_CN.txt", Encoding.Default).Trim());
        }

        /// <summary>
        /// Archive de transmission, faite du classeur enregistré (refusée sans adresse e-mail), déposée
        /// dans le dossier choisi ; ses Param_*.txt donnent à un autre établissement les mêmes sections.
        /// </summary>
        [Fact]
        public void GenererArchiveArcanH_ArchiveDansLeDossierChoisi_ParametrageRelu()
        {
            IWorkbook classeur;
            ClasseurRTCSrv srv = Classeur(out classeur);
            EtablissementBase source = Etat.Etablissement;
            string dossier = _rep + "sortie", contenu = _rep + "archive/", donnees = _rep + "donnees/";
            Directory.CreateDirectory(dossier);
            // Before the workbook is saved, the archive is refused for lack of an e-mail address,
            // even though one was entered in the live workbook.
            ArcanhException refus = Assert.Throws<ArcanhException>(delegate { new TransmissionRTCSrv().TraiterArchiveEPMSI(dossier, "", null); });
            Assert.Contains("adresse email", refus.Message);
            srv.EnregistrerClasseur();

            TransmissionRTCSrv transmission = new TransmissionRTCSrv();
            Assert.True(transmission.TraiterArchiveEPMSI(dossier, "", null));

            // Reads the private _workBook field by reflection to check that the workbook used for
            // the archive has no Sheets afterwards.
            IWorkbook genere = (IWorkbook)typeof(TransmissionBaseSrv).GetField("_workBook", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(transmission);
            Assert.Null(genere.Sheets);
            // The archive is named from the FINESS, arcrtc, the year and pop.zip.
            Assert.Equal(new[] { "123456789.arcrtc.2025.pop.zip" }, Array.ConvertAll(Directory.GetFiles(dossier), Path.GetFileName));
            // le panier exporté contient l'archive ePOP : Data.zip et manifeste.txt
            new QuateviaZipNetLib { ZipFileName = dossier + "/123456789.arcrtc.2025.pop.zip", OutputFolder = contenu }.Unzip();
            // The outer zip holds an inner zip of the same name. Unzipping that one into the same
            // folder yields Data.zip and manifeste.txt.
            new QuateviaZipNetLib { ZipFileName = contenu + "123456789.arcrtc.2025.pop.zip", OutputFolder = contenu }.Unzip();
            // Carriage returns are removed so the manifest check holds whatever line endings were
            // written.
            Assert.Contains("Finess=123456789\nPeriode=12\nStatut=dgf\nApplicationCible=enc\nChampPMSI=enc\nTypeArchive=rtc", File.ReadAllText(contenu + "manifeste.txt").Replace("\r", ""));
            new QuateviaZipNetLib { ZipFileName = contenu + "Data.zip", OutputFolder = donnees }.Unzip();
            // The FINESS.year.rtc. prefix is stripped and the names are sorted ordinally, which
            // puts 0-rtc.xlsx first.
            List<string> fichiers = new List<string>(Array.ConvertAll(Directory.GetFiles(donnees), delegate(string f) { return Path.GetFileName(f).Replace("123456789.2025.rtc.", ""); }));
            fichiers.Sort(StringComparer.Ordinal);
            Assert.Equal("0-rtc.xlsx 00aana.html 00aana.txt actlog.txt c_ind.txt cle_uo.txt cn.txt controle_saisie_rtc_1.txt controle_saisie_rtc_2.txt cpte_cn.txt crp.txt etpr.txt identification.txt import_data.zip lgg_sur_samt.txt produits_par_sa.txt scu_da.txt scu_smur.txt", String.Join(" ", fichiers));
            Assert.Contains("PM_REMU;9301;100\n", File.ReadAllText(donnees + "123456789.2025.rtc.cn.txt", Encoding.Default).Replace("\r", ""));
            // 300 is the 400 entered on CRP less the 100 entered on CN.
            Assert.Equal("CTRL_CHARGES_CN;ECART_CN;300", File.ReadAllText(donnees + "123456789.2025.rtc.controle_saisie_rtc_1.txt").Trim());

            EtablissementSrv etabSrv = new EtablissementSrv();
            // The copy is saved with Id -1, and its stored Id is then taken from DerniereSequence.
            EtablissementBase copie = new EtablissementBase { Id = -1, Finess = "987654321", RaisonSociale = "Copie", Annee = 2025 };
            etabSrv.Enregistrer(copie);
            copie.Id = etabSrv.DerniereSequence();
            // Importing the parameter zip taken from the archive must give the copy the same
            // sections as the source establishment.
            etabSrv.ImporterParametrage(new FileInfo(donnees + "123456789.2025.rtc.import_data.zip"), copie);
            Assert.Equal(Sections(source.Id), Sections(copie.Id));
        }
    }
}
