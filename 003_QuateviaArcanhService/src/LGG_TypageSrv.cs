/*
 * Stores and reads one typing record per establishment in the LGG_TYPAGE table of the database
 * reached through Etat.BaseArcanh, and creates the table when it is first needed.
 * ObtenirLGG_Typage runs the select and passes the raw rows to TransformationListObjetMetier,
 * which rebuilds each LGG_Typage from column positions through TransformationEnObjetMetier.
 * Enregistrer writes the five enum fields as their hash codes and picks insert or update from the
 * Id. TransformerEnListeSABase turns a record into a list of SABase entries. Every caught failure
 * is rethrown as an ArcanhException tagged with the failing method's name.
 */
namespace Quatevia.Arcanh.Service
{
  using Quatevia.ArcanhBase.Common;
  using Quatevia.ArcanhBase.DAL;
  using Quatevia.ArcanhBase.Domaine;
  using Quatevia.ArcanhBase.Service;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using Quatevia.Arcanh.Domaine;

  public class LGG_TypageSrv : ControlerSrv
  {
    #region Fonction relative à la base Access

    /// <summary>
    /// Table name used for the existence checks, for error messages and in place of the "{0}"
    /// placeholder in shared queries.
    /// </summary>
    private string REQ_TABLE = "LGG_TYPAGE";

    private string REQ_CREATION_TABLE =
      @"CREATE TABLE LGG_TYPAGE(id INTEGER PRIMARY KEY AUTOINCREMENT, Rest varchar(2), TypeRest varchar(2), TypeBlanc varchar(2), SectionAdmin varchar(2), SectionService varchar(2), IdEtab integer);";
    private string REQ_INSERTION = "INSERT INTO LGG_TYPAGE(Rest, TypeRest, TypeBlanc, SectionAdmin, SectionService, IdEtab) values(@Rest, @TypeRest, @TypeBlanc, @SectionAdmin, @SectionService, @IdEtab)";
    /// <summary>
    /// The column order is relied on by TransformationEnObjetMetier, which reads positions 0 to 6
    /// only: Id, IdEtab, Rest, TypeRest, TypeBlanc, SectionAdmin, SectionService.
    /// </summary>
    private string REQ_SELECTION = "Select Id, IdEtab, Rest, TypeRest, TypeBlanc, SectionAdmin, SectionService, IdEtab FROM LGG_TYPAGE Where IdEtab = @IdEtab";
    private string REQ_UPDATE = @"UPDATE LGG_TYPAGE set Rest = @Rest, TypeRest = @TypeRest, TypeBlanc = @TypeBlanc, SectionAdmin = @SectionAdmin, SectionService = @SectionService, IdEtab = @IdEtab "
                                + @" where Id = @Id;";

    public LGG_Typage ObtenirLGG_Typage(long idEtab)
    {
      LGG_Typage lggtyp = null;

      try
      {
        // Creates the table first so the select below has a table to read; the boolean result of
        // the creation is not checked here.
        if (!Etat.BaseArcanh.VerificationTableExist(REQ_TABLE))
        {
          Etat.BaseArcanh.CreationNouvelleTable(REQ_CREATION_TABLE);
        }

        FormatFichier formatFich = new FormatFichier();
        formatFich.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, idEtab));

        QuateviaList<LGG_Typage> lignes = TransformationListObjetMetier(Etat.BaseArcanh.Selection(REQ_SELECTION, formatFich));

        // When several rows share the establishment, only the first is returned; when there are
        // none, the method returns null.
        if (lignes != null && lignes.Count > 0)
        {
          lggtyp = lignes[0];
        }
      }
      catch (Exception ex)
      {
        throw new ArcanhException(ex, "ObtenirLGG_Typage");
      }

      return lggtyp;
    }

    /// <summary>
    /// Each enum field adds its own entries, and values matching neither branch add nothing. For
    /// example, Rest = AutreRest, ServiceAdmin = Direction and any other ServiceHospit give five
    /// entries: 93130, 93134, 931111, 931112, 931113. A null record gives an empty list.
    /// </summary>
    internal List<SABase> TransformerEnListeSABase(LGG_Typage lggObj)
    {
      List<SABase> liSA = new List<SABase>();

      if (lggObj != null)
      {
        if (lggObj.Rest == LGG_Typage.EnumDecoupageRestau.Rest)
        {
          SABase sa = new SABase("9313", "", "Restauration");
          liSA.Add(sa);
        }
        else if (lggObj.Rest == LGG_Typage.EnumDecoupageRestau.AutreRest)
        {
          SABase sa = new SABase("93130", "", "Restauration hors biberonnerie");
          liSA.Add(sa);

          sa = new SABase("93134", "", "Biberonnerie");
          liSA.Add(sa);
        }

        if (lggObj.ServiceAdmin == LGG_Typage.EnumServiceAdmin.Admin)
        {
          SABase sa = new SABase("93111", "", "Services adminsitratifs à caractère général");
          liSA.Add(sa);
        }
        else if (lggObj.ServiceAdmin == LGG_Typage.EnumServiceAdmin.Direction)
        {
          SABase sa = new SABase("931111", "", "SACG-Direction générale");
          liSA.Add(sa);

          sa = new SABase("931112", "", "SACG-Finances-comptabilité");
          liSA.Add(sa);

          sa = new SABase("931113", "", "SACG-Gestion économique");
          liSA.Add(sa);
        }

        if (lggObj.ServiceHospit == LGG_Typage.EnumServiceHospit.Hospit)
        {
          SABase sa = new SABase("93116", "", "Services hoteliers");
          liSA.Add(sa);
        }
        else if (lggObj.ServiceHospit == LGG_Typage.EnumServiceHospit.HospitGarage)
        {
          SABase sa = new SABase("931160", "", "Services hoteliers hors garage");
          liSA.Add(sa);

          sa = new SABase("931166", "", "Garage");
          liSA.Add(sa);
        }
      }

      return liSA;
    }

    public void Enregistrer(LGG_Typage lgg)
    {
      try
      {
         CreationTable();
         
        FormatFichier formatFich = new FormatFichier();
        string requete = "";
        // An Id of -1 marks a record not yet saved, so it is inserted; any other Id updates the
        // existing row.
        if (lgg.Id == -1)
        {
          requete = REQ_INSERTION;
        }
        else
        {
          requete = REQ_UPDATE;
          // The ID parameter is added only for the update, since the insert statement has no Id
          // placeholder.
          formatFich.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, lgg.Id));
        }

        // Each enum is written as its hash code; TransformationEnObjetMetier reads the stored
        // value back with Convert.ToInt32 and Enum.ToObject.
        formatFich.ChampsFormat.Add(new ChampFormat("Rest", 0, 0, DbType.String, lgg.Rest.GetHashCode()));
        formatFich.ChampsFormat.Add(new ChampFormat("TypeRest", 0, 0, DbType.String, lgg.TypageRestau.GetHashCode()));
        formatFich.ChampsFormat.Add(new ChampFormat("TypeBlanc", 0, 0, DbType.String, lgg.TypageBlanch.GetHashCode()));
        formatFich.ChampsFormat.Add(new ChampFormat("SectionAdmin", 0, 0, DbType.String, lgg.ServiceAdmin.GetHashCode()));
        formatFich.ChampsFormat.Add(new ChampFormat("SectionService", 0, 0, DbType.String, lgg.ServiceHospit.GetHashCode()));

        formatFich.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Double, lgg.IdEtab));

        // Insertion runs both the insert and the update statements; a false result becomes an
        // exception, which the catch below wraps.
        if (!Etat.BaseArcanh.Insertion(requete, formatFich))
        {
          throw new Exception(String.Format(MessageErreur.ERR_INSERTION_TABLE, this.REQ_TABLE));
        }
      }
      catch (Exception ex)
      {
        throw new ArcanhException(ex, "Enregistrer.LGG_Typage");
      }
    }
    public long DerniereSequence()
    {
      // The scalar is unboxed straight to long, so a null result or a boxed value of another type
      // throws.
      return (long)Etat.BaseArcanh.SelectionScalar(String.Format(Requetes.SELECT_SEQUENCE_TABLE, this.REQ_TABLE));
    }

    /// <summary>
    /// Does nothing when the table does not exist yet, since there can be no rows to delete.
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

          // The shared delete query carries a "{0}" placeholder that is replaced with this table's
          // name.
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
    /// Unlike ObtenirLGG_Typage, a false result from the table creation is turned into an exception
    /// here.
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
        throw new ArcanhException(ex, "CreationTable TABLE_LGG_Typage");
      }
    }

    #endregion Fonction relative à la base Access

    #region Transformation en objet métier

    /// <summary>
    /// Reads the row strictly by position, so any change to the REQ_SELECTION column list must be
    /// mirrored here; a conversion failure is wrapped in an ArcanhException.
    /// </summary>
    private LGG_Typage TransformationEnObjetMetier(List<object> donnees)
    {
      LGG_Typage LGGObj = new LGG_Typage();

      try
      {
        int i = 0;
        LGGObj.Id = Convert.ToInt64(donnees[i++]);
        LGGObj.IdEtab = Convert.ToInt64(donnees[i++]);

        // Enum.ToObject does not check that the integer matches a defined member, so an unknown
        // stored code yields an undefined enum value rather than an error.
        object obj = Enum.ToObject(typeof(LGG_Typage.EnumDecoupageRestau), Convert.ToInt32(donnees[i++]));
        LGGObj.Rest = (LGG_Typage.EnumDecoupageRestau)obj;

        obj = Enum.ToObject(typeof(LGG_Typage.EnumTypageRest), Convert.ToInt32(donnees[i++]));
        LGGObj.TypageRestau = (LGG_Typage.EnumTypageRest)obj;

        obj = Enum.ToObject(typeof(LGG_Typage.EnumTypageBlanc), Convert.ToInt32(donnees[i++]));
        LGGObj.TypageBlanch = (LGG_Typage.EnumTypageBlanc)obj;

        obj = Enum.ToObject(typeof(LGG_Typage.EnumServiceAdmin), Convert.ToInt32(donnees[i++]));
        LGGObj.ServiceAdmin = (LGG_Typage.EnumServiceAdmin)obj;

        obj = Enum.ToObject(typeof(LGG_Typage.EnumServiceHospit), Convert.ToInt32(donnees[i++]));
        LGGObj.ServiceHospit = (LGG_Typage.EnumServiceHospit)obj;
      }
      catch (Exception ex)
      {
        throw new ArcanhException(ex, "TransformationEnObjetMetier");
      }

      return LGGObj;
    }

    /// <summary>
    /// A single row that fails to convert aborts the whole list, and its exception arrives wrapped
    /// twice.
    /// </summary>
    private QuateviaList<LGG_Typage> TransformationListObjetMetier(List<List<object>> list)
    {
      QuateviaList<LGG_Typage> liste = new QuateviaList<LGG_Typage>();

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
