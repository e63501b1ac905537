/*
 * Checks a delimited text file of SA sections before import and copies its accepted lines to a
 * working file. ControlerFichierSA reads the file line by line, runs the structure checks, then
 * the field checks, and records each failure in a control dataset. The field checks get the
 * reference codes from ObtenirLibellesOfficiel and the suffix check from ControlerSuffixeErreur. A
 * list of code-plus-suffix keys enforces uniqueness and the NB_MAX_SA cap across both the database
 * and the file. That list starts with the database entries unless existing data is to be
 * overwritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.ArcanhBase.Service;


namespace Quatevia.Arcanh.Service
{
    public class ActSpe_SMURSrv : SA_Std_Srv
    {
        
        /// <summary>
        /// Caps the sections at 20 and suffixes at 2 characters. The import checks below read both
        /// limits, so changing them changes what the file check accepts.
        /// </summary>
        public ActSpe_SMURSrv() : base(SABase.enumTypeSA.ACTSPE_MCO_SMUR) 
        {
            base.NB_MAX_SA = 20;
            this.SuffixeCarMax = 2;
        }



        /// <summary>
        /// Returns an empty string when the suffix is acceptable and a message otherwise, and
        /// callers test for string.Empty. A null or empty suffix is accepted. With SuffixeCarMax 2:
        /// "7" passes, "12a" fails the integer check, and "123" fails because its length 3 is above
        /// 2.
        /// </summary>
        public override string ControlerSuffixeErreur(String suffixeAControler)
        {
            if (!string.IsNullOrEmpty(suffixeAControler))
            {
                if (!this.controlInteger(suffixeAControler) || suffixeAControler.Length > this.SuffixeCarMax
                    || suffixeAControler.Length > this.SuffixeCarMax)
                {
                    return "Suffixe SA invalide : entier attendu, " + this.SuffixeCarMax + " caractères maxi.";
                }
            }
            return "";
        }

        public override System.Collections.Generic.List<LibelleOfficiel> ObtenirLibellesOfficiel()
        {
            try
            {
                // Keeps only the official labels whose Code starts with the literal prefix. Any
                // failure, including one from the label service, is rethrown wrapped in
                // ArcanhException.
                return _libelleSrv.ObtenirLibellesOfficiels().FindAll(libelle => libelle.Code.StartsWith("Q02"));
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "ObtenirListeSAOfficiel");
            }
        }


        protected override FileInfo ControlerFichierSA(ref dsControle datasetRapport, string nomfichier, bool ecraserAvantImport,
           bool importNmoins1)
        {
            // The caller's dataset is replaced by a new one, so the report holds only the errors
            // from this run.
            datasetRapport = new dsControle();
            //Gestion du dataset contenant les lignes en erreurs
            datasetRapport.IdFichier = (int)TypeImport.REFSANITAIRE;

            bool ligneAvecErreur;
            bool erreurSurFichier = false;
            int numeroLigne = 0;
            StreamReader sr = null;
            // The working file is opened with append false, so each run overwrites the previous
            // copy. It receives only the lines that pass every check.
            string fichierTemp = Etat.CheminTravailEtab + TypeSA_Std + "_TEMP.txt";
            if (!Directory.Exists(Etat.CheminTravailEtab))
            {
                Directory.CreateDirectory(Etat.CheminTravailEtab);
            }
            StreamWriter sw = new StreamWriter(fichierTemp, false, System.Text.Encoding.Default);

            int i = 0;
            // The increments set the column positions: code 0, suffix 1, label 2.
            int indiceColSuffixAnnee = i++;
            int indiceColSuffix = i++;
            int indiceColLibelle = i++;

            try
            {
                try
                {
                    sr = new StreamReader(nomfichier, System.Text.Encoding.Default);
                }
                catch (IOException)
                {

                    // An IOException on opening, such as a file held open elsewhere, becomes an
                    // information message asking the user to close the file.
                    throw new ArcanhInfoException("Veuillez fermer le fichier avant de l'importer.\n Fichier : " + nomfichier, "Fichier en cours d'utilisation");
                }
                catch (Exception ex)
                {

                    throw ex;
                }

                String fichier;
                //list des SA pour le contrôle d'unicité
                ArrayList listSA = new ArrayList(); ;

                //On récupère les sac existants en base pour controle unicité 
                //(sauf si on ecrase les données déja en base) 
                if (!ecraserAvantImport)
                {
                    // Database codes are trimmed and then count toward both the uniqueness list
                    // and NB_MAX_SA.
                    foreach (SABase saEnBase in ObtenirLesSAStd(Etat.Etablissement.Id))
                    {
                        listSA.Add(saEnBase.CodeSASaisi.Trim());
                    }
                }
                //fin récup SA ( en base )




                //lecture du fichier lignes par lignes
                while ((fichier = sr.ReadLine()) != null)
                {

                    //par defaut la ligne est sans erreur
                    ligneAvecErreur = false;
                    numeroLigne++;

                    // Blank lines skip every check but still advance numeroLigne, so the reported
                    // line numbers match the file.
                    if (!string.IsNullOrEmpty(fichier))
                    {
                        //Vérification fichier délimité
                        if (!controledelimiteur(fichier))
                        {
                            this.AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001, fichier, true, numeroLigne);
                            ligneAvecErreur = true;

                        }

                        //Vérification nombre de colonne
                        if (!controleNombreChamp(fichier, 3))
                        {
                            this.AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002, fichier, true, numeroLigne);
                            ligneAvecErreur = true;

                        }

                        //récupération des champs de la ligne dans un tableau 
                        String[] tabChamps = ControlerSrv.TransformationParametre(ref fichier);


                        // The field checks run only for lines that passed both structure checks.
                        // After this point every failing check is recorded, so one line can
                        // collect several errors.
                        if (!ligneAvecErreur)
                        {
                            //test nombre S.A maximum
                            if (listSA.Count >= NB_MAX_SA)
                            {

                                this.AjouterErreurDsControl(ref datasetRapport, "CG010", "Nombre maximal de sections d'hopistalisation PSY atteint (" + NB_MAX_SA + " max).", fichier, true, numeroLigne);
                                ligneAvecErreur = true;

                            }



                            //Vérification valeur colonne SA
                            if (!this.controlChampNonNull(tabChamps[indiceColSuffixAnnee]))
                            {
                                this.AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", fichier, true, numeroLigne);
                                ligneAvecErreur = true;
                            }
                            else
                            {
                                bool saOfficiel = false;
                                // The reference list is fetched again for each line. The match is
                                // an exact, case-sensitive string comparison with no trimming.
                                foreach (LibelleOfficiel libOfficiel in this.ObtenirLibellesOfficiel())
                                {
                                    if (tabChamps[indiceColSuffixAnnee] == libOfficiel.Code)
                                    {
                                        saOfficiel = true;
                                        break;
                                    }
                                }

                                if (!saOfficiel)
                                {
                                    // Only the message changes when importNmoins1 is true; the
                                    // error code is CC02 either way.
                                    if (importNmoins1 == true)
                                        AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee, fichier, true, numeroLigne);
                                    else
                                        AjouterErreurDsControl(ref datasetRapport, "CC02", "Code SA invalide par rapport à la liste de référence", fichier, true, numeroLigne);
                                    ligneAvecErreur = true;
                                }
                            }

                            //Contrôle suffixe
                            string erreurSuffixe = this.ControlerSuffixeErreur(tabChamps[indiceColSuffix]);
                            if (erreurSuffixe != string.Empty)
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC04", erreurSuffixe, fichier, true, numeroLigne);
                                ligneAvecErreur = true;
                            }

                            //Contrôle Clé primaire totale
                            if (!ligneAvecErreur)
                            {
                                // The key is the code concatenated with the suffix. Only
                                // accepted lines enter the list (below), so rejected lines never
                                // block a later one or count toward the maximum.
                                if (listSA.Contains(tabChamps[indiceColSuffixAnnee] + tabChamps[indiceColSuffix]))
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC03", "Code SA déjà existante", fichier, true, numeroLigne);
                                    ligneAvecErreur = true;
                                }
                            }

                            //Vérification nombre de caractère libelle
                            if (!controlChampNonNull(tabChamps[indiceColLibelle]))
                            {
                                this.AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA obligatoire", fichier, true, numeroLigne);
                                ligneAvecErreur = true;
                            }

                            // A line is written and its key recorded only if no check failed.
                            if (!ligneAvecErreur)
                            {
                                string mcoOuSsr = fichier.Substring(tabChamps[indiceColSuffixAnnee].Length, fichier.Length - tabChamps[indiceColSuffixAnnee].Length);

                                //formatage pour le fichier de sauvegarde interne
                                String ligneModifiee = fichier;

                                //on garde ce fichier comme copie de travail
                                sw.WriteLine(ligneModifiee);
                                listSA.Add(tabChamps[indiceColSuffixAnnee] + tabChamps[indiceColSuffix]);

                            }
                        }
                        // One failing line is enough to flag the whole file.
                        erreurSurFichier = erreurSurFichier || ligneAvecErreur;
                    }
                }

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The report is saved in finally, so the errors found so far are kept even when
                // reading throws. numeroLigne is the count of lines read, blank ones included.
                base.EnregistrerDsControl(datasetRapport, erreurSurFichier, numeroLigne);
                if (sr != null)
                {
                    sr.Close();
                }
                if (sw != null)
                {
                    sw.Close();
                }
            }

            // On a normal import any error returns null. When importNmoins1 is true the working
            // file is returned even with errors, and it holds only the accepted lines.
            if (erreurSurFichier && importNmoins1 == false)
            {
                return null;
            }
            else
            {
                return new FileInfo(fichierTemp);
            }


        }

    }
}
