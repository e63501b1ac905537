/*
 * Validates an import file of ACTSPE_SSR sections line by line and writes a temporary file that
 * holds only the accepted lines, rebuilt as code;suffix;label. ControlerFichierSA opens the source
 * file and the temp file, and seeds a list of known code+suffix keys unless the import overwrites.
 * For each line it then checks the structure, the 100-section cap, the code against the official
 * labels, the suffix and the label, and records each problem in a dsControle report. A suffix is
 * kept only for codes under the atelier or parcours prefixes, through SaisieSuffixeAutorisee and
 * ControlerSuffixeErreur. The report is always saved, and the temp file is returned unless an
 * error occurred outside an N-1 import.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.Arcanh.Service
{
    public class ActSpe_SSRSrv : SA_Std_Srv
    {

        /// <summary>
        /// These are code prefixes for section families. The atelier and parcours prefixes are the
        /// ones SaisieSuffixeAutorisee tests to decide whether a suffix may be entered.
        /// </summary>
        public const string RACINE_ATEL = "936611";
        public const string RACINE_PARC = "936612";
        public const string RACINE_PREPOST = "936613";

        /// <summary>
        /// Returns an empty string when the suffix is acceptable and a message otherwise, and
        /// callers test the result against string.Empty. A null or empty suffix passes; any other
        /// suffix must satisfy controlInteger, be exactly two characters long and differ from "00".
        /// For example, "07" passes, while "7", "100" and "00" fail.
        /// </summary>
        public override string ControlerSuffixeErreur(string suffixeAControler)
        {

            if (!string.IsNullOrEmpty(suffixeAControler))
            {
                if (!controlInteger(suffixeAControler) || suffixeAControler.Length > 2 || suffixeAControler.Length < 2 || suffixeAControler == "00")
                {
                    return "Suffixe invalide : valeur possible entre 01 et 99 si non vide";
                }
            }
            return "";

        }



        /// <summary>
        /// NB_MAX_SA of 100 is the cap on known plus accepted sections that the CG010 check in
        /// ControlerFichierSA enforces.
        /// </summary>
        public ActSpe_SSRSrv() : base(Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.ACTSPE_SSR) { base.NB_MAX_SA = 100; SuffixeCarMax = 8; }

        // Evolution bug ArcanhSimple 5.4 code activité spécialité SSR
        // les atelier pré et post et les parcours ont des suffixes
        public override bool SaisieSuffixeAutorisee(string codeSaAutorisee)
        {
            // A suffix is allowed only when the code begins with RACINE_PARC or RACINE_ATEL. For
            // example, a code starting with 936612 qualifies, while a code under no listed prefix
            // does not.
            return (this.EstActSpe_Type_Parc(codeSaAutorisee) || this.EstActSpe_Type_Atelier(codeSaAutorisee));
        }

        //! Tester si code dans le Type Parcours
        public bool EstActSpe_Type_Parc(string codeSa)
        {
            // This is a plain prefix test; a null code throws instead of returning false.
            return codeSa.StartsWith(RACINE_PARC);
        }

        //! Tester si code est atelier
        public bool EstActSpe_Type_Atelier(string codeSa)
        {
            return codeSa.StartsWith(RACINE_ATEL);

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

            // The temp path depends only on the working directory and the section type, so each
            // run overwrites the previous copy, because the writer below opens with append set to
            // false.
            string fichierCopie = Etat.CheminTravailEtab + (SABase.enumTypeSA.ACTSPE_SSR).ToString() + "_TEMP.txt";
            if (!Directory.Exists(Quatevia.ArcanhBase.Domaine.Etat.CheminTravailEtab))
            {
                Directory.CreateDirectory(Quatevia.ArcanhBase.Domaine.Etat.CheminTravailEtab);
            }
            // The writer is opened before the try block, so a failure here propagates without the
            // report being saved and without the finally cleanup.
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
                    // FileNotFoundException derives from IOException, so a missing file also
                    // reaches this branch and produces the same close-the-file message.
                    throw new ArcanhInfoException("Veuillez fermer le fichier avant de l'importer." + "\n Fichier : " + nomfichier, "Fichier en cours d'utilisation");
                }

                catch (Exception e)
                {
                    throw e;
                }


                string stringLu = null;

                ArrayList lstSAs = new ArrayList();
                // When overwriting, the list starts empty, so sections already stored count
                // neither toward the cap nor as duplicates.
                if (!ecraserAvantImport)
                {
                    foreach (SABase SA in this.ObtenirLesSAStd(Quatevia.ArcanhBase.Domaine.Etat.Etablissement.Id))
                    {
                        // Stored sections are added by their trimmed CodeSASaisi. This is the
                        // value later compared with each line's code followed by its suffix.
                        lstSAs.Add(SA.CodeSASaisi.Trim());
                    }
                }

                while ((stringLu = stream.ReadLine()) != null)
                {
                    isErreur = false;
                    // The counter advances before the blank-line test, so reported line numbers
                    // match physical lines even when blank lines are skipped.
                    lignecourante += 1;

                    // Blank lines are ignored and produce no error.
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
                        // TransformationParametre takes the line by ref and runs even on malformed
                        // lines. Its fields are read only inside the next block, which the
                        // three-field check guards.
                        string[] lstChamp = ControlerSrv.TransformationParametre(ref stringLu);
                        if (!isErreur)
                        {
                            // The cap counts stored keys plus the lines accepted so far. With 100
                            // keys already in the list, every further line that passed the
                            // structure checks gets CG010, and checking continues so the line's
                            // other errors are still reported.
                            if (lstSAs.Count >= this.NB_MAX_SA)
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CG010", "Nombre maximal de sections d'hopistalisation SSR atteint (" + this.NB_MAX_SA + " max).", stringLu, true, lignecourante);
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
                                // ObtenirLibellesOfficiel is fetched again for each line and every
                                // entry is scanned. The match is exact, so a difference in case or
                                // surrounding spaces makes a code invalid.
                                foreach (LibelleOfficiel libOff in ObtenirLibellesOfficiel())
                                {
                                    if (lstChamp[idchampCode] == libOff.Code)
                                        codeOK = true;
                                }
                                if (!codeOK)
                                {
                                    // importNmoins1 changes only the wording here. The line is
                                    // still rejected, but the final return lets the import go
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
                            // fix bug Suffixe absent de la liste atelier
                            if (lstChamp[idchampSuffixeSA] != "")
                            {
                                // A suffix on a code outside the atelier and parcours prefixes is
                                // reported with false instead of true, and isErreur stays unset.
                                // The suffix is then blanked, so such a line with suffix 05 can
                                // still be accepted and is written with an empty suffix.
                                if (!SaisieSuffixeAutorisee(lstChamp[idchampCode]))
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC03bis", "Ce code SA n'autorise pas la saisie de suffixe", stringLu, false, lignecourante);

                                    lstChamp[idchampSuffixeSA] = "";
                                }
                            }

                            // After that blanking, only suffixes on codes that allow one reach
                            // ControlerSuffixeErreur.
                            if (!String.IsNullOrEmpty(lstChamp[idchampSuffixeSA]))
                            {
                                // controle code Suffixe
                                string suffixeMsgErreur = this.ControlerSuffixeErreur(lstChamp[idchampSuffixeSA]);

                                if (suffixeMsgErreur != string.Empty)
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC03", suffixeMsgErreur, stringLu, true, lignecourante);
                                    isErreur = true;
                                }
                            }


                            // Duplicates are tested only for lines with no earlier error, using
                            // the concatenated key. For example, code "936612" with suffix "01"
                            // gives "93661201".
                            if (!isErreur)
                            {
                                if (lstSAs.Contains(lstChamp[idchampCode] + lstChamp[idchampSuffixeSA]))
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existant", stringLu, true, lignecourante);
                                    isErreur = true;
                                }

                            }


                            // The label check runs even after earlier errors, so the report lists
                            // every problem on the line.
                            if (!controlChampNonNull(lstChamp[idchampLibSA]))
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA obligatoire", stringLu, true, lignecourante);
                                isErreur = true;
                            }


                            // si pas d'erreur : SA valide on l'enregistre pour la prochaine fois
                            if (!isErreur)
                            {
                                // Accepted lines are rewritten as code;suffix;label, so a blanked
                                // suffix appears as an empty middle field. Their key is added so
                                // that a later repeat in the same file gets CC04.
                                writer.WriteLine(lstChamp[idchampCode] + ";" + lstChamp[idchampSuffixeSA] + ";" + lstChamp[idchampLibSA]);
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
                // Returning null tells the caller not to import. The temp file still exists on
                // disk in this case.
                return null;
            }
            else
            {
                return new FileInfo(fichierCopie);
            }
        }

    }
}
