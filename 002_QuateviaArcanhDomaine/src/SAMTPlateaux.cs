/*
 * Defines a medico-technical platform section that uses SABase's parameterless constructor, tags
 * itself as SAMTPlateaux and exposes one root code constant.
 */
#region Using Directives
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.Arcanh.Domaine
{
    /// <summary>
    /// Plateaux médico-techniques
    /// </summary>
    public class SAMTPlateaux : SABase
    {
        public const string RACINE_SA_BALNEO_NA = "9327176";

        public SAMTPlateaux()
        {
            this.TypeSA = enumTypeSA.SAMTPlateaux;
        }
    }
}
