// Remplacement de Quatevia.ePMSI.Basket et Transmitter (bibliothèque du fabricant, non servie par un
// registre) : le panier des fichiers à transmettre, exporté en un zip ".pop.zip". La connexion vise la
// plateforme remplaçante (PlateformeLocale), jamais l'adresse passée à Connect.
#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
#endregion

namespace Quatevia.ePMSI
{
    /// <summary>
    /// Panier de fichiers à transmettre à la plateforme e-PMSI.
    /// </summary>
    public class Basket
    {
        string _nom;
        List<string> _fichiers = new List<string>();

        /// <summary>
        /// Panier nommé nom ; un nom vide donne panier_ suivi de la date et de l'heure.
        /// </summary>
        public Basket(string nom)
        {
            this._nom = String.IsNullOrEmpty(nom) ? "panier_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") : nom;
            this._basketPath = this._nom;
        }

        string _comments = String.Empty;
        /// <summary>
        /// Commentaires joints au panier ; non vides, ils sont exportés dans commentaires.txt.
        /// </summary>
        public string Comments
        {
            get { return this._comments; }
            set { this._comments = value; }
        }

        string _basketPath;
        /// <summary>
        /// Chemin du panier sans extension : après Export(repertoire), repertoire\nom ; le zip exporté est
        /// BasketPath + ".pop.zip".
        /// </summary>
        public string BasketPath
        {
            get { return this._basketPath; }
        }

        Transmitter _transmitter;
        /// <summary>
        /// Émetteur vers la plateforme, créé par Connect.
        /// </summary>
        public Transmitter Transmitter
        {
            get { return this._transmitter; }
        }

        public void AddFile(string fichier)
        {
            this._fichiers.Add(fichier);
        }

        /// <summary>
        /// Connexion directe au portail (avec ou sans proxy).
        /// </summary>
        public void Connect(string url, string utilisateur, string motDePasse, bool useProxy, string proxyHost,
            int proxyPort, bool useProxyAutentification, string proxyUser, string proxyPassword)
        {
            this._transmitter = new Transmitter();
        }

        /// <summary>
        /// Connexion par un serveur ePOP.
        /// </summary>
        public void Connect(string serveurIP, int port, string utilisateur, string motDePasse, bool chiffrement)
        {
            this._transmitter = new Transmitter();
        }

        /// <summary>
        /// Écrit dans repertoire le zip BasketPath + ".pop.zip" (remplacé s'il existe) : les fichiers du panier
        /// sous leur seul nom, et commentaires.txt si Comments n'est pas vide.
        /// </summary>
        public void Export(string repertoire)
        {
            this._basketPath = Path.Combine(repertoire, this._nom);
            using (ZipArchive zip = CreerZip(this._basketPath + ".pop.zip", this._fichiers))
            {
                if (!String.IsNullOrEmpty(this._comments))
                {
                    using (StreamWriter sw = new StreamWriter(zip.CreateEntry("commentaires.txt").Open(), Encoding.UTF8))
                    {
                        sw.Write(this._comments);
                    }
                }
            }
        }

        /// <summary>
        /// Crée le zip chemin (remplacé s'il existe) avec les fichiers sous leur seul nom ; l'appelant le ferme.
        /// </summary>
        internal static ZipArchive CreerZip(string chemin, IEnumerable<string> fichiers)
        {
            ZipArchive zip = new ZipArchive(new FileStream(chemin, FileMode.Create), ZipArchiveMode.Create);
            foreach (string fichier in fichiers)
            {
                zip.CreateEntryFromFile(fichier, Path.GetFileName(fichier));
            }
            return zip;
        }
    }

    /// <summary>
    /// Émetteur d'un panier vers la plateforme.
    /// </summary>
    public class Transmitter
    {
        /// <summary>
        /// Teste la connexion à la plateforme : lève WebException si elle est injoignable.
        /// </summary>
        public void TestURL()
        {
            PlateformeLocale.Repertoire();
        }
    }
}
