#region Using Directives
using System;
#endregion

namespace Quatevia.ArcanhBase.Common
{
    /// <summary>
    /// Information à montrer à l'utilisateur (succès, fichier à fermer, sélection faite) ; elle
    /// traverse les services comme une ArcanhException sans être enveloppée.
    /// </summary>
    public class ArcanhInfoException : ArcanhException
    {
        public ArcanhInfoException(string message)
            : base(message, null)
        {
        }

        public ArcanhInfoException(string message, string titre)
            : base(message, titre)
        {
        }
    }
}
