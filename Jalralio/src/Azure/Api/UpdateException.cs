using System;

namespace Jalralio.Azure.Api
{
    /// <summary>
    /// Thrown when the server asks for a newer version of the app (see HandlerHeader).
    /// </summary>
    public class UpdateException : Exception
    {
    }
}
