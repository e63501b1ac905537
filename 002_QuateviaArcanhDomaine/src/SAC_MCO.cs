/*
 * Defines an MCO activity section on top of SABase that tags itself as SAC_MCO at construction. It
 * carries a hospitalisation type whose display label is recomputed on each read by the static
 * CalcTypeHospitLibelle. Root codes and hospitalisation labels are exposed as public string
 * constants.
 */
#region Using Directives
using System;
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.Arcanh.Domaine
{
    /// <summary>
    /// Sections d'activité MCO
    /// </summary>
    public class SAC_MCO : SABase
    {
        public const string RACINE_REANIMATION = "9333";
        public const string RACINE_UNITE_UHCD  = "93415";
        public const string RACINE_SCU_1 = "934141";
        public const string RACINE_SCU_2 = "934231";
        public const string RACINE_SCU_3 = "934142";
        public const string RACINE_SCU_4 = "934232";

        public const string Hospit_Complet = "Hospitalisation complète";
        public const string Hospit_Semaine = "Hospitalisation complète de semaine";
        public const string Hospit_Jour = "Hospitalisation de Jour-Nuit (Bilan compris)";
        public const string Hospit_Séances = "Séances";

        /// <summary>
        /// The values are explicit and 3 is skipped, so a stored or cast 3 is not a member and maps
        /// to an empty label.
        /// </summary>
        public enum EnumTypeHospit
        {
            NULL = 0,
            COMPLET = 1,
            SEMAINE = 2,
            JOUR = 4,
            SEANCE = 5,
        };
        EnumTypeHospit _typehospit;

        /// <summary>
        /// Static and protected, so the mapping depends only on its argument and derived classes
        /// can reuse it; NULL and undeclared values return an empty string.
        /// </summary>
        protected static string CalcTypeHospitLibelle(EnumTypeHospit typehospit)
        {
            switch (typehospit)
            {
                case EnumTypeHospit.NULL:
                    return String.Empty;
                case EnumTypeHospit.COMPLET:
                    return Hospit_Complet;
                case EnumTypeHospit.JOUR:
                    return Hospit_Jour;
                case EnumTypeHospit.SEANCE:
                    return Hospit_Séances;
                case EnumTypeHospit.SEMAINE:
                    return Hospit_Semaine;
                default:
                    return String.Empty;
            }
        }

        public SAC_MCO()
            : base("", "", "")
        {
            this.TypeSA = enumTypeSA.SAC_MCO;
        }

        public EnumTypeHospit TypeHospit
        {
            get { return _typehospit; }
            set { _typehospit = value; }
        }


        public string TypeHospitLibelle
        {
            get { return CalcTypeHospitLibelle(_typehospit); }
        }


    }
}
