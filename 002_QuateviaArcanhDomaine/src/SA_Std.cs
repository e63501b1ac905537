/*
 * Defines a standard section that passes three empty strings to SABase and tags itself as OS_Std.
 */
#region Using Directives
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.Arcanh.Domaine
{
    /// <summary>
    /// Standard
    /// </summary>
    public class SA_Std: SABase
    {
        public SA_Std()
            : base("", "", "")
        {
            this.TypeSA = enumTypeSA.OS_Std;
        }
    }
}
