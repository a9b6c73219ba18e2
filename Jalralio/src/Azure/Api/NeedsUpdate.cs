/*
 * Recognizes the marker body that HandlerHeader substitutes and throws UpdateException for it.
 * Otherwise CreateException returns null; it never returns an exception object.
 */
using Newtonsoft.Json;
using System;

namespace Jalralio.Azure.Api
{
    public static class NeedsUpdate
    {
        public static string StringNeedsUpdate = "-1";

        public static UpdateException CreateException(string responseText)
        {
            if (responseText.Equals(NeedsUpdate.StringNeedsUpdate))
            {
                throw new UpdateException();                
            }
            return null;
        }
    }
}
