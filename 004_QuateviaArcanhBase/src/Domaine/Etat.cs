#region Using Directives
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
#endregion

namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// Etat global de l'application : produit, répertoires, base de données et établissement
    /// courant. Les chemins de répertoire finissent par '\' (les appelants y ajoutent un nom de
    /// fichier), sauf CheminEtablissement.
    /// </summary>
    public static class Etat
    {
        public enum EnumTypeLogicel
        {
            RTC,
            ENC,
            PSYCHIATRIE
        }

        /// <summary>
        /// Nom du fichier de configuration, dans le répertoire de données.
        /// </summary>
        public const string Nom_Fic_INI = "Arcanh.ini";

        /// <summary>
        /// Nom du fichier de base de données créé au premier démarrage.
        /// </summary>
        const string NOM_FIC_BDD = "Arcanh.db";

        #region Produit
        static EnumTypeLogicel _typeLogicel;
        public static EnumTypeLogicel TypeLogicel
        {
            get { return _typeLogicel; }
        }

        static string _nomProduit;
        public static string NomProduit
        {
            get { return _nomProduit; }
        }

        static string _titreProduit;
        public static string TitreProduit
        {
            get { return _titreProduit; }
        }

        /// <summary>
        /// Version de l'exécutable, par exemple "2025.1.0.0".
        /// </summary>
        static string _versionProduit;
        public static string VersionProduit
        {
            get { return _versionProduit; }
        }

        /// <summary>
        /// Année de la campagne : le premier nombre de la version.
        /// </summary>
        static int _annee;
        public static int Annee
        {
            get { return _annee; }
        }

        static Icon _iconeApplication;
        public static Icon IconeApplication
        {
            get { return _iconeApplication; }
        }
        #endregion

        #region Session
        static EtablissementBase _etablissement;
        public static EtablissementBase Etablissement
        {
            get { return _etablissement; }
            set { _etablissement = value; }
        }

        static GestionBase _baseArcanh;
        public static GestionBase BaseArcanh
        {
            get { return _baseArcanh; }
            set { _baseArcanh = value; }
        }

        static string _ficher_BDD_Arcanh;
        public static string Ficher_BDD_Arcanh
        {
            get { return _ficher_BDD_Arcanh; }
            set { _ficher_BDD_Arcanh = value; }
        }

        /// <summary>
        /// Une saisie de l'écran courant n'est pas enregistrée.
        /// </summary>
        static bool _modifEnCours;
        public static bool ModifEnCours
        {
            get { return _modifEnCours; }
            set { _modifEnCours = value; }
        }

        /// <summary>
        /// Un autre utilisateur tient le verrou de la base.
        /// </summary>
        static bool _conflitUtilisateur;
        public static bool ConflitUtilisateur
        {
            get { return _conflitUtilisateur; }
            set { _conflitUtilisateur = value; }
        }

        /// <summary>
        /// Le classeur est à régénérer avant l'export.
        /// </summary>
        static bool _classeurAGenerer;
        public static bool ClasseurAGenerer
        {
            get { return _classeurAGenerer; }
            set { _classeurAGenerer = value; }
        }

        /// <summary>
        /// Modèle de classeur importé qui remplace celui du logiciel (null sinon).
        /// </summary>
        static FileInfo _fichierModeleSurcharge;
        public static FileInfo FichierModeleSurcharge
        {
            get { return _fichierModeleSurcharge; }
            set { _fichierModeleSurcharge = value; }
        }
        #endregion

        #region Répertoires
        /// <summary>
        /// Répertoire de l'exécutable.
        /// </summary>
        static string _cheminApplication;
        public static string CheminApplication
        {
            get { return _cheminApplication; }
        }

        /// <summary>
        /// Répertoire de données : données locales de l'utilisateur + REP_DATA_LOGICIEL.
        /// </summary>
        static string _cheminTravailArcanh;
        public static string CheminTravailArcanh
        {
            get { return _cheminTravailArcanh; }
        }

        /// <summary>
        /// Ressources livrées avec le logiciel (le modèle du classeur).
        /// </summary>
        public static string CheminRessources
        {
            get { return CheminApplication + "Ressources\\"; }
        }

        public static string RepFichierModeleSurcharge
        {
            get { return CheminTravailArcanh; }
        }

        /// <summary>
        /// Nom du modèle du classeur et du classeur de l'établissement, sans extension : par
        /// exemple RTC_2025.
        /// </summary>
        public static string NomFichierEtapesComptables
        {
            get { return TypeLogicel + "_" + Annee; }
        }

        /// <summary>
        /// Répertoire de l'établissement courant, etab_FINESS (sans '\' final).
        /// </summary>
        public static string CheminEtablissement
        {
            get { return CheminTravailArcanh + "etab_" + Etablissement.Finess; }
        }

        /// <summary>
        /// Répertoire de travail de l'établissement, vidé à chaque enregistrement du classeur.
        /// </summary>
        public static string CheminTravailEtab
        {
            get { return CheminEtablissement + "\\Travail\\"; }
        }

        public static string CheminFichiersEtab
        {
            get { return CheminEtablissement + "\\Fichiers\\"; }
        }

        public static string CheminSauvegarde
        {
            get { return CheminEtablissement + "\\Sauvegardes\\"; }
        }

        /// <summary>
        /// Répertoire où l'archive e-PMSI est construite.
        /// </summary>
        public static string CheminEPMSI
        {
            get { return CheminEtablissement + "\\ePMSI\\"; }
        }

        /// <summary>
        /// Classeur de l'établissement, sans extension, dans le répertoire de travail.
        /// </summary>
        public static string CheminClasseur
        {
            get { return CheminTravailEtab + NomFichierEtapesComptables; }
        }
        #endregion

        /// <summary>
        /// Fixe le produit et les répertoires, lit dans le fichier INI la base de données à ouvrir
        /// (en créant le fichier et la base au premier démarrage) et ouvre cette base. Sans
        /// exécutable d'entrée (hôte de tests), le produit est lu sur cette bibliothèque.
        /// </summary>
        public static void InitialiserApplication(EnumTypeLogicel typeLogiciel)
        {
            Assembly exe = Assembly.GetEntryAssembly() ?? typeof(Etat).Assembly;
            Version version = exe.GetName().Version;

            _typeLogicel = typeLogiciel;
            _versionProduit = version.ToString();
            _annee = version.Major;
            _nomProduit = "Arcanh " + typeLogiciel;
            _titreProduit = _nomProduit + " " + _annee;
            _iconeApplication = Icon.FromHandle(new Bitmap(16, 16).GetHicon());

            _cheminApplication = Path.GetDirectoryName(exe.Location) + "\\";
            _cheminTravailArcanh = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + ConfigurationManager.AppSettings["REP_DATA_LOGICIEL"];
            if (!Directory.Exists(_cheminTravailArcanh))
            {
                Directory.CreateDirectory(_cheminTravailArcanh);
            }

            FichierIni fichierIni = new FichierIni(CheminTravailArcanh + Nom_Fic_INI);
            _ficher_BDD_Arcanh = fichierIni.GetSetting("CONFIG", "DONNEES_ARCANH");
            if (string.IsNullOrEmpty(_ficher_BDD_Arcanh))
            {
                _ficher_BDD_Arcanh = CheminTravailArcanh + NOM_FIC_BDD;
                fichierIni.AddSetting("CONFIG", "DONNEES_ARCANH", _ficher_BDD_Arcanh);
                fichierIni.SaveSettings();
            }

            _baseArcanh = new GestionBase(new FileInfo(_ficher_BDD_Arcanh));
            _baseArcanh.CreationBase();
        }

        /// <summary>
        /// Signature de l'installation : empreinte SHA-256 des fichiers du produit à côté de
        /// l'exécutable (assemblies, exécutable, configuration) et de env. Program la compare à
        /// celle écrite dans arcanh.sig par l'argument calcsign.
        /// </summary>
        public static string CalculerSignatureProduit(string env)
        {
            return CalculerSignatureRepertoire(CheminApplication, env);
        }

        internal static string CalculerSignatureRepertoire(string repertoire, string env)
        {
            string[] fichiers = Directory.GetFiles(repertoire);
            Array.Sort(fichiers, StringComparer.OrdinalIgnoreCase);
            using (SHA256 empreinte = SHA256.Create())
            {
                foreach (string fichier in fichiers)
                {
                    string extension = Path.GetExtension(fichier).ToLowerInvariant();
                    if (extension == ".dll" || extension == ".exe" || extension == ".config")
                    {
                        byte[] nom = Encoding.UTF8.GetBytes(Path.GetFileName(fichier).ToLowerInvariant());
                        empreinte.TransformBlock(nom, 0, nom.Length, null, 0);
                        byte[] contenu = File.ReadAllBytes(fichier);
                        empreinte.TransformBlock(contenu, 0, contenu.Length, null, 0);
                    }
                }
                byte[] finale = Encoding.UTF8.GetBytes(env);
                empreinte.TransformFinalBlock(finale, 0, finale.Length);
                return BitConverter.ToString(empreinte.Hash).Replace("-", "");
            }
        }
    }
}
