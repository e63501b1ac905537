/*
 * Builds an establishment's RTC transmission package: it regenerates the workbook, exports the
 * parameter and entered data into a zip, writes one semicolon-separated text file for each sheet
 * (or each block of a sheet) that has an output code column, and passes every file to the base
 * class for archiving. GenererArchiveArcanH runs these steps in a freshly rebuilt temporary
 * folder, holding the workbook set lock while FichierImport_ZIP, FichiersSortieClasseurRTC and
 * FichierSortieFeuilleRTC read cells. GenererFichiersParam is shared by that import zip and by
 * ExporterVersAramis, which packs the same data and parameters into two separate zips. Every
 * output name starts with _prefixeFichier, which the constructor builds from the establishment and
 * year.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.Outils.ZipLib;

using SpreadsheetGear;

namespace Quatevia.Arcanh.Service
{
    public class TransmissionRTCSrv : TransmissionBaseSrv
    {
        /// <summary>
        /// Created anew by each export entry point; the private helpers read its FeuillesARC and
        /// exports, so they must run only after GenererArchiveArcanH or ExporterVersAramis has set
        /// it.
        /// </summary>
        private ClasseurRTCSrv _classeurSrv;
        private const string EXT_FIC_EXCEL = "0-rtc.xlsx";
        private const string EXT_AANA_HTML = "00aana.html";
        private const string EXT_AANA = "00aana.txt";
        private const string EXT_IMPORT_DATA_ZIP = "import_data.zip";
        private const string EXT_ACT_LOGICIEL = "actlog.txt";
        /// <summary>
        /// When true, transcodage builds the real 00aana text and HTML files; when false, both are
        /// written empty but are still packed, so the archive always holds them.
        /// </summary>
        public bool CorrespSA_ATransmettre = false;
        private EtablissementBase _etab = Quatevia.ArcanhBase.Domaine.Etat.Etablissement;

        public TransmissionRTCSrv()
        {
            if (Etat.Etablissement != null)
            {
                // Every output name reads Finess.Annee.rtc. followed by a suffix, for example the
                // workbook becomes <Finess>.<Annee>.rtc.0-rtc.xlsx; with no establishment,
                // _prefixeFichier is left as it is.
                _prefixeFichier = Etat.Etablissement.Finess + "." + Etat.Annee + ".rtc.";
            }
        }

        /// <summary>
        /// Runs the whole export and returns the base archiver's result. The five progress steps
        /// are: workbook, transmission files, import zip (reported inside FichierImport_ZIP),
        /// 00aana, and archive preparation. Any non-ArcanhException is wrapped with the message
        /// prefix shown in the catch.
        /// </summary>
        public override bool GenererArchiveArcanH(string cheminArchive, string repExportArchive)
        {
            // Shared message object, thrown when the import zip or either 00aana generation
            // reports false.
            Exception e = new Exception("Problème de synchronisation entre votre classeur et vos données paramètrées");
            try
            {
                _nbEtapes = 5;
                _compteurEtapes = 0;

                if (_progression != null) _progression(_nbEtapes, ++_compteurEtapes, "Génération du classeur");

                // The temporary folder is emptied so that files from an earlier run never reach
                // the package. The delete is tried twice, and the second failure tells the user to
                // close any explorer window or open file.
                if (Directory.Exists(Etat.CheminEPMSI))
                {
                    try
                    {
                        Directory.Delete(Etat.CheminEPMSI, true);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            Directory.Delete(Etat.CheminEPMSI, true);
                        }
                        catch (Exception)
                        {
                            throw new ArcanhException("Erreur sur la suppression du répertoire temporaire '" + Etat.CheminEPMSI + "'" + "\n" + "Veuillez vérifier qu'aucun Explorateur Windows pointe sur ce répertoire et qu'aucun de ses fichiers ne soit ouvert.", "TransmissionMCOSrv.GenererArchive");
                        }
                    }
                }
                Directory.CreateDirectory(Etat.CheminEPMSI);

                _classeurSrv = new ClasseurRTCSrv();

                #region Générer un classeur temporaire

                // Both branches generate the workbook in memory; only when ClasseurAGenerer is set
                // is it also saved through EnregistrerClasseur.
                if(Etat.ClasseurAGenerer)
                {
                    _workBook = _classeurSrv.GenererClasseur(null);

                    try
                    {
                        _classeurSrv.EnregistrerClasseur();
                    }
                    catch (ArcanhException ex)
                    {
                        throw ex;
                    }
                }
                else
                {
                    _workBook = _classeurSrv.GenererClasseur(null);
                }

                #endregion

                // This check fails before the lock is taken; the finally block still closes the
                // generated workbook.
                if (!_classeurSrv.ControlerAdresseEmail())
                {
                    // Throw d'une ex conctrôlée dont le message est différent de celui par défaut
                    throw new ArcanhException("Au moins une adresse email valide doit être saisie dans le classeur." + "\n\n" + "Merci de régénérer le classeur et de saisir au moins une adresse email valide dans l'onglet « Identification »", "Export interrompu") { AfficherStackTrace = false };
                }
                else
                {
                    if (_progression != null) _progression(_nbEtapes, ++_compteurEtapes, "Génération des fichiers pour la transmission");
                    // The lock must be held before the workbook is read below; finally releases it.
                    _workBook.WorkbookSet.GetLock();

                    _classeurSrv.InitVariables();

                    if (!FichierImport_ZIP())
                    {
                        throw e;
                    }

                    // Masking runs before the save and before the per-sheet files are built,
                    // because FichierSortieFeuilleRTC skips hidden rows unless column 0 contains
                    // MASQUER.
                    _classeurSrv.GererMasquageLigneAvantExport();

                    // Guard so that SaveAs has a target folder.
                    if (!Directory.Exists(Etat.CheminEPMSI))
                    {
                        Directory.CreateDirectory(Etat.CheminEPMSI);
                    }
                    _classeurSrv.ProtegeTout(_workBook, true);
                    // The workbook is protected, saved in Excel 2007 format and then passed to
                    // CrypteDecrypteClasseur with false, before it is added to the list at the
                    // end.
                    _workBook.SaveAs(Etat.CheminEPMSI + _prefixeFichier + EXT_FIC_EXCEL, FileFormat.Excel2007);
                    ClasseurBaseSrv.CrypteDecrypteClasseur(Etat.CheminEPMSI + _prefixeFichier + EXT_FIC_EXCEL, false);

                    // The per-sheet text files come first in the list; the workbook, the import
                    // zip, both 00aana files and the activity log are added after them.
                    ArrayList fichiersSortie = FichiersSortieClasseurRTC(Etat.CheminEPMSI);

                    TranscodageSrv transcodage = new TranscodageSrv();

                    if(_progression != null) _progression(_nbEtapes, ++_compteurEtapes, "Génération du fichier 00aana.txt");

                    if (CorrespSA_ATransmettre)
                    {
                        if (!transcodage.Fichier_AANA(Etat.CheminEPMSI + _prefixeFichier + EXT_AANA))
                        {
                            throw e;
                        }

                        if (!transcodage.Fichier_AANA_HTML(Etat.CheminEPMSI + _prefixeFichier + EXT_AANA_HTML))
                        {
                            throw e;
                        }
                    }
                    else
                    {
                        new StreamWriter(Etat.CheminEPMSI + _prefixeFichier + EXT_AANA, false, System.Text.Encoding.Default).Close();
                        new StreamWriter(Etat.CheminEPMSI + _prefixeFichier + EXT_AANA_HTML, false, System.Text.Encoding.Default).Close();
                    }						

                    fichiersSortie.Add(Etat.CheminEPMSI + _prefixeFichier + EXT_FIC_EXCEL);
                    fichiersSortie.Add(Etat.CheminEPMSI + _prefixeFichier + EXT_IMPORT_DATA_ZIP);
                    fichiersSortie.Add(Etat.CheminEPMSI + _prefixeFichier + EXT_AANA);
                    fichiersSortie.Add(Etat.CheminEPMSI + _prefixeFichier + EXT_AANA_HTML);
                    // The software activity export is written next to the other files and packed
                    // with them.
                    ActiviteLogicielSrv actLogicielSrv = new ActiviteLogicielSrv();
                    actLogicielSrv.GenererFichierExportActivite(Etat.CheminEPMSI + _prefixeFichier + EXT_ACT_LOGICIEL);
                    fichiersSortie.Add(Etat.CheminEPMSI + _prefixeFichier + EXT_ACT_LOGICIEL);

                    if (_progression != null) _progression(_nbEtapes, ++_compteurEtapes, "Préparation de l'archive");

                    bool res = base.GenererArchiveEpopRTC(fichiersSortie, cheminArchive, repExportArchive);

                    // A call with zero counts and no label signals the progress display that the
                    // work has ended.
                    if (_progression != null) _progression(0, 0, null);

                    return res;
                }
            }
            catch (ArcanhException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new ArcanhException("Une erreur s'est produite à la génération de l'archive : " + ex.Message, "TransmissionMCOSrv.GenererArchive");
            }
            finally
            {
                // The lock may be missing here, for example after the email check fails, hence the
                // HasLock test before the release; the workbook is closed whatever happened.
                if (_workBook != null)
                {
                    if (_workBook.WorkbookSet.HasLock) { _workBook.WorkbookSet.ReleaseLock(); }
                    _workBook.Close();
                }
            }
        }

        /// <summary>
        /// Fills a Fic_import subfolder with the parameter files and the entered data, then zips it
        /// to &lt;prefix&gt;import_data.zip. It returns true on success and wraps any failure in an
        /// ArcanhException.
        /// </summary>
        private bool FichierImport_ZIP()
        {
            try
            {
                if (_progression != null) _progression(_nbEtapes, ++_compteurEtapes, "Génération du fichier import_data.zip");

                FileInfo archive = new FileInfo(Etat.CheminEPMSI + _prefixeFichier + EXT_IMPORT_DATA_ZIP);

                // The subfolder is deleted and recreated so the zip holds only this run's files.
                string folder = Etat.CheminEPMSI + @"Fic_import\";
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
                Directory.CreateDirectory(folder);

                GenererFichiersParam(folder);

                _classeurSrv.ExporterDonneesSaisies(folder);

                QuateviaZipNetLib zip = new QuateviaZipNetLib();
                zip.FolderToZip = folder;
                zip.ZipFileName = archive.FullName;
                zip.ZipFolder();
                return true;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "FichierExport_ZIP");
            }
        }

        /// <summary>
        /// Paramétrage de l'établissement et de ses sections, un fichier Param_*.txt par famille dans
        /// folder : celles des activités de l'établissement, puis celles de tout établissement.
        /// </summary>
        public void GenererFichiersParam(string folder)
        {
            try
            {
                #region ParamIDENT
                // The identification file is always written; the blocks below depend on the
                // establishment's activity flags.
                EtablissementSrv identSrv = new EtablissementSrv();
                identSrv.GenererFichierExportParam(folder + "Param_IDENT.txt");
                #endregion

                #region ParamSAC
                if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement.SanitaireMCO == true)
                {
                    SAC_MCOSrv sacMCO = new SAC_MCOSrv();
                    sacMCO.GenererFichierExportParam(folder + "Param_SAC_MCO.txt");

                    ActSpe_SMURSrv paramSMUR = new ActSpe_SMURSrv();
                    paramSMUR.GenererFichierExportParam(folder + "Param_SMUR_MCO.txt");
                }

                // The MCO specific-activity file is written when either MCO or HAD is set, so an
                // HAD-only establishment still gets it.
                if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement.SanitaireMCO == true || Quatevia.ArcanhBase.Domaine.Etat.Etablissement.SanitaireHAD == true)
                {
                    Quatevia.ArcanhBase.Service.SABAseSrv sabMCO = new SABAseSrv(Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.ACTSPE_MCO);
                    sabMCO.GenererFichierExportParam(folder + "Param_ActSpecMCO.txt");
                }

                if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement.SanitaireSSR == true)
                {
                    SAC_SSRSrv sacSSR = new SAC_SSRSrv();
                    sacSSR.GenererFichierExportParam(folder + "Param_SAC_SSR.txt");

                    SAMTPlateauxSrv paramPlateaux = new SAMTPlateauxSrv();
                    paramPlateaux.GenererFichierExportParam(folder + "Param_SAMT_PLATEAUX.txt");

                    ActSpe_SSRSrv sabSSR = new ActSpe_SSRSrv();
                    sabSSR.GenererFichierExportParam(folder + "Param_ActSpecSSR.txt");

                    SABAseSrv paramMigSsr = new SABAseSrv(Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.MIG_SSR);
                    paramMigSsr.GenererFichierExportParam(folder + "Param_MIG_SSR.txt");
                }

                if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement.SanitairePSY == true)
                {
                    SAC_PSYSrv sacPSY = new SAC_PSYSrv();
                    sacPSY.GenererFichierExportParam(folder + "Param_SAC_PSY.txt");

                    SAMBU_PSYSrv paramSAMBU = new SAMBU_PSYSrv();
                    paramSAMBU.GenererFichierExportParam(folder + "Param_SAMBU_PSY.txt");

                    SABAseSrv sabMCO = new SABAseSrv(Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.ACTSPE_PSY);
                    sabMCO.GenererFichierExportParam(folder + "Param_ActSpecPSY.txt");

                    Plateau_PSYSrv paramPlateau = new Plateau_PSYSrv();
                    paramPlateau.GenererFichierExportParam(folder + "Param_Plateaux_PSY.txt");
                }
                #endregion

                #region ParamSAMT
                // The SAMT, annex budget and external consultation files are written for every
                // establishment, whatever its flags.
                SAMT_Srv samtSrv = new SAMT_Srv();
                samtSrv.GenererFichierExportParam(folder + "Param_SAMT.txt");
                #endregion

                #region ParamBudgetAnnexe
                SABAseSrv paramBudgetSrv = new SABAseSrv(Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.BudgetsAnnexes);
                paramBudgetSrv.GenererFichierExportParam(folder + "Param_Budget_Annexe.txt");
                #endregion

                #region ParamConsultExt
                SABAseSrv paramConsultSrv = new SABAseSrv(Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.Consult);
                paramConsultSrv.GenererFichierExportParam(folder + "Param_Consult_Externe.txt");
                #endregion

                #region LGGTyp
                LGG_TypageSrv lggTypeageSrv = new LGG_TypageSrv();
                // This call gets the establishment Id but no path, so it writes no file into
                // folder here.
                lggTypeageSrv.ObtenirLGG_Typage(Quatevia.ArcanhBase.Domaine.Etat.Etablissement.Id);
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure, including one from a single section service, stops the remaining
                // files and is wrapped under this method's name.
                throw new ArcanhException(ex, "GenererFichiersParam");
            }
        }

        /// <summary>
        /// Export vers Aramis : les saisies du classeur enregistré (Onglet_*.txt) et le paramétrage des
        /// sections (Param_*.txt), zippés chacun dans le répertoire de travail, dont CreerFichierExportAramis
        /// fait SA_ARCAnH_&lt;FINESS&gt;_&lt;année&gt;.zip, avec le manifeste des deux, dans cheminArchive.
        /// </summary>
        public FileInfo ExporterVersAramis(string cheminArchive)
        {
            // Staging folders sit under CheminEPMSI, while the two zips go to CheminTravailEtab,
            // so the delete below does not remove zips built in this call.
            string repData = Etat.CheminEPMSI + @"Aramis_Data\", repSA = Etat.CheminEPMSI + @"Aramis_SA\";
            string fichierData = Etat.CheminTravailEtab + _prefixeFichier + "data.zip", fichierSA = Etat.CheminTravailEtab + _prefixeFichier + "sa.zip";
            try
            {
                // Staging folders rebuilt, and the generation leaves the working folder empty: the
                // package holds only this export's files.
                if (Directory.Exists(Etat.CheminEPMSI)) Directory.Delete(Etat.CheminEPMSI, true);
                _classeurSrv = new ClasseurRTCSrv();
                // The workbook is generated without a lock or masking; only its entered data is
                // exported.
                _workBook = _classeurSrv.GenererClasseur(null);
                _classeurSrv.ExporterDonneesSaisies(repData);
                Directory.CreateDirectory(repSA);
                GenererFichiersParam(repSA);
                new QuateviaZipNetLib { FolderToZip = repData, ZipFileName = fichierData }.ZipFolder();
                new QuateviaZipNetLib { FolderToZip = repSA, ZipFileName = fichierSA }.ZipFolder();
                // No catch here, so exceptions reach the caller unwrapped, though
                // GenererFichiersParam wraps its own.
                return CreerFichierExportAramis(cheminArchive, fichierData, fichierSA);
            }
            finally
            {
                // Only a close is needed, because this method never takes the workbook set lock.
                if (_workBook != null) _workBook.Close();
                // The working folder goes into the next saved workbook: nothing of this export stays.
                ClasseurBaseSrv.PurgerFichiersAnciens(Etat.CheminTravailEtab, "", 0);
            }
        }

        /// <summary>
        /// Returns the paths of the text files written for every sheet whose ColCodeSortie is not
        /// -1. Each such sheet yields either one file or one file per code row block.
        /// </summary>
        private ArrayList FichiersSortieClasseurRTC(string repFic)
        {
            #region Fichiers de transfert
            try
            {
                Directory.CreateDirectory(repFic);
                ArrayList fichiersSortie = new ArrayList();
                int feuilles = 0;
                foreach (string nomFeuille in _classeurSrv.FeuillesARC.Keys)
                {
                    feuilles++;
                    FeuilleARC feuilleARC = _classeurSrv.FeuillesARC[nomFeuille];
                    if (feuilleARC.ColCodeSortie != -1)
                    {
                        int ligneDebut = 1;
                        int ligneFin;

                        // The sheet name becomes a file-safe token. For example, "Séjours & Actes"
                        // gives "Séjours_Actes", then "Sejours_Actes", and finally the file
                        // <prefix>sejours_actes.txt.
                        string nom = nomFeuille.Replace(" & ", "_").Replace(".", "").Replace(" ", "_").Replace("é", "e").Replace("è", "e").Replace("ê", "e").Replace("à", "a").Replace("ô", "o");
                        string fic = repFic + _prefixeFichier + nom.ToLower() + ".txt";
                        if (feuilleARC.LignesCodeSortieRTC.Count > 0) // cas d'une seul feuille et code(s) de sortie changeant
                        {
                            // Keys are read as LIG_SORTIE_1 to LIG_SORTIE_n. With three keys,
                            // LIG_SORTIE_2 at 40, LIG_SORTIE_3 at 80 and TabLigneFin 120, the
                            // blocks are TabLigneDeb–39, 41–79 and 81–120, so each code row itself
                            // is left out of the following block.
                            for (int i = 1; i <= feuilleARC.LignesCodeSortieRTC.Keys.Count; i++)
                            {
                                ligneFin = 0;
                                // The first block runs from the table start up to the row before
                                // the second code row. For example, with TabLigneDeb 5 and
                                // LIG_SORTIE_2 at 40, block 1 covers rows 5 to 39. If there is only
                                // one key, LIG_SORTIE_2 is absent and the lookup throws.
                                if (i == 1)
                                {
                                    ligneDebut = feuilleARC.TabLigneDeb;
                                    ligneFin = feuilleARC.LignesCodeSortieRTC["LIG_SORTIE_" + (i+1)] - 1;
                                }
                                else if (i == feuilleARC.LignesCodeSortieRTC.Keys.Count)
                                {
                                    ligneDebut = feuilleARC.LignesCodeSortieRTC["LIG_SORTIE_" + (i)] + 1;
                                    ligneFin = feuilleARC.TabLigneFin;
                                }
                                else
                                {
                                    ligneDebut = feuilleARC.LignesCodeSortieRTC["LIG_SORTIE_" + (i)] + 1;
                                    ligneFin = feuilleARC.LignesCodeSortieRTC["LIG_SORTIE_" + (i + 1)] - 1;
                                    
                                }
                                // Block i gets a _i suffix, so x.sejours.txt becomes
                                // x.sejours_2.txt for the second block.
                                string newfic = Regex.Replace(fic, ".txt$", "_" + i + ".txt");
                                // Each block reads its column codes from its own code row
                                // (LIG_SORTIE_i), not from LigneCodeSA.
                                FichierSortieFeuilleRTC(feuilleARC, newfic, feuilleARC.LignesCodeSortieRTC["LIG_SORTIE_" + i], feuilleARC.ColCodeSortie, null, ligneDebut, ligneFin);
                                fichiersSortie.Add(newfic);
                            }
                        }
                        else
                        {
                            // With no block rows, the null bounds make FichierSortieFeuilleRTC
                            // scan rows 1 to 1000.
                            FichierSortieFeuilleRTC(feuilleARC, fic, feuilleARC.LigneCodeSA, feuilleARC.ColCodeSortie, null, null, null);
                            fichiersSortie.Add(fic);
                        }
                    }
                }

                return fichiersSortie;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "FichiersSortieClasseurRTC");
            }
            #endregion
        }

        /// <summary>
        /// Writes one line for each non-empty cell at the crossing of a column code and a row code,
        /// as row;column;value, or row;value in single-column mode. It returns true or throws; a
        /// hidden sheet still leaves an empty file, because the writer is opened before the
        /// visibility check.
        /// </summary>
        protected bool FichierSortieFeuilleRTC(FeuilleARC feuilleARC, string nomFichierExport, int ligneCodeSA, int colCodeSortie, int? indexUneSeuleColonne, int? ligneDebut, int? ligneFin)
        {
            StreamWriter journaliserClasseur = null;
            bool getLock = false;

            try
            {
                // The WorkbookSet lock is taken here if the caller does not hold it, and the
                // finally block releases it only then, so a caller that holds it keeps it.
                if (!feuilleARC.Sheet.Workbook.WorkbookSet.HasLock) { feuilleARC.Sheet.Workbook.WorkbookSet.GetLock(); getLock = true; }
                journaliserClasseur = new StreamWriter(nomFichierExport, false, System.Text.Encoding.Default);
                IWorksheet feuille = feuilleARC.Sheet;

                #region SA - indice colonne
                if (feuille.Visible == SheetVisibility.Visible)
                {
                    Dictionary<string, int> dicoSA = new Dictionary<string, int>();
                    Dictionary<string, int> dicoCode = new Dictionary<string, int>();

                    if (indexUneSeuleColonne != null)
                    {
                        // Single-column mode: one entry holds the given column index, so each
                        // output line carries no column code.
                        dicoSA.Add("UnCode", (int)indexUneSeuleColonne);
                    }
                    else
                    {
                        for (int colonne = feuilleARC.TabColDeb; colonne <= feuilleARC.TabColFin; colonne++)
                        {
                            // The import code column is skipped unless it is also the output
                            // column. For example, with ColCodeImport 2 and ColCodeSortie 3,
                            // column 2 is ignored.
                            if (colonne != feuilleARC.ColCodeImport || feuilleARC.ColCodeImport == feuilleARC.ColCodeSortie)
                            {
                                string code = feuilleARC.Sheet.Cells[ligneCodeSA, colonne].Text.Trim();
                                // Blank codes, "0" codes and hidden columns are left out; a code
                                // found twice on the code row stops the export and names the cell.
                                if (code != string.Empty && code != "0" && !feuilleARC.Sheet.Cells[ligneCodeSA, colonne].Columns.Hidden)
                                {
                                    if (!dicoSA.ContainsKey(code))
                                    {
                                        dicoSA.Add(code, colonne);
                                    }
                                    else
                                    {
                                        throw new ArcanhException("Code de sortie en double : " + feuille.Name + "." + feuilleARC.Sheet.Cells[ligneCodeSA, colonne].Address, "Génération fichier de sortie");
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region Codes sortie - index ligne

                    // Missing bounds default to rows 1 to 1000, so no rows past 1000 are read in
                    // that case.
                    if (ligneDebut == null) ligneDebut = 1;
                    if (ligneFin == null) ligneFin = 1000;

                    for (int ligne = (int)ligneDebut; ligne <= ligneFin; ligne++)
                    {
                        string code = feuilleARC.Sheet.Cells[ligne, colCodeSortie].Text.Trim();
                        if (code != string.Empty && code != "0")
                        {
                            // A hidden row is kept only when its column 0 text contains MASQUER,
                            // in any letter case; visible rows are always kept.
                            if (!feuilleARC.Sheet.Cells[ligne, colCodeSortie].Rows.Hidden ||
                                (feuilleARC.Sheet.Cells[ligne, colCodeSortie].Rows.Hidden &&
                                    (feuilleARC.Sheet.Cells[ligne, 0].Cells.Text.ToUpper().Contains("MASQUER"))))
                            {
                                // Duplicate row codes in the range throw with the cell address,
                                // just as duplicate column codes do.
                                if (!dicoCode.ContainsKey(code))
                                {
                                    dicoCode.Add(code, ligne);
                                }
                                else
                                {
                                    throw new ArcanhException("Code de sortie en double : " + feuille.Name + "." + feuilleARC.Sheet.Cells[ligne, colCodeSortie].Address, "Génération fichier de sortie");
                                }
                            }
                        }
                    }

                    #endregion

                    #region Fichier export
                    foreach (string codeSA in dicoSA.Keys)
                    {
                        // Codes that contain either of these two characters are left out of the
                        // file, both as column and as row codes.
                        if (!codeSA.Contains("Ø") && !codeSA.Contains("Ú"))
                        {
                            foreach (string code in dicoCode.Keys)
                            {
                                if (!code.Contains("Ø") && !code.Contains("Ú"))
                                {
                                    if (indexUneSeuleColonne != null)
                                    {
                                        int ligneCode = dicoCode[code];
                                        // Values are formatted by the base class; empty results
                                        // produce no line.
                                        string valeur = TransmissionBaseSrv.FormaterValeurFichierSortie(feuille.Cells[ligneCode, dicoSA[codeSA]]);

                                        if (!string.IsNullOrEmpty(valeur))
                                        {
                                            journaliserClasseur.WriteLine(code + ";" + valeur);
                                        }
                                    }
                                    else
                                    {
                                        int ligneCode = dicoCode[code];
                                        string valeur = TransmissionBaseSrv.FormaterValeurFichierSortie(feuille.Cells[ligneCode, dicoSA[codeSA]]);

                                        if (!string.IsNullOrEmpty(valeur))
                                        {
                                            // For example, row code A1, column code B2 and value
                                            // 12 give the line A1;B2;12.
                                            journaliserClasseur.WriteLine(code + ";" + codeSA + ";" + valeur);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    return true;
                }
                else
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                // The sheet's Nom is added to the wrapped message so the failing sheet can be
                // found.
                throw new ArcanhException(ex, "FichierSortieFeuilleRTC - " + feuilleARC.Nom);
            }
            finally
            {
                if (journaliserClasseur != null)
                {
                    journaliserClasseur.Close();
                }
                
                // The lock is released only if this call took it, so a caller such as
                // GenererArchiveArcanH keeps its own lock.
                if (getLock == true && feuilleARC.Sheet.Workbook.WorkbookSet.HasLock) feuilleARC.Sheet.Workbook.WorkbookSet.ReleaseLock();
            }
        }
    }
}
