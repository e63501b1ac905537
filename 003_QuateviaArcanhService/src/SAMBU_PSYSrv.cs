#region Using Directives
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// Sections ambulatoires PSY (famille SAMBU) : mêmes règles et même fichier d'import que les
    /// sections d'hospitalisation PSY.
    /// </summary>
    public class SAMBU_PSYSrv : SAC_PSYSrv
    {
        public SAMBU_PSYSrv()
            : base(SABase.enumTypeSA.SAMBU)
        {
        }
    }
}
