/*
 * Exercises ArcanhBase screens in real forms against the temporary database from
 * AvecBaseTemporaire, with establishment Id 1. The "Etat" collection keeps these tests from
 * running alongside others that share the static Etat. The screens covered are the section check
 * list, with its coche callback and the Etat.ModifEnCours flag, and the choice of message box by
 * exception type. Also covered are the old-to-new correspondence control, which gets its new codes
 * before loading, and the data-file switching of frmPrincipale. That last test runs through
 * FenetrePrincipale, a MarshalByRefObject, so it can be driven inside
 * DemarrageTests.DansLeProgramme.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Domaine.Utils;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Ecrans d'ArcanhBase (004), sous Xvfb : liste à cocher des sections, correspondance des
    /// sections, affichage des erreurs, changement de fichier de données de la fenêtre principale.
    /// Base temporaire, établissement courant Id 1.
    /// </summary>
    [Collection("Etat")]
    public class EcransBaseTests : AvecBaseTemporaire
    {
        /// <summary>
        /// Returns the text of each item in the order the collection enumerates them, so assertions
        /// compare the order shown on screen as well as the content. Each element is cast to
        /// ListViewItem.
        /// </summary>
        static List<string> Codes(System.Collections.IEnumerable elements)
        {
            List<string> codes = new List<string>();
            foreach (ListViewItem element in elements)
            {
                codes.Add(element.Text);
            }
            return codes;
        }

        [Fact]
        public void ListeACocher_CodesOfficielsCochesSelonLaBase_NouvelleCocheEnregistree()
        {
            // Section 9363 is stored before the list is built, so loading must find it checked
            // and, with TrierSelectionEnPremier, list it first.
            SABAseSrv lmSrv = new SABAseSrv(SABase.enumTypeSA.LM);
            lmSrv.Enregistrer(new SABase("9363", "", "") { IdEtab = 1 });
            int appelsCoche = 0;
            ucSAListCheckBox liste = new ucSAListCheckBox(SABase.enumTypeSA.LM, "Logistique médicale    ");
            liste.TrierSelectionEnPremier = true;
            liste.MethodeClickCoche = delegate { appelsCoche++; };

            using (Form fenetre = new Form())
            {
                fenetre.Controls.Add(liste);
                fenetre.Show();
                ListView lvSA = liste.ListeViewSAPublic;
                // The stored code comes first and the others follow: 9363, then 9361, 9362, 9364.
                // Loading checks 9363 once through the callback (appelsCoche 1) without raising
                // ModifEnCours.
                Assert.Equal(new[] { "9363", "9361", "9362", "9364" }, Codes(lvSA.Items));
                Assert.Equal(new[] { "9363" }, Codes(lvSA.CheckedItems));
                Assert.Equal(1, appelsCoche);
                Assert.False(Etat.ModifEnCours);

                // Item 1 is 9361. Checking it by hand runs the callback a second time and sets
                // ModifEnCours, which EnregistrerSaisie clears again.
                lvSA.Items[1].Checked = true;
                Assert.Equal(2, appelsCoche);
                Assert.True(Etat.ModifEnCours);
                Assert.True(liste.EnregistrerSaisie());
                Assert.False(Etat.ModifEnCours);
            }
            // Read back through the service after the form is gone, the stored codes are 9361 then
            // 9363.
            Assert.Equal(new[] { "9361", "9363" }, lmSrv.ObtenirLesSA().ConvertAll(delegate(SABase sa) { return sa.CodeSASaisi; }));
        }

        [Fact]
        public void Erreurs_InformationMontreeEnInformation_AutreEnErreur()
        {
            // ObtenirBoiteMessage returns a delegate, and its method name shows which box is used.
            // An ArcanhInfoException gets MessageInfo, and an ArcanhException wrapping an
            // IOException gets MessageError.
            Assert.Equal("MessageInfo", cadreBase.ObtenirBoiteMessage(new ArcanhInfoException("Transmission réussie", "Information")).Method.Name);
            Assert.Equal("MessageError", cadreBase.ObtenirBoiteMessage(new ArcanhException(new IOException("Fichier verrouillé"), "EnregistrerSaisie")).Method.Name);
        }

        /// <summary>
        /// Comme l'écran de l'exécutable : il remplit les nouveaux codes avant le chargement de la base.
        /// </summary>
        class ucCorrespEssai : ucCorrespSABase
        {
            public override void ChargerEcran()
            {
                // The new codes are filled in before base.ChargerEcran, because the base load is
                // what matches the old codes against them.
                ListeNouveauCodesSA = new List<SABase> { new SABase("9301", "12", "Médecine interne"), new SABase("9327", "171", "Plateau moteur") };
                base.ChargerEcran();
            }
        }

        [Fact]
        public void CorrespondanceJamaisAffichee_AncienCodeSansNouveauCodeEnErreur()
        {
            TranscodageSrv transcodage = new TranscodageSrv();
            // Two old codes are stored, but only 930101 gets a correspondence, so 9329909 is the
            // one left unmatched.
            transcodage.InitialisationTable_ANCIEN_CODESA(new List<SABase>
            {
                new SABase("930101", "", "Médecine A") { TypeSA = SABase.enumTypeSA.SAC_MCO },
                new SABase("9329909", "", "Plateau") { TypeSA = SABase.enumTypeSA.SAMTPlateaux }
            });
            transcodage.EnregistrerCorrespAANA(new List<CorrespAANA> { new CorrespAANA { CodeAncien = "930101", CodeNouveau = "930112" } });

            List<CorrespAANA> paires = new List<CorrespAANA>();
            // ControlerCorrespSaisie is called on a screen that was never shown. It fills paires
            // through the ref argument and returns its errors in a DataSet.
            DataSet resultat = new ucCorrespEssai().ControlerCorrespSaisie(ref paires);

            DataRowCollection erreurs = resultat.Tables["ERREUR"].Rows;
            Assert.Equal(1, erreurs.Count);
            // The unmatched old code is reported as "code - libellé". The matched one becomes a
            // pair whose new label comes from ListeNouveauCodesSA: 930112 is root 9301 with suffix
            // 12, hence "Médecine interne".
            Assert.Equal("9329909 - Plateau", erreurs[0]["Erreur"]);
            CorrespAANA paire = Assert.Single(paires);
            Assert.Equal("930101", paire.CodeAncien);
            Assert.Equal("Médecine A", paire.LibelleAncien);
            Assert.Equal("930112", paire.CodeNouveau);
            Assert.Equal("Médecine interne", paire.LibelleNouveau);
        }
        /// <summary>
        /// La fenêtre principale (jamais affichée) et ce qu'il faut pour observer ses changements de
        /// base, dans le domaine d'application où elle est construite.
        /// </summary>
        public class FenetrePrincipale : MarshalByRefObject
        {
            readonly frmPrincipale _fenetre;

            public FenetrePrincipale()
            {
                // The marker "base de départ" is written into the current base before the window
                // exists, so later reads can tell which content is loaded.
                new ParamSrv().Enregistrer_FinessEtabCourant("base de départ");
                _fenetre = new frmPrincipale("<Menus/>", delegate { return true; }, null);
            }

            public string FichierEnCours { get { return Etat.Ficher_BDD_Arcanh; } }

            public string Marque { get { return new ParamSrv().Obtenir_FinessEtabCourant(); } }

            public string Ini(string cle)
            {
                // Reads the INI file from disk on each call, so it sees what BasculerBase has just
                // written.
                return new FichierIni(Etat.CheminTravailArcanh + Etat.Nom_Fic_INI).GetSetting("CONFIG", cle);
            }

            /// <summary>
            /// Marque écrite dans un autre fichier de données (créé s'il manque), ou lue quand marque est null.
            /// </summary>
            public string MarqueDe(string fichier, string marque)
            {
                // Etat.BaseArcanh is swapped for a base on the other file, then put back. Marque
                // reads through Etat.BaseArcanh, so the read must come before the close and the
                // restore. CreationBase makes the file when it is missing.
                GestionBase baseEnCours = Etat.BaseArcanh;
                Etat.BaseArcanh = new GestionBase(new FileInfo(fichier));
                Etat.BaseArcanh.CreationBase();
                if (marque != null) new ParamSrv().Enregistrer_FinessEtabCourant(marque);
                string lue = Marque;
                Etat.BaseArcanh.FermetureBase();
                Etat.BaseArcanh = baseEnCours;
                return lue;
            }

            public void BasculerBase(string fichier, frmPrincipale.EnummodeBasculeBDD mode)
            {
                _fenetre.BasculerBase(fichier, mode);
            }
        }

        [Fact]
        public void BasculerBase_OuvrirDeplacerImporter_IniEtBaseSuivent()
        {
            // The whole scenario runs inside the program through DemarrageTests.DansLeProgramme,
            // which hands in a FenetrePrincipale.
            DemarrageTests.DansLeProgramme(delegate(FenetrePrincipale fenetre)
            {
                string depart = fenetre.FichierEnCours;
                string autre = _rep + "autre.db";
                string deplacee = _rep + "deplacee.db";
                // The other file is created and marked "autre base" before any switch, so each
                // step can tell which content is loaded.
                fenetre.MarqueDe(autre, "autre base");

                // BASE_EXISTANTE opens the other file. The INI points to it with SAVE_PERSO set to
                // OUI, its marker is read, and the departure file is left in place.
                fenetre.BasculerBase(autre, frmPrincipale.EnummodeBasculeBDD.BASE_EXISTANTE);
                Assert.Equal(autre, fenetre.Ini("DONNEES_ARCANH"));
                Assert.Equal("OUI", fenetre.Ini("SAVE_PERSO"));
                Assert.Equal("autre base", fenetre.Marque);
                Assert.True(File.Exists(depart));

                // DEPLACEMENT moves the current content to a new file. The INI and the current
                // file both follow it, the marker stays "autre base", and the file it came from
                // still exists.
                fenetre.BasculerBase(deplacee, frmPrincipale.EnummodeBasculeBDD.DEPLACEMENT);
                Assert.Equal(deplacee, fenetre.Ini("DONNEES_ARCANH"));
                Assert.Equal(deplacee, fenetre.FichierEnCours);
                Assert.Equal("autre base", fenetre.Marque);
                Assert.True(File.Exists(autre));

                // IMPORT keeps the current file and the INI on deplacee but loads the departure
                // content, so the marker becomes "base de départ". The content it replaced is kept
                // in deplacee + "backup", which still reads "autre base".
                fenetre.BasculerBase(depart, frmPrincipale.EnummodeBasculeBDD.IMPORT);
                Assert.Equal(deplacee, fenetre.Ini("DONNEES_ARCANH"));
                Assert.Equal(deplacee, fenetre.FichierEnCours);
                Assert.Equal("base de départ", fenetre.Marque);
                Assert.Equal("autre base", fenetre.MarqueDe(deplacee + "backup", null));
            });
        }
    }
}
