using System.Windows.Forms;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using SpreadsheetGear;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Ecran du classeur (001 ucClasseurRTC), sous Xvfb : le classeur généré à l'affichage, saisi
    /// dans la grille de sa vue, enregistré.
    /// </summary>
    public partial class ServicesTests
    {
        /// <summary>
        /// Choisit l'onglet dans la vue du classeur, comme l'utilisateur ; rend la grille montrée.
        /// </summary>
        static DataGridView Onglet(ucClasseurRTC ecran, string nom)
        {
            TabControl onglets = (TabControl)ecran.Controls.Find("wbvClasseur", false)[0].Controls[0];
            foreach (TabPage onglet in onglets.TabPages)
            {
                if (onglet.Text == nom) onglets.SelectedTab = onglet;
            }
            Application.DoEvents();
            return (DataGridView)onglets.SelectedTab.Controls[0];
        }

        /// <summary>
        /// Saisit le texte dans la cellule, dans la grille de la vue, comme l'utilisateur.
        /// </summary>
        static void Saisir(ucClasseurRTC ecran, IRange cellule, string texte)
        {
            DataGridView grille = Onglet(ecran, cellule.Worksheet.Name);
            grille.CurrentCell = grille[cellule.Column, cellule.Row];
            grille.BeginEdit(true);
            grille.EditingControl.Text = texte;
            grille.EndEdit();
        }

        /// <summary>
        /// Une saisie refusée à l'enregistrement est montrée et sélectionnée, le classeur reste
        /// protégé et rien n'est stocké ; corrigée, elle est enregistrée et revient à la génération.
        /// </summary>
        [Fact]
        public void EcranClasseur_SaisieRefuseeMontreePuisCorrigeeEnregistree()
        {
            EtablissementAvecSections("123456789", 2025);
            ucClasseurRTC ecran = new ucClasseurRTC();
            using (Form fenetre = new Form())
            {
                fenetre.Controls.Add(ecran);
                fenetre.Show();
                IRange cellule = Cellule(ecran._classeurSrv, "CN", "PM_REMU", "9301");
                IWorkbook classeur = cellule.Worksheet.Workbook;
                Assert.False(Etat.ModifEnCours);

                Saisir(ecran, cellule, "abc");
                Assert.True(Etat.ModifEnCours);
                DataGridView grille = Onglet(ecran, "CRP");
                ArcanhInfoException refus = Assert.Throws<ArcanhInfoException>(delegate { ecran.Enregistrer(); });
                Application.DoEvents();

                Assert.Contains("La cellule '" + cellule.Address.Replace("$", "") + "' de l'onglet 'CN'", refus.Message);
                Assert.Equal("CN", grille.Parent.Text);
                Assert.Equal(cellule.Row + ":" + cellule.Column, grille.CurrentCell.RowIndex + ":" + grille.CurrentCell.ColumnIndex);
                Assert.True(classeur.Worksheets["CN"].ProtectContents);
                Assert.Equal(0, Etat.BaseArcanh.SelectionCount("SELECT count(*) FROM DATA_STREAM"));
                Assert.True(Etat.ModifEnCours);

                Saisir(ecran, cellule, "250");
                Assert.True(ecran.Enregistrer());
                Assert.False(Etat.ModifEnCours);
            }
            ClasseurRTCSrv regenere = new ClasseurRTCSrv();
            regenere.GenererClasseur(null);
            Assert.Equal(250.0, Cellule(regenere, "CN", "PM_REMU", "9301").Value);
        }
    }
}
