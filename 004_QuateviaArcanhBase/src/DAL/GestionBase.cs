#region Using Directives
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using Quatevia.ArcanhBase.Common;
#endregion

namespace Quatevia.ArcanhBase.DAL
{
    /// <summary>
    /// Accès à la base de données du logiciel (un fichier SQLite). Les valeurs sont passées en
    /// paramètres nommés (FormatFichier) ; une erreur SQL remonte en exception à l'appelant.
    /// Toutes les requêtes s'exécutent dans la transaction en cours, s'il y en a une.
    /// </summary>
    public class GestionBase
    {
        FileInfo _fichierBase;
        SqliteConnection _connexion;
        SqliteTransaction _transaction;

        public GestionBase(FileInfo fichierBase)
        {
            _fichierBase = fichierBase;
        }

        /// <summary>
        /// Ouvre la base, en créant le fichier (et son répertoire) s'il n'existe pas.
        /// </summary>
        public void CreationBase()
        {
            if (!_fichierBase.Directory.Exists)
            {
                _fichierBase.Directory.Create();
            }
            _connexion = new SqliteConnection("Data Source=" + _fichierBase.FullName);
            _connexion.Open();
        }

        /// <summary>
        /// Ferme la base ; une transaction non validée est annulée.
        /// </summary>
        public void FermetureBase()
        {
            if (_transaction != null)
            {
                AnnulerTransaction();
            }
            if (_connexion != null)
            {
                _connexion.Close();
                _connexion = null;
            }
        }

        #region Transactions
        public bool TransactionExiste()
        {
            return _transaction != null;
        }

        public void DemarrerTransaction()
        {
            _transaction = _connexion.BeginTransaction();
        }

        public void ValiderTransaction()
        {
            _transaction.Commit();
            _transaction = null;
        }

        public void AnnulerTransaction()
        {
            _transaction.Rollback();
            _transaction = null;
        }
        #endregion

        #region Tables
        /// <summary>
        /// La table existe-t-elle ? (nom sans tenir compte de la casse, comme SQLite)
        /// </summary>
        public bool VerificationTableExist(string nomTable)
        {
            FormatFichier parametres = new FormatFichier();
            parametres.ChampsFormat.Add(new ChampFormat("nomTable", 0, 0, DbType.String, nomTable));
            using (SqliteCommand commande = CreerCommande("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @nomTable COLLATE NOCASE", parametres))
            {
                return Convert.ToInt64(commande.ExecuteScalar()) > 0;
            }
        }

        public bool CreationNouvelleTable(string requeteCreation)
        {
            return ExecuterRequete(requeteCreation);
        }
        #endregion

        #region Lecture
        public List<List<object>> Selection(string requete)
        {
            return Selection(requete, null);
        }

        /// <summary>
        /// Une liste par ligne, une valeur par colonne dans l'ordre du SELECT (DBNull.Value pour
        /// NULL ; INTEGER en Int64, texte en string, BLOB en byte[]).
        /// </summary>
        public List<List<object>> Selection(string requete, FormatFichier parametres)
        {
            List<List<object>> lignes = new List<List<object>>();
            using (SqliteCommand commande = CreerCommande(requete, parametres))
            using (SqliteDataReader lecteur = commande.ExecuteReader())
            {
                while (lecteur.Read())
                {
                    List<object> ligne = new List<object>();
                    for (int colonne = 0; colonne < lecteur.FieldCount; colonne++)
                    {
                        ligne.Add(lecteur.GetValue(colonne));
                    }
                    lignes.Add(ligne);
                }
            }
            return lignes;
        }

        /// <summary>
        /// Première colonne de la première ligne (Int64, string ou byte[]), null sans ligne.
        /// </summary>
        public object SelectionScalar(string requete)
        {
            using (SqliteCommand commande = CreerCommande(requete, null))
            {
                return commande.ExecuteScalar();
            }
        }

        /// <summary>
        /// Résultat d'un SELECT count(*).
        /// </summary>
        public long SelectionCount(string requete)
        {
            return Convert.ToInt64(SelectionScalar(requete));
        }
        #endregion

        #region Ecriture
        public bool ExecuterRequete(string requete)
        {
            return ExecuterRequete(requete, null);
        }

        /// <summary>
        /// Exécute la requête (une ou plusieurs instructions) ; vrai une fois exécutée.
        /// </summary>
        public bool ExecuterRequete(string requete, FormatFichier parametres)
        {
            using (SqliteCommand commande = CreerCommande(requete, parametres))
            {
                commande.ExecuteNonQuery();
            }
            return true;
        }

        public bool Insertion(string requete, FormatFichier parametres)
        {
            return ExecuterRequete(requete, parametres);
        }

        /// <summary>
        /// Exécute la requête pour chaque ligne du fichier : chaque champ du format prend
        /// le champ de la ligne (séparateur ';') à son Index, ou sa Valeur si l'Index vaut -1.
        /// </summary>
        public bool InsertionParFichierParFormat(string requete, StreamReader lignesFichier, FormatFichier format)
        {
            string ligne;
            while ((ligne = lignesFichier.ReadLine()) != null)
            {
                using (SqliteCommand commande = CreerCommande(requete, format, ligne.Split(';')))
                {
                    commande.ExecuteNonQuery();
                }
            }
            return true;
        }
        #endregion

        private SqliteCommand CreerCommande(string requete, FormatFichier parametres)
        {
            return CreerCommande(requete, parametres, null);
        }

        /// <summary>
        /// Commande liée à la transaction en cours, un paramètre @Nom par champ : la valeur est le
        /// champ de la ligne à son Index quand une ligne est donnée (sauf Index -1), sinon Valeur.
        /// </summary>
        private SqliteCommand CreerCommande(string requete, FormatFichier parametres, string[] champsLigne)
        {
            SqliteCommand commande = _connexion.CreateCommand();
            commande.CommandText = requete;
            commande.Transaction = _transaction;
            if (parametres != null)
            {
                foreach (ChampFormat champ in parametres.ChampsFormat)
                {
                    SqliteParameter parametre = new SqliteParameter("@" + champ.Nom, champ.Type);
                    parametre.Value = (champsLigne != null && champ.Index != -1 ? champsLigne[champ.Index] : champ.Valeur) ?? DBNull.Value;
                    commande.Parameters.Add(parametre);
                }
            }
            return commande;
        }
    }
}
