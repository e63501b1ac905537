#region Using Directives
using System;
using System.Collections.Generic;
#endregion

namespace Quatevia.ArcanhBase.Common
{
    /// <summary>
    /// Liste d'objets métier renvoyée par les services.
    /// </summary>
    public class QuateviaList<T> : List<T>
    {
        /// <summary>
        /// Liste des éléments convertis un à un, dans le même ordre.
        /// </summary>
        public List<TOut> Convertir<TOut>(Converter<T, TOut> convertisseur)
        {
            return this.ConvertAll<TOut>(convertisseur);
        }
    }
}
