/*
 * Lets the user either export the e-PMSI archive to a chosen folder or transmit it online. Both
 * buttons call LancerTraitementEPMSI, passing a flag for which path to take. ClasseTransmission
 * must be set before use, because processing throws while _transSrv is null. A run first saves the
 * entry, then for an export asks for and clears a folder. It then disables the parent form behind
 * a progress balloon, reads the PMSI environment and hands the work to TraiterArchiveEPMSI, and a
 * finally block restores the form. The help icon redisplays the tooltip set in the constructor for
 * a fixed time.
 */
using log4net;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Service;
using System;
using System.Windows.Forms;
using System.IO;

namespace Quatevia.ArcanhBase.IHM
{
    public partial class ucEnvoiEPMSI : cadreBase
    {
        private TransmissionBaseSrv _transSrv;

        /// <summary>
        /// Contrôle Transmission Base
        /// </summary>
        public TransmissionBaseSrv ClasseTransmission
        {
            set
            {
                _transSrv = value;
                // The value must not be null, since its TransmissionEpmsiActive flag is read at
                // once to enable the send button.
                btEnvoyer.Enabled = _transSrv.TransmissionEpmsiActive;
            }
        }

        ToolTip bulle = new ToolTip();

        /// <summary>
        /// Overwritten on every run by ParamSrv. Its uppercase form goes both to the service and to
        /// the title of the confirmation box.
        /// </summary>
        string _environnmentPMSI = "";

        public ucEnvoiEPMSI()
        {
            InitializeComponent();
            bulle.SetToolTip(picAideTransmission, "COUCOU :)");
        }

        private void btEnvoyer_Click(object sender, EventArgs e)
        {
            try
            {
                LancerTraitementEPMSI(false);
            }
            catch (Exception ex)
            {
                this.AfficherErreur(ex);
            }
        }

        private void btExport_Click(object sender, EventArgs e)
        {
            try
            {
                LancerTraitementEPMSI(true);
            }
            catch (Exception ex)
            {
                this.AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Traite l’archive pour la transmission. 
        /// </summary>
        /// <param name="export"><b>true</b> pour un export sur un support externe; <b>false</b> pour une transmission en ligne. </param>
        public void LancerTraitementEPMSI(bool export)
        {
            try
            {
                // Nothing happens unless EnregistrerSaisie returns true, and the service null
                // check only runs after that save.
                if (EnregistrerSaisie())
                {
                    if (_transSrv == null)
                    {
                        throw new NotImplementedException("La 'ClasseTransmission' n'est pas implémentée correctement.");
                    }

                    string cheminExport = null;
                    if (export)
                    {
                        //Demande du chemin d'export
                        FolderBrowserDialog formParam = new FolderBrowserDialog();

                        formParam.Description = "Enregistrer l'export sous :";
                        if (formParam.ShowDialog() == DialogResult.OK)
                        {
                            cheminExport = formParam.SelectedPath;

                            //Demande de confirmation d'écrasement du fichier archive existant le cas échéant
                            if (File.Exists(cheminExport + @"\" + TransmissionBaseSrv.NomFichierArchive))
                            {
                                // Declining leaves the existing archive in place, and nothing has
                                // been disabled yet, so a plain return is enough.
                                if (!MessageEnc.MessageAsk("Export", "Une archive existe déjà sur cet emplacement. Voulez vous continuer ?"))
                                {
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Cancelling the folder dialog ends the export before any file or form
                            // state changes.
                            return;
                        }

                        // Suppression de l'archive existante
                        try
                        {
                            // Reached only after the user accepts a folder. File.Delete does
                            // nothing when the file is absent, so a folder with no archive passes.
                            // A lock or access error is rethrown as an ArcanhException without a
                            // stack trace.
                            File.Delete(cheminExport + @"\" + TransmissionBaseSrv.NomFichierArchive);
                        }
                        catch (System.Exception)
                        {
                            throw new ArcanhException("Une erreur est survenue sur la suppression de l'archive existante : \n" + cheminExport + @"\" + TransmissionBaseSrv.NomFichierArchive + "\n\nPour continuer, veuillez fermer les applications susceptibles d'utiliser ce fichier.", "Création de l'archive") { AfficherStackTrace = false };
                        }
                    }
                    // From here on the parent form stays disabled. Every exit, including the early
                    // return after the confirmation box, passes through the finally block that
                    // re-enables it.
                    ParentForm.Enabled = false;
                    ParentForm.Cursor = Cursors.AppStarting;
                    Quatevia.Outils.Forms.SpeechBalloon spEpmsi = null;
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        ucProgression ctrlProgression = new ucProgression();
                        spEpmsi = Quatevia.Outils.Forms.SpeechBalloon.StartInfo("Export des données en cours, veuillez patienter...", ctrlProgression, ParentForm);
                        spEpmsi.HorizAlign = Quatevia.Outils.Forms.HorizAlignment.Center;
                        spEpmsi.VertAlign = Quatevia.Outils.Forms.VertAlignment.Middle;
                        spEpmsi.CanBeClosed = false;
                        // The fade effect is skipped while a debugger is attached.
                        if (!System.Diagnostics.Debugger.IsAttached)
                        {
                            spEpmsi.Blend();
                        }
                        ParamSrv ps = new ParamSrv();
                        _environnmentPMSI = ps.ObtenirEnvironnementPMSI();
                        // Only an online send with a non-empty environment is confirmed. Choosing
                        // Cancel returns, and the finally block then closes the balloon and
                        // restores the form.
                        if (!export && !string.IsNullOrEmpty(_environnmentPMSI) && MessageBox.Show("Continuez ?", "Transmission sur " + _environnmentPMSI.ToUpper() + " - EPMSI", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                            return;
                        // cheminExport stays null for an online send. For an export it holds the
                        // chosen folder, where any previous archive has already been deleted. The
                        // steps of the processing move the balloon's bar.
                        bool resultat = _transSrv.TraiterArchiveEPMSI(cheminExport, _environnmentPMSI.ToUpper(), ctrlProgression.AfficherProgression);

                        spEpmsi.Close();
                        // Cleared so that the finally block does not close the balloon a second
                        // time.
                        spEpmsi = null;
                        Cursor = Cursors.Default;
                        if (resultat)
                        {
                            if (!export)
                            {
                                // Success of an online send is reported by throwing an
                                // ArcanhInfoException, which the catch just below passes to
                                // TraiterErreur.
                                throw new ArcanhInfoException("La transmission s'est effectuée avec succès. Vous venez de transmettre vos données sur la plateforme e-PMSI.\nL'étape suivante consiste à commander un traitement sur la plateforme via le menu Application -> Traitement.", "Information");
                            }
                            else if (export && Directory.Exists(cheminExport))
                            {
                                // The success message and the opening of the folder in the shell
                                // happen only if the folder still exists. A false result shows no
                                // message at all.
                                MessageEnc.MessageInfo("Export des données", "L'export des données s'est effectué avec succès");
                                System.Diagnostics.Process.Start(cheminExport);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Handles failures that occur while the form is disabled. The outer catch
                        // handles earlier ones, such as the save, a missing service or a failed
                        // deletion.
                        TraiterErreur(ex);
                    }
                    finally
                    {
                        if (spEpmsi != null) spEpmsi.Close();
                        ParentForm.Enabled = true;
                        ParentForm.Cursor = Cursors.Default;
                        ParentForm.BringToFront();
                        ParentForm.Activate();
                        Cursor = Cursors.Default;
                    }
                }
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        /// <summary>
        /// Assumes the control sits on a frmPrincipale, since ParentForm is cast to that type to
        /// open the connection settings.
        /// </summary>
        private void lnkParametrage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
           ((frmPrincipale)this.ParentForm).miParametrage_Click(this, new EventArgs());
        }

        private void picAideTransmission_Click(object sender, EventArgs e)
        {
            // Duration in milliseconds, so 10000 keeps the tooltip visible for ten seconds.
            int duree = 10000;
            bulle.Show(bulle.GetToolTip(picAideTransmission), picAideTransmission, duree);
        }
    }
}
