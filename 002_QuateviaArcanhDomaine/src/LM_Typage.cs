/*
 * Stores an establishment's sterilisation and pharmacy typing as two enums with the same numeric
 * layout, plus Id and IdEtab, which start at -1.
 */
#region Using Directives
using Quatevia.ArcanhBase.Domaine;
using System.Data.SqlClient;
#endregion


namespace Quatevia.Arcanh.Domaine
{
	public class LM_Typage
	{
        public enum EnumSterilType { NC = 0, Interne = 1, SousTraite = 2, Groupement = 3 };
        public enum EnumPharmaType { NC = 0, Interne = 1, SousTraite = 2, Groupement = 3 };
	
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

		/// <summary>
		/// Never initialised, so a new instance reports NC (0) for both types until they are set.
		/// </summary>
		EnumSterilType _sterilType;
		public EnumSterilType SterilType
		{
			get { return this._sterilType; }
			set { this._sterilType = value; }
		}

		EnumPharmaType _pharmaType;
		public EnumPharmaType PharmaType
		{
			get { return this._pharmaType; }
			set { this._pharmaType = value; }
		}

	}
}
