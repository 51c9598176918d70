using System;

namespace Galsator.Common.Rest.Exceptions
{
    /// <summary>
    /// Thrown by the service when the requested item is not on the server.
    /// </summary>
    public class NotFoundException : Exception
    {
        public NotFoundException(string message) : base(message)
        {
        }
    }
}
