#region Using Directives
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using SpreadsheetGear;
#endregion

namespace Quatevia.ArcanhBase.Service.ImportFichier
{
    /// <summary>
    /// Saisies d'un onglet du classeur en fichier plat (une ligne par cellule :
    /// code ligne;code colonne;valeur). Les cellules de saisie sont celles que le classeur modèle
    /// laisse déverrouillées.
    /// </summary>
    public class ImportFichierClasseurSrv : ControlerSrv
    {
        public const string LIB_C110 = "Code ligne inconnu dans l'onglet";
        public const string LIB_C111 = "Code colonne inconnu dans l'onglet";
        public const string LIB_C112 = "Cellule non saisissable";

        /// <summary>
        /// Mise à jour du logiciel : ses correspondances des anciens codes (clé "onglet|code" en
        /// minuscules, valeur le nouveau code).
        /// </summary>
        PatcheurBaseSrv _patcheur;

        public ImportFichierClasseurSrv(PatcheurBaseSrv patcheur)
        {
            _patcheur = patcheur;
        }

        IWorkbook _workbookModele;
        public IWorkbook WorkbookModele
        {
            set { this._workbookModele = value; }
        }

        /// <summary>
        /// Écrit dans l'onglet les valeurs du fichier. Les lignes dont un code est inconnu (C110,
        /// C111) ou dont la cellule n'est pas une cellule de saisie (C112) sont écartées et
        /// rapportées comme erreurs bloquantes. Les codes sont lus sans tenir compte de la casse,
        /// après application des correspondances de la mise à jour.
        /// </summary>
        public dsControle ImporterFichier(ref dsControle dsRapport, FeuilleARC feuille, string cheminFichier, TYPE_FIC typeFichier, Dictionary<string, int> lignes, Dictionary<string, int> colonnes)
        {
            IWorksheet feuilleModele = _workbookModele.Sheets[feuille.Nom];
            StreamReader lecteur = null;
            try
            {
                lecteur = new StreamReader(cheminFichier, Encoding.Default);
                string ligne;
                int numeroLigne = 0;
                while ((ligne = lecteur.ReadLine()) != null)
                {
                    numeroLigne++;
                    if (ligne.Trim() == "") { continue; }
                    if (!controledelimiteur(ligne))
                    {
                        AjouterErreurDsControl(ref dsRapport, "CG001", Controle.LIB_CG001, ligne, true, numeroLigne);
                        continue;
                    }
                    if (!controleNombreChamp(ligne, 3))
                    {
                        AjouterErreurDsControl(ref dsRapport, "CG002", Controle.LIB_CG002, ligne, true, numeroLigne);
                        continue;
                    }
                    string[] champs = TransformationParametre(ref ligne);
                    string codeLigne = CodeCorrespondant(feuille.Nom, champs[0]);
                    string codeColonne = CodeCorrespondant(feuille.Nom, champs[1]);
                    if (!lignes.ContainsKey(codeLigne))
                    {
                        AjouterErreurDsControl(ref dsRapport, "C110", LIB_C110 + " " + feuille.Nom, ligne, true, numeroLigne);
                    }
                    else if (!colonnes.ContainsKey(codeColonne))
                    {
                        AjouterErreurDsControl(ref dsRapport, "C111", LIB_C111 + " " + feuille.Nom, ligne, true, numeroLigne);
                    }
                    else if (feuilleModele.Cells[lignes[codeLigne], colonnes[codeColonne]].Locked)
                    {
                        AjouterErreurDsControl(ref dsRapport, "C112", LIB_C112, ligne, true, numeroLigne);
                    }
                    else
                    {
                        double nombre;
                        string valeur = champs[2].Trim();
                        IRange cellule = feuille.Sheet.Cells[lignes[codeLigne], colonnes[codeColonne]];
                        if (Double.TryParse(valeur, NumberStyles.Float, CultureInfo.CurrentCulture, out nombre)) { cellule.Value = nombre; }
                        else { cellule.Value = valeur; }
                    }
                }
                return dsRapport;
            }
            catch (Exception ex) { throw new ArcanhException(ex, "ImportFichierClasseurSrv.ImporterFichier"); }
            finally
            {
                if (lecteur != null) { lecteur.Close(); }
            }
        }

        /// <summary>
        /// Code du fichier en majuscules, remplacé par son nouveau code quand la mise à jour en donne
        /// un pour l'onglet.
        /// </summary>
        private string CodeCorrespondant(string nomOnglet, string code)
        {
            string cle = nomOnglet.ToLower() + "|" + code.Trim().ToLower();
            if (_patcheur != null && _patcheur.DicoCorrespSAPourPatch.ContainsKey(cle))
            {
                return _patcheur.DicoCorrespSAPourPatch[cle].Trim().ToUpper();
            }
            return code.Trim().ToUpper();
        }

        /// <summary>
        /// Écrit rep + "Onglet_" + nom de l'onglet + ".txt" : une ligne par cellule de saisie non vide
        /// au croisement d'un code ligne et d'un code colonne (à la suite du fichier si ajouter).
        /// </summary>
        public void ExporterSaisiesFichier(IWorksheet feuille, string repExport, TYPE_FIC typeFichier, Dictionary<string, int> lignes, Dictionary<string, int> colonnes, bool ajouter)
        {
            IWorksheet feuilleModele = _workbookModele.Sheets[feuille.Name];
            StreamWriter ecrivain = null;
            try
            {
                ecrivain = new StreamWriter(repExport + "Onglet_" + feuille.Name + ".txt", ajouter, Encoding.Default);
                foreach (KeyValuePair<string, int> ligne in lignes)
                {
                    foreach (KeyValuePair<string, int> colonne in colonnes)
                    {
                        object valeur = feuille.Cells[ligne.Value, colonne.Value].Value;
                        if (valeur != null && !feuilleModele.Cells[ligne.Value, colonne.Value].Locked)
                        {
                            ecrivain.WriteLine(ligne.Key + ";" + colonne.Key + ";" + Convert.ToString(valeur));
                        }
                    }
                }
            }
            catch (Exception ex) { throw new ArcanhException(ex, "ImportFichierClasseurSrv.ExporterSaisiesFichier"); }
            finally
            {
                if (ecrivain != null) { ecrivain.Close(); }
            }
        }
    }
}
