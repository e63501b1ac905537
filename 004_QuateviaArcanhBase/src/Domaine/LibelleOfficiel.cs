#region Using Directives
using System;
#endregion

namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// Code et libellé officiels d'une section, tels que fournis par la nomenclature.
    /// </summary>
    public class LibelleOfficiel
    {
        long _id = -1;
        public long Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        string _code = String.Empty;
        public string Code
        {
            get { return this._code; }
            set { this._code = value; }
        }

        string _libelle = String.Empty;
        public string Libelle
        {
            get { return this._libelle; }
            set { this._libelle = value; }
        }

        /// <summary>
        /// Nature d'unité d'oeuvre RTC de la section.
        /// </summary>
        string _natureUoRTC = String.Empty;
        public string NatureUoRTC
        {
            get { return this._natureUoRTC; }
            set { this._natureUoRTC = value; }
        }

        /// <summary>
        /// Traitement de la section dans le classeur (par exemple les imputations sur les SA consommatrices).
        /// </summary>
        string _infoRTC = String.Empty;
        public string InfoRTC
        {
            get { return this._infoRTC; }
            set { this._infoRTC = value; }
        }
    }
}
