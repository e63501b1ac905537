// Remplacement de SpreadsheetGear (voir SpreadsheetGear.cs) : plages de cellules, dont le travail
// est confié à EPPlus 4.5.3.3. Index à base 0 ici, à base 1 dans EPPlus.

#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OfficeOpenXml;
#endregion

namespace SpreadsheetGear
{
    /// <summary>
    /// Cell range stored as a zero-based top-left corner plus a row and column count, whose
    /// indexers, values, formulas, styles, copy and search map to one-based EPPlus cells through
    /// the sheet; enumeration yields one single-cell range per cell, row by row.
    /// </summary>
    internal class Plage : IRange
    {
        private readonly Feuille _feuille;
        private readonly int _ligne;
        private readonly int _colonne;
        private readonly int _nbLignes;
        private readonly int _nbColonnes;
        /// <summary>
        /// Vrai pour EntireColumn et Columns : Hidden porte alors sur les colonnes.
        /// </summary>
        private readonly bool _colonnes;

        internal Plage(Feuille feuille, int ligne1, int colonne1, int ligne2, int colonne2, bool colonnes)
        {
            _feuille = feuille;
            _ligne = Math.Min(ligne1, ligne2);
            _colonne = Math.Min(colonne1, colonne2);
            _nbLignes = Math.Abs(ligne2 - ligne1) + 1;
            _nbColonnes = Math.Abs(colonne2 - colonne1) + 1;
            _colonnes = colonnes;
        }

        private ExcelRange Zone
        {
            get { return _feuille.Epplus.Cells[_ligne + 1, _colonne + 1, _ligne + _nbLignes, _colonne + _nbColonnes]; }
        }

        private ExcelRange Premiere
        {
            get { return _feuille.Cellule(_ligne, _colonne); }
        }

        private int DerniereLigne
        {
            get { return _ligne + _nbLignes - 1; }
        }

        private int DerniereColonne
        {
            get { return _colonne + _nbColonnes - 1; }
        }

        public IRange this[int row, int column]
        {
            get { return this[row, column, row, column]; }
        }

        public IRange this[int row1, int column1, int row2, int column2]
        {
            get { return new Plage(_feuille, _ligne + row1, _colonne + column1, _ligne + row2, _colonne + column2, false); }
        }

        public IRange this[string address]
        {
            get
            {
                ExcelAddress adresse = new ExcelAddress(address);
                return this[adresse.Start.Row - 1, adresse.Start.Column - 1, adresse.End.Row - 1, adresse.End.Column - 1];
            }
        }

        public IRange Cells
        {
            get { return this; }
        }

        public IWorksheet Worksheet
        {
            get { return _feuille; }
        }

        public object Value
        {
            get
            {
                if (_nbLignes == 1 && _nbColonnes == 1)
                {
                    return _feuille.Valeur(_ligne, _colonne);
                }
                object[,] valeurs = new object[_nbLignes, _nbColonnes];
                for (int i = 0; i < _nbLignes; i++)
                {
                    for (int j = 0; j < _nbColonnes; j++)
                    {
                        valeurs[i, j] = _feuille.Valeur(_ligne + i, _colonne + j);
                    }
                }
                return valeurs;
            }
            set
            {
                foreach (Plage cellule in this)
                {
                    _feuille.Ecrire(cellule._ligne, cellule._colonne, value);
                }
            }
        }

        public string Text
        {
            get { return _feuille.Texte(_ligne, _colonne); }
        }

        public string Formula
        {
            get { return _feuille.Entree(_ligne, _colonne, false); }
            set { Saisir(value, false); }
        }

        public string FormulaR1C1
        {
            get { return _feuille.Entree(_ligne, _colonne, true); }
            set { Saisir(value, true); }
        }

        public string Entry
        {
            get { return Formula; }
            set { Saisir(value, false); }
        }

        /// <summary>
        /// La même saisie dans chaque cellule ; une formule A1 garde ses références relatives à
        /// la première cellule, comme une saisie validée sur toute une sélection.
        /// </summary>
        private void Saisir(string entree, bool r1c1)
        {
            _feuille.Saisir(_ligne, _colonne, entree, r1c1);
            string suite = _feuille.Entree(_ligne, _colonne, true);
            foreach (Plage cellule in this.Cast<Plage>().Skip(1))
            {
                _feuille.Saisir(cellule._ligne, cellule._colonne, suite, true);
            }
        }

        public bool Locked
        {
            get { return Premiere.Style.Locked; }
            set
            {
                // Whole rows and columns carry the lock in their own style, for cells written later.
                if (_nbColonnes == ExcelPackage.MaxColumns)
                {
                    for (int ligne = _ligne; ligne <= DerniereLigne; ligne++)
                    {
                        _feuille.Epplus.Row(ligne + 1).Style.Locked = value;
                    }
                }
                else if (_nbLignes == ExcelPackage.MaxRows)
                {
                    for (int colonne = _colonne; colonne <= DerniereColonne; colonne++)
                    {
                        _feuille.Epplus.Column(colonne + 1).Style.Locked = value;
                    }
                }
                else
                {
                    Zone.Style.Locked = value;
                }
            }
        }

        public bool Hidden
        {
            get
            {
                if (_colonnes)
                {
                    return Enumerable.Range(_colonne + 1, _nbColonnes).All(c => _feuille.Epplus.Column(c).Hidden);
                }
                return Enumerable.Range(_ligne + 1, _nbLignes).All(l => _feuille.Epplus.Row(l).Hidden);
            }
            set
            {
                if (_colonnes)
                {
                    for (int colonne = _colonne; colonne <= DerniereColonne; colonne++)
                    {
                        _feuille.Epplus.Column(colonne + 1).Hidden = value;
                    }
                }
                else
                {
                    for (int ligne = _ligne; ligne <= DerniereLigne; ligne++)
                    {
                        _feuille.Epplus.Row(ligne + 1).Hidden = value;
                    }
                }
            }
        }

        public bool MergeCells
        {
            get { return _feuille.Epplus.MergedCells[_ligne + 1, _colonne + 1] != null; }
        }

        /// <summary>
        /// Zone fusionnée qui contient la première cellule, ou la plage elle-même.
        /// </summary>
        public IRange MergeArea
        {
            get
            {
                string fusion = _feuille.Epplus.MergedCells[_ligne + 1, _colonne + 1];
                return fusion == null ? this : _feuille.Cells[fusion];
            }
        }

        public IRange EntireRow
        {
            get { return new Plage(_feuille, _ligne, 0, DerniereLigne, ExcelPackage.MaxColumns - 1, false); }
        }

        public IRange EntireColumn
        {
            get { return new Plage(_feuille, 0, _colonne, ExcelPackage.MaxRows - 1, DerniereColonne, true); }
        }

        public IRange Rows
        {
            get { return new Plage(_feuille, _ligne, _colonne, DerniereLigne, DerniereColonne, false); }
        }

        public IRange Columns
        {
            get { return new Plage(_feuille, _ligne, _colonne, DerniereLigne, DerniereColonne, true); }
        }

        public string Address
        {
            get
            {
                if (_nbLignes == 1 && _nbColonnes == 1)
                {
                    return ExcelCellBase.GetAddress(_ligne + 1, _colonne + 1, true);
                }
                return ExcelCellBase.GetAddress(_ligne + 1, _colonne + 1, DerniereLigne + 1, DerniereColonne + 1, true);
            }
        }

        public int Row
        {
            get { return _ligne; }
        }

        public int Column
        {
            get { return _colonne; }
        }

        public int RowCount
        {
            get { return _nbLignes; }
        }

        internal int ColumnCount
        {
            get { return _nbColonnes; }
        }

        public NumberFormatType NumberFormatType
        {
            get
            {
                string format = Premiere.Style.Numberformat.Format;
                string sansTexte = new string(format.Where(c => c != '"' && c != '\\').ToArray()).ToLowerInvariant();
                if (format == "@") { return NumberFormatType.Text; }
                if (Premiere.Style.Numberformat.NumFmtID == 0) { return NumberFormatType.General; }
                if (sansTexte.Contains("e+") || sansTexte.Contains("e-")) { return NumberFormatType.Scientific; }
                if (format.Contains("%")) { return NumberFormatType.Percent; }
                if (sansTexte.IndexOfAny(new[] { 'y', 'd', 'h', 's' }) >= 0) { return NumberFormatType.Date; }
                return NumberFormatType.Number;
            }
        }

        public ValueType ValueType
        {
            get
            {
                object valeur = _feuille.Valeur(_ligne, _colonne);
                if (valeur == null) { return ValueType.Empty; }
                if (valeur is double) { return ValueType.Number; }
                if (valeur is string) { return ValueType.Text; }
                if (valeur is bool) { return ValueType.Logical; }
                return ValueType.Error;
            }
        }

        /// <summary>
        /// Cellules de la plage qu'EPPlus tient (valeur ou format), ligne par ligne, index à base 0.
        /// </summary>
        private List<Tuple<int, int>> CellulesTenues()
        {
            List<Tuple<int, int>> cellules = new List<Tuple<int, int>>();
            foreach (ExcelRangeBase cellule in Zone)
            {
                cellules.Add(Tuple.Create(cellule.Start.Row - 1, cellule.Start.Column - 1));
            }
            return cellules.OrderBy(c => c.Item1).ThenBy(c => c.Item2).ToList();
        }

        /// <summary>
        /// Efface valeurs et formules ; les formats restent.
        /// </summary>
        public void ClearContents()
        {
            foreach (Tuple<int, int> cellule in CellulesTenues())
            {
                _feuille.Ecrire(cellule.Item1, cellule.Item2, null);
            }
        }

        public void Select()
        {
            ((InfosFenetre)_feuille.WindowInfo).ActiveCell = this[0, 0];
        }

        /// <summary>
        /// Copie par EPPlus (valeurs, formules aux références relatives décalées, formats, fusions),
        /// répétée sur la destination quand elle est un multiple de la source, sinon posée une fois en
        /// haut à gauche. Formats garde les valeurs et formules de la destination.
        /// </summary>
        public void Copy(IRange destination, PasteType pasteType, PasteOperation pasteOperation, bool skipBlanks, bool transpose)
        {
            // SpreadsheetGear's IRange.Copy supports skipBlanks and transpose, but this stub
            // throws NotSupportedException when either is true, so only plain copies work here.
            if (skipBlanks || transpose)
            {
                throw new NotSupportedException("Copie sans les cellules vides ou transposée");
            }
            Plage cible = (Plage)destination;
            int repetitionsLignes = cible._nbLignes % _nbLignes == 0 ? cible._nbLignes / _nbLignes : 1;
            int repetitionsColonnes = cible._nbColonnes % _nbColonnes == 0 ? cible._nbColonnes / _nbColonnes : 1;
            ExcelRange source = Zone;
            for (int i = 0; i < repetitionsLignes; i++)
            {
                for (int j = 0; j < repetitionsColonnes; j++)
                {
                    Plage bloc = (Plage)cible[i * _nbLignes, j * _nbColonnes, (i + 1) * _nbLignes - 1, (j + 1) * _nbColonnes - 1];
                    List<Tuple<int, int, string>> saisies = null;
                    if (pasteType == PasteType.Formats)
                    {
                        saisies = bloc.CellulesTenues().Select(c => Tuple.Create(c.Item1, c.Item2, cible._feuille.Entree(c.Item1, c.Item2, false))).ToList();
                    }
                    source.Copy(bloc.Premiere);
                    if (saisies != null)
                    {
                        bloc.ClearContents();
                        foreach (Tuple<int, int, string> saisie in saisies)
                        {
                            cible._feuille.Saisir(saisie.Item1, saisie.Item2, saisie.Item3, false);
                        }
                    }
                }
            }
            cible._feuille.Classeur.Modifie = true;
        }

        /// <summary>
        /// Première cellule après "after" (ligne par ligne, en reprenant au début) dont la saisie
        /// contient "what" ; null si aucune.
        /// </summary>
        public IRange Find(string what, IRange after, FindLookIn lookIn, LookAt lookAt, SearchOrder searchOrder, SearchDirection searchDirection, bool matchCase)
        {
            // Unlike SpreadsheetGear, which honors lookIn, lookAt, searchOrder and
            // searchDirection, this stub ignores them. The search always runs forward, row by row,
            // over each cell's entry (its formula text when it has one) and matches any part of
            // it, so LookAt.Whole and FindLookIn.Values behave like a partial search of formulas.
            StringComparison comparaison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            Tuple<int, int> depart = after == null ? Tuple.Create(-1, -1) : Tuple.Create(after.Row, after.Column);
            Tuple<int, int> trouvee = CellulesTenues()
                .OrderBy(c => c.Item1 < depart.Item1 || (c.Item1 == depart.Item1 && c.Item2 <= depart.Item2) ? 1 : 0)
                .FirstOrDefault(c => _feuille.Entree(c.Item1, c.Item2, false).IndexOf(what, comparaison) >= 0);
            return trouvee == null ? null : new Plage(_feuille, trouvee.Item1, trouvee.Item2, trouvee.Item1, trouvee.Item2, false);
        }

        public IEnumerator GetEnumerator()
        {
            for (int ligne = _ligne; ligne <= DerniereLigne; ligne++)
            {
                for (int colonne = _colonne; colonne <= DerniereColonne; colonne++)
                {
                    yield return new Plage(_feuille, ligne, colonne, ligne, colonne, false);
                }
            }
        }
    }
}
