/*
 * Builds ARCAnH archives and then exports or transmits them. Names and paths come from the shared
 * Etat state. TraiterArchiveEPMSI stores the progress callback and calls the virtual
 * GenererArchiveArcanH, which a subclass must override. GenererArchiveEpopRTC is the shared helper
 * such an override can use: it packs a file list into an ePOP archive in the working directory,
 * checks it, and hands it to TransmettreArchive. TransmettreArchive either copies the archive to a
 * folder or sends it online. CreerFichierExportAramis zips the working directory with a checksum
 * manifest, and FormaterValeurFichierSortie turns a spreadsheet cell into output text.
 */
using System;
using System.IO;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ePMSI;
using Quatevia.Outils.ZipLib;
using SpreadsheetGear;
using System.Collections;

namespace Quatevia.ArcanhBase.Service
{
    public class TransmissionBaseSrv
    {

        protected IWorkbook _workBook;
        /// <summary>
        /// Set by TraiterArchiveEPMSI; while null, GenererArchiveEpopRTC reports no progress.
        /// </summary>
        protected RoutineProgression _progression = null;
        protected string _prefixeFichier = "";
        public bool TransmissionEpmsiActive = true;
        protected int _nbEtapes, _compteurEtapes;

        public static string NomFichierArchive
        {
            get
            {
                // ENC selects ".arcenc.", every other type ".arcrtc."; for example, Finess
                // 123456789 and year 2020 give "123456789.arcenc.2020.pop.zip".
                if (Etat.TypeLogicel == Etat.EnumTypeLogicel.ENC)
                {
                    return Etat.Etablissement.Finess + ".arcenc." + Etat.Annee + ".pop.zip";
                }
                else
                {
                    return Etat.Etablissement.Finess + ".arcrtc." + Etat.Annee + ".pop.zip";
                }
            }
        }

        /// <summary>
        /// The zip name uses Etat.Etablissement.Annee, not Etat.Annee as NomFichierArchive does.
        /// </summary>
        public FileInfo CreerFichierExportAramis(string cheminArchive, string fichierData, string fichierSA)
        {
            // Nommage du fichier Archive à exporter vers Aramis
            FileInfo fichierArchiveAramis = new FileInfo(cheminArchive + "\\" + "SA_" +
            "ARCAnH_" + Etat.Etablissement.Finess + "_" +
                Etat.Etablissement.Annee+ ".zip");

            // construction du manifeste du fichier à exporter 
            string fichierManifeste = Etat.CheminTravailEtab
                                      + "manifeste.mnf";
            StreamWriter sw = null;
            try
            {
                //calcul de la signature des fichiers L'id
                string id = ControlIntegrite.CalculVersion(new[] { fichierData, fichierSA });
                // The manifest is overwritten, not appended to, and holds one line: the signature
                // computed over the data and SA files.
                sw = new StreamWriter(fichierManifeste, false, Encoding.Default);
                sw.WriteLine(id);
                sw.Close();

                // export vers le fichier zip 
                 QuateviaZipNetLib archiver = new QuateviaZipNetLib();
                 //  on génère l'archive avec les fichiers sans répertoires
                 archiver.FolderToZip = Etat.CheminTravailEtab;  
                 // The whole working directory is zipped, so the manifest written there goes into
                 // the archive along with whatever else that directory holds.
                 archiver.ZipFileName = fichierArchiveAramis.FullName; 
                 archiver.ZipFolder();
            }
            catch (Exception)
            {
                // Any failure, including the signature computation, becomes this ArcanhException
                // without the inner exception.
                throw new ArcanhException("Erreur durant l'export vers aramis",
                    "TransmissionBaseSrv.ExporterVersAramis");
            }
            finally
            {
                // On success the writer is already closed, and a second Close on a StreamWriter
                // does nothing; this covers failures before the close.
                if (sw != null) sw.Close();
            }
            return fichierArchiveAramis;
        }

        public virtual bool GenererArchiveArcanH(string cheminArchive, string repExportArchive)
        {
            // Any derived class that reaches TraiterArchiveEPMSI has to override this method,
            // since the base version always throws.
            throw new Exception("Méthode à surcharger");
        }

        public bool TraiterArchiveEPMSI(string repArchive, string envEPmsi, RoutineProgression progression)
        {
            try
            {
                _progression = progression;

                 // The name is appended directly to Etat.CheminEPMSI, so that path must already
                 // end with a separator.
                 return GenererArchiveArcanH(Etat.CheminEPMSI + TransmissionBaseSrv.NomFichierArchive, 
                    repArchive);
            }
            catch (ArcanhException even)
            {
                // ArcanhException passes through without wrapping; any other exception is wrapped
                // with this method's name.
                throw even;
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "TransmissionBaseSrv.TraiterArchiveEPMSI");
            }
        }

        protected bool GenererArchiveEpopRTC(ArrayList fichiers, string cheminArchive, string repExportArchive)
        {
             ePOPArchive archiveEpop = new ePOPArchive();
            bool retour = true;
            try
            {
                
                ParamSrv paramSrv = new ParamSrv();
                string envEPmsi = paramSrv.ObtenirEnvironnementPMSI();

                archiveEpop = new ePOPArchive();
                archiveEpop.Annee = Etat.Annee.ToString();
                archiveEpop.Finess = Etat.Etablissement.Finess;
                // This is always a single-part archive (part count "1", number "0") for period
                // "12".
                archiveEpop.Periode = "12";
                archiveEpop.ArchiveFilePath = cheminArchive;
                // A public establishment gets status "dgf", any other "oqn".
                archiveEpop.Statut = Etat.Etablissement.EtablissementPublic ? "dgf" : "oqn";
                archiveEpop.ApplicationCible = "enc";
                archiveEpop.ChampPMSI = "enc";
                archiveEpop.TypeArchive = "rtc";
                archiveEpop.ApplicationGeneratrice = Etat.TitreProduit;
                archiveEpop.SignatureApplicationGeneratrice = Etat.CalculerSignatureProduit(envEPmsi);
                archiveEpop.NbPartiesArchive = "1";
                archiveEpop.NumeroArchive = "0";
                archiveEpop.DatafileName = "Data.zip";

                // Construction du manifeste EPop
                foreach (string fichier in fichiers)
                {
                    archiveEpop.ajoutFichier(fichier);
                }

                // The archive ID is computed from the same file list, in the order given.
                archiveEpop.ArchiveID = ControlIntegrite.CalculVersion(fichiers.ToArray(typeof(string)) as string[]);

                // Vidage du répertoire de travail
                if (Directory.Exists(Etat.CheminTravailEtab))
                {
                    // The working directory is emptied so the archive is built only from the added
                    // files; anything left there, such as a manifest from
                    // CreerFichierExportAramis, is lost.
                    Directory.Delete(Etat.CheminTravailEtab, true);
                }
                Directory.CreateDirectory(Etat.CheminTravailEtab);
                archiveEpop.RepertoireTemporaire = Etat.CheminTravailEtab;

                // Construction de l'archive
                archiveEpop.construitArchive();

                // vérification de l'archive construites
                archiveEpop.verifieArchive(cheminArchive);

                FileInfo fiArchive = new FileInfo(cheminArchive);
                string chemArchiveDest = "";

                // An empty repExportArchive leaves chemArchiveDest empty, which makes
                // TransmettreArchive send online instead of copying.
                if (!string.IsNullOrEmpty(repExportArchive))
                {
                    chemArchiveDest = repExportArchive + "\\" + fiArchive.Name;
                }

                // Progress is reported with zero values and null just before transmission.
                if (_progression != null) _progression(0, 0, null);

                // copie de l'archive dans le répertoire d'export
                retour = retour && TransmettreArchive(fiArchive.FullName, chemArchiveDest, envEPmsi);


                // razArchive runs again in finally, so on success it is called twice.
                archiveEpop.razArchive();

                return retour;
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "TransmissionBaseSrv.GenererArchiveEpopRTC");
            }
            finally
            {
                archiveEpop.razArchive();
            }
        }

        protected bool TransmettreArchive(string cheminArchiveEpop, string cheminArchiveExport, string envEPmsi)
        {
            Basket basket;
            FileInfo fichierArchive;
            bool retour;
            try
            {
                // Lancement de l'appli de transmission des archives vers EP....
                basket = new Basket(string.Empty);
                basket.AddFile(cheminArchiveEpop);
                basket.Comments = string.Empty;
                // Only the directory part of cheminArchiveExport is used for the basket export;
                // the produced file is then renamed to the exact requested path.
                if (!string.IsNullOrEmpty(cheminArchiveExport))
                {
                    if (File.Exists(cheminArchiveEpop))
                    {
                        fichierArchive = new FileInfo(cheminArchiveExport);
                        //sauvegarde des archives exportées
                        basket.Export(fichierArchive.Directory.FullName);
                        //Suppression ancien fichier archive si existe
                        if (File.Exists(cheminArchiveExport))
                        {
                            // The old file is removed first because File.Move throws when the
                            // destination exists.
                            File.Delete(cheminArchiveExport);
                        }
                        //transformation de l'archive en archive sécurisées ePOP
                        File.Move(basket.BasketPath + ".pop.zip", cheminArchiveExport);
                    }
                    else
                    {
                        // Thrown inside the try, so the catch below wraps it again into another
                        // ArcanhException.
                        throw new ArcanhException("L'archive à exporter n'existe pas : " +
                            cheminArchiveEpop,
                            "TransmissionBaseSrv.TransmettreArchive");
                    }
                    retour = true;
                }
                else
                {

                    EPOPClientConfiguration epopConfig = new EPOPClientConfiguration();
                    // The configuration is loaded from file, but its URL is always replaced
                    // according to the environment.
                    epopConfig.LoadFromFile();
                    // The comparison ignores case through ToUpper: "devel" or "DEVEL" select the
                    // devel portal, "valid" the validation portal, and anything else sets an empty
                    // URL. A null envEPmsi throws here and is wrapped below.
                    if (envEPmsi.ToUpper() == "DEVEL")
                    {
                        epopConfig.EpmsiURL = "https://devel.portail.example/";
                    }
                    else if (envEPmsi.ToUpper() == "VALID")
                    {
                        epopConfig.EpmsiURL = "https://valid.portail.example/";
                    }
                    else
                    {
                        epopConfig.EpmsiURL = "";
                    }

                    // The method's result is whatever the transmitter reports; the export branch
                    // always returns true.
                    retour = Quatevia.ePMSI.UI.ClientTransmitter.TransmitBasket(basket, epopConfig);
                }
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "TransmissionBaseSrv.TransmettreArchive");
            }
            return retour;
        }

        public static string FormaterValeurFichierSortie(IRange cell)
        {
            string valeurCellule = "";

            if (cell.Value is double)
            {
                valeurCellule = cell.Value.ToString();
                // The default double text can use an exponent, for example 1E-05. Unless the cell
                // is formatted as scientific, the value is rewritten with up to 339 decimals,
                // giving "0.00001", using the current culture's decimal separator.
                if (cell.NumberFormatType != NumberFormatType.Scientific && valeurCellule.Contains("E"))
                {
                    valeurCellule = ((double)cell.Value).ToString("0." + new string('#', 339));
                }
            }
            else
                valeurCellule = cell.Text.ToString().Trim().Replace("\n", " ");


            // Every "#N/A" occurrence, including inside longer text, becomes "0".
            valeurCellule = valeurCellule.Replace("#N/A", "0");

            return valeurCellule;
        }
    }
}
