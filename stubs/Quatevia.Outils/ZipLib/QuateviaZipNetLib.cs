// Remplacement de Quatevia.Outils.ZipLib.QuateviaZipNetLib (bibliothèque du fabricant, non servie par un
// registre) : le travail est confié à System.IO.Compression du framework.
#region Using Directives
using System;
using System.IO;
using System.IO.Compression;
#endregion

namespace Quatevia.Outils.ZipLib
{
    /// <summary>
    /// Compression d'un répertoire dans un fichier zip et décompression d'un fichier zip dans un répertoire.
    /// </summary>
    public class QuateviaZipNetLib
    {
        string _folderToZip = String.Empty;
        /// <summary>
        /// Répertoire dont les fichiers sont placés dans le zip par ZipFolder.
        /// </summary>
        public string FolderToZip
        {
            get { return this._folderToZip; }
            set { this._folderToZip = value; }
        }

        string _zipFileName = String.Empty;
        /// <summary>
        /// Fichier zip écrit par ZipFolder ou lu par Unzip.
        /// </summary>
        public string ZipFileName
        {
            get { return this._zipFileName; }
            set { this._zipFileName = value; }
        }

        string _outputFolder = String.Empty;
        /// <summary>
        /// Répertoire dans lequel Unzip extrait le zip.
        /// </summary>
        public string OutputFolder
        {
            get { return this._outputFolder; }
            set { this._outputFolder = value; }
        }

        /// <summary>
        /// Écrit ZipFileName (remplacé s'il existe) avec les fichiers de FolderToZip, sans leurs répertoires :
        /// chaque entrée porte le seul nom du fichier, les sous-répertoires ne sont pas repris.
        /// </summary>
        public void ZipFolder()
        {
            FileInfo[] fichiers = new DirectoryInfo(this._folderToZip).GetFiles();
            using (FileStream flux = new FileStream(this._zipFileName, FileMode.Create))
            using (ZipArchive zip = new ZipArchive(flux, ZipArchiveMode.Create))
            {
                foreach (FileInfo fichier in fichiers)
                {
                    zip.CreateEntryFromFile(fichier.FullName, fichier.Name);
                }
            }
        }

        /// <summary>
        /// Extrait toutes les entrées de ZipFileName dans OutputFolder, en remplaçant les fichiers existants.
        /// Un fichier qui n'est pas un zip lève InvalidDataException.
        /// </summary>
        public void Unzip()
        {
            using (ZipArchive zip = ZipFile.OpenRead(this._zipFileName))
            {
                foreach (ZipArchiveEntry entree in zip.Entries)
                {
                    string cible = Path.Combine(this._outputFolder, entree.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(cible));
                    if (entree.Name.Length > 0)
                    {
                        entree.ExtractToFile(cible, true);
                    }
                }
            }
        }
    }
}
