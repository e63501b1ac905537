/*
 * Manages an establishment's SAMT sections stored in a database table: reading them back as domain
 * objects, saving or deleting single rows, purging an establishment, and importing or exporting
 * them as semicolon-separated text files. Reads go through ObtenirLesSAMT, which selects the rows
 * of one establishment and turns each into a SAMT whose official label is looked up in a lazily
 * cached list. Import has two phases. ControlerFichierSAMT validates every line, records errors in
 * a control dataset and writes accepted lines to a working file. ImporterSAMT then bulk-inserts
 * that file inside a transaction and deletes it. Export flattens the stored rows through an export
 * dataset into one delimited line each, and on import psychiatry files carry one more field than
 * the others.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;

using TypeLog = Quatevia.ArcanhBase.Domaine.Etat.EnumTypeLogicel;

using Quatevia.Arcanh.Domaine;

using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;




namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// The validation helpers called here without a receiver (delimiter, field-count, integer and
    /// non-null checks, line splitting, report recording) are members inherited through
    /// ControlerSrv. All database access goes through Etat.BaseArcanh.
    /// </summary>
    public class SAMT_Srv : ControlerSrv
    {
        #region Constante
        /// <summary>
        /// Caps on how many lines one import file may hold per category: urgency, radiotherapy and
        /// dialysis, then the remaining sections split into internal mode and subcontracting or
        /// grouping modes. NB_MAX_SAMT, 450, equals the sum of the five caps (30+100+100+200+20).
        /// </summary>
        public const int NB_MAX_SAMT_URG = 30;
        public const int NB_MAX_SAMT_RDTH = 100;
        public const int NB_MAX_SAMT_DIA = 100;
        public const int NB_MAX_SAMT_INT = 200;
        public const int NB_MAX_SAMT_ST = 20;
        public const int NB_MAX_SAMT = 450;
        #endregion
        #region Attributs
        /// <summary>
        /// Cache of official SAMT labels, filled on first need by ObtenirLesSAMT or
        /// ObtenirLibellesSA and kept for the life of this instance; nothing in this class resets
        /// it.
        /// </summary>
        private List<LibelleOfficiel> _listeSAOfficiel = null;
        #endregion

        #region Méthodes métier
        /// <summary>
        /// Shortcut that reads the SAMT of the current establishment held in Etat.
        /// </summary>
        public QuateviaList<SAMT> ObtenirLesSAMT()
        {
            return ObtenirLesSAMT(Etat.Etablissement.Id);
        }

        /// <summary>
        /// Creates the table when missing so the select runs against an existing table on a new
        /// base. The label cache is loaded before selecting because each row's conversion resolves
        /// an official label. The only query parameter is the establishment id. Any failure is
        /// wrapped in an ArcanhException tagged with the method name.
        /// </summary>
        public QuateviaList<SAMT> ObtenirLesSAMT(long idEtab)
        {
            QuateviaList<SAMT> listeSAMT = null;
            try
            {
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAMT_TABLE))
                    Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.SAMT_CREATE_TABLE);
                if (_listeSAOfficiel == null)
                    _listeSAOfficiel = _libelleSrv.ObtenirLibellesOfficiels();
                FormatFichier format = new FormatFichier();
                format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, idEtab));                
                listeSAMT = TransformationListObjetMetier(Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh.Selection(RequetesArcanh.SAMT_SELECT, format));
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "ObtenirLesSAMT");
            }
            return listeSAMT;
        }

        /// <summary>
        /// Loads the cache once; later calls return the same list instance, so a caller that
        /// modifies the returned list alters the cache for every later lookup.
        /// </summary>
        public List<LibelleOfficiel> ObtenirLibellesSA()
        {
            try
            {
                if (_listeSAOfficiel == null)
                    _listeSAOfficiel = _libelleSrv.ObtenirLibellesOfficiels();
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "ObtenirListeSAOfficiel");
            }
            return _listeSAOfficiel;
        }

        /// <summary>
        /// Prefix lookup: tries the full code, then drops one trailing character at a time,
        /// stopping after the three-character prefix. For example, "ABCD12" is compared as
        /// "ABCD12", "ABCD1", "ABCD", then "ABC", and the first exact match wins. Codes of two
        /// characters or fewer are never compared. When nothing matches, a new empty
        /// LibelleOfficiel is returned rather than null.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(string code)
        {
            string pchcode = code;
            for (int i = code.Length; i > 2; i--)
            {

                foreach (LibelleOfficiel lib in ObtenirLibellesSA())
                    if (lib.Code == pchcode)
                        return lib;

                // The candidate is shortened only after the whole list has been scanned, so a
                // longer match always takes precedence over a shorter one.
                pchcode = pchcode.Substring(0, pchcode.Length - 1);
            }
            return new LibelleOfficiel();
        }

        /// <summary>
        /// Lookup by id goes straight to the label service and does not use the local cache.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(long idLib)
        {
            return _libelleSrv.ObtenirLibelleOfficiel(idLib);
        }

        /// <summary>
        /// Substitutes the SAMT table name into the shared sequence query and casts the scalar
        /// result to long.
        /// </summary>
        public long DerniereSequence()
        {
            return (long)(Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh.SelectionScalar(string.Format(Requetes.SELECT_SEQUENCE_TABLE, RequetesArcanh.SAMT_TABLE)));
        }

        /// <summary>
        /// Returns an error message, or the empty string when the suffix is acceptable; callers
        /// test the result against string.Empty. A null or empty suffix is accepted. Otherwise the
        /// suffix must pass controlInteger and be at most six characters, so "1234567" fails on
        /// length.
        /// </summary>
        public string ControlerSuffixeErreur(string suffixeAControler)
        {
            if (!string.IsNullOrEmpty(suffixeAControler))
            {
                if (!controlInteger(suffixeAControler) || suffixeAControler.Length > 6)
                    return "Suffixe SA invalide : entier attendu, 6 caractères maxi.";
            }
            return "";
        }

        /// <summary>
        /// Validation runs first and may return null, in which case nothing is written and only the
        /// control report is returned. ControlerFichierSAMT replaces the report object through the
        /// ref parameter, so the dataset returned here is the one it filled.
        /// </summary>
        public dsControle ImporterSAMT(string nomfichier, bool ecraserDonnees, bool importNmoins1)
        {
            dsControle dataset = new dsControle();
            try
            {
                FileInfo info = ControlerFichierSAMT(ref dataset, nomfichier, ecraserDonnees, importNmoins1);
                if (info != null)
                {
                    FormatFichier format = new FormatFichier();
                    int i = 0;
                    // IdEtab gets index -1 and a fixed value, the current establishment id, while
                    // the six other fields take positions 0 to 5 of each working-file line.
                    format.ChampsFormat.Add(new ChampFormat("IdEtab", -1, 0, DbType.Int64, Etat.Etablissement.Id));
                    format.ChampsFormat.Add(new ChampFormat("Code", i++, 0, DbType.String));
                    format.ChampsFormat.Add(new ChampFormat("Suffixe", i++, 0, DbType.String));
                    format.ChampsFormat.Add(new ChampFormat("Libelle_saisi", i++, 0, DbType.String));
                    format.ChampsFormat.Add(new ChampFormat("nature_uo", i++, 0, DbType.String));
                    format.ChampsFormat.Add(new ChampFormat("TypeSamt", i++, 0, DbType.String));
                    format.ChampsFormat.Add(new ChampFormat("Mode", i++, 0, DbType.String));
                    StreamReader reader = null;
                    bool transactionDemarree = false;
                    try
                    {
                        // A transaction is opened and committed here only when none is active.
                        // Inside a caller's transaction the import joins it and leaves the commit
                        // or rollback to the caller.
                        transactionDemarree = !Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh.TransactionExiste();
                        if (transactionDemarree)
                            Etat.BaseArcanh.DemarrerTransaction();
                        CreationTable();
                        // With overwrite, the establishment's rows are deleted inside the same
                        // transaction. When this method owns the transaction, a failed insert
                        // therefore rolls the deletion back too.
                        if (ecraserDonnees && Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAMT_TABLE))
                            SupprimerSAMTParIdEtablissement(Etat.Etablissement.Id);

                        // Reads the working file with the same default encoding it was written
                        // with.
                        reader = new StreamReader(info.FullName, System.Text.Encoding.Default);
                        if (!Etat.BaseArcanh.InsertionParFichierParFormat(RequetesArcanh.SAMT_INSERT, reader, format))
                            throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.SAMT_INSERT));

                        if (transactionDemarree)
                            Etat.BaseArcanh.ValiderTransaction();
                    }
                    catch (Exception e)
                    {
                        if (transactionDemarree)
                            Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh.AnnulerTransaction();
                        throw e;
                    }
                    finally
                    {
                        // The reader is closed before the working file is deleted, so the file is
                        // not held open. The deletion happens whether or not the insert succeeded.
                        if (reader != null)
                            reader.Close();
                        if (info.Exists)
                            info.Delete();
                    }                    
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return dataset;
        }

        /// <summary>
        /// Validates the user's file line by line and writes each accepted line, normalised to six
        /// fields, to a working file in the establishment's directory. Every rejected line adds an
        /// entry to the report, and anomalieGlobale records whether any line failed. On a normal
        /// import it returns null as soon as any line failed. When importNmoins1 is set it returns
        /// the working file, which holds only the accepted lines.
        /// </summary>
        private FileInfo ControlerFichierSAMT(ref dsControle datasetRapport, string nomfichier, bool ecraserAvantImport, bool importNmoins1)
        {
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = 1;

            bool erreurEnCours;
            bool anomalieGlobale = false;

            int numeroLigneCourante = 0;

            #region Init
            StreamReader streamreader = null;

            // The name is fixed and the writer opens with append set to false, so each import
            // overwrites the previous working file.
            string nomFichierTravail = Etat.CheminTravailEtab + "SAMT_IMPORT_TEMP.txt";
            // The directory is created if missing so that the StreamWriter below can open the
            // file.
            if (!Directory.Exists(Etat.CheminTravailEtab))
                Directory.CreateDirectory(Etat.CheminTravailEtab);

            // The writer is opened before the try, and the finally below closes it even when the
            // input file cannot be opened.
            StreamWriter streamWriter = new StreamWriter(nomFichierTravail, false, Encoding.Default);

            // Positions are assigned in order: root, suffix and label always take 0 to 2.
            // Psychiatry then puts nature at 3, type at 4 and mode at 5; other types put type at 3
            // and mode at 4. Outside psychiatry idxNatureUO stays 0 and is read only under
            // psychiatry tests.
            int numchamp = 0;

            int idxSA = numchamp++;
            int idxSuffixe = numchamp++;
            int idxLibelle = numchamp++;

            int idxNatureUO = 0;            
            int idxTypeSamt = 0;
            int idxModeSamt = 0;
            
            if (Etat.Etablissement.TypeLogiciel == Etat.EnumTypeLogicel.PSYCHIATRIE)
            {
                idxNatureUO = numchamp++;
                idxTypeSamt= numchamp++;
                idxModeSamt = numchamp++;
            }
            else
            {                
                idxTypeSamt = numchamp++;
                idxModeSamt = numchamp++;
            }

            #endregion

            try
            {
                try
                {
                    // An IOException on opening, such as a file held open by another program,
                    // becomes an informational message asking the user to close the file.
                    streamreader = new StreamReader(nomfichier, Encoding.Default);
                }
                catch (IOException)
                {
                    throw new ArcanhInfoException("Veuillez fermer le fichier avant de l'importer.\n" +
                                                   " Fichier : " + nomfichier, "Fichier en cours d'utilisation");
                }
                catch (Exception e)
                {
                    throw e;
                }

                string ligne;
                ArrayList listeSARead = new ArrayList();
                // Quota counters start at zero and count only lines of this file, even when stored
                // rows are kept.
                int nbrUrgence = 0;
                int nbrRadioTherapie = 0;
                int nbrDialyse = 0;
                int nbrStInterne = 0;
                int nbrStAUtreType = 0;
                // With overwrite the stored rows are about to be deleted, so the list starts empty
                // and lines are compared only with each other. Otherwise each stored SAMT
                // contributes its CodeSASaisi.
                if (!ecraserAvantImport)
                {
                    foreach (var element in ObtenirLesSAMT())
                    {
                        listeSARead.Add(element.CodeSASaisi);
                    }
                }
                while ((ligne = streamreader.ReadLine()) != null)
                {
                    erreurEnCours = false;
                    // The counter advances before the empty-line test, so reported line numbers
                    // match the file even when blank lines are skipped.
                    numeroLigneCourante++;
                    // Controle si la ligne est à prendre en compte
                    if (!string.IsNullOrEmpty(ligne))
                    {
                        // A delimiter or field-count error marks the line, but splitting still
                        // runs. The field checks below are then skipped, so no index is read from
                        // a malformed line.
                        if (!controledelimiteur(ligne))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001, ligne, true, numeroLigneCourante);
                            erreurEnCours = true;
                        }
                        // Field counts are checked only for psychiatry (six) and RTC (five); other
                        // software types pass this stage on the delimiter check alone.
                        if (Etat.Etablissement.TypeLogiciel == Etat.EnumTypeLogicel.PSYCHIATRIE && !controleNombreChamp(ligne, 6))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002, ligne, true, numeroLigneCourante);
                            erreurEnCours = true;
                        }
                        if (Etat.Etablissement.TypeLogiciel == Etat.EnumTypeLogicel.RTC && !controleNombreChamp(ligne, 5))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002, ligne, true, numeroLigneCourante);
                            erreurEnCours = true;
                        }
                        string[] sEvenement = TransformationParametre(ref ligne);

                        if (!erreurEnCours)
                        {
                            // Here the code must equal an official code exactly; unlike
                            // ObtenirLibelleOfficiel, no prefix shortening is tried.
                            if (!controlChampNonNull(sEvenement[idxSA]))
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", ligne, true, numeroLigneCourante);
                                erreurEnCours = true;
                            }
                            else
                            {
                                bool trouveSaOfficiel = false;
                                foreach (LibelleOfficiel lib in ObtenirLibellesSA())
                                {
                                    if (sEvenement[idxSA] == lib.Code)
                                    {
                                        trouveSaOfficiel = true;
                                        break;
                                    }
                                }

                                if (!trouveSaOfficiel)
                                {
                                    // Both branches raise CC02; importNmoins1 only changes the
                                    // wording to say the section no longer exists in the current
                                    // year's tree.
                                    if (importNmoins1)
                                    {
                                        AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee, ligne, true, numeroLigneCourante);
                                        erreurEnCours = true;
                                    }
                                    else
                                    {
                                        AjouterErreurDsControl(ref datasetRapport, "CC02", "Code SA invalide par rapport à la liste de référence", ligne, true, numeroLigneCourante);
                                        erreurEnCours = true;
                                    }
                                }
                            }

                            // A non-empty result is the error text, reported as is under CC03.
                            string suffixe = ControlerSuffixeErreur(sEvenement[idxSuffixe]);
                            if (suffixe != string.Empty)
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC03", suffixe, ligne, true, numeroLigneCourante);
                                erreurEnCours = true;
                            }
                            // For psychiatry the nature field must be a key of
                            // NatureUOPourImport, through which it is written below.
                            if (Etat.Etablissement.TypeLogiciel == Etat.EnumTypeLogicel.PSYCHIATRIE && !SAMT.NatureUOPourImport.ContainsKey(sEvenement[idxNatureUO]))
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC08", "Nature d'UO de la SAMT invalide : valeur possible de 1 à 9", ligne, true, numeroLigneCourante);
                                erreurEnCours = true;
                            }
                            // Type and mode are compared as exact strings, so "01" or " 1" are
                            // rejected. Restricting mode to 1, 2 or 3 means the quota branch below
                            // can file every remaining line as either internal or
                            // subcontracting/grouping.
                            if (sEvenement[idxTypeSamt] != "0" && sEvenement[idxTypeSamt] != "1" && sEvenement[idxTypeSamt] != "2")
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC09", "Type de la SAMT invalide : valeur possible 0, 1 ou 2", ligne, true, numeroLigneCourante);
                                erreurEnCours = true;
                            }
                            if (sEvenement[idxModeSamt] != "1" && sEvenement[idxModeSamt] != "2" && sEvenement[idxModeSamt] != "3")
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC10", "Mode de la SAMT invalide : valeur possible 1, 2 ou 3", ligne, true, numeroLigneCourante);
                                erreurEnCours = true;
                            }
                            
                            // Duplicate and quota checks run only for lines that passed every
                            // field check, so an invalid field never takes a quota slot.
                            if (!erreurEnCours)
                            {
                                // Refuses a suffix that turns the root into another official code,
                                // for example root "ABC" with suffix "1" when "ABC1" is itself
                                // official.
                                if (sEvenement[idxSuffixe]!="" && ObtenirLibellesSA().Find(o => o.Code == sEvenement[idxSA] + sEvenement[idxSuffixe]) != null)
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC04b", "Le n° de SA+suffixe correspond à un n° de SA officiel. Ce suffixe n’est pas autorisé.", ligne, true, numeroLigneCourante);
                                    erreurEnCours = true;
                                }

                                // Duplicates are keyed on root plus suffix concatenated. Without
                                // overwrite the existing codes are preloaded, so a line clashing
                                // with stored data is rejected too. Only accepted lines are added
                                // (below); a later one of the same key raises CC04.
                                if (listeSARead.Contains(sEvenement[idxSA] + sEvenement[idxSuffixe]))
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existant", ligne, true, numeroLigneCourante);
                                    erreurEnCours = true;
                                }

                                // This temporary SAMT only classifies the root through EstUrgence,
                                // EstRadioTherapie and EstDialyse. They are tested in that order,
                                // so a root matching several is counted once, under the first.
                                SAMT samt = new SAMT() { RacineSA = sEvenement[idxSA] };

                                // Counters rise for every line reaching this point, including one
                                // just flagged CC04 or CC04b. The cap is compared after the
                                // increment: the 31st urgency line makes nbrUrgence 31, which
                                // exceeds 30 and raises CG010, as does each later urgency line.
                                if (samt.EstUrgence)
                                {
                                    nbrUrgence++;
                                }
                                else if (samt.EstRadioTherapie)
                                {
                                    nbrRadioTherapie++;
                                }
                                else if (samt.EstDialyse)
                                {
                                    nbrDialyse++;
                                }
                                else
                                {
                                    // Outside the three categories, mode "1" counts as internal
                                    // and any other value, necessarily 2 or 3 after the CC10
                                    // check, counts as subcontracting or grouping.
                                    if (sEvenement[idxModeSamt] == "1")
                                    {
                                        nbrStInterne++;
                                    }
                                    else
                                    {
                                        nbrStAUtreType++;
                                    }
                                }
                                if (samt.EstUrgence)
                                {
                                    if (nbrUrgence > NB_MAX_SAMT_URG)
                                    {
                                        AjouterErreurDsControl(ref datasetRapport, "CG010", "Nombre maximal de SAMT de type  « Urgence » atteint (" + NB_MAX_SAMT_URG + " max).", ligne, true, numeroLigneCourante);
                                        erreurEnCours = true;
                                    }
                                }
                                else if (samt.EstRadioTherapie)
                                {
                                    if (nbrRadioTherapie > NB_MAX_SAMT_RDTH)
                                    {
                                        AjouterErreurDsControl(ref datasetRapport, "CG010", "Nombre maximal de SAMT de type  « Radiothérapie » atteint (" + 100 + " max).", ligne, true, numeroLigneCourante);
                                        erreurEnCours = true;
                                    }
                                }
                                else if (samt.EstDialyse)
                                {
                                    if (nbrDialyse > NB_MAX_SAMT_DIA)
                                    {
                                        AjouterErreurDsControl(ref datasetRapport, "CG010", "Nombre maximal de SAMT de type  « Dialyse » atteint (" + 100 + " max).", ligne, true, numeroLigneCourante);
                                        erreurEnCours = true;
                                    }
                                }
                                else
                                {
                                    // For these lines only the counter of the line's own mode is
                                    // checked: CG011 beyond 200 internal lines, CG012 beyond 20
                                    // lines in modes 2 and 3.
                                    if (sEvenement[idxModeSamt] == "1" && nbrStInterne > NB_MAX_SAMT_INT)
                                    {
                                        AjouterErreurDsControl(ref datasetRapport, "CG011", "Nombre maximal de SAMT hors « Urgence / Radiothérapie / Dialyse » de type Interne atteint (" + NB_MAX_SAMT_INT + " max).", ligne, true, numeroLigneCourante);
                                        erreurEnCours = true;
                                    }
                                    if (sEvenement[idxModeSamt] == "2" || sEvenement[idxModeSamt] == "3")
                                    {
                                        if (nbrStAUtreType > NB_MAX_SAMT_ST)
                                        {
                                            AjouterErreurDsControl(ref datasetRapport, "CG012", "Nombre maximal de SAMT hors « Urgence / Radiothérapie / Dialyse » de type Sous-traitance / Groupement atteint (" + NB_MAX_SAMT_ST + " max).", ligne, true, numeroLigneCourante);
                                            erreurEnCours = true;
                                        }
                                    }
                                }
                            }

                            // The label check runs after the quota logic, so a line without a
                            // label may already have taken a quota slot.
                            if (!controlChampNonNull(sEvenement[idxLibelle]))
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC07", "Libellé SA obligatoire", ligne, true, numeroLigneCourante);
                                erreurEnCours = true;
                            }

                            // insertion dans base
                            if (!erreurEnCours)
                            {
                                // The key joins root and suffix with no separator. Root "AB" with
                                // suffix "12" and root "AB1" with suffix "2" both give "AB12", so
                                // the second one is flagged CC04.
                                listeSARead.Add(sEvenement[idxSA] + sEvenement[idxSuffixe]);
                                if (Etat.Etablissement.TypeLogiciel == Etat.EnumTypeLogicel.PSYCHIATRIE)
                                {
                                    // For psychiatry the nature field from the file is mapped
                                    // through NatureUOPourImport (its key checked above).
                                    streamWriter.WriteLine(sEvenement[idxSA] +
                                    ";" + sEvenement[idxSuffixe] +
                                    ";" + sEvenement[idxLibelle] +
                                    ";" + SAMT.NatureUOPourImport[sEvenement[idxNatureUO]] +
                                    ";" + sEvenement[idxTypeSamt] +
                                    ";" + sEvenement[idxModeSamt]);
                                }
                                else
                                {
                                    // For types other than psychiatry, the nature comes from the
                                    // official label. The lookup receives root, ";" and suffix,
                                    // and because it drops trailing characters it reaches the bare
                                    // root once the suffix and separator are shed. For example,
                                    // "ABC;12" is tried as "ABC;12", "ABC;1", "ABC;", then "ABC".
                                    // Without a match, the empty label's NatureUoRTC is written.
                                    LibelleOfficiel lib = ObtenirLibelleOfficiel(sEvenement[idxSA] + ";" + sEvenement[idxSuffixe]);
                                    // Fields are written in the six-column order ImporterSAMT
                                    // reads: root, suffix, label, nature, type, mode.
                                    streamWriter.WriteLine(sEvenement[idxSA] +
                                    ";" + sEvenement[idxSuffixe] +
                                    ";" + sEvenement[idxLibelle] +
                                    ";" + lib.NatureUoRTC +
                                    ";" + sEvenement[idxTypeSamt] +
                                    ";" + sEvenement[idxModeSamt]);
                                }
                            }
                        }

                        // A single failing line is enough to flag the whole file.
                        anomalieGlobale |= erreurEnCours;

                    }
                } // fin while
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Saves the report with the anomaly flag and the number of lines read, also when
                // an exception interrupted reading.
                EnregistrerDsControl(datasetRapport, anomalieGlobale, numeroLigneCourante);
                if (streamreader != null)
                    streamreader.Close();
                if (streamWriter != null)
                    streamWriter.Close();
            }

            // With importNmoins1, errors do not block: the working file with the accepted lines is
            // returned and then imported.
            if (anomalieGlobale && !importNmoins1)
                return null;
            else
                return new FileInfo(nomFichierTravail);
        }

        /// <summary>
        /// Label service bound to SAMT-type sections; it fills the label cache and serves the
        /// lookup by id.
        /// </summary>
        private LibelleOfficielSrv _libelleSrv = new LibelleOfficielSrv(SABase.enumTypeSA.SAMT);
        #endregion

        #region Méthodes privées


        /// <summary>
        /// Expects the columns in select order: id, establishment id, root, suffix, label, nature,
        /// type, mode. Type "0", "1", "2" and mode "1", "2", "3" map to enum values; any other text
        /// leaves the property at the new object's default. The official label is resolved from the
        /// root alone by prefix lookup, which loads the label cache on first use. A row with too
        /// few columns throws, and the error is wrapped with the method name.
        /// </summary>
        private SAMT TransformationEnObjetMetier(List<object> donnees)
        {
            SAMT objetMetier = new SAMT();
            try
            {
                int i = 0;
                objetMetier.Id = Convert.ToInt64(donnees[i++]);
                objetMetier.IdEtab = Convert.ToInt64(donnees[i++]);
                objetMetier.RacineSA = Convert.ToString(donnees[i++]);
                objetMetier.SuffixeSaisi = Convert.ToString(donnees[i++]);
                objetMetier.LibelleSaisi = Convert.ToString(donnees[i++]);
                objetMetier.NatureUO = Convert.ToString(donnees[i++]);
                string test = Convert.ToString(donnees[i++]);
                switch (test)
                {
                    case "0":
                        {
                            objetMetier.TypeSAMT = SAMT.EnumTypeSAMT.NonConcerne;
                            break;
                        }
                    case "1":
                        {
                            objetMetier.TypeSAMT = SAMT.EnumTypeSAMT.Ambulatoire;
                            break;
                        }
                    case "2":
                        {
                            objetMetier.TypeSAMT = SAMT.EnumTypeSAMT.NonAmbulatoire;
                            break;
                        }
                }
                string test2 = Convert.ToString(donnees[i++]);
                switch (test2)
                {
                    case "1":
                        {
                            objetMetier.ModeSAMT = SAMT.EnumModeSAMT.Interne;
                            break;
                        }
                    case "2":
                        {
                            objetMetier.ModeSAMT = SAMT.EnumModeSAMT.SousTraitance;
                            break;
                        }
                    case "3":
                        {
                            objetMetier.ModeSAMT = SAMT.EnumModeSAMT.Groupement;
                            break;
                        }
                }
                LibelleOfficiel lib = ObtenirLibelleOfficiel(objetMetier.RacineSA);
                objetMetier.LibOfficiel = lib;

            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "TransformationEnObjetMetier");
            }
            return objetMetier;
        }

        /// <summary>
        /// One failing row aborts the whole list. The error is wrapped again, so its inner
        /// exception is the one raised by TransformationEnObjetMetier.
        /// </summary>
        private QuateviaList<SAMT> TransformationListObjetMetier(List<List<object>> list)
        {
            QuateviaList<SAMT> objetMetier = new QuateviaList<SAMT>();
            try
            {
                foreach (var element in list)
                {
                    objetMetier.Add(TransformationEnObjetMetier(element));
                }
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "TransformationListObjetMetier");
            }
            return objetMetier;
        }

        /// <summary>
        /// Adds one export row per SAMT in list order. Type and mode are stored as their enum hash
        /// code in text form, the same conversion Enregistrer applies. Nature is written with
        /// ToString.
        /// </summary>
        public dsExport TransformerEnDataSet(QuateviaList<SAMT> _listeSAMT)
        {
            dsExport dsExport = new dsExport();

            try
            {
                foreach (SAMT samt in _listeSAMT)
                {
                    dsExport.SAMTRow row = dsExport.SAMT.NewSAMTRow();
                    row.RacineSA = samt.RacineSA;
                    row.SuffixeSA = samt.SuffixeSaisi;
                    row.LibelleSA = samt.LibelleSaisi;
                    row.NatureUO = samt.NatureUO.ToString();
                    row.TypeSAMT = samt.TypeSAMT.GetHashCode().ToString();
                    row.ModeSAMT = samt.ModeSAMT.GetHashCode().ToString();
                    dsExport.SAMT.Rows.Add(row);
                }
                return dsExport;
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "TransformerEnDataSet");
            }
        }
        #endregion

        #region Méthodes publiques

        /// <summary>
        /// Writes each stored SAMT of the current establishment as one line, joining its values
        /// with ";" through a format string built column by column; with six columns it reads
        /// "{0};{1};{2};{3};{4};{5}". The writer is flushed and closed in finally, even when
        /// reading or conversion fails.
        /// </summary>
        public void GenererFichierExportParam(string nomFicExport)
        {
            StreamWriter sw = new StreamWriter(nomFicExport, false, Encoding.Default);

            try
            {

                DataTable tbl = TransformerEnDataSet(ObtenirLesSAMT()).Tables["SAMT"];
                foreach (DataRow dr in tbl.Rows)
                {
                    object[] param = new object[dr.ItemArray.Length];
                    string formatParam = "";
                    for (int i = 0; i < dr.ItemArray.Length; i++)
                    {
                        param[i] = dr[i];

                        // Column 3 holds the nature. For RTC the continue also skips the
                        // placeholder append below, so the column is left out of the line
                        // entirely: six columns give "{0};{1};{2};{4};{5}".
                        if (i == 3)
                        {
                            // Pour la psychiarie on doit exporter l'id nature du format import import
                            // Pour rtc, on exporte le nom de la nature car il va dans le XML
                            if (Etat.TypeLogicel == TypeLog.RTC)
                                continue;

                            // For any type other than RTC, the stored text is turned back into its
                            // import key by searching the values of NatureUOPourImport without
                            // regard to case. When no value matches, the stored text is kept; when
                            // several match, the last key found wins.
                            foreach (var nomNat in SAMT.NatureUOPourImport.Keys)
                            {
                                if (SAMT.NatureUOPourImport[nomNat].ToLower() == param[i].ToString().ToLower())
                                {
                                    param[i] = nomNat;
                                }
                            }
                        }

                        // The last column gets no trailing separator.
                        if (i != dr.ItemArray.Length - 1)
                            formatParam += ("{" + i.ToString() + "};");
                        else
                            formatParam += ("{" + i.ToString() + "}");

                    }

                    sw.WriteLine(string.Format(formatParam, param));
                }
            }
            catch (Exception e)
            {

                throw e;
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }

        }
        /// <summary>
        /// Id -1 marks a new SAMT and selects the insert; any other id updates that row and passes
        /// ID as the first parameter. The table is created first so that saving works on a fresh
        /// base. Type and mode go in as the enum hash code, as the export does.
        /// </summary>
        public void Enregistrer(SAMT sa)
        {
            try
            {
                CreationTable();
                FormatFichier format = new FormatFichier();
                string requete = "";
                if (sa.Id == -1)
                {
                    requete = RequetesArcanh.SAMT_INSERT;
                }
                else
                {
                    requete = RequetesArcanh.SAMT_UPDATE;
                    format.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, sa.Id));
                }

                format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, sa.IdEtab));
                format.ChampsFormat.Add(new ChampFormat("Code", 0, NB_MAX_SAMT_ST, DbType.String, sa.RacineSA));
                format.ChampsFormat.Add(new ChampFormat("Suffixe", 0, 5, DbType.String, sa.SuffixeSaisi));
                format.ChampsFormat.Add(new ChampFormat("libelle_saisi", 0, 70, DbType.String, sa.LibelleSaisi));
                format.ChampsFormat.Add(new ChampFormat("nature_uo", 0, 70, DbType.String, sa.NatureUO));
                format.ChampsFormat.Add(new ChampFormat("TypeSamt", 0, 2, DbType.String, sa.TypeSAMT.GetHashCode()));
                format.ChampsFormat.Add(new ChampFormat("Mode", 0, 2, DbType.String, sa.ModeSAMT.GetHashCode()));

                if (!Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh.Insertion(requete, format))
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.SAMT_UPDATE));
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "Enregistrer.SAMT");
            }

        }

        /// <summary>
        /// When the table does not exist this does nothing. A failed delete throws with the delete
        /// query text as its message, wrapped with the method name.
        /// </summary>
        public void SupprimerParId(long id)
        {
            try
            {
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAMT_TABLE))
                {
                    FormatFichier fichier = new FormatFichier();
                    fichier.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int32, id));
                    if (!Etat.BaseArcanh.ExecuterRequete(RequetesArcanh.SAMT_DELETE, fichier))
                        throw new Exception(RequetesArcanh.SAMT_DELETE);
                }
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "SupprimerParId");
            }
        }

        /// <summary>
        /// Removes every row of the establishment in one statement built by concatenating the
        /// numeric id. Like SupprimerParId, it does nothing when the table is absent. The import
        /// calls it when overwrite is requested.
        /// </summary>
        public void SupprimerSAMTParIdEtablissement(long idEtab)
        {
            try
            {
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAMT_TABLE))
                {
                    if (!Etat.BaseArcanh.ExecuterRequete("delete from " + RequetesArcanh.SAMT_TABLE + " where IdEtab=" + idEtab))
                        throw new Exception(string.Format(MessageErreur.ERR_DROP_TABLE, RequetesArcanh.SAMT_TABLE));
                }
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "SupprimerSAMTParIdEtablissement");
            }
        }

        #endregion


        /// <summary>
        /// Unlike the inline creation in ObtenirLesSAMT, a failed creation here throws, and the
        /// error is wrapped with the method name.
        /// </summary>
        private void CreationTable()
        {
            try
            {
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAMT_TABLE))
                    if (!Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.SAMT_CREATE_TABLE))
                        throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, RequetesArcanh.SAMT_TABLE));
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "CreationTable");
            }
        }
    }
}
