/*
 * Checks how the domain objects turn enum values into display labels, and how SAMT classifies a
 * section from its root code. Each case starts from a new object, so the facts do not depend on
 * one another. A value cast from an arbitrary number is expected to give the empty label, the same
 * label a new object gives before the property is set.
 */
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Domaine;
using Xunit;

namespace Quatevia.Arcanh.Tests
{
    /// <summary>
    /// Règles des classes du domaine (002).
    /// </summary>
    public class DomaineTests
    {
        [Fact]
        public void SAC_MCO_LibelleParTypeHospit()
        {
            // A new SAC_MCO already reports its family as SAC_MCO, and its label stays empty until
            // TypeHospit is assigned.
            SAC_MCO sa = new SAC_MCO();
            Assert.Equal(SABase.enumTypeSA.SAC_MCO, sa.TypeSA);
            Assert.Equal("", sa.TypeHospitLibelle);
            sa.TypeHospit = SAC_MCO.EnumTypeHospit.JOUR;
            Assert.Equal(SAC_MCO.Hospit_Jour, sa.TypeHospitLibelle);
            sa.TypeHospit = SAC_MCO.EnumTypeHospit.SEANCE;
            Assert.Equal(SAC_MCO.Hospit_Séances, sa.TypeHospitLibelle);
            // The value cast from 3 is expected to give the empty label, like the unset state
            // checked above.
            sa.TypeHospit = (SAC_MCO.EnumTypeHospit)3;
            Assert.Equal("", sa.TypeHospitLibelle);
        }

        [Fact]
        public void LGG_Typage_LibellesRestaurationEtBlanchisserie()
        {
            LGG_Typage lgg = new LGG_Typage();
            // Before either typage is set, the restauration label is empty.
            Assert.Equal("", lgg.TypageRestaurationLibelle);
            lgg.TypageRestau = LGG_Typage.EnumTypageRest.TotalSousTrait;
            lgg.TypageBlanch = LGG_Typage.EnumTypageBlanc.TotalSousTrait;
            Assert.Equal(LGG_Typage.Lib_Type_SousTraite_RESTAU, lgg.TypageRestaurationLibelle);
            Assert.Equal(LGG_Typage.Lib_Type_SousTraite_BLANCH, lgg.TypageBlanchisserieLibelle);
            lgg.TypageBlanch = LGG_Typage.EnumTypageBlanc.Groupement;
            Assert.Equal(LGG_Typage.Lib_Type_Groupement, lgg.TypageBlanchisserieLibelle);
            // Only the restauration value changes here, to one cast from 9, so it goes back to the
            // empty label while the blanchisserie label keeps Groupement.
            lgg.TypageRestau = (LGG_Typage.EnumTypageRest)9;
            Assert.Equal("", lgg.TypageRestaurationLibelle);
        }

        [Fact]
        public void SAMT_TypeParRacineEtAffichage()
        {
            // The root 93211 alone makes the section both an urgence and part of the dialysis,
            // radiotherapy and urgence group, but not a dialysis. The static check gives false for
            // root 9341.
            SAMT samt = new SAMT { RacineSA = "93211" };
            Assert.True(samt.EstUrgence);
            Assert.True(samt.EstSAMT_DialsyeRadioTUrgence);
            Assert.False(samt.EstDialyse);
            Assert.False(SAMT.SAMT_Type_DialsyeRadioTUrgence("9341"));
            // ModeSAMT_Affichage stays empty until ModeSAMT is set.
            Assert.Equal("", samt.ModeSAMT_Affichage);
            samt.ModeSAMT = SAMT.EnumModeSAMT.Groupement;
            Assert.Equal("Groupement", samt.ModeSAMT_Affichage);
            samt.TypeSAMT = SAMT.EnumTypeSAMT.NonAmbulatoire;
            Assert.Equal("Non dédié", samt.TypeSAMT_Affichage);
            // NatureUOPourImport is a static table keyed by the import code as a string, so "5" is
            // looked up as text.
            Assert.Equal("ICR", SAMT.NatureUOPourImport["5"]);
        }
    }
}
