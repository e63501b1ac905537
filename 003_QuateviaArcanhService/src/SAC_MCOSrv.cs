/*
 * Keeps the current establishment's MCO SAC records in the database: it reads them, saves or
 * deletes them one at a time, imports them from a text file and exports them to a
 * semicolon-separated file. An import runs in two passes. ControlerFichierSAC checks each line of
 * the user's file, records every error in a dsControle report and copies only the accepted lines
 * into a temporary file in the establishment's working folder. ImporterSAC then inserts that
 * temporary file under a transaction and deletes it. All members share the database, establishment
 * and folder held in Etat, and a list of official labels that is loaded once per instance and
 * reused. Each row that is read is turned into a SAC_MCO, which gets its official label by
 * longest-prefix match on its code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.Arcanh.Domaine;
using System.Data;
using System.IO;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.ArcanhBase.Service;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using System.Collections;

namespace Quatevia.Arcanh.Service
{
    public class SAC_MCOSrv : ControlerSrv
    {
        /// <summary>
        /// The import check compares this limit with the count of known codes before the line is
        /// added, so a line is refused once 200 codes are already counted.
        /// </summary>
        public const int NB_MAX_SA = 200;
        /// <summary>
        /// Cache of official labels for the SAC_MCO type. It stays null until ObtenirLesSAC or
        /// ObtenirLibellesSA first fills it, and is then reused for the life of this instance
        /// without being reloaded.
        /// </summary>
        private System.Collections.Generic.List<LibelleOfficiel> _listeSAOfficiel = null;
        private LibelleOfficielSrv _libelleSrv = new LibelleOfficielSrv(SABase.enumTypeSA.SAC_MCO);

        #region "Message"
        public const string MSG_SA_EXIST = "Cette SAC existe déjà";
        #endregion

        #region ObtenirLesSAC
        public QuateviaList<Quatevia.Arcanh.Domaine.SAC_MCO> ObtenirLesSAC()
        {
            return ObtenirLesSAC(Etat.Etablissement.Id);
        }
        public QuateviaList<Quatevia.Arcanh.Domaine.SAC_MCO> ObtenirLesSAC(long idEtab)
        {
            QuateviaList<Quatevia.Arcanh.Domaine.SAC_MCO> listeSAC = null;
            try
            {
                // Creates the table on the first read, so that the select below works on a
                // database that has never held SAC rows.
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAC_MCO_TABLE))
                {
                    Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.SAC_MCO_CREATE_TABLE);
                }
                // The cache is filled before the select because each converted row looks up its
                // official label in it.
                if (_listeSAOfficiel == null)
                {
                    _listeSAOfficiel = _libelleSrv.ObtenirLibellesOfficiels();
                }
                FormatFichier parametres = new FormatFichier();
                // The single IdEtab parameter limits the select to the rows of one establishment.
                parametres.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, idEtab, null));
                // Each returned row is a list of column values, read by position in
                // TransformationEnObjetMetier.
                listeSAC = TransformationListObjetMetier(Etat.BaseArcanh.Selection(RequetesArcanh.SAC_MCO_SELECT, parametres));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirLesSAC");
            }
            return listeSAC;
        }
        #endregion

        #region "ObtenirLibellesSA"
        /// <summary>
        /// Returns the cached list itself rather than a copy, so a caller that changes it also
        /// changes later lookups and import checks.
        /// </summary>
        public List<LibelleOfficiel> ObtenirLibellesSA()
        {
            try
            {
                if (_listeSAOfficiel == null)
                {
                    _listeSAOfficiel = _libelleSrv.ObtenirLibellesOfficiels();
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirListeSAOfficiel");
            }
            return _listeSAOfficiel;
        }
        /// <summary>
        /// Looks for the longest prefix of the code that is an official code. For "12345" it tries
        /// "12345", then "1234", then "123", and stops when i reaches 2. A prefix of two characters
        /// or fewer is never tried, so a code of length 2 or less always gets the empty result. A
        /// null code throws on code.Length.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(string code)
        {
            string codeTemp = code;
            for (int i = code.Length; i > 2; i--)
            {
                foreach (LibelleOfficiel libelle in ObtenirLibellesSA())
                {
                    if (libelle.Code == codeTemp)
                    {
                        return libelle;
                    }
                }
                codeTemp = codeTemp.Substring(0, codeTemp.Length - 1);
            }
            // When nothing matches, an empty LibelleOfficiel is returned rather than null, so
            // callers can assign it without a null check.
            return new LibelleOfficiel();
        }
        /// <summary>
        /// Reads straight from the label service by id and does not use the cached list.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(long idLib)
        {
            return _libelleSrv.ObtenirLibelleOfficiel(idLib);
        }
        #endregion

        #region "DerniereSequence"
        public long DerniereSequence()
        {
            // The scalar is unboxed to long, so the query must return a boxed Int64, or the cast
            // throws.
            return (long)Etat.BaseArcanh.SelectionScalar(String.Format(Quatevia.ArcanhBase.Service.Requetes.SELECT_SEQUENCE_TABLE, RequetesArcanh.SAC_MCO_TABLE));
        }
        #endregion

        #region "Contrôle métier"
        /// <summary>
        /// Controle que le suffixe donné en entrée est un nombre 
        /// </summary>
        /// <param name="suffixeAControler"></param>
        public string ControlerSuffixeErreur(string suffixeAControler)
        {
            // A null or empty suffix is accepted. The empty string returned means no error, and
            // callers compare against string.Empty.
            if (!String.IsNullOrEmpty(suffixeAControler))
            {
                // "12" passes, "1234567" fails on its length, and any value that controlInteger
                // rejects fails whatever its length.
                if (!controlInteger(suffixeAControler) || suffixeAControler.Length > 6)
                {
                    return "Suffixe SA invalide : entier attendu, 6 caractères maxi.";
                }
            }
            return "";
        }

        #endregion

        #region ImportDesSAC
        /// <summary>
        /// Returns the control report whether or not anything was inserted. Rows reach the table
        /// only through the temporary file that ControlerFichierSAC builds, so rejected lines are
        /// never inserted.
        /// </summary>
        public dsControle ImporterSAC(string nomfichier, bool ecraserDonnees, bool importNmoins1)
        {
            dsControle datasetRapportControle = new dsControle();
            try
            {
                //Vérification validité du fichier SAC à importer
                FileInfo fichierSA = ControlerFichierSAC(ref datasetRapportControle, nomfichier, ecraserDonnees, importNmoins1);

                // A null file means the control found errors during a normal import; nothing is
                // inserted and only the report goes back to the caller.
                if (fichierSA != null)
                {
                    //Création du format de ligne de la table SA
                    FormatFichier formatSA = new FormatFichier();
                    int idx = 0;

                    // The four file columns get positions 0 to 3 through idx, in the same order as
                    // the indexes used in ControlerFichierSAC. The establishment id is given as a
                    // fixed value instead of being read from the line.
                    formatSA.ChampsFormat.Add(new ChampFormat("idEtab", -1, 0, DbType.Int64, Etat.Etablissement.Id, null)); //Insertion du numéro d'établissement à la première position
                    formatSA.ChampsFormat.Add(new ChampFormat("Code", idx++, 0, DbType.String, null, null));
                    formatSA.ChampsFormat.Add(new ChampFormat("Suffixe", idx++, 0, DbType.String, null, null));
                    formatSA.ChampsFormat.Add(new ChampFormat("Libelle_Saisi", idx++, 0, DbType.String, null, null));
                    formatSA.ChampsFormat.Add(new ChampFormat("Type_hospit", idx++, 0, DbType.Int32, null, null));
                    StreamReader sreader = null;
                    // A transaction is opened, committed and rolled back here only when none is
                    // already running. A transaction that the caller opened is left for the caller
                    // to finish.
                    bool isTransacTemporaire = false;
                    try
                    {
                        // transaction
                        isTransacTemporaire = !Etat.BaseArcanh.TransactionExiste();
                        if (isTransacTemporaire)
                        {
                            Etat.BaseArcanh.DemarrerTransaction();
                        }

                        // creation de la table
                        CreationTable();

                        // suppression de table si nécessaire
                        if (ecraserDonnees)
                        {
                            // The establishment's existing rows are deleted before the insert.
                            // Under the local transaction, a failed insert rolls this deletion
                            // back as well.
                            SupprimerSACParIdEtablissement(Etat.Etablissement.Id);
                        }
                        //Insertion dans la base ARCANH
                        //Obtenir un stream reader (allow to read the file with the correct encoding)                        
                        sreader = new StreamReader(fichierSA.FullName, Encoding.Default);

                        // A false return is turned into an exception so that the catch below rolls
                        // back.
                        if (!Etat.BaseArcanh.InsertionParFichierParFormat(RequetesArcanh.SAC_MCO_INSERT, sreader, formatSA))
                        {
                            throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.SAC_MCO_INSERT));
                        }

                        if (isTransacTemporaire)
                        {
                            Etat.BaseArcanh.ValiderTransaction();
                        }
                    }
                    catch (IOException)
                    {
                        // An IOException is rolled back like any other failure, then reported as
                        // an information exception that asks the user to close the file.
                        if (isTransacTemporaire)
                        {
                            Etat.BaseArcanh.AnnulerTransaction();
                        }
                        throw new ArcanhInfoException("Veuillez fermer le fichier avant de l'importer.\n Fichier : " + fichierSA.FullName, "Fichier en cours d'utilisation");
                    }
                    catch (Exception ex)
                    {
                        if (isTransacTemporaire)
                        {
                            Etat.BaseArcanh.AnnulerTransaction();
                        }
                        throw ex;
                    }
                    finally
                    {
                        if (sreader != null)
                        {
                            sreader.Close();
                        }
                        // The temporary file is deleted after every attempt, whether the insert
                        // succeeded or failed.
                        if (fichierSA.Exists)
                        {
                            fichierSA.Delete();
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return datasetRapportControle;
        }

        /// <summary>
        /// Contrôle du fichier SA avant import
        /// </summary>
        /// <param name="nomfichier"></param>
        /// <param name="datasetRapport"></param>
        /// <returns></returns>
        private FileInfo ControlerFichierSAC(ref dsControle datasetRapport, string nomfichier, bool ecraserAvantImport, bool importNmoins1)
        {            
            // The report passed in through ref is replaced by a new one, so the caller's dataset
            // always comes back as a fresh report with IdFichier 1.
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = 1;
        
            bool bControle;
            bool bGlobalErreur = false;

            #region Variables du module
            int numeroLigne = 0;
            StreamReader sreader = null;
            //Récupération nom du fichier temporaire de controle            
            string nomficTemp = Etat.CheminTravailEtab + "SAC_IMPORT_TEMP.txt";

            // The working folder is created first so the temporary writer below can open its file
            // there.
            if (!Directory.Exists(Etat.CheminTravailEtab))
            {
                Directory.CreateDirectory(Etat.CheminTravailEtab);
            }

            // Opened with append set to false, so each run starts an empty temporary file. It
            // exists even when the source file cannot be opened.
            StreamWriter sreaderTemp = new StreamWriter(nomficTemp, false, Encoding.Default);

            #region index
            // Field positions in each line: 0 code, 1 suffix, 2 entered label, 3 care mode.
            int _maxIndex = 0;
            int idxS_A = _maxIndex++;
            int idxSuffixe = _maxIndex++;
            int idxLibelleSaisi = _maxIndex++;
            int idxTypeHospit = _maxIndex++;
            #endregion
            #endregion
            try
            {
                #region "Controle existence et lecture du fichier"
                //Vérification existence du fichier
                try
                {
                    sreader = new StreamReader(nomfichier, Encoding.Default);
                }
                catch (IOException)
                {
                    throw new ArcanhInfoException("Veuillez fermer le fichier avant de l'importer.\n Fichier : " + nomfichier, "Fichier en cours d'utilisation");
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                #endregion
                //Déclaration d'une ligne au sein du fichier fourni
                String ligne;
                // Holds the code+suffix keys already taken. It starts with the stored codes unless
                // the import overwrites, because in that case the stored rows are deleted before
                // the insert.
                ArrayList listeCodeSA = new ArrayList();
                //Liste des SA de l'établissement
                if (!ecraserAvantImport)
                {
                    foreach (Quatevia.Arcanh.Domaine.SAC_MCO sa in this.ObtenirLesSAC())
                    {
                        // Stored codes count toward both the uniqueness check and the NB_MAX_SA
                        // limit.
                        listeCodeSA.Add(sa.CodeSASaisi); //Liste des codes SAC déjà importés
                    }
                }

                //"StreamReader.ReadLine" lit une ligne, renvoit nulle si demande pour lire au delà de la fin de fichier
                while ((ligne = sreader.ReadLine()) != null)
                {
                    //Variable pour le controle de la ligne
                    bControle = false;
                    //Compatge de lignes
                    numeroLigne++;

                    #region Contrôle de format
                    //Controle caractère délimiteur
                    if (!controledelimiteur(ligne))
                    {
                        // The delimiter and field-count checks both run, so one line can collect
                        // both CG001 and CG002.
                        this.AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001, ligne, true, numeroLigne);
                        bControle = true;
                    }
                    //Controle existence des 4 champs
                    if (!controleNombreChamp(ligne, 4))
                    {
                        this.AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002, ligne, true, numeroLigne);
                        bControle = true;
                    }

                    //Transformation du fichier recherche en fichier paramèetre
                    String[] tabParam = TransformationParametre(ref ligne);

                    // Field checks run only for lines that passed both format checks, so tabParam
                    // is indexed up to 3 only once four fields are known to be there.
                    if (!bControle)
                    {
                        //CC19
                        if (listeCodeSA.Count >= NB_MAX_SA)
                        {
                            // Reaching the limit does not stop the checks below, so the same line
                            // can gather further errors in the report.
                            this.AjouterErreurDsControl(ref datasetRapport, "CG010",
                                "Nombre maximal de sections d'hospitalisation MCO atteint (" + NB_MAX_SA + " max).",
                                ligne, true, numeroLigne);
                            bControle = true;
                        }
                        
                        #region Code SAC
                        if (!controlChampNonNull(tabParam[idxS_A]))
                        {
                            this.AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", ligne, true, numeroLigne);
                            bControle = true;
                        }
                        else
                        {
                            // The code must equal an official code exactly, unlike the prefix
                            // lookup in ObtenirLibelleOfficiel.
                            Boolean saTrouve = false;
                            //Si le code SAC n'est pas nul alors ...
                            foreach (LibelleOfficiel libelle in this.ObtenirLibellesSA())
                            {
                                if (tabParam[idxS_A] == libelle.Code)
                                {
                                    saTrouve = true;
                                }
                            }
                            if (!saTrouve)
                            {
                                // importNmoins1 changes only the message. The line is rejected in
                                // both cases.
                                if (importNmoins1)
                                {
                                    this.AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique "+Etat.Annee, ligne, true, numeroLigne);
                                    bControle = true;
                                }
                                else
                                {
                                    this.AjouterErreurDsControl(ref datasetRapport, "CC02", "Code SA invalide par rapport à la liste de référence", ligne, true, numeroLigne);
                                    bControle = true;
                                }
                            }
                        }
                        #endregion

                        #region Suffixe
                        // An empty suffix yields no error here.
                        string erreurSuffixe = ControlerSuffixeErreur(tabParam[idxSuffixe]);
                        if (erreurSuffixe != string.Empty)
                        {
                            this.AjouterErreurDsControl(ref datasetRapport, "CC03", erreurSuffixe, ligne, true, numeroLigne);
                            bControle = true;
                        }
                        #endregion

                        #region Controle sur l'unicité de la SAC
                        // Uniqueness is checked only for lines with no earlier error, and only a
                        // line kept for the import reserves its code.
                        if (!bControle)
                        {
                            // A code plus suffix must not spell an official code. For example,
                            // code "123" with suffix "4" is refused if "1234" is an official code.
                            if (tabParam[idxSuffixe] != "")
                            {
                                if (ObtenirLibellesSA().Find(o => o.Code == tabParam[idxS_A] + tabParam[idxSuffixe]) != null)
                                {
                                    this.AjouterErreurDsControl(ref datasetRapport, "CC04b", "Le n° de SA+suffixe correspond à un n° de SA officiel. Ce suffixe n’est pas autorisé.", ligne, true, numeroLigne);
                                    bControle = true;
                                }
                            }

                            // Keys are the plain concatenation of code and suffix. Code "123" with
                            // suffix "4" and code "1234" with no suffix both give "1234" and count
                            // as the same SAC.
                            if (listeCodeSA.Contains(tabParam[idxS_A] + tabParam[idxSuffixe]))
                            {
                                this.AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existante", ligne, true, numeroLigne);
                                bControle = true;
                            }
                        }
                        #endregion

                        #region Controle sur le libellé saisi
                        if (!controlChampNonNull(tabParam[idxLibelleSaisi]))
                        {
                            this.AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA  obligatoire", ligne, true, numeroLigne);
                            bControle = true;
                        }
                        #endregion

                        #region Controle sur le type hospitalisation/Mode prise en charge (CM_PRISE_EN_CHARGE du RTC)
                        if (!controlChampNonNull(tabParam[idxTypeHospit]))
                        {
                            this.AjouterErreurDsControl(ref datasetRapport, "CC06", "Mode de prise en charge obligatoire", ligne, true, numeroLigne);
                            bControle = true;
                        }
                        // Mode prise en charge non compris entre 01, 02, 04 et 05
                        else if (tabParam[idxTypeHospit] != "01" && tabParam[idxTypeHospit] != "02" && tabParam[idxTypeHospit] != "04" && tabParam[idxTypeHospit] != "05")
                        {
                            this.AjouterErreurDsControl(ref datasetRapport, "CC07", "Mode de prise en charge invalide : valeurs possibles, 01, 02, 04 et 05", ligne, true, numeroLigne);
                            bControle = true;
                        }
                        #endregion

                        #region Enregistrement des lignes valides dans un fichier temporaire a importer
                        // The line written out is the one after TransformationParametre, which
                        // takes it by ref.
                        if (!bControle)
                        {
                            //ci bControle = false cela signifit qu'aucune erreur n'est survenu sur la ligne courante
                            //On ajoute donc la ligne à un fichier qui sera utilisée pour l'import, en excluant les lignes en erreurs
                            sreaderTemp.WriteLine(ligne);
                            // Reserving the key makes later lines of the same file with the same
                            // key fail CC04 and count toward the limit.
                            listeCodeSA.Add(tabParam[idxS_A] + tabParam[idxSuffixe]);
                        }
                        #endregion
                    }

                    // One rejected line is enough to mark the whole file as in error.
                    bGlobalErreur |= bControle;
                    #endregion

                    //fin de lecture du fichier
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The report is saved in the finally block, even after a read failure, together
                // with the number of lines read so far.
                EnregistrerDsControl(datasetRapport, bGlobalErreur, numeroLigne);

                if (sreader != null)
                {
                    sreader.Close();
                }
                if (sreaderTemp != null)
                {
                    sreaderTemp.Close();
                }
            }

            //Retour du fichier utilisé pour le reste de l'import dès qu'il n'y a pas d'erreurs
            if (bGlobalErreur && !importNmoins1)
            {
                return null;
            }
            return new FileInfo(nomficTemp);
        }
        #endregion

        #region "Export Excel"

        public dsExport TransformerEnDataSet(QuateviaList<Quatevia.Arcanh.Domaine.SAC_MCO> _listeSAC)
        {
            dsExport ds = new dsExport();
            try
            {

                // Each SAC becomes one row of the SAC_MCO table. A null list throws and is wrapped
                // like any other failure.
                foreach (SAC_MCO sac in _listeSAC)
                {
                    dsExport.SAC_MCORow row = ds.SAC_MCO.NewSAC_MCORow();
                    row.RacineSA = sac.RacineSA;
                    row.SuffixeSA = sac.SuffixeSaisi;
                    row.LibelleSA = sac.LibelleSaisi;
                    // For an enum, GetHashCode gives its underlying integer value, formatted on
                    // two digits: 4 becomes "04", the same form the import accepts.
                    row.ModePriseEnCharge = sac.TypeHospit.GetHashCode().ToString("00");
                    ds.SAC_MCO.Rows.Add(row);
                }
                return ds;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformerEnDataSet");
            }
        }

        // export csv format
        public void GenererFichierExportParam(string nomFicExport)
        {
            // The export file is overwritten, with the same Encoding.Default used by the import.
            StreamWriter sw = new StreamWriter(nomFicExport, false, Encoding.Default);

            try
            {
                // generation DataSet
                dsExport ds = TransformerEnDataSet(this.ObtenirLesSAC());

                string format;

                // A format string is built for each row from its column count. Four columns give
                // "{0};{1};{2};{3}", with no separator after the last field.
                foreach (DataRow row in ds.Tables["SAC_MCO"].Rows)
                {
                    Object[] unObjet = new Object[row.ItemArray.Length];
                    format = "";
                    for (int i = 0; i < row.ItemArray.Length; i++)
                    {
                        unObjet[i] = row[i];
                        if (i != row.ItemArray.Length - 1)
                        {
                            format = format + "{" + i.ToString() + "};"; //Obtention d'une chaine de ce type => {0};{1};{2};...;{n}
                        }
                        else
                        {
                            format = format + "{" + i.ToString() + "}";
                        }
                    }

                    sw.WriteLine(String.Format(format, unObjet));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Flushing and closing in the finally block writes whatever rows were produced,
                // even when a later row fails.
                sw.Flush(); //Libération du tampon du writer
                sw.Close();
            }
        }
        #endregion

        #region Enregistrer 
        public void Enregistrer(Quatevia.Arcanh.Domaine.SAC_MCO sa)
        {
            try
            {

                // création table so necessaire
                CreationTable();
                FormatFichier parametres = new FormatFichier();
                string requete = "";
                // An Id of -1 marks a new record, which is inserted. Any other Id updates the
                // existing row.
                if (sa.Id == -1)
                {
                    requete = RequetesArcanh.SAC_MCO_INSERT;
                }
                else
                {
                    requete = RequetesArcanh.SAC_MCO_UPDATE;
                    // The ID parameter goes in ahead of the shared parameters below, and only for
                    // an update.
                    parametres.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, sa.Id, null));
                }
                parametres.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, sa.IdEtab, null));
                parametres.ChampsFormat.Add(new ChampFormat("Code", 0, 20, DbType.String, sa.RacineSA, null));
                parametres.ChampsFormat.Add(new ChampFormat("Suffixe", 0, 5, DbType.String, sa.SuffixeSaisi, null));
                parametres.ChampsFormat.Add(new ChampFormat("Libelle_saisi", 0, 255, DbType.String, sa.LibelleSaisi, null));
                // The care mode is stored as its integer value and read back through Enum.ToObject
                // in TransformationEnObjetMetier.
                parametres.ChampsFormat.Add(new ChampFormat("Type_hospit", 0, 0, DbType.Int32, sa.TypeHospit.GetHashCode(), null));

                // Insertion runs both the insert and the update query, and a false return from
                // either is raised as an exception.
                if (!Etat.BaseArcanh.Insertion(requete, parametres))
                {
                    throw new Exception(String.Format(MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.SAC_MCO_UPDATE));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Enregistrer.SA");
            }
        }
        #endregion

        #region SupprimerParId
        public void SupprimerParId(long id)
        {
            try
            {
                // When the table does not exist there is nothing to delete, and the method returns
                // without error.
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAC_MCO_TABLE))
                {
                    FormatFichier parametres = new FormatFichier();
                    parametres.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int32, id, null));
                    if (!Etat.BaseArcanh.ExecuterRequete(RequetesArcanh.SAC_MCO_DELETE, parametres))
                    {
                        throw new Exception(RequetesArcanh.SAC_MCO_DELETE);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParId");
            }

        }
        #endregion

        #region SupprimerSACParIdEtablissement
        public void SupprimerSACParIdEtablissement(long idEtab)
        {
            try
            {
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAC_MCO_TABLE))
                {
                    // Removes every SAC row of the given establishment. ImporterSAC calls it
                    // inside its transaction when overwriting.
                    if (!Etat.BaseArcanh.ExecuterRequete("delete from " + RequetesArcanh.SAC_MCO_TABLE + " where IdEtab=" + idEtab))
                    {
                        throw new Exception(string.Format(MessageErreur.ERR_DROP_TABLE, RequetesArcanh.SAC_MCO_TABLE));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerSACParIdEtablissement");
            }
        }
        #endregion

        #region CreationTable
        private void CreationTable()
        {
            try
            {
                //création table ARCANH_BASE si nécessaire
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAC_MCO_TABLE))
                {
                    // Unlike the table creation in ObtenirLesSAC, a false return here raises an
                    // error.
                    if (!Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.SAC_MCO_CREATE_TABLE))
                    {
                        throw new Exception(String.Format(MessageErreur.ERR_CREATION_TABLE, RequetesArcanh.SAC_MCO_TABLE));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "CreationTable");
            }
        }
        #endregion

        #region Transformation en objet metier

        /// <summary>
        /// transforme un tableau de chaine en objet SA
        /// </summary>
        /// <param name="donnees"></param>
        /// <returns></returns>
        private SAC_MCO TransformationEnObjetMetier(List<object> donnees)
        {
            SAC_MCO sa = new SAC_MCO();
            try
            {
                int i = 0;
                // Values are read in select-column order: Id, IdEtab, code, suffix, entered label,
                // care mode.
                sa.Id = Convert.ToInt64(donnees[i++]);
                sa.IdEtab = Convert.ToInt64(donnees[i++]);
                sa.RacineSA = Convert.ToString(donnees[i++]);
                sa.SuffixeSaisi = Convert.ToString(donnees[i++]);
                sa.LibelleSaisi = Convert.ToString(donnees[i++]);
                // Enum.ToObject also accepts integers that are not defined in EnumTypeHospit, so
                // an unexpected stored value still converts without error.
                object value = Enum.ToObject(typeof(SAC_MCO.EnumTypeHospit), Convert.ToInt32(donnees[i++]));
                sa.TypeHospit = (SAC_MCO.EnumTypeHospit)value;

                //RQM - RG_MCO_056
                LibelleOfficiel libelle = ObtenirLibelleOfficiel(sa.RacineSA);
                sa.LibOfficiel = libelle;               
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationEnObjetMetier");
            }
            return sa;
        }

        /// <summary>
        /// Transforme une liste de tableaux en objet SA
        /// </summary>
        private QuateviaList<SAC_MCO> TransformationListObjetMetier(List<List<object>> list)
        {
            // An empty result set gives an empty list. Any row that fails to convert aborts the
            // whole list.
            QuateviaList<SAC_MCO> objetRecherche = new QuateviaList<SAC_MCO>();
            try
            {
                foreach (List<object> donnees in list)
                {
                    objetRecherche.Add(TransformationEnObjetMetier(donnees));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationListObjetMetier");
            }
            return objetRecherche;
        }
        #endregion

    }
}
