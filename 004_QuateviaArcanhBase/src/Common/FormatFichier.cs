#region Using Directives
using System;
using System.Collections.Generic;
#endregion

namespace Quatevia.ArcanhBase.Common
{
    /// <summary>
    /// Liste des champs d'une requête : les paramètres d'une requête, ou le format des lignes d'un
    /// fichier à insérer (GestionBase.InsertionParFichierParFormat).
    /// </summary>
    public class FormatFichier
    {
        List<ChampFormat> _champsFormat = new List<ChampFormat>();
        public List<ChampFormat> ChampsFormat
        {
            get { return this._champsFormat; }
        }
    }
}
