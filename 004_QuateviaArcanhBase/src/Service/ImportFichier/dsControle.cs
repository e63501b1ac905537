#region Using Directives
using System;
using System.Data;
#endregion

namespace Quatevia.ArcanhBase.Service.ImportFichier
{
    /// <summary>
    /// DataSet typé du contrôle d'un import : la table ERREUR (une ligne par contrôle en échec),
    /// le nombre d'erreurs bloquantes et, ajoutés par ControlerSrv.AjouterRapportDsControl, les
    /// tableaux des rapports (tables RAPPORT1, RAPPORT2... dont les ExtendedProperties portent
    /// NumRapport, Description, PiedDePage et UrlPiedDePage).
    /// </summary>
    public class dsControle : DataSet
    {
        public dsControle()
        {
            this.DataSetName = "dsControle";
            this._tableERREUR = new ERREURDataTable();
            this.Tables.Add(this._tableERREUR);
        }

        int _idFichier;
        /// <summary>
        /// Nature du fichier contrôlé (1 : sections de l'établissement, voir TypeImport).
        /// </summary>
        public int IdFichier
        {
            get { return this._idFichier; }
            set { this._idFichier = value; }
        }

        int _nombreErreurBloquante;
        public int NombreErreurBloquante
        {
            get { return this._nombreErreurBloquante; }
            set { this._nombreErreurBloquante = value; }
        }

        ERREURDataTable _tableERREUR;
        public ERREURDataTable ERREUR
        {
            get { return this._tableERREUR; }
        }

        /// <summary>
        /// Erreurs relevées : code et libellé du contrôle, ligne du fichier en cause (premier champ
        /// entre guillemets), bloquante ou non, numéro de la ligne (-1 : hors fichier).
        /// </summary>
        public class ERREURDataTable : DataTable
        {
            public ERREURDataTable()
                : base("ERREUR")
            {
                this.Columns.Add("CodeControle", typeof(string));
                this.Columns.Add("NomControle", typeof(string));
                this.Columns.Add("Erreur", typeof(string));
                this.Columns.Add("Bloquant", typeof(bool));
                this.Columns.Add("NumeroLigne", typeof(int));
            }

            public ERREURRow NewERREURRow()
            {
                return (ERREURRow)this.NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ERREURRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(ERREURRow);
            }
        }

        public class ERREURRow : DataRow
        {
            internal ERREURRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string CodeControle
            {
                get { return (string)this["CodeControle"]; }
                set { this["CodeControle"] = value; }
            }

            public string NomControle
            {
                get { return (string)this["NomControle"]; }
                set { this["NomControle"] = value; }
            }

            public string Erreur
            {
                get { return (string)this["Erreur"]; }
                set { this["Erreur"] = value; }
            }

            public bool Bloquant
            {
                get { return (bool)this["Bloquant"]; }
                set { this["Bloquant"] = value; }
            }

            public int NumeroLigne
            {
                get { return (int)this["NumeroLigne"]; }
                set { this["NumeroLigne"] = value; }
            }
        }
    }
}
