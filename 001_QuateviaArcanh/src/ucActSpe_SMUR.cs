using Quatevia.Arcanh.Service;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Sections SMUR de l'établissement (activités spécifiques MCO). Saisie et contrôles : ActSpe_SMURSrv.
    /// </summary>
    public class ucActSpe_SMUR : Quatevia.ArcanhBase.IHM.ucSAListeSaisie
    {
        public ucActSpe_SMUR()
            : base(new ActSpe_SMURSrv(), "Activités spécifiques SMUR")
        {
        }
    }
}
