using Quatevia.Arcanh.Service;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Plateaux médico-techniques SSR de l'établissement. Saisie et contrôles : SAMTPlateauxSrv.
    /// </summary>
    public class ucSAMTPlateaux : Quatevia.ArcanhBase.IHM.ucSAListeSaisie
    {
        public ucSAMTPlateaux()
            : base(new SAMTPlateauxSrv(), "Plateaux techniques SSR")
        {
        }
    }
}
