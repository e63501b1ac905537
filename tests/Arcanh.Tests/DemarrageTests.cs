using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Quatevia.Arcanh.Properties;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Démarrage du programme tel qu'il s'enchaîne, sous Xvfb, sur des données neuves : dans un
    /// domaine où l'exécutable a tourné (argument calcsign, donc Etat.InitialiserApplication),
    /// InitBaseEtPatch puis la fenêtre principale avec le menu du logiciel.
    /// </summary>
    [Collection("Etat")]
    public class DemarrageTests
    {
        public class Demarrage : MarshalByRefObject
        {
            public string VersionEnregistreeAuPremierDemarrage()
            {
                Assert.True(Program.InitBaseEtPatch());
                return new ParamSrv().ObtenirVersionLogiciel();
            }

            /// <summary>
            /// Mise à jour d'une base dont la version enregistrée ne se lit pas comme une version.
            /// </summary>
            public string VersionApresMiseAJour(string versionEnregistree)
            {
                new ParamSrv().EnregistrerVersionLogiciel(versionEnregistree);
                Assert.True(new PatcheurRTCSrv().Patcher());
                return new ParamSrv().ObtenirVersionLogiciel();
            }

            /// <summary>
            /// Textes des noeuds de l'arbre du menu, à toute profondeur.
            /// </summary>
            public List<string> NoeudsDuMenu()
            {
                List<string> noeuds = new List<string>();
                using (frmPrincipale fenetre = new frmPrincipale(Resources.MenuArcanh_RTC, Program.InitBaseEtPatch, new PatcheurRTCSrv()))
                {
                    fenetre.Show();
                    TreeView arbre = (TreeView)fenetre.Controls.Find("trvMenu", true)[0];
                    Stack<TreeNodeCollection> aVoir = new Stack<TreeNodeCollection>();
                    aVoir.Push(arbre.Nodes);
                    while (aVoir.Count > 0)
                    {
                        foreach (TreeNode noeud in aVoir.Pop())
                        {
                            noeuds.Add(noeud.Text.Trim());
                            aVoir.Push(noeud.Nodes);
                        }
                    }
                    Assert.Equal(System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString(), Etat.VersionProduit);
                    AttendreControleDeVersion();
                    fenetre.Close();
                }
                return noeuds;
            }

            /// <summary>
            /// Données d'une version plus récente que le logiciel : après le message (répondu OK), la
            /// fenêtre est fermée dès sa construction. Rend l'utilisateur alors noté en base.
            /// </summary>
            public string VerrouApresDonneesPlusRecentes()
            {
                Assert.True(Program.InitBaseEtPatch());
                new ParamSrv().EnregistrerVersionLogiciel("2099.0.0.0");
                List<bool> surLeFil = new List<bool>();
                using (RepondreALaBoite(DialogResult.OK, surLeFil))
                using (frmPrincipale fenetre = new frmPrincipale(Resources.MenuArcanh_RTC, Program.InitBaseEtPatch, new PatcheurRTCSrv()))
                {
                    Assert.True(fenetre.IsDisposed);
                }
                Assert.Single(surLeFil);
                return new ParamSrv().ObtenirUtilEnCours();
            }

            /// <summary>
            /// Une version plus récente publiée sur la plateforme : la question s'affiche sur le fil de
            /// la fenêtre ; Annuler la laisse ouverte et le contrôle est noté réussi.
            /// </summary>
            public void NouvelleVersionPublieeAnnulee()
            {
                string plateforme = Path.Combine(Path.GetTempPath(), "plateforme_" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(plateforme);
                File.WriteAllText(Path.Combine(plateforme, "versions.txt"), "ertc;ES;MCO;" + Etat.Annee + ";2099.1.0.0\n");
                string configuration = new Quatevia.ePMSI.EPOPClientConfiguration().FileName;
                File.WriteAllText(configuration, "AdressePlateforme=" + plateforme + "\n");
                try
                {
                    List<bool> surLeFil = new List<bool>();
                    using (RepondreALaBoite(DialogResult.Cancel, surLeFil))
                    using (frmPrincipale fenetre = new frmPrincipale(Resources.MenuArcanh_RTC, Program.InitBaseEtPatch, new PatcheurRTCSrv()))
                    {
                        fenetre.Show();
                        AttendreControleDeVersion();
                        Assert.Equal(new[] { true }, surLeFil);
                        Assert.True(fenetre.Visible);
                        Assert.Equal(1, Etat.BaseArcanh.SelectionCount("SELECT Reussite FROM ACTIVITE_LOGICIEL"));
                        fenetre.Close();
                    }
                }
                finally
                {
                    File.Delete(configuration);
                    Directory.Delete(plateforme, true);
                }
            }
        }

        /// <summary>
        /// Répond reponse à la première boîte qui s'ouvre par-dessus la fenêtre principale, et note si
        /// elle s'affichait sur le fil de l'appelant.
        /// </summary>
        static Timer RepondreALaBoite(DialogResult reponse, List<bool> surLeFil)
        {
            Timer minuteur = new Timer { Interval = 100 };
            minuteur.Tick += delegate
            {
                foreach (Form boite in Application.OpenForms)
                {
                    if (!(boite is frmPrincipale))
                    {
                        minuteur.Stop();
                        surLeFil.Add(!boite.InvokeRequired);
                        boite.Invoke((MethodInvoker)delegate { boite.DialogResult = reponse; });
                        return;
                    }
                }
            };
            minuteur.Start();
            return minuteur;
        }

        /// <summary>
        /// Le contrôle de version, lancé en tâche de fond au chargement de la fenêtre, se termine en
        /// notant son résultat dans le journal d'activité : on l'attend (lu par une autre connexion)
        /// avant de fermer la fenêtre, qui ferme la base, en laissant passer ce qu'il confie au fil de
        /// la fenêtre.
        /// </summary>
        static void AttendreControleDeVersion()
        {
            GestionBase lecture = new GestionBase(new FileInfo(Etat.Ficher_BDD_Arcanh));
            lecture.CreationBase();
            for (int essai = 0; essai < 100; essai++)
            {
                try
                {
                    if (lecture.VerificationTableExist("ACTIVITE_LOGICIEL") && lecture.SelectionCount("SELECT count(*) FROM ACTIVITE_LOGICIEL") > 0)
                        break;
                }
                catch (Exception) { }
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            lecture.FermetureBase();
        }

        /// <summary>
        /// Lance test sur un T créé dans un domaine où Quatevia.Arcanh.exe a tourné (calcsign), les
        /// données du logiciel dans un répertoire neuf.
        /// </summary>
        internal static void DansLeProgramme<T>(Action<T> test) where T : MarshalByRefObject
        {
            string xdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string rep = Path.Combine(Path.GetTempPath(), "arcanh_" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", rep);
            AppDomain domaine = AppDomain.CreateDomain("Arcanh", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domaine.ExecuteAssembly(typeof(Program).Assembly.Location, new[] { "calcsign" });
                test((T)domaine.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName));
            }
            finally
            {
                AppDomain.Unload(domaine);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", xdg);
                Directory.Delete(rep, true);
            }
        }

        [Fact]
        public void PremierDemarrage_VersionEnregistree_MenuUneFoisChaqueRubrique()
        {
            DansLeProgramme(delegate(Demarrage demarrage)
            {
                Assert.Equal(typeof(Program).Assembly.GetName().Version.ToString(), demarrage.VersionEnregistreeAuPremierDemarrage());
                List<string> noeuds = demarrage.NoeudsDuMenu();

                XmlDocument menu = new XmlDocument();
                menu.LoadXml(Resources.MenuArcanh_RTC);
                List<string> rubriques = new List<string>();
                foreach (XmlElement element in menu.DocumentElement.SelectNodes("descendant::*"))
                {
                    rubriques.Add(element.GetAttribute("nom"));
                }
                noeuds.Sort();
                rubriques.Sort();
                Assert.Equal(rubriques, noeuds);
            });
        }

        [Fact]
        public void MiseAJour_VersionEnregistreeIllisible_VersionDuLogicielEnregistree()
        {
            DansLeProgramme(delegate(Demarrage demarrage)
            {
                Assert.Equal(typeof(Program).Assembly.GetName().Version.ToString(), demarrage.VersionApresMiseAJour("inconnue"));
            });
        }

        [Fact]
        public void DonneesPlusRecentesQueLeLogiciel_FenetreFermeeSansPrendreLeVerrou()
        {
            DansLeProgramme(delegate(Demarrage demarrage) { Assert.Equal("", demarrage.VerrouApresDonneesPlusRecentes()); });
        }

        [Fact]
        public void NouvelleVersionPubliee_QuestionSurLeFilDeLaFenetre_AnnulerNoteLeControle()
        {
            DansLeProgramme(delegate(Demarrage demarrage) { demarrage.NouvelleVersionPublieeAnnulee(); });
        }
    }
}
