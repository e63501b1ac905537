#region Using Directives
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service.ImportFichier;
using SpreadsheetGear.Windows.Forms;
#endregion

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Classeur RTC de l'établissement courant : généré à l'affichage et montré onglet par onglet ;
    /// l'utilisateur saisit les cellules non verrouillées, importe dans le classeur (fichier plat ou
    /// classeur enregistré par le logiciel, balance DGFIP, TIC), vide un onglet et enregistre.
    /// </summary>
    public partial class ucClasseurRTC : cadreBase
    {
        /// <summary>
        /// Service du classeur affiché.
        /// </summary>
        internal ClasseurRTCSrv _classeurSrv;

        public ucClasseurRTC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Génère le classeur de l'établissement courant (les saisies enregistrées y reviennent).
        /// </summary>
        public override void ChargerEcran()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _classeurSrv = new ClasseurRTCSrv();
                wbvClasseur.ActiveWorkbook = _classeurSrv.GenererClasseur(null);
                GererBoutons();
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Enregistre le classeur ; faux, après le message, quand il ne l'est pas.
        /// </summary>
        public override bool EnregistrerSaisie()
        {
            try
            {
                return Enregistrer();
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
                return false;
            }
        }

        /// <summary>
        /// Enregistre le classeur. Une saisie refusée (texte dans une cellule numérique, montant
        /// négatif interdit) arrête l'enregistrement : son onglet et sa cellule sont montrés et
        /// sélectionnés, puis l'erreur remonte.
        /// </summary>
        internal bool Enregistrer()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (!_classeurSrv.EnregistrerClasseur())
                {
                    return false;
                }
                Etat.ModifEnCours = false;
                return true;
            }
            finally
            {
                wbvClasseur.Refresh();
                GererBoutons();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Les boutons suivent ce que le service permet sur l'onglet actif.
        /// </summary>
        private void GererBoutons()
        {
            bool charge = wbvClasseur.ActiveWorkbook != null;
            btEnregistrer.Enabled = charge;
            btImporterTIC.Enabled = charge;
            btImporter.Enabled = charge && _classeurSrv.BoutonImporterActif;
            btImporterDGFIP.Enabled = charge && _classeurSrv.BoutonImporterDGFIPActif_RTC;
            btSupprimer.Enabled = charge && _classeurSrv.BoutonSupprimerActif;
        }

        private void wbvClasseur_ActiveTabChanged(object sender, EventArgs e)
        {
            GererBoutons();
        }

        /// <summary>
        /// Chaque saisie est contrôlée par le service et marque l'écran comme modifié.
        /// </summary>
        private void wbvClasseur_CellEndEdit(object sender, CellEndEditEventArgs e)
        {
            try
            {
                _classeurSrv.ControleSaisieCellule(e);
                Etat.ModifEnCours = true;
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        #region Imports
        /// <summary>
        /// Lance un import du service puis montre le classeur importé. Le contrôle du TIC ne change
        /// rien au classeur ; tout autre import, même en partie refusé, l'a changé.
        /// </summary>
        private dsControle Importer(string typeImport, string fichier)
        {
            dsControle rapport = new dsControle();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _classeurSrv.Importer(typeImport, fichier, ref rapport);
            }
            finally
            {
                if (typeImport != "TIC_CTRL")
                {
                    Etat.ModifEnCours = true;
                }
                wbvClasseur.Refresh();
                GererBoutons();
                Cursor.Current = Cursors.Default;
            }
            return rapport;
        }

        /// <summary>
        /// Fichier choisi par l'utilisateur, null s'il renonce.
        /// </summary>
        private static string ChoisirFichier(string titre, string filtre)
        {
            OpenFileDialog dialogue = new OpenFileDialog();
            dialogue.Title = titre;
            dialogue.Filter = filtre + "|Tous les fichiers (*.*)|*.*";
            return dialogue.ShowDialog() == DialogResult.OK ? dialogue.FileName : null;
        }

        /// <summary>
        /// Le rapport n'a ni erreur ni ligne dans ses tableaux.
        /// </summary>
        private static bool RapportVide(dsControle rapport)
        {
            foreach (DataTable tableau in rapport.Tables)
            {
                if (tableau.Rows.Count > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Montre le rapport de l'import, ou un simple avis quand il n'y a rien à y lire.
        /// </summary>
        private void MontrerRapport(string titre, dsControle rapport)
        {
            if (RapportVide(rapport))
            {
                MessageEnc.MesssageToolTip(titre, "Import effectué sans erreur", pnBoutons);
                return;
            }
            new frmRapport(titre, rapport).ShowDialog(this);
        }

        /// <summary>
        /// Importe dans l'onglet actif un fichier plat (codeligne;codecolonne;valeur), ou toutes
        /// les saisies d'un classeur enregistré par le logiciel (.xlsx).
        /// </summary>
        private void btImporter_Click(object sender, EventArgs e)
        {
            try
            {
                string fichier = ChoisirFichier("Importer dans le classeur", "Fichiers plats (*.txt)|*.txt|Classeurs Arcanh (*.xlsx)|*.xlsx");
                if (fichier == null)
                {
                    return;
                }
                bool classeur = Path.GetExtension(fichier).ToLower() == ".xlsx";
                MontrerRapport(classeur ? "Import d'un classeur" : "Import d'un fichier plat", Importer(classeur ? "EXCEL" : "TEXT", fichier));
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        /// <summary>
        /// Importe dans le CRP la balance DGFIP (.xlsx ou .csv).
        /// </summary>
        private void btImporterDGFIP_Click(object sender, EventArgs e)
        {
            try
            {
                string fichier = ChoisirFichier("Importer la balance DGFIP", "Balances (*.xlsx;*.csv)|*.xlsx;*.csv");
                if (fichier != null)
                {
                    MontrerRapport("Import de la balance DGFIP", Importer("DGFIP", fichier));
                }
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        /// <summary>
        /// Contrôle les sections du TIC puis, après que l'utilisateur a lu le rapport du contrôle et
        /// accepté de poursuivre, remplace les montants du CN par ceux du TIC.
        /// </summary>
        private void btImporterTIC_Click(object sender, EventArgs e)
        {
            try
            {
                string fichier = ChoisirFichier("Importer le TIC", "Classeurs TIC (*.xlsx)|*.xlsx");
                if (fichier == null)
                {
                    return;
                }
                dsControle controle = Importer("TIC_CTRL", fichier);
                new frmRapport("Contrôle des sections du TIC", controle).ShowDialog(this);
                if (ImportTICPossible(controle) && MessageEnc.MessageAsk("Import du TIC", "Les montants du CN seront remplacés par ceux des sections reconnues du TIC.\nVoulez-vous poursuivre l'import ?"))
                {
                    MontrerRapport("Import du TIC", Importer("TIC_IMPORT", fichier));
                }
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        /// <summary>
        /// Le contrôle du TIC ne compte pas ses écarts en erreurs bloquantes : l'import est refusé
        /// quand son rapport le dit (aucune section dans le TIC : l'import viderait le CN sans rien y
        /// mettre) ; une section absente ou en double laisse importer les autres.
        /// </summary>
        private static bool ImportTICPossible(dsControle controle)
        {
            foreach (DataTable tableau in controle.Tables)
            {
                foreach (DataRow ligne in tableau.Rows)
                {
                    if (tableau != controle.ERREUR && Convert.ToString(ligne[0]).Contains("Import impossible"))
                    {
                        return false;
                    }
                }
            }
            return controle.NombreErreurBloquante == 0;
        }
        #endregion

        /// <summary>
        /// Efface, après confirmation, les saisies de l'onglet actif.
        /// </summary>
        private void btSupprimer_Click(object sender, EventArgs e)
        {
            try
            {
                if (!MessageEnc.MessageAsk("Supprimer les données", "Voulez-vous effacer les saisies de l'onglet « " + wbvClasseur.ActiveWorkbook.ActiveSheet.Name + " » ?"))
                {
                    return;
                }
                _classeurSrv.SupprimerDonneesFeuille();
                Etat.ModifEnCours = true;
                wbvClasseur.Refresh();
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        private void btEnregistrer_Click(object sender, EventArgs e)
        {
            if (EnregistrerSaisie())
            {
                MessageEnc.MesssageToolTip("", "Classeur enregistré", btEnregistrer);
            }
        }
    }
}
