/*
 * Defines an SSR activity section that passes three empty strings to SABase and tags itself as
 * SAC_SSR.
 */
#region Using Directives
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.Arcanh.Domaine
{
    /// <summary>
    /// Sections d'activité SSR
    /// </summary>
    public class SAC_SSR : SABase
    {
        public SAC_SSR()
            : base("", "", "")
        {
            this.TypeSA = enumTypeSA.SAC_SSR;
        }
    }
}
