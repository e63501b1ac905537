#region Using Directives
using System;
using System.Data;
using System.Globalization;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;
#endregion

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Base des services qui importent des fichiers texte (champs séparés par ';') : contrôles
    /// d'une ligne et compte rendu du contrôle dans un dsControle.
    /// </summary>
    public class ControlerSrv
    {
        const char SEPARATEUR = ';';

        static bool _importClasseur;
        /// <summary>
        /// Vrai pendant l'import d'un classeur complet.
        /// </summary>
        public static bool ImportClasseur
        {
            get { return _importClasseur; }
            set { _importClasseur = value; }
        }

        #region Contrôles d'une ligne
        /// <summary>
        /// La ligne contient le séparateur ';'.
        /// </summary>
        protected bool controledelimiteur(string ligne)
        {
            return ligne.IndexOf(SEPARATEUR) >= 0;
        }

        /// <summary>
        /// La ligne a exactement nombreChamps champs.
        /// </summary>
        protected bool controleNombreChamp(string ligne, int nombreChamps)
        {
            return ligne.Split(SEPARATEUR).Length == nombreChamps;
        }

        /// <summary>
        /// Retire les guillemets de la ligne (tableur) et renvoie ses champs.
        /// </summary>
        public static string[] TransformationParametre(ref string ligne)
        {
            ligne = ligne.Replace("\"", "");
            return ligne.Split(SEPARATEUR);
        }

        /// <summary>
        /// Le champ contient autre chose que des espaces.
        /// </summary>
        protected bool controlChampNonNull(string valeur)
        {
            return !String.IsNullOrEmpty(valeur) && valeur.Trim().Length > 0;
        }

        /// <summary>
        /// Le champ n'est fait que de chiffres.
        /// </summary>
        protected bool controlInteger(string valeur)
        {
            long nombre;
            return long.TryParse(valeur, NumberStyles.None, CultureInfo.InvariantCulture, out nombre);
        }
        #endregion

        #region Compte rendu
        /// <summary>
        /// Ajoute une erreur au compte rendu. Le premier champ de la ligne (le code) est mis entre
        /// guillemets pour rester du texte à l'affichage. Une erreur bloquante est comptée dans
        /// NombreErreurBloquante.
        /// </summary>
        public void AjouterErreurDsControl(ref dsControle datasetRapport, string codeControle, string libelleControle, string ligne, bool bloquant, int numeroLigne)
        {
            int finCode = ligne.IndexOf(SEPARATEUR);
            if (finCode < 0)
            {
                finCode = ligne.Length;
            }
            dsControle.ERREURRow erreur = datasetRapport.ERREUR.NewERREURRow();
            erreur.CodeControle = codeControle;
            erreur.NomControle = libelleControle;
            erreur.Erreur = "\"" + ligne.Substring(0, finCode) + "\"" + ligne.Substring(finCode);
            erreur.Bloquant = bloquant;
            erreur.NumeroLigne = numeroLigne;
            datasetRapport.ERREUR.Rows.Add(erreur);
            if (bloquant)
            {
                datasetRapport.NombreErreurBloquante++;
            }
        }

        /// <summary>
        /// Note le bilan du contrôle d'un fichier : erreur sur au moins une ligne, lignes lues.
        /// </summary>
        public void EnregistrerDsControl(dsControle datasetRapport, bool erreurGlobale, int nombreLignes)
        {
            datasetRapport.ExtendedProperties["ErreurGlobale"] = erreurGlobale;
            datasetRapport.ExtendedProperties["NombreLignes"] = nombreLignes;
        }

        /// <summary>
        /// Ajoute au compte rendu le tableau d'un rapport (table RAPPORTn) avec ses textes.
        /// </summary>
        public void AjouterRapportDsControl(ref dsControle datasetRapport, Rapport rapport)
        {
            DataTable tableau = rapport.DonneesRapport.Copy();
            tableau.TableName = "RAPPORT" + datasetRapport.Tables.Count;
            tableau.ExtendedProperties["NumRapport"] = rapport.NumRapport;
            tableau.ExtendedProperties["Description"] = rapport.Description;
            tableau.ExtendedProperties["PiedDePage"] = rapport.PiedDePage;
            tableau.ExtendedProperties["UrlPiedDePage"] = rapport.UrlPiedDePage;
            datasetRapport.Tables.Add(tableau);
        }
        #endregion
    }
}
