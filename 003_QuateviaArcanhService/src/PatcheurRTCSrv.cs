/*
 * Upgrades the local database when a newer build starts. Patcher runs PatcherBDD, shows the
 * optional message, records the running assembly version, and closes the model workbook whatever
 * happens. PatcherBDD compares the stored version with the running one and acts in three cases. A
 * test-build database is deleted outright. On an internal account, a test-build database has its
 * list tables dropped through SupprimerListeSAPourMAJ. A database older than VERSION_2017_2_0
 * loses liste_SAC_MCO. A checked drop that reports failure stops the patch with an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.DAL;
using Quatevia.Arcanh.Service;

namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// Patcher permettant de passer 2017.0.0 à 2017.0.1, 2017.0.2...
    /// </summary>
    public class PatcheurRTCSrv : Quatevia.ArcanhBase.Service.PatcheurBaseSrv
    {

        #region constantes de version

        public const string VERSION_2017_1_0 = "2017.1.0.0";
        public const string VERSION_2017_1_1 = "2017.1.1.0";
        /// <summary>
        /// PatcherBDD compares against VERSION_2017_2_0; a database recorded below it gets the
        /// liste_SAC_MCO drop.
        /// </summary>
        public const string VERSION_2017_2_0 = "2017.2.0.1";

        #endregion

        /// <summary>
        /// Liste des établissemens
        /// </summary>
        public QuateviaList<EtablissementBase> _listeEtab;
        private ParamSrv _srvParam = new ParamSrv();

        /// <summary>
        /// Message d'information qui sera affiché une fois le patch effectué. (Laisser vide pour ne rien afficher)
        /// </summary>
        public string MessageEventuelApresPatch = "";

        public PatcheurRTCSrv() : base()
        {
            // Replaces the inherited correspondence dictionary with one that holds a single entry.
            // That entry maps a pipe-separated key to a plus-joined list of codes.
            DicoCorrespSAPourPatch = new Dictionary<string, string>();
            this.DicoCorrespSAPourPatch.Add("c_ind|70818", "752+7471+756+758+7485+7486");
            
        }

        public override bool Patcher()
        {
            try
            {
                // A failed drop inside PatcherBDD throws on its own; here a false result is turned
                // into a user-facing ArcanhException.
                if (!this.PatcherBDD())
                {
                    throw new ArcanhException("Un problème est survenu au moment de la mise à jour du logiciel. Veuillez contacter l'QUATEVIA", "Mise à jour base de données");
                }

                //info éventuelle à afficher
                if (!string.IsNullOrEmpty(MessageEventuelApresPatch))
                {
                    MessageEnc.MessageInfo("Mise à jour du logiciel - Information", this.MessageEventuelApresPatch);
                }

                // When PatcherBDD throws, this line is not reached and the stored version keeps
                // its old value.
                _srvParam.EnregistrerVersionLogiciel(System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString());


                return true;

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs on success and on failure, so the model workbook is closed after every
                // attempt.
                FermerClasseurModele();
            }
        }

        public bool PatcherBDD()
        {
           
            //info>préalablement on verifie que la base n'est pas une version de test
            string versionbase = _srvParam.ObtenirVersionLogiciel();
            // A parse failure leaves 0.0, which is below VERSION_2017_2_0, so the liste_SAC_MCO
            // drop further down runs for such a database.
            Version versionb;
            // A stored string that does not parse counts as older than every version.
            if (!Version.TryParse(versionbase, out versionb))
                versionb = new Version();

            // Detects a test build: the stored version has the form Annee.0.0.x and the running
            // build is at least Annee.0.1.0. Example with Annee 2017: stored 2017.0.0.5 and
            // running 2017.1.0.0 match, so the database file is deleted.
            if (versionbase.StartsWith(Etat.Annee + ".0.0.") && (Assembly.GetEntryAssembly().GetName().Version >= new Version(Etat.Annee + ".0.1.0")))
            {
                //suppression base arcanh
                MessageEnc.MessageError("Version de test détectée", "La base de données en cours a été générée avec une version de test.\nLes données vont être supprimées afin de ne pas interférées avec la version officielle.");
               
                // The database is closed first, because File.Delete throws on a file that is still
                // in use.
                Etat.BaseArcanh.FermetureBase();

                File.Delete(Etat.Ficher_BDD_Arcanh);

                // Stores Etat.VersionProduit and returns at once, skipping the later checks.
                // Patcher then overwrites the stored version with the running assembly version.
                _srvParam.EnregistrerVersionLogiciel(Etat.VersionProduit);
                return true;
            }

            //Patch pour les maj des archives
            if ((WindowsIdentity.GetCurrent().Name.ToUpper().StartsWith("QUATEVIA")) && (versionbase.StartsWith(Etat.Annee + ".0.0.")) && (versionb < Assembly.GetEntryAssembly().GetName().Version))
            {
                // Reached only when the previous branch did not fire, so the running build is
                // below Annee.0.1.0. Example: stored 2017.0.0.3 and running 2017.0.0.7, on a
                // Windows account whose upper-cased, domain-qualified name starts with the literal
                // prefix.
                MessageEnc.MessageError("Mise à jour en version " + Assembly.GetEntryAssembly().GetName().Version + " pour RECETTE ENC", "\nMaj des listes + suppression des correspondances\nPrise en compte du dernier modèle\n\nBon test les zamis !");
                this.SupprimerListeSAPourMAJ();

                //base témoin
                Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS CORRESP_AA_NA;");
                // The results of the CORRESP_AA_NA and DATA_STREAM drops are not checked, but a
                // failed drop of ANCIEN_CODE_SA aborts with an exception.
                if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  ANCIEN_CODE_SA;"))
                {
                    throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "ANCIEN_CODE_SA"));
                }

                Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS DATA_STREAM;");
                // Removes the temporary model once the table drops are done.
                _ClasseurBaseSrv.SupprimerModeleTemporaire();
            }

            /*
             * Reprise de la liste Sac Mco
             */
            if (versionb < new Version(VERSION_2017_2_0))
            {
                // Runs for any stored version below 2017.2.0.1, including an unparsable one, and
                // independently of the previous branch. The table may therefore already be gone,
                // and IF EXISTS keeps that case from failing.
                if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS liste_SAC_MCO;"))
                {
                    throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "liste_SAC_MCO"));
                }


            }

            return true;
        }

        /// <summary>
        /// Drops the list tables one by one, and the first drop that reports failure throws. Tables
        /// dropped before that point are not restored here. Because of IF EXISTS, absent tables are
        /// not errors, so the method can run again over a partly cleared database.
        /// </summary>
        private void SupprimerListeSAPourMAJ()
        {
            //il s'agit sous -tables lien
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  liste_SAMT;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "liste_SAMT"));
            }
            //new MET
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_SAMT_MET;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_SAMT_MET"));
            }


            //new PRR
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_SAMT_PRR;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_SAMT_PRR"));
            }
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  liste_SAC_SSR;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "liste_SAC_SSR"));
            }
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  liste_SAC_MCO;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "liste_SAC_MCO"));
            }


            //new SAC PSY
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_INTERVENANT;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_INTERVENANT"));
            }
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_PLATEAU_PSY;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_PLATEAU_PSY"));
            }
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_SAC_PSY;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_SAC_PSY"));
            }

            //new sambu
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_SAMBU;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_SAMBU"));
            }

            //nouvelle sous table dédiée MCO
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS LISTE_ACTSPE_MCO;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_ACTSPE_MCO"));
            }
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS LISTE_ACTSPE_MCO_SMUR;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_ACTSPE_MCO_SMUR"));
            }
            
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_ACTSPE_SSR;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_ACTSPE_SSR"));
            }
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_ACTSPE_PSY;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_ACTSPE_PSY"));
            }


            //new mig
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS LISTE_MIG_SSR;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_MIG_SSR"));
            }

            //new consult
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_Consult;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_Consult"));
            }
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_LGG;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_LGG"));
            }//new LM
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_LM;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_LM"));
            }
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_Structure;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_Structure"));
            }
            //new
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_ActSubs;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_ActSubs"));
            }
            if (!Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_BudgetsAnnexes;"))
            {
                throw new Exception(String.Format(MessageErreur.ERR_DROP_TABLE, "LISTE_BudgetsAnnexes"));
            }



          
        }

        
        /// <summary>
        /// Mise à jour du classeur (aucune reprise à effectuer)
        /// </summary>
        /// <param name="etabSpecifique"></param>
        /// <returns></returns>
        public bool PatcherClasseur(EtablissementBase etabSpecifique)
        {
            try
            {
                // Nothing is migrated: the method returns true, and the finally block still closes
                // the model workbook.
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                this.FermerClasseurModele();
            }
        }

        }
    }
