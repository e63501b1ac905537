/*
 * Tests the ArcanhBase core, each test in its own temporary directory. OuvrirBase puts the base in
 * the static Etat.BaseArcanh, which the services read. Dispose closes it, if a test opened one,
 * and deletes the directory. The "Etat" collection keeps these tests from overlapping with others
 * that use Etat. The tests cover SQL with parameters and with a line-based format, transaction
 * rollback, ParamSrv values that persist across a reopen, INI parsing and saving, the directory
 * signature and the activity log export.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Noyau d'ArcanhBase (004) : base de données, paramètres, fichier INI, signature, journal.
    /// Tout est écrit dans un répertoire temporaire.
    /// </summary>
    [Collection("Etat")]
    public class FrameworkTests : IDisposable
    {
        readonly string _rep = Path.Combine(Path.GetTempPath(), "arcanh_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public FrameworkTests()
        {
            Directory.CreateDirectory(_rep);
        }

        public void Dispose()
        {
            // FichierIni and signature tests never open a base, so the close is guarded.
            if (Etat.BaseArcanh != null) Etat.BaseArcanh.FermetureBase();
            Etat.BaseArcanh = null;
            Directory.Delete(_rep, true);
        }

        GestionBase OuvrirBase()
        {
            Etat.BaseArcanh = new GestionBase(new FileInfo(_rep + "base\\Arcanh.db"));
            Etat.BaseArcanh.CreationBase();
            // Reopening the same path after FermetureBase finds the data written before, which the
            // ParamSrv test relies on.
            return Etat.BaseArcanh;
        }

        static FormatFichier Format(params ChampFormat[] champs)
        {
            FormatFichier format = new FormatFichier();
            format.ChampsFormat.AddRange(champs);
            return format;
        }

        [Fact]
        public void GestionBase_ParametresFichierEtTransactionAnnulee()
        {
            GestionBase bdd = OuvrirBase();
            // The table lookup ignores case: "SA" is created and then found as "sa".
            Assert.False(bdd.VerificationTableExist("SA"));
            bdd.CreationNouvelleTable("CREATE TABLE SA (Id INTEGER PRIMARY KEY AUTOINCREMENT, IdEtab INTEGER, Code VARCHAR(10), Libelle VARCHAR(70), Flux BLOB)");
            Assert.True(bdd.VerificationTableExist("sa"));

            // Values are bound as parameters, so the quote and semicolon in "O'Brien; 1" are
            // stored as-is. The null Libelle is read back as DBNull, and the bytes come back
            // unchanged.
            bdd.Insertion("INSERT INTO SA (IdEtab, Code, Libelle, Flux) VALUES (@IdEtab, @Code, @Libelle, @Flux)", Format(
                new ChampFormat("IdEtab", 0, 0, DbType.Int64, 7L, null),
                new ChampFormat("Code", 0, 0, DbType.String, "O'Brien; 1", null),
                new ChampFormat("Libelle", 0, 0, DbType.String, null, null),
                new ChampFormat("Flux", 0, 0, DbType.Binary, new byte[] { 80, 75 }, null)));
            // Each line is split on ';' by field position. The IdEtab field has position -1 and
            // the fixed value 8, so "9311;Bloc" becomes IdEtab 8, Code 9311, Libelle Bloc.
            // Encoding.Default carries the é of "Réa".
            using (StreamReader lignes = new StreamReader(new MemoryStream(Encoding.Default.GetBytes("9311;Bloc\n9312;Réa\n"))))
            {
                bdd.InsertionParFichierParFormat("INSERT INTO SA (IdEtab, Code, Libelle) VALUES (@IdEtab, @Code, @Libelle)", lignes, Format(
                    new ChampFormat("IdEtab", -1, 0, DbType.Int64, 8L),
                    new ChampFormat("Code", 0, 0, DbType.String),
                    new ChampFormat("Libelle", 1, 0, DbType.String)));
            }

            List<List<object>> lignesEtab8 = bdd.Selection("SELECT Id, Code, Libelle FROM SA WHERE IdEtab = @IdEtab ORDER BY Id", Format(new ChampFormat("IdEtab", 0, 0, DbType.Int64, 8L)));
            Assert.Equal(2, lignesEtab8.Count);
            // The autoincrement Id comes back as long.
            Assert.IsType<long>(lignesEtab8[0][0]);
            Assert.Equal("9312", lignesEtab8[1][1]);
            Assert.Equal("Réa", lignesEtab8[1][2]);
            List<object> ligneEtab7 = bdd.Selection("SELECT Code, Libelle FROM SA WHERE IdEtab = 7")[0];
            Assert.Equal("O'Brien; 1", ligneEtab7[0]);
            Assert.Equal(DBNull.Value, ligneEtab7[1]);
            Assert.Equal(new byte[] { 80, 75 }, (byte[])bdd.SelectionScalar("SELECT Flux FROM SA WHERE IdEtab = 7"));
            Assert.Null(bdd.SelectionScalar("SELECT Flux FROM SA WHERE IdEtab = 99"));
            // Three rows were inserted, one by Insertion and two from the file, so the
            // AUTOINCREMENT counter is 3.
            Assert.Equal(3L, (long)bdd.SelectionScalar("SELECT seq FROM sqlite_sequence WHERE name = 'SA'"));

            bdd.DemarrerTransaction();
            Assert.True(bdd.TransactionExiste());
            bdd.ExecuterRequete("DELETE FROM SA WHERE IdEtab = @IdEtab", Format(new ChampFormat("IdEtab", 0, 0, DbType.Int64, 8L, null)));
            // Inside the transaction, the delete of the two establishment 8 rows is already
            // visible, leaving 1. The rollback brings the count back to 3.
            Assert.Equal(1, bdd.SelectionCount("SELECT count(*) FROM SA"));
            bdd.AnnulerTransaction();
            Assert.False(bdd.TransactionExiste());
            Assert.Equal(3, bdd.SelectionCount("SELECT count(*) FROM SA"));
        }

        [Fact]
        public void ParamSrv_ValeursGardeesApresReouverture()
        {
            OuvrirBase();
            ParamSrv param = new ParamSrv();
            // Values never stored read as empty strings.
            Assert.Equal("", param.ObtenirUtilEnCours());
            Assert.Equal("", param.ObtenirEnvironnementPMSI());
            param.Enregistrer_FinessEtabCourant("123456789_2025");
            param.EnregistrerVersionLogiciel("2025.1.0.0");
            param.EnregistrerUtilEnCours("POSTE\\dupont");
            // A second EnregistrerUtilEnCours replaces the first rather than adding a value.
            param.EnregistrerUtilEnCours("POSTE\\durand");

            // The base is closed and reopened, and a new ParamSrv is used, so the values must come
            // from the file.
            Etat.BaseArcanh.FermetureBase();
            OuvrirBase();
            param = new ParamSrv();
            Assert.Equal("123456789_2025", param.Obtenir_FinessEtabCourant());
            Assert.Equal("2025.1.0.0", param.ObtenirVersionLogiciel());
            Assert.Equal("POSTE\\durand", param.ObtenirUtilEnCours());
        }

        [Fact]
        public void FichierIni_LireModifierEnregistrerRelire()
        {
            string chemin = _rep + "Arcanh.ini";
            // The file has a comment line, spaces around '=', a blank line and a second section,
            // all of which parsing must get past.
            File.WriteAllText(chemin, "; réglages\n[CONFIG]\nDONNEES_ARCANH = C:\\Données\\Arcanh.db\n\n[AUTRE]\nCLE=1\n", Encoding.Default);

            FichierIni ini = new FichierIni(chemin);
            // Section and key are found regardless of case, and the value is read without the
            // spaces around '='. A key not present gives null.
            Assert.Equal("C:\\Données\\Arcanh.db", ini.GetSetting("config", "donnees_arcanh"));
            Assert.Null(ini.GetSetting("CONFIG", "SAVE_PERSO"));
            // AddSetting replaces the existing key and adds the missing one. SaveSettings writes
            // them, and the rereading below finds both along with the untouched AUTRE section.
            ini.AddSetting("CONFIG", "DONNEES_ARCANH", "/tmp/autre.db");
            ini.AddSetting("CONFIG", "SAVE_PERSO", "OUI");
            ini.SaveSettings();

            ini = new FichierIni(chemin);
            Assert.Equal("/tmp/autre.db", ini.GetSetting("CONFIG", "DONNEES_ARCANH"));
            Assert.Equal("OUI", ini.GetSetting("CONFIG", "SAVE_PERSO"));
            Assert.Equal("1", ini.GetSetting("AUTRE", "CLE"));
            // A file that does not exist reads as null rather than throwing.
            Assert.Null(new FichierIni(_rep + "absent.ini").GetSetting("CONFIG", "DONNEES_ARCANH"));
        }

        [Fact]
        public void Signature_MemesFichiersMemeValeur_FichierModifieAutreValeur()
        {
            File.WriteAllText(_rep + "Quatevia.Arcanh.exe", "exe");
            File.WriteAllText(_rep + "Quatevia.Arcanh.exe.config", "config");
            File.WriteAllText(_rep + "Quatevia.ArcanhBase.dll", "dll");
            // The same directory state gives the same signature. Adding arcanh.sig and Manuel.pdf
            // leaves it unchanged, while the second argument changes it.
            string signature = Etat.CalculerSignatureRepertoire(_rep, "");

            File.WriteAllText(_rep + "arcanh.sig", signature);
            File.WriteAllText(_rep + "Manuel.pdf", "pdf");
            Assert.Equal(signature, Etat.CalculerSignatureRepertoire(_rep, ""));
            Assert.NotEqual(signature, Etat.CalculerSignatureRepertoire(_rep, "VALID"));

            // One character changed in a dll changes the signature. After restoring it, an added
            // empty dll changes it too.
            File.WriteAllText(_rep + "Quatevia.ArcanhBase.dll", "dlL");
            Assert.NotEqual(signature, Etat.CalculerSignatureRepertoire(_rep, ""));
            File.WriteAllText(_rep + "Quatevia.ArcanhBase.dll", "dll");
            File.WriteAllText(_rep + "Autre.dll", "");
            Assert.NotEqual(signature, Etat.CalculerSignatureRepertoire(_rep, ""));
        }

        [Fact]
        public void ActiviteLogiciel_JournalEnregistreEtExporte()
        {
            OuvrirBase();
            ActiviteLogicielSrv journal = new ActiviteLogicielSrv();
            // The boolean is exported as 0 or 1 after the activity name. Each line starts with a
            // "yyyy-MM-dd HH:mm:ss" timestamp and a semicolon, and the lines follow the order of
            // the entries.
            journal.EnregistrerActivite(ActiviteLogicielEnum.TestConnection.ToString(), false);
            journal.EnregistrerActivite(ActiviteLogicielEnum.Import_feuille_RTC + "_Saisie", true);

            journal.GenererFichierExportActivite(_rep + "actlog.txt");
            string[] lignes = File.ReadAllLines(_rep + "actlog.txt", Encoding.Default);
            Assert.Equal(2, lignes.Length);
            Assert.EndsWith(";TestConnection;0", lignes[0]);
            Assert.EndsWith(";Import_feuille_RTC_Saisie;1", lignes[1]);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d;", lignes[1]);
        }
    }
}
