#region Using Directives
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
#endregion

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Codes et libellés officiels d'une famille de sections, lus dans la table de référence
    /// liste_&lt;famille&gt;. Quand elle manque, la table est créée et remplie avec la liste livrée
    /// avec le logiciel (ressource ListesSA.txt, lignes famille;code;libellé;nature UO RTC;info RTC).
    /// </summary>
    public class LibelleOfficielSrv
    {
        const string RESSOURCE_LISTES = "ListesSA.txt";

        const string REQ_CREATION_TABLE = "CREATE TABLE {0} (Id INTEGER PRIMARY KEY AUTOINCREMENT, Code VARCHAR(20), Libelle VARCHAR(255), NatureUoRTC VARCHAR(70), InfoRTC VARCHAR(255))";
        const string REQ_INSERTION = "INSERT INTO {0} (Code, Libelle, NatureUoRTC, InfoRTC) VALUES (@Code, @Libelle, @NatureUoRTC, @InfoRTC)";
        const string REQ_SELECTION = "SELECT Id, Code, Libelle, NatureUoRTC, InfoRTC FROM {0} ORDER BY Id";

        SABase.enumTypeSA _typeSA;
        string _table;

        /// <summary>
        /// Liste lue une fois pour la vie du service.
        /// </summary>
        List<LibelleOfficiel> _libelles;

        public LibelleOfficielSrv(SABase.enumTypeSA typeSA)
        {
            _typeSA = typeSA;
            _table = "liste_" + typeSA;
        }

        /// <summary>
        /// Les codes officiels de la famille, dans l'ordre de la liste de référence.
        /// </summary>
        public List<LibelleOfficiel> ObtenirLibellesOfficiels()
        {
            try
            {
                if (_libelles == null)
                {
                    if (!Etat.BaseArcanh.VerificationTableExist(_table))
                    {
                        CreerTableReference();
                    }
                    _libelles = new List<LibelleOfficiel>();
                    foreach (List<object> donnees in Etat.BaseArcanh.Selection(String.Format(REQ_SELECTION, _table)))
                    {
                        LibelleOfficiel libelle = new LibelleOfficiel();
                        libelle.Id = Convert.ToInt64(donnees[0]);
                        libelle.Code = Convert.ToString(donnees[1]);
                        libelle.Libelle = Convert.ToString(donnees[2]);
                        libelle.NatureUoRTC = Convert.ToString(donnees[3]);
                        libelle.InfoRTC = Convert.ToString(donnees[4]);
                        _libelles.Add(libelle);
                    }
                }
                return new List<LibelleOfficiel>(_libelles);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirLibellesOfficiels " + _typeSA);
            }
        }

        /// <summary>
        /// Le code officiel d'identifiant idLibelle, null s'il n'existe pas.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(long idLibelle)
        {
            return ObtenirLibellesOfficiels().Find(delegate(LibelleOfficiel libelle) { return libelle.Id == idLibelle; });
        }

        /// <summary>
        /// Crée la table de référence de la famille et y copie ses lignes de la liste livrée.
        /// </summary>
        private void CreerTableReference()
        {
            Requetes.ExecuterEnTransaction(delegate
            {
                Requetes.CreerTableSiAbsente(_table, REQ_CREATION_TABLE);
                using (StreamReader lecteur = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(RESSOURCE_LISTES), Encoding.UTF8))
                {
                    string ligne;
                    while ((ligne = lecteur.ReadLine()) != null)
                    {
                        string[] champs = ligne.Split(';');
                        if (champs[0] != _typeSA.ToString())
                        {
                            continue;
                        }
                        FormatFichier parametres = new FormatFichier();
                        parametres.ChampsFormat.Add(new ChampFormat("Code", 0, 20, DbType.String, champs[1]));
                        parametres.ChampsFormat.Add(new ChampFormat("Libelle", 0, 255, DbType.String, champs[2]));
                        parametres.ChampsFormat.Add(new ChampFormat("NatureUoRTC", 0, 70, DbType.String, champs[3]));
                        parametres.ChampsFormat.Add(new ChampFormat("InfoRTC", 0, 255, DbType.String, champs[4]));
                        Etat.BaseArcanh.Insertion(String.Format(REQ_INSERTION, _table), parametres);
                    }
                }
            });
        }
    }
}
