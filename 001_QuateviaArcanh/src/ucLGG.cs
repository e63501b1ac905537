/*
 * Runs the typing screen for the logistics and general-management sections. It pairs a section
 * checklist with radio buttons and combo boxes for restauration, laundry, administrative sections
 * and hotel services. The constructor hooks the checklist's tick callback and fills the combos.
 * Load calls ChargerEcran, which reads the establishment's LGG_Typage record into the controls.
 * Valider calls EnregistrerSaisie, which validates the entry, saves the checklist and then writes
 * a new record built from the controls. _blanchisserieCoche links the tick callback to validation,
 * and idLggEnCours decides between insert and update.
 */
using System;
using System.Windows.Forms;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Common;

namespace Quatevia.Arcanh
{
    public partial class ucLGG : cadreBase
    {
        private LGG_TypageSrv _lggSrv = new LGG_TypageSrv();
        private LGG_Typage _lgg = new LGG_Typage();
        /// <summary>
        /// Written only by GererCochageSA and read by VerifierSaisie.
        /// </summary>
        bool _blanchisserieCoche = false;//variable qui dit si la blanchisserie est cochée parmi les SA
        /// <summary>
        /// Stays -1 until ChargerEcran finds a stored record or a save returns an id.
        /// </summary>
        long idLggEnCours = -1;

        public ucLGG()
        {
            InitializeComponent();
            // Turns off the option the designer had switched on, because this screen saves the
            // checklist itself inside EnregistrerSaisie.
            ucSAListCheckBox1.BoutonEnregistementDispo = false;
            // The checklist calls GererCochageSA through this delegate, which keeps the laundry
            // group in step with the ticked sections.
            ucSAListCheckBox1.MethodeClickCoche = this.GererCochageSA;
            GererEtatModif(this);
            this.Text = "Section logistique et gestion générale - Typage";

            //gestion des infobulles de l'écran
            ToolTip tpinfo = new ToolTip();
            tpinfo.SetToolTip(btValider, "Enregistre les modifications en cours");
            tpinfo.SetToolTip(btAnnuler, "Annule les modifications en cours");

            // Item order must match the values of EnumTypageRest in ascending order, because
            // saving uses SelectedIndex to index Enum.GetValues. Index 0 is the empty entry, which
            // validation refuses.
            cbTypageRestau.Items.Clear();
            cbTypageRestau.Items.Add("");
            cbTypageRestau.Items.Add("Totalement internalisée");
            cbTypageRestau.Items.Add("Totalement sous-traitée (gestion, production" +
                " et distribution en salle et aux services)");
            cbTypageRestau.Items.Add("Partiellement sous-traitée (une partie du processus est sous-traité)");
            cbTypageRestau.Items.Add("Groupement");
            cbTypageRestau.Text = "";

            // Same index-to-enum rule as the restauration combo, applied to EnumTypageBlanc.
            cbTypageBlanch.Items.Clear();
            cbTypageBlanch.Items.Add("");
            cbTypageBlanch.Items.Add("Totalement internalisée");
            cbTypageBlanch.Items.Add("Totalement sous-traitée (gestion, production" +
                " et distribution aux services y compris lingerie)");
            cbTypageBlanch.Items.Add("Partiellement sous-traitée (une partie du processus est sous-traité)");
            cbTypageBlanch.Items.Add("Groupement");
            cbTypageBlanch.Text = "";
            // Filling the controls above must not leave the new screen marked as modified.
            Etat.ModifEnCours = false;
        }

        private void ucLGG_Load(object sender, EventArgs e)
        {
            // Loading comes first, so the list view height read below reflects the loaded
            // sections.
            ChargerEcran();
            //on forcer la réecriture pour éviter un effet de bord
            this.ucSAListCheckBox1.Height = this.ucSAListCheckBox1.ListeViewSAPublic.Height + 200;
            // Keeps the panel's X and places it under the list. With a 400-high list view, Y
            // becomes 540 when TexteWindowsSup100 is set and 520 otherwise.
            if (this.TexteWindowsSup100)
            {
                this.panelSousEcran.Location = new System.Drawing.Point(this.panelSousEcran.Location.X, this.ucSAListCheckBox1.ListeViewSAPublic.Height + 140);
            } 
            else
            {
                this.panelSousEcran.Location = new System.Drawing.Point(this.panelSousEcran.Location.X, this.ucSAListCheckBox1.ListeViewSAPublic.Height + 120);
            }
            
            // Loading sets control values, so the screen is marked unmodified afterwards.
            Etat.ModifEnCours = false;
        }

        public override void ChargerEcran()
        {
            try
            {
                this.ucSAListCheckBox1.ChargerEcran();
                // With no establishment only the checklist reloads, and the typing controls keep
                // whatever they showed.
                if (Etat.Etablissement != null)
                { 
                    // Defaults are applied first, so an establishment with no stored record shows
                    // them instead of the previous screen's values.
                    rbRestauration.Checked = true;
                    rbRestaurationAutre.Checked = false;
                    cbTypageRestau.Text = "";
                    cbTypageBlanch.Text = "";
                    rbSectionsAdmin.Checked = true;
                    rbSectionsDirection.Checked = false;
                    rbService.Checked = true;
                    rbServiceHorsGarage.Checked = false;

                    // The result can be null, and the block below runs only when a record exists.
                    _lgg = _lggSrv.ObtenirLGG_Typage(Etat.Etablissement.Id);
                    if (_lgg != null)
                    {
                        // If Rest matches neither value, both restauration radio buttons end
                        // unchecked.
                        rbRestauration.Checked = _lgg.Rest == LGG_Typage.EnumDecoupageRestau.Rest;
                        rbRestaurationAutre.Checked = _lgg.Rest == LGG_Typage.EnumDecoupageRestau.AutreRest;

                        // The combos are positioned from stored labels, while saving reads only
                        // SelectedIndex.
                        PositionneListeParLibelle(cbTypageRestau, _lgg.TypageRestaurationLibelle);
                        PositionneListeParLibelle(cbTypageBlanch, _lgg.TypageBlanchisserieLibelle); 
                        rbSectionsAdmin.Checked = _lgg.ServiceAdmin == LGG_Typage.EnumServiceAdmin.Admin;
                        rbSectionsDirection.Checked = _lgg.ServiceAdmin == LGG_Typage.EnumServiceAdmin.Direction;
                        rbService.Checked = _lgg.ServiceHospit == LGG_Typage.EnumServiceHospit.Hospit;
                        rbServiceHorsGarage.Checked = _lgg.ServiceHospit == LGG_Typage.EnumServiceHospit.HospitGarage;
                        idLggEnCours = _lgg.Id;
                    }
                }
            }
            catch (System.Exception e)
            {
                // A load failure goes to TraiterErreur instead of propagating to the Load handler.
                TraiterErreur(e);
            }

        }

        public override bool EnregistrerSaisie()
        {
            try
            {
                // The section checklist is saved only once the typing is valid, so a refused
                // typing leaves the stored sections as they were.
                if (VerifierSaisie())
                {
                    // The checklist is written before the typing record, so an exception from the
                    // service call further down comes after the checklist save.
                    this.ucSAListCheckBox1.EnregistrerSaisie();
                    _lgg = new LGG_Typage();
                    // Requires Etat.Etablissement to be set, because it is dereferenced without a
                    // check.
                    _lgg.IdEtab = Etat.Etablissement.Id;
                    // Keeps the id read at load time or given by the last save, -1 when nothing has
                    // been saved yet for this establishment, so the service can tell an insert from
                    // an update.
                    _lgg.Id = this.idLggEnCours;
                    // If neither button is checked, Rest keeps the value a new LGG_Typage starts
                    // with.
                    if (rbRestauration.Checked == true)
                    {
                        _lgg.Rest = LGG_Typage.EnumDecoupageRestau.Rest;
                    }
                    if (rbRestaurationAutre.Checked == true)
                    {
                        _lgg.Rest = LGG_Typage.EnumDecoupageRestau.AutreRest;
                    }

                    LGG_Typage.EnumTypageRest[] valuesRest = (LGG_Typage.EnumTypageRest[])Enum.GetValues(typeof(LGG_Typage.EnumTypageRest));
                    // For example, choosing "Groupement" gives index 4, which stores the fifth
                    // EnumTypageRest value in ascending order.
                    _lgg.TypageRestau = valuesRest[this.cbTypageRestau.SelectedIndex];

                    LGG_Typage.EnumTypageBlanc[] valuesBlanc = (LGG_Typage.EnumTypageBlanc[])Enum.GetValues(typeof(LGG_Typage.EnumTypageBlanc));
                    // When laundry is not ticked, GererCochageSA has reset this combo to index 0,
                    // so the lowest EnumTypageBlanc value is stored.
                    _lgg.TypageBlanch = valuesBlanc[this.cbTypageBlanch.SelectedIndex];
                    if (rbSectionsAdmin.Checked == true)
                    {
                        _lgg.ServiceAdmin = LGG_Typage.EnumServiceAdmin.Admin;
                    }
                    if (rbSectionsDirection.Checked == true)
                    {
                        _lgg.ServiceAdmin = LGG_Typage.EnumServiceAdmin.Direction;
                    }

                    if (rbService.Checked == true)
                    {
                        _lgg.ServiceHospit = LGG_Typage.EnumServiceHospit.Hospit;
                    }
                    if (rbServiceHorsGarage.Checked == true)
                    {
                        _lgg.ServiceHospit = LGG_Typage.EnumServiceHospit.HospitGarage;
                    }

                    // An Id of -1 marks a first save. The new id is then read with
                    // DerniereSequence and kept in idLggEnCours, so the next save updates that
                    // record.
                    _lggSrv.Enregistrer(_lgg);
                    //si mode ajout on met à jour l'id
                    if (_lgg.Id == -1)
                    {
                        _lgg.Id = _lggSrv.DerniereSequence();
                    }
                    idLggEnCours = _lgg.Id;
                    Etat.ModifEnCours = false;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                // Wraps any failure with the method name and rethrows, and btValider_Click shows
                // it.
                throw new ArcanhException(ex, "EnregistrerSaisie");
            }
        }

        public override bool VerifierSaisie()
        {
            try
            {
                // Rejects both the empty entry (0) and no selection (-1), so restauration typing
                // is always required.
                if (cbTypageRestau.SelectedIndex < 1)
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip("", "Le choix du typage pour la « Restauration » est obligatoire", cbTypageRestau);
                    return false;
                }
                // Laundry typing is required only when GererCochageSA has found the 9314 section
                // ticked.
                if (_blanchisserieCoche)
                {
                    if (cbTypageBlanch.SelectedIndex < 1)
                    {
                        Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip("", "Le choix du typage pour la « Blanchisserie » est obligatoire", cbTypageBlanch); ;
                        return false;

                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                throw new ArcanhException(ex, "VerifierSaisie");
            }
        }

        private void btValider_Click(object sender, EventArgs e)
        {
            try
            {
                // A false result means validation failed and has already shown its message, so
                // nothing more is done.
                if (this.EnregistrerSaisie())
                {
                    Etat.ModifEnCours = false;
                    // The confirmation is anchored on the label placed beside the buttons.
                    MessageEnc.MesssageToolTip("", "Données enregistrées avec succès", lblInfoBulle);
                }
            }
            catch (System.Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btAnnuler_Click(object sender, EventArgs e)
        {
            try
            {
                //on remet les données
                if (Etat.Etablissement != null)
                {
                    // Reloading from the service discards unsaved edits. Without an establishment,
                    // cancel does nothing.
                    ChargerEcran();
                    Etat.ModifEnCours = false;
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void GererCochageSA()
        {
            // The flag is recomputed from every ticked item on each call, so unticking 9314 clears
            // it.
            this._blanchisserieCoche = false;
            foreach (ListViewItem itemBoucle in this.ucSAListCheckBox1.ListeViewSAPublic.CheckedItems)
            {
                // The match is exact, so an item text with extra spaces does not count.
                if (itemBoucle.Text == "9314")
                {
                    this._blanchisserieCoche = true;
                }
            }
            gbBlanchisserie.Enabled = this._blanchisserieCoche;
            if (!this._blanchisserieCoche)
            {
                // Returns to the empty entry so that a hidden choice is not saved.
                // EnregistrerSaisie then stores the first EnumTypageBlanc value.
                cbTypageBlanch.SelectedIndex = 0;
            }
        }
    }
}
