/*
 * Mutable holder for one report: its four text properties start as empty strings rather than null,
 * and its data table stays unset until a caller assigns one.
 */
#region Using Directives
using System;
using System.Data;
#endregion

namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// Rapport affiché à l'utilisateur après un traitement : un titre, un tableau et un pied de page
    /// (avec un lien éventuel).
    /// </summary>
    public class Rapport
    {
        string _numRapport = String.Empty;
        public string NumRapport
        {
            get { return this._numRapport; }
            set { this._numRapport = value; }
        }

        string _description = String.Empty;
        public string Description
        {
            get { return this._description; }
            set { this._description = value; }
        }

        string _piedDePage = String.Empty;
        public string PiedDePage
        {
            get { return this._piedDePage; }
            set { this._piedDePage = value; }
        }

        /// <summary>
        /// Stays empty when the footer has no link; nothing here requires PiedDePage to be set with
        /// it.
        /// </summary>
        string _urlPiedDePage = String.Empty;
        public string UrlPiedDePage
        {
            get { return this._urlPiedDePage; }
            set { this._urlPiedDePage = value; }
        }

        /// <summary>
        /// No table is created by default, so readers must check for null before using rows.
        /// </summary>
        DataTable _donneesRapport;
        public DataTable DonneesRapport
        {
            get { return this._donneesRapport; }
            set { this._donneesRapport = value; }
        }
    }
}
