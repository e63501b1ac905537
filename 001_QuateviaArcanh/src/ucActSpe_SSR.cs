using Quatevia.Arcanh.Service;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Activités spécifiques SSR de l'établissement. Saisie et contrôles : ActSpe_SSRSrv.
    /// </summary>
    public class ucActSpe_SSR : Quatevia.ArcanhBase.IHM.ucSAListeSaisie
    {
        public ucActSpe_SSR()
            : base(new ActSpe_SSRSrv(), "Activités spécifiques SSR")
        {
        }
    }
}
