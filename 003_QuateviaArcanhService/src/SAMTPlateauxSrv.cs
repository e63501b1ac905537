/*
 * Checks and imports SAMT plateau sections (SA) for the current establishment. ControlerFichierSA
 * reads a semicolon-separated import file line by line. It checks each line's delimiter, field
 * count and reference code, looks for codes already present, and applies the overall cap and the
 * two per-category caps. Every problem goes into a dsControle report, and accepted lines are
 * copied into a working file. The per-category cap check is shared with single additions through
 * the QuateviaList overload, which reduces each SABase to its root before the same count runs. The
 * report is saved whether the loop ends or throws, and the working file is returned unless a
 * blocking error exists without importNmoins1.
 */
using System;
using System.Text;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;
using System.IO;
using System.Collections;
using Quatevia.ArcanhBase.Common;

namespace Quatevia.Arcanh.Service
{
/// <summary>
/// Service for the SAMT plateaux SA type, which adds a split cap between the balneotherapy prefix
/// and all other codes to the standard SA checks.
/// </summary>
public class SAMTPlateauxSrv : SA_Std_Srv
    {
    /// <summary>
    /// Nombre maximal de SAMT plateaux « Balnéothérapie »
    /// </summary>
    public const int NB_MAX_BALNEO = 10;

    /// <summary>
    /// Nombre maximal de SAMT plateaux hors « Balnéothérapie »
    /// </summary>
    public const int NB_MAX_HORS_BALNEO = 80;

    #region Constructeur
    
    /// <summary>
    /// Constructeur de la classe
    /// </summary>
    public SAMTPlateauxSrv() : base(Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.SAMTPlateaux)
    {
        // The overall cap equals the sum of the two category caps, 10 + 80 = 90.
        NB_MAX_SA = 90;
        AvecSuffixe = false;
    }
    #endregion

    /// <summary>
    /// Effectue les contrôles spécifiques pour les suffixes erreurs.
    /// </summary>
    /// <param name="suffixeAControler"></param>
    /// <returns></returns>
    public override string ControlerSuffixeErreur(string suffixeAControler)
        {
            // An empty string means no error, so no suffix is ever rejected for this SA type.
            return string.Empty;
        }

    /// <summary>
    /// Contrøle le nombre maximal de SAMT Plateaux ; Surcharge de la méthode initiale qui vérifiait le libellé Officiel
    /// </summary>
    /// <param name="listeSA"></param>
    /// <param name="codeSA_Ajout"></param>
    /// <returns></returns>
    public override string ControlerMaxAtteint(QuateviaList<SABase> listeSA, string codeSA_Ajout)
    {
        // The count is taken on each SA's RacineSA, while the file import counts CodeSASaisi
        // values.
        ArrayList arrList = new ArrayList();

        foreach (SABase sa in listeSA)
        {
            arrList.Add(sa.RacineSA);
        }

        // Both overloads share one counting rule, so single additions and file imports hit the
        // same limits.
        return ControlerMaxAtteint(arrList, codeSA_Ajout);
    }
    /// <summary>
    /// Vérifie le nombre maximal de SAMT plateaux.
    /// </summary>
    /// <param name="listeSA"></param>
    /// <param name="codeSA_Ajout"></param>
    /// <returns></returns>
    public string ControlerMaxAtteint(ArrayList listeSA, string codeSA_Ajout)
    {
        // Only the category of the code being added is checked: with 10 prefixed entries and 3
        // others, adding a prefixed code returns the balneotherapy message, while adding any other
        // code returns an empty string.
        int nbHorsBalneo = 0;
        int nbBalneo = 0;

        // Each element is cast to string, so a non-string element throws InvalidCastException and
        // a null element throws at StartsWith.
        foreach (object obj in listeSA)
        {
            // An entry counts toward the balneotherapy cap when it starts with this root, as the code
            // being added does; every other entry, including an empty one, counts toward the other cap.
            if (((string)obj).StartsWith("9327176"))
                nbBalneo++;
            else
                nbHorsBalneo++;
        }

        // A null codeSA_Ajout throws NullReferenceException here.
        bool balneo = codeSA_Ajout.StartsWith("9327176");

        // The comparison uses >=, so the cap is reached once the list already holds the maximum,
        // before the new code is added.
        if (balneo && nbBalneo >= NB_MAX_BALNEO)
            return "Nombre maximal de SAMT plateaux « Balnéothérapie » atteint (" + NB_MAX_BALNEO + " max).";
        else if (!balneo && nbHorsBalneo >= NB_MAX_HORS_BALNEO)
            return "Nombre maximal de SAMT plateaux hors « Balnéothérapie » atteint (" + NB_MAX_HORS_BALNEO + " max).";
        else
            return "";

    }
        

    #region Méthodes ECH


        /// <summary>
        /// Méthode qui contrôle le fichier des SAMT plateaux
        /// </summary>
        /// <param name="ecraserAvantImport"></param>
        /// <returns></returns>
        protected override FileInfo ControlerFichierSA(ref  dsControle datasetRapport, string nomfichier, bool ecraserAvantImport, bool importNmoins1)
        {

        // The caller's report is replaced, so any report passed in by ref is discarded.
        datasetRapport = new dsControle();
        datasetRapport.IdFichier = 1;
        bool ligneEnErreur;
        bool erreuregrave = false;
        int nLigneFichier = 0;
            StreamReader sr = null;
            // The working file is recreated (append is false) on every call, so a previous
            // import's content never survives.
            string codefilepath = Quatevia.ArcanhBase.Domaine.Etat.CheminTravailEtab + "SAMTP_IMPORT_TEMP.txt";

            // The folder is created first because StreamWriter cannot open a file in a missing
            // directory.
            if (!System.IO.Directory.Exists(Quatevia.ArcanhBase.Domaine.Etat.CheminTravailEtab)) { System.IO.Directory.CreateDirectory(Quatevia.ArcanhBase.Domaine.Etat.CheminTravailEtab); }

            // The writer is opened before the try, so the finally block can close it even when the
            // source file fails to open.
            StreamWriter sw = new StreamWriter(codefilepath, false, Encoding.Default);
            int posCode = 0;
            int posLibelle = 1;
            try
            {

                try
                {
                    // An IOException here, such as the file being held open by another program, is
                    // turned into an informational message that asks the user to close the file.
                    sr = new StreamReader(nomfichier, Encoding.Default);
                }
                catch (IOException)
                {
                    throw new ArcanhInfoException("Veuillez fermer le fichier avant de l'importer.\n Fichier : " + nomfichier,"Fichier en cours d'utilisation");
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                string ligne = null;
                
                ArrayList listeSAStd = new ArrayList();

                // When ecraserAvantImport is set, the list starts empty, so existing codes neither
                // count toward the caps nor trigger the duplicate checks.
                if (!ecraserAvantImport)
                {
                    foreach (SABase code in this.ObtenirLesSAStd(Quatevia.ArcanhBase.Domaine.Etat.Etablissement.Id))
                    {
                        listeSAStd.Add(code.CodeSASaisi);
                    }
                }
                while ((ligne = sr.ReadLine()) != null)
                {
                    ligneEnErreur = false;

                    // Every physical line is counted, including empty ones, so the reported line
                    // numbers match the source file.
                    nLigneFichier++;
                    if (!String.IsNullOrEmpty(ligne))
                    {
                        // A failed delimiter check is recorded, but the line still goes through
                        // the field-count check, so one line can get both CG001 and CG002.
                        if (!base.controledelimiteur(ligne))
                        {
                            base.AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001, ligne, true, nLigneFichier);
                            ligneEnErreur = true;
                        }


                        // With three fields the label is read from index 2, and with two fields
                        // from index 1; the code is always at index 0.
                        int nbChamps = ligne.Split(';').Length;
                        if (nbChamps == 3)
                        {
                            posLibelle = 2;
                        }
                        else
                        {
                            posLibelle = 1;
                        }
                        if (nbChamps != 2 && nbChamps != 3)
                        {
                            // Any other field count rejects the line before the content checks,
                            // which also keeps the later index reads within range.
                            base.AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002, ligne, true, nLigneFichier);
                            ligneEnErreur = true;

                        }


                        string[] data = ControlerSrv.TransformationParametre(ref ligne);

                    if (!ligneEnErreur)
                        {

                        //CG010 : Nombre maximal de SA dans le fichier atteint
                            if (listeSAStd.Count >= base.NB_MAX_SA)
                            {
                                // The list holds the existing codes plus those accepted earlier in
                                // this file: with 88 existing codes and 2 accepted lines, every
                                // following line is rejected.
                                base.AjouterErreurDsControl(ref datasetRapport, "CG010", "Nombre maximal de SAMT Plateaux atteint (" + base.NB_MAX_SA + " max.)", ligne, true, nLigneFichier);
                                ligneEnErreur = true;
                            }
                        
                        //CC01 : Code SA manquant
                            if (!base.controlChampNonNull(data[posCode]))
                            {
                                base.AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", ligne, true, nLigneFichier);
                                ligneEnErreur = true;
                            }
                        //CC02 Code SA en dehors de la liste de référence
                            else
                            {
                                bool trouve = false;
                                // The reference list is scanned linearly for every line, using
                                // exact, case-sensitive string equality.
                                foreach (LibelleOfficiel items in this.ObtenirLibellesOfficiel())
                                {
                                    if (data[posCode] == items.Code)
                                    {
                                        trouve = true;
                                        break;
                                    }
                                }
                                if (!trouve)
                                {
                                // importNmoins1 changes only the wording of the message, naming
                                // the current year; the line is rejected either way.
                                if (importNmoins1)
                                    {
                                        AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee, ligne, true, nLigneFichier);
                                        ligneEnErreur = true;
                                    }
                                    else
                                    {
                                        base.AjouterErreurDsControl(ref datasetRapport, "CC02", "Code SA invalide par rapport à la liste de référence", ligne, true, nLigneFichier);
                                        ligneEnErreur = true;
                                    }
                                }
                                    

                            }

                        //CC04 : Code SA déja existante WARNING 
                    if (!ligneEnErreur)
                            {

                                // This runs only if no error has been found so far, so a missing
                                // or unknown code never also produces a duplicate message.
                                if (listeSAStd.Contains(data[posCode]))
                                {
                                    if (nbChamps == 3)
                                    {
                                        // The three-field layout passes false where every other
                                        // check passes true, and its message says the SA will not
                                        // be added; the line is still skipped.
                                        base.AjouterErreurDsControl(ref datasetRapport, "CC14", "Cette SA existe dans le fichier. Elle ne sera pas ajouté", ligne, false, nLigneFichier);
                                        ligneEnErreur = true;
                                    }
                                    else
                                    {
                                        base.AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existante", ligne, true, nLigneFichier);
                                        ligneEnErreur = true;
                                    }

                                }



                            }

                        //CC05 : Libellé SA Manquant
                            if (!base.controlChampNonNull(data[posLibelle]))
                            {
                                // The label is checked even when the code has already failed, so
                                // one line can collect several reports.
                                base.AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA obligatoire", ligne, true, nLigneFichier);
                                ligneEnErreur = true;
                            }
                            // Contrôle du max de SA atteint
                        string strCtrlMax = ControlerMaxAtteint(listeSAStd, data[posCode]);
                            if (strCtrlMax != string.Empty)
                            {
                            // This check runs after the duplicate check, so a duplicate can also
                            // be reported as over the category cap.
                            base.AjouterErreurDsControl(ref datasetRapport, "CG011", strCtrlMax, ligne, true, nLigneFichier);
                            ligneEnErreur = true;
                            }

                            if (!ligneEnErreur)
                            {
                                // The working file always uses the three-field layout
                                // "code;;label", whatever the input layout. Only an accepted
                                // code enters the list, so a rejected line neither counts nor
                                // blocks a later line of the same code.
                                sw.WriteLine(data[posCode] + ";;" + data[posLibelle]);
                                listeSAStd.Add(data[posCode]);
                            }

                        }

                        // The flag is recomputed after each non-empty line from the report's
                        // running count, so one blocking error anywhere makes it true for the rest
                        // of the file.
                        erreuregrave = datasetRapport.NombreErreurBloquante > 0;

                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The report and the number of lines read are saved even when the loop throws,
                // before both streams are closed.
                EnregistrerDsControl(datasetRapport, erreuregrave, nLigneFichier);
                if (sr != null) { sr.Close(); }
                if (sw != null) { sw.Close(); }
            }


            // With importNmoins1 the working file is returned despite blocking errors, holding
            // only the lines that passed every check.
            if (erreuregrave && !importNmoins1)
                return null;
            else
                return new FileInfo(codefilepath);
        

        }
    #endregion





    }
}
