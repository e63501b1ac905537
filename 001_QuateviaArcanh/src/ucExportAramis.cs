/*
 * Panel with one button that exports the Arcanh settings into an archive for Aramis. The click
 * handler asks for a folder and shows a progress balloon that cannot be closed while
 * TransmissionRTCSrv builds the file there. It then reports the full path and opens the containing
 * folder. Any exception closes the balloon and is passed to AfficherErreur.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Service;
using Quatevia.Outils.Forms;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.IHM;

namespace Quatevia.Arcanh
{
    public partial class ucExportAramis : Quatevia.ArcanhBase.IHM.cadreBase
    {
        public ucExportAramis()
        {
            InitializeComponent();
        }

        private void btExporter_Click(object sender, EventArgs e)
        {
            SpeechBalloon Attente = null;
            FolderBrowserDialog lFolderBrowserDialog = null;

            try
            {
                lFolderBrowserDialog = new FolderBrowserDialog();

                // Cancelling the folder dialog does nothing; the finally block still disposes it.
                if (lFolderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    ucProgression progress = new ucProgression();
                    // The balloon is anchored to the parent form, and since it cannot be closed by
                    // the user, it stays until the export returns or fails.
                    Attente = SpeechBalloon.StartInfo("Création de l'export pour ARAMIS...", progress, ParentForm);
                    Attente.HorizAlign = HorizAlignment.Center;
                    Attente.VertAlign = VertAlignment.Top;
                    Attente.CanBeClosed = false;
                    if (!System.Diagnostics.Debugger.IsAttached)
                        Attente.Blend();

                    // The handler waits here for the FileInfo whose full path is shown in the
                    // message and whose directory is opened afterwards.
                    FileInfo lFichier = new TransmissionRTCSrv().ExporterVersAramis(lFolderBrowserDialog.SelectedPath);

                    Attente.Close();
                    Attente = null;
                    // This sets the control's own Cursor property, while the finally block resets
                    // Cursor.Current.
                    Cursor = Cursors.Default;

                    MessageEnc.MessageInfo(Etat.TitreProduit, "Le fichier " + lFichier.FullName + " a été généré avec succès");
                    // On lance l'explorateur
                    Process.Start(lFichier.Directory.FullName + "\\");
                }
            }
            catch (Exception ex)
            {
                // Attente is still null if the failure happened before the balloon was created,
                // hence the check.
                if (Attente != null)
                    Attente.Close();
                Attente = null;
                AfficherErreur(ex);
            }
            finally
            {
                // Restores the default cursor whatever the outcome, after the wait cursor set
                // above, and releases the folder dialog.
                Cursor.Current = Cursors.Default;
                if (lFolderBrowserDialog != null)
                    lFolderBrowserDialog.Dispose();
            }
        }

        private void ucExportAramis_Load(object sender, EventArgs e)
        {

        }

    }
}
