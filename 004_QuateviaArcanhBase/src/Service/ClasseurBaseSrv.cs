/*
 * Loads, edits and saves the spreadsheet workbook for the current establishment. The stored copy
 * is a zipped working folder kept as a blob in the DATA_STREAM table, one row per establishment.
 * ChargerClasseurPourGeneration unpacks that row into the working directory and opens the model
 * workbook into _workbook. EnregistrerClasseur writes _workbook back: it protects and saves it,
 * exports entered data, optionally makes a timestamped backup, zips the working folder, replaces
 * the database row and purges the working folder. The static helpers restore the model file
 * signature, read and write the version cell, hide or reset rows and columns against the cached
 * model workbook, and map header codes to row or column indexes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data;

using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using System.Configuration;

using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.Outils.ZipLib;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Base service for one workbook: the virtual members are neutral defaults (buttons off, checks
    /// passing, no-op import and export) that subclasses can override, while saving, loading and
    /// sheet maintenance are shared here.
    /// </summary>
    public class ClasseurBaseSrv
    {
        /// <summary>
        /// Workbook being edited; EnregistrerClasseur, GenererFichierInfosOnglet,
        /// ReappliquerInfosAffichageOnglet and the UpdateFeuille methods all read it, so it must be
        /// set, for instance by ChargerClasseurPourGeneration, before any of them runs.
        /// </summary>
        protected IWorkbook _workbook;
        /// <summary>
        /// Version text read from the workbook's version cell when it was loaded; it is stored in
        /// the Version column on save, and an empty value makes EnregistrerClasseur read it again
        /// from _workbook.
        /// </summary>
        protected string _versionClasseurCharge = "";

        /// <summary>
        /// Cell constants use the form "Sheet:Cell" and are split on ':' into a sheet name and an
        /// A1 address; the ENC pair applies when Etat.TypeLogicel is ENC, the RTC pair otherwise.
        /// </summary>
        protected const string CELLULE_VERSION_ENC = "Ident_codes_imports:O9";
        protected const string CELLULE_INTEG_MODELE_ENC = "Ident_codes_imports:P9";

        protected const string CELLULE_VERSION_RTC = "Identification:E8";
        protected const string CELLULE_INTEG_MODELE_RTC = "Identification:F8";
        protected const string CELLULE_DATE_ENREG_RTC = "Identification:E9";

        /// <summary>
        /// Exposes the version captured at load or first save so callers can compare it with the
        /// version stored in the database.
        /// </summary>
        public string VersionClasseurCharge { get { return _versionClasseurCharge; } }

        /// <summary>
        /// Cached model workbook shared by all instances; PreparerModele sets it to null so that
        /// the next read of WorkbookModele reopens the model.
        /// </summary>
        internal static IWorkbook _workbookModele;
        public static IWorkbook WorkbookModele
        {
            get
            {
                // The model is reopened when nothing is cached yet or when the cached workbook no
                // longer exposes its sheets.
                if (_workbookModele == null || _workbookModele.Sheets == null)
                {
                    _workbookModele = OuvrirClasseurModele();
                }
                return _workbookModele;
            }
        }

        /// <summary>
        /// Path of the shipped model file: the resources folder followed by the file name, joined
        /// with no separator, so CheminRessources must end with one.
        /// </summary>
        public static string CheminModele
        {
            get { return Etat.CheminRessources + Etat.NomFichierEtapesComptables; }
        }

        /// <summary>
        /// Password passed to Protect and Unprotect in ProtegeTout; it has to match the one used
        /// when the sheets were protected, or unprotecting fails.
        /// </summary>
        protected const string MDP_CLASSEUR = "CHANGE_ME";

        /// <summary>
        /// Format used by EnregistrerClasseur when saving the workbook as .xlsx.
        /// </summary>
        public const FileFormat FORMAT_CLASSEUR = FileFormat.OpenXMLWorkbook;

        public virtual bool BoutonImporterDGFIPActif_RTC
        {
            get { return false; }
        }
        public virtual bool BoutonImporterImmoActif_ENC
        {
            get { return false; }
        }

        public virtual bool BoutonImporterActif
        {
            get { return false; }
        }

        public virtual bool BoutonSupprimerActif
        {
            get { return false; }
        }
        
        /// <summary>
        /// Default generation produces no workbook; subclasses return the workbook they build.
        /// </summary>
        public virtual IWorkbook GenererClasseur(RoutineProgression progression)
        {
            return null;
        }

        /// <summary>
        /// Hook run before anything is written; returning false makes EnregistrerClasseur stop and
        /// return false.
        /// </summary>
        public virtual bool ControleDonneesAvantEnregistrement()
        {
            return true;
        }

        public virtual bool TraitementsApresEnregistrement()
        {
            return true;
        }

        public virtual bool ControleSaisieCellule(CellEndEditEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// The dsRapport argument is passed by reference so an import can fill in or replace the
        /// control report.
        /// </summary>
        public virtual void Importer(string typeImport, string cheminFichier, ref dsControle dsRapport)
        {
        }

        public virtual void ExporterDonneesSaisies(string repExport)
        {
        }

        public virtual bool SupprimerDonneesFeuille()
        {
            return false;
        }

        /// <summary>
        /// Saves and also makes a timestamped backup.
        /// </summary>
        public bool EnregistrerClasseur()
        {
            return EnregistrerClasseur(true);
        }

        /// <summary>
        /// Enregistrer le classeur du service dans la base et aussi dans les fichiers
        /// </summary>
        /// <param name="sauvegarde"></param>
        /// <returns></returns>
        public bool EnregistrerClasseur(bool sauvegarde)
        {
            // Stays false unless every step through the database insert succeeds; exceptions are
            // rethrown rather than turned into false.
            bool retour = false;
            // Temporary archive path in the establishment folder; the finally block deletes it, so
            // it never outlives the call.
            string fichierZip = Etat.CheminEtablissement + "\\" + Etat.NomFichierEtapesComptables + ".zip";

            try
            {
                // The working folder holds the saved .xlsx and the exported files that get zipped;
                // the backup root receives the Sauve_ folders.
                if (!Directory.Exists(Etat.CheminTravailEtab))
                {
                    Directory.CreateDirectory(Etat.CheminTravailEtab);
                }

                if (!Directory.Exists(Etat.CheminSauvegarde))
                {
                    Directory.CreateDirectory(Etat.CheminSauvegarde);
                }

                #region Test de donnees

                // Contrôle des saisies éventuelles de l'utilisateur
                if (!ControleDonneesAvantEnregistrement()) { return false; };

                #endregion
                
                #region Enregistrement des fichiers
                // Verrouillage pour enregistrement
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }

                #region Enregistrement du classeur
                // Only filled when empty, so a version captured at load time is kept instead of
                // being overwritten by the workbook's current version cell.
                if (string.IsNullOrEmpty(_versionClasseurCharge))
                {
                    // Version de la base utilisée lors du chargement pour comparer avec la version en base avant enregistrement
                    _versionClasseurCharge = GetVersionClasseurTexte(_workbook);
                }

                // Structure and every sheet are protected before saving, so the stored file is
                // always protected.
                ProtegeTout(_workbook, true); // Protection de tout le document

                string cheminClasseurXlsx = Etat.CheminClasseur + ".xlsx";

                // The .xlsx is written under Etat.CheminClasseur; the zip step below picks it up
                // only if that path lies inside CheminTravailEtab, the folder being zipped.
                _workbook.SaveAs(cheminClasseurXlsx, FORMAT_CLASSEUR);

                // Resets the workbook's FullName after SaveAs so it no longer carries the path of
                // the saved file.
                _workbook.FullName = "Book1";

                #endregion


                // Exported data goes into the same working folder, so it ends up in the archive
                // next to the workbook.
                ExporterDonneesSaisies(Etat.CheminTravailEtab);

                #region Zip des fichiers
                // Removes any archive left behind so that ZipFolder below writes a fresh file.
                if (File.Exists(fichierZip)) { File.Delete(fichierZip); }
                #endregion

                #region Sauvegarde si précisé
                if (sauvegarde)
                {
                    // The folder name is "Sauve_" followed by year-month-day-hour-minute-second,
                    // each part after the year padded to two digits, so names sort in time order;
                    // CheminSauvegarde is concatenated directly and must end with a separator.
                    string repTravCourant = Etat.CheminSauvegarde + "Sauve_" +
                         DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString("00") + "-" + DateTime.Now.Day.ToString("00") +
                        "-" + DateTime.Now.Hour.ToString("00") + "-" + DateTime.Now.Minute.ToString("00") + "-" + DateTime.Now.Second.ToString("00");
                    ExporterDonneesSaisies(repTravCourant + "\\");
                    // The backup gets the saved workbook, the exported data and a copy of the
                    // database file.
                    File.Copy(Etat.CheminClasseur + ".xlsx", repTravCourant + "\\" + Etat.NomFichierEtapesComptables + ".xlsx", true);

                    // Effacer l'utilisateur en cours pour éviter le message lié à ce dernier lors de la copie de la BASE
                    ParamSrv paramSrv = new ParamSrv();
                    string utilisateurEnCours = paramSrv.ObtenirUtilEnCours();
                    paramSrv.EnregistrerUtilEnCours("");
                    // Copies the database file while the current-user field is empty, then writes
                    // the previous value back.
                    File.Copy(Etat.Ficher_BDD_Arcanh, repTravCourant + "\\" + new FileInfo(Etat.Ficher_BDD_Arcanh).Name);
                    paramSrv.EnregistrerUtilEnCours(utilisateurEnCours);
                    // Keeps the 15 most recently created Sauve_ folders and deletes the older ones
                    // together with their contents.
                    PurgerSousRepertoireAnciens(Etat.CheminSauvegarde, "Sauve_*", 15);
                }
                #endregion

                // Génération du zip contenant le classeur
                QuateviaZipNetLib zipLib = new QuateviaZipNetLib();
                // Archives the whole working folder, that is the saved workbook plus the exported
                // files.
                zipLib.FolderToZip = Etat.CheminTravailEtab;
                zipLib.ZipFileName = fichierZip;
                zipLib.ZipFolder();
                #endregion

                #region Placement du zip dans la base de données
                FileStream fs = new FileStream(fichierZip, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                // The archive is read in a single call into a buffer of exactly its length; an
                // archive larger than Int32.MaxValue bytes makes Convert.ToInt32 throw, and the
                // exception is wrapped below.
                int tailleBuffer = Convert.ToInt32(fs.Length);
                byte[] buffer = new byte[tailleBuffer];
                fs.Read(buffer, 0, tailleBuffer);
                fs.Close();

                // The table is created on first use, so the insert cannot fail because DATA_STREAM
                // does not exist.
                CreationTableClasseur();

                FormatFichier format = new FormatFichier();
                // The three parameters fill the three columns in table order: establishment id,
                // archive bytes and loaded version.
                format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int32, Etat.Etablissement.Id, null));
                format.ChampsFormat.Add(new ChampFormat("stream", 0, 0, DbType.Binary, buffer, null));
                format.ChampsFormat.Add(new ChampFormat("Version", 0, 0, DbType.String, _versionClasseurCharge, null));

                // idEtab is the primary key, so "insert or replace" overwrites the establishment's
                // previous archive and each establishment keeps exactly one row.
                Etat.BaseArcanh.Insertion("insert or replace into data_stream values (@IdEtab, @stream, @Version)", format);
                // VACUUM rebuilds the SQLite file so that the space left by the replaced blob is
                // given back.
                Etat.BaseArcanh.ExecuterRequete("VACUUM");

                #endregion

                // Le classeur a été généré au même titre que les applis
                Etat.ClasseurAGenerer = false;
                // The save counts as a success once the row is stored; the result of the post-save
                // hook below is not checked.
                retour = true;

                TraitementsApresEnregistrement();

                // Records each sheet's split, freeze, scroll and active cell for
                // ReappliquerInfosAffichageOnglet; that method also releases the workbook-set lock
                // if it is held.
                GenererFichierInfosOnglet();

            }
            catch (ArcanhException arcanhEx) { throw arcanhEx; }
            catch (Exception ex) { throw new ArcanhException(ex, "Une erreur s'est produite lors de l'ouverture du classeur courant"); }
            finally
            {
                // The finally block also runs after the early return on a failed check: it
                // releases the lock if still held, removes the archive and empties the working
                // folder.
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
                if (File.Exists(fichierZip)) { File.Delete(fichierZip); }

                // Passing 0 as the number of files to keep makes PurgerFichiersAnciens delete
                // every file directly in the working folder; subfolders are left alone.
                PurgerFichiersAnciens(Etat.CheminTravailEtab, "", 0); // 0 -> supprimer tout ce qu'il y a dans le répertoire
            }

            return retour;
        }

        /// <summary>
        /// Supprimer les classeurs dont l'id établissement est celui passé en paramètre, ou tous si l'id établissement passé en paramètre est null
        /// </summary>
        /// <param name="idEtab"></param>
        /// <returns></returns>
        public bool SupprimerClasseurs(long? idEtab)
        {
            // With no table there is nothing to delete, which counts as success.
            if (!Etat.BaseArcanh.VerificationTableExist("DATA_STREAM"))
            {
                return true;
            }

            // Suppression de la table contenant les fichiers ouverts pour faire des bilans
            if (idEtab == null)
            {
                // A null id clears every establishment's stored workbook; ImporterModeleTemporaire
                // relies on this so that all workbooks are rebuilt from a new model.
                return Etat.BaseArcanh.ExecuterRequete("DELETE FROM DATA_STREAM");
            }
            else
            {
                return Etat.BaseArcanh.ExecuterRequete("DELETE FROM DATA_STREAM WHERE IdEtab=" + idEtab);
            }
        }

        /// <summary>
        /// Ouvrir le classeur lié à l'établissement en cours, si aucun classeur n'a encore été généré pour cet établissement (classeur non nul), alors générer un classeur puis l'ouvrir.
        /// </summary>
        /// <returns></returns>
        public IWorkbook ChargerClasseurPourGeneration()
        {
            string fichierClasseurZip = "";
            try
            {
                // Etat.Etablissement.Id is needed for the database lookup, so a missing
                // establishment is reported before any file is touched.
                if(Etat.Etablissement == null)
                {
                    throw new Exception("Pas d'établissement courant");
                }
                #region Obtenir la base du classeur s'il a déjà été généré pour cet établissement (c'est à dire si le classeur n'est pas nul)
                // Empties or creates the working folder and unzips the stored archive into it;
                // when no row exists the folder is left empty; the returned flag is not used here.
                ObtenirDonneesClasseurDepuisBase();

                 // _workbook is opened from the model in every case, whatever the previous step
                 // found in the database.
                 _workbook = OuvrirClasseurModele();

                // The version is captured right after loading; EnregistrerClasseur then stores
                // this value rather than a later reading.
                _versionClasseurCharge = GetVersionClasseurTexte(_workbook);

                #endregion

                return _workbook;
            }
            catch (ArcanhException arcanhEx) { throw arcanhEx; }
            catch (Exception ex) { throw new ArcanhException(ex, "Une erreur s'est produite lors de l'ouverture du classeur courant"); }
            finally
            {
                if (File.Exists(fichierClasseurZip))
                {
                    try
                    {
                        File.Delete(fichierClasseurZip);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Ouvrir le classeur Modèle dans le répertoire de données du logiciel
        /// </summary>
        /// <returns></returns>
        public static IWorkbook OuvrirClasseurModele()
        {
            // Declared before the try so the finally block can delete the working copy, even when
            // opening fails.
            string cheminClasseurVerrou = "";

            try
            {
                // Détermination du répertoire de travail
                string repModele = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + ConfigurationManager.AppSettings["REP_DATA_LOGICIEL"];

                #region Affectation du classeur à partir du modèle

                if (!Directory.Exists(repModele))
                {
                    Directory.CreateDirectory(repModele);
                }

                cheminClasseurVerrou = repModele + Etat.NomFichierEtapesComptables;

                // An imported override model, when it still exists on disk, takes precedence and
                // is opened in place without making a working copy.
                if (Etat.FichierModeleSurcharge != null && File.Exists(Etat.FichierModeleSurcharge.FullName))
                {
                    return OuvrirClasseur(Etat.FichierModeleSurcharge.FullName);
                }


                // The shipped model is first copied to the local folder; the signature is then
                // restored on the copy only, so the shipped file stays as it is.
                File.Copy(CheminModele, cheminClasseurVerrou, true);
                CrypteDecrypteClasseur(cheminClasseurVerrou, false);
                IWorkbook clasSsrModele = OuvrirClasseur(cheminClasseurVerrou);

                // The version check runs only under a debugger: it compares the model's version
                // cell with Etat.VersionProduit and throws on a mismatch, which the catch below
                // wraps.
                if (Debugger.IsAttached)
                {
                    // Contrôle que la version du classeur modèle est la même que celle du logiciel
                    if (GetVersionClasseurTexte(clasSsrModele) != Etat.VersionProduit)
                    {
                        throw new ArcanhException("Attention ! Le classeur modèle n'a pas la bonne version", "Message QUATEVIA");
                    }
                }

                return clasSsrModele;

                #endregion
            }
            catch (Exception ex) { throw new Exception("Une erreur s'est produite lors de l'ouverture du classeur Modèle", ex); }
            finally
            {
                // Deletes the local copy once opening is over, whether it succeeded or not; a
                // failed delete is ignored.
                if (File.Exists(cheminClasseurVerrou))
                {
                    try
                    {
                        File.Delete(cheminClasseurVerrou);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Turns a workbook file into a model: it writes the product version (plus the override
        /// marker when importModeleTemporaire is true) and resets every sheet's view.
        /// </summary>
        public static IWorkbook PreparerModele(string fichierClasseurModele, bool importModeleTemporaire)
        {
            IWorkbook voletsModelWB = OuvrirClasseur(fichierClasseurModele);

            

            SetVersionClasseur(voletsModelWB, Etat.VersionProduit, importModeleTemporaire);

            // Réinitialisation des zoom et des freeze panels
            foreach (IWorksheet feuille in voletsModelWB.Worksheets)
            {
                // Clears filters, freeze and splits, selects cell (1, 13), zero-based so row 2
                // column N, and scrolls back to the top left at 100% zoom, so sheets open in a
                // known position.
                feuille.AutoFilterMode = false;
                feuille.WindowInfo.FreezePanes = false;
                feuille.WindowInfo.SplitColumns = 0;
                feuille.WindowInfo.SplitRows = 0;
                PositionneAuto(feuille, 1, 13);
                feuille.WindowInfo.ScrollRow = 0;
                feuille.WindowInfo.ScrollColumn = 0;
                feuille.WindowInfo.Zoom = 100;
            }
            // Drops the cached model so that WorkbookModele reloads it on the next access.
            _workbookModele = null;

            return voletsModelWB;
        }

        public static IWorkbook OuvrirClasseur(string cheminClasseur)
        {
            try
            {
                if(!File.Exists(cheminClasseur))
                {
                    throw new Exception("Le classeur '" + cheminClasseur + "' est introuvable !");
                }

                // Numbers are parsed and formatted with a French culture whose decimal and percent
                // separators are forced to a comma.
                System.Globalization.CultureInfo vCulture = new System.Globalization.CultureInfo("fr-FR");
                vCulture.NumberFormat.NumberDecimalSeparator = ",";
                vCulture.NumberFormat.PercentDecimalSeparator = ",";
                Factory.GetWorkbookSet(vCulture);

                // Restores the file signature in place on the given path before opening, so the
                // caller's file is modified and must be writable.
                CrypteDecrypteClasseur(cheminClasseur, false);

                IWorkbook classeur = Factory.GetWorkbook(cheminClasseur, vCulture);
                return classeur;
            }
            catch (Exception ex) { throw new Exception("Une erreur s'est produite lors de l'ouverture du classeur '" + Path.GetFileName(cheminClasseur) + "' !" + "\n" + ex.Message, ex); }
        }

        /// <summary>
        /// Ouvrir la base du classeur
        /// </summary>
        /// <returns></returns>
        private bool ObtenirDonneesClasseurDepuisBase()
        {
            try
            {
                #region Suppression du répertoire de travailce
                // The working folder is emptied (files only) or created, so files from an earlier
                // establishment are not mixed into this unpack.
                if (Directory.Exists(Etat.CheminTravailEtab))
                {
                    // Suppression des fichiers du répertoire de travail
                    PurgerFichiersAnciens(Etat.CheminTravailEtab, "", 0); // 0 -> supprimer tout ce qu'il y a dans le répertoire
                }
                else
                {
                    Directory.CreateDirectory(Etat.CheminTravailEtab);
                }
                #endregion

                CreationTableClasseur();

                // The id is concatenated into the SQL text; it comes from Etat.Etablissement.Id.
                string requete = "SELECT stream FROM DATA_STREAM WHERE IdEtab=" + Etat.Etablissement.Id;

                Byte[] buffer = new Byte[0];

                object retrievedData = Etat.BaseArcanh.SelectionScalar(requete);
                // No row means no workbook has been saved yet for this establishment, and false is
                // returned.
                if (retrievedData != null)
                {
                    // Remplissage du buffer
                    buffer = (Byte[])(retrievedData);
                    int bufferLength = buffer.Length;

                    // Enregistrement des informations dans le fichier  zip
                    if (File.Exists(Etat.CheminClasseur + ".zip")) { File.Delete(Etat.CheminClasseur + ".zip"); }
                    // The blob is written to CheminClasseur.zip, which is deleted first so that
                    // FileMode.Create starts from an empty file.
                    FileStream writeStream = new FileStream(Etat.CheminClasseur + ".zip", FileMode.Create, FileAccess.Write);
                    writeStream.Write(buffer, 0, bufferLength);
                    writeStream.Close();

                    // Dezip des fichiers
                    QuateviaZipNetLib zipLib = new QuateviaZipNetLib();
                    zipLib.ZipFileName = Etat.CheminClasseur + ".zip";
                    zipLib.OutputFolder = Etat.CheminTravailEtab;
                    // Unpacks into the working folder, where EnregistrerClasseur later looks for
                    // the files to archive again.
                    zipLib.Unzip();

                    return true;
                }
                else
                {
                    // Le classeur n'a pas encore été généré. Il sera généré directement à partir du modèle.
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirClasseurDepuisBase");
            }
        }

        private void CreationTableClasseur()
        {
            try
            {
                // "IF NOT EXISTS" makes the call idempotent, so every reader and writer calls it
                // first; idEtab as primary key enforces one archive per establishment.
                string requete = @"CREATE TABLE IF NOT EXISTS main.DATA_STREAM (idEtab INTEGER PRIMARY KEY, stream BLOB, Version VARCHAR(20))";
                Etat.BaseArcanh.ExecuterRequete(requete);
            }
            catch (Exception ex) { throw new ArcanhException(ex, "CreationTableClasseur"); }
        }

        /// <summary>
        /// Le classeur existe-t-il en base ?
        /// </summary>
        /// <param name="idEtab"></param>
        /// <returns></returns>
        public bool ClasseurExist(long idEtab)
        {
            try
            {
                // A missing table means no workbook has been saved yet, reported as false instead
                // of a SQL error.
                if (!Etat.BaseArcanh.VerificationTableExist("DATA_STREAM"))
                {
                    return false;
                }

                string requete = "SELECT count(*) FROM DATA_STREAM WHERE IdEtab=" + idEtab;
                return Etat.BaseArcanh.SelectionCount(requete) > 0;
            }
            catch (Exception ex) { throw new ArcanhException(ex, "ClasseurExist"); }
        }

        /// <summary>
        /// Obtenir la version du classeur en base
        /// </summary>
        /// <param name="idEtab"></param>
        /// <returns></returns>
        public string ObtenirVersionClasseur(long idEtab)
        {
            try
            {
                // Creating the table first makes an empty database return "" instead of failing.
                CreationTableClasseur();

                string versionBase = "";

                string requete = "SELECT Version from DATA_STREAM where idEtab=" + idEtab;
                List<List<object>> liste = Etat.BaseArcanh.Selection(requete);
                // Only the first column of the first row is read; since idEtab is the primary key
                // there is at most one row.
                if (liste != null && liste.Count > 0)
                {
                    versionBase = Convert.ToString(liste[0][0]);
                }

                return versionBase;
            }
            catch (Exception ex) { throw new ArcanhException(ex, "ObtenirVersionClasseur"); }
        }

        /// <summary>
        /// Writes "Version " plus versionMaj into the version cell for the current software type
        /// and, when importModeleTemporaire is true, marks the integration cell as coming from an
        /// imported model.
        /// </summary>
        public static void SetVersionClasseur(IWorkbook classeur, string versionMaj, bool importModeleTemporaire)
        {
            if (Etat.TypeLogicel == Etat.EnumTypeLogicel.ENC)
            {
                classeur.Sheets[CELLULE_VERSION_ENC.Split(':')[0]].Cells[CELLULE_VERSION_ENC.Split(':')[1]].Value = "Version " + versionMaj;
                if (importModeleTemporaire)
                {
                    classeur.Sheets[CELLULE_INTEG_MODELE_ENC.Split(':')[0]].Cells[CELLULE_INTEG_MODELE_ENC.Split(':')[1]].Value = "Version MODELE QUATEVIA";
                }
            }
            else
            {
                classeur.Sheets[CELLULE_VERSION_RTC.Split(':')[0]].Cells[CELLULE_VERSION_RTC.Split(':')[1]].Value = "Version " + versionMaj;
                if (importModeleTemporaire)
                {
                    classeur.Sheets[CELLULE_INTEG_MODELE_RTC.Split(':')[0]].Cells[CELLULE_INTEG_MODELE_RTC.Split(':')[1]].Value = "Version MODELE QUATEVIA";
                }
            }


        }

        /// <summary>
        /// Reverse of SetVersionClasseur: it reads the version cell and strips "Version ", so a
        /// cell written as "Version " + v gives back v.
        /// </summary>
        public static string GetVersionClasseurTexte(IWorkbook classeur)
        {
            string versionClasseurCharge = "";
            try
            {
                if (Etat.TypeLogicel == Etat.EnumTypeLogicel.ENC)
                {
                    versionClasseurCharge = classeur.Sheets[CELLULE_VERSION_ENC.Split(':')[0]].Cells[CELLULE_VERSION_ENC.Split(':')[1]].Value.ToString().Replace("Version ", "");
                }
                else
                {
                    versionClasseurCharge = classeur.Sheets[CELLULE_VERSION_RTC.Split(':')[0]].Cells[CELLULE_VERSION_RTC.Split(':')[1]].Value.ToString().Replace("Version ", "");
                }
            }
            catch { }

            return versionClasseurCharge;
        }

        /// <summary>
        /// Crypter/decrypter le classeur
        /// </summary>
        /// <param name="fichier"></param>
        /// <param name="crypter"></param>
        public static void CrypteDecrypteClasseur(string fichier, bool crypter)
        {
            // Code dial file to crypt file
            Byte[] bfileSignature;
            // With crypter true the first two bytes are overwritten with a default-initialised
            // two-byte array; with crypter false the fixed signature is written back so the file
            // opens as a workbook again.
            if (crypter)
                bfileSignature = new Byte[2];
            else
                bfileSignature = new Byte[2] { 80, 75 }; //PK - Original Coding

            // The file is opened for writing and only its first two bytes are replaced; everything
            // else stays as it is.
            FileStream fs1 = new FileStream(fichier, FileMode.Open);

            //data is inserted from the head of the file
            fs1.Seek(0, SeekOrigin.Begin);

            for (Int32 i = 0; i < bfileSignature.GetLength(0); i++)
            {
                fs1.WriteByte(bfileSignature[i]);
            }
            fs1.Close();
        }



        /// <summary>
        /// Structure protection is set directly; each sheet is protected or unprotected only when
        /// its state differs, so sheets already in the requested state are not touched.
        /// </summary>
        public void ProtegeTout(IWorkbook workBook, Boolean protection)
        {
            if (workBook.ProtectStructure != protection)
                workBook.ProtectStructure = protection;
            foreach (IWorksheet feuille in workBook.Worksheets)
            {
                if (feuille.ProtectContents != protection)
                {
                    if (protection)
                    {
                        feuille.Protect(MDP_CLASSEUR);
                    }
                    else
                    {
                        feuille.Unprotect(MDP_CLASSEUR);
                    }
                }
            }
        }

        /// <summary>
        /// Each unlocked cell in the range gets back the formula or constant of the same cell in
        /// the model, which removes user input and restores the model's default; a null range is
        /// skipped and true is returned.
        /// </summary>
        protected bool SupprimerDonneesSaisisables(IRange cellules)
        {
            try
            {
                if (cellules != null)
                {
                    foreach (IRange cellule in cellules)
                    {
                        if (!cellule.Locked)
                        {
                            // The model cell is found by sheet name and address, so the model must
                            // have a sheet with the same name.
                            IRange cellSSR = WorkbookModele.Sheets[cellule.Worksheet.Name].Cells[cellule.Address];
                            cellule.Formula = cellSSR.Formula;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerDonneesSaisisables");

            }
            return true;
        }

        #region Contrôle de l'intégrité des données saisies
        /// <summary>
        /// Hidden sheets are skipped. For each non-empty, unlocked cell not formatted as text, the
        /// value must parse as a double and, when MontantNegatifInterdit is set, must not be
        /// negative; otherwise the cell is selected and an ArcanhInfoException explains the error.
        /// </summary>
        protected bool ControlerDonneesSaisisables(FeuilleARC feuille, IRange range)
        {
            if (range.Worksheet.Visible != SheetVisibility.Visible)
            {
                return true;
            }
            double Result = 0;

            foreach (IRange rCell in range)
            {
                // Result is reset for each cell so that a value parsed for an earlier cell cannot
                // carry over.
                Result = 0;
                if (rCell.Value != null && !rCell.Locked && rCell.NumberFormatType != NumberFormatType.Text)
                {
                    // Parsing goes through Double.TryParse on the value's text with the current
                    // thread culture.
                    if (!Double.TryParse(rCell.Value.ToString(), out Result))
                    {
                        rCell.Worksheet.Select();
                        rCell.Select();
                        throw new ArcanhInfoException("La cellule '" + rCell.Address.Replace("$", "") + "' de l'onglet '" + rCell.Worksheet.Name + "' doit être au format numérique." + "\n" + " Veuillez la corriger dans le classeur afin de continuer le traitement.", "Saisie incorrecte");
                    }
                    else if (feuille.MontantNegatifInterdit && Result < 0)
                    {
                        rCell.Worksheet.Select();
                        rCell.Select();
                        throw new ArcanhInfoException("La cellule '" + rCell.Address.Replace("$", "") + "' de l'onglet '" + rCell.Worksheet.Name + "' ne doit pas être négative." + "\n" + " Veuillez la corriger dans le classeur afin de continuer le traitement.", "Saisie incorrecte");
                    }
                    else if (!rCell.Formula.StartsWith("=") &&  rCell.Entry.Contains(" "))
                    {
                        // A constant whose entry text contains a space but still parses is
                        // replaced by the parsed number, so the cell holds a number rather than
                        // text.
                        rCell.Value = Result;
                    }
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Traitement de masquage/démasquage de lignes en fonction des champs de statut
        /// </summary>
        /// <param name="feuilleARC">Feuille dont il faut masquer/demasquer les lignes</param>
        protected void GererMasquageLigneChampStatut(FeuilleARC feuilleARC)
        {
            // For rows 5 up to TabLigneFin + 24 that hold a "0" in columns 2 to 6, decides whether
            // to hide the row, using the establishment's public status and its MCO, SSR and HAD
            // flags. Rows with no "0" are left as they are.
            try
            {
                // The model sheet supplies the content used to reset rows that get hidden or shown
                // again.
                IWorksheet feuille = (IWorksheet)WorkbookModele.Sheets[feuilleARC.Nom];
                int champNbSejoursCol = 2;
                int champStatutECCol = 5;
                int champStatutRSCol = 3;
                int champStatutForCol = 4;
                int champStatutForECCol = 6;

                for (int ligne = 5; ligne < feuilleARC.TabLigneFin + 25; ligne++)
                {
                    Boolean makier = false;
                    foreach (IRange rCell in feuilleARC.Sheet.Cells[ligne, champNbSejoursCol, ligne, champStatutForECCol])
                    {
                        if (rCell.Text == "0")
                        {
                            makier = true;
                        }
                    }
                    if (makier)
                    {
                        // Cellules vides ?
                        bool SA2Vides = false;
                        // Example: for a public establishment a "0" in column 5 hides the row at
                        // once; for a non-public one the same applies to a "0" in column 6.
                        if (feuilleARC.Sheet.Cells[ligne, champStatutECCol].Text == "0" || feuilleARC.Sheet.Cells[ligne, champStatutForECCol].Text == "0")// public
                        {
                            if ((Etat.Etablissement.EtablissementPublic && feuilleARC.Sheet.Cells[ligne, champStatutECCol].Text == "0") || // Colonne statut EC
                                (!Etat.Etablissement.EtablissementPublic && feuilleARC.Sheet.Cells[ligne, champStatutForECCol].Text == "0"))  // Colonne statut FOR
                            {

                                SA2Vides = true;
                            }
                        }

                        if (!SA2Vides)
                        {
                            // Each Bloc flag is true when the activity is off for the
                            // establishment, or when it is on but its column reads "0". The row is
                            // hidden only when all three are true. Example: EncMCO on with column
                            // 2 reading "5" gives BlocMco false, so the row stays visible.
                            bool BlocMco = Etat.Etablissement.EncMCO == true ? false : true;
                            if (Etat.Etablissement.EncMCO == true && feuilleARC.Sheet.Cells[ligne, champNbSejoursCol].Text == "0")
                            {
                                BlocMco = true;
                            }
                            bool BlocSsr = Etat.Etablissement.EncSSR == true ? false : true;
                            if (Etat.Etablissement.EncSSR == true && feuilleARC.Sheet.Cells[ligne, champStatutRSCol].Text == "0")
                            {
                                BlocSsr = true;
                            }
                            bool BlocHad = Etat.Etablissement.EncHAD == true ? false : true;
                            if (Etat.Etablissement.EncHAD == true && feuilleARC.Sheet.Cells[ligne, champStatutForCol].Text == "0")
                            {
                                BlocHad = true;
                            }

                            SA2Vides = BlocMco && BlocSsr && BlocHad;
                        }

                        int lineFin = ligne;
                        if (SA2Vides)
                        {
                            // When the row is visible, or its column 0 text contains "MASQUER",
                            // the model content is copied over it before hiding; a row that is
                            // already hidden without that marker is only hidden again.
                            if (!feuilleARC.Sheet.Range[ligne, feuilleARC.TabColDeb, lineFin, feuilleARC.TabColFin].EntireRow.Hidden || feuilleARC.Sheet.Range[ligne, 0].Text.ToUpper().Contains("MASQUER")) // déjà masqué ou tjs masqué
                            {
                                CopieTout(feuille.Range[ligne, feuilleARC.TabColDeb, lineFin, feuilleARC.TabColFin], feuilleARC.Sheet.Range[ligne, feuilleARC.TabColDeb, lineFin, feuilleARC.TabColFin]);
                                MasquerLignes(feuilleARC.Sheet, ligne, lineFin);
                            }
                            else
                            {
                                MasquerLignes(feuilleARC.Sheet, ligne, lineFin);
                            }
                        }
                        else // SA2 sont remplis correctement
                        {
                            // A row is shown again only when it is hidden and column 0 does not
                            // contain "MASQUER"; the model's formats and locked formulas are
                            // restored first.
                            if (feuilleARC.Sheet.Range[ligne, 0, lineFin, feuilleARC.TabColFin].EntireRow.Hidden && !feuilleARC.Sheet.Range[ligne, 0].Text.ToUpper().Contains("MASQUER")) // démasquage si masquée
                            {
                                CopieModeleLigne(feuille.Range[ligne, feuilleARC.TabColDeb, lineFin, feuilleARC.TabColFin], feuilleARC.Sheet.Range[ligne, feuilleARC.TabColDeb, lineFin, feuilleARC.TabColFin]);
                                DemasquerLignes(feuilleARC.Sheet, ligne, lineFin);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GererMasquageLigneChampStatut");
            }
        }

        /// <summary>
        /// The range covers only column 0 of the rows, so effacerZone clears only the first column,
        /// while locking and hiding apply to the entire rows.
        /// </summary>
        public static void MasquerLignes(IWorksheet feuille, int iNumLigneDeb, int iNumLigneFin, Boolean effacerZone)
        {
            IRange range = feuille.Range[iNumLigneDeb, 0, iNumLigneFin, 0];
            if (effacerZone)
            {
                range.ClearContents();
            }
            range.EntireRow.Locked = true;
            range.EntireRow.Hidden = true;
        }

        public static void MasquerLignes(IWorksheet feuille, int iNumLigneDeb, int iNumLigneFin)
        {
            MasquerLignes(feuille, iNumLigneDeb, iNumLigneFin, false);
        }

        public static void DemasquerLignes(IWorksheet feuille, int iNumLigneDeb, int iNumLigneFin)
        {
            feuille.Range[iNumLigneDeb, 0, iNumLigneFin, 0].EntireRow.Hidden = false;
        }

        /// <summary>
        /// The range covers only row 0 of the columns, so effacerZone clears only the top row;
        /// those cells and the entire columns are then locked and hidden.
        /// </summary>
        public static void MasquerColonnes(IWorksheet feuille, int iNumColonneDeb, int iNumColonneFin, Boolean effacerZone)
        {
            try
            {
                IRange range = feuille.Range[0, iNumColonneDeb, 0, iNumColonneFin];
                if (effacerZone)
                {
                    range.ClearContents();
                }
                range.Locked = true;
                range.EntireColumn.Hidden = true;
                range.EntireColumn.Locked = true;
            }
            catch (Exception ex) { throw ex; }
        }

        public static void MasquerColonnes(IWorksheet feuille, int iNumColonneDeb, int iNumColonneFin)
        {
            MasquerColonnes(feuille, iNumColonneDeb, iNumColonneFin, false);
        }

        public static void DemasquerColonnes(IWorksheet feuille, int iNumColonneDeb, int iNumColonneFin)
        {
            feuille.Range[0, iNumColonneDeb, 0, iNumColonneFin].EntireColumn.Hidden = false;
        }

        public static void EffaceZone(IWorksheet feuille, int iNumLigneDeb, int iNumLigneFin, int iNumColonneDeb, int iNumColonneFin)
        {
            feuille.Range[iNumLigneDeb, iNumColonneDeb, iNumLigneFin, iNumColonneFin].ClearContents();
        }

        /// <summary>
        /// The model sheet of the same name decides which cells count as input cells: only cells
        /// unlocked in the model are cleared in feuille.
        /// </summary>
        public void EffaceZoneSaississable(IWorksheet feuille, int iNumLigneDeb, int iNumLigneFin, int iNumColonneDeb, int iNumColonneFin)
        {
            foreach (IRange cell in WorkbookModele.Sheets[feuille.Name].Range[iNumLigneDeb, iNumColonneDeb, iNumLigneFin, iNumColonneFin])
            {
                if (!cell.Locked)
                {
                    // Merged cells get an empty string instead of ClearContents.
                    if (!cell.MergeCells)
                    {
                        feuille.Cells[cell.Row, cell.Column].ClearContents();
                    }
                    else
                    {
                        feuille.Cells[cell.Row, cell.Column].Value = "";
                    }
                }
            }
        }

        /// <summary>
        /// Cells whose formula starts with "=" are kept; constants are cleared, so computed cells
        /// survive a reset.
        /// </summary>
        public static void EffaceZoneSansFormule(IWorksheet feuille, int iNumLigneDeb, int iNumLigneFin, int iNumColonneDeb, int iNumColonneFin)
        {
            foreach (IRange cell in feuille.Range[iNumLigneDeb, iNumColonneDeb, iNumLigneFin, iNumColonneFin])
            {
                if (!cell.Formula.StartsWith("="))
                {
                    cell.ClearContents();
                }
            }
        }

        /// <summary>
        /// Both copy helpers paste with no arithmetic operation, without skipping blanks and
        /// without transposing.
        /// </summary>
        public static void CopieFormats(IRange r1, IRange r2)
        {
            r1.Copy(r2, PasteType.Formats, PasteOperation.None, false, false);
        }

        public static void CopieTout(IRange r1, IRange r2)
        {
            r1.Copy(r2, PasteType.All, PasteOperation.None, false, false);
        }

        /// <summary>
        /// The sheet name and address are the same in both workbooks, so both must contain that
        /// sheet.
        /// </summary>
        public static void CopieTout(string nomFeuille, string plage, IWorkbook classeurSource, IWorkbook classeurDest)
        {
            CopieTout(classeurSource.Sheets[nomFeuille].Cells[plage], classeurDest.Sheets[nomFeuille].Cells[plage]);
        }

        /// <summary>
        /// Copier le format des cellule protégées dans le modele et la formule si celle-ci a été modifiée
        /// </summary>
        /// <param name="r1Model"></param>
        /// <param name="r2Dest"></param>
        public static void CopieModeleColonne(IRange r1Model, IRange r2Dest)
        {
            // Holds the address being processed so that an error message can name the failing
            // cell.
            string cellule = "";
            try
            {
                r1Model.Copy(r2Dest, PasteType.Formats, PasteOperation.None, false, false);
                // Destination cells are reached through the model cell's absolute row minus the
                // destination's first row, in the destination's first column. Example: both ranges
                // start at row 10, so the model cell in row 12 maps to destination offset (2, 0),
                // which is row 12.
                int ligneCelluleInitiale = r2Dest[0, 0].Row;

                foreach (IRange cell in r1Model)
                {
                    cellule = cell.Address;
                    // Only locked model cells with a non-empty FormulaR1C1 are synced, and a
                    // destination cell is rewritten only when its R1C1 formula differs.
                    if (cell.Locked && cell.FormulaR1C1 != "")
                    {
                        if (r2Dest.Cells[cell.Cells.Row - ligneCelluleInitiale, 0].FormulaR1C1 != cell.FormulaR1C1)
                        {
                            r2Dest.Cells[cell.Cells.Row - ligneCelluleInitiale, 0].FormulaR1C1 = cell.FormulaR1C1;
                        }
                    }
                }
            }
            catch (Exception ex) { throw new ArcanhException(ex + "Cellule : " + cellule, "CopieModele"); }
        }

        /// <summary>
        /// Copier le format des cellule protégées dans le modele et la formule si celle-ci a été modifiée
        /// </summary>
        /// <param name="r1Model"></param>
        /// <param name="r2Dest"></param>
        public static void CopieModeleLigne(IRange r1Model, IRange r2Dest)
        {
            string cellule = "";
            try
            {
                r1Model.Copy(r2Dest, PasteType.Formats, PasteOperation.None, false, false);
                // This value is not used below: cells are matched by their absolute address on the
                // destination sheet, so the model range and the destination range must cover the
                // same addresses.
                int ligneCelluleInitiale = r2Dest[0, 0].Row;
                foreach (IRange cell in r1Model)
                {
                    cellule = cell.Address;
                    if (cell.Locked && cell.FormulaR1C1 != "")
                    {
                        if (r2Dest.Worksheet.Cells[cell.Address].FormulaR1C1 != cell.FormulaR1C1)
                        {
                            r2Dest.Worksheet.Cells[cell.Address].FormulaR1C1 = cell.FormulaR1C1;
                        }
                    }
                }
            }
            catch (Exception ex) { throw new ArcanhException(ex + "Cellule : " + cellule, "CopieModele"); }
        }

        /// <summary>
        /// Selects the sheet first, then the zero-based cell.
        /// </summary>
        public static void PositionneAuto(IWorksheet feuille, int ligne, int colonne)
        {
            feuille.Select();
            feuille.Cells[ligne, colonne].Select();
        }

        /// <summary>
        /// Calcule une plage à partir de l'adresse des cellule 1 et 2
        /// Ecrire la référence de la cellule 1 dans le sens normal de lecture des tableurs, c'est à dire de gauche à droite et de haut en bas.
        /// Il n'est pas possible d'écrire l'adresse de la cellule 2 meme humainement mais où la ligne (en chiffre) est plus petite que celle de la cellule 1
        /// Idem pour les colonnes (en lettres cette fois)
        /// </summary>
        /// <param name="feuille"></param>
        /// <param name="cell1"></param>
        /// <param name="cell2"></param>
        /// <returns></returns>
        public static IRange CalculerPlage(IWorksheet feuille, string cell1, string cell2)
        {
            try
            {
                // The range runs from cell1's row and column to cell2's row and column, so cell1
                // must be the top-left corner.
                return feuille.Cells[feuille.Cells[cell1].Row, feuille.Cells[cell1].Column, feuille.Cells[cell2].Row, feuille.Cells[cell2].Column];
            }
            catch (Exception ex) { throw new ArcanhException(ex, "ClasseurBaseSrv.CalculerPlage"); }
        }

        /// <summary>
        /// Maps each code in the LigneCodeSA row to its column and, when LigneCodeSortie2_ENC is
        /// positive, adds that row's codes to the same dictionary; a code already present keeps its
        /// first column.
        /// </summary>
        public static Dictionary<string, int> RepertorierColonnes(FeuilleARC feuilleArc)
        {
            #region Récupération du code sa dont normalement la saisie est autorisée
            Dictionary<string, int> tabCodeSA = RepertorierColonnes(feuilleArc.Sheet, feuilleArc.LigneCodeSA, feuilleArc.TabColDeb, feuilleArc.TabColFin, null);
            if (feuilleArc.LigneCodeSortie2_ENC > 0)
            {
                RepertorierColonnes(feuilleArc.Sheet, feuilleArc.LigneCodeSortie2_ENC, feuilleArc.TabColDeb, feuilleArc.TabColFin, tabCodeSA);
            }

            return tabCodeSA;

            #endregion
        }

        /// <summary>
        /// Codes are trimmed and upper-cased; empty codes, codes already present and codes
        /// containing "Ú" or "Ø" are skipped, so the first column wins for duplicates.
        /// </summary>
        private static Dictionary<string, int> RepertorierColonnes(IWorksheet feuille, int ligne, int debut, int fin, Dictionary<string, int> liste)
        {
            // When a dictionary is passed in it is filled and returned as it is, which lets
            // callers chain several rows into one map.
            Dictionary<string, int> liaison = liste == null ? new Dictionary<string, int>() : liste;

            // Parcours des lignes
            for (int col = debut; col <= fin; col++)
            {
                string code = feuille.Cells[ligne, col].Text.Trim().ToUpper();

                if (!code.Equals(string.Empty) && !liaison.ContainsKey(code) && !code.Contains("Ú") && !code.Contains("Ø"))
                {
                    liaison.Add(code, col);
                }
            }

            return liaison;
        }

        public static Dictionary<string, int> RepertorierLignes(IWorksheet feuille, int colonne, int debut, int fin, Dictionary<string, int> liste)
        {
            return RepertorierLignes(feuille, colonne, debut, fin, liste, true);
        }


        /// <summary>
        /// Maps the code in each row's cell (or in the first cell of its merged area) to a row
        /// number. With gererPlus, a code such as "9999+1001" is also split, and each part is
        /// mapped to the same row.
        /// </summary>
        public static Dictionary<string, int> RepertorierLignes(IWorksheet feuille, int colonne, int debut, int fin, Dictionary<string, int> liste, bool gererPlus)
        {
            Dictionary<string, int> liaison = liste == null ? new Dictionary<string, int>() : liste;

            // Parcours des lignes
            for (int ligne = debut; ligne <= fin; ligne++)
            {
                string code = string.Empty;

                // For a merged cell the whole merged area is read, and the area's first cell
                // supplies the code.
                IRange range = feuille.Cells[ligne, colonne].MergeArea;

                // A multi-cell area returns a two-dimensional array; a single cell does not, and
                // its displayed text is used instead.
                object[,] obj = range.Value as object[,];
                if(obj==null)
                {
                    code = range.Text.Trim().ToUpper();
                }
                else
                {
                    int nbLigne = obj.GetUpperBound(0);
                    int nbCol = obj.GetUpperBound(1);
                    for (int currentRow = obj.GetLowerBound(0); currentRow <= nbLigne; currentRow++)
                    {
                        for (int currentColumn = obj.GetLowerBound(1); currentColumn <= nbCol; currentColumn++)
                        {
                            object value = obj[currentRow, currentColumn];
                            // Only the first array element is read: an empty one leaves code empty
                            // and the jump skips the rest of the loop.
                            if (value == null || value.ToString().Equals(string.Empty)) goto end;
                            code = value.ToString().Trim().ToUpper();
                            goto end; // on sort du "for"
                        }
                    }
                }

                end:
                // Cas de regroupement (ex : 9999+1001)
                if (gererPlus && code.Contains("+"))
                {
                    string[] codes = code.Split('+');
                    for (int i = 0; i < codes.Length; i++)
                    {
                        string sousCode = codes[i].Trim();
                        if (!sousCode.Equals(string.Empty))
                        {
                            if (!liaison.ContainsKey(sousCode))
                            {
                                // The row stored is the area's first row plus half its height,
                                // truncated. Example: Row 10 with RowCount 4 gives 12; RowCount 3
                                // gives 11.5, stored as 11.
                                liaison.Add(sousCode, (int)(range.Row + range.RowCount / 2.0));
                            }
                        }
                    }
                }

                // The full code, "+" included, is added as well, so a grouped code is found both
                // as a whole and by its parts.
                if (!code.Equals(string.Empty) && !liaison.ContainsKey(code) && !code.Contains("Ú") && !code.Contains("Ø"))
                {
                    liaison.Add(code, (int)(range.Row + range.RowCount / 2.0));
                }
            }

            return liaison;
        }

        protected void UpdateFeuilleTri(IWorksheet feuille, IRange modeleCol, List<SABase> listeSa, int debutLigne, int finLigne, int debutColonne, int finColonne)
        {
            UpdateFeuilleTri(feuille, modeleCol, listeSa, debutLigne, finLigne, debutColonne, finColonne, "");
        }

        /// <summary>
        /// Makes the columns between debutColonne and finColonne match listeSa in order. Column
        /// header codes are read from row debutLigne + 1 and labels sit in row debutLigne. Columns
        /// whose code is missing from the list are removed, missing ones are inserted from
        /// modeleCol, and unused trailing columns are reset and hidden. suffixeCodeSA is added to
        /// every code before comparing.
        /// </summary>
        protected void UpdateFeuilleTri(IWorksheet feuille, IRange modeleCol, List<SABase> listeSa, int debutLigne, int finLigne, int debutColonne, int finColonne, string suffixeCodeSA)
        {
            IRange r1, r2;
            int ligEnTeteLibelle = debutLigne;
            int ligEnTeteCodeSa = debutLigne + 1;
            try
            {
                // Récupération des codes SAS de la feuille à partir de la ligne 2
                ArrayList codesSAFeuille = new ArrayList();
                // Columns are shown first so that earlier hiding does not affect the copying
                // below; unused ones are hidden again at the end.
                DemasquerColonnes(feuille, debutColonne, finColonne);
                for (int col = debutColonne; col <= finColonne; col++)
                {
                    // Reading stops at the first empty or "0" code, so only the leading run of
                    // filled columns counts as existing.
                    if (feuille.Range[ligEnTeteCodeSa, col].Text.ToString().Equals(string.Empty) || feuille.Range[ligEnTeteCodeSa, col].Text.ToString().Equals("0"))
                    {
                        break;
                    }
                    else
                    {
                        codesSAFeuille.Add(feuille.Range[ligEnTeteCodeSa, col].Text.ToString() + suffixeCodeSA);
                    }
                }

                // The view and its command manager perform the copy and paste that moves columns
                // right; the lock is taken before the workbook is attached.
                WorkbookView workBook_Lock = new WorkbookView();
                workBook_Lock.GetLock();
                workBook_Lock.ActiveWorkbook = _workbook;

                // Number of columns in use, which grows as columns are inserted; it bounds the
                // block moved right by each insertion.
                int ajoutColBlanche = codesSAFeuille.Count;

                // Number of columns already removed; positions in codesSAFeuille refer to the
                // original layout, so each later index is shifted left by this amount.
                int nbColSuppr = 0;

                #region Suppression des colonnes en trop
                for (int i = 0; i < codesSAFeuille.Count; i++)
                {
                    bool ok = false;
                    foreach (SABase sA in listeSa)
                    {
                        if (sA.CodeSASaisi.Trim() + suffixeCodeSA == codesSAFeuille[i].ToString())
                        {
                            ok = true;
                        }
                    }
                    if (!ok)
                    {
                        int colonne = debutColonne + i;
                        // Removal happens only when the next column has a label: the block to its
                        // right moves left by one, and the last column, now duplicated, is
                        // cleared. Example: codes A, B, C with the list A, C moves C into B's
                        // column and clears the third column.
                        if (feuille.Cells[debutLigne, colonne + 1 - nbColSuppr, debutLigne, colonne + 1 - nbColSuppr].Text != "")
                        {
                            r1 = _workbook.Worksheets[feuille.Name].Range[debutLigne, colonne + 1 - nbColSuppr, finLigne, debutColonne + codesSAFeuille.Count - nbColSuppr];
                            r2 = _workbook.Worksheets[feuille.Name].Range[debutLigne, colonne - nbColSuppr, finLigne, debutColonne + codesSAFeuille.Count - 1 - nbColSuppr];
                            CopieTout(r1, r2);
                            _workbook.Worksheets[feuille.Name].Range[debutLigne, debutColonne + codesSAFeuille.Count - 1 - nbColSuppr, finLigne, debutColonne + codesSAFeuille.Count - 1 - nbColSuppr].ClearContents();
                            nbColSuppr++;
                        }
                    }
                }
                #endregion

                #region Ajout des formules de chaque colonne
                bool found = false;
                for (int j = 0; j < listeSa.Count; j++)
                {
                    found = false;
                    for (int i = 0; i < codesSAFeuille.Count; i++)
                    {
                        // Matching uses the original code list, but the column written is j +
                        // debutColonne, the list position, since removals have already closed the
                        // gaps.
                        if (codesSAFeuille[i].ToString() == listeSa[j].CodeSASaisi.Trim() + suffixeCodeSA)
                        {
                            found = true;

                            // The model column restores formats and any changed locked formulas,
                            // and then the label and code are written again.
                            CopieModeleColonne(modeleCol, feuille.Range[debutLigne, j + debutColonne, finLigne, j + debutColonne]);


                            feuille.Cells[ligEnTeteLibelle, j + debutColonne].Value = listeSa[j].LibelleSaisi;
                            feuille.Cells[ligEnTeteLibelle, j + debutColonne].Formula = listeSa[j].LibelleSaisi;

                            feuille.Cells[ligEnTeteCodeSa, j + debutColonne].Value = listeSa[j].CodeSASaisi + suffixeCodeSA;
                            feuille.Cells[ligEnTeteCodeSa, j + debutColonne].Formula = listeSa[j].CodeSASaisi + suffixeCodeSA;

                            break;
                        }
                    }
                    if (!found)
                    {
                        // Columns are moved right only when the next header does not already hold
                        // the next code in the list, so a free column is made without overwriting
                        // a column that follows.
                        if (codesSAFeuille.Count > 0 && listeSa.Count > j + 1 && feuille.Cells[ligEnTeteCodeSa, j + debutColonne + 1].Text != listeSa[j + 1].CodeSASaisi)
                        {
                            // The move happens only when the shifted block still ends at or before
                            // finColonne.
                            if (j + debutColonne <= (debutColonne + ajoutColBlanche - 1) && (debutColonne + ajoutColBlanche) <= finColonne)
                            {
                                r1 = _workbook.Worksheets[feuille.Name].Range[debutLigne, j + debutColonne, finLigne, debutColonne + ajoutColBlanche - 1];
                                r2 = _workbook.Worksheets[feuille.Name].Range[debutLigne, j + debutColonne + 1, finLigne, debutColonne + ajoutColBlanche];
                                workBook_Lock.ActiveCommandManager.Execute(workBook_Lock.ActiveCommandManager.CreateCommandCopy(r1));
                                workBook_Lock.ActiveCommandManager.Execute(workBook_Lock.ActiveCommandManager.CreateCommandPasteSpecial(r2, PasteType.All, PasteOperation.None, false, false));
                            }
                            ajoutColBlanche++;
                        }
                        CopieTout(modeleCol, feuille.Range[debutLigne, j + debutColonne, finLigne, j + debutColonne]);
                        feuille.Cells[debutLigne, j + debutColonne].Value = listeSa[j].LibelleSaisi;
                        feuille.Cells[ligEnTeteCodeSa, j + debutColonne].Value = listeSa[j].CodeSASaisi + suffixeCodeSA;
                    }
                }
                #endregion

                // Example: with columns 5 to 14 (10 columns) and 7 list entries, columns 12 to 14
                // are reset from the model and hidden.
                if (listeSa.Count != finColonne - debutColonne + 1)
                {
                    CopieTout(modeleCol, feuille.Range[debutLigne, listeSa.Count + debutColonne, finLigne, finColonne]);
                    MasquerColonnes(feuille, listeSa.Count + debutColonne, finColonne);
                }
                workBook_Lock.Refresh();
                workBook_Lock.ReleaseLock();
            }
            catch (Exception ex)
            {
                // The error message names the sheet and, when known, the SA type, so a failure can
                // be traced to one layout.
                string message = "Onglet : " + feuille.Name;
                if (listeSa != null && listeSa.Count > 0)
                {
                    message += " Type colonne : " + listeSa[0].TypeSA;
                }
                throw new ArcanhException(ex, message, "ClasseurBaseSrv.UpdateFeuilleTri");
            }
        }

        /// <summary>
        /// Row-wise version of UpdateFeuilleTri: codes are read from column debutColonne and labels
        /// from the next column. Rows are removed, inserted or hidden to match listeSa, and each
        /// moved row gets the model's formats and locked formulas at its new address.
        /// </summary>
        protected void UpdateFeuilleEnLigne(IWorksheet feuille, List<Domaine.SABase> listeSa, int debutLigne, int finLigne, int debutColonne, int finColonne)
        {
            IRange r1, r2;
            int colSaEnTete = debutColonne;
            int colLibelleEnTete = debutColonne + 1;
            // The model sheet with the same name supplies formats and formulas for rows that move
            // or are reset.
            IWorksheet feuilleModele = (IWorksheet)WorkbookModele.Sheets[feuille.Name];
            try
            {
                // Récupération des codes SAS de la feuille à partir de la ligne 2
                ArrayList codesSAFeuille = new ArrayList();
                // Rows are shown first; rows left unused are hidden again at the end.
                DemasquerLignes(feuille, debutLigne, finLigne);
                for (int ligne = debutLigne; ligne <= finLigne; ligne++)
                {
                    if (feuille.Range[ligne, colSaEnTete].Text.ToString().Equals(string.Empty) || feuille.Range[ligne, colSaEnTete].Text.ToString().Equals("0"))
                    {
                        break;
                    }
                    else
                    {
                        codesSAFeuille.Add(feuille.Range[ligne, colSaEnTete].Text.ToString());
                    }
                }

                WorkbookView workBook_Lock = new WorkbookView();
                workBook_Lock.GetLock();
                workBook_Lock.ActiveWorkbook = _workbook;

                // Number of rows in use, which grows as rows are inserted; it bounds the block
                // moved down by each insertion.
                int ajoutLigneBlanche = codesSAFeuille.Count;

                // Number of rows already removed, used to shift the original indexes up.
                int nbLigneSuppr = 0;

                #region Suppression des lignes en trop
                for (int i = 0; i < codesSAFeuille.Count; i++)
                {
                    bool ok = false;
                    foreach (SABase sA in listeSa)
                    {
                        if (sA.CodeSASaisi.Trim() == codesSAFeuille[i].ToString())
                        {
                            ok = true;
                        }
                    }
                    if (!ok)
                    {
                        int ligne = debutLigne + i;
                        // A row is removed only when the next row has a code: the rows below move
                        // up by one, the model rows are applied at their new addresses, and the
                        // last, duplicated row is cleared.
                        if (feuille.Cells[ligne + 1 - nbLigneSuppr, debutColonne, ligne + 1 - nbLigneSuppr, debutColonne].Text != "")
                        {
                            r1 = _workbook.Worksheets[feuille.Name].Range[ligne + 1 - nbLigneSuppr, debutColonne, debutLigne + codesSAFeuille.Count - nbLigneSuppr, finColonne];
                            r2 = _workbook.Worksheets[feuille.Name].Range[ligne - nbLigneSuppr, debutColonne, debutLigne + codesSAFeuille.Count - 1 - nbLigneSuppr, finColonne];
                            CopieTout(r1, r2);
                            CopieModeleLigne(feuilleModele.Range[ligne - nbLigneSuppr, debutColonne, debutLigne + codesSAFeuille.Count - 1 - nbLigneSuppr, finColonne], r2);
                            _workbook.Worksheets[feuille.Name].Range[debutLigne + codesSAFeuille.Count - 1 - nbLigneSuppr, debutColonne, debutLigne + codesSAFeuille.Count - 1 - nbLigneSuppr, finColonne].ClearContents();
                            nbLigneSuppr++;
                        }
                    }
                }
                #endregion

                #region Ajout des formules de chaque colonne
                bool found = false;
                for (int j = 0; j < listeSa.Count; j++)
                {
                    found = false;
                    for (int i = 0; i < codesSAFeuille.Count; i++)
                    {
                        if (codesSAFeuille[i].ToString() == listeSa[j].CodeSASaisi.Trim())
                        {
                            found = true;

                            // Mettre le format si la ligne était auparavant masquée
                            CopieModeleLigne(feuilleModele.Range[j + debutLigne, debutColonne, j + debutLigne, finColonne], feuille.Range[j + debutLigne, debutColonne, j + debutLigne, finColonne]);

                            feuille.Cells[j + debutLigne, colSaEnTete].Value = listeSa[j].CodeSASaisi;
                            feuille.Cells[j + debutLigne, colSaEnTete].Formula = listeSa[j].CodeSASaisi;

                            feuille.Cells[j + debutLigne, colLibelleEnTete].Value = listeSa[j].LibelleSaisi;
                            feuille.Cells[j + debutLigne, colLibelleEnTete].Formula = listeSa[j].LibelleSaisi;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // Rows are moved down only when the next row does not already hold the
                        // next code and the shifted block still ends at or before finLigne.
                        if (codesSAFeuille.Count > 0 && listeSa.Count > j + 1 && feuille.Cells[j + debutLigne + 1, colSaEnTete].Text != listeSa[j + 1].CodeSASaisi)
                        {
                            if (j + debutLigne <= (debutLigne + ajoutLigneBlanche - 1) && (debutLigne + ajoutLigneBlanche) <= finLigne)
                            {
                                r1 = _workbook.Worksheets[feuille.Name].Range[j + debutLigne, debutColonne, debutLigne + ajoutLigneBlanche - 1, finColonne];
                                r2 = _workbook.Worksheets[feuille.Name].Range[j + debutLigne + 1, debutColonne, debutLigne + ajoutLigneBlanche, finColonne];
                                workBook_Lock.ActiveCommandManager.Execute(workBook_Lock.ActiveCommandManager.CreateCommandCopy(r1));
                                workBook_Lock.ActiveCommandManager.Execute(workBook_Lock.ActiveCommandManager.CreateCommandPasteSpecial(r2, PasteType.All, PasteOperation.None, false, false));
                                CopieModeleLigne(feuilleModele.Range[j + debutLigne + 1, debutColonne, debutLigne + ajoutLigneBlanche, finColonne], r2);
                            }
                            ajoutLigneBlanche++;
                        }

                        // Mettre le format si la ligne en question était auparavant masquée
                        CopieTout(feuilleModele.Range[j + debutLigne, debutColonne, j + debutLigne, finColonne], feuille.Range[j + debutLigne, debutColonne, j + debutLigne, finColonne]);

                        feuille.Cells[j + debutLigne, colSaEnTete].Value = listeSa[j].CodeSASaisi;
                        feuille.Cells[j + debutLigne, colLibelleEnTete].Value = listeSa[j].LibelleSaisi;
                    }
                }
                #endregion

                // Rows after the last list entry, up to finLigne, are reset from the model and
                // hidden.
                if (listeSa.Count != finLigne - debutLigne + 1)
                {
                    CopieTout(feuilleModele.Range[listeSa.Count + debutLigne, debutColonne, finLigne, finColonne], feuille.Range[listeSa.Count + debutLigne, debutColonne, finLigne, finColonne]);
                    MasquerLignes(feuille, listeSa.Count + debutLigne, finLigne);
                }

                workBook_Lock.Refresh();
                workBook_Lock.ReleaseLock();
            }
            catch (Exception ex)
            {
                string message = "Onglet : " + feuille.Name;
                if (listeSa != null && listeSa.Count > 0)
                {
                    message += " Type Ligne : " + listeSa[0].TypeSA;
                }
                throw new ArcanhException(ex, message, "ClasseurBaseSrv.UpdateFeuilleEnLigne");
            }
        }

        /// <summary>
        /// Supprimer les fichiers les plus anciens d'un répertoire.
        /// Indiquer le nombre de fichiers à garder. 0 -> suppression de tous les fichiers
        /// </summary>
        /// <param name="nomRep"></param>
        /// <param name="filtrePattern"></param>
        /// <param name="nbFichierAGarder"></param>
        public static void PurgerFichiersAnciens(string nomRep, string filtrePattern, int nbFichierAGarder)
        {
            // PurgerFichiersAnciens does nothing when the folder is missing.
            if (!Directory.Exists(nomRep))
            {
                return;
            }

            if (string.IsNullOrEmpty(filtrePattern))
            {
                // Toujours ajouter un filtre sinon l'emplacement du fichier actuellement ouvert est rempli
                // il faut donc, en temps normal, poser un filtre important pour que le fichier ouvert ne soit pas
                // sélectionné dans l'instruction de purge qui suit.
                filtrePattern = "*.*";
            }

            // Files come back sorted by last write time, oldest first, so the lowest indexes are
            // the ones deleted.
            List<FileInfo> fileCollection = GetFichiersTriesParDateCreation.Sort(nomRep, filtrePattern);

            // Example: 20 files with 15 to keep deletes the 5 oldest; with 0 to keep every
            // matching file is deleted; with fewer files than the number to keep nothing happens.
            // Files that cannot be deleted are skipped.
            if (fileCollection.Count >= nbFichierAGarder)
            {
                for (int i = 0; i < fileCollection.Count - nbFichierAGarder; i++)
                {
                    try
                    {
                        File.Delete(fileCollection[i].FullName);
                    }
                    catch { }
                }
            }
        }

        public static void PurgerSousRepertoireAnciens(string nomRep, string filtrePattern, int nbRepAGarder)
        {
            if (string.IsNullOrEmpty(filtrePattern))
            {
                // Toujours ajouter un filtre sinon l'emplacement du fichier actuellement ouvert est rempli
                // il faut donc, en temps normal, poser un filtre important pour que le fichier ouvert ne soit pas
                // sélectionné dans l'instruction de purge qui suit.
                filtrePattern = "*";
            }
            DirectoryInfo dir = new DirectoryInfo(nomRep);
            // Only top-level matching folders are listed, newest creation time first, so the first
            // nbRepAGarder are kept and the rest are deleted with their contents.
            List<DirectoryInfo> repCollection = dir.EnumerateDirectories(filtrePattern, SearchOption.TopDirectoryOnly).OrderByDescending(rep => rep.CreationTimeUtc).ToList();

            if (repCollection.Count > nbRepAGarder)
            {
                for (int i = nbRepAGarder; i < repCollection.Count; i++)
                {
                    try
                    {
                        Directory.Delete(repCollection[i].FullName, true);
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Importer le modèle temporaire
        /// </summary>
        public void ImporterModeleTemporaire(string fichierModele)
        {
            try
            {
                // An imported model is kept in RepFichierModeleSurcharge under its file name
                // followed by "_QUATEVIA"; OuvrirClasseurModele opens it in place of the shipped
                // model for as long as FichierModeleSurcharge points to it.
                string repImportModeleTemporaire = Etat.RepFichierModeleSurcharge;
                if (!Directory.Exists(repImportModeleTemporaire))
                {
                    Directory.CreateDirectory(repImportModeleTemporaire);
                }

                // Any earlier override is removed, so at most one *_QUATEVIA model exists at a
                // time.
                foreach (var item in Directory.GetFiles(repImportModeleTemporaire, "*_QUATEVIA"))
                {
                    File.Delete(item);
                }

                string cheminModeleTemporaire = repImportModeleTemporaire + new FileInfo(fichierModele).Name + "_QUATEVIA";
                // The model is prepared with the integration marker and saved under the new name
                // before the override is registered.
                PreparerModele(fichierModele, true).SaveAs(cheminModeleTemporaire, FileFormat.OpenXMLWorkbook);

                Etat.FichierModeleSurcharge = new FileInfo(cheminModeleTemporaire);

                ClasseurBaseSrv voletService = new ClasseurBaseSrv();
                // Deleting every stored workbook makes each establishment load from the new model
                // the next time it is opened.
                voletService.SupprimerClasseurs(null);

            }
            catch (Exception ex) { throw new ArcanhException(ex, "ImporterModeleTemporaire"); }
        }
        /// <summary>
        /// Supprimer tous les fichiers sources du modèle temporaire et remettre le fichier modèle du workspace à null
        /// </summary>
        public void SupprimerModeleTemporaire()
        {
            try
            {
                string repImportModeleTemporaire = Etat.RepFichierModeleSurcharge;
                // The folder is created when missing so that the GetFiles call below has a folder
                // to list.
                if (!Directory.Exists(repImportModeleTemporaire))
                {
                    Directory.CreateDirectory(repImportModeleTemporaire);
                }
                foreach (var item in Directory.GetFiles(repImportModeleTemporaire, "*_QUATEVIA"))
                {
                    File.Delete(item);
                }
                // With no override set, OuvrirClasseurModele goes back to copying the shipped
                // model from CheminModele.
                Etat.FichierModeleSurcharge = null;
            }
            catch (Exception ex) { throw new ArcanhException(ex, "SupprimerModeleTemporaire"); }
        }

        private void GenererFichierInfosOnglet()
        {
            StreamWriter sw = null;
            try
            {
                // The file is written in the establishment's files folder and read back by
                // ReappliquerInfosAffichageOnglet.
                string cheminFichier = Etat.CheminFichiersEtab + @"info_onglet.txt";
                if (!Directory.Exists(Etat.CheminFichiersEtab))
                {
                    Directory.CreateDirectory(Etat.CheminFichiersEtab);
                }

                // The lock is released in finally whenever it is held, including a lock taken by
                // the caller.
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }

                // The file is overwritten on each save and written with the system default
                // encoding, which the reader also uses.
                sw = new StreamWriter(cheminFichier, false, Encoding.Default);
                foreach (IWorksheet ws in _workbook.Worksheets)
                {
                    // Each line starts with "Name:<sheet>;" and adds key:value pairs only for
                    // values that differ from the defaults, for example
                    // "Name:<sheet>;SplitRows:4;FreezePanes:true;".
                    string text = "Name:" + ws.Name + ";";
                    text += ws.WindowInfo.SplitColumns > 0 ? "SplitColumns:" + ws.WindowInfo.SplitColumns + ";" : "";
                    text += ws.WindowInfo.SplitRows > 0 ? "SplitRows:" + ws.WindowInfo.SplitRows + ";" : "";
                    text += ws.WindowInfo.SplitHorizontal > 0 ? "SplitHorizontal:" + ws.WindowInfo.SplitHorizontal + ";" : "";
                    text += ws.WindowInfo.SplitVertical > 0 ? "SplitVertical:" + ws.WindowInfo.SplitVertical + ";" : "";
                    text += ws.WindowInfo.FreezePanes ? "FreezePanes:true;" : "";
                    text += ws.WindowInfo.ActiveCell != null ? "ActiveCell:" + ws.WindowInfo.ActiveCell.Address + ";" : "";
                    text += ws.WindowInfo.ScrollColumn > 0 ? "ScrollColumn:" + ws.WindowInfo.ScrollColumn + ";" : "";
                    text += ws.WindowInfo.ScrollRow > 0 ? "ScrollRow:" + ws.WindowInfo.ScrollRow + ";" : "";
                    sw.WriteLine(text);
                }
                return;
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
                if (sw != null) { sw.Close(); }
            }
        }


        /// <summary>
        /// Restores the sheet views saved by GenererFichierInfosOnglet. Any error, such as a
        /// missing file, is swallowed, so the workbook simply keeps its current views.
        /// </summary>
        protected void ReappliquerInfosAffichageOnglet()
        {
            StreamReader sr = null;
            bool getLock = false;
            string cheminFichier = Etat.CheminFichiersEtab + @"info_onglet.txt";
            try
            {
                // getLock records whether the lock was taken here, so that a lock held by the
                // caller is not released in finally.
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); getLock = true; }
                sr = new StreamReader(cheminFichier, Encoding.Default);

                string line = "";
                while ((line = sr.ReadLine()) != null)
                {
                    // The trailing ';' produces an empty last element, which matches no key and is
                    // skipped.
                    string[] ongletParams = line.Split(';');
                    if (ongletParams.Length == 0) continue;

                    string nomOnglet = ongletParams[0].Replace("Name:", "");

                    // On est censé trouver l'onglet dont le nom est "nomOnglet". Sinon, erreur lorsqu'on ajoute le code de vérification.
                    // Attention, on peut paramétrer des onglets non présents dans certification. Alors, on ne doit rien faire. Sinon, 
                    // il y aura une erreur spreadgear.
                    if (_workbook.Worksheets[nomOnglet] != null)
                    {
                        for (int i = 1; i < ongletParams.Length; i++)
                        {
                            int value = 0;
                            // Keys are matched with Contains in a fixed order, and only the first
                            // matching branch runs for each pair.
                            if (ongletParams[i].Contains("SplitColumns"))
                            {
                                if (int.TryParse(ongletParams[i].Replace("SplitColumns:", ""), out value))
                                {
                                    _workbook.Worksheets[nomOnglet].WindowInfo.SplitColumns = value;
                                }
                            }
                            else if (ongletParams[i].Contains("SplitRows"))
                            {
                                if (int.TryParse(ongletParams[i].Replace("SplitRows:", ""), out value))
                                {
                                    _workbook.Worksheets[nomOnglet].WindowInfo.SplitRows = value;
                                }
                            }
                            else if (ongletParams[i].Contains("ScrollColumn"))
                            {
                                if (int.TryParse(ongletParams[i].Replace("ScrollColumn:", ""), out value))
                                {
                                    _workbook.Worksheets[nomOnglet].WindowInfo.ScrollColumn = value;
                                }
                            }
                            else if (ongletParams[i].Contains("ScrollRow"))
                            {
                                if (int.TryParse(ongletParams[i].Replace("ScrollRow:", ""), out value))
                                {
                                    _workbook.Worksheets[nomOnglet].WindowInfo.ScrollRow = value;
                                }
                            }
                            else if (ongletParams[i].Contains("SplitHorizontal"))
                            {
                                if (int.TryParse(ongletParams[i].Replace("SplitHorizontal:", ""), out value))
                                {
                                    _workbook.Worksheets[nomOnglet].WindowInfo.SplitHorizontal  = value;
                                }
                            }
                            else if (ongletParams[i].Contains("SplitVertical"))
                            {
                                if (int.TryParse(ongletParams[i].Replace("SplitVertical:", ""), out value))
                                {
                                    _workbook.Worksheets[nomOnglet].WindowInfo.SplitVertical = value;
                                }
                            }
                            else if (ongletParams[i].Contains("FreezePanes:true"))
                            {
                                _workbook.Worksheets[nomOnglet].WindowInfo.FreezePanes = true;
                            }
                            else if (ongletParams[i].Contains("ActiveCell"))
                            {
                                // The stored address is selected on that sheet, which restores its
                                // active cell.
                                _workbook.Worksheets[nomOnglet].Cells[ongletParams[i].Replace("ActiveCell:", "")].Select();
                            }
                        }
                    }
                }
                return;
            }
            catch 
            {
                // En cas d'erreur, ne rien faire
                return;
            }
            finally
            {
                if (getLock == true && _workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
                if (sr != null) { sr.Close(); }
            }
        }


        /// <summary>
        /// Lists the files matching a filter, oldest first by last write time;
        /// PurgerFichiersAnciens relies on this order.
        /// </summary>
        public class GetFichiersTriesParDateCreation
        {
            private class CreationDateComparer : IComparer<FileInfo>
            {
                public int Compare(FileInfo f1, FileInfo f2)
                {
                    // Compares by LastWriteTime, which gives ascending order: older files first.
                    return DateTime.Compare(f1.LastWriteTime, f2.LastWriteTime);
                }
            }
            public static List<FileInfo> Sort(string path, string filter)
            {
                DirectoryInfo dir = new DirectoryInfo(path);

                // Only the folder's own files are listed; subfolders are not searched.
                FileInfo[] files = dir.GetFiles(filter);

                List<FileInfo> sortedList = new List<FileInfo>();

                foreach (FileInfo file in files)
                {
                    sortedList.Add(file);
                }

                sortedList.Sort(new CreationDateComparer());
                return sortedList;
            }
        }
    }
}
