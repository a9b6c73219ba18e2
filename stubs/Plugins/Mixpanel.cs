// Stands in for the Mixpanel client (an analytics service; not served by any registry here): it
// records what it is handed, for a test or the device stand-in to read, and sends nothing.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Mixpanel
{
    public class MixpanelClient
    {
        readonly string token;

        public MixpanelClient(string token)
        {
            this.token = token;
        }

        /// <summary>
        /// Every event any client has tracked, oldest first.
        /// </summary>
        public static List<(string Token, string Event, Dictionary<string, string> Properties)> Tracked { get; } =
            new List<(string, string, Dictionary<string, string>)>();

        /// <summary>
        /// Every set of user properties any client has sent, oldest first.
        /// </summary>
        public static List<(string Token, Dictionary<string, object> Properties)> PeopleSet { get; } =
            new List<(string, Dictionary<string, object>)>();

        /// <summary>
        /// False, recording nothing, without a project token to send to.
        /// </summary>
        public Task<bool> TrackAsync(string @event, IDictionary<string, string> properties)
        {
            if (string.IsNullOrEmpty(token))
                return Task.FromResult(false);
            lock (Tracked)
                Tracked.Add((token, @event, new Dictionary<string, string>(properties)));
            return Task.FromResult(true);
        }

        public Task<bool> PeopleSetAsync(IDictionary<string, object> properties)
        {
            if (string.IsNullOrEmpty(token))
                return Task.FromResult(false);
            lock (PeopleSet)
                PeopleSet.Add((token, new Dictionary<string, object>(properties)));
            return Task.FromResult(true);
        }
    }
}
