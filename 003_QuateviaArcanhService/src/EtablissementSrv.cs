/*
 * Handles establishment records. It reads an identification zip, checks its signature, then finds
 * or creates the matching establishment for the current year. It also imports each section set
 * from a data zip into that establishment and builds two reports. The rest saves, duplicates,
 * deletes and exports establishments. ImporterIdentificationEtablissement hands back, through its
 * ref parameter, the extracted "*rtc.import_data.zip" file, which is the kind of FileInfo
 * ImporterParametrage takes. Shared state lives in Etat: Annee, the working folders, the current
 * Etablissement and BaseArcanh with its transaction. Most writers start a transaction only when
 * none is open, so nested calls join their caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using dsControle = Quatevia.ArcanhBase.Service.ImportFichier.dsControle;
using Quatevia.Outils.ZipLib;
using Quatevia.ePMSI;
using System.Text;

namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// Every database step goes through Etat.BaseArcanh. Enregistrer, SupprimerParametrageRTC,
    /// SupprimerEtablissement and ImporterParametrage commit or roll back only a transaction they
    /// opened themselves. They can therefore be called inside one another without an early commit.
    /// </summary>
    public class EtablissementSrv : ControlerSrv
    {
        #region Etablissement

        /// <summary>
        /// The zip is copied into the ImportIdent work folder and unpacked there. The code then
        /// requires the year's .info file and manifeste.mnf, compares the manifest's first line
        /// with a value computed over the .info file (and the data zip when present), and reads
        /// year, FINESS and name from the .info file. It returns the stored establishment for that
        /// FINESS and year, inserting one first when none exists. FichierImportDataZip is set only
        /// when the zip holds a "*rtc.import_data.zip" file. Otherwise the caller's value is kept,
        /// and if it names an existing file it still takes part in the signature check.
        /// </summary>
        public EtablissementBase ImporterIdentificationEtablissement(string nomFichier, ref FileInfo FichierImportDataZip)
        {
            // The helper is configured further down with the path of the copy and the output
            // folder, after the copy exists.
            QuateviaZipNetLib fichierZip = new QuateviaZipNetLib();

            ArcanhBase.Service.ImportFichier.dsControle dsRetour = new dsControle();
            dsControle dsErreurs = new dsControle();
            try
            {
                // recuperation du nom du fichier .info celui contient les identification de l'etablissement
                string nomFichieraImporter = "finess_RTC_" + Etat.Annee + ".info";

                // S'assure de l'existence du fichier zip
                if (!File.Exists(nomFichier))
                {
                    // This check runs before the work folder is purged or created, so a wrong path
                    // leaves the disk untouched and only raises an informational message.
                    throw new ArcanhInfoException("Le fichier indiqué n'existe pas.");
                }

                // Vérifier si le répertoire importIdent existe, Si n'existe pas on le créé
                DirectoryInfo dirImportIdent = new DirectoryInfo(Etat.CheminTravailArcanh + "ImportIdent\\");
                // An existing ImportIdent folder is purged before use because the checks below
                // look up fixed file names there. Leftovers from an earlier import could otherwise
                // pass for contents of the new zip.
                if (Directory.Exists(dirImportIdent.FullName))
                {
                    // Purger le repertoire
                    ClasseurBaseSrv.PurgerFichiersAnciens(dirImportIdent.FullName, "", 0);
                }
                else
                {
                    Directory.CreateDirectory(dirImportIdent.FullName);
                }

                // on copie le le fichier zip dans un espace de travail
                FileInfo fichierCopie = new FileInfo(nomFichier);
                // CopyTo without the overwrite flag throws an IOException if a file of that name
                // is still in the folder. That exception reaches the outer catch and is wrapped in
                // an ArcanhException.
                FileInfo fichierTemp = fichierCopie.CopyTo(dirImportIdent.FullName + fichierCopie.Name);

                // dezippage du fichier 
                fichierZip.ZipFileName = fichierTemp.FullName;
                // Files are extracted into the same folder as the copy, so every later lookup
                // combines dirImportIdent.FullName with a bare file name.
                fichierZip.OutputFolder = dirImportIdent.FullName;

                // This hint and this title are appended to every "invalid file" message below, so
                // the user always sees which file was expected.
                string siliadeImportIdent = "Veuillez indiquer ici le fichier d'identification « RTC_" + Etat.Annee +
                                            "_[FINESS].rtc » qui doit être téléchargé depuis la plateforme QUATEVIA";
                string titreImportIdent = "Import Identification établissement";


                // Unzip failures are split three ways. Access-right and IO problems become
                // ArcanhException with the system message. Any other failure is taken to mean the
                // file is not a readable zip and becomes the softer ArcanhInfoException.
                try
                {
                    fichierZip.Unzip();
                }
                catch (UnauthorizedAccessException exDroit)
                {
                    throw new ArcanhException("Un problème de droit d'accès est survenue sur l'ouverture du fichier RTC: \n" + exDroit.Message,"ImporterInfoEtablissement - Unzipp");
                }
                catch (IOException exIo)
                {
                    throw new ArcanhException("Un problème est survenue à l'ouverture du fichier : \n" + exIo.Message,"ImporterInfoEtablissement - Unzipp");
                }
                catch (Exception ex)
                {
                    throw new ArcanhInfoException("Ce fichier n'est pas valide.\n" + siliadeImportIdent, titreImportIdent + " - Erreur dézippage");
                }


                // The expected name is built from Etat.Annee, so a zip prepared for another year
                // fails here. With Annee 2023 the file looked for is "finess_RTC_2023.info".
                if (!File.Exists(dirImportIdent.FullName + nomFichieraImporter))
                {
                    throw new ArcanhInfoException("Ce fichier n'est pas valide car il ne contient pas les données attendues.\n" + siliadeImportIdent, titreImportIdent + " - Mauvais contenu");
                }

                // recupration des fichiers data et code Data.Zip et code.Zip
                FileInfo[] fileitems = dirImportIdent.GetFiles("*rtc.import_data.zip");
                // Only the first match is kept. No match leaves FichierImportDataZip as the caller
                // passed it.
                if (fileitems.Length > 0)
                {
                    FichierImportDataZip = fileitems[0];
                }

                // Without the manifest there is nothing to compare the computed signature with, so
                // the import stops with the same "bad content" message as a missing .info file.
                if (!File.Exists(dirImportIdent.FullName + "manifeste.mnf"))
                {
                    throw new ArcanhInfoException("Ce fichier n'est pas valide car il ne contient pas les données attendues.\n" + siliadeImportIdent, titreImportIdent + " - Mauvais contenu");
                }

                // Only the first line of the manifest is read. It must equal, as a string, what
                // ControlIntegrite.CalculVersion returns for the file list built below.
                StreamReader srFileManifeste = new StreamReader(dirImportIdent + "manifeste.mnf");
                string manifeste = srFileManifeste.ReadLine();
                srFileManifeste.Close();

                // The file list always has the .info file first. With a data zip present it
                // becomes { info, dataZip }. So altering either file, or removing the data zip
                // from a package signed with it, changes the computed value and fails the
                // comparison.
                string[] listFicCalculManifest = new string[1];
                if (FichierImportDataZip != null && FichierImportDataZip.Exists)
                {
                    listFicCalculManifest = new string[2]
                                                {
                                                    dirImportIdent.FullName + nomFichieraImporter, FichierImportDataZip.FullName
                                                };
                }
                else
                {
                    listFicCalculManifest[0] = dirImportIdent.FullName + nomFichieraImporter;
                }


                // Any difference between the manifest line and the recomputed value rejects the
                // whole file before anything is read from it or written to the database.
                if (manifeste != ControlIntegrite.CalculVersion(listFicCalculManifest))
                {
                    throw new ArcanhInfoException("Ce fichier n'est pas valide ou a été modifié car le controle de la signature a échoué.\n" + siliadeImportIdent, titreImportIdent + " - Signature incorrecte");
                }


                // Id -1 marks an establishment that is not yet in the database. Enregistrer turns
                // that into an INSERT rather than an UPDATE.
                EtablissementBase etabTemp = new EtablissementBase { Id = -1 };
                StreamReader srFinessImport = null;
                try
                {
                    // The .info file is read with the platform's default encoding, the same one
                    // used for the Param_*.txt files later on.
                    srFinessImport = new StreamReader(dirImportIdent.FullName + nomFichieraImporter, Encoding.Default);
                    // lecture de l'annee 
                    string annee = srFinessImport.ReadLine();
                    // The three lines are expected in a fixed order (year, FINESS, company name),
                    // each as "label:value". Only the text between the first and second colon is
                    // kept, so "x:2023" yields "2023".
                    string fineS = srFinessImport.ReadLine();
                    string raison = srFinessImport.ReadLine();

                    // A year other than Etat.Annee throws a bare Exception so it falls into the
                    // catch below. There it gets the same "bad content" message as a missing line
                    // (null from ReadLine) or a line with no colon (index out of range).
                    if (annee.Split(':')[1] != Etat.Annee.ToString())
                    {
                        throw new Exception();
                    }

                    etabTemp.Annee = Etat.Annee;
                    etabTemp.Finess = fineS.Split(':')[1];
                    etabTemp.RaisonSociale = raison.Split(':')[1];

                }
                catch (Exception)
                {
                    throw new ArcanhInfoException("Ce fichier n'est pas valide car il ne contient pas les données attendues.\n" + siliadeImportIdent, titreImportIdent + " - Mauvais contenu");
                }
                finally
                {
                    // The reader is closed in finally so the extracted file is released even when
                    // parsing fails, and the next purge of ImportIdent can remove it.
                    if (srFinessImport != null)
                        srFinessImport.Close();
                }

                // on verifie si cet établissement existe
                EtablissementBase etab = ObtenirUnEtablissement(etabTemp.Finess, etabTemp.Annee);
                // The lookup uses both FINESS and year. A FINESS already stored for another year
                // therefore leads to a new row, not to reuse of the old one.
                if( etab == null )
                {
                    // Enregistrer inserts because Id is -1. The new key is then read back with
                    // DerniereSequence, so no other insert into the table may happen between these
                    // two calls.
                    Enregistrer(etabTemp);
                    etabTemp.Id = DerniereSequence();
                    return etabTemp;
                }
                else
                {
                    return etab;
                }
            }
            catch (ArcanhException exc)
            {
                // ArcanhException instances, including the informational ones raised above, are
                // passed on as they are so the user keeps the specific message.
                throw exc;
            }
            catch (Exception exc)
            {
                // Any other failure, such as the IOException from CopyTo, is wrapped with the
                // method name.
                throw new ArcanhException(exc, "ImporterIdentificationEtablissement");
            }            
        }

        /// <summary>
        /// The establishment's whole section set is erased, then rebuilt from every Param_*.txt
        /// file the data zip contains, in a fixed order. Activity flags are set on etab as each set
        /// is found and saved at the end. Entries rejected with a blocking error are still
        /// collected and passed to TranscodageSrv along with the imported ones. The result holds a
        /// summary report and a detailed error report. A null return means the data zip file does
        /// not exist.
        /// </summary>
        public dsControle ImporterParametrage(FileInfo fichierDataZip,EtablissementBase etab)
        {
            ArcanhBase.Service.ImportFichier.dsControle dsRetour = new dsControle();
            dsControle dsTemp = new dsControle();
            QuateviaZipNetLib zipLib = new QuateviaZipNetLib();
            bool bTransStart = false;
            StreamReader srReader = null;

            // This early return happens before any transaction or deletion, so a missing data zip
            // leaves the stored sections intact. Callers must test the result for null.
            if (!File.Exists(fichierDataZip.FullName))
            {
                return null;
            }

            // Every Param_*.txt file is looked for in the data zip's own folder, which is where
            // Unzip writes below.
            string nomFicExtrait = fichierDataZip.DirectoryName + "\\";
            string ligneEnCours = "";

            // The current establishment is saved here and restored in finally, whatever the
            // outcome.
            EtablissementBase etabsauv = Etat.Etablissement;
            try
            {
                // Etat.Etablissement is switched to the target establishment because the section
                // services and the activity flags below work on it; it is given back at the end.
                Etat.Etablissement = etab;

                // debut de transaction si aucune transaction n'est en cours
                bTransStart = !Etat.BaseArcanh.TransactionExiste();
                // A transaction is started only when none exists. When the caller already holds
                // one, the commit and rollback below are skipped and left to that caller.
                if (bTransStart)
                    Etat.BaseArcanh.DemarrerTransaction();

                // Initialiser RAPPORT de paramétrages
                Rapport rapSynthéhèseImport = new Rapport();
                rapSynthéhèseImport.NumRapport = "";
                rapSynthéhèseImport.Description = "Import du paramétrage du RTC " + (Etat.Annee - 1) + "- " + etab.Finess + " - " + etab.RaisonSociale;
                DataTable dtRapportSynthese = new DataTable();
                dtRapportSynthese.Columns.Add("Sections et paramétrage traité");
                dtRapportSynthese.Columns.Add("Résultat d'import");

                // The detailed report gets one row per error row of any section set, blocking or
                // not, filled by GererRapportsImportParam.
                Rapport rapportErreurDetail = new Rapport();
                rapportErreurDetail.NumRapport = "détaillé";
                rapportErreurDetail.Description = "Liste des sections non importées";
                DataTable dtRapportDetail = new DataTable();
                dtRapportDetail.Columns.Add("Erreur");
                dtRapportDetail.Columns.Add("Ligne en erreur");
                dtRapportDetail.Columns.Add("Précision");

                // Purger les anciennes SAC et SAMT pour la SAE choisie
                SupprimerParametrageRTC(etab, true);

                // The old sections were deleted just above, before unzipping and inside the same
                // transaction. A failed unzip therefore rolls the deletion back when this method
                // owns the transaction.
                zipLib = new QuateviaZipNetLib();
                zipLib.ZipFileName = fichierDataZip.FullName;
                zipLib.OutputFolder = fichierDataZip.DirectoryName;
                try
                {
                    // An access error is rethrown as is and then wrapped by the outer generic
                    // catch. An IO error gets its own message, and any other failure is reported
                    // as a file not produced by the application.
                    zipLib.Unzip();
                }
                catch (UnauthorizedAccessException exDroit)
                {
                    throw exDroit;
                }
                catch (IOException exIo)
                {
                    throw new ArcanhException("Un problème est survenue à l'ouverture du fichier 'rtc.import_data.zip' : \n" + exIo.Message,
                                              "ImporterInfoEtablissement - Unzipp");
                }
                catch (Exception ex)
                {
                    throw new ArcanhInfoException("Ce fichier ne provient pas d'ARCAnH", "ImporterInfoEtablissement - Unzipp");
                }

                // MCO

                #region SAC MCO
                List<SABase> listSa = new List<SABase>();

                // From here listSa collects every section of every imported set. It also collects
                // an SABase rebuilt from each blocking error row, so rejected codes still reach
                // TranscodageSrv at the end.
                if (File.Exists(nomFicExtrait + "Param_SAC_MCO.txt"))
                {
                    SAC_MCOSrv sacMcoSrv = new SAC_MCOSrv();
                    dsTemp = sacMcoSrv.ImporterSAC(nomFicExtrait + "Param_SAC_MCO.txt", true, true);
                    listSa.AddRange(sacMcoSrv.ObtenirLesSAC());

                    // A blocking row's Erreur holds the rejected line as ';'-separated text with a
                    // quoted first field. For example "\"X1\";s;lib" becomes SABase("X1", "s",
                    // "lib"). A row with fewer than three fields would throw and abort the whole
                    // import.
                    foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                    {
                        if (!row.Bloquant) continue;
                        string[] tabres = row.Erreur.Split(';');
                        listSa.Add(new SABase(tabres[0].Replace("\"", ""), tabres[1], tabres[2])
                                   {TypeSA = SABase.enumTypeSA.SAC_MCO});
                    }
                    // The summary row says "Importé" only when this set produced no error row at
                    // all. Non-blocking rows also appear in the detailed report.
                    GererRapportsImportParam("Sections d'hospitalisation MCO", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                    // Etat.Etablissement is etab during this method, so the flag lands on the
                    // object saved by Enregistrer at the end.
                    Etat.Etablissement.SanitaireMCO = true;

                }

                #endregion

                #region SAE MCO
                // This region must run before the SMUR MCO region, because it appends lines to
                // Param_SMUR_MCO.txt that the SMUR import then reads.
                if (File.Exists(nomFicExtrait + "Param_ActSpecMCO.txt"))
                {

                    ActSpe_SMURSrv sae_mcoSrv = new ActSpe_SMURSrv();
                    SABAseSrv SAEMCOSrv = new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO);

                    StreamWriter swtemp1 = null, swtemp2 = null;

                    try
                    {
                        srReader = new StreamReader(nomFicExtrait + "Param_ActSpecMCO.txt", Encoding.Default);
                        // The _NEW file is overwritten each time (append false).
                        // Param_SMUR_MCO.txt is opened in append mode, which creates it when the
                        // zip held none. In that case the SMUR region below runs only because of
                        // this one.
                        swtemp1 = new StreamWriter(nomFicExtrait + "Param_ActSpecMCO_NEW.txt", false, Encoding.Default);
                        swtemp2 = new StreamWriter(nomFicExtrait + "Param_SMUR_MCO.txt", true, Encoding.Default);

                        while ((ligneEnCours = srReader.ReadLine()) != null)
                        {
                            // Lines starting with "Q02" are moved into Param_SMUR_MCO.txt with
                            // ";;" and their official label (empty for an unknown code) appended.
                            // They are added after the SMUR list taken from the zip. The SMUR MCO
                            // region below then imports it, so this region must stay ahead of
                            // that one.
                            if (ligneEnCours.StartsWith("Q02"))
                            {
                                LibelleOfficiel libelleOfficiel = sae_mcoSrv.ObtenirLibelleOfficiel(ligneEnCours);
                                swtemp2.WriteLine(ligneEnCours + ";;" + (libelleOfficiel != null ? libelleOfficiel.Libelle : ""));
                            }
                            else
                            {
                                swtemp1.WriteLine(ligneEnCours);
                            }
                        }

                        // The writers are closed before the import so their content is flushed to
                        // disk. The second Close in finally then has no further effect.
                        if (swtemp1 != null) swtemp1.Close();
                        if (swtemp2 != null) swtemp2.Close();

                        // Only the lines that did not start with "Q02" are imported as MCO
                        // specific activities. Their summary row is written before the blocking
                        // rows are collected.
                        dsTemp = SAEMCOSrv.ImporterSABaseListCheckBox(nomFicExtrait + "Param_ActSpecMCO_NEW.txt", true);
                        GererRapportsImportParam("Activités spécifiques MCO", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                        listSa.AddRange(SAEMCOSrv.ObtenirLesSA());

                        // For these rows only the code is kept; suffix and label are left empty.
                        foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                        {
                            if (!row.Bloquant) continue;
                            string[] tabres = row.Erreur.Split(';');
                            listSa.Add(new SABase(tabres[0].Replace("\"", ""), "", "")
                                       { TypeSA = SABase.enumTypeSA.ACTSPE_MCO });
                        }
                    }
                    finally
                    {                        
                        if (srReader != null) srReader.Close();
                        if (swtemp1 != null) swtemp1.Close();
                        if (swtemp2 != null) swtemp2.Close();
                    }

                }
                #endregion

                #region SMUR MCO
                // The SMUR file read here may hold both the zip's own lines and the "Q02" lines
                // appended above, each with ";;" and a label.
                if (File.Exists(nomFicExtrait + "Param_SMUR_MCO.txt"))
                {
                    ActSpe_SMURSrv sae_smurSrv = new ActSpe_SMURSrv();
                    dsTemp = sae_smurSrv.ImporterSA(nomFicExtrait + "Param_SMUR_MCO.txt", true, true);
                    listSa.AddRange(sae_smurSrv.ObtenirLesSAStd());

                    foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                    {
                        if (!row.Bloquant) continue;
                        string[] tabres = row.Erreur.Split(';');
                        listSa.Add(new SABase(tabres[0].Replace("\"", ""), tabres[1], tabres[2])
                                   { TypeSA = SABase.enumTypeSA.ACTSPE_MCO_SMUR });
                    }
                    // The SMUR summary row is added after the blocking entries have been
                    // collected, as for the MCO sections.
                    GererRapportsImportParam("SMUR", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                    Etat.Etablissement.SanitaireMCO = true;
                }
                #endregion

                // SSR

                #region SAC SSR
                if (File.Exists(nomFicExtrait + "Param_SAC_SSR.txt"))
                {

                    SAC_SSRSrv sac_ssrSrv = new SAC_SSRSrv();
                    // The SSR sections use the generic ImporterSA and ObtenirLesSAStd pair, like
                    // the other SA_Std services below.
                    dsTemp = sac_ssrSrv.ImporterSA(nomFicExtrait + "Param_SAC_SSR.txt", true, true);
                    listSa.AddRange(sac_ssrSrv.ObtenirLesSAStd());

                    foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                    {
                        if (!row.Bloquant) continue;
                        string[] tabres = row.Erreur.Split(';');
                        listSa.Add(new SABase(tabres[0].Replace("\"", ""), tabres[1], tabres[2])
                                   { TypeSA = SABase.enumTypeSA.SAC_SSR });
                    }
                    GererRapportsImportParam("Sections d'hospitalisation SSR", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                    Etat.Etablissement.SanitaireSSR = true;
                }
                #endregion

                #region SAMT SSR
                if (File.Exists(nomFicExtrait + "Param_SAMT_PLATEAUX.txt"))
                {
                    // For plateau errors the label is taken from the last field and the suffix is
                    // left empty, so a row of any length of at least one field is accepted.
                    SAMTPlateauxSrv samtPlateauxSrv = new SAMTPlateauxSrv();
                    dsTemp = samtPlateauxSrv.ImporterSA(nomFicExtrait + "Param_SAMT_PLATEAUX.txt", true, true);
                    listSa.AddRange(samtPlateauxSrv.ObtenirLesSAStd());

                    foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                    {
                        if (!row.Bloquant) continue;
                        string[] tabres = row.Erreur.Split(';');
                        // With "\"P1\";a;b;lib" the entry becomes SABase("P1", "", "lib").
                        listSa.Add(new SABase(tabres[0].Replace("\"", ""), "", tabres[tabres.Length - 1])
                                   { TypeSA = SABase.enumTypeSA.SAMTPlateaux });
                    }
                    GererRapportsImportParam("SAMT Plateaux techniques SSR", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                    Etat.Etablissement.SanitaireSSR = true;
                }
                #endregion

                #region SAE SSR
                // This list stays empty unless Param_ActSpecSSR.txt exists and holds lines with
                // that prefix.
                List<string> listActSpe9329909 = new List<string>();
                if (File.Exists(nomFicExtrait + "Param_ActSpecSSR.txt"))
                {
                    StreamWriter swtemp1 = null, swtemp2 = null;
                    try
                    {

                        ActSpe_SSRSrv sae_ssrSrv = new ActSpe_SSRSrv();
                        srReader = new StreamReader(nomFicExtrait + "Param_ActSpecSSR.txt", Encoding.Default);
                        swtemp1 = new StreamWriter(nomFicExtrait + "Param_ActSpecSSR_NEW.txt", false, Encoding.Default);
                        // As in the MCO case, the _NEW file is rewritten each time, while
                        // Param_MIG_SSR.txt is opened for appending and created when missing.
                        swtemp2 = new StreamWriter(nomFicExtrait + "Param_MIG_SSR.txt", true, Encoding.Default);

                        while ((ligneEnCours = srReader.ReadLine()) != null)
                        {
                            // The label is looked up for every line, though only lines sent to the
                            // _NEW file use it. Without an official label it falls back to
                            // "Activités spécifiques SSR " followed by the whole line.
                            LibelleOfficiel libelleOfficiel = sae_ssrSrv.ObtenirLibelleOfficiel(ligneEnCours);
                            string libActSpe = "Activités spécifiques SSR " + ligneEnCours;
                            if (libelleOfficiel != null)
                                libActSpe = libelleOfficiel.Libelle;

                            // Each line goes to the outputs whose prefix it matches. The 936611,
                            // 936612, 936613 and "SSR" lines go to the new activities file, a bare
                            // code with its label. The "V" and "HORSMCO" lines are added to
                            // Param_MIG_SSR.txt, which the MIG SSR region imports afterwards. The
                            // "9329909" lines are kept for a blocking error. A line matching none
                            // of the prefixes is dropped.
                            if (ligneEnCours.StartsWith("936611") || ligneEnCours.StartsWith("936612") ||
                                ligneEnCours.StartsWith("936613") || ligneEnCours.StartsWith("SSR"))
                            {
                                // A line already containing ';' is copied unchanged. A bare code
                                // such as "SSR01" becomes "SSR01;;" plus its label.
                                swtemp1.WriteLine(ligneEnCours.Contains(";") ? ligneEnCours : ligneEnCours + ";;" + libActSpe);
                            }
                            // These lines are added to the MIG file that the MIG SSR region reads
                            // next, so that region must stay after this one.
                            if (ligneEnCours.StartsWith("V") || ligneEnCours.StartsWith("HORSMCO"))
                            {
                                swtemp2.WriteLine(ligneEnCours);
                            }
                            if (ligneEnCours.StartsWith("9329909"))
                            {
                                listActSpe9329909.Add(ligneEnCours);
                            }

                        }

                        if (swtemp1 != null) swtemp1.Close();
                        if (swtemp2 != null) swtemp2.Close();

                        // Only the filtered _NEW file is imported. The collected lines are then
                        // added to its error table by hand.
                        dsTemp = sae_ssrSrv.ImporterSA(nomFicExtrait + "Param_ActSpecSSR_NEW.txt", true, true);

                        // Each collected line becomes a blocking error with NumeroLigne -1, since
                        // it has no line in the imported file. Its Erreur is wrapped in quotes
                        // like the rows the import builds, so the Replace below strips them the
                        // same way.
                        foreach (string actspe in listActSpe9329909)
                        {
                            ArcanhBase.Service.ImportFichier.dsControle.ERREURRow rowerr = dsTemp.ERREUR.NewERREURRow();
                            rowerr.CodeControle = "C0X";
                            rowerr.NomControle = "Cette section doit être encoder en SAMT";
                            rowerr.Erreur = "\"" + actspe + "\"";
                            rowerr.Bloquant = true;
                            rowerr.NumeroLigne = -1;
                            dsTemp.ERREUR.Rows.Add(rowerr);
                        }


                        // The report is built after the hand-made rows are added, so they appear
                        // in the detailed report and turn the summary row into the partial-import
                        // text.
                        GererRapportsImportParam("Activités spécifiques SSR", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                        listSa.AddRange(sae_ssrSrv.ObtenirLesSAStd());

                        // The hand-made rows are blocking, so each collected line also reaches
                        // listSa as an SSR specific activity with only its code.
                        foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                        {
                            if (!row.Bloquant) continue;
                            string[] tabres = row.Erreur.Split(';');
                            listSa.Add(new SABase(tabres[0].Replace("\"", ""), "", "") { TypeSA = SABase.enumTypeSA.ACTSPE_SSR });
                        }
                    }
                    finally
                    {
                        if (srReader!=null) srReader.Close();
                        if (swtemp1!=null) swtemp1.Close();
                        if (swtemp2 != null) swtemp2.Close();
                    }
                }
                #endregion

                #region MIG SSR
                // This file may come from the zip, from lines appended by the SSR activities
                // region, or from both.
                if (File.Exists(nomFicExtrait + "Param_MIG_SSR.txt"))
                {
                    SABAseSrv MIG_SSRSrv = new SABAseSrv(SABase.enumTypeSA.MIG_SSR);
                    // The MIG import uses the checkbox-list form of SABAseSrv, like the MCO and
                    // PSY specific activities and the consultations.
                    dsTemp = MIG_SSRSrv.ImporterSABaseListCheckBox(nomFicExtrait + "Param_MIG_SSR.txt", true);
                    GererRapportsImportParam("MIG SSR", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                    listSa.AddRange(MIG_SSRSrv.ObtenirLesSA());

                    foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                    {
                        if (!row.Bloquant) continue;
                        string[] tabres = row.Erreur.Split(';');
                        listSa.Add(new SABase(tabres[0].Replace("\"", ""), "", "") { TypeSA = SABase.enumTypeSA.MIG_SSR });
                    }
                }
                #endregion

                #region SAMT
                // Unlike the activity sets, the medico-technical sections set no activity flag.
                if (File.Exists(nomFicExtrait + "Param_SAMT.txt"))
                {
                    SAMT_Srv samt_Srv = new SAMT_Srv();
                    dsTemp = samt_Srv.ImporterSAMT(nomFicExtrait + "Param_SAMT.txt", true, true);
                    GererRapportsImportParam("Sections médico-techniques", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                    listSa.AddRange(samt_Srv.ObtenirLesSAMT());

                    foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                    {
                        if (!row.Bloquant) continue;
                        string[] tabres = row.Erreur.Split(';');
                        listSa.Add(new SABase(tabres[0].Replace("\"", ""), tabres[1], tabres[2]) { TypeSA = SABase.enumTypeSA.SAMT });
                    }
                }
                #endregion

                // Psy

                #region SAC_PSY
                if (File.Exists(nomFicExtrait + "Param_SAC_PSY.txt"))
                {
                    // The PSY sections import through ImporterSA, and any one of the PSY sets
                    // switches SanitairePSY on.
                    SAC_PSYSrv samt_Srv = new SAC_PSYSrv();
                    dsTemp = samt_Srv.ImporterSA(nomFicExtrait + "Param_SAC_PSY.txt", true, true);
                    listSa.AddRange(samt_Srv.ObtenirLesSAStd());

                    foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                    {
                        if (!row.Bloquant) continue;
                        string[] tabres = row.Erreur.Split(';');
                        listSa.Add(new SABase(tabres[0].Replace("\"", ""), "", "") { TypeSA = SABase.enumTypeSA.SAC_PSY });
                    }
                    GererRapportsImportParam("Sections d'hospitalisation PSY", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                    Etat.Etablissement.SanitairePSY = true;
                }
                #endregion

                #region SAE PSY
                if (File.Exists(nomFicExtrait + "Param_ActSpecPSY.txt"))
                {
                    SABAseSrv SAEPSYSrv = new SABAseSrv(SABase.enumTypeSA.ACTSPE_PSY);
                    // Error rows for PSY specific activities keep only the code, as for the other
                    // checkbox-list imports.
                    dsTemp = SAEPSYSrv.ImporterSABaseListCheckBox(nomFicExtrait + "Param_ActSpecPSY.txt", true);
                    listSa.AddRange(SAEPSYSrv.ObtenirLesSA());

                    foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                    {
                        if (!row.Bloquant) continue;
                        string[] tabres = row.Erreur.Split(';');
                        listSa.Add(new SABase(tabres[0].Replace("\"", ""), "", "") { TypeSA = SABase.enumTypeSA.ACTSPE_PSY });
                    }
                    GererRapportsImportParam("Activités spécifiques PSY", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                    Etat.Etablissement.SanitairePSY = true;
                }
                #endregion

                #region SAMT_PSY
                if (File.Exists(nomFicExtrait + "Param_Plateaux_PSY.txt"))
                {
                    Plateau_PSYSrv plateauPSYSrv = new Plateau_PSYSrv();
                    // Each plateau error keeps only its code, and this set also switches
                    // SanitairePSY on.
                    dsTemp = plateauPSYSrv.ImporterSA(nomFicExtrait + "Param_Plateaux_PSY.txt", true, true);
                    listSa.AddRange(plateauPSYSrv.ObtenirLesSAStd());

                    foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                    {
                        if (!row.Bloquant) continue;
                        string[] tabres = row.Erreur.Split(';');
                        listSa.Add(new SABase(tabres[0].Replace("\"", ""), "", "") { TypeSA = SABase.enumTypeSA.PLATEAU_PSY });
                    }
                    GererRapportsImportParam("Plateaux spécifiques PSY", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                    Etat.Etablissement.SanitairePSY = true;
                }
                #endregion

                #region SAMBU_PSY
                if (File.Exists(nomFicExtrait + "Param_SAMBU_PSY.txt"))
                {
                    SAMBU_PSYSrv sambu_psySrv = new SAMBU_PSYSrv();
                    // SAMBU errors keep code, suffix and label, so each blocking row needs at
                    // least three fields.
                    dsTemp = sambu_psySrv.ImporterSA(nomFicExtrait + "Param_SAMBU_PSY.txt", true, true);
                    listSa.AddRange(sambu_psySrv.ObtenirLesSAStd());

                    foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                    {
                        if (!row.Bloquant) continue;
                        string[] tabres = row.Erreur.Split(';');
                        listSa.Add(new SABase(tabres[0].Replace("\"", ""), tabres[1], tabres[2]) { TypeSA = SABase.enumTypeSA.SAMBU });
                    }
                    GererRapportsImportParam("Sections ambulatoires PSY", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                    Etat.Etablissement.SanitairePSY = true;
                }
                #endregion

                #region CSE
                // Consultations set no activity flag. Their entries still go to listSa and the
                // reports.
                if (File.Exists(nomFicExtrait + "Param_Consult_Externe.txt"))
                {
                    SABAseSrv cseSrv = new SABAseSrv(SABase.enumTypeSA.Consult);
                    dsTemp = cseSrv.ImporterSABaseListCheckBox(nomFicExtrait + "Param_Consult_Externe.txt", true);
                    listSa.AddRange(cseSrv.ObtenirLesSA());

                    foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
                    {
                        if (!row.Bloquant) continue;
                        string[] tabres = row.Erreur.Split(';');
                        listSa.Add(new SABase(tabres[0].Replace("\"", ""), "", "") { TypeSA = SABase.enumTypeSA.Consult });
                    }
                    GererRapportsImportParam("Consultations et soins externes", dsTemp, ref dtRapportSynthese, ref dtRapportDetail);
                }
                #endregion

                #region typeDA Obsolete
                // Each line is trimmed and compared whole, so only the exact "ACTIVITE_X;1" forms
                // set a flag. Other values leave it unchanged. A flag already set by an earlier
                // region is never cleared here. HAD gets its summary row only from this file.
                if (File.Exists(nomFicExtrait + "Param_IDENT.txt"))
                {
                    try
                    {
                        srReader = new StreamReader(nomFicExtrait + "Param_IDENT.txt", Encoding.Default);
                        while ((ligneEnCours = srReader.ReadLine()) != null)
                        {
                            // Empty lines are skipped. A line of spaces is still trimmed and
                            // simply matches nothing.
                            if (ligneEnCours != string.Empty)
                            {
                                if (ligneEnCours.Trim() == "ACTIVITE_MCO;1")
                                    Etat.Etablissement.SanitaireMCO = true;

                                if (ligneEnCours.Trim() == "ACTIVITE_SSR;1")
                                    Etat.Etablissement.SanitaireSSR = true;

                                if (ligneEnCours.Trim() == "ACTIVITE_HAD;1")
                                {
                                    Etat.Etablissement.SanitaireHAD = true;
                                    dtRapportSynthese.Rows.Add(new object[] { "HAD", "Importé" });
                                }

                                if (ligneEnCours.Trim() == "ACTIVITE_PSY;1")
                                    Etat.Etablissement.SanitairePSY = true;
                            }
                        }
                    }
                    finally
                    {
                        if (srReader != null) srReader.Close();
                    }                    
                }

                // This row is added on every import, whether or not any budget data exists.
                dtRapportSynthese.Rows.Add(new object[] { "Budgets annexes", "A cocher si vous êtes concerné" });
                #endregion

                // enregistrement parametrage etablissement
                Enregistrer(Etat.Etablissement);

                // The transcoding table is filled after Enregistrer and before the commit. A
                // failure in either rolls the whole import back when this method owns the
                // transaction.
                new TranscodageSrv().InitialisationTable_ANCIEN_CODESA(listSa);
                // validation de transaction
                if (bTransStart)
                    Etat.BaseArcanh.ValiderTransaction();

                // remplissage des rapport de synthése
                rapSynthéhèseImport.DonneesRapport = dtRapportSynthese;
                rapSynthéhèseImport.PiedDePage = "Le paramétrage a été importé. Merci de le vérifier et de l'ajuster si nécessaire dans les rubriques dédiées aux sections";
                // Reports are added only after the commit, so a failed import yields an exception
                // and no report.
                AjouterRapportDsControl(ref dsRetour, rapSynthéhèseImport);


                // The detailed report may have no rows when every section set imported cleanly; it
                // is still added.
                rapportErreurDetail.DonneesRapport = dtRapportDetail;
                rapportErreurDetail.PiedDePage = "Pour plus de précision veuillez consulter le document décrivant le nouvel arbre analytique commun ENC-RTC";
                rapportErreurDetail.UrlPiedDePage = "https://www.plateforme.example/campagne-rtc-" + Etat.Annee;
                AjouterRapportDsControl(ref dsRetour, rapportErreurDetail);
                
            }
            catch (ArcanhException exc)
            {

                // Rollback is done only on a transaction opened here. Otherwise the caller's
                // transaction is left for the caller to undo.
                if (bTransStart)
                    Etat.BaseArcanh.AnnulerTransaction();
                throw exc;
            }
            catch (Exception exc)
            {
                if (bTransStart)
                    Etat.BaseArcanh.AnnulerTransaction();
                // Non-application exceptions, including the access error rethrown after Unzip, are
                // wrapped under the label "Import du paramétrage".
                throw new ArcanhException(exc, "Import du paramétrage");
            }
            finally
            {
                // This cleanup and the restore below run on success and on failure alike, so
                // Etat.Etablissement is back to the caller's value whatever happens.
                ClasseurBaseSrv.PurgerFichiersAnciens(Etat.CheminTravailEtab, "", 0);
                if (srReader != null) srReader.Close();
                Etat.Etablissement = etabsauv;
            }
            return dsRetour;
        }

        #region Gestion rapports parametrage Import

        /// <summary>
        /// The summary row says "Importé" only when the set has no blocking error and no error row
        /// at all. Otherwise it points to the detailed report. Each error row adds one detail row,
        /// whose third column asks for renumbering when the error is blocking and reads "Oui"
        /// otherwise.
        /// </summary>
        private void GererRapportsImportParam(string nomSection, dsControle dsTemp, ref DataTable dtRapportSynth, ref DataTable dtRapportDetails)
        {
            dtRapportSynth.Rows.Add(new object[] { nomSection, dsTemp.NombreErreurBloquante == 0 && dsTemp.ERREUR.Rows.Count == 0 ? "Importé" : "Importé sauf les sections listées dans le rapport détaillé ci-dessous" });
            foreach (ArcanhBase.Service.ImportFichier.dsControle.ERREURRow row in dsTemp.ERREUR.Rows)
            {
                dtRapportDetails.Rows.Add(new object[] { nomSection + " - " + row.NomControle, 
                                                         row.Erreur, row.Bloquant ? "Section à renuméroter si nécessaire" : "Oui" });
            }
        }

        #endregion


        /// <summary>
        /// Permet d'obtenir la liste des établissements
        /// </summary>
        public QuateviaList<EtablissementBase> ObtenirLesEtablissements()
        {
            // The table is created when missing, so a first call on an empty database returns an
            // empty list instead of failing.
            QuateviaList<EtablissementBase> retour = null;
            try
            {
                // si la table n'existe pas alors on la créé
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.ETABLISSEMENT_TABLE))
                {
                    Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.ETABLISSEMENT_CREATE_TABLE);
                }
                // Each row is turned into an object by TransformationEnObjetMetier, which reads
                // columns by position.
                retour = TransformationListObjetMetier(Etat.BaseArcanh.Selection(RequetesArcanh.ETABLISSEMENT_SELECT));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirLesEtablissements");
            }
            return retour;
        }

        /// <summary>
        /// All establishments are reloaded from the database on every call and scanned in order.
        /// The first row matching both FINESS and year is returned, and null means none matched.
        /// </summary>
        public EtablissementBase ObtenirUnEtablissement(string finess, int annee)
        {
            try
            {
                foreach (EtablissementBase etab in ObtenirLesEtablissements())
                {
                    if (etab.Finess == finess && etab.Annee == annee)
                        return etab;
                }
                
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirUnEtablissement");
            }
            return null;
            
        }

        public long DerniereSequence()
        {
            // The table name is inserted into the shared sequence query. The scalar is unboxed
            // straight to long, so the query must return a 64-bit integer.
            return (long)Etat.BaseArcanh.SelectionScalar(string.Format(Requetes.SELECT_SEQUENCE_TABLE, RequetesArcanh.ETABLISSEMENT_TABLE));
        }

        /// <summary>
        /// Only the working folder is renamed; the database row is not touched here. With an empty
        /// current FINESS nothing on disk changes, but true is still returned. The method returns
        /// true or throws; it never returns false.
        /// </summary>
        public bool ModifierFiness(string nouveauFiness,EtablissementBase etabEncours)
        {
            bool retour = false;
            try
            {
                if (etabEncours.Finess != string.Empty)
                {
                    // supprimer l'éventuel répertoire existant
                    if (Directory.Exists(Etat.CheminTravailArcanh + "etab_" + nouveauFiness))
                    {
                        // A folder already carrying the new FINESS is deleted with all its content
                        // first, because Directory.Move fails when the destination exists.
                        Directory.Delete(Etat.CheminTravailArcanh + "etab_" + nouveauFiness, true );
                    }

                    // puis modifier le nom du répertoire si existant
                    if (Directory.Exists(Etat.CheminTravailArcanh + "etab_" + etabEncours.Finess))
                    {
                        // When the old folder is absent, nothing is moved and only the deletion
                        // above takes effect.
                        Directory.Move(Etat.CheminTravailArcanh + "etab_" + etabEncours.Finess,
                                       Etat.CheminTravailArcanh + "etab_" + nouveauFiness);
                    }
                }
                
                retour = true;
            }
            catch (IOException ex)
            {
                // An IOException, typically a file still open in one of the folders, gets a
                // dedicated message. The delete may already have run when the move fails.
                throw new ArcanhException("Le changement du n° Finess n'a pas abouti car un de ses fichiers est en cours d'utilisation.\n\nErreur : " + ex.Message, "ModifierFiness");
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ModifierFiness");
            }
            return retour;
            
        }

        /// <summary>
        /// Permet de créer ou modifier un établissement
        /// </summary>
        /// <param name="etab">Indique l'établissement à enregistrer</param>
        public void Enregistrer(EtablissementBase etab)
        {
            // Id -1 means INSERT, and the object keeps Id -1 afterwards. Callers read the new key
            // with DerniereSequence. Any other Id means UPDATE, and then the sections of
            // activities no longer flagged as exercised are deleted in the same transaction.
            bool bTransStart = false;
            try
            {
                // debut de transaction si aucune transaction n'est en cours
                bTransStart = !Etat.BaseArcanh.TransactionExiste();
                if (bTransStart)
                    Etat.BaseArcanh.DemarrerTransaction();
                // The table is created when missing, inside the same transaction as the write.
                CreationTable();

                FormatFichier fichier = new FormatFichier();
                string requete = "";
                if (etab.Id == -1)
                {
                    requete = RequetesArcanh.ETABLISSEMENT_INSERT;
                }
                else
                {
                    requete = RequetesArcanh.ETABLISSEMENT_UPDATE;
                    // The ID parameter is added only for the update, which needs it to target the
                    // row. The insert relies on the table to assign the key.
                    fichier.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, etab.Id, null));
                }


                // The FINESS field is declared with length 9; the other fields pass 0 for both
                // length values.
                fichier.ChampsFormat.Add(new ChampFormat("FINESS", 0, 9, DbType.String, etab.Finess, null));
                fichier.ChampsFormat.Add(new ChampFormat("RaisonSociale", 0, 0, DbType.String, etab.RaisonSociale, null));
                // The enum is stored as its integer value. TransformationEnObjetMetier turns it
                // back with Enum.ToObject, and TypeLogiciel below is handled the same way.
                fichier.ChampsFormat.Add(new ChampFormat("Statut", 0, 0, DbType.String, etab.StatutEtab.GetHashCode(), null));
                fichier.ChampsFormat.Add(new ChampFormat("Annee", 0, 0, DbType.String, etab.Annee, null));
                // The flags are nullable, and a null flag is passed as is. SupprimerParametrageRTC
                // treats null like false.
                fichier.ChampsFormat.Add(new ChampFormat("SanitaireMCO", 0, 0, DbType.Boolean, etab.SanitaireMCO, null));
                fichier.ChampsFormat.Add(new ChampFormat("SanitaireSSR", 0, 0, DbType.Boolean, etab.SanitaireSSR, null));
                fichier.ChampsFormat.Add(new ChampFormat("SanitaireHAD", 0, 0, DbType.Boolean, etab.SanitaireHAD, null));
                fichier.ChampsFormat.Add(new ChampFormat("SanitairePSY", 0, 0, DbType.Boolean, etab.SanitairePSY, null));
                fichier.ChampsFormat.Add(new ChampFormat("EncMCO", 0, 0, DbType.Boolean, etab.EncMCO, null));
                fichier.ChampsFormat.Add(new ChampFormat("EncSSR", 0, 0, DbType.Boolean, etab.EncSSR, null));
                fichier.ChampsFormat.Add(new ChampFormat("EncHAD", 0, 0, DbType.Boolean, etab.EncHAD, null));
                fichier.ChampsFormat.Add(new ChampFormat("TypeLogiciel", 0, 0, DbType.String, etab.TypeLogiciel.GetHashCode(), null));
                fichier.ChampsFormat.Add(new ChampFormat("MontantParCpte", 0, 0, DbType.Boolean, etab.MontantParCpte, null));

                // A false result from Insertion is turned into an exception, so the catch below
                // rolls back a transaction opened here.
                if (!Etat.BaseArcanh.Insertion(requete, fichier))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.ETABLISSEMENT_UPDATE));
                }

                // en modification on supprime le paramétrage des activités non exercées
                if (etab.Id > -1)
                    SupprimerParametrageRTC(etab, false);

                if (bTransStart)
                    Etat.BaseArcanh.ValiderTransaction();
            }
            catch (Exception ex)
            {
                // Only a transaction opened by this call is rolled back. Inside
                // DupliquerEtablissement or ImporterParametrage the outer method does its own
                // rollback.
                if (bTransStart)
                    Etat.BaseArcanh.AnnulerTransaction();
                throw new ArcanhException(ex, "Enregistrer");
            }
        }

        /// <summary>
        /// The source object is saved as the copy (Id -1, new year) and then given back its Id and
        /// year, so the caller's object is left as it was. Both establishments are then reloaded
        /// from the database.
        /// </summary>
        public EtablissementBase DupliquerEtablissement(EtablissementBase etabSource, int annee)
        {
            try
            {
                // This method always opens its own transaction, so Enregistrer and its other
                // writes find one already open and do not commit on their own.
                Etat.BaseArcanh.DemarrerTransaction();
                long idEtabSource = etabSource.Id;
                int anneeSource = etabSource.Annee;
                // etabTemp is the same object as etabSource, not a copy. The source is saved as a
                // new row and then given back its Id and year.
                EtablissementBase etabTemp = etabSource;

                etabTemp.Id = -1;
                etabTemp.Annee = annee;
                Enregistrer(etabTemp);
                // The new key is read right after the insert, inside the transaction, before any
                // other establishment is written.
                long idNouvelEtab = DerniereSequence();
                etabSource.Id = idEtabSource;
                etabSource.Annee = anneeSource;
                
                // reapropriation des objets clonés

                // recuperation des etablissements sources
                foreach(EtablissementBase etab in ObtenirLesEtablissements())
                {
                    if (etab.Id == idEtabSource)
                        etabSource = etab;
                    else if (etab.Id == idNouvelEtab)
                        etabTemp = etab;
                }


                // SAC_MCO
                SAC_MCOSrv sacMCO= new SAC_MCOSrv();
                // For each section kind, the source's rows are read, given Id -1 and the copy's
                // IdEtab, then passed to the same service's Enregistrer. The source rows are left
                // as they were.
                foreach (SAC_MCO sac in sacMCO.ObtenirLesSAC(etabSource.Id))
                {
                    sac.Id = -1;
                    sac.IdEtab = etabTemp.Id;
                    sacMCO.Enregistrer(sac);
                }

                // SAC_SSR
                SAC_SSRSrv sacSSR = new SAC_SSRSrv();
                foreach (SABase sacssr in sacSSR.ObtenirLesSAStd(etabSource.Id))
                {
                    sacssr.Id = -1;
                    sacssr.IdEtab = etabTemp.Id;
                    sacSSR.Enregistrer(sacssr);
                }

                // SAC_PSY
                SAC_PSYSrv sacPSY = new SAC_PSYSrv();
                foreach (SABase sacpsy in sacPSY.ObtenirLesSAStd(etabSource.Id))
                {
                    sacpsy.Id = -1;
                    sacpsy.IdEtab = etabTemp.Id;
                    sacPSY.Enregistrer(sacpsy);
                }

                // SAMT
                SAMT_Srv samtmco = new SAMT_Srv();
                foreach (SAMT samt in samtmco.ObtenirLesSAMT(etabSource.Id))
                {
                    samt.Id = -1;
                    samt.IdEtab = etabTemp.Id;
                    samtmco.Enregistrer(samt);
                }

                // SAMT plateaux
                SAMTPlateauxSrv plateauxSrv = new SAMTPlateauxSrv();
                foreach (SABase samt in plateauxSrv.ObtenirLesSAStd(etabSource.Id))
                {
                    samt.Id = -1;
                    samt.IdEtab = etabTemp.Id;
                    plateauxSrv.Enregistrer(samt);
                }

                // SAE_MCO
                SABAseSrv saesrv = new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO);
                // The checkbox-list kinds are read by establishment object, while the SA_Std
                // services below are read by Id.
                foreach (SABase sa in saesrv.ObtenirLesSA(etabSource))
                {
                    sa.Id = -1;
                    sa.IdEtab = etabTemp.Id;
                    saesrv.Enregistrer(sa);
                }

                // SAE_PSY
                saesrv = new SABAseSrv(SABase.enumTypeSA.ACTSPE_PSY);
                foreach (SABase sa in saesrv.ObtenirLesSA(etabSource))
                {
                    sa.Id = -1;
                    sa.IdEtab = etabTemp.Id;
                    saesrv.Enregistrer(sa);
                }

                // MIG_SSR (codes cochés)
                saesrv = new SABAseSrv(SABase.enumTypeSA.MIG_SSR);
                foreach (SABase sa in saesrv.ObtenirLesSA(etabSource))
                {
                    sa.Id = -1;
                    sa.IdEtab = etabTemp.Id;
                    saesrv.Enregistrer(sa);
                }

                // SAE_SSR, SMUR, plateaux PSY et SAMBU PSY : sections code, suffixe, libellé
                foreach (SA_Std_Srv saStdSrv in new SA_Std_Srv[] { new ActSpe_SSRSrv(), new ActSpe_SMURSrv(), new Plateau_PSYSrv(), new SAMBU_PSYSrv() })
                {
                    foreach (SABase sa in saStdSrv.ObtenirLesSAStd(etabSource.Id))
                    {
                        sa.Id = -1;
                        sa.IdEtab = etabTemp.Id;
                        saStdSrv.Enregistrer(sa);
                    }
                }

                // LGG
                saesrv = new SABAseSrv(SABase.enumTypeSA.LGG);
                // The remaining SABAseSrv kinds (LGG, Consult, Lit_Places, EBX, EBX_PSY,
                // BudgetsAnnexes) are copied one after another with the same pattern.
                foreach (SABase sa in saesrv.ObtenirLesSA(etabSource))
                {
                    sa.Id = -1;
                    sa.IdEtab = etabTemp.Id;
                    saesrv.Enregistrer(sa);
                }

                //CSE
                saesrv = new SABAseSrv(SABase.enumTypeSA.Consult);
                foreach (SABase sa in saesrv.ObtenirLesSA(etabSource))
                {
                    sa.Id = -1;
                    sa.IdEtab = etabTemp.Id;
                    saesrv.Enregistrer(sa);
                }

                //Lit_Places
                saesrv = new SABAseSrv(SABase.enumTypeSA.Lit_Places);
                foreach (SABase sa in saesrv.ObtenirLesSA(etabSource))
                {
                    sa.Id = -1;
                    sa.IdEtab = etabTemp.Id;
                    saesrv.Enregistrer(sa);
                }

                //EBX
                saesrv = new SABAseSrv(SABase.enumTypeSA.EBX);
                foreach (SABase sa in saesrv.ObtenirLesSA(etabSource))
                {
                    sa.Id = -1;
                    sa.IdEtab = etabTemp.Id;
                    saesrv.Enregistrer(sa);
                }

                //EBX_PSY
                saesrv = new SABAseSrv(SABase.enumTypeSA.EBX_PSY);
                foreach (SABase sa in saesrv.ObtenirLesSA(etabSource))
                {
                    sa.Id = -1;
                    sa.IdEtab = etabTemp.Id;
                    saesrv.Enregistrer(sa);
                }

                //COUT_ANNEXE
                saesrv = new SABAseSrv(SABase.enumTypeSA.BudgetsAnnexes);
                foreach (SABase sa in saesrv.ObtenirLesSA(etabSource))
                {
                    sa.Id = -1;
                    sa.IdEtab = etabTemp.Id;
                    saesrv.Enregistrer(sa);
                }
                
                // All copies are committed together, so a failure anywhere in the loops leaves no
                // partial copy.
                Etat.BaseArcanh.ValiderTransaction();

                return etabTemp;
            }
            catch (Exception e)
            {
                // Rollback is unconditional here, matching the unconditional start above.
                Etat.BaseArcanh.AnnulerTransaction();
                throw new ArcanhException(e, "DupliquerEtablissement");
            }
        }

        /// <summary>
        /// With forcerTousChamp every section set in the list is deleted. Without it, only the sets
        /// of activities whose flag is not true go, and null counts as not exercised. For example,
        /// SanitaireMCO null with SanitaireHAD true deletes the MCO sections and SMUR but keeps the
        /// MCO specific activities, which HAD also uses.
        /// </summary>
        private void SupprimerParametrageRTC(EtablissementBase etab, bool forcerTousChamp)
        {
            bool bTransStart = false;
            try
            {
                // debut de transaction si aucune transaction n'est en cours
                bTransStart = !Etat.BaseArcanh.TransactionExiste();
                // The transaction pattern lets this run inside Enregistrer, ImporterParametrage or
                // SupprimerEtablissement without committing early.
                if (bTransStart)
                    Etat.BaseArcanh.DemarrerTransaction();

                // suppression parametrage MCO
                if (forcerTousChamp || etab.SanitaireMCO != true)
                {
                    SAC_MCOSrv sacMCO = new SAC_MCOSrv();
                    sacMCO.SupprimerSACParIdEtablissement(etab.Id);
                    ActSpe_SMURSrv sae_smurSrv = new ActSpe_SMURSrv();
                    sae_smurSrv.SupprimerParIdEtablissement(etab.Id);
                }
                // les activités spécifiques MCO servent aussi à l'HAD
                if (forcerTousChamp || (etab.SanitaireMCO != true && etab.SanitaireHAD != true))
                {
                    ActSpe_MCOSrv sae_mcoSrv = new ActSpe_MCOSrv();
                    sae_mcoSrv.SupprimerParIdEtablissement(etab.Id);
                }

                // suppression parametrage SSR
                if (forcerTousChamp || etab.SanitaireSSR != true)
                {
                    SAC_SSRSrv sac_ssrSrv = new SAC_SSRSrv();
                    sac_ssrSrv.SupprimerParIdEtablissement(etab.Id);
                    SAMTPlateauxSrv samtSrv = new SAMTPlateauxSrv();
                    samtSrv.SupprimerParIdEtablissement(etab.Id);
                    ActSpe_SSRSrv sae_ssrSrv = new ActSpe_SSRSrv();
                    sae_ssrSrv.SupprimerParIdEtablissement(etab.Id);
                    SABAseSrv MIG_SSRSrv = new SABAseSrv(SABase.enumTypeSA.MIG_SSR);
                    MIG_SSRSrv.SupprimerParIdEtablissement(etab.Id);
                }

                // suppression parametrage PSY
                if (forcerTousChamp || etab.SanitairePSY != true)
                {
                    SAC_PSYSrv sac_psySrv = new SAC_PSYSrv();
                    sac_psySrv.SupprimerParIdEtablissement(etab.Id);
                    SAMBU_PSYSrv sambu_psySrv = new SAMBU_PSYSrv();
                    sambu_psySrv.SupprimerParIdEtablissement(etab.Id);
                    SABAseSrv saePSY = new SABAseSrv(SABase.enumTypeSA.ACTSPE_PSY);
                    saePSY.SupprimerParIdEtablissement(etab.Id);
                    Plateau_PSYSrv plateauPSYSrv = new Plateau_PSYSrv();
                    plateauPSYSrv.SupprimerParIdEtablissement(etab.Id);
                }

                // Budgets annexes
                if (forcerTousChamp || !etab.EtablissementPublic)
                {
                    SABAseSrv budgetSrv = new SABAseSrv(SABase.enumTypeSA.BudgetsAnnexes);
                    budgetSrv.SupprimerParIdEtablissement(etab.Id);
                }

                // SAMT
                if (forcerTousChamp)
                {
                    // SAMT, the LGG and LM typing, Lit_Places, EBX_PSY and consultations are only
                    // removed on a forced, full deletion.
                    SAMT_Srv samt_Srv = new SAMT_Srv();
                    samt_Srv.SupprimerSAMTParIdEtablissement(etab.Id);

                    // typage VRO & LM
                    LGG_TypageSrv ltypeSrv = new LGG_TypageSrv();
                    ltypeSrv.SupprimerParIdEtablissement(etab.Id);
                    LM_TypageSrv lmTypeSrv = new LM_TypageSrv();
                    lmTypeSrv.SupprimerParIdEtablissement(etab.Id);

                    // Tout ce qui est specifique au RTC
                    // Et le reste
                    SABAseSrv saesrv = new SABAseSrv(SABase.enumTypeSA.Lit_Places);
                    saesrv.SupprimerParIdEtablissement(etab.Id);
                    saesrv = new SABAseSrv(SABase.enumTypeSA.EBX_PSY);
                    saesrv.SupprimerParIdEtablissement(etab.Id);
                    saesrv = new SABAseSrv(SABase.enumTypeSA.Consult);
                    saesrv.SupprimerParIdEtablissement(etab.Id);
                }
                
                if (bTransStart)
                    Etat.BaseArcanh.ValiderTransaction();
                
            }
            catch (Exception ex)
            {
                if (bTransStart)
                    Etat.BaseArcanh.AnnulerTransaction();
                throw new ArcanhException(ex, "SupprimerParametrage");
            }
        }

        /// <summary>
        /// Permet de supprimer un établissement à partir du FINESS
        /// </summary>
        /// <param name="etab">Indique l'établissement</param>
        public void SupprimerEtablissement(EtablissementBase etab)
        {
            // The section sets are removed first, then any data_stream rows and finally the
            // establishment row itself, all in one transaction.
            bool bTransStart = false;
            try
            {
                // debut de transaction si aucune transaction n'est en cours
                bTransStart = !Etat.BaseArcanh.TransactionExiste();
                // When the establishment table is missing the method returns at once, without
                // deleting anything.
                if (bTransStart)
                    Etat.BaseArcanh.DemarrerTransaction();

                // si la table n'existe pas, on quitte la méthode
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.ETABLISSEMENT_TABLE)) { return; }

                // supprimer les enregistrements des classeurs 
                SupprimerParametrageRTC(etab, true);

                // suppression de l'établissement
                FormatFichier fichier = new FormatFichier();
                // This single ID parameter feeds both the data_stream delete (@ID) and the
                // establishment delete.
                fichier.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, etab.Id, null));

                // s'il existe encore des données tableau_data sur cet établissement on les détruit ! (sauf sur les tables SA et SAMT qui n'existent plus)
                if (Etat.BaseArcanh.VerificationTableExist("data_stream"))
                {
                    // The data_stream delete runs only when that table exists. A false result
                    // throws, which rolls back the section deletions already done.
                    if (!Etat.BaseArcanh.ExecuterRequete("delete from data_stream where IdEtab=@ID", fichier))
                    {
                        throw new Exception("Erreur à la suppression du classeur");
                    }
                }

                if (!Etat.BaseArcanh.ExecuterRequete(RequetesArcanh.ETABLISSEMENT_DELETE, fichier))
                {
                    // The exception text is the delete query itself, wrapped below under
                    // "SupprimerParId".
                    throw new Exception(RequetesArcanh.ETABLISSEMENT_DELETE);
                }

                if (bTransStart)
                    Etat.BaseArcanh.ValiderTransaction();
            }
            catch (Exception ex)
            {
                if (bTransStart)
                    Etat.BaseArcanh.AnnulerTransaction();
                throw new ArcanhException(ex, "SupprimerParId");
            }
        }

        /// <summary>
        /// Permet de créer la table des établissements à partir du schéma défini dans ClasseurSrv constantes
        /// </summary>
        /// <returns></returns>
        private void CreationTable()
        {
            try
            {
                // Thanks to short-circuit evaluation, creation is attempted only when the table is
                // missing. A failed creation throws with the table name.
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.ETABLISSEMENT_TABLE) &&
                    !Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.ETABLISSEMENT_CREATE_TABLE))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, RequetesArcanh.ETABLISSEMENT_TABLE));

                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "CreationTable");
            }
        }

        /// <summary>
        /// Permt de renseigner un objet métier à partir des données récupérées en base de données
        /// </summary>
        /// <param name="données">Indique les données en provenance de la base de données</param>
        /// <returns></returns>
        private EtablissementBase TransformationEnObjetMetier(List<object> donnees)
        {
            // Columns are read by position 0 to 13, so the column order of ETABLISSEMENT_SELECT
            // must match these indexes. Nullable flags map DBNull to null. Enum.ToObject accepts
            // integers outside the defined values without error.
            EtablissementBase etab = new EtablissementBase();
            try
            {
                etab.Id = Convert.ToInt64(donnees[0]);
                etab.Finess = Convert.ToString(donnees[1]);
                etab.RaisonSociale = Convert.ToString(donnees[2]);
                object valueEnum = Enum.ToObject(typeof(EtablissementBase.EnumStatutEtab), Convert.ToInt32(donnees[3]));
                etab.StatutEtab = (EtablissementBase.EnumStatutEtab)valueEnum;
                etab.Annee = Convert.ToInt32(donnees[4]);
                etab.SanitaireMCO = donnees[5].Equals(DBNull.Value) ? (bool?)null : Convert.ToBoolean(donnees[5]);
                etab.SanitaireSSR = donnees[6].Equals(DBNull.Value) ? (bool?)null : Convert.ToBoolean(donnees[6]);
                etab.SanitaireHAD = donnees[7].Equals(DBNull.Value) ? (bool?)null : Convert.ToBoolean(donnees[7]);
                etab.SanitairePSY = donnees[8].Equals(DBNull.Value) ? (bool?)null : Convert.ToBoolean(donnees[8]);
                etab.EncMCO = donnees[9].Equals(DBNull.Value) ? (bool?)null : Convert.ToBoolean(donnees[9]);
                etab.EncSSR = donnees[10].Equals(DBNull.Value) ? (bool?)null : Convert.ToBoolean(donnees[10]);
                etab.EncHAD = donnees[11].Equals(DBNull.Value) ? (bool?)null : Convert.ToBoolean(donnees[11]);
                valueEnum = Enum.ToObject(typeof(Etat.EnumTypeLogicel), Convert.ToInt32(donnees[12]));
                etab.TypeLogiciel = (Etat.EnumTypeLogicel)valueEnum;
                etab.MontantParCpte = donnees[13].Equals(DBNull.Value)
                                          ? (bool?)null
                                          : Convert.ToBoolean(donnees[13]);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationEnObjetMetier");
            }
            return etab;
        }

        /// <summary>
        /// Permt de renseigner un objet métier à partir des données récupérées en base de données
        /// </summary>
        /// <param name="données">Indique les données en provenance de la base de données</param>
        /// <returns></returns>
        private QuateviaList<EtablissementBase> TransformationListObjetMetier(List<List<object>> list)
        {
            // A row that cannot be converted stops the whole list; the error is wrapped a second
            // time with this method's name.
            QuateviaList<EtablissementBase> retour = new QuateviaList<EtablissementBase>();
            try
            {
                foreach (List<object> donnees in list)
                {
                    retour.Add(TransformationEnObjetMetier(donnees));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationListObjetMetier");
            }
            return retour;
        }

        #endregion

        #region Export Paramétrage

        /// <summary>
        /// Writes the header of the parameter export from Etat.Etablissement. The ACTIVITE_X lines
        /// use the same "name;1" form that ImporterParametrage looks for in Param_IDENT.txt. STATUT
        /// is written as the enum's name, and a flag that is null or false is written as 0.
        /// </summary>
        internal void GenererFichierExportParam(string nomFicExport)
        {

            StreamWriter sw = new StreamWriter(nomFicExport, false, Encoding.Default);
            try
            {
                //header
                sw.WriteLine("FINESS;" + Etat.Etablissement.Finess);
                sw.WriteLine("RAISON_SOCIALE;" + Etat.Etablissement.RaisonSociale);
                sw.WriteLine("STATUT;" + Etat.Etablissement.StatutEtab);
                sw.WriteLine("ACTIVITE_MCO;" + (Etat.Etablissement.SanitaireMCO == true ? "1" : "0"));
                sw.WriteLine("ACTIVITE_SSR;" + (Etat.Etablissement.SanitaireSSR == true ? "1" : "0"));
                sw.WriteLine("ACTIVITE_HAD;" + (Etat.Etablissement.SanitaireHAD == true ? "1" : "0"));
                sw.WriteLine("ACTIVITE_PSY;" + (Etat.Etablissement.SanitairePSY == true ? "1" : "0"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Flush and Close run in finally, so the file is released even when a write fails.
                sw.Flush();
                sw.Close();
            }
        }

        #endregion
    }
}
