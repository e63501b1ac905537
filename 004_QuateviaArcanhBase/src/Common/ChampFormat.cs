#region Using Directives
using System;
using System.Data;
#endregion

namespace Quatevia.ArcanhBase.Common
{
    /// <summary>
    /// Un paramètre de requête : Nom est le nom du paramètre sans '@'. Pour une insertion depuis un
    /// fichier, Index est le numéro du champ de la ligne (séparateur ';'), -1 pour prendre Valeur
    /// comme constante ; sinon seule Valeur compte. La longueur donnée par les appelants n'est
    /// pas utilisée (SQLite ne borne pas les colonnes).
    /// </summary>
    public class ChampFormat
    {
        public ChampFormat(string nom, int index, int longueur, DbType type)
            : this(nom, index, longueur, type, null)
        {
        }

        public ChampFormat(string nom, int index, int longueur, DbType type, object valeur)
        {
            _nom = nom;
            _index = index;
            _type = type;
            _valeur = valeur;
        }

        /// <summary>
        /// Le dernier argument est toujours null chez les appelants et n'est pas utilisé.
        /// </summary>
        public ChampFormat(string nom, int index, int longueur, DbType type, object valeur, object complement)
            : this(nom, index, longueur, type, valeur)
        {
        }

        string _nom;
        public string Nom
        {
            get { return this._nom; }
        }

        int _index;
        public int Index
        {
            get { return this._index; }
        }

        DbType _type;
        public DbType Type
        {
            get { return this._type; }
        }

        object _valeur;
        public object Valeur
        {
            get { return this._valeur; }
        }
    }
}
