/*
 * Validates an import file of PLATEAU_PSY sections line by line, copying accepted lines into a
 * temporary file named after the section type. It returns that file unless an error occurred
 * outside an N-1 import. ControlerFichierSA runs structure, cap, official code, suffix, uniqueness
 * and label checks in turn, and records each problem in a dsControle report that its finally block
 * always saves. Every line's suffix goes through ControlerSuffixeErreur with no prefix rule, and
 * the cap is 50 sections.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.Arcanh.Service
{
    public class Plateau_PSYSrv : SA_Std_Srv
    {
        /// <summary>
        /// NB_MAX_SA of 50 is the cap used by the CG010 check, and SuffixeCarMax of 2 is the length
        /// limit that ControlerSuffixeErreur applies.
        /// </summary>
        public Plateau_PSYSrv() : base(Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.PLATEAU_PSY) {
            base.NB_MAX_SA = 50;
            base.SuffixeCarMax = 2;
        }



        /// <summary>
        /// A null or empty suffix passes. Otherwise the suffix must satisfy controlInteger and be
        /// at most SuffixeCarMax characters long, with no minimum length; with the limit of 2, "5"
        /// and "12" pass while "123" fails.
        /// </summary>
        public override string ControlerSuffixeErreur(string suffixeAControler)
        {
            if (!string.IsNullOrEmpty(suffixeAControler))
            {
                if (!controlInteger(suffixeAControler) || suffixeAControler.Length > this.SuffixeCarMax || suffixeAControler.Length > this.SuffixeCarMax)
                {
                    return "Suffixe SA invalide : entier attendu, " + this.SuffixeCarMax + " caractères maxi.";
                }
            }
            return "";
        }

        protected override FileInfo ControlerFichierSA(ref dsControle datasetRapport, string nomfichier,
        bool ecraserAvantImport, bool importNmoins1)
        {

            // The ref report is replaced by a fresh dsControle, so the caller receives only the
            // entries from this run.
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = 1;
            bool isErreur;
            bool isAuMoinsUneErreur = false;
            int lignecourante = 0;
            StreamReader stream = null;

            // The path is the working directory plus TypeSA_Std plus _TEMP.txt. Each run
            // overwrites it, because the writer opens with append set to false.
            string fichierCopie = Etat.CheminTravailEtab + this.TypeSA_Std + "_TEMP.txt";
            if (!Directory.Exists(Quatevia.ArcanhBase.Domaine.Etat.CheminTravailEtab))
            {
                Directory.CreateDirectory(Quatevia.ArcanhBase.Domaine.Etat.CheminTravailEtab);
            }
            // The writer is opened before the try block, so a failure here propagates without the
            // report being saved.
            StreamWriter writer = new StreamWriter(fichierCopie, false, Encoding.Default);
            const int idchampCode = 0;
            const int idchampSuffixeSA = 1;
            const int idchampLibSA = 2;

            try
            {

                try
                {
                    stream = new StreamReader(nomfichier, Encoding.Default);
                }
                catch (IOException)
                {
                    // FileNotFoundException is also an IOException, so a missing file gets this
                    // same message.
                    throw new ArcanhInfoException("Veuillez fermer le fichier avant de l'importer." + "\n Fichier : " + nomfichier, "Fichier en cours d'utilisation");
                }

                catch (Exception e)
                {
                    throw e;
                }


                string stringLu = null;

                ArrayList lstSAs = new ArrayList();
                // When overwriting, sections already stored are not loaded, so they count neither
                // toward the cap nor as duplicates.
                if (!ecraserAvantImport)
                {
                    foreach (SABase SA in this.ObtenirLesSAStd(Quatevia.ArcanhBase.Domaine.Etat.Etablissement.Id))
                    {
                        lstSAs.Add(SA.CodeSASaisi.Trim());
                    }
                }

                while ((stringLu = stream.ReadLine()) != null)
                {
                    isErreur = false;
                    // The counter advances before blank lines are skipped, so reported numbers
                    // match physical lines.
                    lignecourante += 1;

                    if (!String.IsNullOrEmpty(stringLu))
                    {
                        if (!controledelimiteur(stringLu))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001, stringLu, true, lignecourante);
                            isErreur = true;
                        }
                        if (!controleNombreChamp(stringLu, 3))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002, stringLu, true, lignecourante);
                            isErreur = true;
                        }
                        // The line is passed by ref, and the fields are read only if the
                        // three-field check passed.
                        string[] lstChamp = ControlerSrv.TransformationParametre(ref stringLu);
                        if (!isErreur)
                        {
                            // The cap counts stored plus accepted keys. With 50 already in the
                            // list, every further line that passed the structure checks gets
                            // CG010.
                            if (lstSAs.Count >= this.NB_MAX_SA)
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CG010", "Nombre maximal de sections d'hopistalisation PSY atteint (" + this.NB_MAX_SA + " max).", stringLu, true, lignecourante);
                                isErreur = true;
                            }



                            // controle code section avec plateau 
                            if (!controlChampNonNull(lstChamp[idchampCode]))
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", stringLu, true, lignecourante);
                                isErreur = true;
                            }
                            else
                            {
                                bool codeOK = false;
                                // The scan stops at the first exact match, but the official list
                                // is fetched again for each line.
                                foreach (LibelleOfficiel libOff in this.ObtenirLibellesOfficiel())
                                {
                                    if (lstChamp[idchampCode] == libOff.Code)
                                    {
                                        codeOK = true;
                                        break;
                                    }
                                }
                                if (!codeOK)
                                {
                                    // importNmoins1 changes only the message. The line stays
                                    // rejected, but the final return still lets the import go
                                    // ahead.
                                    if (importNmoins1)
                                    {
                                        AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee, stringLu, true, lignecourante);
                                        isErreur = true;
                                    }
                                    else
                                    {
                                        AjouterErreurDsControl(ref datasetRapport, "CC02", "Code SA invalide par rapport à la liste de référence", stringLu, true, lignecourante);
                                        isErreur = true;
                                    }
                                }
                            }

                            // controle suffixe
                            string suffixeMsgErreur = this.ControlerSuffixeErreur(lstChamp[idchampSuffixeSA]);

                            // Every line's suffix is checked here, with no prefix rule. A failure
                            // is reported as CC04, while duplicates use CC03.
                            if (suffixeMsgErreur != string.Empty)
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC04", suffixeMsgErreur, stringLu, true, lignecourante);
                                isErreur = true;
                            }



                            if (!isErreur)
                            {
                                // Code plus suffix must be unique, e.g. "A1" with suffix "2" gives
                                // key "A12"; only lines with no earlier error are checked, and only
                                // accepted lines are recorded, so rejected lines never block a
                                // later one.
                                if ((lstSAs.Contains((lstChamp[idchampCode] + lstChamp[idchampSuffixeSA]))))
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC03", "Code SA déjà existante", stringLu, true, lignecourante);
                                    isErreur = true;
                                }

                            }

                            // The label check runs even after earlier errors, so every problem on
                            // the line is reported.
                            if (!controlChampNonNull(lstChamp[idchampLibSA]))
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA obligatoire", stringLu, true, lignecourante);
                                isErreur = true;
                            }


                            // si pas d'erreur : SA valide on l'enregistre pour la prochaine fois
                            if (!isErreur)
                            {
                                // The line is written as stringLu stands after
                                // TransformationParametre, which received it by ref, and is not
                                // rebuilt from the fields.
                                writer.WriteLine(stringLu);
                                lstSAs.Add(lstChamp[idchampCode] + lstChamp[idchampSuffixeSA]);
                            }
                        }
                        // The non-short-circuit OR accumulates whether any line failed.
                        isAuMoinsUneErreur = (isAuMoinsUneErreur | isErreur);
                    }

                }

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // This runs even when an exception escapes, so the report is saved with the errors
                // gathered so far and the last line number reached.
                EnregistrerDsControl(datasetRapport, isAuMoinsUneErreur, lignecourante);

                if (stream != null)
                {
                    stream.Close();
                }
                if (writer != null)
                {
                    writer.Close();
                }



            }

            //Si onimporte sur une année n-1 les codes absents du plateau peuvent se trouver en erreur et on ne doit pas empêche l'importation
            if (isAuMoinsUneErreur && !importNmoins1)
            {
                // Null tells the caller not to import. The temp file with the accepted lines still
                // remains on disk.
                return null;
            }
            else
            {
                return new FileInfo(fichierCopie);
            }
        }

    }
}
