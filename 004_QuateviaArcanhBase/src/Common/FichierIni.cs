#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
#endregion

namespace Quatevia.ArcanhBase.Common
{
    /// <summary>
    /// Fichier de configuration au format INI : des sections [NOM] et des lignes CLE=VALEUR. Les
    /// noms ne tiennent pas compte de la casse ; les lignes vides et les commentaires (;) sont
    /// ignorés à la lecture.
    /// </summary>
    public class FichierIni
    {
        string _cheminFichier;
        Dictionary<string, Dictionary<string, string>> _sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Lit le fichier s'il existe ; sinon le fichier est vide jusqu'au premier SaveSettings.
        /// </summary>
        public FichierIni(string cheminFichier)
        {
            _cheminFichier = cheminFichier;
            if (!File.Exists(cheminFichier))
            {
                return;
            }

            Dictionary<string, string> section = null;
            foreach (string ligneLue in File.ReadAllLines(cheminFichier, Encoding.Default))
            {
                string ligne = ligneLue.Trim();
                if (ligne.StartsWith("[") && ligne.EndsWith("]"))
                {
                    section = ObtenirSection(ligne.Substring(1, ligne.Length - 2).Trim());
                }
                else if (section != null && ligne.IndexOf('=') > 0 && !ligne.StartsWith(";"))
                {
                    int egal = ligne.IndexOf('=');
                    section[ligne.Substring(0, egal).Trim()] = ligne.Substring(egal + 1).Trim();
                }
            }
        }

        /// <summary>
        /// Valeur de la clé, ou null si la section ou la clé n'existe pas.
        /// </summary>
        public string GetSetting(string section, string cle)
        {
            Dictionary<string, string> valeurs;
            string valeur;
            if (_sections.TryGetValue(section, out valeurs) && valeurs.TryGetValue(cle, out valeur))
            {
                return valeur;
            }
            return null;
        }

        /// <summary>
        /// Ajoute ou remplace la valeur (en mémoire jusqu'à SaveSettings).
        /// </summary>
        public void AddSetting(string section, string cle, string valeur)
        {
            ObtenirSection(section)[cle] = valeur;
        }

        /// <summary>
        /// Réécrit tout le fichier.
        /// </summary>
        public void SaveSettings()
        {
            StringBuilder contenu = new StringBuilder();
            foreach (KeyValuePair<string, Dictionary<string, string>> section in _sections)
            {
                contenu.AppendLine("[" + section.Key + "]");
                foreach (KeyValuePair<string, string> valeur in section.Value)
                {
                    contenu.AppendLine(valeur.Key + "=" + valeur.Value);
                }
                contenu.AppendLine();
            }
            File.WriteAllText(_cheminFichier, contenu.ToString(), Encoding.Default);
        }

        private Dictionary<string, string> ObtenirSection(string nom)
        {
            Dictionary<string, string> section;
            if (!_sections.TryGetValue(nom, out section))
            {
                section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                _sections[nom] = section;
            }
            return section;
        }
    }
}
