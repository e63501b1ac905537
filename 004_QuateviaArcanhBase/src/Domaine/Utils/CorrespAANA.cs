#region Using Directives
using System;
#endregion

namespace Quatevia.ArcanhBase.Domaine.Utils
{
    /// <summary>
    /// Correspondance d'un code de section de l'année précédente (ancienne nomenclature, AA) vers
    /// un code de l'année (nouvelle nomenclature, NA).
    /// </summary>
    public class CorrespAANA
    {
        string _codeAncien = String.Empty;
        public string CodeAncien
        {
            get { return this._codeAncien; }
            set { this._codeAncien = value; }
        }

        string _libelleAncien = String.Empty;
        public string LibelleAncien
        {
            get { return this._libelleAncien; }
            set { this._libelleAncien = value; }
        }

        string _codeNouveau = String.Empty;
        public string CodeNouveau
        {
            get { return this._codeNouveau; }
            set { this._codeNouveau = value; }
        }

        string _libelleNouveau = String.Empty;
        public string LibelleNouveau
        {
            get { return this._libelleNouveau; }
            set { this._libelleNouveau = value; }
        }
    }
}
