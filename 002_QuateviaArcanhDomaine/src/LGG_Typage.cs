/*
 * Holds an establishment's typing choices for catering and laundry, plus an administrative and a
 * hospital service selector, as plain settable fields keyed by Id and IdEtab. Two label properties
 * turn the catering and laundry typing enums into display text from the shared constants. They
 * differ only in which fully sub-contracted wording they pick. No value is checked when set, and
 * reading a label is a pure lookup.
 */
#region Using Directives
using System;
using Quatevia.ArcanhBase.Domaine;
using System.Data.SqlClient;
#endregion


namespace Quatevia.Arcanh.Domaine
{
	public class LGG_Typage
	{
        /// <summary>
        /// Display labels shared by both label properties; only the fully sub-contracted case has
        /// separate catering and laundry wordings.
        /// </summary>
        public const string Lib_Type_Internalise = "Totalement internalisée";
        public const string Lib_Type_SousTraite_RESTAU = "Totalement sous-traitée (gestion, production et distribution en salle et aux services)";
        public const string Lib_Type_SousTraite_BLANCH = "Totalement sous-traitée (gestion, production et distribution aux services y compris lingerie)";
        public const string Lib_Type_PartielSousTraite = "Partiellement sous-traitée (une partie du processus est sous-traité)";
        public const string Lib_Type_Groupement = "Groupement";

        /// <summary>
        /// AutreRest takes the implicit value 1. The fields of this and the other enums here are
        /// never initialised, so a new instance starts at the 0 member of each: Rest, NULL, NULL,
        /// Admin and Hospit.
        /// </summary>
        public enum EnumDecoupageRestau { Rest = 0, AutreRest };
        private EnumDecoupageRestau _decoupRest;

        public enum EnumTypageRest { NULL = 0, TotalInterne = 1, TotalSousTrait = 2, PartielSousTrait = 3, Groupement = 4 };
        private EnumTypageRest _typageRest;

        public enum EnumTypageBlanc { NULL = 0, TotalInterne = 1, TotalSousTrait = 2, PartielSousTrait = 3, Groupement = 4 };
        private EnumTypageBlanc _typageBlanc;

        public enum EnumServiceAdmin { Admin = 0, Direction = 1 };
        private EnumServiceAdmin _serviceAdmin;

        public enum EnumServiceHospit { Hospit = 0, HospitGarage = 1 };
        private EnumServiceHospit _serviceHospit;


        /// <summary>
        /// Both identifiers start at -1 until a caller sets them.
        /// </summary>
        long _id = -1;
        public long Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        long _idEtab = -1;
        public long IdEtab
        {
            get { return this._idEtab; }
            set { this._idEtab = value; }
        }


        public EnumDecoupageRestau Rest
        {
            get { return this._decoupRest; }
            set { this._decoupRest = value; }
        }

        public EnumTypageRest TypageRestau
        {
            get { return this._typageRest; }
            set { this._typageRest = value; }
        }

        public string TypageRestaurationLibelle
        {
            get
            {
                // NULL and any value outside the declared members (for example a value cast from
                // 7) give an empty string, so callers get no label rather than an error.
                switch (_typageRest)
                {
                    case EnumTypageRest.NULL: return String.Empty;
                    case EnumTypageRest.TotalInterne : return Lib_Type_Internalise;
                    case EnumTypageRest.PartielSousTrait : return Lib_Type_PartielSousTraite;
                    case EnumTypageRest.TotalSousTrait : return Lib_Type_SousTraite_RESTAU;
                    case EnumTypageRest.Groupement: return Lib_Type_Groupement;
                    default: return String.Empty;
                }
            }

        }

        public EnumTypageBlanc TypageBlanch
        {
            get { return this._typageBlanc; }
            set { this._typageBlanc = value; }
        }

        public string TypageBlanchisserieLibelle
        {
            get
            {
                // Same mapping as the catering label except for TotalSousTrait, which yields the
                // laundry wording; e.g. TypageBlanch = TotalSousTrait returns
                // Lib_Type_SousTraite_BLANCH.
                switch (_typageBlanc)
                {
                    case EnumTypageBlanc.NULL: return String.Empty;
                    case EnumTypageBlanc.TotalInterne: return Lib_Type_Internalise;
                    case EnumTypageBlanc.PartielSousTrait: return Lib_Type_PartielSousTraite;
                    case EnumTypageBlanc.TotalSousTrait: return Lib_Type_SousTraite_BLANCH;
                    case EnumTypageBlanc.Groupement: return Lib_Type_Groupement;
                    default: return String.Empty;
                }
            }

        }

        public EnumServiceAdmin ServiceAdmin
        {
            get { return this._serviceAdmin; }
            set { this._serviceAdmin = value; }
        }

        public EnumServiceHospit ServiceHospit
        {
            get { return this._serviceHospit; }
            set { this._serviceHospit = value; }
        }
	}
}
