// Remplacement de Quatevia.ePMSI.ControlIntegrite (bibliothèque du fabricant, non servie par un registre) :
// identifiant d'un jeu de fichiers calculé sur leur contenu (SHA-256).
#region Using Directives
using System;
using System.IO;
using System.Security.Cryptography;
#endregion

namespace Quatevia.ePMSI
{
    /// <summary>
    /// Contrôle d'intégrité d'un jeu de fichiers.
    /// </summary>
    public static class ControlIntegrite
    {
        /// <summary>
        /// Identifiant des fichiers, pris dans l'ordre donné : l'empreinte SHA-256 de la suite des empreintes
        /// de leurs contenus, en hexadécimal. Les mêmes fichiers donnent le même identifiant ; un octet
        /// changé, un fichier en plus ou en moins, ou un autre ordre en donnent un autre.
        /// </summary>
        public static string CalculVersion(string[] fichiers)
        {
            using (SHA256 sha = SHA256.Create())
            using (MemoryStream empreintes = new MemoryStream())
            {
                foreach (string fichier in fichiers)
                {
                    byte[] empreinte = sha.ComputeHash(File.ReadAllBytes(fichier));
                    empreintes.Write(empreinte, 0, empreinte.Length);
                }
                return BitConverter.ToString(sha.ComputeHash(empreintes.ToArray())).Replace("-", "");
            }
        }
    }
}
