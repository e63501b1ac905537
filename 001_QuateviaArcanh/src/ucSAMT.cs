using System.Collections.Generic;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Sections médico-techniques (SAMT) de l'établissement, avec leur nature d'unité d'oeuvre (celle
    /// du code officiel), leur type et leur mode. Saisie et contrôles : SAMT_Srv.
    /// </summary>
    public class ucSAMT : Quatevia.ArcanhBase.IHM.ucSAListeSaisie
    {
        private SAMT_Srv _samtSrv = new SAMT_Srv();

        /// <summary>
        /// Les choix suivent les valeurs des énumérations : le type de 0 à 2, le mode de 1 à 3
        /// (0, sans libellé, quand il n'est pas choisi).
        /// </summary>
        public ucSAMT()
            : base(null, "Sections médico-techniques (SAMT)")
        {
            AjouterChampFamille("Nature UO");
            AjouterChampFamille("Type", "Non concerné", "Dédié", "Non dédié");
            AjouterChampFamille("Mode", "", "Interne", "Sous-traitance", "Groupement");
        }

        protected override List<SABase> ObtenirLesSections()
        {
            return new List<SABase>(_samtSrv.ObtenirLesSAMT());
        }

        protected override List<LibelleOfficiel> ObtenirLibellesOfficiels()
        {
            return _samtSrv.ObtenirLibellesSA();
        }

        protected override SABase NouvelleSection()
        {
            return new SAMT();
        }

        /// <summary>
        /// code;suffixe;libellé;type;mode : l'import donne la nature du code officiel.
        /// </summary>
        protected override string LigneFichier(SABase sa)
        {
            SAMT samt = (SAMT)sa;
            return base.LigneFichier(sa) + ";" + (int)samt.TypeSAMT + ";" + (int)samt.ModeSAMT;
        }

        protected override dsControle ImporterFichier(string fichier, bool ecraser)
        {
            return _samtSrv.ImporterSAMT(fichier, ecraser, false);
        }

        protected override string[] ValeursFamille(SABase sa)
        {
            SAMT samt = (SAMT)sa;
            return new string[] { samt.LibOfficiel != null ? samt.LibOfficiel.NatureUoRTC : samt.NatureUO, samt.TypeSAMT_Affichage, samt.ModeSAMT_Affichage };
        }

        protected override void AffecterChoixFamille(SABase sa, int champ, int choix)
        {
            if (champ == 1)
            {
                ((SAMT)sa).TypeSAMT = (SAMT.EnumTypeSAMT)choix;
            }
            else
            {
                ((SAMT)sa).ModeSAMT = (SAMT.EnumModeSAMT)choix;
            }
        }
    }
}
