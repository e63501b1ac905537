using Quatevia.Arcanh.Service;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Sections d'activité clinique PSY de l'établissement. Saisie et contrôles : SAC_PSYSrv.
    /// </summary>
    public class ucSAC_PSY : Quatevia.ArcanhBase.IHM.ucSAListeSaisie
    {
        public ucSAC_PSY()
            : base(new SAC_PSYSrv(), "Sections d'hospitalisation PSY")
        {
        }
    }
}
