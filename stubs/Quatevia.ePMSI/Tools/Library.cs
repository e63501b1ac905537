// Remplacement de Quatevia.ePMSI.Tools.Library (bibliothèque du fabricant, non servie par un registre) :
// construction du proxy des demandes à la plateforme, confiée à System.Net.WebProxy.
#region Using Directives
using System;
using System.Net;
#endregion

namespace Quatevia.ePMSI.Tools
{
    public static class Library
    {
        /// <summary>
        /// Proxy hote:port, avec les identifiants donnés si useProxyAutentification ; null si useProxy est faux.
        /// </summary>
        public static IWebProxy CreateProxy(bool useProxy, string proxyHost, int proxyPort, bool useProxyAutentification,
            string proxyUser, string proxyPassword)
        {
            if (!useProxy)
            {
                return null;
            }
            WebProxy proxy = new WebProxy(proxyHost, proxyPort);
            if (useProxyAutentification)
            {
                proxy.Credentials = new NetworkCredential(proxyUser, proxyPassword);
            }
            return proxy;
        }
    }
}
