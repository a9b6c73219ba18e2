// Starts the backend stand-in (stubs/JalralioServer) once, in this process, on 127.0.0.1 and a free
// port, and points the API client (Http.BaseUrl) at it. Test classes share it with [Collection("server")].
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using EvteVan.Interfaces;
using Jalralio.Azure.Api;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace EvteVan.Tests
{
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }

    public class ServerFixture : IAsyncLifetime
    {
        WebApplication server;

        public string BaseUrl { get; private set; }

        // The server's --min-version setting, changed while it runs; null for none.
        public string MinVersion
        {
            set => server.Configuration["min-version"] = value;
        }

        public async Task InitializeAsync()
        {
            // Http builds its client from Forms' Device.RuntimePlatform and DependencyService, which
            // both read Device.PlatformServices.
            Device.PlatformServices = DispatchProxy.Create<IPlatformServices, Platform>();
            DependencyService.RegisterSingleton<IAppVersion>(new AppVersion());

            server = JalralioServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            await server.StartAsync();
            BaseUrl = server.Urls.First() + "/";
            Http.BaseUrl = BaseUrl;
        }

        public Task DisposeAsync() => server.StopAsync();

        // The rows the server stored.
        public JalralioServer.Store Store => (JalralioServer.Store)((IApplicationBuilder)server).Properties["store"];

        public class Platform : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
            {
                "get_RuntimePlatform" => "Test",
                "GetAssemblies" => new Assembly[0],
                _ => throw new NotSupportedException(method.Name),
            };
        }

        class AppVersion : IAppVersion
        {
            public string GetVersion() => "1.0";

            public string GetBuild() => "1";
        }
    }
}
