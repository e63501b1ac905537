#region Using Directives
using System;
using System.Collections.Generic;
using System.Data;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Paramètres du logiciel gardés dans la base de données (table PARAMETRE, une valeur par clé).
    /// Une clé jamais enregistrée vaut "".
    /// </summary>
    public class ParamSrv
    {
        const string CLE_FINESS_ETAB_COURANT = "FINESS_ANNEE";
        const string CLE_VERSION_LOGICIEL = "VERSION_LOGICIEL";
        const string CLE_UTIL_EN_COURS = "UTIL_EN_COURS";
        const string CLE_ENVIRONNEMENT_PMSI = "ENVIRONNEMENT_PMSI";

        const string REQ_CREATION_TABLE = "CREATE TABLE IF NOT EXISTS PARAMETRE (Cle VARCHAR(50) PRIMARY KEY, Valeur TEXT)";
        const string REQ_SELECTION = "SELECT Valeur FROM PARAMETRE WHERE Cle = @Cle";
        const string REQ_ENREGISTREMENT = "INSERT OR REPLACE INTO PARAMETRE (Cle, Valeur) VALUES (@Cle, @Valeur)";

        /// <summary>
        /// Etablissement courant, sous la forme FINESS_ANNEE (par exemple 123456789_2025).
        /// </summary>
        public string Obtenir_FinessEtabCourant()
        {
            return Obtenir(CLE_FINESS_ETAB_COURANT);
        }

        public void Enregistrer_FinessEtabCourant(string finessAnnee)
        {
            Enregistrer(CLE_FINESS_ETAB_COURANT, finessAnnee);
        }

        /// <summary>
        /// Version du logiciel qui a mis la base à jour en dernier.
        /// </summary>
        public string ObtenirVersionLogiciel()
        {
            return Obtenir(CLE_VERSION_LOGICIEL);
        }

        public void EnregistrerVersionLogiciel(string version)
        {
            Enregistrer(CLE_VERSION_LOGICIEL, version);
        }

        /// <summary>
        /// Compte Windows qui tient le verrou mono-utilisateur ("" : base libre).
        /// </summary>
        public string ObtenirUtilEnCours()
        {
            return Obtenir(CLE_UTIL_EN_COURS);
        }

        public void EnregistrerUtilEnCours(string utilisateur)
        {
            Enregistrer(CLE_UTIL_EN_COURS, utilisateur);
        }

        /// <summary>
        /// Environnement e-PMSI de transmission (DEVEL, VALID ; "" pour la production).
        /// </summary>
        public string ObtenirEnvironnementPMSI()
        {
            return Obtenir(CLE_ENVIRONNEMENT_PMSI);
        }

        private string Obtenir(string cle)
        {
            try
            {
                Etat.BaseArcanh.ExecuterRequete(REQ_CREATION_TABLE);
                List<List<object>> lignes = Etat.BaseArcanh.Selection(REQ_SELECTION, ParametresCle(cle));
                return lignes.Count > 0 ? Convert.ToString(lignes[0][0]) : "";
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ParamSrv.Obtenir " + cle);
            }
        }

        private void Enregistrer(string cle, string valeur)
        {
            try
            {
                Etat.BaseArcanh.ExecuterRequete(REQ_CREATION_TABLE);
                FormatFichier parametres = ParametresCle(cle);
                parametres.ChampsFormat.Add(new ChampFormat("Valeur", 0, 0, DbType.String, valeur));
                Etat.BaseArcanh.Insertion(REQ_ENREGISTREMENT, parametres);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ParamSrv.Enregistrer " + cle);
            }
        }

        private FormatFichier ParametresCle(string cle)
        {
            FormatFichier parametres = new FormatFichier();
            parametres.ChampsFormat.Add(new ChampFormat("Cle", 0, 0, DbType.String, cle));
            return parametres;
        }
    }
}
