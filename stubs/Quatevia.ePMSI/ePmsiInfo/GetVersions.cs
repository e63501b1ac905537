// Remplacement de Quatevia.ePMSI.ePmsiInfo (bibliothèque du fabricant, non servie par un registre) : la liste
// des versions publiées d'un logiciel, lue sur la plateforme remplaçante (PlateformeLocale), dans versions.txt.
#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
#endregion

namespace Quatevia.ePMSI.ePmsiInfo
{
    /// <summary>
    /// Paramètres d'une demande à la plateforme.
    /// </summary>
    public class EnumParamEpmsi
    {
        public enum StatutEtab
        {
            ES,
        }

        public enum ChampPMSI
        {
            MCO,
        }
    }

    /// <summary>
    /// Une version publiée d'un logiciel.
    /// </summary>
    public class VersionLogiciel
    {
        string _version = String.Empty;
        public string Version
        {
            get { return this._version; }
            set { this._version = value; }
        }
    }

    /// <summary>
    /// Demande des versions publiées d'un logiciel pour un statut, un champ et une année.
    /// </summary>
    public class GetVersions
    {
        string _logiciel;
        EnumParamEpmsi.StatutEtab _statut;
        EnumParamEpmsi.ChampPMSI _champ;
        int _annee;

        public GetVersions(string logiciel, EnumParamEpmsi.StatutEtab statut, EnumParamEpmsi.ChampPMSI champ, int annee,
            IWebProxy proxy)
        {
            this._logiciel = logiciel;
            this._statut = statut;
            this._champ = champ;
            this._annee = annee;
            this._proxy = proxy;
        }

        IWebProxy _proxy;
        /// <summary>
        /// Proxy de la demande (sans effet sur la plateforme remplaçante, qui est sur ce poste).
        /// </summary>
        public IWebProxy Proxy
        {
            get { return this._proxy; }
            set { this._proxy = value; }
        }

        /// <summary>
        /// Interroge la plateforme à chaque lecture : les lignes "logiciel;statut;champ;année;version" de
        /// versions.txt qui répondent à la demande, dans l'ordre du fichier (la plus récente en dernier).
        /// Lève WebException si la plateforme est injoignable.
        /// </summary>
        public List<VersionLogiciel> ListeVersionsLogiciel
        {
            get
            {
                string demande = String.Join(";", this._logiciel, this._statut, this._champ, this._annee) + ";";
                List<VersionLogiciel> versions = new List<VersionLogiciel>();
                foreach (string ligne in File.ReadAllLines(Path.Combine(PlateformeLocale.Repertoire(), "versions.txt")))
                {
                    if (ligne.StartsWith(demande, StringComparison.OrdinalIgnoreCase))
                    {
                        versions.Add(new VersionLogiciel { Version = ligne.Substring(demande.Length).Trim() });
                    }
                }
                return versions;
            }
        }
    }
}
