using Quatevia.Arcanh.Service;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Plateaux techniques PSY de l'établissement. Saisie et contrôles : Plateau_PSYSrv.
    /// </summary>
    public class ucPlateaux_PSY : Quatevia.ArcanhBase.IHM.ucSAListeSaisie
    {
        public ucPlateaux_PSY()
            : base(new Plateau_PSYSrv(), "Plateaux techniques PSY")
        {
        }
    }
}
