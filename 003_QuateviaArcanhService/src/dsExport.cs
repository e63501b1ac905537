/*
 * Builds a typed DataSet with two string-only tables, SAC_MCO and SAMT, one for each section
 * family. Their shared base table adds three common columns and then the family's own columns.
 * Each concrete table overrides row creation, so NewRow yields that family's typed row. The typed
 * rows read and write their cells by column name. The constructor creates both tables and
 * registers them, so the SAC_MCO and SAMT properties return the same instances held in Tables.
 */
#region Using Directives
using System;
using System.Data;
#endregion

namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// DataSet typé de l'export des sections : une table par famille, dont les colonnes, dans
    /// l'ordre, sont les champs d'une ligne du fichier Param_*.txt (SAC_MCO : racine, suffixe,
    /// libellé, mode de prise en charge ; SAMT : racine, suffixe, libellé, nature d'UO, type, mode).
    /// </summary>
    public class dsExport : DataSet
    {
        public dsExport()
        {
            this.DataSetName = "dsExport";
            this._tableSAC_MCO = new SAC_MCODataTable();
            this._tableSAMT = new SAMTDataTable();
            // Registering the tables in this order puts SAC_MCO at Tables[0] and SAMT at
            // Tables[1].
            this.Tables.Add(this._tableSAC_MCO);
            this.Tables.Add(this._tableSAMT);
        }

        SAC_MCODataTable _tableSAC_MCO;
        public SAC_MCODataTable SAC_MCO
        {
            get { return this._tableSAC_MCO; }
        }

        SAMTDataTable _tableSAMT;
        public SAMTDataTable SAMT
        {
            get { return this._tableSAMT; }
        }

        /// <summary>
        /// Table d'une famille : les trois colonnes communes puis celles de la famille.
        /// </summary>
        public abstract class SADataTable : DataTable
        {
            /// <summary>
            /// The common columns come first, so for SAMT the columns are RacineSA, SuffixeSA,
            /// LibelleSA, NatureUO, TypeSAMT, ModeSAMT, at indexes 0 to 5. That is the field order
            /// of a line.
            /// </summary>
            protected SADataTable(string nomTable, params string[] colonnesFamille)
                : base(nomTable)
            {
                this.Columns.Add("RacineSA", typeof(string));
                this.Columns.Add("SuffixeSA", typeof(string));
                this.Columns.Add("LibelleSA", typeof(string));
                foreach (string colonne in colonnesFamille)
                {
                    this.Columns.Add(colonne, typeof(string));
                }
            }
        }

        public class SAC_MCODataTable : SADataTable
        {
            public SAC_MCODataTable()
                : base("SAC_MCO", "ModePriseEnCharge")
            {
            }

            public SAC_MCORow NewSAC_MCORow()
            {
                // The cast succeeds only because NewRowFromBuilder builds a SAC_MCORow. NewRow
                // does not attach the row, so the caller must still add it to Rows.
                return (SAC_MCORow)this.NewRow();
            }

            /// <summary>
            /// DataTable calls this whenever it creates a row. Without the override, NewRow would
            /// return a plain DataRow and the cast in NewSAC_MCORow would fail.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SAC_MCORow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(SAC_MCORow);
            }
        }

        public class SAMTDataTable : SADataTable
        {
            public SAMTDataTable()
                : base("SAMT", "NatureUO", "TypeSAMT", "ModeSAMT")
            {
            }

            public SAMTRow NewSAMTRow()
            {
                return (SAMTRow)this.NewRow();
            }

            /// <summary>
            /// This mirrors the SAC_MCO table, so NewSAMTRow can cast the result of NewRow to
            /// SAMTRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SAMTRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(SAMTRow);
            }
        }

        /// <summary>
        /// Ligne d'une famille : racine, suffixe et libellé saisi.
        /// </summary>
        public abstract class SARow : DataRow
        {
            protected SARow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string RacineSA
            {
                // A cell never assigned holds DBNull.Value, which this cast to string rejects, so
                // each column must be set before it is read. The same applies to every getter
                // below.
                get { return (string)this["RacineSA"]; }
                set { this["RacineSA"] = value; }
            }

            public string SuffixeSA
            {
                get { return (string)this["SuffixeSA"]; }
                set { this["SuffixeSA"] = value; }
            }

            public string LibelleSA
            {
                get { return (string)this["LibelleSA"]; }
                set { this["LibelleSA"] = value; }
            }
        }

        public class SAC_MCORow : SARow
        {
            /// <summary>
            /// With an internal constructor, callers outside the assembly get rows only through the
            /// table's NewRow path, which supplies the builder.
            /// </summary>
            internal SAC_MCORow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string ModePriseEnCharge
            {
                get { return (string)this["ModePriseEnCharge"]; }
                set { this["ModePriseEnCharge"] = value; }
            }
        }

        public class SAMTRow : SARow
        {
            internal SAMTRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string NatureUO
            {
                get { return (string)this["NatureUO"]; }
                set { this["NatureUO"] = value; }
            }

            public string TypeSAMT
            {
                get { return (string)this["TypeSAMT"]; }
                set { this["TypeSAMT"] = value; }
            }

            public string ModeSAMT
            {
                get { return (string)this["ModeSAMT"]; }
                set { this["ModeSAMT"] = value; }
            }
        }
    }
}
