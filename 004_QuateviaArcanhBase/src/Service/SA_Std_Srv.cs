#region Using Directives
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;
#endregion

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Sections d'une famille saisies avec code officiel, suffixe et libellé, gardées dans la
    /// table SA_STD_&lt;famille&gt; (Id, IdEtab, Code, Suffixe, Libelle). Chaque famille fournit
    /// le contrôle de son fichier d'import (ControlerFichierSA) et ses limites.
    /// </summary>
    public abstract class SA_Std_Srv : ControlerSrv
    {
        const string REQ_CREATION_TABLE = "CREATE TABLE {0} (Id INTEGER PRIMARY KEY AUTOINCREMENT, IdEtab INTEGER, Code VARCHAR(20), Suffixe VARCHAR(8), Libelle VARCHAR(255))";
        const string REQ_SELECTION = "SELECT Id, IdEtab, Code, Suffixe, Libelle FROM {0} WHERE IdEtab = @IdEtab ORDER BY Code, Suffixe";
        const string REQ_INSERTION = "INSERT INTO {0} (IdEtab, Code, Suffixe, Libelle) VALUES (@IdEtab, @Code, @Suffixe, @Libelle)";
        const string REQ_MISE_A_JOUR = "UPDATE {0} SET IdEtab = @IdEtab, Code = @Code, Suffixe = @Suffixe, Libelle = @Libelle WHERE Id = @Id";

        #region Limites fixées par chaque famille
        /// <summary>
        /// Nombre maximal de sections de l'établissement.
        /// </summary>
        protected int NB_MAX_SA;

        /// <summary>
        /// Longueurs permises d'un suffixe non vide.
        /// </summary>
        protected int SuffixeCarMax;
        protected int SuffixeCarMin;

        /// <summary>
        /// Faux pour une famille sans suffixe.
        /// </summary>
        protected bool AvecSuffixe = true;
        #endregion

        SABase.enumTypeSA _typeSA_Std;
        /// <summary>
        /// Famille gérée (sert aussi aux noms des fichiers de travail).
        /// </summary>
        protected SABase.enumTypeSA TypeSA_Std
        {
            get { return this._typeSA_Std; }
        }

        string _table;

        /// <summary>
        /// Liste officielle de la famille.
        /// </summary>
        protected LibelleOfficielSrv _libelleSrv;

        protected SA_Std_Srv(SABase.enumTypeSA typeSA)
        {
            _typeSA_Std = typeSA;
            _table = "SA_STD_" + typeSA;
            _libelleSrv = new LibelleOfficielSrv(typeSA);
        }

        #region Membres propres à chaque famille
        /// <summary>
        /// Contrôle le fichier à importer ligne à ligne (erreurs dans datasetRapport) et renvoie le
        /// fichier de travail des lignes valides, au format code;suffixe;libellé, ou null quand le
        /// fichier a une erreur bloquante (sauf importNmoins1).
        /// </summary>
        protected abstract FileInfo ControlerFichierSA(ref dsControle datasetRapport, string nomFichier, bool ecraserAvantImport, bool importNmoins1);

        /// <summary>
        /// Message d'erreur du suffixe, "" s'il est valide : vide, ou fait de SuffixeCarMin à
        /// SuffixeCarMax chiffres.
        /// </summary>
        public virtual string ControlerSuffixeErreur(string suffixeAControler)
        {
            if (!String.IsNullOrEmpty(suffixeAControler) &&
                (!controlInteger(suffixeAControler) || suffixeAControler.Length > SuffixeCarMax || suffixeAControler.Length < SuffixeCarMin))
            {
                return "Suffixe SA invalide : entier attendu, " + SuffixeCarMax + " caractères maxi.";
            }
            return "";
        }

        /// <summary>
        /// Codes officiels de la famille.
        /// </summary>
        public virtual List<LibelleOfficiel> ObtenirLibellesOfficiel()
        {
            return _libelleSrv.ObtenirLibellesOfficiels();
        }

        /// <summary>
        /// Vrai quand une section de ce code peut porter un suffixe.
        /// </summary>
        public virtual bool SaisieSuffixeAutorisee(string codeSA)
        {
            return AvecSuffixe;
        }

        /// <summary>
        /// Message quand la liste a déjà NB_MAX_SA sections, "" si le code peut être ajouté.
        /// </summary>
        public virtual string ControlerMaxAtteint(QuateviaList<SABase> listeSA, string codeSA_Ajout)
        {
            if (listeSA.Count >= NB_MAX_SA)
            {
                return "Nombre maximal de sections atteint (" + NB_MAX_SA + " max).";
            }
            return "";
        }
        #endregion

        #region Lecture
        public QuateviaList<SABase> ObtenirLesSAStd()
        {
            return ObtenirLesSAStd(Etat.Etablissement.Id);
        }

        /// <summary>
        /// Sections de l'établissement, avec le libellé officiel de leur code (vide s'il n'est plus
        /// dans la liste officielle).
        /// </summary>
        public QuateviaList<SABase> ObtenirLesSAStd(long idEtab)
        {
            QuateviaList<SABase> listeSA = new QuateviaList<SABase>();
            try
            {
                Requetes.CreerTableSiAbsente(_table, REQ_CREATION_TABLE);
                foreach (List<object> donnees in Etat.BaseArcanh.Selection(String.Format(REQ_SELECTION, _table), Requetes.ParametreIdEtab(idEtab)))
                {
                    SABase sa = new SABase(Convert.ToString(donnees[2]), Convert.ToString(donnees[3]), Convert.ToString(donnees[4]));
                    sa.Id = Convert.ToInt64(donnees[0]);
                    sa.IdEtab = Convert.ToInt64(donnees[1]);
                    sa.TypeSA = _typeSA_Std;
                    sa.LibOfficiel = ObtenirLibelleOfficiel(sa.RacineSA) ?? new LibelleOfficiel();
                    listeSA.Add(sa);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirLesSAStd " + _typeSA_Std);
            }
            return listeSA;
        }

        /// <summary>
        /// Le code officiel, null s'il n'est pas dans la liste.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(string code)
        {
            return ObtenirLibellesOfficiel().Find(delegate(LibelleOfficiel libelle) { return libelle.Code == code; });
        }
        #endregion

        #region Ecriture
        /// <summary>
        /// Ajoute la section à l'établissement sa.IdEtab (Id -1), ou modifie la ligne sa.Id.
        /// </summary>
        public void Enregistrer(SABase sa)
        {
            try
            {
                Requetes.CreerTableSiAbsente(_table, REQ_CREATION_TABLE);
                FormatFichier parametres = Requetes.ParametreIdEtab(sa.IdEtab);
                parametres.ChampsFormat.Add(new ChampFormat("Code", 0, 20, DbType.String, sa.RacineSA));
                parametres.ChampsFormat.Add(new ChampFormat("Suffixe", 0, 8, DbType.String, sa.SuffixeSaisi));
                parametres.ChampsFormat.Add(new ChampFormat("Libelle", 0, 255, DbType.String, sa.LibelleSaisi));
                Requetes.EnregistrerLigne(_table, sa.Id, parametres, REQ_INSERTION, REQ_MISE_A_JOUR);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Enregistrer " + _typeSA_Std);
            }
        }

        public void SupprimerParIdEtablissement(long idEtab)
        {
            try
            {
                Requetes.SupprimerParIdEtab(_table, idEtab);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParIdEtablissement " + _typeSA_Std);
            }
        }
        #endregion

        #region Import / export
        /// <summary>
        /// Contrôle le fichier (ControlerFichierSA) puis, s'il rend un fichier de travail, insère
        /// ses lignes pour l'établissement courant en une transaction, après avoir supprimé ses
        /// sections si ecraserDonnees. Le fichier de travail est ensuite supprimé. Renvoie le
        /// compte rendu du contrôle.
        /// </summary>
        public dsControle ImporterSA(string nomFichier, bool ecraserDonnees, bool importNmoins1)
        {
            dsControle datasetRapport = new dsControle();
            FileInfo fichierSA = ControlerFichierSA(ref datasetRapport, nomFichier, ecraserDonnees, importNmoins1);
            if (fichierSA == null)
            {
                return datasetRapport;
            }

            FormatFichier formatSA = new FormatFichier();
            formatSA.ChampsFormat.Add(new ChampFormat("IdEtab", -1, 0, DbType.Int64, Etat.Etablissement.Id));
            formatSA.ChampsFormat.Add(new ChampFormat("Code", 0, 20, DbType.String));
            formatSA.ChampsFormat.Add(new ChampFormat("Suffixe", 1, 8, DbType.String));
            formatSA.ChampsFormat.Add(new ChampFormat("Libelle", 2, 255, DbType.String));
            try
            {
                Requetes.ExecuterEnTransaction(delegate
                {
                    Requetes.CreerTableSiAbsente(_table, REQ_CREATION_TABLE);
                    if (ecraserDonnees)
                    {
                        SupprimerParIdEtablissement(Etat.Etablissement.Id);
                    }
                    using (StreamReader lecteur = new StreamReader(fichierSA.FullName, Encoding.Default))
                    {
                        Etat.BaseArcanh.InsertionParFichierParFormat(String.Format(REQ_INSERTION, _table), lecteur, formatSA);
                    }
                });
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ImporterSA " + _typeSA_Std);
            }
            finally
            {
                fichierSA.Delete();
            }
            return datasetRapport;
        }

        /// <summary>
        /// Ecrit les sections de l'établissement courant, une par ligne code;suffixe;libellé (le
        /// format que lit ImporterSA).
        /// </summary>
        public void GenererFichierExportParam(string nomFicExport)
        {
            using (StreamWriter sw = new StreamWriter(nomFicExport, false, Encoding.Default))
            {
                foreach (SABase sa in ObtenirLesSAStd())
                {
                    sw.WriteLine(sa.RacineSA + ";" + sa.SuffixeSaisi + ";" + sa.LibelleSaisi);
                }
            }
        }
        #endregion
    }
}
