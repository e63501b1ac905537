/*
 * Supplies the official labels for the ACTSPE_MCO section type. It takes the label service's full
 * list and drops every entry whose code begins with "Q02". Any failure is rethrown wrapped in an
 * ArcanhException that carries a context string.
 */
using System;
using System.Collections.Generic;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using SpreadsheetGear;

namespace Quatevia.Arcanh.Service
{
    public class ActSpe_MCOSrv : SABAseSrv
    {
        public ActSpe_MCOSrv() : base(Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.ACTSPE_MCO) { }

        public override List<LibelleOfficiel> ObtenirLibellesSAOfficiel()
        {
            try
            {
                return FiltrerActSpeMCO_RTC(_libelleSrv.ObtenirLibellesOfficiels(), Etat.Etablissement);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirListeSAOfficiel");
            }

        }

        //! Filtre pour ActSpe de type RTC
        public static List<LibelleOfficiel> FiltrerActSpeMCO_RTC(List<LibelleOfficiel> lstLibelleOff, EtablissementBase etab)
        {
            try
            {
                // FindAll builds a new list, so the list passed in is left as it was. An entry
                // with a null Code throws here, and the exception is wrapped below.
                lstLibelleOff = lstLibelleOff.FindAll(delegate(LibelleOfficiel o) { return !(o.Code.StartsWith("Q02")); });

                return lstLibelleOff;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "FiltrerActSpeMCO_RTC");
            }
        }
    }
}
