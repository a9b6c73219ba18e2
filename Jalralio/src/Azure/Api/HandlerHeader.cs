/*
 * Inspects every HTTP response that passes through this handler and reads the server's
 * minimum-version header. It compares that value with the installed app version, which it gets
 * from the Xamarin.Forms DependencyService. When the app is older, the body is replaced by the
 * marker string from NeedsUpdate, whatever the status code was.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using EvteVan.Interfaces;
using Xamarin.Forms;

namespace Jalralio.Azure.Api
{
    public class HandlerHeader : HttpClientHandler
    {
        /// <summary>
        /// If the server's X-Jalralio-Min-Version header is newer than the installed version, the
        /// body is swapped for the update marker. The API methods then turn that into
        /// UpdateException.
        /// </summary>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var responseTask = base.SendAsync(request, cancellationToken);
            var response = await responseTask;
            var headers = response.Headers;

            string minVersion = null;
            var versionAppDevice = DependencyService.Get<IAppVersion>();

            if (headers.TryGetValues("X-Jalralio-Min-Version", out var values))
            {
                // When the header appears more than once, only the first value is used.
                minVersion = values.First();
            }

            if (minVersion != null && NeedsUpdateVersion(versionAppDevice.GetVersion(), minVersion))
            {
                response.Content = new StringContent(NeedsUpdate.StringNeedsUpdate);
            }

            return response;
        }
        
        public static bool NeedsUpdateVersion(string local, string remote)
        {
            // A string that Version cannot parse makes the constructor throw, and that exception
            // propagates out of SendAsync.
            var localVersion = FillMissingParts(new Version(local));
            var remoteVersion = FillMissingParts(new Version(remote));
            var result = localVersion.CompareTo(remoteVersion);
            return result < 0;
        }

        private static Version FillMissingParts(Version version)
        {
            return new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
        }
    }
}
