/*
 * Connects the shared section list screen to SAC_MCOSrv for MCO hospitalisation sections. The base
 * receives no service (null), so these overrides supply the sections, the official labels, new
 * rows, the import and the export line. The hospitalisation type is the only family column. It is
 * shown from TypeHospitLibelle and written back by its position in TYPES_HOSPIT, so the choice
 * labels and that array must stay in the same order.
 */
using System;
using System.Collections.Generic;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Sections d'hospitalisation MCO de l'établissement, avec leur type d'hospitalisation (mode de
    /// prise en charge). Saisie et contrôles : SAC_MCOSrv.
    /// </summary>
    public class ucSAC_MCO : Quatevia.ArcanhBase.IHM.ucSAListeSaisie
    {
        private SAC_MCOSrv _sacSrv = new SAC_MCOSrv();

        /// <summary>
        /// Types d'hospitalisation dans l'ordre des choix de la liste.
        /// </summary>
        private static readonly SAC_MCO.EnumTypeHospit[] TYPES_HOSPIT = { SAC_MCO.EnumTypeHospit.NULL, SAC_MCO.EnumTypeHospit.COMPLET,
            SAC_MCO.EnumTypeHospit.SEMAINE, SAC_MCO.EnumTypeHospit.JOUR, SAC_MCO.EnumTypeHospit.SEANCE };

        public ucSAC_MCO()
            : base(null, "Sections d'hospitalisation MCO")
        {
            // The first choice has an empty text so that choice 0 maps to TYPES_HOSPIT[0], the
            // NULL type. The four labels that follow match COMPLET, SEMAINE, JOUR and SEANCE.
            AjouterChampFamille("Type d'hospitalisation", "", SAC_MCO.Hospit_Complet, SAC_MCO.Hospit_Semaine, SAC_MCO.Hospit_Jour, SAC_MCO.Hospit_Séances);
        }

        protected override List<SABase> ObtenirLesSections()
        {
            return new List<SABase>(_sacSrv.ObtenirLesSAC());
        }

        protected override List<LibelleOfficiel> ObtenirLibellesOfficiels()
        {
            return _sacSrv.ObtenirLibellesSA();
        }

        protected override SABase NouvelleSection()
        {
            return new SAC_MCO();
        }

        /// <summary>
        /// code;suffixe;libellé;mode de prise en charge sur deux chiffres (01, 02, 04, 05).
        /// </summary>
        protected override string LigneFichier(SABase sa)
        {
            // ToString("00") pads the type's integer value to two digits, so a value of 4 is
            // written as "04".
            return base.LigneFichier(sa) + ";" + ((int)((SAC_MCO)sa).TypeHospit).ToString("00");
        }

        protected override dsControle ImporterFichier(string fichier, bool ecraser)
        {
            return _sacSrv.ImporterSAC(fichier, ecraser, false);
        }

        protected override string[] ValeursFamille(SABase sa)
        {
            return new string[] { ((SAC_MCO)sa).TypeHospitLibelle };
        }

        /// <summary>
        /// The champ index is ignored because there is only one family field. Math.Max turns a
        /// negative choice into 0, which gives the NULL type.
        /// </summary>
        protected override void AffecterChoixFamille(SABase sa, int champ, int choix)
        {
            ((SAC_MCO)sa).TypeHospit = TYPES_HOSPIT[Math.Max(choix, 0)];
        }
    }
}
