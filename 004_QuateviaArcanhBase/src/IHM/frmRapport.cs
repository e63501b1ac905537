/*
 * Shows an import's control report as tabs: each dsControle table except ERREUR becomes a
 * read-only grid tab titled from NumRapport, with Description above and PiedDePage below, and an
 * Erreurs tab is added only when ERREUR has rows.
 */
#region Using Directives
using System.Data;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Service.ImportFichier;
#endregion

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Rapport d'un import : un onglet par rapport du dsControle (RAPPORT1, RAPPORT2... avec leur
    /// description et leur pied de page), puis les erreurs ligne par ligne quand il y en a.
    /// </summary>
    public partial class frmRapport : Form
    {
        public frmRapport(string titre, dsControle rapport)
        {
            InitializeComponent();
            Text = titre;
            foreach (DataTable tableau in rapport.Tables)
            {
                // ERREUR is skipped here so that it can be shown last, with only selected columns.
                if (tableau == rapport.ERREUR)
                {
                    continue;
                }
                // If NumRapport is missing, the cast gives null, so the title is "Rapport " and
                // becomes "Rapport" after Trim.
                string numero = (string)tableau.ExtendedProperties["NumRapport"];
                AjouterOnglet("Rapport " + numero, tableau, (string)tableau.ExtendedProperties["Description"], (string)tableau.ExtendedProperties["PiedDePage"]);
            }
            if (rapport.ERREUR.Rows.Count > 0)
            {
                DataView erreurs = new DataView(rapport.ERREUR);
                // ToTable(false, ...) keeps duplicate rows and only these five columns, in this
                // order.
                AjouterOnglet("Erreurs", erreurs.ToTable(false, "NumeroLigne", "CodeControle", "NomControle", "Erreur", "Bloquant"), 
                    rapport.NombreErreurBloquante + " erreur(s) bloquante(s)", "");
            }
        }

        private void AjouterOnglet(string nom, DataTable tableau, string description, string piedDePage)
        {
            TabPage onglet = new TabPage(nom.Trim());
            DataGridView grille = new DataGridView();
            grille.Dock = DockStyle.Fill;
            grille.ReadOnly = true;
            grille.AllowUserToAddRows = false;
            grille.RowHeadersVisible = false;
            grille.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grille.DataSource = tableau;
            // The grid is added before the labels, so the header and footer are docked first and
            // the Fill grid takes the remaining space.
            onglet.Controls.Add(grille);
            Label entete = new Label();
            entete.Dock = DockStyle.Top;
            entete.Text = description;
            onglet.Controls.Add(entete);
            Label pied = new Label();
            pied.Dock = DockStyle.Bottom;
            pied.Text = piedDePage;
            onglet.Controls.Add(pied);
            tcRapports.TabPages.Add(onglet);
        }
    }
}
