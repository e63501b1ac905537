#region Using Directives
using System;
#endregion

namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// Activités du logiciel tracées dans le journal (ActiviteLogicielSrv).
    /// </summary>
    public enum ActiviteLogicielEnum
    {
        TestConnection,
        Import_feuille_RTC,
        Import_classeur,
        Import_DGFIP,
        Import_TIC
    }
}
