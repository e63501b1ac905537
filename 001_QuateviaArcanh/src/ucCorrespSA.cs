/*
 * Builds the list of new SA codes shown by the correspondence screen inherited from
 * ucCorrespSABase. ChargerEcran gathers entries from the specialised services and from SABAseSrv
 * instances built for given entry types. It sorts them by type and then by entered code, and only
 * then hands over to the base class. When no establishment is selected, nothing is loaded and the
 * base reload is skipped.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.Arcanh.Service;
using System.Collections;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Service;
using Quatevia.Arcanh.Properties;
using Quatevia.ArcanhBase.IHM;

namespace Quatevia.Arcanh
{
    public partial class ucCorrespSA : Quatevia.ArcanhBase.IHM.ucCorrespSABase
    {
        
        public ucCorrespSA()
        {
            InitializeComponent();


        }

        /// <summary>
        /// Recharger l'ecran à partir des donnés du services
        /// </summary>
        public override void ChargerEcran()
        {
            // Replaced on each call, so reloading the screen does not duplicate codes from a
            // previous load.
            ListeNouveauCodesSA = new List<SABase>();

            // Without an establishment, the list stays empty and base.ChargerEcran is not called.
            if (Etat.Etablissement != null)
            {
                SAC_MCOSrv sacsrv = new SAC_MCOSrv();
                foreach (SAC_MCO sac_mco in sacsrv.ObtenirLesSAC())
                    ListeNouveauCodesSA.Add(sac_mco);

                SAMT_Srv samtSrv = new SAMT_Srv();
                foreach (SAMT samt_mco in samtSrv.ObtenirLesSAMT())
                    ListeNouveauCodesSA.Add(samt_mco);

                SAC_SSRSrv sacssrSrv = new SAC_SSRSrv();
                foreach (SABase sabase in sacssrSrv.ObtenirLesSAStd())
                    ListeNouveauCodesSA.Add(sabase);

                SAMTPlateauxSrv samtplateauxSrv = new SAMTPlateauxSrv();
                foreach (SABase sabase in samtplateauxSrv.ObtenirLesSAStd())
                    ListeNouveauCodesSA.Add(sabase);

                SAC_PSYSrv sacpsySrv = new SAC_PSYSrv();
                foreach (SABase sabase in sacpsySrv.ObtenirLesSAStd())
                    ListeNouveauCodesSA.Add(sabase);

                SAMBU_PSYSrv sambupsySrv = new SAMBU_PSYSrv();
                foreach (SABase sabase in sambupsySrv.ObtenirLesSAStd())
                    ListeNouveauCodesSA.Add(sabase);

                // SABAseSrv is built for one entry type and read with ObtenirLesSA, alongside the
                // specialised services, which each have their own read method.
                SABAseSrv actrea_mcoSrv = new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO);
                foreach (SABase sabase in actrea_mcoSrv.ObtenirLesSA())
                    ListeNouveauCodesSA.Add(sabase);

                ActSpe_SMURSrv actspesmurSrv = new ActSpe_SMURSrv();
                foreach (SABase sabase in actspesmurSrv.ObtenirLesSAStd())
                    ListeNouveauCodesSA.Add(sabase);

                SABAseSrv actreaMcoSrv = new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO_SMUR);
                foreach (SABase sabase in actreaMcoSrv.ObtenirLesSA())
                    ListeNouveauCodesSA.Add(sabase);

                ActSpe_SSRSrv actspessrSrv = new ActSpe_SSRSrv();
                foreach (SABase sabase in actspessrSrv.ObtenirLesSAStd())
                    ListeNouveauCodesSA.Add(sabase);

                SABAseSrv actssrssrSrv = new SABAseSrv(SABase.enumTypeSA.ACTSPE_SSR);
                foreach (SABase sabase in actssrssrSrv.ObtenirLesSA())
                    ListeNouveauCodesSA.Add(sabase);

                Plateau_PSYSrv plateaupsySrv = new Plateau_PSYSrv();
                foreach (SABase sabase in plateaupsySrv.ObtenirLesSAStd())
                    ListeNouveauCodesSA.Add(sabase);

                SABAseSrv plateaupsyssrSrv = new SABAseSrv(SABase.enumTypeSA.PLATEAU_PSY);
                foreach (SABase sabase in plateaupsyssrSrv.ObtenirLesSA())
                    ListeNouveauCodesSA.Add(sabase);

                // The order in which the services are read does not matter, because the whole list
                // is sorted here before display.
                ListeNouveauCodesSA.Sort(new SaBaseTriCorrespComparer());
                base.ChargerEcran();
            }
        }

        /// <summary>
        /// Orders entries by the text formed from TypeSA followed directly by CodeSASaisi, with no
        /// separator between them.
        /// </summary>
        private class SaBaseTriCorrespComparer : IComparer<SABase>
        {
            /// <summary>
            /// Compare the x to y
            /// </summary>
            /// <param name="f1">Variable 1 a comparer </param>
            /// <param name="f2">Variable 2 a comparer </param>
            /// <returns>
            /// Une valeur de -1 si x est plus petit que y
            /// Une valeur de 0 si x est égale a y
            /// Une valeur de 1 si x plus grand que y
            /// </returns>
            public int Compare(SABase f1, SABase f2)
            {
                // string.Compare is culture-sensitive and compares text, not numbers. With the
                // same TypeSA, codes 12 and 2 give keys ending in 12 and in 2, and 12 sorts first
                // because 1 precedes 2.
                return string.Compare(f1.TypeSA + f1.CodeSASaisi, f2.TypeSA + f2.CodeSASaisi);
            }
        }
    }
}
