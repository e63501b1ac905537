/*
 * Adapts the generic section service to SSR sections: it passes the SAC_SSR type to the base
 * class, allows at most 40 sections, and requires any suffix to be exactly two digits. It
 * overrides the suffix check and the file control. The control reads three fields per line (code,
 * suffix, entered label), checks each line, writes errors to a dsControle report and copies
 * accepted lines into a temporary file in the establishment's working folder. Compared with the
 * MCO import, blank lines are skipped, there is no care-mode field, stored codes are trimmed
 * before comparison, and a code plus suffix is not checked against the official codes.
 */
using System;
using System.Text;
using System.IO;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.ArcanhBase.Service;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using System.Collections;

namespace Quatevia.Arcanh.Service
{
    public class SAC_SSRSrv : SA_Std_Srv
    {
        public SAC_SSRSrv():base(SABase.enumTypeSA.SAC_SSR)
        {
            // SSR sections are limited to 40, and the suffix must be exactly two characters long.
            this.NB_MAX_SA = 40;
            this.SuffixeCarMax = 2;
            this.SuffixeCarMin = 2;
        }

        public override string ControlerSuffixeErreur(string suffixeAControler)
        {
            if (!String.IsNullOrEmpty(suffixeAControler))
            {
                // "05" passes. "5" is too short, "123" is too long and "00" is refused explicitly.
                // An empty or null suffix skips every check.
                if (!controlInteger(suffixeAControler) || suffixeAControler.Length > SuffixeCarMax || suffixeAControler.Length < SuffixeCarMin || suffixeAControler == "00")
                {
                    return "Suffixe invalide : valeur possible entre 01 et 99 si non vide";                    
                }
            }
            return "";
        }        
        
        #region ControlerFichierSA
        /// <summary>
        /// Contrôle du fichier SA avant import
        /// </summary>
        /// <param name="nomfichier"></param>
        /// <param name="datasetRapport"></param>
        /// <returns></returns>
        protected override FileInfo ControlerFichierSA(ref dsControle datasetRapport, string nomfichier, bool ecraserAvantImport, bool importNmoins1)
        {
            // The report passed in through ref is replaced by a new one with IdFichier 1.
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = 1;

            bool bControle;
            bool bGlobalErreur = false;

            #region Variables du module
            int numeroLigne = 0;
            StreamReader sreader = null;
            // The temporary file has the same name the MCO import uses in the same working folder.
            string nomficTemp = Etat.CheminTravailEtab + "SAC_IMPORT_TEMP.txt";

            if (!Directory.Exists(Etat.CheminTravailEtab))
            {
                Directory.CreateDirectory(Etat.CheminTravailEtab);
            }

            // Opened with append set to false, so each run starts from an empty temporary file.
            StreamWriter sreaderTemp = new StreamWriter(nomficTemp, false, Encoding.Default);


            #region index
            // Field positions in each line: 0 code, 1 suffix, 2 entered label.
            int _maxIndex = 0;
            int idxS_A = _maxIndex++;
            int idxSuffixe = _maxIndex++;
            int idxLibelleSaisi = _maxIndex++;            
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
                ArrayList listeCodeSA = new ArrayList();
                if (!ecraserAvantImport)
                {
                    foreach (SABase sa in this.ObtenirLesSAStd(Etat.Etablissement.Id))
                    {
                        // Stored codes are trimmed so that trailing spaces do not stop them from
                        // matching the code+suffix keys built from the file.
                        listeCodeSA.Add(sa.CodeSASaisi.Trim());
                    }
                }

                //"StreamReader.ReadLine" lit une ligne, renvoit nulle si demande pour lire au delà de la fin de fichier
                while ((ligne = sreader.ReadLine()) != null)
                {
                    //Variable pour le controle de la ligne
                    bControle = false;
                    //Compatge de lignes
                    numeroLigne++;

                    // An empty line is still counted in numeroLigne but gets no checks and no
                    // errors, and is not copied to the temporary file.
                    if (!string.IsNullOrEmpty(ligne))
                    {
                        #region Contrôle de format
                        //Controle caractère délimiteur
                        if (!controledelimiteur(ligne))
                        {
                            this.AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001, ligne, true, numeroLigne);
                            bControle = true;
                        }
                        //Controle existence des 3 champs
                        if (!controleNombreChamp(ligne, 3))
                        {
                            this.AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002, ligne, true, numeroLigne);
                            bControle = true;
                        }

                        //Transformation du fichier recherche en fichier paramèetre
                        String[] tabParam = TransformationParametre(ref ligne);

                        // Field checks run only after both format checks pass, so tabParam is
                        // indexed up to 2 only when three fields are present.
                        if (!bControle)
                        {

                            //CC19
                            if (listeCodeSA.Count >= 40)
                            {
                                this.AjouterErreurDsControl(ref datasetRapport, "CG010",
                                    "Nombre maximal de sections d'hospitalisation SSR est atteint (40 max).",
                                    ligne, true, numeroLigne);
                                bControle = true;
                            }

                            #region RAC  Racine de la Section d'Analyse (obligatoire)
                            if (!controlChampNonNull(tabParam[idxS_A]))
                            {
                                this.AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", ligne, true, numeroLigne);
                                bControle = true;
                            }
                            else
                            {
                                Boolean saTrouve = false;
                                //Si le code SAC n'est pas nul alors ...
                                foreach (LibelleOfficiel libelle in this.ObtenirLibellesOfficiel())
                                {
                                    // The code must equal an official code exactly.
                                    if (tabParam[idxS_A] == libelle.Code)
                                    {
                                        saTrouve = true;
                                    }
                                }
                                if (!saTrouve)
                                {
                                    if (importNmoins1)
                                    {
                                        this.AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee, ligne, true, numeroLigne);
                                        bControle = true;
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

                            #region SUF : Suffixe
                            // The suffix is checked only when present, so a line with no suffix
                            // uses its bare code as the key.
                            if (!string.IsNullOrEmpty(tabParam[idxSuffixe]))
                            {
                                string erreurSuffixe = ControlerSuffixeErreur(tabParam[idxSuffixe]);
                                if (erreurSuffixe != string.Empty)
                                {
                                    this.AjouterErreurDsControl(ref datasetRapport, "CC03", erreurSuffixe, ligne, true, numeroLigne);
                                    bControle = true;
                                }
                            }
                            #endregion

                            #region Controle sur l'unicité de la SA
                            // Duplicates are looked for only on lines with no earlier error, using
                            // the code+suffix key shared with the stored codes.
                            if (!bControle)
                            {
                                if (listeCodeSA.Contains(tabParam[idxS_A] + tabParam[idxSuffixe]))
                                {
                                    this.AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existante", ligne, true, numeroLigne);
                                    bControle = true;
                                }
                            }
                            #endregion                         

                            #region Libellé de la section d'analyse : (RS) Libellé saisi
                            if (!controlChampNonNull(tabParam[idxLibelleSaisi]))
                            {
                                this.AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA obligatoire", ligne, true, numeroLigne);
                                bControle = true;
                            }
                            #endregion

                            #region Enregistrement
                            // An accepted line is copied to the temporary file, and its key is
                            // reserved so that a repeat later in the file fails CC04.
                            if (!bControle)
                            {
                                sreaderTemp.WriteLine(ligne);
                                listeCodeSA.Add(tabParam[idxS_A] + tabParam[idxSuffixe]);
                            }
                            #endregion
                        }

                        //Incrémentation de l'indicateur d'erreur global sur le fichier
                        bGlobalErreur |= bControle;
                        #endregion
                    }
                    //fin de lecture du fichier
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The report is saved even after a read failure. The line count includes the blank
                // lines that were skipped.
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

            #region Retour du nom du fichier temporaire utilisé pour l'import
            // A normal import with any error returns null, so nothing is imported. An N-1 import
            // still returns the accepted lines.
            if (bGlobalErreur && !importNmoins1)
            {
                return null;
            }
            return new FileInfo(nomficTemp);
            #endregion
        }
        #endregion

    }

}
