// Remplacement de Quatevia.ePMSI.ePOPArchive (bibliothèque du fabricant, non servie par un registre) :
// l'archive ePOP, un zip qui contient le fichier de données (zip des fichiers ajoutés) et un manifeste des
// valeurs de l'archive ; le travail zip est confié à System.IO.Compression.
#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
#endregion

namespace Quatevia.ePMSI
{
    /// <summary>
    /// Archive ePOP : construitArchive écrit ArchiveFilePath, qui contient DatafileName (les fichiers ajoutés par
    /// ajoutFichier, sous leur seul nom) et manifeste.txt (une ligne "Nom=Valeur" par valeur de l'archive).
    /// </summary>
    public class ePOPArchive
    {
        const string NOM_MANIFESTE = "manifeste.txt";
        List<string> _fichiers = new List<string>();

        string _annee = String.Empty;
        public string Annee
        {
            get { return this._annee; }
            set { this._annee = value; }
        }

        string _finess = String.Empty;
        public string Finess
        {
            get { return this._finess; }
            set { this._finess = value; }
        }

        string _periode = String.Empty;
        public string Periode
        {
            get { return this._periode; }
            set { this._periode = value; }
        }

        string _statut = String.Empty;
        public string Statut
        {
            get { return this._statut; }
            set { this._statut = value; }
        }

        string _applicationCible = String.Empty;
        public string ApplicationCible
        {
            get { return this._applicationCible; }
            set { this._applicationCible = value; }
        }

        string _champPMSI = String.Empty;
        public string ChampPMSI
        {
            get { return this._champPMSI; }
            set { this._champPMSI = value; }
        }

        string _typeArchive = String.Empty;
        public string TypeArchive
        {
            get { return this._typeArchive; }
            set { this._typeArchive = value; }
        }

        string _applicationGeneratrice = String.Empty;
        public string ApplicationGeneratrice
        {
            get { return this._applicationGeneratrice; }
            set { this._applicationGeneratrice = value; }
        }

        string _signatureApplicationGeneratrice = String.Empty;
        public string SignatureApplicationGeneratrice
        {
            get { return this._signatureApplicationGeneratrice; }
            set { this._signatureApplicationGeneratrice = value; }
        }

        string _nbPartiesArchive = String.Empty;
        public string NbPartiesArchive
        {
            get { return this._nbPartiesArchive; }
            set { this._nbPartiesArchive = value; }
        }

        string _numeroArchive = String.Empty;
        public string NumeroArchive
        {
            get { return this._numeroArchive; }
            set { this._numeroArchive = value; }
        }

        string _datafileName = String.Empty;
        public string DatafileName
        {
            get { return this._datafileName; }
            set { this._datafileName = value; }
        }

        string _archiveID = String.Empty;
        public string ArchiveID
        {
            get { return this._archiveID; }
            set { this._archiveID = value; }
        }

        /// <summary>
        /// Fichier de l'archive écrit par construitArchive.
        /// </summary>
        string _archiveFilePath = String.Empty;
        public string ArchiveFilePath
        {
            get { return this._archiveFilePath; }
            set { this._archiveFilePath = value; }
        }

        /// <summary>
        /// Répertoire où construitArchive prépare le fichier de données ; razArchive l'en retire.
        /// </summary>
        string _repertoireTemporaire = String.Empty;
        public string RepertoireTemporaire
        {
            get { return this._repertoireTemporaire; }
            set { this._repertoireTemporaire = value; }
        }

        public void ajoutFichier(string fichier)
        {
            this._fichiers.Add(fichier);
        }

        /// <summary>
        /// Prépare le fichier de données dans RepertoireTemporaire, puis écrit ArchiveFilePath (remplacé s'il
        /// existe) avec ce fichier et le manifeste.
        /// </summary>
        public void construitArchive()
        {
            string fichierDonnees = Path.Combine(this._repertoireTemporaire, this._datafileName);
            Basket.CreerZip(fichierDonnees, this._fichiers).Dispose();
            using (ZipArchive archive = Basket.CreerZip(this._archiveFilePath, new[] { fichierDonnees }))
            using (StreamWriter sw = new StreamWriter(archive.CreateEntry(NOM_MANIFESTE).Open(), Encoding.UTF8))
            {
                sw.Write(this.Manifeste());
            }
        }

        /// <summary>
        /// Rouvre l'archive cheminArchive et lève InvalidDataException si son manifeste ne porte pas les valeurs de
        /// cet objet, ou si son fichier de données ne contient pas exactement les fichiers ajoutés, dans l'ordre,
        /// avec leur contenu.
        /// </summary>
        public void verifieArchive(string cheminArchive)
        {
            using (ZipArchive archive = ZipFile.OpenRead(cheminArchive))
            {
                ZipArchiveEntry manifeste = archive.GetEntry(NOM_MANIFESTE);
                ZipArchiveEntry donnees = archive.GetEntry(this.DatafileName);
                if (manifeste == null || donnees == null)
                {
                    throw new InvalidDataException("Archive " + cheminArchive + " incomplète : manifeste ou données absents.");
                }
                using (StreamReader sr = new StreamReader(manifeste.Open(), Encoding.UTF8))
                {
                    if (sr.ReadToEnd() != this.Manifeste())
                    {
                        throw new InvalidDataException("Le manifeste de l'archive " + cheminArchive + " ne correspond pas.");
                    }
                }
                using (ZipArchive fichiers = new ZipArchive(donnees.Open(), ZipArchiveMode.Read))
                {
                    IEnumerable<string> attendus = this._fichiers.Select(f => Path.GetFileName(f) + ":" + Empreinte(File.OpenRead(f)));
                    IEnumerable<string> trouves = fichiers.Entries.Select(e => e.FullName + ":" + Empreinte(e.Open()));
                    if (!attendus.SequenceEqual(trouves))
                    {
                        throw new InvalidDataException("Les fichiers de l'archive " + cheminArchive + " ne correspondent pas.");
                    }
                }
            }
        }

        /// <summary>
        /// Retire le fichier de données préparé dans RepertoireTemporaire ; sans effet s'il n'y est plus, ou si
        /// RepertoireTemporaire n'est pas encore donné.
        /// </summary>
        public void razArchive()
        {
            if (!String.IsNullOrEmpty(this._repertoireTemporaire))
            {
                File.Delete(Path.Combine(this._repertoireTemporaire, this._datafileName));
            }
        }

        /// <summary>
        /// Texte du manifeste : les valeurs de l'archive, une ligne "Nom=Valeur" chacune.
        /// </summary>
        string Manifeste()
        {
            StringBuilder texte = new StringBuilder();
            texte.Append("Annee=").Append(this.Annee).Append('\n');
            texte.Append("Finess=").Append(this.Finess).Append('\n');
            texte.Append("Periode=").Append(this.Periode).Append('\n');
            texte.Append("Statut=").Append(this.Statut).Append('\n');
            texte.Append("ApplicationCible=").Append(this.ApplicationCible).Append('\n');
            texte.Append("ChampPMSI=").Append(this.ChampPMSI).Append('\n');
            texte.Append("TypeArchive=").Append(this.TypeArchive).Append('\n');
            texte.Append("ApplicationGeneratrice=").Append(this.ApplicationGeneratrice).Append('\n');
            texte.Append("SignatureApplicationGeneratrice=").Append(this.SignatureApplicationGeneratrice).Append('\n');
            texte.Append("NbPartiesArchive=").Append(this.NbPartiesArchive).Append('\n');
            texte.Append("NumeroArchive=").Append(this.NumeroArchive).Append('\n');
            texte.Append("DatafileName=").Append(this.DatafileName).Append('\n');
            texte.Append("ArchiveID=").Append(this.ArchiveID).Append('\n');
            return texte.ToString();
        }

        /// <summary>
        /// Empreinte SHA-256 du contenu du flux, qui est fermé ensuite.
        /// </summary>
        static string Empreinte(Stream flux)
        {
            using (flux)
            using (SHA256 sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(flux));
            }
        }
    }
}
