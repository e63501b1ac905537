// Remplacement de SpreadsheetGear (voir SpreadsheetGear.cs) : WorkbookView, contrôle WinForms simple
// qui tient lieu de la grille de l'éditeur. Il montre le classeur actif (un onglet par feuille
// visible, une grille des textes des cellules, lignes et colonnes masquées cachées), laisse saisir
// les cellules non verrouillées d'une feuille protégée (toutes si elle ne l'est pas), écrit la saisie
// dans la cellule et lève CellEndEdit après chaque saisie. Le travail sur le classeur est confié à
// EPPlus 4.5.3.3 au travers des plages.

#region Using Directives
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using OfficeOpenXml;
#endregion

namespace SpreadsheetGear.Windows.Forms
{
    public delegate void CellEndEditEventHandler(object sender, CellEndEditEventArgs e);

    public class CellEndEditEventArgs : EventArgs
    {
        private readonly IRange _range;
        /// <summary>
        /// Cellule qui vient d'être saisie.
        /// </summary>
        public IRange Range
        {
            get { return _range; }
        }

        internal CellEndEditEventArgs(IRange range)
        {
            _range = range;
        }
    }

    /// <summary>
    /// Commande préparée par le gestionnaire de commandes, jouée par Execute.
    /// </summary>
    public class Command
    {
        private readonly Action _action;

        internal Command(Action action)
        {
            _action = action;
        }

        internal void Executer()
        {
            _action();
        }
    }

    /// <summary>
    /// Copier retient une plage ; Collage spécial la copie (IRange.Copy) sur la destination.
    /// </summary>
    public class CommandManager
    {
        private IRange _plageCopiee;

        public Command CreateCommandCopy(IRange range)
        {
            return new Command(() => _plageCopiee = range);
        }

        public Command CreateCommandPasteSpecial(IRange range, PasteType pasteType, PasteOperation pasteOperation, bool skipBlanks, bool transpose)
        {
            return new Command(() =>
            {
                if (_plageCopiee == null)
                {
                    throw new InvalidOperationException("Aucune plage n'a été copiée.");
                }
                _plageCopiee.Copy(range, pasteType, pasteOperation, skipBlanks, transpose);
            });
        }

        public void Execute(Command command)
        {
            command.Executer();
        }
    }

    public class WorkbookView : UserControl
    {
        private readonly TabControl _onglets = new TabControl();
        private readonly DataGridView _grille = new DataGridView();
        private readonly CommandManager _commandManager = new CommandManager();
        /// <summary>
        /// Ensemble dont la vue prend le verrou : le sien d'abord, celui du classeur actif ensuite.
        /// </summary>
        private IWorkbookSet _ensemble = Factory.GetWorkbookSet(CultureInfo.CurrentCulture);
        private int _verrousPris;
        private IWorkbook _classeur;
        private IWorksheet _feuille;
        private IRange _celluleSaisie;
        private bool _affichageEnCours;

        public event CellEndEditEventHandler CellEndEdit;

        /// <summary>
        /// L'utilisateur a choisi un autre onglet (le classeur a une autre feuille active).
        /// </summary>
        public event EventHandler ActiveTabChanged;

        public WorkbookView()
        {
            _onglets.Dock = DockStyle.Fill;
            _onglets.Alignment = TabAlignment.Bottom;
            _onglets.SelectedIndexChanged += Onglets_SelectedIndexChanged;
            _grille.Dock = DockStyle.Fill;
            _grille.VirtualMode = true;
            _grille.AllowUserToAddRows = false;
            _grille.AllowUserToDeleteRows = false;
            _grille.AllowUserToResizeRows = false;
            _grille.RowHeadersWidth = 50;
            _grille.SelectionMode = DataGridViewSelectionMode.CellSelect;
            _grille.CellValueNeeded += Grille_CellValueNeeded;
            _grille.CellBeginEdit += Grille_CellBeginEdit;
            _grille.EditingControlShowing += Grille_EditingControlShowing;
            _grille.CellValuePushed += Grille_CellValuePushed;
            _grille.CellEndEdit += Grille_CellEndEdit;
            _grille.CurrentCellChanged += Grille_CurrentCellChanged;
            _grille.Scroll += Grille_Scroll;
            Controls.Add(_onglets);
        }

        public CommandManager ActiveCommandManager
        {
            get { return _commandManager; }
        }

        /// <summary>
        /// Les verrous que la vue tient passent sur l'ensemble du nouveau classeur.
        /// </summary>
        public IWorkbook ActiveWorkbook
        {
            get { return _classeur; }
            set
            {
                if (value != null && value.WorkbookSet != _ensemble)
                {
                    for (int i = 0; i < _verrousPris; i++) { value.WorkbookSet.GetLock(); }
                    for (int i = 0; i < _verrousPris; i++) { _ensemble.ReleaseLock(); }
                    _ensemble = value.WorkbookSet;
                }
                _classeur = value;
                _onglets.TabPages.Clear();
                Refresh();
            }
        }

        public void GetLock()
        {
            _ensemble.GetLock();
            _verrousPris++;
        }

        public void ReleaseLock()
        {
            _ensemble.ReleaseLock();
            _verrousPris--;
        }

        /// <summary>
        /// Relit le classeur (calculé s'il a changé) : onglets, feuille active, grille.
        /// </summary>
        public override void Refresh()
        {
            Afficher();
            base.Refresh();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Afficher();
        }

        private void Afficher()
        {
            // A view that is not shown (no handle yet) only serves as a lock holder: nothing to draw.
            if (!IsHandleCreated || _classeur == null || _classeur.Worksheets == null || !((EnsembleClasseurs)_ensemble).EssayerVerrou())
            {
                return;
            }
            _affichageEnCours = true;
            try
            {
                ((Classeur)_classeur).Calculer();
                List<IWorksheet> visibles = _classeur.Worksheets.Cast<IWorksheet>().Where(f => f.Visible == SheetVisibility.Visible).ToList();
                if (!visibles.Select(f => f.Name).SequenceEqual(_onglets.TabPages.Cast<TabPage>().Select(p => p.Text)))
                {
                    _onglets.TabPages.Clear();
                    foreach (IWorksheet feuille in visibles)
                    {
                        _onglets.TabPages.Add(new TabPage(feuille.Name));
                    }
                }
                _feuille = visibles.Contains(_classeur.ActiveSheet) ? _classeur.ActiveSheet : visibles.FirstOrDefault();
                if (_feuille == null)
                {
                    return;
                }
                _onglets.SelectedIndex = visibles.IndexOf(_feuille);
                _onglets.SelectedTab.Controls.Add(_grille);
                RemplirGrille((Feuille)_feuille);
            }
            finally
            {
                _affichageEnCours = false;
                _ensemble.ReleaseLock();
            }
        }

        private void RemplirGrille(Feuille feuille)
        {
            ExcelAddressBase dimension = feuille.Epplus.Dimension;
            IRange active = feuille.WindowInfo.ActiveCell;
            int nbLignes = Math.Max(dimension == null ? 1 : dimension.End.Row, active.Row + 1);
            int nbColonnes = Math.Max(dimension == null ? 1 : dimension.End.Column, active.Column + 1);
            // Mono's grid keeps its horizontal scroll when its columns shrink, and fails to move a
            // current cell out of rows it removes: it goes back to its top left cell, then has none.
            int haut = PremiereVisible(_grille.Rows.Cast<DataGridViewBand>().ToList(), 0);
            int gauche = PremiereVisible(_grille.Columns.Cast<DataGridViewBand>().ToList(), 0);
            if (haut >= 0 && gauche >= 0)
            {
                _grille.CurrentCell = _grille[gauche, haut];
            }
            _grille.CurrentCell = null;
            _grille.RowCount = 0;
            _grille.ColumnCount = nbColonnes;
            for (int colonne = 0; colonne < nbColonnes; colonne++)
            {
                _grille.Columns[colonne].HeaderText = ExcelCellAddress.GetColumnLetter(colonne + 1);
                _grille.Columns[colonne].SortMode = DataGridViewColumnSortMode.NotSortable;
                _grille.Columns[colonne].Visible = !feuille.Cells[0, colonne].Columns.Hidden;
            }
            _grille.RowCount = nbLignes;
            for (int ligne = 0; ligne < nbLignes; ligne++)
            {
                _grille.Rows[ligne].HeaderCell.Value = (ligne + 1).ToString();
                _grille.Rows[ligne].Visible = !feuille.Cells[ligne, 0].Rows.Hidden;
            }
            _grille.Invalidate();
            // Once laid out, the grid shows the sheet's active cell and remembered scroll position.
            int ligneDefilement = feuille.WindowInfo.ScrollRow;
            int colonneDefilement = feuille.WindowInfo.ScrollColumn;
            BeginInvoke((Action)(() => Positionner(feuille, active, ligneDefilement, colonneDefilement)));
        }

        private void Positionner(IWorksheet feuille, IRange active, int ligneDefilement, int colonneDefilement)
        {
            if (feuille != _feuille)
            {
                return;
            }
            _affichageEnCours = true;
            feuille.WindowInfo.ScrollRow = ligneDefilement;
            feuille.WindowInfo.ScrollColumn = colonneDefilement;
            active.Select();
            if (_grille.Rows[active.Row].Visible && _grille.Columns[active.Column].Visible)
            {
                _grille.CurrentCell = _grille[active.Column, active.Row];
            }
            int premiereLigne = PremiereVisible(_grille.Rows.Cast<DataGridViewBand>().ToList(), ligneDefilement);
            int premiereColonne = PremiereVisible(_grille.Columns.Cast<DataGridViewBand>().ToList(), colonneDefilement);
            if (premiereLigne >= 0) { _grille.FirstDisplayedScrollingRowIndex = premiereLigne; }
            if (premiereColonne >= 0) { _grille.FirstDisplayedScrollingColumnIndex = premiereColonne; }
            _affichageEnCours = false;
        }

        private static int PremiereVisible(List<DataGridViewBand> bandes, int depuis)
        {
            DataGridViewBand bande = bandes.Skip(Math.Min(depuis, bandes.Count - 1)).FirstOrDefault(b => b.Visible) ?? bandes.FirstOrDefault(b => b.Visible);
            return bande == null ? -1 : bande.Index;
        }

        /// <summary>
        /// La cellule courante et le défilement de la grille sont ceux de la feuille (WindowInfo).
        /// </summary>
        private void Grille_CurrentCellChanged(object sender, EventArgs e)
        {
            if (!_affichageEnCours && _feuille != null && _grille.CurrentCell != null)
            {
                _feuille.Cells[_grille.CurrentCell.RowIndex, _grille.CurrentCell.ColumnIndex].Select();
            }
        }

        private void Grille_Scroll(object sender, ScrollEventArgs e)
        {
            if (!_affichageEnCours && _feuille != null)
            {
                _feuille.WindowInfo.ScrollRow = Math.Max(0, _grille.FirstDisplayedScrollingRowIndex);
                _feuille.WindowInfo.ScrollColumn = Math.Max(0, _grille.FirstDisplayedScrollingColumnIndex);
            }
        }

        private void Onglets_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_affichageEnCours || _onglets.SelectedTab == null)
            {
                return;
            }
            IWorksheet feuille = _classeur.Worksheets[_onglets.SelectedTab.Text];
            GetLock();
            try
            {
                feuille.Select();
            }
            finally
            {
                ReleaseLock();
            }
            Afficher();
            if (ActiveTabChanged != null)
            {
                ActiveTabChanged(this, EventArgs.Empty);
            }
        }

        private void Grille_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (_feuille != null && ((EnsembleClasseurs)_ensemble).EssayerVerrou())
            {
                try
                {
                    e.Value = _feuille.Cells[e.RowIndex, e.ColumnIndex].Text;
                }
                finally
                {
                    _ensemble.ReleaseLock();
                }
            }
        }

        /// <summary>
        /// Une cellule verrouillée d'une feuille protégée ne se saisit pas.
        /// </summary>
        private void Grille_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!((EnsembleClasseurs)_ensemble).EssayerVerrou())
            {
                e.Cancel = true;
                return;
            }
            try
            {
                e.Cancel = _feuille.ProtectContents && _feuille.Cells[e.RowIndex, e.ColumnIndex].Locked;
            }
            finally
            {
                _ensemble.ReleaseLock();
            }
        }

        /// <summary>
        /// L'éditeur montre la saisie de la cellule (formule, nombre non mis en forme).
        /// </summary>
        private void Grille_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewCell cellule = _grille.CurrentCell;
            GetLock();
            try
            {
                e.Control.Text = _feuille.Cells[cellule.RowIndex, cellule.ColumnIndex].Entry;
            }
            finally
            {
                ReleaseLock();
            }
        }

        private void Grille_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            GetLock();
            try
            {
                _celluleSaisie = _feuille.Cells[e.RowIndex, e.ColumnIndex];
                _celluleSaisie.Entry = Convert.ToString(e.Value);
                ((Classeur)_classeur).Calculer();
            }
            finally
            {
                ReleaseLock();
            }
        }

        private void Grille_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            IRange cellule = _celluleSaisie;
            _celluleSaisie = null;
            _grille.Invalidate();
            if (cellule != null && CellEndEdit != null)
            {
                CellEndEdit(this, new CellEndEditEventArgs(cellule));
            }
        }
    }
}
