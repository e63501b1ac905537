#region Using Directives
using System;
#endregion

namespace Quatevia.ArcanhBase.Common
{
    /// <summary>
    /// Erreur du logiciel. Le second texte (titre du message ou lieu de l'erreur) est porté par
    /// Source ; une erreur enveloppée garde son message et devient InnerException.
    /// </summary>
    public class ArcanhException : Exception
    {
        /// <summary>
        /// Faux quand le message suffit à l'utilisateur (erreur attendue, sans pile d'appels).
        /// </summary>
        bool _afficherStackTrace = true;
        public bool AfficherStackTrace
        {
            get { return this._afficherStackTrace; }
            set { this._afficherStackTrace = value; }
        }

        public ArcanhException(string message, string source)
            : base(message)
        {
            Source = source;
        }

        public ArcanhException(Exception exception, string source)
            : this(exception, exception.Message, source)
        {
        }

        public ArcanhException(Exception exception, string message, string source)
            : base(message, exception)
        {
            Source = source;
        }
    }
}
