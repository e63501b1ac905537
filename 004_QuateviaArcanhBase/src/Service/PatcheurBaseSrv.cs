#region Using Directives
using System;
using System.Collections.Generic;
#endregion

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Mise à jour des données au changement de version du logiciel ; chaque produit la précise
    /// dans Patcher.
    /// </summary>
    public class PatcheurBaseSrv
    {
        /// <summary>
        /// Service classeur utilisé par la mise à jour.
        /// </summary>
        protected ClasseurBaseSrv _ClasseurBaseSrv = new ClasseurBaseSrv();

        /// <summary>
        /// Anciens codes et leurs remplaçants, clé de la forme "c_ind|70818", valeur des codes
        /// joints par '+' ; chaque produit la remplit.
        /// </summary>
        Dictionary<string, string> _dicoCorrespSAPourPatch = new Dictionary<string, string>();
        public Dictionary<string, string> DicoCorrespSAPourPatch
        {
            get { return this._dicoCorrespSAPourPatch; }
            set { this._dicoCorrespSAPourPatch = value; }
        }

        /// <summary>
        /// Rien à mettre à jour par défaut.
        /// </summary>
        public virtual bool Patcher()
        {
            return true;
        }

        /// <summary>
        /// Ferme le classeur modèle gardé par ClasseurBaseSrv : le prochain accès à WorkbookModele le
        /// rouvre, et prend ainsi le modèle qui vaut après la mise à jour.
        /// </summary>
        public void FermerClasseurModele()
        {
            if (ClasseurBaseSrv._workbookModele != null && ClasseurBaseSrv._workbookModele.Sheets != null)
            {
                ClasseurBaseSrv._workbookModele.Close();
            }
        }
    }
}
