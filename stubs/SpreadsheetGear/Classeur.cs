// Remplacement de SpreadsheetGear (voir SpreadsheetGear.cs) : ensembles de classeurs, classeurs et
// feuilles, dont le travail est confié à EPPlus 4.5.3.3.

#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using OfficeOpenXml;
using OfficeOpenXml.FormulaParsing;
#endregion

namespace SpreadsheetGear
{
    /// <summary>
    /// Ensemble de classeurs ouverts dans une même culture, avec son verrou (réentrant par thread).
    /// </summary>
    internal class EnsembleClasseurs : IWorkbookSet, IWorkbooks
    {
        private readonly object _verrou = new object();
        private readonly List<Classeur> _classeurs = new List<Classeur>();

        private readonly CultureInfo _culture;
        internal CultureInfo Culture
        {
            get { return _culture; }
        }

        internal EnsembleClasseurs(CultureInfo culture)
        {
            _culture = culture;
        }

        public IWorkbooks Workbooks
        {
            get { return this; }
        }

        public IWorkbook this[int index]
        {
            get { return _classeurs[index]; }
        }

        public IWorkbook Open(string fileName)
        {
            Classeur classeur = new Classeur(this, fileName);
            _classeurs.Add(classeur);
            return classeur;
        }

        internal void Retirer(Classeur classeur)
        {
            _classeurs.Remove(classeur);
        }

        public bool HasLock
        {
            get { return Monitor.IsEntered(_verrou); }
        }

        public void GetLock()
        {
            Monitor.Enter(_verrou);
        }

        public void ReleaseLock()
        {
            Monitor.Exit(_verrou);
        }

        /// <summary>
        /// Prend le verrou s'il est libre (ou déjà tenu par ce thread), sans attendre.
        /// </summary>
        internal bool EssayerVerrou()
        {
            return Monitor.TryEnter(_verrou);
        }
    }

    /// <summary>
    /// Classeur xlsx tenu en mémoire par un ExcelPackage d'EPPlus.
    /// </summary>
    internal class Classeur : IWorkbook
    {
        private static readonly ExcelCalculationOption OptionCalcul = new ExcelCalculationOption { AllowCirculareReferences = true };

        private readonly EnsembleClasseurs _ensemble;
        private readonly List<Feuille> _feuilles = new List<Feuille>();
        private ExcelPackage _paquet;

        /// <summary>
        /// Vrai à l'ouverture (le fichier peut n'avoir aucune valeur calculée) et après une écriture :
        /// tout le classeur est calculé avant qu'une formule soit lue ou que le fichier soit écrit.
        /// </summary>
        internal bool Modifie = true;

        private readonly CultureInfo _cultureAffichage;
        /// <summary>
        /// Culture du classeur pour les textes affichés : le % d'un format reste « % ».
        /// </summary>
        internal CultureInfo CultureAffichage
        {
            get { return _cultureAffichage; }
        }

        internal CultureInfo Culture
        {
            get { return _ensemble.Culture; }
        }

        internal Classeur(EnsembleClasseurs ensemble, string fichier)
        {
            _ensemble = ensemble;
            _cultureAffichage = (CultureInfo)ensemble.Culture.Clone();
            _cultureAffichage.NumberFormat.PercentSymbol = "%";
            // The file is read whole, so it may be deleted or replaced once the workbook is open.
            _paquet = new ExcelPackage(new MemoryStream(File.ReadAllBytes(fichier)));
            foreach (ExcelWorksheet feuille in _paquet.Workbook.Worksheets)
            {
                _feuilles.Add(new Feuille(this, feuille));
            }
            _fullName = fichier;
        }

        public IWorkbookSet WorkbookSet
        {
            get { return _ensemble; }
        }

        public IWorksheets Sheets
        {
            get { return _paquet == null ? null : new Feuilles(_feuilles); }
        }

        public IWorksheets Worksheets
        {
            get { return Sheets; }
        }

        public IWorksheet ActiveSheet
        {
            get { return _feuilles[Math.Max(0, Math.Min(_paquet.Workbook.View.ActiveTab, _feuilles.Count - 1))]; }
        }

        private string _fullName;
        public string FullName
        {
            get { return _fullName; }
            set { _fullName = value; }
        }

        public bool ProtectStructure
        {
            get { return _paquet.Workbook.Protection.LockStructure; }
            set { _paquet.Workbook.Protection.LockStructure = value; }
        }

        /// <summary>
        /// Les deux formats connus sont le xlsx : le classeur est calculé puis écrit par EPPlus.
        /// </summary>
        public void SaveAs(string fileName, FileFormat fileFormat)
        {
            Calculer();
            _paquet.SaveAs(new FileInfo(fileName));
            _fullName = fileName;
        }

        public void Close()
        {
            _ensemble.Retirer(this);
            _paquet.Dispose();
            _paquet = null;
        }

        /// <summary>
        /// Calcule tout le classeur s'il a été modifié depuis le dernier calcul.
        /// </summary>
        internal void Calculer()
        {
            if (Modifie)
            {
                DansLaCulture(() => { _paquet.Workbook.Calculate(OptionCalcul); return 0; });
                Modifie = false;
            }
        }

        /// <summary>
        /// EPPlus met en forme et calcule dans la culture du thread : elle devient le temps de l'appel
        /// celle du classeur.
        /// </summary>
        internal T DansLaCulture<T>(Func<T> traitement)
        {
            CultureInfo cultureThread = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = _cultureAffichage;
            try
            {
                return traitement();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = cultureThread;
            }
        }

        internal void Activer(Feuille feuille)
        {
            _paquet.Workbook.View.ActiveTab = _feuilles.IndexOf(feuille);
            foreach (Feuille f in _feuilles)
            {
                f.Epplus.View.TabSelected = f == feuille;
            }
        }

        internal void Supprimer(Feuille feuille)
        {
            IWorksheet active = ActiveSheet;
            int index = _feuilles.IndexOf(feuille);
            _paquet.Workbook.Worksheets.Delete(feuille.Epplus);
            _feuilles.Remove(feuille);
            Activer(active != feuille ? (Feuille)active : _feuilles[Math.Min(index, _feuilles.Count - 1)]);
            Modifie = true;
        }
    }

    internal class Feuilles : IWorksheets
    {
        private readonly List<Feuille> _feuilles;

        internal Feuilles(List<Feuille> feuilles)
        {
            _feuilles = feuilles;
        }

        public IWorksheet this[int index]
        {
            get { return _feuilles[index]; }
        }

        public IWorksheet this[string name]
        {
            get { return _feuilles.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public IEnumerator GetEnumerator()
        {
            return _feuilles.ToList().GetEnumerator();
        }
    }

    internal class Feuille : IWorksheet
    {
        internal readonly Classeur Classeur;
        internal readonly ExcelWorksheet Epplus;
        private readonly InfosFenetre _infos;

        internal Feuille(Classeur classeur, ExcelWorksheet feuille)
        {
            Classeur = classeur;
            Epplus = feuille;
            _infos = new InfosFenetre(this);
        }

        public string Name
        {
            get { return Epplus.Name; }
        }

        public IWorkbook Workbook
        {
            get { return Classeur; }
        }

        public IRange Cells
        {
            get { return new Plage(this, 0, 0, ExcelPackage.MaxRows - 1, ExcelPackage.MaxColumns - 1, false); }
        }

        public IRange Range
        {
            get { return Cells; }
        }

        public SheetVisibility Visible
        {
            get { return (SheetVisibility)(int)Epplus.Hidden; }
            set { Epplus.Hidden = (eWorkSheetHidden)(int)value; }
        }

        public bool ProtectContents
        {
            get { return Epplus.Protection.IsProtected; }
        }

        public bool AutoFilterMode
        {
            get { return Epplus.AutoFilterAddress != null; }
            set
            {
                // Only removal is meaningful without a range to filter.
                if (!value && Epplus.AutoFilterAddress != null)
                {
                    Epplus.Cells[Epplus.AutoFilterAddress.Address].AutoFilter = false;
                }
            }
        }

        public IWorksheetWindowInfo WindowInfo
        {
            get { return _infos; }
        }

        public void Protect(string password)
        {
            Epplus.Protection.IsProtected = true;
            Epplus.Protection.SetPassword(password);
        }

        /// <summary>
        /// Lève une exception si la feuille a un mot de passe et que celui donné n'y répond pas.
        /// </summary>
        public void Unprotect(string password)
        {
            XmlNamespaceManager espaces = new XmlNamespaceManager(Epplus.WorksheetXml.NameTable);
            espaces.AddNamespace("d", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
            XmlNode empreinte = Epplus.WorksheetXml.SelectSingleNode("//d:sheetProtection/@password", espaces);
            if (Epplus.Protection.IsProtected && empreinte != null && Convert.ToInt32(empreinte.Value, 16) != EmpreinteMotDePasse(password ?? ""))
            {
                throw new InvalidOperationException("Le mot de passe de la feuille '" + Name + "' est incorrect.");
            }
            Epplus.Protection.IsProtected = false;
        }

        /// <summary>
        /// Empreinte du mot de passe d'une protection de feuille, selon l'algorithme hérité d'Excel
        /// (attribut password de sheetProtection, ECMA-376).
        /// </summary>
        private static int EmpreinteMotDePasse(string motDePasse)
        {
            int empreinte = 0;
            for (int i = motDePasse.Length - 1; i >= 0; i--)
            {
                empreinte = ((empreinte >> 14) & 0x01) | ((empreinte << 1) & 0x7fff);
                empreinte ^= motDePasse[i];
            }
            empreinte = ((empreinte >> 14) & 0x01) | ((empreinte << 1) & 0x7fff);
            return empreinte ^ motDePasse.Length ^ 0xCE4B;
        }

        public void Select()
        {
            Classeur.Activer(this);
        }

        public void Delete()
        {
            Classeur.Supprimer(this);
        }

        /// <summary>
        /// Cellule d'EPPlus aux index à base 0.
        /// </summary>
        internal ExcelRange Cellule(int ligne, int colonne)
        {
            return Epplus.Cells[ligne + 1, colonne + 1];
        }

        /// <summary>
        /// Valeur de la cellule (calculée si besoin) : null, double, string, bool ou erreur.
        /// </summary>
        internal object Valeur(int ligne, int colonne)
        {
            ExcelRange cellule = Cellule(ligne, colonne);
            if (!string.IsNullOrEmpty(cellule.Formula))
            {
                Classeur.Calculer();
            }
            return Normaliser(cellule.Value);
        }

        internal static object Normaliser(object valeur)
        {
            if (valeur is DateTime)
            {
                return ((DateTime)valeur).ToOADate();
            }
            IConvertible convertible = valeur as IConvertible;
            if (convertible != null && convertible.GetTypeCode() >= TypeCode.SByte && convertible.GetTypeCode() <= TypeCode.Decimal)
            {
                return convertible.ToDouble(CultureInfo.InvariantCulture);
            }
            return valeur;
        }

        internal string Texte(int ligne, int colonne)
        {
            object valeur = Valeur(ligne, colonne);
            ExcelRange cellule = Cellule(ligne, colonne);
            if (valeur == null)
            {
                return "";
            }
            if (valeur is bool)
            {
                return (bool)valeur ? "TRUE" : "FALSE";
            }
            if (valeur is double && (cellule.Style.Numberformat.NumFmtID == 0 || cellule.Style.Numberformat.Format == "@"))
            {
                double nombre = (double)valeur;
                return nombre == Math.Floor(nombre) && Math.Abs(nombre) < 1e11 ? nombre.ToString("0", Classeur.CultureAffichage) : nombre.ToString("G10", Classeur.CultureAffichage);
            }
            return Classeur.DansLaCulture(() => cellule.Text);
        }

        /// <summary>
        /// Saisie de la cellule : "=" et la formule, ou la constante telle qu'on la retaperait.
        /// </summary>
        internal string Entree(int ligne, int colonne, bool r1c1)
        {
            ExcelRange cellule = Cellule(ligne, colonne);
            string formule = r1c1 ? cellule.FormulaR1C1 : cellule.Formula;
            if (!string.IsNullOrEmpty(formule))
            {
                return "=" + formule;
            }
            object valeur = Normaliser(cellule.Value);
            double nombre;
            if (valeur is double)
            {
                return ((double)valeur).ToString("R", Classeur.Culture);
            }
            if (valeur is bool)
            {
                return (bool)valeur ? "TRUE" : "FALSE";
            }
            string texte = Convert.ToString(valeur, CultureInfo.InvariantCulture);
            return texte.StartsWith("=") || texte.StartsWith("'") || LireNombre(texte, out nombre) ? "'" + texte : texte;
        }

        /// <summary>
        /// Écrit une saisie : "=" donne une formule, ' un texte, un nombre de la culture du classeur
        /// un double, "" vide la cellule, le reste est un texte.
        /// </summary>
        internal void Saisir(int ligne, int colonne, string entree, bool r1c1)
        {
            ExcelRange cellule = Cellule(ligne, colonne);
            double nombre;
            if (string.IsNullOrEmpty(entree))
            {
                cellule.Value = null;
            }
            else if (entree.StartsWith("=") && entree.Length > 1)
            {
                if (r1c1)
                {
                    cellule.FormulaR1C1 = entree.Substring(1);
                }
                else
                {
                    cellule.Formula = entree.Substring(1);
                }
            }
            else if (entree.StartsWith("'"))
            {
                cellule.Value = entree.Substring(1);
            }
            else
            {
                cellule.Value = LireNombre(entree, out nombre) ? (object)nombre : entree;
            }
            Classeur.Modifie = true;
        }

        internal void Ecrire(int ligne, int colonne, object valeur)
        {
            Cellule(ligne, colonne).Value = "".Equals(valeur) ? null : Normaliser(valeur);
            Classeur.Modifie = true;
        }

        private bool LireNombre(string texte, out double nombre)
        {
            return double.TryParse(texte, NumberStyles.Float | NumberStyles.AllowThousands, Classeur.Culture, out nombre);
        }
    }

    /// <summary>
    /// Réglages d'affichage d'une feuille, gardés en mémoire (EPPlus ne sert pas à les tenir ici).
    /// </summary>
    internal class InfosFenetre : IWorksheetWindowInfo
    {
        private readonly Feuille _feuille;

        internal InfosFenetre(Feuille feuille)
        {
            _feuille = feuille;
        }

        public bool FreezePanes { get; set; }
        public int SplitColumns { get; set; }
        public int SplitRows { get; set; }
        public int SplitHorizontal { get; set; }
        public int SplitVertical { get; set; }
        public int ScrollRow { get; set; }
        public int ScrollColumn { get; set; }

        private int _zoom = 100;
        public int Zoom
        {
            get { return _zoom; }
            set { _zoom = value; }
        }

        private IRange _activeCell;
        /// <summary>
        /// Cellule choisie par le dernier IRange.Select() de la feuille, A1 d'abord.
        /// </summary>
        public IRange ActiveCell
        {
            get { return _activeCell ?? _feuille.Cells[0, 0]; }
            internal set { _activeCell = value; }
        }
    }
}
