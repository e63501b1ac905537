#region Using Directives
using System;
#endregion

namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// Etablissement dont on saisit le retraitement comptable.
    /// </summary>
    public class EtablissementBase
    {
        string _finess = String.Empty;
        public string Finess
        {
            get { return this._finess; }
            set { this._finess = value; }
        }
    }
}
