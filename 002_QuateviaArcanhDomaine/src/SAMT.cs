/*
 * Models a medico-technical activity section. The Est* properties classify it by testing whether
 * its RacineSA starts with one of three root codes. Two enum-backed pairs store the ambulatory
 * type and the operating mode, each with French display text. The constructor tags the instance as
 * SAMT, starts NatureUO empty and sets the intern and student full-time-equivalent figures to 0.
 * NatureUOPourImport supplies a fresh code-to-label table of unit natures for import.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.Arcanh.Domaine
{
    /// <summary>
    /// Sections d'activité médico-techniques
    /// </summary>
    public class SAMT : SABase
    {
        /// <summary>
        /// Roots are compared as string prefixes, so any code that begins with these digits
        /// matches, not only the exact value.
        /// </summary>
        public const string RACINE_DIALYSE = "9331";
        public const string RACINE_RADIOTHERAPIE = "9332";
        public const string RACINE_URGENCE = "9321";

        public enum EnumTypeSAMT
        {
            NonConcerne = 0,
            Ambulatoire = 1,
            NonAmbulatoire = 2
        }

        public enum EnumModeSAMT
        {
            Interne = 1,
            SousTraitance = 2,
            Groupement = 3
        }

        public SAMT() : base("", "","")
        {
            _natureUO = String.Empty;
            _nbETPInternes = 0;
            _nbETPEtudiants = 0;
            this.TypeSA = enumTypeSA.SAMT;
        }

        /// <summary>
        /// Est une Urgence
        /// </summary>
        public bool EstUrgence
        {
            // Each check calls StartsWith on RacineSA, so RacineSA must be non-null or a
            // NullReferenceException is thrown.
            get { return this.RacineSA.StartsWith(SAMT.RACINE_URGENCE);}
        }

        /// <summary>
        /// Est une RadioTherapie
        /// </summary>
        public bool EstRadioTherapie
        {
            get { return this.RacineSA.StartsWith(SAMT.RACINE_RADIOTHERAPIE);}
        }

        /// <summary>
        /// Est une Dialyse
        /// </summary>
        public bool EstDialyse
        {
            get { return this.RacineSA.StartsWith(SAMT.RACINE_DIALYSE);}
        }

        /// <summary>
        /// EstSAMT_DialsyeRadioTUrgencee
        /// </summary>
        public bool EstSAMT_DialsyeRadioTUrgence
        {
            get { return SAMT_Type_DialsyeRadioTUrgence(this.RacineSA); }
        }

        /// <summary>
        /// EstSAMT_DialsyeRadioTUrgencee
        /// </summary>
        public static bool SAMT_Type_DialsyeRadioTUrgence(string codeSA)
        {
            // True when the code starts with any of the three roots; e.g. "93215" matches the
            // urgence root "9321", while "9333" matches none and returns false. codeSA must not be
            // null.
            if (codeSA.StartsWith(SAMT.RACINE_RADIOTHERAPIE) || codeSA.StartsWith(SAMT.RACINE_DIALYSE) || codeSA.StartsWith(SAMT.RACINE_URGENCE))
            {
                return true;
            }
            return false;
        }

        string _natureUO;
        /// <summary>
        /// NatureUO
        /// </summary>
        public string NatureUO
        {
            get { return this._natureUO; }
            set { this._natureUO = value; }
        }

        decimal? _nbETPInternes = new Nullable<decimal>(0);
        /// <summary>
        /// NbETPInternes
        /// </summary>
        public decimal? NbETPInternes
        {
            get { return this._nbETPInternes; }
            set { this._nbETPInternes = value; }
        }

        decimal? _nbETPEtudiants = new Nullable<decimal>(0);
        /// <summary>
        /// NbETPEtudiants
        /// </summary>
        public decimal? NbETPEtudiants
        {
            get { return this._nbETPEtudiants; }
            set { this._nbETPEtudiants = value; }
        }


        #region SAMT TYPE
        /// <summary>
        /// Never initialised, so a new instance is NonConcerne and displays "Non concerné".
        /// </summary>
        EnumTypeSAMT _typeSAMT;
        public EnumTypeSAMT TypeSAMT
        {
            get { return _typeSAMT; }
            set { _typeSAMT = value; }
        }

        public string TypeSAMT_Affichage
        {
            get {
                string ret = "";
                switch (this._typeSAMT)
                {
                    case EnumTypeSAMT.NonConcerne:
                        ret = "Non concerné";
                        break;
                    case EnumTypeSAMT.NonAmbulatoire:
                        ret = "Non dédié";
                        break;
                    case EnumTypeSAMT.Ambulatoire:
                        ret = "Dédié";
                        break;
                    default:
                        break;
                }; return ret;
            }
        }
        #endregion

        #region SAMT MODE
        /// <summary>
        /// EnumModeSAMT has no 0 member, so a new instance holds 0, which is not a declared mode,
        /// and ModeSAMT_Affichage returns an empty string until a mode is set.
        /// </summary>
        EnumModeSAMT _modeSAMT;
        public EnumModeSAMT ModeSAMT
        {
            get { return _modeSAMT; }
            set { _modeSAMT = value; }
        }

        public string ModeSAMT_Affichage
        {
            get
            {
                string ret = "";
                switch (this._modeSAMT)
                {
                    case EnumModeSAMT.Interne:
                        ret = "Interne";
                        break;
                    case EnumModeSAMT.SousTraitance:
                        ret = "Sous-traitance";
                        break;
                    default:
                        break;
                }
                // The first switch covers Interne and SousTraitance and this one covers only
                // Groupement; since each value matches at most one case, the result equals that of
                // a single combined switch.
                switch (this._modeSAMT)
                {
                    case EnumModeSAMT.Groupement:
                        ret = "Groupement";
                        break;
                    default:
                        break;
                }
                return ret;
            }
        }
        #endregion

        public static Dictionary<string, string> NatureUOPourImport
        {
            get
            {
                // A new dictionary is built on every read, so callers may modify their copy
                // without affecting later reads; the keys are the strings "1" to "9", and the
                // indexer throws KeyNotFoundException for any other key.
                return new Dictionary<string, string>
                {
                    {"1","ICR/AHN"},
                    {"2","B/BHN"},
                    {"3","Passage"},
                    {"4", "Demi-heure"},
                    {"5","ICR"},
                    {"6","AMK"},
                    {"7", "Minute"},
                    {"8","Montant"},
                    {"9","Séances"}
                };
            }
        }
    }
}
