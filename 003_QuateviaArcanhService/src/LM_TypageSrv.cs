/*
 * Stores and reads one pharmacy and sterilisation typing record per establishment in the LM_TYPAGE
 * table of the database reached through Etat.BaseArcanh, and creates the table when it is first
 * needed. ObtenirLM_Typage selects rows by establishment and rebuilds LM_Typage objects from
 * column positions through TransformationListObjetMetier and TransformationEnObjetMetier.
 * Enregistrer writes both enums as their hash codes and picks insert or update from the Id. Every
 * caught failure is rethrown as an ArcanhException.
 */
namespace Quatevia.Arcanh.Service
{
  using Quatevia.Arcanh.Domaine;
  using Quatevia.ArcanhBase.Common;
  using Quatevia.ArcanhBase.DAL;
  using Quatevia.ArcanhBase.Domaine;
  using Quatevia.ArcanhBase.Service;
  using System;
  using System.Collections.Generic;
  using System.Data;

  public class LM_TypageSrv : ControlerSrv
  {
    /// <summary>
    /// Table name used for the existence checks, for error messages and in place of the "{0}"
    /// placeholder in the shared delete and sequence queries.
    /// </summary>
    private string REQ_TABLE = "LM_TYPAGE";

    private string REQ_CREATION_TABLE =
      @"CREATE TABLE LM_TYPAGE (id INTEGER PRIMARY KEY AUTOINCREMENT, IdEtab integer, TypePharma varchar(2), TypeSteril varchar(2));";
    private string REQ_INSERTION = "INSERT INTO LM_TYPAGE(IdEtab, TypePharma, TypeSteril) values(@IdEtab, @TypePharma, @TypeSteril)";
    /// <summary>
    /// TransformationEnObjetMetier reads these four columns by position 0 to 3, so their order must
    /// not change.
    /// </summary>
    private string REQ_SELECTION = "Select Id, IdEtab, TypePharma, TypeSteril FROM LM_TYPAGE Where IdEtab = @IdEtab";
    private string REQ_UPDATE = @"UPDATE LM_TYPAGE set IdEtab = @IdEtab, TypePharma = @TypePharma, TypeSteril = @TypeSteril "
                                + " where Id = @Id;";
    public const string CODE_PHARMACIE = "9361";
    public const string CODE_STERILISATION = "9362";

    #region Fonction relative à la base Access

    public LM_Typage ObtenirLM_Typage(long idEtab)
    {
      LM_Typage lmtyp = null;

      try
      {
        // Creates the table before selecting; the boolean result of the creation is ignored here.
        if (!Etat.BaseArcanh.VerificationTableExist(REQ_TABLE))
        {
          Etat.BaseArcanh.CreationNouvelleTable(REQ_CREATION_TABLE);
        }

        FormatFichier formatFich = new FormatFichier();
        formatFich.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, idEtab));

        QuateviaList<LM_Typage> lignes = TransformationListObjetMetier(Etat.BaseArcanh.Selection(REQ_SELECTION, formatFich));

        // Only the first matching row is returned, and null when the establishment has no row.
        if (lignes != null && lignes.Count > 0)
        {
          lmtyp = lignes[0];
        }
      }
      catch (Exception ex)
      {
        throw new ArcanhException(ex, "ObtenirLM_Typage");
      }

      return lmtyp;
    }

    internal List<SABase> TransformerEnListeSABase(LM_Typage lmObj)
    {
      List<SABase> liSA = new List<SABase>();

      return liSA;
    }

    public void Enregistrer(LM_Typage obj)
    {
      try
      {
          CreationTable();

        FormatFichier formatFich = new FormatFichier();
        string requete = "";
        // An Id of -1 means the record was never saved and is inserted; any other Id updates that
        // row.
        if (obj.Id == -1)
        {
            requete = REQ_INSERTION;
        }
        else
        {
            requete = REQ_UPDATE;
            // Only the update statement has an Id placeholder, so ID is added in this branch
            // alone.
            formatFich.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, obj.Id));
        }
        
        formatFich.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Double, obj.IdEtab));
        // Both enums are stored as their hash codes and read back as integers through
        // Enum.ToObject.
        formatFich.ChampsFormat.Add(new ChampFormat("TypePharma", 0, 0, DbType.String, obj.PharmaType.GetHashCode()));
        formatFich.ChampsFormat.Add(new ChampFormat("TypeSteril", 0, 0, DbType.String, obj.SterilType.GetHashCode()));

        // Insertion runs both the insert and the update; a false result is raised as an exception
        // and then wrapped below.
        if (!Etat.BaseArcanh.Insertion(requete, formatFich))
        {
          throw new Exception(String.Format(MessageErreur.ERR_INSERTION_TABLE, this.REQ_TABLE));
        }
      }
      catch (Exception ex)
      {
        throw new ArcanhException(ex, "Enregistrer.LM_Typage");
      }
    }
    public long DerniereSequence()
    {
      // The scalar is unboxed directly to long, so a null result or another boxed type throws.
      return (long)Etat.BaseArcanh.SelectionScalar(String.Format(Requetes.SELECT_SEQUENCE_TABLE, this.REQ_TABLE));
    }

    /// <summary>
    /// When the table does not exist yet, nothing is deleted and no error is raised.
    /// </summary>
    public void SupprimerParIdEtablissement(long idEtab)
    {
      try
      {
        //verif si la table existe en base
        if (Etat.BaseArcanh.VerificationTableExist(REQ_TABLE))
        {
          FormatFichier formatFich = new FormatFichier();
          formatFich.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int32, idEtab));

          // The "{0}" placeholder in the shared delete query is replaced with this table's name.
          if (!Etat.BaseArcanh.ExecuterRequete(Requetes.DELETE_SA_PAR_ID_ETAB.Replace("{0}", this.REQ_TABLE), formatFich))
          {
            throw new Exception("Erreur sur suppression dans la table " + this.REQ_TABLE);
          }
        }
      }
      catch (Exception ex)
      {
        throw new ArcanhException(ex, "SupprimerParIdEtablissement");
      }
    }

    /// <summary>
    /// A false result from the table creation is raised here, unlike in ObtenirLM_Typage.
    /// </summary>
    private void CreationTable()
    {
      try
      {
        if (!Etat.BaseArcanh.VerificationTableExist(REQ_TABLE))
        {
          if (!Etat.BaseArcanh.CreationNouvelleTable(REQ_CREATION_TABLE))
          {
            throw new Exception(String.Format(MessageErreur.ERR_CREATION_TABLE, this.REQ_TABLE));
          }
        }
      }
      catch (Exception ex)
      {
        throw new ArcanhException(ex, "CreationTable TABLE_LGG_RTC");
      }
    }

    #endregion Fonction relative à la base Access

    #region Transformation en objet métier

    /// <summary>
    /// Positions follow REQ_SELECTION: 0 Id, 1 IdEtab, 2 TypePharma, 3 TypeSteril.
    /// </summary>
    private LM_Typage TransformationEnObjetMetier(List<object> donnees)
    {
      LM_Typage lM_TypageObj = new LM_Typage();

      try
      {
        int i = 0;
        lM_TypageObj.Id = Convert.ToInt64(donnees[i++]);
        lM_TypageObj.IdEtab = Convert.ToInt64(donnees[i++]);

        // Enum.ToObject accepts integers with no defined member, so unknown stored codes pass
        // through without error.
        object obj = Enum.ToObject(typeof(LM_Typage.EnumPharmaType), Convert.ToInt32(donnees[i++]));
        lM_TypageObj.PharmaType = (LM_Typage.EnumPharmaType)obj;

        obj = Enum.ToObject(typeof(LM_Typage.EnumSterilType), Convert.ToInt32(donnees[i++]));
        lM_TypageObj.SterilType = (LM_Typage.EnumSterilType)obj;
      }
      catch (Exception ex)
      {
        throw new ArcanhException(ex, "TransformationEnObjetMetier");
      }

      return lM_TypageObj;
    }

    /// <summary>
    /// One failing row aborts the whole conversion, and its exception is wrapped a second time.
    /// </summary>
    private QuateviaList<LM_Typage> TransformationListObjetMetier(List<List<object>> list)
    {
      QuateviaList<LM_Typage> liste = new QuateviaList<LM_Typage>();

      try
      {
        foreach (List<object> item in list)
        {
          liste.Add(TransformationEnObjetMetier(item));
        }
      }
      catch (Exception ex)
      {
        throw new ArcanhException(ex, "TransformationListObjetMetier");
      }

      return liste;
    }

    #endregion Transformation en objet métier
  }
}
