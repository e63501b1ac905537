/*
 * Keeps, for the current establishment, the previous year's section codes and the old-to-new
 * correspondences chosen for them in two SQLite tables, and writes those correspondences out as a
 * text file and an HTML page. Each write method clears the establishment's rows with ViderTable
 * and reinserts the given list inside ExecuterEnTransaction, which joins an open transaction or
 * opens its own. Readers return an empty list when the table does not exist yet. All methods
 * except EtablissementAvecAncienCodeSA work on Etat.Etablissement and share Etat.BaseArcanh.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Domaine.Utils;
#endregion

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Transcodage des sections de l'année précédente vers celles de l'année : les anciens codes de
    /// l'établissement (table ANCIEN_CODE_SA, remplie à l'import du paramétrage N-1), les
    /// correspondances choisies (table CORRESP_AA_NA) et les fichiers 00aana transmis.
    /// </summary>
    public class TranscodageSrv
    {
        /// <summary>
        /// Used for the existence checks, creation and deletion via Requetes; the INSERT and SELECT
        /// queries below spell the same names out, so a rename has to change both.
        /// </summary>
        const string TABLE_ANCIEN_CODE_SA = "ANCIEN_CODE_SA";
        const string TABLE_CORRESP = "CORRESP_AA_NA";

        /// <summary>
        /// Only the creation queries are formats: CreerTableSiAbsente fills {0} with the table
        /// name, while the insert and select queries are used as they are.
        /// </summary>
        const string REQ_CREATION_ANCIEN_CODE_SA = "CREATE TABLE {0} (Id INTEGER PRIMARY KEY AUTOINCREMENT, IdEtab INTEGER, TypeSA VARCHAR(30), Code VARCHAR(30), Libelle VARCHAR(255))";
        const string REQ_INSERTION_ANCIEN_CODE_SA = "INSERT INTO ANCIEN_CODE_SA (IdEtab, TypeSA, Code, Libelle) VALUES (@IdEtab, @TypeSA, @Code, @Libelle)";
        const string REQ_SELECTION_ANCIEN_CODE_SA = "SELECT TypeSA, Code, Libelle FROM ANCIEN_CODE_SA WHERE IdEtab = @IdEtab ORDER BY TypeSA, Code";

        const string REQ_CREATION_CORRESP = "CREATE TABLE {0} (Id INTEGER PRIMARY KEY AUTOINCREMENT, IdEtab INTEGER, CodeAncien VARCHAR(30), LibelleAncien VARCHAR(255), CodeNouveau VARCHAR(30), LibelleNouveau VARCHAR(255))";
        const string REQ_INSERTION_CORRESP = "INSERT INTO CORRESP_AA_NA (IdEtab, CodeAncien, LibelleAncien, CodeNouveau, LibelleNouveau) VALUES (@IdEtab, @CodeAncien, @LibelleAncien, @CodeNouveau, @LibelleNouveau)";
        const string REQ_SELECTION_CORRESP = "SELECT CodeAncien, LibelleAncien, CodeNouveau, LibelleNouveau FROM CORRESP_AA_NA WHERE IdEtab = @IdEtab ORDER BY CodeAncien";

        #region Anciens codes
        /// <summary>
        /// Remplace les anciens codes de l'établissement courant par ceux de la liste (sections de
        /// l'année précédente, importées ou rejetées), chacun une fois par famille.
        /// </summary>
        public void InitialisationTable_ANCIEN_CODESA(List<SABase> listeSA)
        {
            // The delete and the inserts run as one unit, so a failing insert restores the
            // previous codes when this call opened the transaction; inside an outer transaction
            // the rollback is left to its owner.
            ExecuterEnTransaction(delegate
            {
                // Only the current establishment's rows are removed; other establishments keep
                // their previous-year codes.
                ViderTable(TABLE_ANCIEN_CODE_SA, REQ_CREATION_ANCIEN_CODE_SA);
                List<string> dejaVus = new List<string>();
                foreach (SABase sa in listeSA)
                {
                    // The key is family plus code, so the same code in two families gives two
                    // rows, while a repeat within one family is skipped and the first occurrence's
                    // libellé is kept. Example: (X,A), (X,A), (Y,A) inserts two rows.
                    if (dejaVus.Contains(sa.TypeSA + ";" + sa.CodeSASaisi))
                    {
                        continue;
                    }
                    dejaVus.Add(sa.TypeSA + ";" + sa.CodeSASaisi);
                    // A fresh parameter set is built per row because fields are appended to
                    // ChampsFormat and would pile up across rows.
                    FormatFichier parametres = Requetes.ParametreIdEtab(Etat.Etablissement.Id);
                    // The family is stored by enum name, which ObtenirAnciensCodesSA parses back
                    // with Enum.TryParse.
                    parametres.ChampsFormat.Add(new ChampFormat("TypeSA", 0, 30, DbType.String, sa.TypeSA.ToString()));
                    parametres.ChampsFormat.Add(new ChampFormat("Code", 0, 30, DbType.String, sa.CodeSASaisi));
                    parametres.ChampsFormat.Add(new ChampFormat("Libelle", 0, 255, DbType.String, sa.LibelleLong));
                    Etat.BaseArcanh.Insertion(REQ_INSERTION_ANCIEN_CODE_SA, parametres);
                }
            }, "InitialisationTable_ANCIEN_CODESA");
        }

        /// <summary>
        /// Vrai quand des codes de l'année précédente ont été importés pour l'établissement.
        /// </summary>
        public bool EtablissementAvecAncienCodeSA(EtablissementBase etab)
        {
            try
            {
                // The && stops before Selection when the table is missing; the select reads every
                // row of the establishment only to test the count.
                return Etat.BaseArcanh.VerificationTableExist(TABLE_ANCIEN_CODE_SA) &&
                       Etat.BaseArcanh.Selection(REQ_SELECTION_ANCIEN_CODE_SA, Requetes.ParametreIdEtab(etab.Id)).Count > 0;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "EtablissementAvecAncienCodeSA");
            }
        }

        /// <summary>
        /// Anciens codes de l'établissement courant (code et libellé, par famille).
        /// </summary>
        public List<SABase> ObtenirAnciensCodesSA()
        {
            List<SABase> listeSA = new List<SABase>();
            // Unlike EtablissementAvecAncienCodeSA, database errors here are not wrapped in
            // ArcanhException and reach the caller as thrown.
            if (!Etat.BaseArcanh.VerificationTableExist(TABLE_ANCIEN_CODE_SA))
            {
                return listeSA;
            }
            foreach (List<object> donnees in Etat.BaseArcanh.Selection(REQ_SELECTION_ANCIEN_CODE_SA, Requetes.ParametreIdEtab(Etat.Etablissement.Id)))
            {
                // Columns come back as TypeSA, Code, Libelle, so index 1 is the code and index 2
                // the libellé; the suffix is left empty.
                SABase sa = new SABase(Convert.ToString(donnees[1]), "", Convert.ToString(donnees[2]));
                SABase.enumTypeSA typeSA;
                // A stored name that no longer matches an enum value leaves TypeSA as the SABase
                // constructor set it, and the code is still returned.
                if (Enum.TryParse(Convert.ToString(donnees[0]), out typeSA))
                {
                    sa.TypeSA = typeSA;
                }
                listeSA.Add(sa);
            }
            return listeSA;
        }
        #endregion

        #region Correspondances
        /// <summary>
        /// Remplace les correspondances de l'établissement courant.
        /// </summary>
        public void EnregistrerCorrespAANA(List<CorrespAANA> listeCorresp)
        {
            ExecuterEnTransaction(delegate
            {
                // An empty list therefore just clears the establishment's correspondences.
                ViderTable(TABLE_CORRESP, REQ_CREATION_CORRESP);
                // Correspondences are inserted as given, with no duplicate check, unlike the old
                // codes.
                foreach (CorrespAANA corresp in listeCorresp)
                {
                    FormatFichier parametres = Requetes.ParametreIdEtab(Etat.Etablissement.Id);
                    parametres.ChampsFormat.Add(new ChampFormat("CodeAncien", 0, 30, DbType.String, corresp.CodeAncien));
                    parametres.ChampsFormat.Add(new ChampFormat("LibelleAncien", 0, 255, DbType.String, corresp.LibelleAncien));
                    parametres.ChampsFormat.Add(new ChampFormat("CodeNouveau", 0, 30, DbType.String, corresp.CodeNouveau));
                    parametres.ChampsFormat.Add(new ChampFormat("LibelleNouveau", 0, 255, DbType.String, corresp.LibelleNouveau));
                    Etat.BaseArcanh.Insertion(REQ_INSERTION_CORRESP, parametres);
                }
            }, "EnregistrerCorrespAANA");
        }

        /// <summary>
        /// Correspondances enregistrées pour l'établissement courant.
        /// </summary>
        public List<CorrespAANA> ObtenirLesCorrespAANA()
        {
            List<CorrespAANA> listeCorresp = new List<CorrespAANA>();
            // With no table yet, the file writers below produce a file with no correspondence
            // rows.
            if (!Etat.BaseArcanh.VerificationTableExist(TABLE_CORRESP))
            {
                return listeCorresp;
            }
            foreach (List<object> donnees in Etat.BaseArcanh.Selection(REQ_SELECTION_CORRESP, Requetes.ParametreIdEtab(Etat.Etablissement.Id)))
            {
                CorrespAANA corresp = new CorrespAANA();
                corresp.CodeAncien = Convert.ToString(donnees[0]);
                corresp.LibelleAncien = Convert.ToString(donnees[1]);
                corresp.CodeNouveau = Convert.ToString(donnees[2]);
                corresp.LibelleNouveau = Convert.ToString(donnees[3]);
                listeCorresp.Add(corresp);
            }
            return listeCorresp;
        }
        #endregion

        #region Fichiers transmis
        /// <summary>
        /// Ecrit les correspondances de l'établissement courant, une par ligne : ancien;nouveau.
        /// </summary>
        public bool Fichier_AANA(string nomFichier)
        {
            // The file is overwritten, in the system's default ANSI encoding; the method returns
            // true whenever no exception is thrown.
            using (StreamWriter sw = new StreamWriter(nomFichier, false, Encoding.Default))
            {
                foreach (CorrespAANA corresp in ObtenirLesCorrespAANA())
                {
                    // Only the codes are written; the libellés appear in the HTML version.
                    sw.WriteLine(corresp.CodeAncien + ";" + corresp.CodeNouveau);
                }
            }
            return true;
        }

        /// <summary>
        /// Les mêmes correspondances, avec les libellés, en tableau HTML.
        /// </summary>
        public bool Fichier_AANA_HTML(string nomFichier)
        {
            using (StreamWriter sw = new StreamWriter(nomFichier, false, Encoding.Default))
            {
                // Years are derived from Etat.Annee: with 2025 the title reads "2024 - 2025". The
                // title is encoded once and reused for both the title tag and the heading.
                string titre = WebUtility.HtmlEncode("Correspondance des sections " + (Etat.Annee - 1) + " - " + Etat.Annee + " : " + Etat.Etablissement.Finess + " " + Etat.Etablissement.RaisonSociale);
                // The declared charset is taken from the same Encoding.Default the writer uses, so
                // a browser decodes accented libellés as written.
                sw.WriteLine("<html><head><meta charset=\"" + Encoding.Default.WebName + "\"><title>" + titre + "</title></head><body>");
                sw.WriteLine("<h1>" + titre + "</h1><table border=\"1\">");
                sw.WriteLine("<tr><th>Code " + (Etat.Annee - 1) + "</th><th>Libellé</th><th>Code " + Etat.Annee + "</th><th>Libellé</th></tr>");
                foreach (CorrespAANA corresp in ObtenirLesCorrespAANA())
                {
                    // Every cell is HTML-encoded so that characters such as < or & in a libellé
                    // cannot break the table markup.
                    sw.WriteLine("<tr><td>" + WebUtility.HtmlEncode(corresp.CodeAncien) + "</td><td>" + WebUtility.HtmlEncode(corresp.LibelleAncien) +
                                 "</td><td>" + WebUtility.HtmlEncode(corresp.CodeNouveau) + "</td><td>" + WebUtility.HtmlEncode(corresp.LibelleNouveau) + "</td></tr>");
                }
                sw.WriteLine("</table></body></html>");
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Crée la table si elle manque, sinon en supprime les lignes de l'établissement courant.
        /// </summary>
        private void ViderTable(string table, string requeteCreation)
        {
            // Deleting first is harmless on a missing table, since SupprimerParIdEtab checks
            // existence; the table is then created, so the following inserts always find it.
            Requetes.SupprimerParIdEtab(table, Etat.Etablissement.Id);
            Requetes.CreerTableSiAbsente(table, requeteCreation);
        }

        /// <summary>
        /// Exécute le traitement en une transaction ; une erreur est rapportée avec son lieu.
        /// </summary>
        private void ExecuterEnTransaction(Action traitement, string lieu)
        {
            try
            {
                Requetes.ExecuterEnTransaction(traitement);
            }
            catch (Exception ex)
            {
                // The caller sees one ArcanhException naming the public method, whatever failed
                // inside the transaction.
                throw new ArcanhException(ex, lieu);
            }
        }
    }
}
