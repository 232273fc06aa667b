using TalreZa;
using Xunit;

namespace TalreZa.Tests;

/// <summary>
/// Starts the backend stand-in in-process on a free loopback port, once for all tests.
/// </summary>
public class BackendFixture : IAsyncLifetime
{
    public Backend.StandIn StandIn { get; private set; }

    public string Url { get; private set; }

    public async Task InitializeAsync()
    {
        StandIn = Backend.StandIn.Build(new[] { "--urls", "http://127.0.0.1:0" });
        await StandIn.App.StartAsync();
        Url = StandIn.App.Urls.First() + "/";
    }

    public async Task DisposeAsync() => await StandIn.App.StopAsync();

    /// <summary>
    /// A DalvaTec as a game creates it, with every URL field pointing at the stand-in.
    /// </summary>
    public DalvaTec NewSdk()
    {
        return new DalvaTec
        {
            baseUrl = Url,
            gatekeeperBaseUrl = Url,
            loginQueueBaseUrl = Url,
            loginQueueCdnBaseUrl = Url,
            twitchDropsEntitlementsBaseUrl = Url,
            authBaseUrl = Url,
        };
    }
}

[CollectionDefinition("backend")]
public class BackendCollection : ICollectionFixture<BackendFixture>
{
}
