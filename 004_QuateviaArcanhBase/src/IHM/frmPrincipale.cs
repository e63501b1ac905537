/*
 * Runs the main window: a menu tree on the left is built from XML, and the panel on the right
 * shows one screen at a time for the selected node. The constructor refuses a database newer than
 * the program and takes the single-user lock. Load then runs the start routine, fills the tree,
 * selects the first node and starts an update check on a pool thread. BeforeSelect settles pending
 * edits, AfterSelect asks ObtenirEcran for a screen and installs it through CadreCourant. Closing
 * releases the lock and the database, and BasculerBase repeats the lock, start and screen loading
 * for another database file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.Reflection;
using Quatevia.ArcanhBase.Common;
using System.Diagnostics;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Service;

namespace Quatevia.ArcanhBase.IHM
{
    public partial class frmPrincipale : frmBase
    {
        PatcheurBaseSrv _patcheur;
        /// <summary>
        /// Start routine, invoked from Load and again by BasculerBase, where a false result counts
        /// as a failed start; it stays null when another user holds the lock.
        /// </summary>
        RoutineInitBase _eventInitEtPatch;
        /// <summary>
        /// Menu description as XML text; it stays null when another user holds the lock, and Load
        /// then builds no tree.
        /// </summary>
        string _menuXML;
        ParamSrv _srvParam;
        /// <summary>
        /// One shared instance, handed out for every node that needs an establishment; the
        /// CadreCourant setter never disposes it, so it can be shown again and again.
        /// </summary>
        ucMessage _cadreInaccessible = new ucMessage("Impossible d'accéder à cette rubrique, vous devez sélectionner un établissement courant");
        ucMessage _cadreEtapeKo = new ucMessage("Impossible d'accéder à cette rubrique, votre établissement n'est pas concerné");
        /// <summary>
        /// Version text kept so that SelectionEtablissement can rebuild the title each time the
        /// establishment changes.
        /// </summary>
        public string VersionAfficheeTitre = "";
        /// <summary>
        /// The shown screen is the first child of pnContenu; the getter yields null when the panel
        /// is empty or when that child is not a cadreBase.
        /// </summary>
        public cadreBase CadreCourant
        {
            get
            {
                if (pnContenu.Controls.Count > 0)
                {
                    return pnContenu.Controls[0] as cadreBase;
                }
                return null;
            }
            set
            {
                cadreBase ancien = CadreCourant;
                pnContenu.Controls.Clear();
                // L'écran remplacé est libéré, sauf le cadre inaccessible que la fenêtre réutilise.
                if (ancien != null && ancien != _cadreInaccessible)
                    ancien.Dispose();
                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    // Setting Parent adds the screen to pnContenu.Controls, which makes it the
                    // Controls[0] that the getter reads back.
                    value.Parent = pnContenu;
                }
            }
        }
        
        /// <summary>
        /// The order matters: the version check comes before the lock, and the init routine,
        /// patcher and menu are stored only once the lock is held, so a refused start leaves them
        /// null.
        /// </summary>
        public frmPrincipale(string menuXML, RoutineInitBase eventInit, PatcheurBaseSrv Patcheur)
        {
            InitializeComponent();
            _srvParam = new ParamSrv();

            try
            {
                Icon = Etat.IconeApplication;
                VersionAfficheeTitre = Etat.VersionProduit;
                Text = Etat.NomProduit + " v " + VersionAfficheeTitre;
                menuItem6.Text = "Nouveautés " + Etat.Annee;

                // Overrides the designer's width of 248 for the tree panel.
                spSplitter.SplitterDistance = 282;

                // The culture is cloned because the current one's NumberFormat can be read-only;
                // forcing a dot means 12.5 is written and parsed as 12.5, not 12,5, whatever the
                // regional settings.
                var ci = (CultureInfo)Application.CurrentCulture.Clone();
                ci.NumberFormat.NumberDecimalSeparator = ".";
                Application.CurrentCulture = ci;

                // on vérifie que la version de la base de données est la même que la version du logiciel
                string versionBaseDonnees = _srvParam.ObtenirVersionLogiciel();
                Version versionBase;
                Version versionAssembly = Assembly.GetEntryAssembly().GetName().Version;
                // si la version de la base est > à la version d'assembly, un message s'affiche et l'application est fermée.
                if (Version.TryParse(versionBaseDonnees, out versionBase) && versionBase > versionAssembly)
                {
                    string message = "La version de vos données est plus récente que la version du logiciel. Vous devez installer la dernière version du logiciel pour continuer.\n" +
                                     "Version de la base de données : " + versionBase.ToString() + "\n" +
                                     "Version du logiciel : " + versionAssembly.ToString();
                    MessageEnc.MessageError("Problème de version du logiciel", message);

                    // The constructor stops here, so the lock below is not taken for a form
                    // that goes away.
                    Close();
                    return;
                }

                // Passing true allows the Ctrl+Shift override described in GererVerrouUtilisateur;
                // a refused lock sets Etat.ConflitUtilisateur and closes the form.
                GererVerrouUtilisateur(true);

                if (!Etat.ConflitUtilisateur)
                {
                    _eventInitEtPatch = eventInit;
                    _patcheur = Patcheur;
                    _menuXML = menuXML;
                }
            }
            catch (Exception ex)
            {
                // Any failure in the checks above closes the window after the message.
                AfficherErreur(ex);
                Close();
            }
        }

        private void frmPrincipale_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Runs before the tree is built, so the accessibility icons computed while filling
                // it see the establishment the routine restored.
                LancerInitEtPatch();
                // The title shows the establishment that the start picked again.
                SelectionEtablissement(false);

                Cursor.Current = Cursors.WaitCursor;
               
                if (_menuXML != null)
                {

                    var xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(_menuXML);
                    // Each Menu element the XPath query returns becomes a root node, and its child
                    // elements are added below it by RemplirChildNodes.
                    RemplirTreeview(xmlDoc.SelectNodes("descendant::Menu"), null);
                    trvMenu.ExpandAll();

                    this.BringToFront();
                    Activate();

                    // Switched on only after the tree is filled; from here trvMenu_DrawNode paints
                    // every label.
                    trvMenu.DrawMode = TreeViewDrawMode.OwnerDrawText;

                    // Selecting the first node fires BeforeSelect and AfterSelect, which shows its
                    // screen; with an empty menu Nodes[0] throws and the catch below reports it.
                    trvMenu.SelectedNode = trvMenu.Nodes[0];

                    // The version check runs on a pool thread so a slow or unreachable server does
                    // not hold up the window; the MessageBox and Close() it may call are passed to
                    // the UI thread.
                    var fen = new System.Threading.Tasks.Task(ControlerVersionDispo);
                    fen.Start();
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The routine's boolean result is ignored here, unlike in BasculerBase.
        /// </summary>
        private void LancerInitEtPatch()
        {   
            _eventInitEtPatch.Invoke();
        }
        /// <summary>
        /// Asks only when a screen is shown and Etat.ModifEnCours is set; Cancel keeps the
        /// application open with the edits intact.
        /// </summary>
        private void frmPrincipale_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CadreCourant != null && Etat.ModifEnCours)
            {
                if (MessageEnc.MessageAskCancel("Fermeture de l'application", "Des modifications en cours n'ont pas été validées.\nVoulez-vous réellement quitter l'application ?") == DialogResult.Cancel)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// On a conflict the stored user is another person's, so it is left untouched; the database
        /// is closed in every case.
        /// </summary>
        private void frmPrincipale_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!Etat.ConflitUtilisateur)
            {
                _srvParam.EnregistrerUtilEnCours("");                
            }

            Etat.BaseArcanh.FermetureBase();
        }

        /// <summary>
        /// Each XML node must carry both "nom" and "control" attributes; a missing one throws,
        /// TraiterErreur reports it and the remaining nodes are not added. The Tag keeps the
        /// control type name, and an empty one marks a group node.
        /// </summary>
        private void RemplirTreeview(XmlNodeList xmlNodeList, TreeNode node)
        {
            try
            {
                foreach (XmlNode childNode in xmlNodeList)
                {
                    node = new TreeNode();
                    node.Text = childNode.Attributes["nom"].Value + "    ";
                    node.Tag = childNode.Attributes["control"].Value;
                    if (childNode.HasChildNodes)
                    {
                        RemplirChildNodes(childNode.ChildNodes, node);
                    }
                    trvMenu.Nodes.Add(node);
                }
                // Icons are set only once every root and its children exist, because the walk
                // reads the whole tree.
                GererAffichageMenu();
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }
        /// <summary>
        /// Walks three levels of the tree and sets each node's icons: a node counts as accessible
        /// when ObtenirEcran gives a screen that is not a ucMessage. A parent is accessible when
        /// any child is; a second-level node with no accessible child falls back to its own screen.
        /// Example: a root with child A (whose child A1 opens a real screen) and child B (no
        /// children, no establishment) gives A1 and A accessible, B greyed, and the root accessible
        /// through A.
        /// </summary>
        public void GererAffichageMenu()
        {
            try
            {
                foreach (TreeNode noeud1 in trvMenu.Nodes)
                {
                    cadreBase ecran = null;
                    if (noeud1.Nodes.Count > 0)
                    {
                        bool modifAccessible1 = false;
                        foreach (TreeNode noeud2 in noeud1.Nodes)
                        {
                            bool modifAccessible2 = false;
                            foreach (TreeNode noeud3 in noeud2.Nodes)
                            {                                
                                ecran = ObtenirEcran(noeud3);  //recupere sous forme d'user control la rubrique liée au noeud
                                // _cadreInaccessible is itself a ucMessage, so a missing
                                // establishment greys the node just like an explicit refusal
                                // message.
                                if (ecran == null || ecran.GetType() == typeof(ucMessage))
                                    GererImageMenu(noeud3, false);
                                else
                                {                                    
                                    GererImageMenu(noeud3, true);
                                    modifAccessible2 = true;
                                }
                            }
                            if (modifAccessible2)
                            {
                                GererImageMenu(noeud2, true);
                                modifAccessible1 = true;
                            }
                            else
                            {
                                ecran = ObtenirEcran(noeud2);
                                if (ecran == null || ecran.GetType() == typeof(ucMessage))
                                    GererImageMenu(noeud2, false);
                                else
                                {
                                    GererImageMenu(noeud2, true);
                                    modifAccessible1 = true;
                                }
                            }
                        }

                        GererImageMenu(noeud1, modifAccessible1);

                    }
                    else
                    {
                        ecran = ObtenirEcran(noeud1);
                        // A root with no children is judged on its own screen alone.
                        GererImageMenu(noeud1, ecran != null && ecran.GetType() != typeof(ucMessage));
                    }
                }
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }
        /// <summary>
        /// Recursion has no depth limit; the index returned by Add points at the node just
        /// inserted, so its XML children land under it.
        /// </summary>
        private void RemplirChildNodes(XmlNodeList xmlNodeList, TreeNode node)
        {
            foreach (XmlNode childNode in xmlNodeList)
            {
                TreeNode childTreeNode = new TreeNode();
                childTreeNode.Text = childNode.Attributes["nom"].Value + "    ";
                childTreeNode.Tag = childNode.Attributes["control"].Value;
                var index = node.Nodes.Add(childTreeNode);
                if (childNode.HasChildNodes)
                    RemplirChildNodes(childNode.ChildNodes, node.Nodes[index]);
            }
        }

        /// <summary>
        /// Indices point into ilImagesArbre: an accessible node shows image 0 and image 1 when
        /// selected, an inaccessible one shows image 2 in both states.
        /// </summary>
        private void GererImageMenu(TreeNode node, bool accessible)
        {
            if (accessible)
            {
                node.ImageIndex = 0;
                node.SelectedImageIndex = 1;
            }
            else
            {
                node.ImageIndex = 2;
                node.SelectedImageIndex = 2;
            }
        }

        #region EVENTS MENU [ BeforeSelect - AfterSelect]

        /// <summary>
        /// Yes saves through the current screen, and a failed save cancels the selection so the
        /// user stays on the unsaved screen; No discards the edits and lets the move go on.
        /// </summary>
        private void trvMenu_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                if (CadreCourant != null && Etat.ModifEnCours)
                {
                    if (MessageEnc.MessageAsk("Information", "Voulez vous enregistrer les dernières modifications ?"))
                    {
                        if (!CadreCourant.EnregistrerSaisie())
                            e.Cancel = true;
                    }
                    else
                        CadreCourant.AnnulerSaisie();
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex, "Erreur sur la sélection du menu (BeforeSelect) : " + ex.Message);
            }
        }

        /// <summary>
        /// A group node (empty Tag) redirects to its first child when that child has a Tag, which
        /// fires this handler again for the child; any other node's screen replaces the current
        /// one, disposing the previous screen.
        /// </summary>
        private void trvMenu_AfterSelect(object sender, TreeViewEventArgs e)
        {
            cadreBase ecran = null;
            try
            {
                var etablissement = Etat.Etablissement;

                if (e.Node == null) return;

                string tag = e.Node.Tag.ToString();

                // Called for group nodes too; for an empty Tag it returns null, and that value is
                // not used in the group branch.
                ecran = ObtenirEcran(e.Node);     

                if (string.IsNullOrEmpty(tag))
                {
                    if (!string.IsNullOrEmpty(e.Node.Nodes[0].Tag.ToString()))
                        trvMenu.SelectedNode = e.Node.Nodes[0];
                }
                else
                {
                    CadreCourant = ecran;
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex, "Erreur sur la sélection du menu (AfterSelect) : " + ex.Message);
            }
        }

        /// <summary>
        /// Turns a node's Tag into the screen to show: the screens named in the switch below are
        /// built here, other type names are created by reflection from the entry assembly, and each
        /// rule first needs a current establishment. Returns null only for an empty Tag.
        /// </summary>
        private cadreBase ObtenirEcran(TreeNode noeud)
        {
            cadreBase ecran = null;

            bool etablissementSelectionne = Etat.Etablissement != null;   //si l'établissement est déjà sélectionné, on accède directement à la rubrique

            string tag = noeud.Tag.ToString();
            if (!string.IsNullOrEmpty(tag))
            {

                Control rubriqueEpmsi = null;  //contient la rubrique ePmsi
                // Tags without "ArcanhBase" are instantiated by type name; CreateInstance yields
                // null when the entry assembly has no such type, which the default case turns into
                // the inaccessible screen.
                if (tag.IndexOf("ArcanhBase") < 0)   //si le menu contient ePmsi
                {
                    rubriqueEpmsi = (Control)Assembly.GetEntryAssembly().CreateInstance(tag);
                }

                switch (tag)
                {
                    case "Quatevia.ArcanhBase.IHM.ucLogistMedicale":
                        // These six screens are built here from the Tag; the list screens receive
                        // the node label as their title.
                        ecran = ((!etablissementSelectionne) ? _cadreInaccessible : new ucSAListCheckBox(SABase.enumTypeSA.LM, noeud.Text));
                        break;
                    case "Quatevia.ArcanhBase.IHM.ucActSubs":
                        ecran = ((!etablissementSelectionne) ? _cadreInaccessible : new ucSAListCheckBox(SABase.enumTypeSA.ActSubs, noeud.Text));
                        break;
                    case "Quatevia.ArcanhBase.IHM.ucStructure":
                        ecran = ((!etablissementSelectionne) ? _cadreInaccessible : new ucSAListCheckBox(SABase.enumTypeSA.Structure, noeud.Text));
                        break;
                    case "Quatevia.ArcanhBase.IHM.ucBudgetsAnnexes":
                        ecran = ((!etablissementSelectionne) ? _cadreInaccessible : new ucSAListCheckBox(SABase.enumTypeSA.BudgetsAnnexes, noeud.Text));
                        break;
                    case "Quatevia.ArcanhBase.IHM.ucCorrespSABase":
                        ecran = ((!etablissementSelectionne) ? _cadreInaccessible : new ucCorrespSABase());
                        break;
                    case "Quatevia.ArcanhBase.IHM.ucConsultSoinsExt":
                        ecran = ((!etablissementSelectionne) ? _cadreInaccessible : new ucSAListCheckBox(SABase.enumTypeSA.Consult, noeud.Text));
                        break;
                    case "Quatevia.Arcanh.ucSAC_MCO":
                    case "Quatevia.Arcanh.ucActSpe_SMUR":
                        // Only a true MCO flag on the establishment opens these screens; otherwise
                        // a refusal message is shown, which GererAffichageMenu greys out.
                        if (!etablissementSelectionne)
                            ecran = _cadreInaccessible;
                        else if(Etat.Etablissement.SanitaireMCO == true)
                            ecran = (cadreBase)rubriqueEpmsi;
                        else
                            ecran = new ucMessage("Cette rubrique est accessible que pour les établissements avec « Activité sanitaire MCO » paramétré");
                        break;
                    case "Quatevia.Arcanh.ucActivitesSpecifiques_MCO":
                        // Unlike the cases above, either the MCO or the HAD flag is enough here.
                        if (!etablissementSelectionne)
                            ecran = _cadreInaccessible;
                        else if (Etat.Etablissement.SanitaireMCO == true || Etat.Etablissement.SanitaireHAD == true)
                            ecran = (cadreBase)rubriqueEpmsi;
                        else
                            ecran = new ucMessage("Cette rubrique est accessible que pour les établissements avec « Activité sanitaire MCO ou HAD » paramétré");
                        break;
                    case "Quatevia.Arcanh.ucSAC_SSR":
                    case "Quatevia.Arcanh.ucSAMTPlateaux":                        
                        if (!etablissementSelectionne)
                            ecran = _cadreInaccessible;
                        else if (Etat.Etablissement.SanitaireSSR == true)
                            ecran = (cadreBase)rubriqueEpmsi;
                        else
                            ecran = new ucMessage("Cette rubrique est accessible que pour les établissements avec « Activité sanitaire SSR » paramétré");
                        break;
                    case "Quatevia.Arcanh.ucActSpe_SSR":     
                    case "Quatevia.Arcanh.ucMIG_SSR":     
                        if (!etablissementSelectionne)
                            ecran = _cadreInaccessible;
                        else if (Etat.Etablissement.SanitaireSSR == true)
                            ecran = (cadreBase)rubriqueEpmsi;
                        else
                            ecran = new ucMessage("Cette rubrique est accessible que pour les établissements avec « Activité sanitaire SSR » paramétré");
                        break;
                    case "Quatevia.Arcanh.ucSAC_PSY" :
                    case "Quatevia.Arcanh.ucActivitesSpecifiques_PSY" :
                    case "Quatevia.Arcanh.ucSAMBU_PSY" :
                    case "Quatevia.Arcanh.ucPlateaux_PSY" :
                        // All four PSY screens share one rule: the PSY flag must be true.
                        if (!etablissementSelectionne)
                            ecran = _cadreInaccessible;
                        else if (Etat.Etablissement.SanitairePSY == true)
                            ecran = (cadreBase)rubriqueEpmsi;
                        else
                            ecran = new ucMessage("Cette rubrique est accessible que pour les établissements avec « Activité sanitaire PSY » paramétré");
                        break;
                    default:
                        // With an establishment, a reflected screen opens directly; a Tag
                        // containing "ArcanhBase" that is not listed above gives the inaccessible
                        // screen, since no instance was created for it.
                        if (etablissementSelectionne)  //déjà sélectionné, accès direct à la rubrique
                            ecran = (rubriqueEpmsi != null) ? (cadreBase)rubriqueEpmsi : _cadreInaccessible;
                        else if (noeud.Tag.ToString().Contains("ucIdentification"))  //page de sélection, accès direct à la rubrique
                        {
                            // The establishment is still null here, so this call only rewrites the
                            // title, without the selection message.
                            SelectionEtablissement(true);
                            ecran = (rubriqueEpmsi != null) ? (cadreBase)rubriqueEpmsi : _cadreInaccessible; 
                        }
                        else
                            ecran = _cadreInaccessible;   //sinon, on accède au cadre inaccessible
                        break;
                }
            }

            return ecran;
        }
        
        private void trvMenu_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            
        }

        /// <summary>
        /// The focused selected node is drawn in white, all others in black. Inflate with a
        /// negative height shrinks the text box on both sides: a 28-pixel row gives an 18-pixel box
        /// starting 5 pixels down, or 22 pixels starting 3 down for labels holding a line break, so
        /// two lines fit.
        /// </summary>
        private void trvMenu_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            Brush brush = Brushes.Black;
            if (trvMenu.Focused && (trvMenu.SelectedNode == e.Node))
                brush = Brushes.White;
            if (e.Node.Text.Contains(Environment.NewLine))
                e.Graphics.DrawString(e.Node.Text, trvMenu.Font, brush, Rectangle.Inflate(e.Bounds, 0, -3));
            else
                e.Graphics.DrawString(e.Node.Text, trvMenu.Font, brush, Rectangle.Inflate(e.Bounds, 0, -5));

        }

        #endregion EVENTS MENU


        private void miAPropos_Click(object sender, EventArgs e)
        {
            frmAPropos apropos = new frmAPropos();
            apropos.ShowDialog();
        }

        private void miQuitter_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Gestion du paramerage
        private void miManuel_Click(object sender, EventArgs e)
        {
            // The PDF is looked up next to the executable and opened with its associated program;
            // nothing happens when the file is absent.
            var monFichier2 = new FileInfo(Application.ExecutablePath);
            string manuel = monFichier2.DirectoryName + "\\Manuel.pdf";
            if (File.Exists(manuel))
                Process.Start(manuel);
        }

        private void miNouveautes_Click(object sender, EventArgs e)
        {
            var monFichier2 = new FileInfo(Application.ExecutablePath);
            string nouveau = monFichier2.DirectoryName + "\\Nouveautés.pdf";
            if (File.Exists(nouveau))
                Process.Start(nouveau);
        }

        /// <summary>
        /// Public, and also called by BasculerBase to let the user correct settings after a failed
        /// start; the dialog receives this form.
        /// </summary>
        public void miParametrage_Click(object sender, EventArgs e)
        {
            try
            {
                frmParam frm = new frmParam(this, false);
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void miAccueil_Click(object sender, EventArgs e)
        {
            try
            { 
                frmAccueil frm = new frmAccueil();
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }


        /// <summary>
        /// The lock is the Windows account name stored through ParamSrv: an empty value or the same
        /// account lets the current user take it over. Another name shows a message; unless Ctrl
        /// and Shift are both held, the form closes with Etat.ConflitUtilisateur set. With both
        /// keys held, answering Yes to the warning falls through and overwrites the stored name.
        /// </summary>
        private void GererVerrouUtilisateur(bool deverouillageAutorise)
        {
            string lUserWindows = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            // Replaces the service created by the constructor, so later calls use this instance.
            _srvParam = new ParamSrv();
            string lUtlActifBase = _srvParam.ObtenirUtilEnCours();
            if (lUtlActifBase != "" && lUserWindows != lUtlActifBase)
            {
                string lMessage = "L'application est en cours de modification par un autre utilisateur : " + lUtlActifBase +
                 "\nNous vous invitons à lui demander de quitter l'application pour pouvoir continuer.\n" +
                 "\nSi toutefois le problème persiste, vous devrez contacter l'QUATEVIA et transférer le fichier de la base de données : "+Quatevia.ArcanhBase.Domaine.Etat.Ficher_BDD_Arcanh;

                MessageEnc.MessageInfo("Conflit utilisateur", lMessage);

                // Read once the information box is dismissed, so the keys must be held at that
                // moment.
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control
                && (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    if (!MessageEnc.MessageAsk("Suppression du conflit utilisateur", "ATTENTION : la suppression du conflit utilisateur est a utiliser seulement si vous avez la certitude que la personne concernée ne travaille plus sur les données du logiciel.\nSinon des incohérences et des écrasements de données pourraient survenir.\n\nEtes vous certains de vouloir continuer ?"))
                    {
                        Etat.ConflitUtilisateur = true;
                        Close();
                        return;
                    }
                }
                else
                {
                    Etat.ConflitUtilisateur = true;
                    Close();
                    return;
                }
            }
            _srvParam.EnregistrerUtilEnCours(lUserWindows);
        }

        /// <summary>
        /// Rebuilds the title from the product name, version and, when set, the establishment's
        /// identifier and name. An establishment whose year is one past Etat.Annee adds a banner,
        /// e.g. Etat.Annee N and establishment year N+1. The confirmation is delivered by throwing
        /// ArcanhInfoException, which the catch hands to AfficherErreur.
        /// </summary>
        public void SelectionEtablissement(bool AfficherMessage)
        {
            try
            {
                bool etablissementSelectionne = Etat.Etablissement != null;
                this.Text = Etat.NomProduit + " v" + VersionAfficheeTitre;
                if (etablissementSelectionne)
                {
                    this.Text += " - " + Etat.Etablissement.Finess + " " + Etat.Etablissement.RaisonSociale;

                    if (Etat.Etablissement.Annee == Etat.Annee + 1)
                    {
                        this.Text += "     ~ ~ ~ ~ ~ ~ ~ ~      ANNÉE " + Etat.Etablissement.Annee + "       ~ ~ ~ ~ ~ ~ ~ ~";
                    }

                    if (AfficherMessage)
                    {
                        throw new ArcanhInfoException("L'établissement '" + Etat.Etablissement.RaisonSociale + "' a été sélectionné en tant qu'établissement courant.", "Etablissement courant");
                    }
                }

            }
            catch (ArcanhInfoException ex1)
            {
                AfficherErreur(ex1);
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }

        }

        /// <summary>
        /// BASE_EXISTANTE opens the chosen file as it is; DEPLACEMENT copies the current file to
        /// the chosen path and uses that copy; IMPORT keeps the current path but replaces its
        /// content with the chosen file.
        /// </summary>
        public enum EnummodeBasculeBDD
        {
            BASE_EXISTANTE, DEPLACEMENT, IMPORT
        }
        /// <summary>
        /// Steps run in a fixed order: release the lock on the old database, close it so its file
        /// can be copied or deleted, move files for the chosen mode, open the new file, take the
        /// lock, rerun the start routine, reload the shown screen and only then write the settings
        /// file.
        /// </summary>
        public void BasculerBase(string nomBaseNouvelle, EnummodeBasculeBDD modeBascule)
        {
            try
            {

                //Mise à jour du fichier idoine
                FichierIni fichierIni = new FichierIni(Quatevia.ArcanhBase.Domaine.Etat.CheminTravailArcanh + Quatevia.ArcanhBase.Domaine.Etat.Nom_Fic_INI);

                string lNomBase = fichierIni.GetSetting("CONFIG", "DONNEES_ARCANH");

                ParamSrv paramSrv = new ParamSrv();
                paramSrv.EnregistrerUtilEnCours("");
                
                Etat.BaseArcanh.FermetureBase();
                
                if (modeBascule == EnummodeBasculeBDD.IMPORT)
                {
                    // For a current file "data.db" the previous content is kept as
                    // "data.dbbackup", overwriting an older backup, before the chosen file is
                    // copied in.
                    File.Copy(lNomBase, lNomBase + "backup", true);
                    File.Delete(lNomBase);
                    File.Copy(nomBaseNouvelle, lNomBase, true);

                    // From here the switch goes on with the original path, now holding the
                    // imported data.
                    nomBaseNouvelle = lNomBase;
                }
                else if (modeBascule == EnummodeBasculeBDD.DEPLACEMENT)
                {
                    File.Copy(lNomBase, nomBaseNouvelle, true);
                }


                Quatevia.ArcanhBase.Domaine.Etat.Ficher_BDD_Arcanh = nomBaseNouvelle;

                // CreationBase is called on the new GestionBase before anything reads from it.
                Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh = new GestionBase(new FileInfo(Quatevia.ArcanhBase.Domaine.Etat.Ficher_BDD_Arcanh));
                Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh.CreationBase();

                

                // Takes the lock on the new database; on a conflict the form closes and the switch
                // stops here, the settings file still naming the previous database.
                GererVerrouUtilisateur(false);
                if (Etat.ConflitUtilisateur) return;

                // One retry: a failed start opens the settings dialog and runs the routine again;
                // a second failure closes the application.
                if (_eventInitEtPatch != null)
                {
                    if (!_eventInitEtPatch.Invoke())
                    {
                        miParametrage_Click(this, new EventArgs());
                        if (!_eventInitEtPatch.Invoke())
                        {
                            MessageEnc.MessageError("Problème d'initialisation", "L'application ne peut démarrer correctement et doit se fermer.");
                            Close();
                        }
                    }
                }

                if (CadreCourant != null)
                {
                    // Replaying AfterSelect on the selected node rebuilds its screen against the
                    // new database before ChargerEcran fills it.
                    trvMenu_AfterSelect(this, new TreeViewEventArgs(trvMenu.SelectedNode));
                    CadreCourant.ChargerEcran();
                }
                SelectionEtablissement(false);

                // Reached only when every step above passed without an exception; any error leaves
                // the settings file naming the previous database.
                fichierIni.AddSetting("CONFIG", "DONNEES_ARCANH", nomBaseNouvelle);
                fichierIni.AddSetting("CONFIG", "SAVE_PERSO", "OUI");
                fichierIni.SaveSettings();
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        #endregion

        /// <summary>
        /// Contrôle si une nouvelle version du logiciel est disponible sur le serveur
        /// </summary>
        private void ControlerVersionDispo()
        {
            try
            {
                Version assemblyActuel = Assembly.GetEntryAssembly().GetName().Version;

                //première étape : récupérer la version disponible du logiciel sur le serveur
                Quatevia.ePMSI.ePmsiInfo.GetVersions obj = new Quatevia.ePMSI.ePmsiInfo.GetVersions("ertc",
                    Quatevia.ePMSI.ePmsiInfo.EnumParamEpmsi.StatutEtab.ES, Quatevia.ePMSI.ePmsiInfo.EnumParamEpmsi.ChampPMSI.MCO,
                    Quatevia.ArcanhBase.Domaine.Etat.Annee, null);

                Quatevia.ePMSI.EPOPClientConfiguration tmpConfiguration = new Quatevia.ePMSI.EPOPClientConfiguration();
                
                if (File.Exists(tmpConfiguration.FileName))
                {
                    tmpConfiguration.LoadFromFile();
                }
                else
                {
                    tmpConfiguration.ChargerAvecProxySystem();
                }

                Quatevia.ePMSI.Basket basket = new Quatevia.ePMSI.Basket(string.Empty);
                if (tmpConfiguration.DirectConnect)
                {
                    basket.Connect(tmpConfiguration.EpmsiURL, tmpConfiguration.EpmsiUser, tmpConfiguration.EpmsiPassword, tmpConfiguration.UseProxy, tmpConfiguration.ProxyHost, tmpConfiguration.ProxyPort, tmpConfiguration.UseProxyAutentification, tmpConfiguration.ProxyUser, tmpConfiguration.ProxyPassword);
                }
                else
                {
                    basket.Connect(tmpConfiguration.EpopServerIP, tmpConfiguration.EpopServerPort, tmpConfiguration.EpmsiUser, tmpConfiguration.EpmsiPassword, tmpConfiguration.EncryptTransmission);
                }

                // Teste la connexion à l'URL
                 basket.Transmitter.TestURL();

                // The proxy is given to the version request only when the settings ask for one.
                if (tmpConfiguration.UseProxy)
                    obj.Proxy = Quatevia.ePMSI.Tools.Library.CreateProxy(tmpConfiguration.UseProxy,
                        tmpConfiguration.ProxyHost, tmpConfiguration.ProxyPort,
                        tmpConfiguration.UseProxyAutentification, tmpConfiguration.ProxyUser,
                        tmpConfiguration.ProxyPassword);

                List<Quatevia.ePMSI.ePmsiInfo.VersionLogiciel > listeIhm = obj.ListeVersionsLogiciel;

                if (listeIhm.Count > 0)
                {
                    // The last entry of the list is taken as the newest version on the server.
                    Quatevia.ePMSI.ePmsiInfo.VersionLogiciel versionServeur = listeIhm[listeIhm.Count - 1];

                    //deuxième étape : comparer avec la version du fichier
                    Version serveur;
                    // Everything but digits and dots is removed before parsing, so "v4.0 beta"
                    // reads as 4.0; an unparsable last entry stops the check and records neither
                    // success nor failure.
                    if (!Version.TryParse(System.Text.RegularExpressions.Regex.Replace(versionServeur.Version, "[^0-9.]", ""), out serveur))
                        return;

                    //troisième étape : afficher le message
                    bool versionDéjàInstallée = false;
                    // The prompt is skipped when the running version equals any version the server
                    // lists, even if a newer one follows.
                    foreach (Quatevia.ePMSI.ePmsiInfo.VersionLogiciel obVersion in listeIhm)
                    {
                        Version versionLogiciel;

                        if (Version.TryParse(System.Text.RegularExpressions.Regex.Replace(obVersion.Version, "[^0-9.]", ""), out versionLogiciel))
                        {
                            if (assemblyActuel == versionLogiciel)
                            {
                                versionDéjàInstallée = true;
                            }
                        }
                    }

                    if (assemblyActuel < serveur && !versionDéjàInstallée)
                    {               
                        string sCaption = "Nouvelle version disponible";

                        // La question et la fermeture passent sur le fil de la fenêtre.
                        Invoke((MethodInvoker)delegate
                        {
                            if (MessageBox.Show("Une nouvelle version du logiciel est disponible sur le site de téléchargement " +
                                "\n Version : " + versionServeur.Version +
                                "\n\nSi vous souhaitez être redirigé sur l'espace de téléchargement pour procéder à la mise à jour du logiciel maintenant, cliquez sur « OK »", sCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                            {
                                // OK opens the download page in the default browser and closes the
                                // application.
                                Process.Start("http://www.editeur-logiciels.example/plateformes-de-transmission-et-logiciels/logiciels-espace-de-telechargement#A");
                                Close();
                            }
                        });
                    }            
                }
                // Enregistrement de la réussite du contrôle de version disponible
                var actSrv = new ActiviteLogicielSrv();
                // Success is recorded whenever the server answered, whether or not a newer version
                // was found.
                actSrv.EnregistrerActivite(ActiviteLogicielEnum.TestConnection.ToString(), true);
            }
            catch (Exception )
            {
                // Enregistrement de l'échec du contrôle de version disponible
                var actSrv = new ActiviteLogicielSrv();
                // The exception is otherwise swallowed, so a failed check never disturbs the
                // window.
                actSrv.EnregistrerActivite(ActiviteLogicielEnum.TestConnection.ToString(), false);
            }

        }

    }

}
