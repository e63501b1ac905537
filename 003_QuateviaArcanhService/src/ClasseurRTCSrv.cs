/*
 * Builds the RTC workbook from the template workbook and moves entered data in and out of it.
 * `GenererClasseur` loads the template, and `InitVariables` registers each sheet as a `FeuilleARC`
 * and loads the lists of sections (SA) that drive the layout. The `Generer_*` methods then show,
 * hide and recopy template columns and rows so that each block holds only this establishment's
 * sections, after which saved flat files are imported back. `Importer` dispatches to flat-text,
 * other-workbook, DGFIP-ledger and two-step TIC imports; `ControlerSA_TIC` must run before
 * `ImporterTIC` because it opens `_classeurTIC` and fills the code-to-column maps that
 * `ImporterTIC` reads. Nearly every public entry point takes the workbook-set lock when it is not
 * already held and releases it in a `finally` block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.ArcanhBase.Common;
using SpreadsheetGear;
using System.Globalization;
using Quatevia.Arcanh.Service;
using Quatevia.Arcanh.Domaine;
using System.IO;
using System.Data;


namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// Most members index `FeuillesARC` by sheet name and read the SA lists, so `InitVariables` has
    /// to have run on the current `_workbook` before any generation, control or import method is
    /// called.
    /// </summary>
    public class ClasseurRTCSrv : ClasseurBaseSrv
    {
        #region "Déclarations Variables"

        //Liste des feuilles RTC génériques
        public const string F_IDENT = "Identification";
        /// <summary>
        /// These names double as tab names in the template and as keys of `FeuillesARC`;
        /// `InitFeuilleRTC` looks each one up in `_workbook.Sheets`, so a renamed tab makes
        /// `InitVariables` fail for the whole workbook.
        /// </summary>
        public const string F_CRP = "CRP";
        public const string F_CN = "CN";
        public const string F_CN_CPTE = "cpte_CN";
        public const string F_C_IND = "C_ind";
        public const string F_ETPR = "ETPR";
        public const string F_CLE_UO = "cle_UO";
        public const string F_CTRL_SAISIE = "Contrôle saisie RTC";
        public const string F_PRODUITS_SA= "Produits par SA";
        public const string F_SCU_DA = "SCU_DA";
        public const string F_SCU_SMUR = "SCU_SMUR";
        public const string F_LGG_SAMT = "LGG sur SAMT";

        //Liste des colonnes
        public const string C_SAC_MCO = "SAC_MCO";
        /// <summary>
        /// Block keys: each one is a key of `FeuilleARC.PlageCols` or `PlageLignes`, and the
        /// `Gerer*CodesFixes` methods also compare it with the text of the sheet's type cell, so
        /// the template must carry exactly these strings.
        /// </summary>
        public const string C_SAC_MCO_SCU = "SAC_MCO_SCU";
        public const string C_CONSULT_MCO = "CONSULT_MCO";
        public const string C_SAC_SSR = "SAC_SSR";
        public const string C_CONSULT_SSR = "CONSULT_SSR";
        public const string C_SAC_PSY = "SAC_PSY";
        public const string C_CONSULT_PSY = "CONSULT_PSY";
        public const string C_PLATEAU_PSY = "PLATEAU_PSY";
        public const string C_SAMT_INT = "SAMT_INT";
        public const string C_SAMT_ST = "SAMT_ST";
        public const string C_SAMT_DEF_old = "SAMT_DEF";
        public const string C_SAMT_DEF_URG = "DEF_SAMTURG";
        public const string C_SAMT_DEF_RDTH = "DEF_SAMTRDTH";
        public const string C_SAMT_DEF_DIA = "DEF_SAMTDIA";
        public const string C_ACTSPE_MCO = "ACTSPE_MCO";
        public const string C_ACTSPE_MCO_SANSIMPUT = "ACTSPE_MCOsans-imput";
        public const string C_ACTSPE_SMUR = "ACTSPE_MCO_SMUR";
        public const string C_ACTSPE_SSR = "ACTSPE_SSR";
        public const string C_ACTSPE_SSR_SANSIMPUT = "ACTSPE_SSRsans-imput";
        public const string C_ACTSPE_PSY = "ACTSPE_PSY";
        public const string C_ACT_EXT = "ACTEXT";
        public const string C_HAD = "HAD";
        public const string C_LGG_PARAM = "LGG_PARAM";
        public const string C_LGG = "LGG";
        public const string C_LM = "LM";
        public const string C_CRPA = "CRPA";
        /// <summary>
        /// `Generer_CN` searches the CN sheets for this text; the row where it is found receives a
        /// 1 or 0 flag above each LGG, LM and LGG_PARAM column.
        /// </summary>
        public const string C_LIG_PARAM = "LIG_PARAM";

        //Code SA 
        public const string C_SA_CONSULT_SSR = "93472";

        //code SA est spécifique RTC
        public const string C_SA_CRPA_HGHT = "CRPA_HGHT";

        /// <summary>
        /// Compared with the upper-cased `LibOfficiel.InfoRTC` of activity sections, so the case of
        /// the stored label does not matter; a match moves the section into one of the "sans
        /// imputation" lists.
        /// </summary>
        public const string C_INFO_LIB_OFF_IMPUTATION_SA = "IMPUTATIONS SUR LES SA CONSOMMATRICES";
        #endregion

        #region "Variables Globale"

        /// <summary>
        /// Opened by `ControlerSA_TIC` and read again by `ImporterTIC`, which does not open it
        /// itself, so the TIC control step has to come first on the same instance.
        /// </summary>
        protected SpreadsheetGear.IWorkbook _classeurTIC;

        /// <summary>
        /// Code-to-column map of the CN sheet in use (CN or cpte_CN), filled by `ControlerSA_TIC`
        /// and passed to the importer by `ImporterTIC`.
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, int> _listeSA_CN;
        /// <summary>
        /// Account-code-to-row map of the same CN sheet; `ImporterTIC` checks each TIC account
        /// against it and hands it to the flat-file importer.
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, int> _listeCpte_CN;

        /// <summary>
        /// Flat-file importer and exporter, built with the RTC patcher; its template reference is
        /// set again in `ExporterDonneesSaisies` before exporting.
        /// </summary>
        private ImportFichierClasseurSrv _importSrv;

        //SAMT Interne / Sous-traitée
        private List<SABase> _listeSAMT_INT = new List<SABase>();
        /// <summary>
        /// Filled by `InitVariables` with the SAMT that are neither urgent, dialysis nor
        /// radiotherapy; each SAMT lands in only one of the five SAMT lists.
        /// </summary>
        private List<SABase> _listeSAMT_ST = new List<SABase>();

        //sacs MCO
        private List<SABase> _listeSacMCOBase;
        /// <summary>
        /// Subset of `_listeSacMCOBase` chosen by code prefix in `InitVariables`; only
        /// `Generer_SCU_DA` lays it out.
        /// </summary>
        private List<SABase> _listeSacMCO_SCUBase;

        // Saamt urgence
        private List<SABase> _listeSAMT_DEF_URG = new List<SABase>();
        /// <summary>
        /// Like `_listeSAMT_DEF_URG`, these are cleared and refilled by each `InitVariables` call.
        /// </summary>
        private List<SABase> _listeSAMT_DEF_RDTH = new List<SABase>();
        private List<SABase> _listeSAMT_DEF_DIA = new List<SABase>();

        //sacs SSR
        private List<SABase> _listeSacSSRBase;

        //sacs Psy
        private List<SABase> _listeSacPSYBase;

        //Consult Psy
        private List<SABase> _listeSambuPSYBase;

        //Plateau au Psy
        private List<SABase> _listeplateauxPSYBase;
        
        //Actspé PSY
        private List<SABase> _listeActSpecPSY = new SABAseSrv(SABase.enumTypeSA.ACTSPE_PSY).ObtenirLesSA();

        //Actspé SSR
        private List<SABase> _listeActSpecSSR;
        /// <summary>
        /// MIG SSR sections whose official label carries the imputation text; those with an empty
        /// label go to `_listeActSpecSSR` instead, and any other label puts a section in neither
        /// list.
        /// </summary>
        private List<SABase> _listeActSpec_MIGSSR_SansImput;

        //Consult SSR
        private List<SABase> _listeConsultSSR;

        //conslts MCO et EXT
        private List<SABase> _listeConsult = new List<SABase>();

        //HAD
        private List<SABase> _listeActSubs = new SABAseSrv(SABase.enumTypeSA.ActSubs).ObtenirLesSA();

        //Structure générales
        private List<SABase> _listeStr = new SABAseSrv(SABase.enumTypeSA.Structure).ObtenirLesSA();

        //Budget
        private List<SABase> _listeActSpecMCO;
        private List<SABase> _listeActSpecMCOSansImput;
        private List<SABase> _listeActSpecMCO_SMUR;
                
        /// <summary>
        /// Loaded once, when the instance is built; `InitVariables` appends the `CRPA_HGHT` code
        /// only if it is absent, so repeated calls add at most one entry.
        /// </summary>
        private List<SABase> _listeBudget = new SABAseSrv(SABase.enumTypeSA.BudgetsAnnexes).ObtenirLesSA();

        /// <summary>
        /// Typage of the current establishment, read in `InitVariables`; `Generer_CN` turns it into
        /// the mode texts written above the LGG columns, and it may be null.
        /// </summary>
        private LGG_Typage _lgg_Typage;
        /// <summary>
        /// The same typage as a list of sections, used both for the LGG_PARAM columns (CN, ETPR)
        /// and the LGG_PARAM rows (C_ind, LGG sur SAMT).
        /// </summary>
        private List<SABase> _listeLGG_Typage;

        //LGG
        public Dictionary<string,FeuilleARC> FeuillesARC = new Dictionary<string,FeuilleARC>();

        /// <summary>
        /// Loaded at construction and not reloaded by `InitVariables`, unlike the SAC and SAMT
        /// lists.
        /// </summary>
        private List<SABase> _listeLGG = new SABAseSrv(SABase.enumTypeSA.LGG).ObtenirLesSA();

        //LM 
        private LM_Typage _lm_Typage;

        /// <summary>
        /// Also loaded once at construction; the LM columns of CN and ETPR and the LM rows of C_ind
        /// are matched against it.
        /// </summary>
        private List<SABase> _listeLM = new SABAseSrv(SABase.enumTypeSA.LM).ObtenirLesSA(); 

        /// <summary>
        /// Records one activity entry per import in `Importer`, with success meaning no blocking
        /// error in the report.
        /// </summary>
        private ActiviteLogicielSrv _actLogSrv = new ActiviteLogicielSrv();

        /// <summary>
        /// Account code, then section code, to summed TIC amount. `ImporterTIC` rebuilds it on each
        /// run and writes each non-zero pair as one flat-file line.
        /// </summary>
        protected Dictionary<string, Dictionary<string, double>> _Montant_CPTE_SA = new Dictionary<string, Dictionary<string, double>>();
        /// <summary>
        /// Normalised section code to the TIC column indexes that feed it, joined by ';'. Example:
        /// TIC codes "ab" in column 8 and "AB;" in column 12 both normalise to "AB", giving the
        /// value "8;12".
        /// </summary>
        protected Dictionary<string, string> _lst_SAFORMAT_CN = new Dictionary<string, string>();

        /// <summary>
        /// Static, so it is shared by every instance, including the temporary source instance in
        /// `ImporterClasseur`; `GenererClasseur` refreshes it from `Etat`, while
        /// `ExporterDonneesSaisies` only fills it when it is null.
        /// </summary>
        private static Quatevia.ArcanhBase.Domaine.EtablissementBase _etab = Etat.Etablissement;

        #endregion

        #region "Constructeurs d'instance"

        /// <summary>
        /// Does not load a workbook: `_workbook` has to be assigned, by `GenererClasseur` or
        /// directly as `ImporterClasseur` does, before `InitVariables` or any sheet method runs.
        /// </summary>
        public ClasseurRTCSrv()
        {
            // The importer gets its own reference to the shared template workbook so it can
            // compare imports with the template layout.
            _importSrv = new ImportFichierClasseurSrv(new PatcheurRTCSrv());
            _importSrv.WorkbookModele = ClasseurBaseSrv.WorkbookModele;
        }

        #endregion

        #region "Propriétés générales"

        /// <summary>
        /// Sheets missing from `FeuillesARC` return false rather than throwing; registered sheets
        /// qualify only when they have an import code column (index above 0).
        /// </summary>
        public override bool BoutonImporterActif
        {
            get
            {
                if (!this.FeuillesARC.ContainsKey(_workbook.ActiveSheet.Name)) { return false; }
                return this.FeuillesARC[_workbook.ActiveSheet.Name].ColCodeImport > 0;
            }
        }

        /// <summary>
        /// The DGFIP import writes into the active sheet through `Importer("TEXT")`, so it is
        /// offered only while CRP is the active sheet.
        /// </summary>
        public override bool BoutonImporterDGFIPActif_RTC
        {
            get
            {
                return _workbook.ActiveSheet.Name == F_CRP;
            }
        }

        /// <summary>
        /// Same registration guard as `BoutonImporterActif`; unregistered sheets return false
        /// before the Identification exception below is checked.
        /// </summary>
        public override bool BoutonSupprimerActif
        {
            get
            {
                if (!this.FeuillesARC.ContainsKey(_workbook.ActiveSheet.Name)) { return false; }
                // Identification's entries (the contact e-mails) can be wiped too.
                return this.FeuillesARC[_workbook.ActiveSheet.Name].ColCodeImport > 0 || _workbook.ActiveSheet.Name == F_IDENT;
            }
        }

        /// <summary>
        /// Rebuilds all per-workbook state: the sheet registry, then the SAC, SAMT, activity,
        /// consultation and typage lists. It unprotects every sheet and leaves them unprotected, so
        /// callers protect again afterwards (`GenererClasseur` and `ImporterClasseur` do). The SCU
        /// subset below keeps only SAC MCO whose typed code starts with one of the listed prefixes;
        /// it is a filtered copy, so the full list is unchanged. Any failure is wrapped as
        /// `InitVariables`.
        /// </summary>
        public void InitVariables()
        {
            // Records whether this call took the lock, so that a lock held by the caller (as in
            // `GenererClasseur`) is not released here.
            bool getLock = false;

            try
            {
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); getLock = true; }

                // The generation methods rewrite protected cells and hide columns, so protection
                // is lifted before anything else.
                ProtegeTout(_workbook, false);

                // A fresh dictionary is needed because `InitFeuilleRTC` uses `Add`, which would
                // throw on the second call for an already-registered name.
                FeuillesARC = new Dictionary<string,FeuilleARC>();
                InitFeuilleRTC(F_IDENT);
                InitFeuilleRTC(F_CRP);
                InitFeuilleRTC(F_CN);
                InitFeuilleRTC(F_CN_CPTE);
                InitFeuilleRTC(F_C_IND);
                InitFeuilleRTC(F_ETPR);
                InitFeuilleRTC(F_CLE_UO);
                InitFeuilleRTC(F_CTRL_SAISIE);
                InitFeuilleRTC(F_PRODUITS_SA);
                InitFeuilleRTC(F_SCU_DA);
                InitFeuilleRTC(F_SCU_SMUR);
                InitFeuilleRTC(F_LGG_SAMT);
                
                // SAC, SAMBU and plateau services return their own types; `Convertir` with
                // `ConvertirEnSABase` maps each list to `SABase` so the generic column methods can
                // use it.
                _listeSacMCOBase = new SAC_MCOSrv().ObtenirLesSAC().Convertir<SABase>(SABAseSrv.ConvertirEnSABase);                
                _listeSacSSRBase = new SAC_SSRSrv().ObtenirLesSAStd().Convertir<SABase>(SABAseSrv.ConvertirEnSABase);                
                _listeSacPSYBase = new SAC_PSYSrv().ObtenirLesSAStd().Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                _listeSambuPSYBase = new SAMBU_PSYSrv().ObtenirLesSAStd().Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                _listeplateauxPSYBase = new Plateau_PSYSrv().ObtenirLesSAStd().Convertir<SABase>(SABAseSrv.ConvertirEnSABase);

                //sac scu MCO
                _listeSacMCO_SCUBase = _listeSacMCOBase.FindAll(delegate(SABase o) { return o.CodeSASaisi.StartsWith("9333") || o.CodeSASaisi.StartsWith("93415") || o.CodeSASaisi.StartsWith("934141") || o.CodeSASaisi.StartsWith("934231")
                                                            || o.CodeSASaisi.StartsWith("934142") || o.CodeSASaisi.StartsWith("934232") || o.CodeSASaisi.StartsWith("9333"); });

                // Saamt urgence
                var listeSaamt = new SAMT_Srv().ObtenirLesSAMT();

                // Each SAMT goes into exactly one list, tested in order urgence, dialyse,
                // radiothérapie. Only the remaining ones are split by internal or subcontracted
                // mode, so an urgent subcontracted SAMT lands in DEF_URG. The lists are emptied
                // first, so a second call on the same instance does not add each SAMT again.
                _listeSAMT_INT.Clear(); _listeSAMT_ST.Clear(); _listeSAMT_DEF_URG.Clear(); _listeSAMT_DEF_RDTH.Clear(); _listeSAMT_DEF_DIA.Clear();
                foreach (Domaine.SAMT sa in listeSaamt)
                {
                    if (sa.EstUrgence == true)
                    {
                        _listeSAMT_DEF_URG.Add(sa);
                    }
                    else if (sa.EstDialyse == true)
                    {
                        _listeSAMT_DEF_DIA.Add(sa);
                    }
                    else if (sa.EstRadioTherapie == true)
                    {
                        _listeSAMT_DEF_RDTH.Add(sa);
                    }
                    else
                    {
                        // Any `ModeSAMT` other than `Interne` goes to the subcontracted list.
                        if (sa.ModeSAMT == SAMT.EnumModeSAMT.Interne)
                        {
                            _listeSAMT_INT.Add(sa);
                        }
                        else
                        {
                            _listeSAMT_ST.Add(sa);
                        }
                    }

                }

                //act MCO
                _listeActSpecMCO = new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO).ObtenirLesSA();
                // Same predicate in `FindAll` and `RemoveAll`, so matching sections move rather
                // than being copied: with ten ACTSPE_MCO sections of which three carry the
                // imputation label, the SansImput list gets three and the main list keeps seven,
                // both in their original order.
                _listeActSpecMCOSansImput = _listeActSpecMCO.FindAll(delegate(SABase o) { return o.LibOfficiel.InfoRTC.ToUpper() == C_INFO_LIB_OFF_IMPUTATION_SA; });
                _listeActSpecMCO.RemoveAll(delegate(SABase o) { return o.LibOfficiel.InfoRTC.ToUpper() == C_INFO_LIB_OFF_IMPUTATION_SA; });
                // SMUR activity sections are a separate list; `Generer_SCU_SMUR` lays this list
                // out six times.
                _listeActSpecMCO_SMUR = new ActSpe_SMURSrv().ObtenirLesSAStd().Convertir<SABase>(SABAseSrv.ConvertirEnSABase);

                //Act SSR 
                _listeActSpecSSR = new ActSpe_SSRSrv().ObtenirLesSAStd().Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                // Read once and split twice: empty `InfoRTC` joins the SSR activity list here, and
                // the imputation label is selected further down.
                List<SABase> listeActSSR = new SABAseSrv(SABase.enumTypeSA.MIG_SSR).ObtenirLesSA();
                _listeActSpecSSR.AddRange(listeActSSR.FindAll(delegate(SABase o) { return o.LibOfficiel.InfoRTC.ToUpper() == ""; }));

                // SAMT plateaux are appended after the MIG SSR ones, so they come last in the
                // ACTSPE_SSR block and in its info rows on CN.
                _listeActSpecSSR.AddRange(new SAMTPlateauxSrv().ObtenirLesSAStd());
                
                _listeActSpec_MIGSSR_SansImput = listeActSSR.FindAll(delegate(SABase o) { return o.LibOfficiel.InfoRTC.ToUpper() == C_INFO_LIB_OFF_IMPUTATION_SA; });

                // Replaces the empty list from the field initializer; the same list serves both
                // the CONSULT_MCO and ACTEXT blocks.
                _listeConsult = new SABAseSrv(SABase.enumTypeSA.Consult).ObtenirLesSA();

                //consult SSR filtré
                _listeConsultSSR = _listeConsult.FindAll(o => o.CodeSASaisi.StartsWith(C_SA_CONSULT_SSR));

                // Both typages are read for the establishment currently in `Etat`, not for the
                // static `_etab`.
                LGG_TypageSrv lgg_typageSrv = new LGG_TypageSrv();
                _lgg_Typage = lgg_typageSrv.ObtenirLGG_Typage(Etat.Etablissement.Id);
                _listeLGG_Typage = lgg_typageSrv.TransformerEnListeSABase(_lgg_Typage);

                LM_TypageSrv lm_typageSrv = new LM_TypageSrv();
                _lm_Typage = lm_typageSrv.ObtenirLM_Typage(Etat.Etablissement.Id);

                //code SA est spécifique RTC, ajouté une seule fois quand InitVariables est rappelé
                if (!_listeBudget.Exists(o => o.CodeSASaisi == C_SA_CRPA_HGHT)) { _listeBudget.Add(new SABase(C_SA_CRPA_HGHT,"","")); }
            }
            catch (Exception ex)
            {
                // Wraps the first failure, such as a missing tab in `InitFeuilleRTC`, with the
                // method name; the `finally` still returns a lock taken here.
                throw new ArcanhException(ex, "InitVariables");
            }
            finally
            {
                // The `HasLock` check avoids releasing a lock that something inside the `try` has
                // already given back.
                if (getLock == true && _workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
        }

        /// <summary>
        /// Wraps one tab of `_workbook` in a `FeuilleARC` and registers it under its tab name;
        /// `Add` throws for a name already present, which `InitVariables` avoids by recreating the
        /// dictionary.
        /// </summary>
        private void InitFeuilleRTC(string nomOnglet)
        {
            try
            {
                FeuilleARC feuille = new FeuilleARC((IWorksheet)_workbook.Sheets[nomOnglet]);
                this.FeuillesARC.Add(nomOnglet, feuille);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "InitFeuilleRTC");
            }
        }

        #endregion

        #region "Méthodes contextuelles"

        /// <summary>
        /// Full generation: load the template into `_workbook`, lock and unprotect it, run
        /// `InitVariables`, drop obsolete tabs and lay out each sheet for the establishment. It
        /// then protects the sheets again, re-imports the flat files saved in the establishment
        /// working folder, purges old files and restores tab display. The lock is held from loading
        /// to the end and released in `finally` whenever it is held.
        /// </summary>
        public override SpreadsheetGear.IWorkbook GenererClasseur(Quatevia.ArcanhBase.Service.RoutineProgression _progression)
        {
            // `_etab` is static and may still hold another establishment from an earlier run, so
            // it is refreshed before any `Generer_*` method reads it.
            _etab = Etat.Etablissement;

            try
            {
                //Charge le modèle
                this._workbook = ChargerClasseurPourGeneration();
                // Taken here without a flag, so the `finally` releases it whenever it is held,
                // including after a failure.
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }

                this.ProtegeTout(_workbook, false);

                // Must follow the assignment of `_workbook`, since it registers that workbook's
                // tabs; it finds the lock already held and so leaves it in place.
                this.InitVariables();
                                                
                //Supprimme les feuilles obsolètes
                if (_workbook.Worksheets["Evolutions techniques"] != null) { _workbook.Worksheets["Evolutions techniques"].Delete(); }
                // Each deletion is guarded by a null check, so a template without these tabs is
                // accepted.
                if (_workbook.Worksheets["fichRTC"] != null) { _workbook.Worksheets["fichRTC"].Delete(); }
                if (_workbook.Worksheets["param"] != null) { _workbook.Worksheets["param"].Delete(); }

                //Onglet Identification
                Generer_Ident();
                //Onglet CN
                this.Generer_CN(F_CN);
                // Both CN variants are laid out, and the next lines decide which one the user
                // sees.
                this.Generer_CN(F_CN_CPTE);

                string nomOngletRempli = F_CN;
                string nomOngletVide = F_CN_CPTE;
                // Example: with `MontantParCpte` true, cpte_CN becomes visible and CN is hidden
                // with its entry range cleared; with false it is the reverse.
                if (Etat.Etablissement.MontantParCpte == true) { nomOngletRempli = F_CN_CPTE; nomOngletVide = F_CN; }
                _workbook.Worksheets[nomOngletRempli].Visible = SheetVisibility.Visible;
                _workbook.Worksheets[nomOngletVide].Visible = SheetVisibility.Hidden;
                // Clears the entry zone of the hidden variant, so no stale amount remains in a
                // sheet the user can no longer see.
                SupprimerDonneesSaisisables(_workbook.Worksheets[nomOngletVide].Range[FeuillesARC[nomOngletVide].TabLigneDeb, FeuillesARC[nomOngletVide].TabColDeb, FeuillesARC[nomOngletVide].TabLigneFin, FeuillesARC[nomOngletVide].TabColFin]);
                
                //Onglet C ind
                Generer_C_Ind();
                //Onglet ETPR
                Generer_ETPR();
                //Onglet Clé_UO
                Generer_Cle_UO();
                //Onglet Produit par SA
                Generer_ProduitParSA();
                //Onglet LGG sur SAMT
                Generer_LGGSurSAMT();
                //Onglet SCU_DA
                Generer_SCU_DA();
                //Onglet SCU_SMUR
                Generer_SCU_SMUR();

                // Shows or hides the OPTION_CPTE rows of the control sheet; Identification got the
                // same treatment in `Generer_Ident`.
                GererMasquageLigneOptionParCompte(FeuillesARC[F_CTRL_SAISIE]);

                //Positionne automatiquement les cellules saisissables 
                PositionneAuto((IWorksheet)_workbook.Sheets[F_IDENT], 7, 0);
                
                // The version text is read from the generated workbook before it is protected.
                _versionClasseurCharge = ClasseurBaseSrv.GetVersionClasseurTexte(_workbook);
                this.ProtegeTout(_workbook, true);
                                
                // import des fichier plats existants
                Quatevia.ArcanhBase.Service.ImportFichier.dsControle dsRapport = new Quatevia.ArcanhBase.Service.ImportFichier.dsControle();
                // The last argument is false: the flat files are merged into the freshly generated
                // sheets without clearing them first; only visible sheets with a matching
                // `Onglet_<name>.txt` file are touched.
                this.ImportToutFicherPlat(Etat.CheminTravailEtab, ref dsRapport, false);

                ClasseurBaseSrv.PurgerFichiersAnciens(Etat.CheminTravailEtab, "", 0);

                ReappliquerInfosAffichageOnglet();
            }
            //On catche les erreurs non-gérées
            catch (ArcanhException ex) { throw ex; }
            catch (Exception ex) { throw new ArcanhException(ex, "GenererClasseur"); }
            finally
            {
                // If the template failed to load, `_workbook` may be null or still the previous
                // workbook; the null check only guards the first case.
                if (_workbook != null && _workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
            
            return _workbook;
        }

        /// <summary>
        /// Runs `ControlerDonneesSaisisables` on the entry range of each registered sheet that has
        /// an end column, then stamps the save time in E9 of Identification. The result is false as
        /// soon as one sheet fails; the stamp is written either way. Protection is put back in the
        /// `finally` even when the control throws.
        /// </summary>
        public override bool ControleDonneesAvantEnregistrement()
        {
            bool resControle = true;
            // Only used to build the stamp below, in day-month-year hours:minutes form; the
            // leading apostrophe makes the cell store it as text.
            DateTime dateModifClassSauv = DateTime.MinValue;

            try
            {
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }
                this.ProtegeTout(_workbook, false);

                //On consolide les onglets pour voir si un ulitisateur à crée un fichier erroné
                foreach (IWorksheet sheet in _workbook.Sheets)
                {
                    // Once `resControle` is false, the remaining sheets are iterated but not
                    // checked, so only the first failing sheet is controlled and reported.
                    if (resControle == true && FeuillesARC.ContainsKey(sheet.Name))
                    {
                        //feuille saisissable
                        FeuilleARC feuilleARC = FeuillesARC[sheet.Name];

                        // Sheets without an entry table (end column 0) are skipped.
                        if (feuilleARC.TabColFin > 0)
                        {
                            resControle = ControlerDonneesSaisisables(feuilleARC, sheet.Range[feuilleARC.TabLigneDeb, feuilleARC.TabColDeb, feuilleARC.TabLigneFin, feuilleARC.TabColFin]);
                        }
                    }
                }

                //On enregistre la date de modification du classeur'
                dateModifClassSauv = DateTime.Now;
                ((IWorksheet)_workbook.Sheets["Identification"]).Cells["E9"].Formula = "'" + dateModifClassSauv.ToString("dd-MM-yyyy HH:mm");
                               
            }
            //On catche les erreurs non-gérées
            catch (Exception ex) { throw ex; }
            finally
            {
                // A refused entry throws: the sheets are protected again all the same, so the
                // workbook view keeps its locked cells.
                this.ProtegeTout(_workbook, true);
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
                        
            return resControle;
        }

        /// <summary>
        /// No post-save work for RTC; success is reported unconditionally.
        /// </summary>
        public override bool TraitementsApresEnregistrement()
        {
            return true;
        }

        /// <summary>
        /// Clears the entry range of whichever sheet is active, so callers select the sheet first
        /// (`ImporterTIC` and `ImportToutFicherPlat` do). An active sheet not in `FeuillesARC`
        /// fails on the lookup and is rethrown as an `ArcanhException`. The return value is true
        /// whenever no exception escapes.
        /// </summary>
        public override bool SupprimerDonneesFeuille()
        {
            bool res = true;
            bool getLock = false;

            try
            {
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); getLock = true; }

                //Onglet actif dans Excel
                IWorksheet sheet = (IWorksheet)_workbook.ActiveSheet;
                FeuilleARC feuilleARC = FeuillesARC[sheet.Name];

                this.SupprimerDonneesSaisisables(sheet.Range[feuilleARC.TabLigneDeb, feuilleARC.TabColDeb, feuilleARC.TabLigneFin, feuilleARC.TabColFin]);

            }
            //On catche les erreurs non-gérées
            catch (Exception ex) { throw new ArcanhException(ex, "SupprimerDonneesFeuille"); }
            finally
            {
                if (getLock == true && _workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }

            return res;
        }

        /// <summary>
        /// Méthode controlant la saisie d'adresse e-mail valide
        /// </summary>
        /// <returns>Retourne True si l'adresse e-mail est valide, sinon retourne False</returns>
        public bool ControlerAdresseEmail()
        {
            // Set only when this call takes the lock, so a caller's lock survives the `finally`.
            bool getLock = false;

            try
            {
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); getLock = true; }
                IWorksheet sheetIdent = (IWorksheet)_workbook.Sheets[F_IDENT];
                bool res = false;

                // E15, F15 and G15 are tested independently and the only test is the presence of
                // '@'. Example: E15 and F15 empty and "a@b" in G15 gives true; "ab" in all three
                // gives false.
                if (!string.IsNullOrEmpty(sheetIdent.Cells["E15"].Text) && sheetIdent.Cells["E15"].Text.Contains("@")) { res = true; }
                if (!string.IsNullOrEmpty(sheetIdent.Cells["F15"].Text) && sheetIdent.Cells["F15"].Text.Contains("@")) { res = true; }
                if (!string.IsNullOrEmpty(sheetIdent.Cells["G15"].Text) && sheetIdent.Cells["G15"].Text.Contains("@")) { res = true; }

                // Returning inside the `try` still runs the `finally`, so the lock taken above is
                // released.
                return res;
            }
            //On catche les erreurs non-gérées
            catch (Exception ex) { throw new ArcanhException(ex, "ControlerAdresseEmail"); }
            finally
            {
                if (getLock == true && _workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
        }

        #endregion
        
        #region "Méthodes génératives des feuilles START"

        /// <summary>
        /// Writes FINESS, company name and status text into E5–E7 and OUI or NON into E20, then
        /// shows or hides the OPTION_CPTE rows. A status outside the four cases leaves E7 as the
        /// template has it.
        /// </summary>
        private void Generer_Ident()
        {
            try
            {
                IWorksheet identSheet = (IWorksheet)_workbook.Sheets[F_IDENT];

                //Code FINESS
                identSheet.Cells["E5"].Value = Etat.Etablissement.Finess;
                //RAISON SOCIALE
                identSheet.Cells["E6"].Value = Etat.Etablissement.RaisonSociale;
                //Statut Etat
                string cel = "E7";
                // The status is read from the static `_etab`, which `GenererClasseur` refreshes
                // just before this runs, while the other cells read `Etat.Etablissement` directly.
                if (_etab.StatutEtab == Quatevia.ArcanhBase.Domaine.EtablissementBase.EnumStatutEtab.EXDGDAF_PNL)
                    identSheet.Cells[cel].Value = "Privé non lucratif ex-DG / DAF";
                else if (_etab.StatutEtab == Quatevia.ArcanhBase.Domaine.EtablissementBase.EnumStatutEtab.EXDGDAF_Public)
                    identSheet.Cells[cel].Value = "Public ex-DG / DAF";
                else if (_etab.StatutEtab == Quatevia.ArcanhBase.Domaine.EtablissementBase.EnumStatutEtab.EXOQN_PL)
                    identSheet.Cells[cel].Value = "Privé lucratif ex-OQN / OQN";
                else if (_etab.StatutEtab == Quatevia.ArcanhBase.Domaine.EtablissementBase.EnumStatutEtab.EXOQN_PNL)
                    identSheet.Cells[cel].Value = "Privé non lucratif ex-OQN / OQN";

                //Montant par cpte
                if (Etat.Etablissement.MontantParCpte == true)
                {
                    // E20 holds the per-account choice shown to the user; the sheet visibility and
                    // option rows are driven from the same flag elsewhere.
                    identSheet.Cells["E20"].Value = "OUI";
                }
                else if (Etat.Etablissement.MontantParCpte == false)
                {
                    identSheet.Cells["E20"].Value = "NON";
                }

                GererMasquageLigneOptionParCompte(FeuillesARC[F_IDENT]);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Generer_Ident");
            }
        }

        /// <summary>
        /// Lays out one CN variant; called for CN and for cpte_CN. Fixed-code blocks (LGG,
        /// LGG_PARAM, LM, consultations, budgets) keep only the template columns whose code the
        /// establishment uses. Variable blocks are rebuilt from the SA lists, and most of them also
        /// get label, root, suffix, type and mode in rows 5 to 9 (zero-based).
        /// </summary>
        private void Generer_CN(string nomOnglet)
        {
            try
            {

                IWorksheet cnSheet = (IWorksheet)_workbook.Sheets[nomOnglet];
                FeuilleARC feuillecnSheet = FeuillesARC[nomOnglet];

                Dictionary<string, int> dicoLigneInfo = new Dictionary<string, int>();
                // Zero-based row indexes shared by the LGG and LM mode texts and by
                // `GererInfoSA_OngletCN`; row 9 holds the mode for SAMT as well as for LGG and LM.
                dicoLigneInfo.Add("LibelleOfficiel", 5);
                dicoLigneInfo.Add("RacineSA", 6);
                dicoLigneInfo.Add("SuffixeSA", 7);
                dicoLigneInfo.Add("TypeHospit", 8);
                dicoLigneInfo.Add("ModeSAMT", 9);

                // The search starts after A1 and matches part of a formula or text, by rows; when
                // `C_LIG_PARAM` is not found, the fixed-code columns get no 1/0 flags.
                IRange firstFind = cnSheet.Cells[0, 0];
                firstFind = cnSheet.Cells.Find(C_LIG_PARAM, firstFind, FindLookIn.Formulas, LookAt.Part, SearchOrder.ByRows, SearchDirection.Next, true);

                //LOGISTIQUE GENERALE
                if (firstFind != null) { GererColonnesCodesFixes(feuillecnSheet, C_LGG, _listeLGG, firstFind.Row); }
                else { GererColonnesCodesFixes(feuillecnSheet, C_LGG, _listeLGG); }

                //LGG PARAM
                if (firstFind != null) { GererColonnesLGG_PARAM(feuillecnSheet, firstFind.Row); }
                else { GererColonnesLGG_PARAM(feuillecnSheet); }

                // The first LGG column gets the cleaning mode. The restaurant mode goes one column
                // to the right for the `Rest` split and two columns to the right otherwise.
                // Example: `TypageBlanch` PartielSousTrait and `Rest` equal to `Rest` put
                // "Partiellement sous-traitée" in the first column and the restaurant text in the
                // next one.
                if (_lgg_Typage != null)
                {
                    int colTypeLigne = feuillecnSheet.PlageCols[C_LGG].Debut;

                    // Any value not tested below keeps the internalised text.
                    string type = "Totalement internalisée";
                    if (_lgg_Typage.TypageBlanch == LGG_Typage.EnumTypageBlanc.TotalSousTrait) { type = "Totalement sous-traitée"; }
                    else if (_lgg_Typage.TypageBlanch == LGG_Typage.EnumTypageBlanc.PartielSousTrait) { type = "Partiellement sous-traitée"; }
                    else if (_lgg_Typage.TypageBlanch == LGG_Typage.EnumTypageBlanc.Groupement) { type = "Groupement"; }
                    cnSheet.Cells[dicoLigneInfo["ModeSAMT"], colTypeLigne].Value = type;

                    type = "Totalement internalisée";
                    if (_lgg_Typage.TypageRestau == LGG_Typage.EnumTypageRest.TotalSousTrait) { type = "Totalement sous-traitée"; }
                    else if (_lgg_Typage.TypageRestau == LGG_Typage.EnumTypageRest.PartielSousTrait) { type = "Partiellement sous-traitée"; }
                    else if (_lgg_Typage.TypageRestau == LGG_Typage.EnumTypageRest.Groupement) { type = "Groupement"; }

                    if (_lgg_Typage.Rest == LGG_Typage.EnumDecoupageRestau.Rest)
                        cnSheet.Cells[dicoLigneInfo["ModeSAMT"], colTypeLigne + 1].Value = type;
                    else
                        cnSheet.Cells[dicoLigneInfo["ModeSAMT"], colTypeLigne + 2].Value = type;
                }

                //LM
                if (firstFind != null) { GererColonnesCodesFixes(feuillecnSheet, C_LM, _listeLM, firstFind.Row); }
                else { GererColonnesCodesFixes(feuillecnSheet, C_LM, _listeLM); }

                if (_lm_Typage != null)
                {
                    // Reads the code of each LM column from the code row; the loop stops before
                    // `Fin`.
                    for (int iCol = feuillecnSheet.PlageCols[C_LM].Debut; iCol < feuillecnSheet.PlageCols[C_LM].Fin; iCol++)
                    {
                        string code = feuillecnSheet.Sheet.Cells[feuillecnSheet.LigneCodeSA, iCol].Text.Trim();
                        string type = "";
                        if (code == "9361")  // PHARMACIE
                        {
                            type = "Interne";
                            if (_lm_Typage.PharmaType == LM_Typage.EnumPharmaType.SousTraite) { type = "Sous-traitée"; }
                            if (_lm_Typage.PharmaType == LM_Typage.EnumPharmaType.Groupement) { type = "Groupement"; }
                            if (_lm_Typage.PharmaType == LM_Typage.EnumPharmaType.NC) { type = "Non concerné"; }
                        }
                        else if (code == "9362")  //STERILISATION
                        {
                            type = "Interne";
                            if (_lm_Typage.SterilType == LM_Typage.EnumSterilType.SousTraite) { type = "Sous-traitée"; }
                            if (_lm_Typage.SterilType == LM_Typage.EnumSterilType.Groupement) { type = "Groupement"; }
                            if (_lm_Typage.SterilType == LM_Typage.EnumSterilType.NC) { type = "Non concerné"; }
                        }
                        // Columns whose code matches neither test receive an empty string, which
                        // clears whatever mode text the template had there.
                        cnSheet.Cells[dicoLigneInfo["ModeSAMT"], iCol].Value = type;
                    }
                }

                //SAMT INT
                this.GererColonnesVariables(feuillecnSheet, C_SAMT_INT, _listeSAMT_INT);
                // Runs after the column layout and writes one column per list entry from the
                // block's first column, in list order.
                this.GererInfoSA_OngletCN(feuillecnSheet, C_SAMT_INT, _listeSAMT_INT, dicoLigneInfo);

                //SAMT ST
                this.GererColonnesVariables(feuillecnSheet, C_SAMT_ST, _listeSAMT_ST);
                this.GererInfoSA_OngletCN(feuillecnSheet, C_SAMT_ST, _listeSAMT_ST, dicoLigneInfo);

                //Découpage SAC MCO
                this.GererColonnesVariables(feuillecnSheet, C_SAC_MCO, _listeSacMCOBase);
                this.GererInfoSA_OngletCN(feuillecnSheet, C_SAC_MCO, _listeSacMCOBase, dicoLigneInfo);
                
                //SAMT URGENCE
                this.GererColonnesVariables(feuillecnSheet, C_SAMT_DEF_URG, _listeSAMT_DEF_URG);
                this.GererInfoSA_OngletCN(feuillecnSheet, C_SAMT_DEF_URG, _listeSAMT_DEF_URG, dicoLigneInfo);
                this.GererColonnesVariables(feuillecnSheet, C_SAMT_DEF_RDTH, _listeSAMT_DEF_RDTH);
                this.GererInfoSA_OngletCN(feuillecnSheet, C_SAMT_DEF_RDTH, _listeSAMT_DEF_RDTH, dicoLigneInfo);
                this.GererColonnesVariables(feuillecnSheet, C_SAMT_DEF_DIA, _listeSAMT_DEF_DIA);
                this.GererInfoSA_OngletCN(feuillecnSheet, C_SAMT_DEF_DIA, _listeSAMT_DEF_DIA, dicoLigneInfo);

                //consult MCO
                this.GererColonnesCodesFixes(feuillecnSheet, C_CONSULT_MCO, _listeConsult);
                // The same consultation list feeds two blocks; each block keeps only the columns
                // whose type cell equals its own key.
                this.GererColonnesCodesFixes(feuillecnSheet, C_ACT_EXT, _listeConsult);
                
                //HAD
                this.GererColonneHAD(feuillecnSheet);
                
                //SAC SSR
                this.GererColonnesVariables(feuillecnSheet, C_SAC_SSR, _listeSacSSRBase);
                this.GererInfoSA_OngletCN(feuillecnSheet, C_SAC_SSR, _listeSacSSRBase, dicoLigneInfo);

                // Consultation SSR columns are laid out without info rows.
                this.GererColonnesVariables(feuillecnSheet, C_CONSULT_SSR, _listeConsultSSR);

                //SAC PSY
                this.GererColonnesVariables(feuillecnSheet, C_SAC_PSY, _listeSacPSYBase);
                this.GererInfoSA_OngletCN(feuillecnSheet, C_SAC_PSY, _listeSacPSYBase, dicoLigneInfo);

                this.GererColonnesVariables(feuillecnSheet, C_CONSULT_PSY, _listeSambuPSYBase);
                this.GererInfoSA_OngletCN(feuillecnSheet, C_CONSULT_PSY, _listeSambuPSYBase, dicoLigneInfo);

                this.GererColonnesVariables(feuillecnSheet, C_PLATEAU_PSY, _listeplateauxPSYBase);
                this.GererInfoSA_OngletCN(feuillecnSheet, C_PLATEAU_PSY, _listeplateauxPSYBase, dicoLigneInfo);

                //actspe MCO
                this.GererColonnesVariables(feuillecnSheet, C_ACTSPE_MCO, _listeActSpecMCO);
                // The "sans imputation" and SMUR activity blocks get columns but no info rows.
                this.GererColonnesVariables(feuillecnSheet, C_ACTSPE_MCO_SANSIMPUT, _listeActSpecMCOSansImput);
                this.GererColonnesVariables(feuillecnSheet, C_ACTSPE_SMUR, _listeActSpecMCO_SMUR);

                //actspe SSR
                this.GererColonnesVariables(feuillecnSheet, C_ACTSPE_SSR, _listeActSpecSSR);
                this.GererInfoSA_OngletCN(feuillecnSheet, C_ACTSPE_SSR, _listeActSpecSSR, dicoLigneInfo);
                this.GererColonnesVariables(feuillecnSheet, C_ACTSPE_SSR_SANSIMPUT, _listeActSpec_MIGSSR_SansImput);

                //actspe PSY
                this.GererColonnesVariables(feuillecnSheet, C_ACTSPE_PSY, _listeActSpecPSY);

                //budget
                this.GererColonnesCodesFixes(feuillecnSheet, C_CRPA, _listeBudget);
                
            }
            catch (Exception ex)
            {
                // Any failure in a block aborts the remaining blocks of this variant and is
                // rethrown as `Generer_CN`.
                throw new ArcanhException(ex, "Generer_CN");
            }
        }
        
        /// <summary>
        /// Writes label, root and suffix for each section in consecutive columns from the block's
        /// first column; SAMT also get type and mode, SAC MCO get the hospitalisation type. The
        /// number of columns written equals the list count.
        /// </summary>
        private void GererInfoSA_OngletCN(FeuilleARC feuilleRTC, string cleDico, List<Quatevia.ArcanhBase.Domaine.SABase> listeSa, Dictionary<string, int> dicoLigneInfo)
        {
            try
            {
                int iCol = feuilleRTC.PlageCols[cleDico].Debut;
                IWorksheet sheet = (IWorksheet)_workbook.Sheets[feuilleRTC.Nom];

                foreach (SABase sa in listeSa)
                {
                    sheet.Cells[dicoLigneInfo["LibelleOfficiel"], iCol].Value = sa.LibelleLong;
                    sheet.Cells[dicoLigneInfo["RacineSA"], iCol].Value = sa.RacineSA;
                    sheet.Cells[dicoLigneInfo["SuffixeSA"], iCol].Value = sa.SuffixeSaisi;
                    // `GetType()` equality matches the exact type only, so an instance of a type
                    // derived from SAMT or SAC_MCO gets no type or mode rows.
                    if (sa.GetType() == typeof(Quatevia.Arcanh.Domaine.SAMT))
                    {
                        sheet.Cells[dicoLigneInfo["TypeHospit"], iCol].Value = ((Quatevia.Arcanh.Domaine.SAMT)sa).TypeSAMT_Affichage;
                        sheet.Cells[dicoLigneInfo["ModeSAMT"], iCol].Value = ((Quatevia.Arcanh.Domaine.SAMT)sa).ModeSAMT_Affichage;
                    }
                    else if (sa.GetType() == typeof(Quatevia.Arcanh.Domaine.SAC_MCO))
                        sheet.Cells[dicoLigneInfo["TypeHospit"], iCol].Value = ((Quatevia.Arcanh.Domaine.SAC_MCO)sa).TypeHospitLibelle;
                    iCol++;
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GererInfoSA_OngletCN");
            }
        }

        /// <summary>
        /// C_ind takes budgets as columns, LM, LGG and LGG_PARAM as fixed rows, and SAMT INT, SAMT
        /// ST and plateaux PSY as variable rows. Each variable block is written from the column
        /// right of the type column and then gets its nature UO.
        /// </summary>
        private void Generer_C_Ind()
        {
            try
            {
                //on récupère les onglet pour faciliter l'accès
                IWorksheet sheetModeleC_Ind = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[F_C_IND];
                IWorksheet sheetC_Ind = (IWorksheet)_workbook.Sheets[F_C_IND];
                FeuilleARC feuilleC_Ind = this.FeuillesARC[F_C_IND];
                
                //Code budgétaires
                this.GererColonnesCodesFixes(feuilleC_Ind, C_CRPA, _listeBudget);

                // LM
                this.GererLignesCodesFixes(feuilleC_Ind, C_LM, _listeLM);

                // LGG
                this.GererLignesCodesFixes(feuilleC_Ind, C_LGG, _listeLGG);

                // LGG Param
                this.GererLignesCodesFixes(feuilleC_Ind, C_LGG_PARAM, _listeLGG_Typage);

                //SAMT INT
                this.UpdateFeuilleEnLigne(feuilleC_Ind.Sheet, _listeSAMT_INT, feuilleC_Ind.PlageLignes[C_SAMT_INT].Debut, feuilleC_Ind.PlageLignes[C_SAMT_INT].Fin, feuilleC_Ind.ColTypeSAEnLigne + 1, feuilleC_Ind.TabColFin);
                // Nature UO sits three columns right of the type column on this sheet. Example: a
                // type column of 2 puts section rows from column 3 and the nature UO in column 5;
                // Cle_UO uses an offset of 4 instead.
                int colNatUOSAMT_INT_ST = feuilleC_Ind.ColTypeSAEnLigne + 3;
                this.GererLignesInfoNatureUO(feuilleC_Ind, C_SAMT_INT, _listeSAMT_INT, colNatUOSAMT_INT_ST);

                //SAMT ST
                this.UpdateFeuilleEnLigne(feuilleC_Ind.Sheet, _listeSAMT_ST, feuilleC_Ind.PlageLignes[C_SAMT_ST].Debut, feuilleC_Ind.PlageLignes[C_SAMT_ST].Fin, feuilleC_Ind.ColTypeSAEnLigne + 1, feuilleC_Ind.TabColFin);
                this.GererLignesInfoNatureUO(feuilleC_Ind, C_SAMT_ST, _listeSAMT_ST, colNatUOSAMT_INT_ST);

                //plateaux psy
                this.UpdateFeuilleEnLigne(feuilleC_Ind.Sheet, _listeplateauxPSYBase, feuilleC_Ind.PlageLignes[C_PLATEAU_PSY].Debut, feuilleC_Ind.PlageLignes[C_PLATEAU_PSY].Fin, feuilleC_Ind.ColTypeSAEnLigne + 1, feuilleC_Ind.TabColFin);
                this.GererLignesInfoNatureUO(feuilleC_Ind, C_PLATEAU_PSY, _listeplateauxPSYBase, colNatUOSAMT_INT_ST);
            }

            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Generer_C_Ind");
            }
        }

        /// <summary>
        /// Writes `LibOfficiel.NatureUoRTC` for each section, one row per entry from the block's
        /// first row, in list order, matching the rows written by `UpdateFeuilleEnLigne` just
        /// before.
        /// </summary>
        private void GererLignesInfoNatureUO(FeuilleARC feuilleRTC, string cleDico, List<Quatevia.ArcanhBase.Domaine.SABase> listeSa, int colNatureUO)
        {
            try
            {
                int iLig = feuilleRTC.PlageLignes[cleDico].Debut;
                IWorksheet sheet = (IWorksheet)_workbook.Sheets[feuilleRTC.Nom];

                foreach (SABase sa in listeSa)
                {
                    sheet.Cells[iLig, colNatureUO].Value = sa.LibOfficiel.NatureUoRTC;
                    iLig++;
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GererLignesInfoNatureUO");
            }
        }

        /// <summary>
        /// Same blocks as CN, in a slightly different order, but with no info rows and no
        /// `LIG_PARAM` flags, since `GererColonnesLGG_PARAM` is called without a flag row.
        /// </summary>
        private void Generer_ETPR()
        {
            try
            {

                //on récupère les onglet pour faciliter l'accès
                IWorksheet sheetETPR = (IWorksheet)_workbook.Sheets[F_ETPR];
                FeuilleARC feuilleETPR = FeuillesARC[F_ETPR];

                // LOGISTIQUE
                GererColonnesCodesFixes(feuilleETPR, C_LGG, _listeLGG);

                //LGG PARAM
                GererColonnesLGG_PARAM(feuilleETPR);

                // Lignes medico tecniques
                GererColonnesCodesFixes(feuilleETPR, C_LM, _listeLM);

                // LIGNE SAMT INT 
                GererColonnesVariables(feuilleETPR, C_SAMT_INT, _listeSAMT_INT);

                // LIGNE SAMT ST 
                GererColonnesVariables(feuilleETPR, C_SAMT_ST, _listeSAMT_ST);

                //LIGNE SAC MCO
                this.GererColonnesVariables(feuilleETPR, C_SAC_MCO, _listeSacMCOBase);

                //SAMT URGENCE 
                GererColonnesVariables(feuilleETPR, C_SAMT_DEF_URG, _listeSAMT_DEF_URG);
                GererColonnesVariables(feuilleETPR, C_SAMT_DEF_RDTH, _listeSAMT_DEF_RDTH);
                GererColonnesVariables(feuilleETPR, C_SAMT_DEF_DIA, _listeSAMT_DEF_DIA);

                // LIGNE CONSULT ET ACT EXT MCO
                GererColonnesCodesFixes(feuilleETPR, C_CONSULT_MCO, _listeConsult);
                GererColonnesCodesFixes(feuilleETPR, C_ACT_EXT, _listeConsult);

                // LIGNE HAD
                GererColonneHAD(feuilleETPR);

                //LIGNE SAC SSR
                GererColonnesVariables(feuilleETPR, C_SAC_SSR, _listeSacSSRBase);

                //LIGNE CONSULT SSR
                GererColonnesVariables(feuilleETPR, C_CONSULT_SSR, _listeConsultSSR);

                //SAC PSY
                this.GererColonnesVariables(feuilleETPR, C_SAC_PSY, _listeSacPSYBase);

                //consult PSY
                this.GererColonnesVariables(feuilleETPR, C_CONSULT_PSY, _listeSambuPSYBase);

                //Actspé PSY
                this.GererColonnesVariables(feuilleETPR, C_ACTSPE_PSY, _listeActSpecPSY);

                //Plateau au PSY
                this.GererColonnesVariables(feuilleETPR, C_PLATEAU_PSY, _listeplateauxPSYBase);

                //actspé MCO
                this.GererColonnesVariables(feuilleETPR, C_ACTSPE_MCO, _listeActSpecMCO);
                this.GererColonnesVariables(feuilleETPR, C_ACTSPE_MCO_SANSIMPUT, _listeActSpecMCOSansImput);
                this.GererColonnesVariables(feuilleETPR, C_ACTSPE_SMUR, _listeActSpecMCO_SMUR);

                // Lignes Actspé SSR
                GererColonnesVariables(feuilleETPR, C_ACTSPE_SSR, _listeActSpecSSR);
                this.GererColonnesVariables(feuilleETPR, C_ACTSPE_SSR_SANSIMPUT, _listeActSpec_MIGSSR_SansImput);

                // Code budgétaires
                GererColonnesCodesFixes(feuilleETPR, C_CRPA, _listeBudget);

            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Generer_ETPR");
            }
        }
        
        /// <summary>
        /// Lays out the same column blocks as ETPR and writes a nature UO in zero-based row 7 above
        /// several of them. SAMT take `SAMT.NatureUO`; activity and plateau sections take
        /// `LibOfficiel.NatureUoRTC`. SAMT INT, SAMT ST and plateaux are then also laid out as
        /// rows, with the nature UO four columns right of the type column.
        /// </summary>
        private void Generer_Cle_UO()
        {
            try
            {
                IWorksheet sheetCleUO = (IWorksheet)_workbook.Sheets[F_CLE_UO];
                FeuilleARC feuilleCleUO = FeuillesARC[F_CLE_UO];
                
                //SAMT INT
                Dictionary<string, COLS> plageColData = feuilleCleUO.PlageCols;

                // Shared by every nature UO loop below; only the column changes per block.
                int row = 7;
                GererColonnesVariables(feuilleCleUO, C_SAMT_INT, _listeSAMT_INT);
                int col = plageColData[C_SAMT_INT].Debut;
                // The `foreach` casts each `SABase` to `SAMT`; this holds because `InitVariables`
                // fills the SAMT lists only with SAMT objects.
                foreach (SAMT sa in _listeSAMT_INT)
                {
                    sheetCleUO.Cells[row, col].Value = sa.NatureUO;
                    col++;
                }

                //SAMT ST
                GererColonnesVariables(feuilleCleUO, C_SAMT_ST, _listeSAMT_ST);
                col = plageColData[C_SAMT_ST].Debut;
                foreach (SAMT sa in _listeSAMT_ST)
                {
                    sheetCleUO.Cells[row, col].Value = sa.NatureUO;
                    col++;
                }

                //SAC MCO
                GererColonnesVariables(feuilleCleUO, C_SAC_MCO, _listeSacMCOBase);

                //SAMT URGENCE
                GererColonnesVariables(feuilleCleUO, C_SAMT_DEF_URG, _listeSAMT_DEF_URG);
                col = plageColData[C_SAMT_DEF_URG].Debut;
                foreach (SAMT sa in _listeSAMT_DEF_URG)
                {
                    sheetCleUO.Cells[row, col].Value = ((SAMT)sa).NatureUO;
                    col++;
                }

                GererColonnesVariables(feuilleCleUO, C_SAMT_DEF_RDTH, _listeSAMT_DEF_RDTH);
                col = plageColData[C_SAMT_DEF_RDTH].Debut;
                foreach (SAMT sa in _listeSAMT_DEF_RDTH)
                {
                    sheetCleUO.Cells[row, col].Value = ((SAMT)sa).NatureUO;
                    col++;
                }

                GererColonnesVariables(feuilleCleUO, C_SAMT_DEF_DIA, _listeSAMT_DEF_DIA);
                col = plageColData[C_SAMT_DEF_DIA].Debut;
                foreach (SAMT sa in _listeSAMT_DEF_DIA)
                {
                    sheetCleUO.Cells[row, col].Value = ((SAMT)sa).NatureUO;
                    col++;
                }

                //Consult MCO
                GererColonnesCodesFixes(feuilleCleUO, C_CONSULT_MCO, _listeConsult);
                GererColonnesCodesFixes(feuilleCleUO, C_ACT_EXT, _listeConsult);
                
                //HAD
                GererColonneHAD(feuilleCleUO);

                //SAC SSR
                GererColonnesVariables(feuilleCleUO, C_SAC_SSR, _listeSacSSRBase);

                //Consult SSR
                GererColonnesVariables(feuilleCleUO, C_CONSULT_SSR, _listeConsultSSR);
                
                //SAC PSY
                this.GererColonnesVariables(feuilleCleUO, C_SAC_PSY, _listeSacPSYBase);

                //Consult Psy
                this.GererColonnesVariables(feuilleCleUO, C_CONSULT_PSY, _listeSambuPSYBase);
                
                //actspe MCO
                GererColonnesVariables(feuilleCleUO, C_ACTSPE_MCO, _listeActSpecMCO);
                // Only ACTSPE_MCO, SMUR, PSY and plateau activity blocks get a nature UO; the
                // "sans imputation", SAC and consultation blocks do not.
                col = plageColData[C_ACTSPE_MCO].Debut;
                foreach (SABase sa in _listeActSpecMCO)
                {
                    sheetCleUO.Cells[row, col].Value = sa.LibOfficiel.NatureUoRTC;
                    col++;
                }

                GererColonnesVariables(feuilleCleUO, C_ACTSPE_MCO_SANSIMPUT, _listeActSpecMCOSansImput);
                
                //actspe MCO SMUR
                GererColonnesVariables(feuilleCleUO, C_ACTSPE_SMUR, _listeActSpecMCO_SMUR);
                col = plageColData[C_ACTSPE_SMUR].Debut;
                foreach (SABase sa in _listeActSpecMCO_SMUR)
                {
                    sheetCleUO.Cells[row, col].Value = sa.LibOfficiel.NatureUoRTC;
                    col++;
                }
                //actspe SSR
                GererColonnesVariables(feuilleCleUO, C_ACTSPE_SSR, _listeActSpecSSR);
                GererColonnesVariables(feuilleCleUO, C_ACTSPE_SSR_SANSIMPUT, _listeActSpec_MIGSSR_SansImput);
                
                //actspe PSY
                GererColonnesVariables(feuilleCleUO, C_ACTSPE_PSY, _listeActSpecPSY);
                col = plageColData[C_ACTSPE_PSY].Debut;
                foreach (SABase sa in _listeActSpecPSY)
                {
                    sheetCleUO.Cells[row, col].Value = sa.LibOfficiel.NatureUoRTC;
                    col++;
                }

                // Plateau au PSY
                GererColonnesVariables(feuilleCleUO, C_PLATEAU_PSY, _listeplateauxPSYBase);
                col = plageColData[C_PLATEAU_PSY].Debut;
                foreach (SABase sa in _listeplateauxPSYBase)
                {
                    sheetCleUO.Cells[row, col].Value = sa.LibOfficiel.NatureUoRTC;
                    col++;
                }

                //SAMT INT
                int colNatUO = feuilleCleUO.ColTypeSAEnLigne + 4;
                // The row layout of the SAMT and plateau blocks comes after the column layout, and
                // each is followed by its nature UO at column `ColTypeSAEnLigne + 4`.
                this.UpdateFeuilleEnLigne(feuilleCleUO.Sheet, _listeSAMT_INT, feuilleCleUO.PlageLignes[C_SAMT_INT].Debut, feuilleCleUO.PlageLignes[C_SAMT_INT].Fin, feuilleCleUO.ColTypeSAEnLigne + 1, feuilleCleUO.TabColFin);
                this.GererLignesInfoNatureUO(feuilleCleUO, C_SAMT_INT, _listeSAMT_INT, colNatUO);
                
                //SAMT ST
                this.UpdateFeuilleEnLigne(feuilleCleUO.Sheet, _listeSAMT_ST, feuilleCleUO.PlageLignes[C_SAMT_ST].Debut, feuilleCleUO.PlageLignes[C_SAMT_ST].Fin, feuilleCleUO.ColTypeSAEnLigne + 1, feuilleCleUO.TabColFin);
                this.GererLignesInfoNatureUO(feuilleCleUO, C_SAMT_ST, _listeSAMT_ST, colNatUO);

                // Plateau au PSY
                this.UpdateFeuilleEnLigne(feuilleCleUO.Sheet, _listeplateauxPSYBase, feuilleCleUO.PlageLignes[C_PLATEAU_PSY].Debut, feuilleCleUO.PlageLignes[C_PLATEAU_PSY].Fin, feuilleCleUO.ColTypeSAEnLigne + 1, feuilleCleUO.TabColFin);
                this.GererLignesInfoNatureUO(feuilleCleUO, C_PLATEAU_PSY, _listeplateauxPSYBase, colNatUO);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Generer_Cle_UO");
            }
        }
 
        /// <summary>
        /// Produits par SA carries only four column blocks: ACTSPE MCO, SMUR and the two SAMT
        /// lists.
        /// </summary>
        private void Generer_ProduitParSA()
        {
            try
            {
                //on récupère les onglet pour faciliter l'accès
                FeuilleARC feuilleProdParSA = FeuillesARC[F_PRODUITS_SA];

                //actspe MCO
                GererColonnesVariables(feuilleProdParSA, C_ACTSPE_MCO, _listeActSpecMCO);
                //actspe MCO SMUR
                GererColonnesVariables(feuilleProdParSA, C_ACTSPE_SMUR, _listeActSpecMCO_SMUR);
                // LIGNE SAMT INT 
                GererColonnesVariables(feuilleProdParSA, C_SAMT_INT, _listeSAMT_INT);
                // LIGNE SAMT ST 
                GererColonnesVariables(feuilleProdParSA, C_SAMT_ST, _listeSAMT_ST);
                
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Generer_ProduitParSA");
            }
        }

        /// <summary>
        /// Combines column blocks (SAMT INT, plateaux PSY) with fixed-code row blocks (LGG,
        /// LGG_PARAM) on the same sheet.
        /// </summary>
        private void Generer_LGGSurSAMT()
        {
            try
            {
                //on récupère les onglet pour faciliter l'accès
                FeuilleARC feuilleModeleLGG_SAMT = FeuillesARC[F_LGG_SAMT];

                // LIGNE SAMT INT 
                GererColonnesVariables(feuilleModeleLGG_SAMT, C_SAMT_INT, _listeSAMT_INT);

                //Plateaux PSY
                GererColonnesVariables(feuilleModeleLGG_SAMT, C_PLATEAU_PSY, _listeplateauxPSYBase);

                // LOGISTIQUE GENERALE
                GererLignesCodesFixes(feuilleModeleLGG_SAMT, C_LGG, _listeLGG);

                // LGG PARAM
                GererLignesCodesFixes(feuilleModeleLGG_SAMT, C_LGG_PARAM, _listeLGG_Typage);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Generer_LGGSurSAMT");
            }
        }

        /// <summary>
        /// The only sheet that uses the SCU subset of SAC MCO.
        /// </summary>
        private void Generer_SCU_DA()
        {
            try
            {
                //on récupère les onglet pour faciliter l'accès
                FeuilleARC feuilleSCU_DA = FeuillesARC[F_SCU_DA];

                //SAMT URGENCE 
                GererColonnesVariables(feuilleSCU_DA, C_SAMT_DEF_URG, _listeSAMT_DEF_URG);

                //actspe MCO SMUR
                GererColonnesVariables(feuilleSCU_DA, C_ACTSPE_SMUR, _listeActSpecMCO_SMUR);

                //sac scu MCO
                GererColonnesVariables(feuilleSCU_DA, C_SAC_MCO_SCU, _listeSacMCO_SCUBase);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Generer_SCU_DA");
            }
        }

        /// <summary>
        /// The SMUR list is laid out six times: under the plain key without a suffix, then under
        /// five keys each paired with its own suffix, which `UpdateFeuilleTri` receives as the code
        /// suffix.
        /// </summary>
        private void Generer_SCU_SMUR()
        {
            try
            {
                //on récupère les onglet pour faciliter l'accès
                FeuilleARC feuilleSCU_SMUR = FeuillesARC[F_SCU_SMUR];

                //actspe MCO SMUR
                GererColonnesVariables(feuilleSCU_SMUR, C_ACTSPE_SMUR, _listeActSpecMCO_SMUR);
                GererColonnesVariables(feuilleSCU_SMUR, "ACTSPE_MCO_SMUR_H", _listeActSpecMCO_SMUR, "_H");
                GererColonnesVariables(feuilleSCU_SMUR, "ACTSPE_MCO_SMUR_EX", _listeActSpecMCO_SMUR, "_EX");
                GererColonnesVariables(feuilleSCU_SMUR, "ACTSPE_MCO_SMUR_EV", _listeActSpecMCO_SMUR, "_EV");
                GererColonnesVariables(feuilleSCU_SMUR, "ACTSPE_MCO_SMUR_T", _listeActSpecMCO_SMUR, "_T");
                GererColonnesVariables(feuilleSCU_SMUR, "ACTSPE_MCO_SMUR_A", _listeActSpecMCO_SMUR, "_A");
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Generer_SCU_SMUR");
            }
        }
        #endregion

        #region "Méthodes génératives des feuilles métiers"

        /// <summary>
        /// Despite its name, `col` walks rows from the block's first to its last row inclusive. A
        /// row counts when its type cell equals the key. Its code, in the next column, must equal a
        /// `CodeSASaisi` of the list, and the `NA` correspondence code is not tried here. Matching
        /// rows are unhidden and refilled from the template row; others are cleared and hidden.
        /// Rows of other types inside the range are left alone.
        /// </summary>
        private void GererLignesCodesFixes(FeuilleARC feuilleARC, string cleDico, List<Quatevia.ArcanhBase.Domaine.SABase> listeSa)
        {
            try
            {
                // The template sheet of the same name supplies the row formats and formulas copied
                // back for matching rows.
                IWorksheet sheetSourceFeuille = (IWorksheet)Quatevia.ArcanhBase.Service.ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];
                for (int col = feuilleARC.PlageLignes[cleDico].Debut; col <= feuilleARC.PlageLignes[cleDico].Fin; col++)
                {
                    string type = feuilleARC.Sheet.Cells[col, feuilleARC.ColTypeSAEnLigne].Text.Trim() ;
                    // A blank type cell inside a merged area takes the text of the area's top-left
                    // cell. Example: rows 10–14 merged and showing "LGG" in row 10 makes row 12
                    // read "LGG" as well.
                    if (type == "" && feuilleARC.Sheet.Cells[col, feuilleARC.ColTypeSAEnLigne].MergeCells) { type = feuilleARC.Sheet.Cells[col, feuilleARC.ColTypeSAEnLigne].MergeArea[0, 0].Text; }

                    if (type == cleDico)
                    {
                        bool comparaison = false;
                        string codeSA = feuilleARC.Sheet.Cells[col, feuilleARC.ColTypeSAEnLigne + 1].Text.Trim();
                        foreach (SABase sa in listeSa)
                        {
                            if (codeSA == sa.CodeSASaisi)
                            {
                                comparaison = true;
                                break;
                            }
                        }

                        if (comparaison == false)
                        {
                            // The entry zone is cleared before hiding, so a hidden row keeps no
                            // value.
                            EffaceZoneSaississable(feuilleARC.Sheet, col, col, feuilleARC.TabColDeb, feuilleARC.TabColFin);
                            ClasseurBaseSrv.MasquerLignes(feuilleARC.Sheet, col, col);
                        }
                        else
                        {
                            ClasseurBaseSrv.DemasquerLignes(feuilleARC.Sheet, col, col);
                            ClasseurBaseSrv.CopieModeleLigne(sheetSourceFeuille.Range[col, feuilleARC.TabColDeb, col, feuilleARC.TabColFin], feuilleARC.Sheet.Range[col, feuilleARC.TabColDeb, col, feuilleARC.TabColFin]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GererLignesCodesFixes");
            }
        }
        
        /// <summary>
        /// Plain layout without a code suffix.
        /// </summary>
        private void GererColonnesVariables(FeuilleARC feuilleARC, string cleDico, List<Quatevia.ArcanhBase.Domaine.SABase> listeSa)
        {
            GererColonnesVariables(feuilleARC, cleDico, listeSa, "");
        }

        
        /// <summary>
        /// Hands the block to `UpdateFeuilleTri` with a single-column template range: the block's
        /// first column, from the row above the code row down to the last table row. The first and
        /// last columns of the block are passed as well. Failures are rethrown with the sheet name
        /// and block key to locate the faulty block.
        /// </summary>
        private void GererColonnesVariables(FeuilleARC feuilleARC, string cleDico, List<Quatevia.ArcanhBase.Domaine.SABase> listeSa, string suffixeCodeSA)
        {
            try
            {
                IRange range = ((IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom]).Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut];
                UpdateFeuilleTri(feuilleARC.Sheet, range, listeSa, feuilleARC.LigneCodeSA - 1, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Fin, suffixeCodeSA);
            }
            catch (Exception ex)
            {
                string message = "Onglet : " + feuilleARC.Nom;
                if (!string.IsNullOrEmpty(cleDico)) { message += " - Type colonne : " + cleDico; }
                throw new ArcanhException(ex, message, "GererColonnesVariables");
            }
        }
                
        /// <summary>
        /// No flag row: matched and unmatched columns are shown or hidden without writing 1 or 0.
        /// </summary>
        private void GererColonnesCodesFixes(FeuilleARC feuilleARC, string cleDico, List<Quatevia.ArcanhBase.Domaine.SABase> listeSa)
        {
            GererColonnesCodesFixes(feuilleARC, cleDico, listeSa, null);
        }
        
        /// <summary>
        /// Walks the `NbCol` columns of the block. A column is skipped when row 0 contains
        /// "MASQUER" (the test is case-sensitive) or when its type cell differs from the key. A
        /// code matches on `CodeSASaisi` or `CodeSACorrespNA`: a match is refilled from the
        /// template and shown, otherwise the template is copied in full and the column is hidden.
        /// With a flag row, 1 or 0 is written there. Example: codes X, Y, Z with only Y in the list
        /// leave X and Z hidden with 0 and Y shown with 1.
        /// </summary>
        private void GererColonnesCodesFixes(FeuilleARC feuilleARC, string cleDico, List<Quatevia.ArcanhBase.Domaine.SABase> listeSa, int? ligneInfoDecoupage)
        {
            try
            {
                IWorksheet sheetSourceFeuille = (IWorksheet)Quatevia.ArcanhBase.Service.ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];
                for (int index = 0; index < feuilleARC.PlageCols[cleDico].NbCol; index++)
                {
                    // Columns marked "MASQUER" in row 0 keep whatever state the template gave them
                    // and receive no flag.
                    if (feuilleARC.Sheet.Cells[0, feuilleARC.PlageCols[cleDico].Debut + index].Text.Trim().Contains("MASQUER") == false)
                    {
                        if (feuilleARC.Sheet.Cells[feuilleARC.LigneTypeSA, feuilleARC.PlageCols[cleDico].Debut + index].Text.Trim() == cleDico)
                        {
                            bool comparaison = false;
                            string codeSA = feuilleARC.Sheet.Cells[feuilleARC.LigneCodeSA, feuilleARC.PlageCols[cleDico].Debut + index].Text.Trim();
                            foreach (SABase sa in listeSa)
                            {
                                if (codeSA == sa.CodeSASaisi || codeSA == sa.CodeSACorrespNA)
                                {
                                    comparaison = true;
                                    break;
                                }
                            }

                            if (comparaison == true)
                            {
                                // The copied range runs from the row above the code row to the
                                // last table row, the same span used by `GererColonnesVariables`.
                                ClasseurBaseSrv.CopieModeleColonne(sheetSourceFeuille.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut + index, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut + index], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut + index, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut + index]);
                                ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut + index, feuilleARC.PlageCols[cleDico].Debut + index);
                                if (ligneInfoDecoupage != null) { feuilleARC.Sheet.Range[(int)ligneInfoDecoupage, feuilleARC.PlageCols[cleDico].Debut + index].Value = "1"; }
                            }
                            else
                            {
                                // A full template copy overwrites any value in the column before
                                // it is hidden.
                                ClasseurBaseSrv.CopieTout(sheetSourceFeuille.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut + index, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut + index], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut + index, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut + index]);
                                ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut + index, feuilleARC.PlageCols[cleDico].Debut + index);
                                if (ligneInfoDecoupage != null) { feuilleARC.Sheet.Range[(int)ligneInfoDecoupage, feuilleARC.PlageCols[cleDico].Debut + index].Value = "0"; }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GererColonnesCodesFixes");
            }
        }
    
        /// <summary>
        /// The HAD block is a single column, kept when the establishment has HAD activity and
        /// otherwise reset from the template and hidden. The test reads the static `_etab`.
        /// </summary>
        private void GererColonneHAD(FeuilleARC feuilleARC)
        {
            try
            {
                IWorksheet sheetSourceFeuille = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];

                if (_etab.SanitaireHAD == true)
                {
                    ClasseurBaseSrv.CopieModeleColonne(sheetSourceFeuille.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[C_HAD].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[C_HAD].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[C_HAD].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[C_HAD].Debut]);
                    ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[C_HAD].Debut, feuilleARC.PlageCols[C_HAD].Debut);
                }
                else
                {
                    ClasseurBaseSrv.CopieTout(sheetSourceFeuille.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[C_HAD].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[C_HAD].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[C_HAD].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[C_HAD].Debut]);
                    ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[C_HAD].Debut, feuilleARC.PlageCols[C_HAD].Debut);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GererColonneHAD");
            }
        }

        /// <summary>
        /// No flag row, as on ETPR.
        /// </summary>
        private void GererColonnesLGG_PARAM(FeuilleARC feuilleARC)
        {
            GererColonnesLGG_PARAM(feuilleARC, null);
        }
        /// <summary>
        /// Same matching as `GererColonnesCodesFixes`, against the typage list, with one
        /// difference: "MASQUER" in row 0 blocks only the copy and show/hide step. The 1/0 flag is
        /// still written for such a column. Example: a masked column whose code is in the typage
        /// keeps its template state but gets "1" in the flag row.
        /// </summary>
        private void GererColonnesLGG_PARAM(FeuilleARC feuilleARC, int? ligneInfoDecoupage)
        {
            try
            {
                IWorksheet sheetSourceFeuille = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];
                string type = C_LGG_PARAM;

                for (int index = 0; index < feuilleARC.PlageCols[type].NbCol; index++)
                {
                    bool comparaison = false;
                    // The code is read even for columns of another type, but only used when the
                    // type cell equals `LGG_PARAM`.
                    string codeSA = feuilleARC.Sheet.Cells[feuilleARC.LigneCodeSA, feuilleARC.PlageCols[type].Debut + index].Text.Trim();

                    if (feuilleARC.Sheet.Cells[feuilleARC.LigneTypeSA, feuilleARC.PlageCols[type].Debut + index].Text.Trim() == type)
                    {
                        foreach (SABase sa in this._listeLGG_Typage)
                        {
                            if (codeSA == sa.CodeSASaisi || codeSA == sa.CodeSACorrespNA)
                            {
                                comparaison = true;
                                break;
                            }
                        }

                        // Case-sensitive test of row 0, as in `GererColonnesCodesFixes`.
                        bool masquerEnt = feuilleARC.Sheet.Cells[0, feuilleARC.PlageCols[type].Debut + index].Text.Trim().Contains("MASQUER");
                        if (comparaison == true)
                        {
                            if (masquerEnt == false)
                            {
                                ClasseurBaseSrv.CopieModeleColonne(sheetSourceFeuille.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[type].Debut + index, feuilleARC.TabLigneFin, feuilleARC.PlageCols[type].Debut + index], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[type].Debut + index, feuilleARC.TabLigneFin, feuilleARC.PlageCols[type].Debut + index]);
                                ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[type].Debut + index, feuilleARC.PlageCols[type].Debut + index);
                            }

                            if (ligneInfoDecoupage != null) { feuilleARC.Sheet.Range[(int)ligneInfoDecoupage, feuilleARC.PlageCols[type].Debut + index].Value = "1"; }
                        }
                        else
                        {
                            if (masquerEnt == false)
                            {
                                ClasseurBaseSrv.CopieTout(sheetSourceFeuille.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[type].Debut + index, feuilleARC.TabLigneFin, feuilleARC.PlageCols[type].Debut + index], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[type].Debut + index, feuilleARC.TabLigneFin, feuilleARC.PlageCols[type].Debut + index]);
                                ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[type].Debut + index, feuilleARC.PlageCols[type].Debut + index);
                            }
                            if (ligneInfoDecoupage != null) { feuilleARC.Sheet.Range[(int)ligneInfoDecoupage, feuilleARC.PlageCols[type].Debut + index].Value = "0"; }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GererColonnesLGG_PARAM");
            }
        }

        /// <summary>
        /// Run before export: on each registered sheet, rows 5 to `TabLigneFin + 24` whose column A
        /// contains "CACHER_EXPORT" in any letter case are hidden. Rows are never unhidden here,
        /// and rows past that window are not checked. The lock is released only if this call took
        /// it.
        /// </summary>
        public void GererMasquageLigneAvantExport()
        {
            bool getLock = false;

            try
            {
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); getLock = true; }
                foreach (IWorksheet ws in _workbook.Sheets)
                {
                    if (FeuillesARC.ContainsKey(ws.Name))
                    {
                        FeuilleARC feuilleARC = FeuillesARC[ws.Name];

                        // The 25-row margin past `TabLigneFin` lets marker rows placed below the
                        // table be found too.
                        for (int iLig = 5; iLig < feuilleARC.TabLigneFin + 25; iLig++)
                        {
                            if (feuilleARC.Sheet.Cells[iLig, 0].Text.ToUpper().Contains("CACHER_EXPORT"))
                            {
                                ClasseurBaseSrv.MasquerLignes(feuilleARC.Sheet, iLig, iLig);
                            }
                        }
                    }
                }
            }
            //On catche les erreurs non-gérées
            catch (Exception ex) { throw new ArcanhException(ex, "GererMasquageLigneAvantExport"); }
            finally
            {
                if (getLock == true && _workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
        }

        /// <summary>
        /// Scans column A from row 5 to `TabLigneFin + 49` for `OPTION_CPTE` markers. An
        /// `OPTION_CPTE_OUI` row is shown only with per-account entry, an `OPTION_CPTE_NON` row
        /// only without it. A marker with neither suffix is treated as a row to show. Each row is
        /// handled alone.
        /// </summary>
        protected void GererMasquageLigneOptionParCompte(FeuilleARC feuilleARC)
        {
            try
            {
                IWorksheet sheetSourceFeuille = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];

                for (int iLig = 5; iLig < feuilleARC.TabLigneFin + 50; iLig++)
                {
                    if (feuilleARC.Sheet.Cells[iLig, 0].Text.ToUpper().Contains("OPTION_CPTE"))
                    {
                        bool masquer = false;
                        // `OUI` is tested before `NON`, so a cell containing both is handled as
                        // `OUI`.
                        if (feuilleARC.Sheet.Cells[iLig, 0].Text.ToUpper().Contains("OPTION_CPTE_OUI"))
                        {
                            if (Etat.Etablissement.MontantParCpte == false)
                            { masquer = true; }
                            else
                            { masquer = false; }
                        }
                        else if (feuilleARC.Sheet.Cells[iLig, 0].Text.ToUpper().Contains("OPTION_CPTE_NON"))
                        {
                            if (Etat.Etablissement.MontantParCpte == false)
                            { masquer = false; }
                            else
                            { masquer = true; }
                        }
                        // The range is always the single row `iLig`; the end variable only keeps
                        // the range calls uniform.
                        int iLigFin = iLig;
                        if (masquer == true)
                        {
                            // A row is hidden when it is still visible, or when it carries
                            // "MASQUER" even if already hidden; its entry zone is first reset from
                            // the template so hidden rows hold no entry.
                            if (feuilleARC.Sheet.Range[iLig, feuilleARC.TabColDeb, iLigFin, feuilleARC.TabColFin].EntireRow.Hidden == false
                                || feuilleARC.Sheet.Range[iLig, 0].Text.ToUpper().Contains("MASQUER"))
                            {
                                ClasseurBaseSrv.CopieTout(sheetSourceFeuille.Range[iLig, feuilleARC.TabColDeb, iLigFin, feuilleARC.TabColFin], feuilleARC.Sheet.Range[iLig, feuilleARC.TabColDeb, iLigFin, feuilleARC.TabColFin]);
                                ClasseurBaseSrv.MasquerLignes(feuilleARC.Sheet, iLig, iLigFin);
                            }
                        }
                        else
                        {
                            // A row is shown again only if it is hidden and not marked "MASQUER",
                            // after its entry zone is refilled from the template row.
                            if (feuilleARC.Sheet.Range[iLig, 0, iLigFin, feuilleARC.TabColFin].EntireRow.Hidden == true
                                && feuilleARC.Sheet.Range[iLig, 0].Text.ToUpper().Contains("MASQUER") == false)
                            {
                                ClasseurBaseSrv.CopieModeleLigne(sheetSourceFeuille.Range[iLig, feuilleARC.TabColDeb, iLigFin, feuilleARC.TabColFin], feuilleARC.Sheet.Range[iLig, feuilleARC.TabColDeb, iLigFin, feuilleARC.TabColFin]);
                                ClasseurBaseSrv.DemasquerLignes(feuilleARC.Sheet, iLig, iLigFin);
                            }
                        }
                    }
                }
            }
            //On catche les erreurs non-gérées
            catch (Exception ex) { throw new ArcanhException(ex, "GererMasquageLigneOptionParCompte"); }
        }

        #endregion
        
        #region "Méthode métiers"

        /// <summary>
        /// Dispatches on the import type, compared case-insensitively: TEXT imports a flat file
        /// into the active sheet; EXCEL, DGFIP and the two TIC steps go to their own methods; any
        /// other type throws. Each branch logs one activity entry with success meaning no blocking
        /// error, except `TIC_CTRL`, which logs only a failure; its success is logged by
        /// `TIC_IMPORT`.
        /// </summary>
        public override void Importer(string typeImport, string cheminFichier, ref Quatevia.ArcanhBase.Service.ImportFichier.dsControle dsRapport)
        {
            if (typeImport.ToUpper() == "TEXT")
            {
                // The lock taken here is released by the `finally` of `ImporterFichierPlat`.
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }

                string suffixe = "";
                // Example: with CRP active, the logged activity is the name of
                // `Import_feuille_RTC` followed by "_CRP".
                suffixe = "_" + _workbook.ActiveSheet.Name;

                this.ImporterFichierPlat(cheminFichier, ref dsRapport);

                //Enregistrement du log activité
                _actLogSrv.EnregistrerActivite(ActiviteLogicielEnum.Import_feuille_RTC + suffixe, dsRapport.NombreErreurBloquante <= 0);
            }
            else if (typeImport.ToUpper() == "EXCEL")
            {
                this.ImporterClasseur(cheminFichier, ref dsRapport);

                //Enregistrement du log activité
                _actLogSrv.EnregistrerActivite(ActiviteLogicielEnum.Import_classeur.ToString(), dsRapport.NombreErreurBloquante <= 0);
            }
            else if (typeImport.ToUpper() == "DGFIP")
            {
                this.ImporterDGFIP(cheminFichier, ref dsRapport);

                //Enregistrement du log activité
                _actLogSrv.EnregistrerActivite(ActiviteLogicielEnum.Import_DGFIP.ToString(), dsRapport.NombreErreurBloquante <= 0);
            }
            else if (typeImport.ToUpper() == "TIC_CTRL")
            {
                // First TIC step: opens the TIC workbook and maps its sections to CN columns; it
                // must come before `TIC_IMPORT`.
                this.ControlerSA_TIC(cheminFichier, ref dsRapport);

                // Only a failed control is logged, so a successful run leaves no entry until the
                // import step.
                if (dsRapport.NombreErreurBloquante > 0)
                {
                    //Enregistrement du log activité
                    _actLogSrv.EnregistrerActivite(ActiviteLogicielEnum.Import_TIC.ToString(), false);
                }

            }
            else if (typeImport.ToUpper() == "TIC_IMPORT")
            {
               
                // Relies on `_classeurTIC` and the maps filled by the previous `TIC_CTRL` call on
                // this same instance.
                this.ImporterTIC(ref dsRapport);

                //Enregistrement du log activité
                _actLogSrv.EnregistrerActivite(ActiviteLogicielEnum.Import_TIC.ToString(), dsRapport.NombreErreurBloquante <= 0);

            }
            else 
            {
                // Unknown types reach the caller as `NotImplementedException`, not wrapped in
                // `ArcanhException`.
                throw new NotImplementedException("typeImport non géré : " + typeImport);
            }

        }

        /// <summary>
        /// Opens the TIC file and reads the section codes in zero-based row 4 from column 8 (I) to
        /// the right, with duplicates and unknown sections listed in the report. Each code without
        /// a budget-annex label is upper-cased, stripped of ';' and mapped to the TIC columns that
        /// feed it, provided a CN column exists for it. It also builds the CN column and row maps
        /// that `ImporterTIC` uses. An empty code row ends the control with a single report line.
        /// </summary>
        private void ControlerSA_TIC(string cheminFichier, ref Quatevia.ArcanhBase.Service.ImportFichier.dsControle dsRapport)
        {
            Quatevia.ArcanhBase.Service.ImportFichier.dsControle dsRapportTIC = new Quatevia.ArcanhBase.Service.ImportFichier.dsControle();
            string nomOngletTIC = "6.1 - Tab. réel CDN du RTC";
            // Row 4 is the code row; the row above it supplies the section label quoted in "SA
            // Absente" report lines.
            int iColDeb = 8, iColFin = iColDeb, iLigExcel = 4;
            Dictionary<string, int> dicoSA_TIC = new Dictionary<string, int>();
            // Reset on each control, so a second TIC control starts from an empty mapping.
            this._lst_SAFORMAT_CN = new Dictionary<string, string>();

            try
            {
                Quatevia.ArcanhBase.Domaine.Rapport rapport = new Quatevia.ArcanhBase.Domaine.Rapport();
                rapport.NumRapport = " - Import du TIC : ";
                rapport.Description = "Comparaison des Section d'Analyses";

                DataTable dtRapportErr = new DataTable();
                dtRapportErr.Columns.Add("Sections en erreur");
                dtRapportErr.Columns.Add("Section du TIC");

                SABAseSrv compteSrv = new SABAseSrv(SABase.enumTypeSA.BudgetsAnnexes);

                this._classeurTIC = ClasseurBaseSrv.OuvrirClasseur(cheminFichier);
                if (!_classeurTIC.WorkbookSet.HasLock) { _classeurTIC.WorkbookSet.GetLock(); }
                IWorksheet sheetTIC = _classeurTIC.Worksheets[nomOngletTIC];
                // A workbook without this tab stops the control with a message and no stack trace.
                if (sheetTIC == null) { throw new ArcanhException("Le classeur n'est pas valide car il ne contient pas l'onglet \"" + nomOngletTIC + "\"", "Import TIC") { AfficherStackTrace = false }; }

                // Counts consecutive blank code cells. Example: codes in I, J and K, then blanks
                // from L, stop the scan at P, the fifth blank; cells past the limit of 10000
                // columns are never read.
                int vide = 0;
                //on récupère les SA du TIC avec vérification si erreur en double
                for (int col = iColDeb; col < 10000; col++)
                {
                    string codeSA = sheetTIC.Cells[iLigExcel, col].Text.Trim();
                    if (codeSA == "")
                        vide++;
                    else
                        vide = 0;
                    if (vide == 5) { break; }

                    if (codeSA != String.Empty)
                    {
                        // Only the first column of a duplicated code is kept; later ones are
                        // reported and ignored.
                        if (!dicoSA_TIC.ContainsKey(codeSA))
                        {
                            dicoSA_TIC.Add(codeSA, col);
                        }
                        else
                        {
                            // Example: an address of "$I$6" splits into "", "I" and "6", so index
                            // 1 gives the column letters "I".
                            string positionErr = sheetTIC.Cells[iLigExcel, col].Address; //$I$6
                            if (positionErr.Contains('$'))
                                positionErr = sheetTIC.Cells[iLigExcel, col].Address.Split('$')[1];
                            dtRapportErr.Rows.Add("Section en double dans le TIC. Seul la première colonne sera prise en compte pour l'import", codeSA + " en colonne " + positionErr);
                        }
                        iColFin++;
                    }
                }

                // Nothing can be mapped, so the report is added and the method returns; the
                // `finally` still releases both locks.
                if (dicoSA_TIC.Count == 0)
                {
                    dtRapportErr.Rows.Add("Pas de section trouvé dans le fichier TIC. Import impossible.");
                    rapport.DonneesRapport = dtRapportErr;
                    _importSrv.AjouterRapportDsControl(ref dsRapport, rapport);
                    return;
                }

                // The CN maps below read `_workbook`, whose lock is taken separately from the TIC
                // workbook's.
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }
                
                FeuilleARC feuilleCN = FeuillesARC[F_CN];
                // Picks the CN variant that per-account entry leaves visible, the same rule
                // `GenererClasseur` applies.
                if (Etat.Etablissement.MontantParCpte == true) { feuilleCN = FeuillesARC[F_CN_CPTE];}

                _listeSA_CN = ClasseurBaseSrv.RepertorierColonnes(feuilleCN);
                _listeCpte_CN = ClasseurBaseSrv.RepertorierLignes(feuilleCN.Sheet, feuilleCN.ColCodeImport, feuilleCN.TabLigneDeb, feuilleCN.TabLigneFin, null, true);

                foreach (string codeSATic in dicoSA_TIC.Keys)
                {
                    string codeSA = codeSATic;
                    // Codes for which the budget-annex service returns a label are skipped
                    // entirely: they are neither mapped nor reported.
                    if (compteSrv.ObtenirLibelleOfficiel(codeSATic) == null)
                    {
                        // Normalising means two distinct TIC codes can reach the same CN column,
                        // as in "ab" and "AB;".
                        codeSA = codeSA.Replace(";", "").ToUpper();
                        if (this._listeSA_CN.ContainsKey(codeSA))
                        {
                            if (!this._lst_SAFORMAT_CN.ContainsKey(codeSA))
                            {
                                this._lst_SAFORMAT_CN.Add(codeSA, dicoSA_TIC[codeSATic].ToString());
                            }
                            else
                            {
                                // A second TIC column for the same section is appended, so "8"
                                // becomes "8;12" and both columns are summed in
                                // `AjouterMontantTICParSA`.
                                this._lst_SAFORMAT_CN[codeSA] += ";" + dicoSA_TIC[codeSATic].ToString();
                            }
                        }
                        else
                        {
                            // The report gives the TIC code with the label from the row above the
                            // code row.
                            dtRapportErr.Rows.Add("SA Absente dans ArcanH", codeSATic + " - " + sheetTIC.Cells[iLigExcel - 1, dicoSA_TIC[codeSATic]].Text);
                        }
                    }
                }

                rapport.DonneesRapport = dtRapportErr;

                _importSrv.AjouterRapportDsControl(ref dsRapport, rapport);
            }
            catch (ArcanhException ex) { throw ex; }
            catch (Exception ex) { throw new ArcanhException(ex, "ControlerSA_TIC"); }
            finally
            {
                // _classeurTIC is assigned inside the try. If opening the file throws, it is still
                // null (or holds the previous file) when this finally runs, and the opening error
                // is the one thrown.
                if (_classeurTIC != null && _classeurTIC.WorkbookSet.HasLock) { _classeurTIC.WorkbookSet.ReleaseLock(); }
                // Releases the main workbook lock whether this method or the caller took it.
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
        }

        /// <summary>
        /// Second TIC step. It reads account codes in column 3 (D) from row 5, maps each one to a
        /// CN row code and sums each mapped section's TIC columns into `_Montant_CPTE_SA`. Each
        /// non-zero total becomes a line "account;section;amount" in Fic_export\Import__TIC.txt.
        /// The visible CN sheet is then cleared and the file imported into it; only importer errors
        /// C110 and C111 are copied into the TIC report.
        /// </summary>
        private void ImporterTIC(ref Quatevia.ArcanhBase.Service.ImportFichier.dsControle dsRapport)
        {
            System.IO.StreamWriter file = null;
            Quatevia.ArcanhBase.Service.ImportFichier.dsControle dsRapportTIC = new Quatevia.ArcanhBase.Service.ImportFichier.dsControle();
            Quatevia.ArcanhBase.Domaine.Rapport rapport = new Quatevia.ArcanhBase.Domaine.Rapport();
            rapport.NumRapport = " - Import du TIC : ";
            rapport.Description = "Synthèse des erreurs";

            DataTable dtRapportErr = new DataTable();
            dtRapportErr.Columns.Add("Erreur");
            dtRapportErr.Columns.Add("Ligne en erreur");

            string nomOngletTIC = "6.1 - Tab. réel CDN du RTC";
            int iColCompte = 3, iLigExcel = 4;

            // Rebuilt on each run, so amounts from an earlier TIC import are not carried over.
            this._Montant_CPTE_SA = new Dictionary<string, Dictionary<string, double>>();

            // Uses the workbook opened by `ControlerSA_TIC`; this step does not reopen the file.
            if (!_classeurTIC.WorkbookSet.HasLock) { _classeurTIC.WorkbookSet.GetLock(); }
            IWorksheet oSheetTIC = _classeurTIC.Worksheets[nomOngletTIC];

            try
            {
                int vide = 0;
                string compteRTC = "";

                //on récupère les montants de compte du TIC 
                for (int lig = iLigExcel + 1; lig < 10000; lig++)
                {
                    // The account scan stops after 3 blank cells in a row, or at row 9999.
                    string valeur = oSheetTIC.Cells[lig, iColCompte].Text.Trim();
                    if (valeur == "")
                        vide++;
                    else
                        vide = 0;
                    if (vide == 3) { break; }

                    if (valeur != String.Empty)
                    {
                        // A "MODIF" row keeps the account of the previous row, so its amounts are
                        // added to that account and the validity check is skipped. Example: with
                        // per-account entry, "H6011" followed by "MODIF" puts both rows' amounts
                        // on 6011.
                        if (valeur != "MODIF")
                        {
                            compteRTC = "";

                            // With per-account entry, an H-prefixed code becomes the account once
                            // the H is removed. Without it, the code only gets an account through
                            // the special cases below; every other code leaves `compteRTC` empty
                            // and the row is skipped.
                            if (Etat.Etablissement.MontantParCpte == true && valeur.StartsWith("H"))
                            {
                                compteRTC = valeur.TrimStart(new char[] { 'H' });
                            }
                            valeur = valeur.TrimStart(new char[] { 'H' });

                            //Cas particuler des compte T1 PM PNM
                            if (valeur == "T1PM") { compteRTC = "PM_REMU"; }
                            else if (valeur == "T1PNM") { compteRTC = "PNM_REMU"; }
                            //Cas particuler des compte T3 PM PNM
                            if (valeur == "6319PM" || valeur == "6339PM" || valeur == "6429" || valeur == "64529" || valeur == "64729" || valeur == "6491")
                            { compteRTC = "PT3PMX9"; }
                            // These tests come after the H handling, so they override it. Example:
                            // "H6319PM" with per-account entry first gives "6319PM", then
                            // "PT3PMX9".
                            if (valeur == "6319PNM" || valeur == "6339PNM" || valeur == "6419" || valeur == "64519" || valeur == "64719"|| valeur == "6489"|| valeur == "6492")
                            { compteRTC = "PT3PNMX9"; }

                            // The two 6721 sub-accounts map to PNM and PM whatever the per-account
                            // setting.
                            if (valeur == "672121") { compteRTC = "6721PNM"; }
                            if (valeur == "672122") { compteRTC = "6721PM";  }

                            // Only without per-account entry: T2, T3 and T4 become CT2, CT3 and
                            // CT4, and P3 becomes PT, the line that T3 amounts are later taken
                            // from.
                            if (Etat.Etablissement.MontantParCpte == false)
                            {
                                //Cas particuler des comptes T2 T3 T4
                                if (valeur == "T2" || valeur == "T3" || valeur == "T4") { compteRTC = "C" + valeur; }
                                if (valeur == "P3") { compteRTC = "PT"; }
                            }
                        }

                        // Rows whose code led to no account are ignored without a report line.
                        if (compteRTC != "")
                        {
                            // An unknown account is reported, but its amounts are still summed and
                            // written to the flat file.
                            if (valeur != "MODIF" && !this._listeCpte_CN.ContainsKey(compteRTC))
                            {
                                dtRapportErr.Rows.Add("Compte TIC invalide : " + oSheetTIC.Cells[lig, iColCompte].Text, "");
                            }

                            if (!this._Montant_CPTE_SA.ContainsKey(compteRTC))
                            {
                                this._Montant_CPTE_SA.Add(compteRTC, new Dictionary<string, double>());
                            }

                            // The account entry has to exist before this call, which reads it
                            // without checking.
                            AjouterMontantTICParSA(ref dtRapportErr, compteRTC, oSheetTIC, lig, this._lst_SAFORMAT_CN);
                        }
                    }
                }

                // The same folder is wiped by `ImporterClasseur` and `ImporterDGFIP`, so each of
                // these imports replaces the files of the others.
                string repFichierPlats = Etat.CheminFichiersEtab + @"Fic_export\";

                if (System.IO.Directory.Exists(repFichierPlats))
                {
                    System.IO.Directory.Delete(repFichierPlats, true);
                }

                System.IO.Directory.CreateDirectory(repFichierPlats);
                if (!System.IO.Directory.Exists(repFichierPlats)) { System.IO.Directory.CreateDirectory(repFichierPlats); }

                // Written with the system's default ANSI encoding, overwriting any earlier file of
                // that name.
                file = new System.IO.StreamWriter(repFichierPlats + @"Import__TIC.txt", false, System.Text.Encoding.Default);

                foreach (string codeCompte in this._Montant_CPTE_SA.Keys)
                {
                    Dictionary<string, double> lgnSACompte = this._Montant_CPTE_SA[codeCompte];
                    foreach (string codeSA in lgnSACompte.Keys)
                    {
                        // Zero totals are not written, including sections whose columns were all
                        // empty for that account.
                        if (lgnSACompte[codeSA] != 0)
                        {
                            // The amount is formatted with the thread's current culture. Example:
                            // 1234.5 becomes "1234,5" under a French culture.
                            string plat = codeCompte + ";" + codeSA + ";" + lgnSACompte[codeSA].ToString();
                            file.WriteLine(plat);
                        }
                    }
                }
                // Closed before the import opens the file; the second `Close` in `finally` does
                // nothing on a closed writer.
                file.Close();

                string nomOnglet = F_CN;
                if (Etat.Etablissement.MontantParCpte == true) { nomOnglet = F_CN_CPTE; }

                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }
                // A failing `Select` is tried once more; the sheet has to be active because
                // `SupprimerDonneesFeuille` and the importer work on the active sheet.
                try { _workbook.Worksheets[nomOnglet].Select(); }
                catch { _workbook.Worksheets[nomOnglet].Select(); }

                // Clears the CN sheet's existing entries, so the TIC import replaces the data
                // rather than adding to it.
                SupprimerDonneesFeuille();

                dsRapportTIC = new Quatevia.ArcanhBase.Service.ImportFichier.dsControle();
                // Imports with the account and column maps built by `ControlerSA_TIC`, not maps
                // read again from the sheet.
                dsRapportTIC = _importSrv.ImporterFichier(ref dsRapportTIC, FeuillesARC[nomOnglet], repFichierPlats + @"Import__TIC.txt", TYPE_FIC.TEXTE, this._listeCpte_CN, this._listeSA_CN);

                //on rapporte les erreurs éventuelles au dsRapport
                foreach (Quatevia.ArcanhBase.Service.ImportFichier.dsControle.ERREURRow erreurRow in dsRapportTIC.ERREUR.Rows)
                {
                    // Other importer errors in `dsRapportTIC` are not passed on to the caller's
                    // report.
                    if (erreurRow.CodeControle == "C110" || erreurRow.CodeControle == "C111") { dtRapportErr.Rows.Add(erreurRow.NomControle, "Onglet : " + nomOnglet + " - " + erreurRow.Erreur); }
                }

                rapport.DonneesRapport = dtRapportErr;
                _importSrv.AjouterRapportDsControl(ref dsRapport, rapport);
            }
            catch (ArcanhException ex) { throw ex; }
            catch (Exception ex) { throw new ArcanhException(ex, "ImporterTIC"); }
            finally
            {
                // `_classeurTIC` is read in `finally` too, so this method assumes the control step
                // left it assigned.
                if (file != null) { file.Close(); }
                if (_classeurTIC.WorkbookSet.HasLock) { _classeurTIC.WorkbookSet.ReleaseLock(); }
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
        }
        
        /// <summary>
        /// Handles one TIC row for one account. For each mapped section it makes sure an entry
        /// exists, then reads each of its TIC columns: non-numeric text is reported, and each
        /// non-zero number is added to the section's total. Empty cells are skipped. Without
        /// per-account entry, amounts on the T3 PM/PNM accounts are also subtracted from PT.
        /// </summary>
        private void AjouterMontantTICParSA(ref DataTable dtRapportErr, string CompteRTC, IWorksheet sheetTIC, int iLig, Dictionary<string, string> lst_SAFORMAT_RTC)
        {
            try
            {
                // Created by `ImporterTIC` just before the call; a missing account would throw
                // here.
                Dictionary<string, double> lgnSACompte = this._Montant_CPTE_SA[CompteRTC];

                foreach (string codeSA in lst_SAFORMAT_RTC.Keys)
                {
                    // Every mapped section gets an entry, even at 0, so the file loop sees it and
                    // skips it as zero.
                    if (!lgnSACompte.ContainsKey(codeSA))
                    {
                        lgnSACompte.Add(codeSA, 0);
                    }

                    string[] cols = lst_SAFORMAT_RTC[codeSA].Split(new Char[] { ';' });
                    foreach (string colSA in cols)
                    {
                        // Column indexes are stored as text in `_lst_SAFORMAT_CN` and converted
                        // back; the column scan stops below 10000, which fits a 16-bit integer.
                        IRange valeur = sheetTIC.Cells[iLig, Convert.ToInt16(colSA)];
                        if (valeur.Value != null)
                        {
                            double montantTIC = 0;
                            // The cell value goes through `ToString` and is parsed back with the
                            // current culture; a value that does not parse is reported and not
                            // added.
                            if (!double.TryParse(valeur.Value.ToString(), out montantTIC))
                            {
                                dtRapportErr.Rows.Add("Montant invalide : " + sheetTIC.Cells[iLig, Convert.ToInt16(colSA)].Text, " Compte TIC/SA concerné : " + CompteRTC + "/" + codeSA);
                            }
                            else
                            {
                                if (montantTIC != 0)
                                {
                                    //Cas cpte T3 PM PNM : il faut enlever à l'IRAD le montant T3 RTC 
                                    if (Etat.Etablissement.MontantParCpte == false)
                                    {
                                        // With per-account entry off, a T3 amount mapped to
                                        // PT3PMX9 or PT3PNMX9 is also subtracted from the PT line
                                        // of the same section, whether the TIC row whose code is
                                        // P3 (mapped to PT) comes before or after. Example: PT
                                        // holds 1000 for a section and PT3PMX9 brings 200, so PT
                                        // drops to 800 and PT3PMX9 gets 200.
                                        if (CompteRTC == "PT3PMX9" || CompteRTC == "PT3PNMX9")
                                        {
                                            if (!this._Montant_CPTE_SA.ContainsKey("PT")) { this._Montant_CPTE_SA.Add("PT", new Dictionary<string, double>()); }
                                            double montantPT; this._Montant_CPTE_SA["PT"].TryGetValue(codeSA, out montantPT);
                                            // `TryGetValue` yields 0 for a section not yet seen on
                                            // PT, so PT can go negative first. Example: PT3PMX9
                                            // bringing 200 before the P3 row sets PT to -200, and
                                            // a P3 amount of 1000 read later brings it to 800.
                                            this._Montant_CPTE_SA["PT"][codeSA] = montantPT - montantTIC;
                                        }
                                    }

                                    // The amount is added to the account being read even when it
                                    // was also subtracted from PT just above.
                                    lgnSACompte[codeSA] += montantTIC;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { throw new ArcanhException(ex, "AjouterMontantTICParSA"); }
        }

        /// <summary>
        /// Copies the entries of another RTC workbook into this one. It resets the Fic_export
        /// folder, opens the source in its own workbook set and wraps it in a second
        /// `ClasseurRTCSrv`, then exports the source's entries as flat files. It then reinitialises
        /// this workbook, imports every file after clearing each target sheet, and protects the
        /// sheets again. The `ImportClasseur` flag is cleared in `finally`.
        /// </summary>
        public void ImporterClasseur(string cheminClasseur, ref Quatevia.ArcanhBase.Service.ImportFichier.dsControle dsRapport)
        {
            IWorkbook workbookSource;

            // A separate instance, so initialising the source does not replace this object's
            // `FeuillesARC` or lists; the static `_etab` is still shared.
            ClasseurRTCSrv classeurSource = new ClasseurRTCSrv();

            string repExport = Etat.CheminFichiersEtab + @"Fic_export\";
            try
            {
                //Nettoyage du répertoire "Fic_export\
                try
                {
                    // A folder locked by another program raises `IOException`, reported with a
                    // hint to close applications that use it.
                    if (System.IO.Directory.Exists(repExport)) { System.IO.Directory.Delete(repExport, true); }
                    System.IO.Directory.CreateDirectory(repExport);
                    if (!System.IO.Directory.Exists(repExport)) { System.IO.Directory.CreateDirectory(repExport); }
                }
                catch (IOException) { throw new ArcanhException("Une erreur est survenue sur la suppression du répertoire temporaire : \n" + repExport + "\n\nPour continuer, veuillez fermer les applications ou Explorateur Windows susceptibles d'utiliser ce répertoire.", "Import Classeur Arcanh") { AfficherStackTrace = false }; }

                //Chargement du classeur et extraction des valeurs
                try
                {
                    //Chargement du classeur
                    IWorkbookSet wbs = SpreadsheetGear.Factory.GetWorkbookSet(new CultureInfo("fr-FR") { NumberFormat = { NumberDecimalSeparator = ",", PercentDecimalSeparator = "," } });
                    // The workbook set created just above uses French culture with comma
                    // separators, so the source is read with comma decimals whatever the machine
                    // settings are.
                    wbs.Workbooks.Open(cheminClasseur);
                    workbookSource = wbs.Workbooks[0];
                    // `_workbook` is set directly, so `InitVariables` and the export use the
                    // source without running a generation.
                    classeurSource._workbook = workbookSource;
                    // A missing RTC tab makes this throw, which is reported as "not a valid
                    // classeur" along with any opening failure.
                    classeurSource.InitVariables();
                }
                catch (Exception) { throw new ArcanhException("Chargement impossible : le fichier sélectionné n'est pas un classeur Arcanh valide.", "Import Classeur Arcanh") { AfficherStackTrace = false }; }

                //Import du classeur
                //---------------------------
                //On exporte les onglets dans le répertoire Fic_export
                try
                {
                    if (!System.IO.Directory.Exists(repExport)) { System.IO.Directory.CreateDirectory(repExport); }
                    Quatevia.ArcanhBase.Service.ControlerSrv.ImportClasseur = true;
                    
                    // The source now has a workbook, so `ExporterDonneesSaisies` skips generation
                    // and writes one file per registered sheet that has an import code column.
                    classeurSource.ExporterDonneesSaisies(repExport);
                    classeurSource = null;
                }
                catch (IOException) { throw new ArcanhException("Une erreur est survenue sur la suppression du répertoire temporaire : \n" + repExport + "\n\nPour continuer, veuillez fermer les applications ou Explorateur Windows susceptibles d'utiliser ce répertoire.", "Import Classeur Arcanh") { AfficherStackTrace = false }; }
                catch (Exception) { throw new ArcanhException("Extraction des données impossible : le fichier sélectionné n'est pas un classeur Arcanh valide.", "Import Classeur Arcanh") { AfficherStackTrace = false }; }

                // The lists are rebuilt on this workbook after the source instance's InitVariables
                // has run.
                InitVariables();

                //L'import est effectué dans les fichiers plats
                ImportToutFicherPlat(repExport, ref dsRapport, true);

                // InitVariables unprotected the sheets: they are protected again, as after a generation.
                this.ProtegeTout(_workbook, true);
            }
            //On catche les erreurs non-gérées
            catch (ArcanhException ex) { throw ex; }
            catch (Exception ex) { throw new ArcanhException(ex, "ImporterClasseur"); }
            finally
            {
                // Releases whatever lock is held on this workbook; the source workbook set is not
                // released here.
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
                Quatevia.ArcanhBase.Service.ControlerSrv.ImportClasseur = false;
            }
        }

        /// <summary>
        /// Imports each visible sheet's `Onglet_&lt;name&gt;.txt` from the folder, optionally
        /// clearing the sheet first, then reselects the sheet that was active before. Hidden
        /// sheets, such as the unused CN variant, are skipped even when a file exists. Failures are
        /// wrapped with an import message.
        /// </summary>
        private void ImportToutFicherPlat(string repFichierPlats, ref Quatevia.ArcanhBase.Service.ImportFichier.dsControle dsRapport, bool supprDonneesAvantImport)
        {
            //Import des fichiers texte
            try
            {
                // Ensures exactly one trailing backslash. Example: a folder ending in two
                // backslashes, or in none, ends up with one.
                repFichierPlats = repFichierPlats.TrimEnd(new char[] { '\\' }) + @"\";

                // Each sheet is selected in turn below, so the active sheet is restored at the
                // end.
                string nomOngletActif = this._workbook.ActiveSheet.Name;
                foreach (IWorksheet sheetRTC in _workbook.Worksheets)
                {
                    // `ImporterFichierPlat` releases the lock in its `finally`, so it is taken
                    // again on each pass.
                    if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }
                    string nomFichiersPlats = repFichierPlats + @"Onglet_" + sheetRTC.Name + ".txt";
                    if (File.Exists(nomFichiersPlats) == true && sheetRTC.Visible == SheetVisibility.Visible)
                    {
                        try { sheetRTC.Select(); }
                        catch { sheetRTC.Select(); }
                        
                        // Clears the sheet that was just selected, since `SupprimerDonneesFeuille`
                        // works on the active sheet.
                        if (supprDonneesAvantImport == true) {this.SupprimerDonneesFeuille();}
                        Quatevia.ArcanhBase.Service.ControlerSrv.ImportClasseur = true;
                        ImporterFichierPlat(nomFichiersPlats, ref dsRapport);
                    }
                }

                // The reselection needs the lock, which the last import released.
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }
                _workbook.Worksheets[nomOngletActif].Select();
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }

                Quatevia.ArcanhBase.Service.ControlerSrv.ImportClasseur = false;
            }
            catch (Exception ex) { throw new ArcanhException(ex, "Une erreur est survenue sur l'import des données.", "Import Classeur Arcanh"); }
        }

        /// <summary>
        /// Imports one flat file into the active sheet: builds that sheet's row map from its import
        /// code column and its column map, then lets the importer replace `dsRapport`. The active
        /// sheet must be registered in `FeuillesARC`.
        /// </summary>
        public void ImporterFichierPlat(string cheminFichier, ref Quatevia.ArcanhBase.Service.ImportFichier.dsControle dsRapport)
        {
            try
            {
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }
                
                Dictionary<string, int> listeLignes;
                Dictionary<string, int> listeColonnes = new Dictionary<string, int>();

                IWorksheet sheetActif = (IWorksheet)_workbook.ActiveSheet;
                listeLignes = ClasseurBaseSrv.RepertorierLignes(sheetActif, FeuillesARC[sheetActif.Name].ColCodeImport, FeuillesARC[sheetActif.Name].TabLigneDeb, FeuillesARC[sheetActif.Name].TabLigneFin, null);
                listeColonnes = ClasseurBaseSrv.RepertorierColonnes(FeuillesARC[sheetActif.Name]);

                // `dsRapport` becomes whatever the importer returns.
                dsRapport = _importSrv.ImporterFichier(ref dsRapport, FeuillesARC[sheetActif.Name], cheminFichier, TYPE_FIC.TEXTE, listeLignes, listeColonnes);
            }
            //On catche les erreurs non-gérées
            catch (ArcanhException ex) { throw ex; }
            catch (Exception ex) { throw new ArcanhException(ex, "ImporterFichierPlat"); }
            finally
            {
                // Releases the lock even when the caller took it, which is why
                // `ImportToutFicherPlat` takes it again before each sheet.
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
        }

        /// <summary>
        /// Méthode servant à importé le fichier DGFIP dans un fichier plat qui servira à être importé dans ARCANH
        /// </summary>
        /// <param name="cheminFichier"></param>
        /// <param name="dsRapport"></param>
        public void ImporterDGFIP(string cheminFichier, ref Quatevia.ArcanhBase.Service.ImportFichier.dsControle dsRapport)
        {
            // Converts a DGFIP ledger, as a workbook or as ';'-separated text, into
            // Fic_export\dgfip.csv, keeping only accounts that start with 6 or 7. Each line is
            // "account;montant;amount", where amount is the sum of the two amount columns. The
            // file is then imported through `Importer("TEXT")`, which loads it into the active
            // sheet; that is CRP when the DGFIP button is enabled.
            System.IO.StreamWriter file = null;

            try
            {
                //Instanciation d l'information du fichier choisie par l'utilisateur
                FileInfo info = new FileInfo(cheminFichier);

                //Répertoire contenant les csv des Fichiers DGFIP converti
                string repFichierPlats = Etat.CheminFichiersEtab + @"Fic_export\";

                if (System.IO.Directory.Exists(repFichierPlats))
                {
                    System.IO.Directory.Delete(repFichierPlats, true);
                }

                System.IO.Directory.CreateDirectory(repFichierPlats);
                if (!System.IO.Directory.Exists(repFichierPlats)) { System.IO.Directory.CreateDirectory(repFichierPlats); }

                string fichierPlat = repFichierPlats +  "dgfip.csv";

                //file est le StreamWriter vers le lequel on va écrire le fichier
                file = new System.IO.StreamWriter(fichierPlat, false, System.Text.Encoding.Default);

                // .xls/.xlsx files read column A as the account and columns K and L (indexes 10
                // and 11) as debit and credit. The loop stops after 5 empty cells in a row or at
                // 100000 rows, and only accounts starting with 6 or 7 are kept.
                if (info.Extension.ToLower() == ".xls" || info.Extension.ToLower() == ".xlsx")
                {
                    //Ouverture du classeur et extraction des valeurs
                    IWorkbook oWorkbook = ClasseurBaseSrv.OuvrirClasseur(info.FullName);
                    // The ledger's own workbook set is locked for reading and released after the
                    // loop.
                    if (!oWorkbook.WorkbookSet.HasLock) { oWorkbook.WorkbookSet.GetLock(); }
                    IWorksheet oSheet = oWorkbook.Worksheets[0];

                    int vide = 0;

                    for (int lig = 0; lig < 100000; lig++)
                    {
                        //On récupère une valeur de la ligne
                        string valeur = oSheet.Cells[lig, 0].Text.Trim();
                        //Compteur pour le break
                        if (!string.IsNullOrEmpty(valeur)) { vide = 0; }
                        // The test comes before the counter is raised, so the loop ends on the
                        // sixth consecutive blank cell in column A.
                        if (vide >= 5) { break; }
                        if (string.IsNullOrEmpty(valeur))
                        {
                            vide++;
                        }
                        else if (valeur.StartsWith("6") || valeur.StartsWith("7"))
                        {
                            double montantDebiteur = 0;
                            double montantCrediteur = 0;

                            //Trasformation de la case en double
                            if (oSheet.Cells[lig, 10].ValueType == SpreadsheetGear.ValueType.Number)
                            { double.TryParse(oSheet.Cells[lig, 10].Value.ToString(), out montantDebiteur); }
                            
                            // Cells that are not numeric count as 0 rather than being reported.
                            if (oSheet.Cells[lig, 11].ValueType == SpreadsheetGear.ValueType.Number)
                            { double.TryParse(oSheet.Cells[lig, 11].Value.ToString(), out montantCrediteur); }
                            
                            //Ecriture dans le fichier Csv
                            if (valeur.StartsWith("6") || valeur.StartsWith("7"))
                            { 
                                // Example: 120 in column K and 30 in column L give a line with the
                                // account, "montant" and 150, formatted with the current culture.
                                file.WriteLine(valeur + ";montant;" + (montantDebiteur + montantCrediteur).ToString()); 
                            }
                        }
                    }
                    //Fermeture Excel
                    if (oWorkbook.WorkbookSet.HasLock) { oWorkbook.WorkbookSet.ReleaseLock(); }
                    // Only the lock is released here; the ledger workbook is just dropped.
                    oWorkbook = null;
                }
                else
                {
                    System.IO.StreamReader streamFichierPlat = null;
                    try
                    {
                        streamFichierPlat = new System.IO.StreamReader(info.FullName, System.Text.Encoding.Default);
                        string ligne = "";

                        // Text lines with fewer than 12 fields are skipped without a report.
                        while ((ligne = streamFichierPlat.ReadLine()) != null)
                        {
                            //Split de la ligne du csv
                            string[] colonne = ligne.Split(new Char[] { ';' });

                            //Dégroupage des lignes csv
                            if (colonne.Length >= 12)
                            {
                                // Fields 10 and 11 hold the two amounts; only the account field is
                                // trimmed before the prefix test.
                                if (colonne[0].StartsWith("6") || colonne[0].StartsWith("7"))
                                {
                                    double montantC = 0;
                                    double montantD = 0;

                                    // Commas become dots and the text is parsed with the invariant
                                    // culture. Example: "100,5" gives 100.5; a value that does not
                                    // parse counts as 0.
                                    double.TryParse(colonne[10].Trim().Replace(",","."), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out montantC);
                                    double.TryParse(colonne[11].Trim().Replace(",","."), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out montantD);
                                    file.WriteLine(colonne[0].Trim() + ";montant;" + (montantD + montantC).ToString());
                                }
                            }
                        }
                    }
                    finally
                    {
                        // The input reader is closed even when a line fails.
                        if (streamFichierPlat != null) { streamFichierPlat.Close(); }
                    }
                }
                    //fermeture du file
                file.Close();

                
                //Import du fichier csv nouvellement créé        
                this.Importer("TEXT",fichierPlat,ref dsRapport);
                
            }
            //On catche les erreurs non-gérées
            catch (Exception ex) { throw new ArcanhException(ex, "ImporterDGFIP"); }
            finally
            {
                // The output is closed again in `finally`, which does nothing when it is already
                // closed.
                if (file != null) { file.Close(); }
            }
        }
        
        /// <summary>
        /// Writes the entries of each registered sheet that has an import code column as a flat
        /// text file in `repExport`. When no workbook is loaded, a full generation runs first, and
        /// that generation re-imports the saved files. The lock is released only if this call took
        /// it.
        /// </summary>
        public override void ExporterDonneesSaisies(string repExport)
        {
            bool getLock = false;

            try
            {
                // `_etab` is static and may not have been set yet when no generation has run in
                // this process.
                if (_etab == null) { _etab = Etat.Etablissement; }
                // With no progress callback, the generation builds and fills the workbook and
                // leaves it in `_workbook`.
                if (_workbook == null) { _workbook = this.GenererClasseur(null); }
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); getLock = true; }

                if (!System.IO.Directory.Exists(repExport)) { System.IO.Directory.CreateDirectory(repExport); }

                Dictionary<string, int> onglets;
                Dictionary<string, int> colonnes = new Dictionary<string, int>();
                // Points the importer at the current template before exporting.
                _importSrv.WorkbookModele = ClasseurBaseSrv.WorkbookModele;
                foreach (IWorksheet sheetRTC in _workbook.Sheets)
                {
                    if (FeuillesARC.ContainsKey(sheetRTC.Name))
                    {
                        FeuilleARC feuilleRTC = FeuillesARC[sheetRTC.Name];

                        // Sheets without an import code column, such as the control sheet if the
                        // template gives it none, produce no file.
                        if (feuilleRTC.ColCodeImport > 0)
                        {
                            onglets = ClasseurBaseSrv.RepertorierLignes(sheetRTC, FeuillesARC[sheetRTC.Name].ColCodeImport, FeuillesARC[sheetRTC.Name].TabLigneDeb, FeuillesARC[sheetRTC.Name].TabLigneFin, null, false);
                            colonnes = ClasseurBaseSrv.RepertorierColonnes(FeuillesARC[sheetRTC.Name]);
                            // The rows are listed from the import code column and the columns from
                            // the sheet's blocks, so each file holds values keyed by code.
                            _importSrv.ExporterSaisiesFichier(feuilleRTC.Sheet, repExport, TYPE_FIC.TEXTE, onglets, colonnes, false);
                        }
                    }
                }

            }
            //On catche les erreurs non-gérées
            catch (Exception ex) { throw new ArcanhException(ex, "ExporterDonneesSaisies"); }
            finally
            {
                // The `getLock` flag keeps a lock held by the caller, such as `ImporterClasseur`,
                // in place.
                if (getLock == true && _workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
        }

        #endregion
    }
}
