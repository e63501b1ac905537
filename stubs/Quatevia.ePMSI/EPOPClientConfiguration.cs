// Remplacement de Quatevia.ePMSI.EPOPClientConfiguration (bibliothèque du fabricant, non servie par un
// registre) : réglages du client de transmission, lus dans un fichier texte "Nom=Valeur" à côté du programme.
#region Using Directives
using System;
using System.IO;
using System.Net;
using System.Reflection;
#endregion

namespace Quatevia.ePMSI
{
    /// <summary>
    /// Configuration du client de transmission ePOP : connexion directe au portail ou par un serveur ePOP,
    /// proxy, identifiants, et AdressePlateforme, l'adresse de la plateforme remplaçante sur ce poste.
    /// </summary>
    public class EPOPClientConfiguration
    {
        /// <summary>
        /// Fichier des réglages, EPOPClient.cfg à côté du programme : une ligne "Nom=Valeur" par réglage, le nom
        /// étant celui d'une propriété de cette classe (les autres lignes sont ignorées).
        /// </summary>
        public string FileName
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EPOPClient.cfg"); }
        }

        bool _directConnect;
        /// <summary>
        /// Vrai : connexion directe au portail EpmsiURL ; faux : connexion par le serveur ePOP EpopServerIP.
        /// </summary>
        public bool DirectConnect
        {
            get { return this._directConnect; }
            set { this._directConnect = value; }
        }

        string _epmsiURL = String.Empty;
        public string EpmsiURL
        {
            get { return this._epmsiURL; }
            set { this._epmsiURL = value; }
        }

        string _epmsiUser = String.Empty;
        public string EpmsiUser
        {
            get { return this._epmsiUser; }
            set { this._epmsiUser = value; }
        }

        string _epmsiPassword = String.Empty;
        public string EpmsiPassword
        {
            get { return this._epmsiPassword; }
            set { this._epmsiPassword = value; }
        }

        bool _useProxy;
        public bool UseProxy
        {
            get { return this._useProxy; }
            set { this._useProxy = value; }
        }

        string _proxyHost = String.Empty;
        public string ProxyHost
        {
            get { return this._proxyHost; }
            set { this._proxyHost = value; }
        }

        int _proxyPort;
        public int ProxyPort
        {
            get { return this._proxyPort; }
            set { this._proxyPort = value; }
        }

        bool _useProxyAutentification;
        public bool UseProxyAutentification
        {
            get { return this._useProxyAutentification; }
            set { this._useProxyAutentification = value; }
        }

        string _proxyUser = String.Empty;
        public string ProxyUser
        {
            get { return this._proxyUser; }
            set { this._proxyUser = value; }
        }

        string _proxyPassword = String.Empty;
        public string ProxyPassword
        {
            get { return this._proxyPassword; }
            set { this._proxyPassword = value; }
        }

        string _epopServerIP = String.Empty;
        public string EpopServerIP
        {
            get { return this._epopServerIP; }
            set { this._epopServerIP = value; }
        }

        int _epopServerPort;
        public int EpopServerPort
        {
            get { return this._epopServerPort; }
            set { this._epopServerPort = value; }
        }

        bool _encryptTransmission;
        public bool EncryptTransmission
        {
            get { return this._encryptTransmission; }
            set { this._encryptTransmission = value; }
        }

        string _adressePlateforme = String.Empty;
        /// <summary>
        /// Plateforme remplaçante : répertoire de ce poste (chemin absolu ou adresse file://) qui tient lieu
        /// de plateforme nationale. Vide : la plateforme est injoignable.
        /// </summary>
        public string AdressePlateforme
        {
            get { return this._adressePlateforme; }
            set { this._adressePlateforme = value; }
        }

        /// <summary>
        /// Lit les réglages du fichier FileName.
        /// </summary>
        public void LoadFromFile()
        {
            foreach (string ligne in File.ReadAllLines(this.FileName))
            {
                string[] reglage = ligne.Split(new[] { '=' }, 2);
                PropertyInfo propriete = reglage.Length == 2 ? this.GetType().GetProperty(reglage[0].Trim()) : null;
                if (propriete != null && propriete.CanWrite)
                {
                    propriete.SetValue(this, Convert.ChangeType(reglage[1].Trim(), propriete.PropertyType));
                }
            }
        }

        /// <summary>
        /// Prend le proxy du système pour le portail EpmsiURL : UseProxy, ProxyHost et ProxyPort.
        /// </summary>
        public void ChargerAvecProxySystem()
        {
            Uri portail;
            if (Uri.TryCreate(this._epmsiURL, UriKind.Absolute, out portail))
            {
                Uri proxy = WebRequest.GetSystemWebProxy().GetProxy(portail);
                this._useProxy = proxy != portail;
                if (this._useProxy)
                {
                    this._proxyHost = proxy.Host;
                    this._proxyPort = proxy.Port;
                }
            }
        }
    }
}
