#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace Quatevia.ArcanhBase.Common
{
    /// <summary>
    /// Boîtes de message du logiciel : chacune prend le titre puis le texte.
    /// </summary>
    public static class MessageEnc
    {
        public static void MessageError(string titre, string message)
        {
            MessageBox.Show(message, titre, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void MessageInfo(string titre, string message)
        {
            MessageBox.Show(message, titre, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Question Oui/Non : vrai pour Oui.
        /// </summary>
        public static bool MessageAsk(string titre, string message)
        {
            return MessageBox.Show(message, titre, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Question OK/Annuler : rend le bouton choisi.
        /// </summary>
        public static DialogResult MessageAskCancel(string titre, string message)
        {
            return MessageBox.Show(message, titre, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Message sans bouton qui se ferme seul après le délai (en millisecondes).
        /// </summary>
        public static void MesssageBoxTimer(string titre, string message, int delai)
        {
            using (Form fenetre = new Form())
            using (Timer minuteur = new Timer())
            {
                fenetre.Text = titre;
                fenetre.FormBorderStyle = FormBorderStyle.FixedDialog;
                fenetre.StartPosition = FormStartPosition.CenterScreen;
                fenetre.ControlBox = false;
                fenetre.ShowInTaskbar = false;
                fenetre.AutoSize = true;
                fenetre.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                fenetre.Padding = new Padding(20);
                fenetre.Controls.Add(new Label { Text = message, AutoSize = true, MaximumSize = new Size(400, 0), Location = new Point(20, 20) });

                minuteur.Interval = delai;
                minuteur.Tick += delegate { fenetre.Close(); };
                fenetre.Shown += delegate { minuteur.Start(); };
                fenetre.ShowDialog();
            }
        }

        /// <summary>
        /// Bulle d'information de quelques secondes sous le contrôle concerné.
        /// </summary>
        public static void MesssageToolTip(string titre, string message, Control controle)
        {
            ToolTip bulle = new ToolTip();
            bulle.IsBalloon = true;
            bulle.ToolTipTitle = titre;
            bulle.Show(message, controle, 0, controle.Height, 3000);
        }
    }
}
