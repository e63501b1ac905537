/*
 * Starts the Windows Forms application after initialising Etat for the RTC product type. With the
 * single argument calcsign, in any letter case, it only writes the computed product signature to
 * arcanh.sig in the application folder and exits. Otherwise, unless a debugger is attached, it
 * refuses to start when the first line of that file differs from a freshly computed signature. The
 * main form then receives InitBaseEtPatch as its base-initialisation routine, together with a
 * PatcheurRTCSrv. InitBaseEtPatch selects the current establishment from the stored key, then
 * either records the running version on a first use or runs the patcher, and returns false after
 * showing a message on any failure.
 */
using System;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.Arcanh.Properties;
using Quatevia.ArcanhBase.Service;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Domaine;
using System.IO;

namespace Quatevia.Arcanh
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Declared outside the try so that the finally block can close the reader when the
            // signature check returns early or throws.
            StreamReader OUT = null;
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Runs before anything below reads Etat.CheminApplication or computes the
                // signature.
                Etat.InitialiserApplication( Quatevia.ArcanhBase.Domaine.Etat.EnumTypeLogicel.RTC);

                if (args.Length == 1 && args[0].ToLower() == "calcsign")
                {
                    // The second argument false overwrites any existing arcanh.sig instead of
                    // appending to it, and the same Default encoding is used when the file is read
                    // back at startup.
                    StreamWriter OUTs = new StreamWriter(Etat.CheminApplication + "arcanh.sig", false, System.Text.Encoding.Default);
                    OUTs.WriteLine(Etat.CalculerSignatureProduit(""));
                    OUTs.Close();
                    return;
                }
                else
                {
                    if (!System.Diagnostics.Debugger.IsAttached)
                    {
                        OUT = new StreamReader(Etat.CheminApplication + "arcanh.sig", System.Text.Encoding.Default);
                        // Only the first line is compared. If the file is missing, the
                        // StreamReader constructor throws, and the generic catch reports it.
                        if (OUT.ReadLine() != Etat.CalculerSignatureProduit(""))
                        {
                            MessageEnc.MessageError("Problème d'installation", "Le logiciel a détecté que les fichiers installés ne sont pas correctement mis à jour.\n\n"
                             + "Nous vous préconisons de désinstaller la version actuelle et de refaire son installation en vous assurant d'avoir les droits nécessaires pour effectuer l'installation sur votre poste.\n\n"
                             + "Rappel, il est préconisé d'installer le logiciel en local et non en réseau.");
                            return;
                        }
                        if (OUT != null)
                            OUT.Close();

                    }

                 
                    PatcheurRTCSrv patcheur = new PatcheurRTCSrv();
                    // Application.Run blocks until the main form closes. The form receives the
                    // menu resource, this class's init routine as a delegate, and the patcher
                    // created just above.
                    Application.Run(new Quatevia.ArcanhBase.IHM.frmPrincipale(Resources.MenuArcanh_RTC, new Quatevia.ArcanhBase.IHM.RoutineInitBase(InitBaseEtPatch), patcheur));
                }
            }
            catch (ObjectDisposedException)
            {
                // On ne fait rien, fermeture du progrmme
            }
            catch (Exception e)
            {
                // Any other startup failure, including a missing signature file, ends the
                // application after showing the exception text.
                MessageEnc.MessageInfo("Fermeture de l'application", e.Message);
            }
            finally
            {
                if (OUT != null)
                    OUT.Close();
            }
        }


        public static bool InitBaseEtPatch()
        {
            try
            {
                // et charger le bon etab et annee
                ParamSrv paramsrv = new ParamSrv();
                // The stored value is compared with Finess and Annee joined by an underscore; for
                // example, Finess 123 with Annee 2020 matches the key 123_2020.
                string lFineesEtabCourant = paramsrv.Obtenir_FinessEtabCourant();

                if (!string.IsNullOrEmpty(lFineesEtabCourant))
                {
                    EtablissementSrv etabSrv = new EtablissementSrv();
                    foreach (EtablissementBase etabBase in etabSrv.ObtenirLesEtablissements())
                    {
                        // The loop does not stop at a match, so if several establishments produce
                        // the same key, the last one wins; with no match, Etat.Etablissement is
                        // left unchanged.
                        if (etabBase.Finess + "_" + etabBase.Annee == lFineesEtabCourant)
                            Etat.Etablissement = etabBase;
                    }
                }
                string lVersionBase = paramsrv.ObtenirVersionLogiciel();
                // A null, empty or -1 version is treated as a first use: the entry assembly
                // version is saved and no patch is run.
                if (lVersionBase == null || lVersionBase == "-1" || lVersionBase == "")
                {
                    new ParamSrv().EnregistrerVersionLogiciel(System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString());
                    return true;
                }
                else
                {
                    // The wait message only appears when the stored version differs from
                    // Etat.VersionProduit, but the patcher runs in every case that reaches this
                    // branch.
                    if (lVersionBase != null && lVersionBase != "-1" && lVersionBase != Etat.VersionProduit)
                    {
                        MessageEnc.MesssageBoxTimer("Lancement application", "Démarrage de la mise à jour, veuillez patienter quelques secondes...", 2000);
                        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    }
                    if (new PatcheurRTCSrv().Patcher() == false)
                    {
                        // Thrown inside the try, so the ArcanhInfoException handler below shows
                        // this text and returns false.
                        throw new ArcanhInfoException("Une erreur est survenue pendant la mise à jour du logiciel. Si le problème persiste, merci de contacter l'QUATEVIA.");
                    }

                    return true;
                }

            }
            catch (ArcanhInfoException e)
            {
                MessageEnc.MessageInfo("Problème initialisation de la base de données", e.Message);
                return false;
            }
            catch (Exception)
            {
                // Any other failure is reported as an invalid data folder, naming
                // Etat.CheminTravailArcanh, and the routine returns false.
                MessageEnc.MessageError("Problème initialisation de la base de données", "Le répertoire de données sélectionné ne contient pas des données 'Arcanh RTC' valide.\n\nRépertoire en cours: " 
                    + Etat.CheminTravailArcanh
                    + "\n\nSi le problème persiste, merci de contacter l'QUATEVIA.");
                return false;
            }
        }
    }
}
