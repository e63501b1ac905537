// Remplacement de Quatevia.ePMSI.UI.ClientTransmitter (bibliothèque du fabricant, non servie par un registre) :
// la transmission d'un panier dépose son export .pop.zip sur la plateforme remplaçante (PlateformeLocale).
#region Using Directives
using System;
#endregion

namespace Quatevia.ePMSI.UI
{
    public static class ClientTransmitter
    {
        /// <summary>
        /// Transmet le panier à la plateforme de configuration.AdressePlateforme (EpmsiURL n'est jamais appelée) :
        /// vrai une fois le panier déposé ; lève WebException si la plateforme est injoignable.
        /// </summary>
        public static bool TransmitBasket(Basket panier, EPOPClientConfiguration configuration)
        {
            panier.Export(PlateformeLocale.Repertoire(configuration));
            return true;
        }
    }
}
