/*
 * Checks a PSY section file line by line before it is imported. Each non-empty line,
 * code;suffixe;libellé, is checked for its delimiters, its field count, the section limit, an
 * official code, its suffix, uniqueness and a label. Each failure adds a row to the dsControle
 * report. Accepted lines are copied to a work file in the establishment's directory, and the
 * caller imports that file. The constructor sets the limits on the base, and a protected overload
 * lets another PSY family reuse the same rules under its own type.
 */
#region Using Directives
using System;
using System.IO;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
#endregion

namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// Sections d'hospitalisation PSY : au plus 50 sections, suffixe vide ou entier de 2 chiffres
    /// au plus, import d'un fichier code;suffixe;libellé (le format de GenererFichierExportParam).
    /// </summary>
    public class SAC_PSYSrv : SA_Std_Srv
    {
        public SAC_PSYSrv()
            : this(SABase.enumTypeSA.SAC_PSY)
        {
        }

        /// <summary>
        /// Famille PSY gérée avec les mêmes règles (SAMBU_PSYSrv).
        /// </summary>
        protected SAC_PSYSrv(SABase.enumTypeSA typeSA)
            : base(typeSA)
        {
            // These run after the base constructor, so they replace whatever values it set.
            this.NB_MAX_SA = 50;
            this.SuffixeCarMax = 2;
        }

        #region ControlerFichierSA
        /// <summary>
        /// Contrôle du fichier SA avant import : les lignes valides sont écrites dans le fichier de
        /// travail, qui est rendu sauf erreur bloquante (ou import N-1).
        /// </summary>
        protected override FileInfo ControlerFichierSA(ref dsControle datasetRapport, string nomfichier, bool ecraserAvantImport, bool importNmoins1)
        {
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = (int)TypeImport.REFSANITAIRE;
            bool erreurFichier = false;
            int numeroLigne = 0;
            StreamReader lecteur = null;
            // The work file sits under Etat.CheminTravailEtab. That directory is created first
            // because StreamWriter does not create missing directories.
            string fichierTemp = Etat.CheminTravailEtab + TypeSA_Std + "_TEMP.txt";
            if (!Directory.Exists(Etat.CheminTravailEtab))
            {
                Directory.CreateDirectory(Etat.CheminTravailEtab);
            }
            // The writer is opened before the try and overwrites any earlier work file (append
            // false). The finally closes it on every path, while the reader may still be null
            // there.
            StreamWriter ecrivain = new StreamWriter(fichierTemp, false, Encoding.Default);
            try
            {
                try
                {
                    lecteur = new StreamReader(nomfichier, Encoding.Default);
                }
                catch (IOException)
                {
                    // A source file that cannot be opened is reported as a file in use. The
                    // finally still saves the report and closes the writer.
                    throw new ArcanhInfoException("Veuillez fermer le fichier avant de l'importer.\n Fichier : " + nomfichier, "Fichier en cours d'utilisation");
                }

                // Sections déjà en base (sauf si elles vont être remplacées) puis lignes acceptées :
                // elles servent au contrôle d'unicité et au nombre maximal.
                QuateviaList<SABase> listeSA = ecraserAvantImport ? new QuateviaList<SABase>() : ObtenirLesSAStd(Etat.Etablissement.Id);
                string ligne;
                while ((ligne = lecteur.ReadLine()) != null)
                {
                    numeroLigne++;
                    // Empty lines are skipped but still counted, so report line numbers match the
                    // file and numeroLigne ends as the total line count.
                    if (String.IsNullOrEmpty(ligne))
                    {
                        continue;
                    }
                    bool erreurLigne = false;
                    if (!controledelimiteur(ligne))
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001, ligne, true, numeroLigne);
                        erreurLigne = true;
                    }
                    if (!controleNombreChamp(ligne, 3))
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002, ligne, true, numeroLigne);
                        erreurLigne = true;
                    }
                    // Fields are taken even after a format error, but they are only read when both
                    // format checks passed. The line is passed by ref, so the text written to the
                    // work file is the one this call leaves.
                    string[] champs = TransformationParametre(ref ligne);
                    if (!erreurLigne)
                    {
                        // listeSA holds existing sections plus lines already accepted, so the
                        // limit counts both.
                        string erreurMax = ControlerMaxAtteint(listeSA, champs[0]);
                        if (erreurMax != string.Empty)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CG010", erreurMax, ligne, true, numeroLigne);
                            erreurLigne = true;
                        }
                        if (!controlChampNonNull(champs[0]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", ligne, true, numeroLigne);
                            erreurLigne = true;
                        }
                        else if (ObtenirLibelleOfficiel(champs[0]) == null)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC02", importNmoins1 ? "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee : "Code SA invalide par rapport à la liste de référence", ligne, true, numeroLigne);
                            erreurLigne = true;
                        }
                        string erreurSuffixe = ControlerSuffixeErreur(champs[1]);
                        if (erreurSuffixe != string.Empty)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC03", erreurSuffixe, ligne, true, numeroLigne);
                            erreurLigne = true;
                        }
                        // The uniqueness check runs only on a line with no earlier error. It
                        // compares the stored CodeSASaisi with the code followed by the suffix.
                        if (!erreurLigne && listeSA.Exists(delegate(SABase sa) { return sa.CodeSASaisi == champs[0] + champs[1]; }))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existant", ligne, true, numeroLigne);
                            erreurLigne = true;
                        }
                        if (!controlChampNonNull(champs[2]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA obligatoire", ligne, true, numeroLigne);
                            erreurLigne = true;
                        }
                        if (!erreurLigne)
                        {
                            ecrivain.WriteLine(ligne);
                            // Adding the accepted section lets later lines in the same file be
                            // checked against it for duplicates and for the limit.
                            listeSA.Add(new SABase(champs[0], champs[1], champs[2]));
                        }
                    }
                    // One bad line marks the whole file as in error.
                    erreurFichier |= erreurLigne;
                }
            }
            finally
            {
                // The report is saved in the finally, so it is kept even when reading throws.
                EnregistrerDsControl(datasetRapport, erreurFichier, numeroLigne);
                if (lecteur != null)
                {
                    lecteur.Close();
                }
                ecrivain.Close();
            }

            // With any error, null is returned and nothing is imported. An N-1 import still gets
            // the work file, which holds only the valid lines.
            if (erreurFichier && !importNmoins1)
            {
                return null;
            }
            return new FileInfo(fichierTemp);
        }
        #endregion
    }
}
