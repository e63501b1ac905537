#region Using Directives
using System;
using System.Collections.Generic;
using SpreadsheetGear;
#endregion

namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// Plage de colonnes (ou de lignes) d'une famille de sections : première et dernière position,
    /// toutes deux comprises.
    /// </summary>
    public class COLS
    {
        int _debut;
        public int Debut
        {
            get { return this._debut; }
            internal set { this._debut = value; }
        }

        int _fin;
        public int Fin
        {
            get { return this._fin; }
            internal set { this._fin = value; }
        }

        /// <summary>
        /// Nombre de positions de la plage, Debut et Fin compris.
        /// </summary>
        public int NbCol
        {
            get { return this._fin - this._debut + 1; }
        }

        internal COLS(int debut, int fin)
        {
            _debut = debut;
            _fin = fin;
        }
    }

    /// <summary>
    /// Onglet du classeur RTC et sa disposition, lue dans l'onglet lui-même (index à partir de 0) :
    /// - colonne A (lignes 1 et suivantes) : repères de ligne CODE_SA, TYPE_SA, TAB_DEB, TAB_FIN,
    ///   LIG_SORTIE_n, CODE_SORTIE2 ;
    /// - ligne 1 (colonnes B et suivantes) : repères de colonne COL_IMPORT, COL_SORTIE, COL_TYPE,
    ///   TAB_DEB, TAB_FIN ;
    /// - cellule A1 : repère d'onglet MONTANT_NEGATIF_INTERDIT.
    /// Une cellule peut porter plusieurs repères séparés par des espaces. La lecture d'une ligne ou
    /// d'une colonne s'arrête au repère TAB_FIN.
    /// </summary>
    public class FeuilleARC
    {
        /// <summary>
        /// Borne de la lecture des repères quand l'onglet n'a pas de TAB_FIN.
        /// </summary>
        private const int NB_MAX_REPERES = 10000;

        public FeuilleARC(IWorksheet feuille)
        {
            _sheet = feuille;
            _nom = feuille.Name;

            foreach (string repere in Reperes(feuille.Cells[0, 0].Text))
            {
                if (repere == "MONTANT_NEGATIF_INTERDIT") { _montantNegatifInterdit = true; }
            }

            // Repères de ligne, en colonne A
            bool fin = false;
            for (int ligne = 1; ligne < NB_MAX_REPERES && !fin; ligne++)
            {
                foreach (string repere in Reperes(feuille.Cells[ligne, 0].Text))
                {
                    if (repere == "CODE_SA") { _ligneCodeSA = ligne; }
                    else if (repere == "TYPE_SA") { _ligneTypeSA = ligne; }
                    else if (repere == "TAB_DEB") { _tabLigneDeb = ligne; }
                    else if (repere == "TAB_FIN") { _tabLigneFin = ligne; fin = true; }
                    else if (repere == "CODE_SORTIE2") { _ligneCodeSortie2_ENC = ligne; }
                    else if (repere.StartsWith("LIG_SORTIE_")) { _lignesCodeSortieRTC[repere] = ligne; }
                }
            }

            // Repères de colonne, en ligne 1
            fin = false;
            for (int col = 1; col < NB_MAX_REPERES && !fin; col++)
            {
                foreach (string repere in Reperes(feuille.Cells[0, col].Text))
                {
                    if (repere == "COL_IMPORT") { _colCodeImport = col; }
                    else if (repere == "COL_SORTIE") { _colCodeSortie = col; }
                    else if (repere == "COL_TYPE") { _colTypeSAEnLigne = col; }
                    else if (repere == "TAB_DEB") { _tabColDeb = col; }
                    else if (repere == "TAB_FIN") { _tabColFin = col; fin = true; }
                }
            }

            // Familles de sections en colonne : la clé de chaque colonne est dans la ligne TYPE_SA
            if (_ligneTypeSA >= 0 && _tabColDeb >= 0)
            {
                for (int col = _tabColDeb; col <= _tabColFin; col++)
                {
                    AjouterPosition(_plageCols, feuille.Cells[_ligneTypeSA, col].Text.Trim(), col);
                }
            }

            // Familles de sections en ligne : la clé de chaque ligne est dans la colonne COL_TYPE ;
            // une cellule fusionnée vide prend le texte du coin haut gauche de la fusion.
            if (_colTypeSAEnLigne >= 0 && _tabLigneDeb >= 0)
            {
                for (int ligne = _tabLigneDeb; ligne <= _tabLigneFin; ligne++)
                {
                    IRange cellule = feuille.Cells[ligne, _colTypeSAEnLigne];
                    string cle = cellule.Text.Trim();
                    if (cle == "" && cellule.MergeCells) { cle = cellule.MergeArea[0, 0].Text.Trim(); }
                    AjouterPosition(_plageLignes, cle, ligne);
                }
            }
        }

        private static string[] Reperes(string texte)
        {
            return texte.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// La plage d'une clé va de sa première à sa dernière position ; une plage peut en enjamber
        /// une autre (les appelants vérifient la clé de chaque position).
        /// </summary>
        private static void AjouterPosition(Dictionary<string, COLS> plages, string cle, int position)
        {
            if (cle == "") { return; }
            if (plages.ContainsKey(cle)) { plages[cle].Fin = position; }
            else { plages.Add(cle, new COLS(position, position)); }
        }

        string _nom;
        public string Nom
        {
            get { return this._nom; }
        }

        IWorksheet _sheet;
        public IWorksheet Sheet
        {
            get { return this._sheet; }
        }

        int _tabLigneDeb = -1;
        public int TabLigneDeb
        {
            get { return this._tabLigneDeb; }
        }

        int _tabLigneFin = -1;
        public int TabLigneFin
        {
            get { return this._tabLigneFin; }
        }

        int _tabColDeb = -1;
        public int TabColDeb
        {
            get { return this._tabColDeb; }
        }

        int _tabColFin = -1;
        public int TabColFin
        {
            get { return this._tabColFin; }
        }

        /// <summary>
        /// Colonne des codes de ligne des fichiers plats ; -1 : onglet sans import ni export de saisies.
        /// </summary>
        int _colCodeImport = -1;
        public int ColCodeImport
        {
            get { return this._colCodeImport; }
        }

        /// <summary>
        /// Colonne des codes de ligne du fichier transmis ; -1 : onglet non transmis.
        /// </summary>
        int _colCodeSortie = -1;
        public int ColCodeSortie
        {
            get { return this._colCodeSortie; }
        }

        /// <summary>
        /// Ligne des codes de colonne ; la ligne au-dessus porte les libellés.
        /// </summary>
        int _ligneCodeSA = -1;
        public int LigneCodeSA
        {
            get { return this._ligneCodeSA; }
        }

        /// <summary>
        /// Ligne des clés des familles de sections en colonne.
        /// </summary>
        int _ligneTypeSA = -1;
        public int LigneTypeSA
        {
            get { return this._ligneTypeSA; }
        }

        /// <summary>
        /// Colonne des clés des familles de sections en ligne ; le code est à +1, le libellé à +2.
        /// </summary>
        int _colTypeSAEnLigne = -1;
        public int ColTypeSAEnLigne
        {
            get { return this._colTypeSAEnLigne; }
        }

        /// <summary>
        /// Seconde ligne de codes de colonne (classeur ENC) ; -1 : aucune.
        /// </summary>
        int _ligneCodeSortie2_ENC = -1;
        public int LigneCodeSortie2_ENC
        {
            get { return this._ligneCodeSortie2_ENC; }
        }

        bool _montantNegatifInterdit = false;
        public bool MontantNegatifInterdit
        {
            get { return this._montantNegatifInterdit; }
        }

        Dictionary<string, COLS> _plageCols = new Dictionary<string, COLS>();
        public Dictionary<string, COLS> PlageCols
        {
            get { return this._plageCols; }
        }

        Dictionary<string, COLS> _plageLignes = new Dictionary<string, COLS>();
        public Dictionary<string, COLS> PlageLignes
        {
            get { return this._plageLignes; }
        }

        /// <summary>
        /// Lignes de codes de colonne des blocs de sortie (LIG_SORTIE_1 à LIG_SORTIE_n) ; vide : un
        /// seul bloc, codes de colonne en LigneCodeSA.
        /// </summary>
        Dictionary<string, int> _lignesCodeSortieRTC = new Dictionary<string, int>();
        public Dictionary<string, int> LignesCodeSortieRTC
        {
            get { return this._lignesCodeSortieRTC; }
        }
    }
}
