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
    /// Sections d'une famille présentée en liste à cocher : les codes officiels que
    /// l'établissement a cochés, gardés dans la table SA_&lt;famille&gt; (Id, IdEtab, Code).
    /// </summary>
    public class SABAseSrv : ControlerSrv
    {
        const string REQ_CREATION_TABLE = "CREATE TABLE {0} (Id INTEGER PRIMARY KEY AUTOINCREMENT, IdEtab INTEGER, Code VARCHAR(20))";
        const string REQ_SELECTION = "SELECT Id, IdEtab, Code FROM {0} WHERE IdEtab = @IdEtab ORDER BY Code";
        const string REQ_INSERTION = "INSERT INTO {0} (IdEtab, Code) VALUES (@IdEtab, @Code)";
        const string REQ_MISE_A_JOUR = "UPDATE {0} SET IdEtab = @IdEtab, Code = @Code WHERE Id = @Id";

        SABase.enumTypeSA _typeSA;
        string _table;

        /// <summary>
        /// Liste officielle de la famille.
        /// </summary>
        protected LibelleOfficielSrv _libelleSrv;

        public SABAseSrv(SABase.enumTypeSA typeSA)
        {
            _typeSA = typeSA;
            _table = "SA_" + typeSA;
            _libelleSrv = new LibelleOfficielSrv(typeSA);
        }

        #region Lecture
        /// <summary>
        /// Codes cochés par l'établissement courant.
        /// </summary>
        public List<SABase> ObtenirLesSA()
        {
            return ObtenirLesSA(Etat.Etablissement);
        }

        /// <summary>
        /// Codes cochés par l'établissement, avec leur libellé officiel, aussi libellé de la section
        /// (vide si le code n'est plus dans la liste officielle).
        /// </summary>
        public List<SABase> ObtenirLesSA(EtablissementBase etab)
        {
            List<SABase> listeSA = new List<SABase>();
            try
            {
                Requetes.CreerTableSiAbsente(_table, REQ_CREATION_TABLE);
                foreach (List<object> donnees in Etat.BaseArcanh.Selection(String.Format(REQ_SELECTION, _table), Requetes.ParametreIdEtab(etab.Id)))
                {
                    SABase sa = new SABase(Convert.ToString(donnees[2]), "", "");
                    sa.Id = Convert.ToInt64(donnees[0]);
                    sa.IdEtab = Convert.ToInt64(donnees[1]);
                    sa.TypeSA = _typeSA;
                    sa.LibOfficiel = ObtenirLibelleOfficiel(sa.RacineSA) ?? new LibelleOfficiel();
                    sa.LibelleSaisi = sa.LibOfficiel.Libelle;
                    listeSA.Add(sa);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirLesSA " + _typeSA);
            }
            return listeSA;
        }

        /// <summary>
        /// Codes officiels que l'établissement peut cocher.
        /// </summary>
        public virtual List<LibelleOfficiel> ObtenirLibellesSAOfficiel()
        {
            return _libelleSrv.ObtenirLibellesOfficiels();
        }

        /// <summary>
        /// Le code officiel, null s'il n'est pas dans la liste.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(string code)
        {
            return ObtenirLibellesSAOfficiel().Find(delegate(LibelleOfficiel libelle) { return libelle.Code == code; });
        }

        /// <summary>
        /// Sert de convertisseur vers SABase pour QuateviaList.Convertir : renvoie l'objet lui-même.
        /// </summary>
        public static SABase ConvertirEnSABase(SABase sa)
        {
            return sa;
        }
        #endregion

        #region Ecriture
        /// <summary>
        /// Coche le code pour l'établissement sa.IdEtab (Id -1), ou modifie la ligne sa.Id.
        /// </summary>
        public void Enregistrer(SABase sa)
        {
            try
            {
                Requetes.CreerTableSiAbsente(_table, REQ_CREATION_TABLE);
                FormatFichier parametres = Requetes.ParametreIdEtab(sa.IdEtab);
                parametres.ChampsFormat.Add(new ChampFormat("Code", 0, 20, DbType.String, sa.RacineSA));
                Requetes.EnregistrerLigne(_table, sa.Id, parametres, REQ_INSERTION, REQ_MISE_A_JOUR);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Enregistrer " + _typeSA);
            }
        }

        /// <summary>
        /// Décoche tous les codes de l'établissement.
        /// </summary>
        public void SupprimerParIdEtablissement(long idEtab)
        {
            try
            {
                Requetes.SupprimerParIdEtab(_table, idEtab);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParIdEtablissement " + _typeSA);
            }
        }
        #endregion

        #region Import / export
        /// <summary>
        /// Importe un fichier d'un code par ligne (premier champ) : les codes valides deviennent
        /// les codes cochés de l'établissement courant. Un code absent de la liste officielle
        /// (CC02) ou en double (CC04) est une erreur bloquante : rien n'est alors changé, sauf à
        /// l'import du paramétrage de l'année précédente (importNmoins1) où les codes valides sont
        /// importés quand même.
        /// </summary>
        public dsControle ImporterSABaseListCheckBox(string nomFichier, bool importNmoins1)
        {
            dsControle datasetRapport = new dsControle();
            datasetRapport.IdFichier = (int)TypeImport.REFSANITAIRE;
            List<string> codesValides = new List<string>();
            bool erreurGlobale = false;
            int numeroLigne = 0;
            StreamReader lecteur = null;
            try
            {
                try
                {
                    lecteur = new StreamReader(nomFichier, Encoding.Default);
                }
                catch (IOException)
                {
                    throw new ArcanhInfoException("Veuillez fermer le fichier avant de l'importer.\n Fichier : " + nomFichier, "Fichier en cours d'utilisation");
                }
                string ligne;
                while ((ligne = lecteur.ReadLine()) != null)
                {
                    numeroLigne++;
                    if (!controlChampNonNull(ligne))
                    {
                        continue;
                    }
                    string code = TransformationParametre(ref ligne)[0].Trim();
                    if (ObtenirLibelleOfficiel(code) == null)
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CC02", importNmoins1 ? "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee : "Code SA invalide par rapport à la liste de référence", ligne, true, numeroLigne);
                        erreurGlobale = true;
                    }
                    else if (codesValides.Contains(code))
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existant", ligne, true, numeroLigne);
                        erreurGlobale = true;
                    }
                    else
                    {
                        codesValides.Add(code);
                    }
                }
            }
            catch (ArcanhException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ImporterSABaseListCheckBox " + _typeSA);
            }
            finally
            {
                EnregistrerDsControl(datasetRapport, erreurGlobale, numeroLigne);
                if (lecteur != null)
                {
                    lecteur.Close();
                }
            }

            if (!erreurGlobale || importNmoins1)
            {
                // Les codes cochés de l'établissement sont remplacés en une transaction.
                Requetes.ExecuterEnTransaction(delegate
                {
                    SupprimerParIdEtablissement(Etat.Etablissement.Id);
                    foreach (string code in codesValides)
                    {
                        Enregistrer(new SABase(code, "", "") { IdEtab = Etat.Etablissement.Id });
                    }
                });
            }
            return datasetRapport;
        }

        /// <summary>
        /// Ecrit les codes cochés de l'établissement courant, un par ligne (le format que lit
        /// ImporterSABaseListCheckBox).
        /// </summary>
        public void GenererFichierExportParam(string nomFicExport)
        {
            using (StreamWriter sw = new StreamWriter(nomFicExport, false, Encoding.Default))
            {
                foreach (SABase sa in ObtenirLesSA())
                {
                    sw.WriteLine(sa.CodeSASaisi);
                }
            }
        }
        #endregion
    }
}
