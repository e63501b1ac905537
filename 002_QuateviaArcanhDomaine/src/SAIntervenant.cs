/*
 * Describes a contributor activity entry on top of SABase, holding visit minutes, passage counts,
 * full-time-equivalent figures and two integer codes as nullable values.
 */
#region Using Directives
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.Arcanh.Domaine
{
    public class SAIntervenant : SABase
    {
        long? _nbMinutes;
        long? _nbPassages;
        decimal? _nbETPDomicile;
        decimal? _nbETPTotal;
        int?    _typeIntervenant;
        int?    _suiviSejour;

        /// <summary>
        /// Uses SABase's parameterless constructor, unlike the sections that pass three empty
        /// strings. The four counts start at 0, while TypeIntervenant and SuiviSejour stay null
        /// until set.
        /// </summary>
        public SAIntervenant()
        {
            _nbMinutes      = 0;
            _nbPassages     = 0;
            _nbETPDomicile  = 0;
            _nbETPTotal     = 0;
            this.TypeSA = enumTypeSA.INTERVENANT;
        }

        /// <summary>
        /// Every setter accepts null, so a caller can clear a count that defaulted to 0; readers
        /// must handle both null and 0.
        /// </summary>
        public long? NbMinutes
        {
            get { return this._nbMinutes; }
            set { this._nbMinutes = value; }
        }

        /// <summary>
        /// Nombre de passage
        /// </summary>
        public long? NbPassages
        {
            get { return this._nbPassages; }
            set { this._nbPassages = value; }
        }

        /// <summary>
        /// Nombre d'équivalent temps plein a domicile
        /// </summary>
        public decimal? NbETPDomicile
        {
            get { return this._nbETPDomicile; }
            set { this._nbETPDomicile = value; }
        }

        /// <summary>
        /// Nombre d'équivalent temps plein total
        /// </summary>
        public decimal? NbETPTotal
        {
            get { return this._nbETPTotal; }
            set { this._nbETPTotal = value; }
        }

        public int? TypeIntervenant
        {
            get { return this._typeIntervenant; }
            set { this._typeIntervenant = value; }
        }

        public int? SuiviSejour
        {
            get { return this._suiviSejour; }
            set { this._suiviSejour = value; }
        }

    }
}
