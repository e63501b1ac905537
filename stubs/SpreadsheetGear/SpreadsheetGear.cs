// Remplacement de la bibliothèque SpreadsheetGear (aucun registre ne la sert) : ce fichier en tient
// lieu et confie le travail à EPPlus 4.5.3.3 (LGPL). Il ne porte que les types et les membres que le
// projet appelle : la surface publique (énumérations, Factory, interfaces). Le travail est fait dans
// Classeur.cs, Plage.cs et WorkbookView.cs.
//
// Règles suivies (les appelants s'y fient) :
// - les index de lignes et de colonnes sont à base 0 (Cells[0, 0] est A1) ; EPPlus est à base 1 ;
// - Value rend null pour une cellule vide, un double pour tout nombre (date comprise), un string,
//   un bool, ou la valeur d'erreur d'EPPlus (dont ToString() donne "#N/A", "#DIV/0!"...) ; une
//   plage de plusieurs cellules rend un object[,] à base 0 ; écrire "" ou null vide la cellule ;
// - Text rend le texte affiché, dans la culture du classeur (celle passée à Factory) : au format
//   Standard, un entier de moins de 11 chiffres s'écrit en chiffres et tout autre nombre avec au
//   plus 10 chiffres significatifs (format .NET "G10", 1E-05, 1E+20) ; tout autre format de nombre
//   est traduit par EPPlus ; le symbole % reste « % » ;
// - Value s'écrit telle quelle (un texte reste un texte, tout nombre devient un double) ; Formula,
//   FormulaR1C1 et Entry s'écrivent comme une saisie : "=..." une formule, '... un texte, un nombre
//   de la culture du classeur un double, le reste un texte ; ils rendent "=..." pour une formule,
//   sinon la saisie qui redonne la valeur (texte précédé de ' s'il ressemble à un nombre) ;
// - EPPlus calcule tout le classeur quand on lit la valeur d'une formule après l'ouverture ou une
//   écriture, et avant SaveAs ;
// - le verrou d'un IWorkbookSet est un vrai verrou, réentrant par thread (Monitor) : HasLock dit si
//   le thread courant le tient, et chaque GetLock se rend par un ReleaseLock ;
// - la protection d'une feuille n'empêche pas les écritures du code ; WorkbookView la fait respecter ;
// - volets, défilement, zoom, figement et cellule active sont gardés en mémoire (WindowInfo).

#region Using Directives
using System.Collections;
using System.Globalization;
#endregion

namespace SpreadsheetGear
{
    public enum FileFormat { OpenXMLWorkbook, Excel2007 }

    public enum SheetVisibility { Visible, Hidden, VeryHidden }

    public enum NumberFormatType { General, Number, Date, Percent, Scientific, Text }

    public enum ValueType { Empty, Number, Text, Logical, Error }

    public enum PasteType { All, Formats }

    public enum PasteOperation { None }

    public enum FindLookIn { Formulas }

    public enum LookAt { Part }

    public enum SearchOrder { ByRows }

    public enum SearchDirection { Next }

    /// <summary>
    /// Ouvre les classeurs : chaque ensemble de classeurs a sa culture et son verrou.
    /// </summary>
    public static class Factory
    {
        public static IWorkbookSet GetWorkbookSet(CultureInfo culture)
        {
            return new EnsembleClasseurs(culture);
        }

        public static IWorkbook GetWorkbook(string fileName, CultureInfo culture)
        {
            return GetWorkbookSet(culture).Workbooks.Open(fileName);
        }
    }

    public interface IWorkbookSet
    {
        IWorkbooks Workbooks { get; }
        bool HasLock { get; }
        void GetLock();
        void ReleaseLock();
    }

    public interface IWorkbooks
    {
        IWorkbook this[int index] { get; }
        IWorkbook Open(string fileName);
    }

    public interface IWorkbook
    {
        IWorkbookSet WorkbookSet { get; }
        /// <summary>null une fois le classeur fermé.</summary>
        IWorksheets Sheets { get; }
        IWorksheets Worksheets { get; }
        IWorksheet ActiveSheet { get; }
        string FullName { get; set; }
        bool ProtectStructure { get; set; }
        void SaveAs(string fileName, FileFormat fileFormat);
        void Close();
    }

    /// <summary>
    /// Feuilles d'un classeur, dans l'ordre des onglets. L'indexeur par nom (sans tenir compte de la
    /// casse) rend null quand la feuille n'existe pas.
    /// </summary>
    public interface IWorksheets : IEnumerable
    {
        IWorksheet this[int index] { get; }
        IWorksheet this[string name] { get; }
    }

    public interface IWorksheet
    {
        string Name { get; }
        IWorkbook Workbook { get; }
        /// <summary>Toutes les cellules de la feuille ; Range en est un autre nom.</summary>
        IRange Cells { get; }
        IRange Range { get; }
        SheetVisibility Visible { get; set; }
        bool ProtectContents { get; }
        bool AutoFilterMode { get; set; }
        IWorksheetWindowInfo WindowInfo { get; }
        void Protect(string password);
        void Unprotect(string password);
        void Select();
        void Delete();
    }

    public interface IWorksheetWindowInfo
    {
        bool FreezePanes { get; set; }
        int SplitColumns { get; set; }
        int SplitRows { get; set; }
        int SplitHorizontal { get; set; }
        int SplitVertical { get; set; }
        int ScrollRow { get; set; }
        int ScrollColumn { get; set; }
        int Zoom { get; set; }
        IRange ActiveCell { get; }
    }

    /// <summary>
    /// Plage rectangulaire de cellules. Les indexeurs sont relatifs au coin haut gauche de la plage ;
    /// l'énumération rend chaque cellule, ligne par ligne. Les propriétés lues sur une plage de
    /// plusieurs cellules (sauf Value) sont celles de sa première cellule.
    /// </summary>
    public interface IRange : IEnumerable
    {
        IRange this[int row, int column] { get; }
        IRange this[int row1, int column1, int row2, int column2] { get; }
        IRange this[string address] { get; }
        IRange Cells { get; }
        IWorksheet Worksheet { get; }
        object Value { get; set; }
        string Text { get; }
        string Formula { get; set; }
        string FormulaR1C1 { get; set; }
        string Entry { get; set; }
        bool Locked { get; set; }
        /// <summary>Lignes masquées, ou colonnes pour EntireColumn et Columns (vrai si toutes le sont).</summary>
        bool Hidden { get; set; }
        bool MergeCells { get; }
        IRange MergeArea { get; }
        IRange EntireRow { get; }
        IRange EntireColumn { get; }
        IRange Rows { get; }
        IRange Columns { get; }
        string Address { get; }
        int Row { get; }
        int Column { get; }
        int RowCount { get; }
        NumberFormatType NumberFormatType { get; }
        ValueType ValueType { get; }
        void ClearContents();
        void Select();
        void Copy(IRange destination, PasteType pasteType, PasteOperation pasteOperation, bool skipBlanks, bool transpose);
        IRange Find(string what, IRange after, FindLookIn lookIn, LookAt lookAt, SearchOrder searchOrder, SearchDirection searchDirection, bool matchCase);
    }
}
