#region Using Directives
using System;
#endregion

namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// Etablissement dont on saisit le retraitement comptable, pour une année.
    /// </summary>
    public class EtablissementBase
    {
        /// <summary>
        /// Statut de l'établissement : ex-DG/DAF (public ou privé non lucratif) ou ex-OQN.
        /// Enregistré en base par sa valeur entière.
        /// </summary>
        public enum EnumStatutEtab
        {
            EXDGDAF_PNL,
            EXDGDAF_Public,
            EXOQN_PL,
            EXOQN_PNL
        }

        long _id = -1;
        /// <summary>
        /// -1 tant que l'établissement n'est pas enregistré.
        /// </summary>
        public long Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        string _finess = String.Empty;
        public string Finess
        {
            get { return this._finess; }
            set { this._finess = value; }
        }

        string _raisonSociale = String.Empty;
        public string RaisonSociale
        {
            get { return this._raisonSociale; }
            set { this._raisonSociale = value; }
        }

        int _annee;
        public int Annee
        {
            get { return this._annee; }
            set { this._annee = value; }
        }

        EnumStatutEtab _statutEtab;
        public EnumStatutEtab StatutEtab
        {
            get { return this._statutEtab; }
            set { this._statutEtab = value; }
        }

        /// <summary>
        /// Vrai pour un établissement ex-DG/DAF (financé hier par dotation globale).
        /// </summary>
        public bool EtablissementPublic
        {
            get { return this._statutEtab == EnumStatutEtab.EXDGDAF_PNL || this._statutEtab == EnumStatutEtab.EXDGDAF_Public; }
        }

        #region Activités sanitaires exercées (null : non renseigné)
        bool? _sanitaireMCO;
        public bool? SanitaireMCO
        {
            get { return this._sanitaireMCO; }
            set { this._sanitaireMCO = value; }
        }

        bool? _sanitaireSSR;
        public bool? SanitaireSSR
        {
            get { return this._sanitaireSSR; }
            set { this._sanitaireSSR = value; }
        }

        bool? _sanitaireHAD;
        public bool? SanitaireHAD
        {
            get { return this._sanitaireHAD; }
            set { this._sanitaireHAD = value; }
        }

        bool? _sanitairePSY;
        public bool? SanitairePSY
        {
            get { return this._sanitairePSY; }
            set { this._sanitairePSY = value; }
        }
        #endregion

        #region Participation à l'ENC
        bool? _encMCO;
        public bool? EncMCO
        {
            get { return this._encMCO; }
            set { this._encMCO = value; }
        }

        bool? _encSSR;
        public bool? EncSSR
        {
            get { return this._encSSR; }
            set { this._encSSR = value; }
        }

        bool? _encHAD;
        public bool? EncHAD
        {
            get { return this._encHAD; }
            set { this._encHAD = value; }
        }
        #endregion

        Etat.EnumTypeLogicel _typeLogiciel;
        public Etat.EnumTypeLogicel TypeLogiciel
        {
            get { return this._typeLogiciel; }
            set { this._typeLogiciel = value; }
        }

        /// <summary>
        /// Vrai quand les montants sont saisis par compte (onglet cpte_CN au lieu de CN).
        /// </summary>
        bool? _montantParCpte;
        public bool? MontantParCpte
        {
            get { return this._montantParCpte; }
            set { this._montantParCpte = value; }
        }
    }
}
