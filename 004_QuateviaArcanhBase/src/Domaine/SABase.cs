#region Using Directives
using System;
#endregion

namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// Section d'analyse (SA) saisie par l'établissement : racine officielle, suffixe et libellé.
    /// </summary>
    public class SABase
    {
        /// <summary>
        /// Une valeur par famille de sections. Le nom sert aussi au nom de la table de référence
        /// (liste_<famille>) et des tables de l'établissement.
        /// </summary>
        public enum enumTypeSA
        {
            SAC_MCO,
            SAC_SSR,
            SAC_PSY,
            SAMBU,
            SAMT,
            SAMTPlateaux,
            PLATEAU_PSY,
            ACTSPE_MCO,
            ACTSPE_MCO_SMUR,
            ACTSPE_SSR,
            ACTSPE_PSY,
            MIG_SSR,
            Consult,
            BudgetsAnnexes,
            LGG,
            LM,
            Structure,
            ActSubs,
            Lit_Places,
            EBX,
            EBX_PSY,
            INTERVENANT,
            OS_Std
        };

        public SABase()
            : this("", "", "")
        {
        }

        public SABase(string racine, string suffixe, string libelle)
        {
            _racineSA = racine;
            _suffixeSaisi = suffixe;
            _libelleSaisi = libelle;
        }

        long _id = -1;
        public long Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        long _idEtab = -1;
        public long IdEtab
        {
            get { return this._idEtab; }
            set { this._idEtab = value; }
        }

        string _racineSA;
        public string RacineSA
        {
            get { return this._racineSA; }
            set { this._racineSA = value; }
        }

        string _suffixeSaisi;
        public string SuffixeSaisi
        {
            get { return this._suffixeSaisi; }
            set { this._suffixeSaisi = value; }
        }

        string _libelleSaisi;
        public string LibelleSaisi
        {
            get { return this._libelleSaisi; }
            set { this._libelleSaisi = value; }
        }

        /// <summary>
        /// Code complet : racine suivie du suffixe.
        /// </summary>
        public string CodeSASaisi
        {
            get { return this._racineSA + this._suffixeSaisi; }
        }

        /// <summary>
        /// Libellé affiché dans le classeur : le libellé saisi, sinon le libellé officiel.
        /// </summary>
        public string LibelleLong
        {
            get
            {
                if (!String.IsNullOrEmpty(this._libelleSaisi) || this._libOfficiel == null)
                    return this._libelleSaisi;
                return this._libOfficiel.Libelle;
            }
        }

        LibelleOfficiel _libOfficiel;
        public LibelleOfficiel LibOfficiel
        {
            get { return this._libOfficiel; }
            set { this._libOfficiel = value; }
        }

        enumTypeSA _typeSA;
        public enumTypeSA TypeSA
        {
            get { return this._typeSA; }
            set { this._typeSA = value; }
        }

        /// <summary>
        /// Code de la nouvelle nomenclature qui correspond à ce code (vide quand il n'y en a pas).
        /// </summary>
        string _codeSACorrespNA = String.Empty;
        public string CodeSACorrespNA
        {
            get { return this._codeSACorrespNA; }
            set { this._codeSACorrespNA = value; }
        }
    }
}
