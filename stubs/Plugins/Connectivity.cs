// Stands in for Plugin.Connectivity (not served by any registry here). The phone's network is on
// unless the device stand-in or a test switches it off through IsConnected, which raises
// ConnectivityChanged; IsRemoteReachable really opens a TCP connection to the URL's host and port.
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static bool IsSupported => true;

        public static NetworkConnectivity Current { get; } = new NetworkConnectivity();
    }

    public class NetworkConnectivity
    {
        const int ReachTimeoutMs = 3000;

        bool isConnected = true;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public bool IsConnected
        {
            get => isConnected;
            set
            {
                if (isConnected == value)
                    return;
                isConnected = value;
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = value });
            }
        }

        /// <summary>
        /// Whether a TCP connection to the URL's host and port (80 for a bare host name) opens
        /// within a few seconds. Always false while the network is off.
        /// </summary>
        public async Task<bool> IsRemoteReachable(string url)
        {
            if (!IsConnected)
                return false;
            var (host, port) = Uri.TryCreate(url, UriKind.Absolute, out var uri) ? (uri.Host, uri.Port) : (url, 80);
            using var client = new TcpClient();
            using var timeout = new CancellationTokenSource(ReachTimeoutMs);
            try
            {
                await client.ConnectAsync(host, port, timeout.Token);
                return true;
            }
            catch (Exception e) when (e is SocketException || e is OperationCanceledException || e is ArgumentException)
            {
                return false;
            }
        }
    }
}
