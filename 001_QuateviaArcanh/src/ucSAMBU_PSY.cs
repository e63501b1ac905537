using Quatevia.Arcanh.Service;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Sections d'activité ambulatoire PSY de l'établissement. Saisie et contrôles : SAMBU_PSYSrv.
    /// </summary>
    public class ucSAMBU_PSY : Quatevia.ArcanhBase.IHM.ucSAListeSaisie
    {
        public ucSAMBU_PSY()
            : base(new SAMBU_PSYSrv(), "Sections ambulatoires PSY")
        {
        }
    }
}
