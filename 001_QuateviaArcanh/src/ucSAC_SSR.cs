using Quatevia.Arcanh.Service;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Sections d'activité clinique SSR de l'établissement. Saisie et contrôles : SAC_SSRSrv.
    /// </summary>
    public class ucSAC_SSR : Quatevia.ArcanhBase.IHM.ucSAListeSaisie
    {
        public ucSAC_SSR()
            : base(new SAC_SSRSrv(), "Sections d'hospitalisation SSR")
        {
        }
    }
}
