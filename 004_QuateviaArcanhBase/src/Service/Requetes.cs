#region Using Directives
using System;
using System.Data;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Requêtes communes aux services ({0} : le nom de la table), et leur exécution sur
    /// Etat.BaseArcanh pour les tables de sections par établissement.
    /// </summary>
    public static class Requetes
    {
        /// <summary>
        /// Dernier identifiant attribué par AUTOINCREMENT dans la table (les noms de table
        /// SQLite ne tiennent pas compte de la casse).
        /// </summary>
        public const string SELECT_SEQUENCE_TABLE = "SELECT seq FROM sqlite_sequence WHERE name = '{0}' COLLATE NOCASE";

        /// <summary>
        /// Suppression des lignes d'un établissement (paramètre @IdEtab).
        /// </summary>
        public const string DELETE_SA_PAR_ID_ETAB = "DELETE FROM {0} WHERE IdEtab = @IdEtab";

        /// <summary>
        /// Paramètre @IdEtab.
        /// </summary>
        internal static FormatFichier ParametreIdEtab(long idEtab)
        {
            FormatFichier parametres = new FormatFichier();
            parametres.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, idEtab));
            return parametres;
        }

        /// <summary>
        /// Crée la table par requeteCreation (format, {0} : la table) si elle n'existe pas.
        /// </summary>
        internal static void CreerTableSiAbsente(string table, string requeteCreation)
        {
            if (!Etat.BaseArcanh.VerificationTableExist(table))
            {
                Etat.BaseArcanh.CreationNouvelleTable(String.Format(requeteCreation, table));
            }
        }

        /// <summary>
        /// Supprime les lignes de l'établissement, quand la table existe.
        /// </summary>
        internal static void SupprimerParIdEtab(string table, long idEtab)
        {
            if (Etat.BaseArcanh.VerificationTableExist(table))
            {
                Etat.BaseArcanh.ExecuterRequete(DELETE_SA_PAR_ID_ETAB.Replace("{0}", table), ParametreIdEtab(idEtab));
            }
        }

        /// <summary>
        /// Ajoute la ligne (id -1) par requeteInsertion, ou modifie la ligne id (paramètre @Id) par
        /// requeteMiseAJour ; formats, {0} : la table.
        /// </summary>
        internal static void EnregistrerLigne(string table, long id, FormatFichier parametres, string requeteInsertion, string requeteMiseAJour)
        {
            if (id == -1)
            {
                Etat.BaseArcanh.Insertion(String.Format(requeteInsertion, table), parametres);
            }
            else
            {
                parametres.ChampsFormat.Add(new ChampFormat("Id", 0, 0, DbType.Int64, id));
                Etat.BaseArcanh.ExecuterRequete(String.Format(requeteMiseAJour, table), parametres);
            }
        }

        /// <summary>
        /// Exécute le traitement dans la transaction en cours, ou dans une transaction à lui,
        /// annulée si le traitement échoue.
        /// </summary>
        internal static void ExecuterEnTransaction(Action traitement)
        {
            bool transactionLocale = !Etat.BaseArcanh.TransactionExiste();
            if (transactionLocale)
            {
                Etat.BaseArcanh.DemarrerTransaction();
            }
            try
            {
                traitement();
                if (transactionLocale)
                {
                    Etat.BaseArcanh.ValiderTransaction();
                }
            }
            catch (Exception)
            {
                if (transactionLocale)
                {
                    Etat.BaseArcanh.AnnulerTransaction();
                }
                throw;
            }
        }
    }
}
