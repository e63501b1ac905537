/*
 * Defines a PSY activity section that passes three empty strings to SABase and tags itself as
 * SAC_PSY.
 */
#region Using Directives
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.Arcanh.Domaine
{
    /// <summary>
    /// Sections d'activité PSY
    /// </summary>
    public class SAC_PSY : SABase
    {
        public SAC_PSY()
            : base("", "", "")
        {
            this.TypeSA = enumTypeSA.SAC_PSY;
        }
    }
}
