// Remplacement de Quatevia.Outils.Forms.SpeechBalloon (bibliothèque du fabricant, non servie par un
// registre) : une petite fenêtre sans bordure posée sur la fenêtre appelante, avec un message et un contrôle.
#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace Quatevia.Outils.Forms
{
    /// <summary>
    /// Position horizontale de la bulle dans la fenêtre appelante.
    /// </summary>
    public enum HorizAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }

    /// <summary>
    /// Position verticale de la bulle dans la fenêtre appelante.
    /// </summary>
    public enum VertAlignment
    {
        Top = 0,
        Middle = 1,
        Bottom = 2,
    }

    /// <summary>
    /// Bulle d'attente : fenêtre sans bordure affichant un message au-dessus d'un contrôle (une barre de
    /// progression par exemple), placée sur la fenêtre appelante selon HorizAlign et VertAlign.
    /// </summary>
    public class SpeechBalloon : Form
    {
        const int MARGE = 8;
        Form _appelant;

        HorizAlignment _horizAlign = HorizAlignment.Center;
        /// <summary>
        /// Position horizontale dans la fenêtre appelante ; la bulle est replacée aussitôt.
        /// </summary>
        public HorizAlignment HorizAlign
        {
            get { return this._horizAlign; }
            set { this._horizAlign = value; this.Placer(); }
        }

        VertAlignment _vertAlign = VertAlignment.Middle;
        /// <summary>
        /// Position verticale dans la fenêtre appelante ; la bulle est replacée aussitôt.
        /// </summary>
        public VertAlignment VertAlign
        {
            get { return this._vertAlign; }
            set { this._vertAlign = value; this.Placer(); }
        }

        bool _canBeClosed = true;
        /// <summary>
        /// Vrai : un clic sur la bulle la ferme. Faux : seul l'appel de Close la ferme.
        /// </summary>
        public bool CanBeClosed
        {
            get { return this._canBeClosed; }
            set { this._canBeClosed = value; }
        }

        SpeechBalloon(string message, Control controle, Form appelant)
        {
            this._appelant = appelant;
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            this.ShowInTaskbar = false;
            this.BackColor = SystemColors.Info;

            Label libelle = new Label();
            libelle.Text = message;
            libelle.AutoSize = true;
            libelle.ForeColor = SystemColors.InfoText;
            libelle.Location = new Point(MARGE, MARGE);
            libelle.Click += this.Clic;
            this.Controls.Add(libelle);

            controle.Location = new Point(MARGE, libelle.Bottom + MARGE);
            this.Controls.Add(controle);

            this.ClientSize = new Size(Math.Max(libelle.PreferredWidth, controle.Width) + 2 * MARGE,
                controle.Bottom + MARGE);
            this.Click += this.Clic;
        }

        /// <summary>
        /// Ouvre la bulle sur la fenêtre appelante et la dessine tout de suite, avant le traitement qui suit.
        /// </summary>
        public static SpeechBalloon StartInfo(string message, Control controle, Form appelant)
        {
            SpeechBalloon bulle = new SpeechBalloon(message, controle, appelant);
            bulle.Placer();
            bulle.Show(appelant);
            Dessiner(bulle);
            return bulle;
        }

        /// <summary>
        /// Rend la bulle translucide : la fenêtre appelante reste visible au travers.
        /// </summary>
        public void Blend()
        {
            this.Opacity = 0.9;
            Dessiner(this);
        }

        /// <summary>
        /// Place la bulle dans la zone cliente de la fenêtre appelante : à gauche, au centre ou à droite, en haut,
        /// au milieu ou en bas.
        /// </summary>
        void Placer()
        {
            Rectangle zone = this._appelant.RectangleToScreen(this._appelant.ClientRectangle);
            this.Location = new Point(zone.Left + (zone.Width - this.Width) * (int)this._horizAlign / 2,
                zone.Top + (zone.Height - this.Height) * (int)this._vertAlign / 2);
            Dessiner(this);
        }

        /// <summary>
        /// Dessine aussitôt la bulle et ses contrôles : l'appelant occupe ensuite le fil de l'interface.
        /// </summary>
        static void Dessiner(Control controle)
        {
            controle.Invalidate();
            controle.Update();
            foreach (Control enfant in controle.Controls)
            {
                Dessiner(enfant);
            }
        }

        void Clic(object sender, EventArgs e)
        {
            if (this._canBeClosed)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Le cadre de la bulle : un trait autour de la fenêtre sans bordure.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(SystemPens.InfoText, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
        }
    }
}
