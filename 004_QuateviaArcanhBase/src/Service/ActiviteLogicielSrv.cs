#region Using Directives
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Journal des activités du logiciel (tests de connexion, imports), gardé dans la base (table
    /// ACTIVITE_LOGICIEL) et joint à l'archive transmise.
    /// </summary>
    public class ActiviteLogicielSrv
    {
        const string REQ_CREATION_TABLE = "CREATE TABLE IF NOT EXISTS ACTIVITE_LOGICIEL (Id INTEGER PRIMARY KEY AUTOINCREMENT, DateActivite VARCHAR(19), Activite VARCHAR(100), Reussite INTEGER)";
        const string REQ_INSERTION = "INSERT INTO ACTIVITE_LOGICIEL (DateActivite, Activite, Reussite) VALUES (@DateActivite, @Activite, @Reussite)";
        const string REQ_SELECTION = "SELECT DateActivite, Activite, Reussite FROM ACTIVITE_LOGICIEL ORDER BY Id";

        /// <summary>
        /// Trace l'activité (nom d'un ActiviteLogicielEnum, éventuellement suivi d'un complément)
        /// avec sa date et sa réussite.
        /// </summary>
        public void EnregistrerActivite(string activite, bool reussite)
        {
            try
            {
                Etat.BaseArcanh.ExecuterRequete(REQ_CREATION_TABLE);
                FormatFichier parametres = new FormatFichier();
                parametres.ChampsFormat.Add(new ChampFormat("DateActivite", 0, 0, DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                parametres.ChampsFormat.Add(new ChampFormat("Activite", 0, 0, DbType.String, activite));
                parametres.ChampsFormat.Add(new ChampFormat("Reussite", 0, 0, DbType.Int32, reussite ? 1 : 0));
                Etat.BaseArcanh.Insertion(REQ_INSERTION, parametres);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "EnregistrerActivite");
            }
        }

        /// <summary>
        /// Ecrit tout le journal dans le fichier, une ligne par activité : date;activité;1 ou 0.
        /// </summary>
        public void GenererFichierExportActivite(string cheminFichier)
        {
            try
            {
                Etat.BaseArcanh.ExecuterRequete(REQ_CREATION_TABLE);
                using (StreamWriter fichier = new StreamWriter(cheminFichier, false, Encoding.Default))
                {
                    foreach (List<object> ligne in Etat.BaseArcanh.Selection(REQ_SELECTION))
                    {
                        fichier.WriteLine(ligne[0] + ";" + ligne[1] + ";" + ligne[2]);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GenererFichierExportActivite");
            }
        }
    }
}
