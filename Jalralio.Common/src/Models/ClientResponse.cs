/*
 * Wraps an HttpResponseMessage with an optional typed result and error message; all three are set
 * only through the constructor, and the class constraint lets both extras default to null.
 */
using System.Net.Http;

namespace Jalralio.Common.Models
{
    public class ClientResponse<T> where T : class
    {
        public T Result { get; private set; }
        public string ErrorMessage { get; private set; }
        public HttpResponseMessage Response { get; private set; }

        public ClientResponse(HttpResponseMessage response, T result = null, string errorMessage = null)
        {
            Response = response;
            Result = result;
            ErrorMessage = errorMessage;
        }
    }
}
