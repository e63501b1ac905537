// Doublure de la plateforme nationale e-PMSI (serveur qui ne peut être eu ici) : un répertoire de ce poste,
// nommé par le réglage AdressePlateforme du fichier de configuration du client ePOP. Aucune adresse réseau
// n'est jamais appelée ; sans ce réglage, ou si le répertoire n'existe pas, la plateforme répond comme un
// serveur injoignable (WebException).
#region Using Directives
using System;
using System.IO;
using System.Net;
#endregion

namespace Quatevia.ePMSI
{
    /// <summary>
    /// Accès à la plateforme remplaçante. Elle contient versions.txt (liste des versions publiées, lue par
    /// ePmsiInfo.GetVersions) et reçoit les paniers transmis (fichiers .pop.zip déposés par
    /// UI.ClientTransmitter.TransmitBasket).
    /// </summary>
    internal static class PlateformeLocale
    {
        /// <summary>
        /// Répertoire de la plateforme selon le fichier de configuration du client, s'il existe.
        /// </summary>
        internal static string Repertoire()
        {
            EPOPClientConfiguration configuration = new EPOPClientConfiguration();
            if (File.Exists(configuration.FileName))
            {
                configuration.LoadFromFile();
            }
            return Repertoire(configuration);
        }

        /// <summary>
        /// Répertoire de la plateforme selon configuration.AdressePlateforme (chemin absolu ou adresse file://).
        /// </summary>
        internal static string Repertoire(EPOPClientConfiguration configuration)
        {
            Uri adresse;
            if (!Uri.TryCreate(configuration.AdressePlateforme, UriKind.Absolute, out adresse) || !adresse.IsFile
                || !Directory.Exists(adresse.LocalPath))
            {
                throw new WebException("Impossible de se connecter à la plateforme e-PMSI : serveur injoignable.",
                    WebExceptionStatus.ConnectFailure);
            }
            return adresse.LocalPath;
        }
    }
}
