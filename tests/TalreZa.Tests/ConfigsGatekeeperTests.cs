using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Newtonsoft.Json.Linq;
using TalreZa.Exceptions;
using TalreZa.Models;
using Xunit;

namespace TalreZa.Tests;

[Collection("backend")]
public class ConfigsGatekeeperTests
{
    private readonly BackendFixture backend;
    public ConfigsGatekeeperTests(BackendFixture backend) { this.backend = backend; }

    public class LevelInfo { public int level; }
    /// <summary>
    /// Config&lt;object&gt; marked as IConfig, so the UpsertConfig overload for an untyped config
    /// is the one that gets called.
    /// </summary>
    private class UntypedConfig : Config<object>, IConfig { }

    [Fact]
    public async Task ConfigsAreUpsertedSignedReadListedAndDeleted()
    {
        var sdk = backend.NewSdk();
        var id = Guid.NewGuid().ToString();

        // The constructor argument is the config's data and info is set apart. The stored sig is
        // the base64 SHA-256 of the data's compact JSON, which the next line rebuilds.
        var upserted = await sdk.configs.UpsertConfig(new Config<object>(new { key = "v" }) { id = id, info = new { level = 3 } });
        Assert.Equal(id, upserted.id);
        var sig = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes("{\"key\":\"v\"}")));
        Assert.Equal(sig, (string)backend.StandIn.Store.Table("configs")[id]["sig"]);

        Assert.Equal(3, (await sdk.configs.GetConfig<LevelInfo>(id)).info.level);
        Assert.Contains(await sdk.configs.GetConfigs_AdminOnly(), c => c.id == id);
        Assert.Equal(id, (await sdk.configs.DeleteConfig(id)).id);

        var error = await Assert.ThrowsAsync<NotFoundException>(() => sdk.configs.GetConfig(id));
        // A missing config is expected to give exactly this message.
        Assert.Equal("RequestFailed: Failed to get content", error.Message);
        await Assert.ThrowsAsync<NotFoundException>(() => sdk.configs.DeleteConfig(id));
    }

    [Fact]
    public async Task UntypedAndDefaultUpsertsSignOnlyConfigsWithData()
    {
        var sdk = backend.NewSdk();
        var id = Guid.NewGuid().ToString();

        var untyped = await sdk.configs.UpsertConfig(new UntypedConfig { id = id });
        Assert.Equal(id, untyped.id);
        // A config with no data is stored with no sig at all.
        Assert.False(backend.StandIn.Store.Table("configs")[id].ContainsKey("sig"));

        // With no argument, the SDK builds a config whose data, read back as a Newtonsoft JObject,
        // has key "value".
        var made = await sdk.configs.UpsertConfig();
        Assert.Equal("value", (string)((JObject)made.data)["key"]);
        Assert.NotNull(backend.StandIn.Store.Table("configs")[made.id]["sig"]);
    }

    [Fact]
    public async Task GetConfigFlagsSetsServerFlagsAndKeepsThemWhenNoneAreFound()
    {
        var sdk = backend.NewSdk();
        // ConfigId is static and shared by every SDK instance, so it is saved here and restored in
        // finally for the other tests.
        var configId = DalvaTecBase.ConfigId;
        try
        {
            DalvaTecBase.ConfigId = Guid.NewGuid().ToString();
            await sdk.configs.UpsertConfig(new Config<object> { id = DalvaTecBase.ConfigId, info = new { Flags = new { SaveToS3 = true } } });
            await sdk.GetConfigFlags();
            var flags = sdk.ServerFlags;
            Assert.True(flags.SaveToS3);

            DalvaTecBase.ConfigId = Guid.NewGuid().ToString();
            await sdk.GetConfigFlags();
            // No config exists under the second id, and ServerFlags is expected to remain the very
            // same object.
            Assert.Same(flags, sdk.ServerFlags);
        }
        finally
        {
            DalvaTecBase.ConfigId = configId;
        }
    }

    [Fact]
    public async Task GatekeeperReturnsTheEnvironmentsEndpointsFromItsOwnUrl()
    {
        var sdk = backend.NewSdk();
        sdk.baseUrl = "http://127.0.0.1:9/";
        var environment = Guid.NewGuid().ToString();
        backend.StandIn.Store.Table("gatekeeper")[environment] = new JsonObject
        {
            ["endpoints"] = new JsonObject { ["queue"] = "q", ["queueCdn"] = "cdn", ["rest"] = backend.Url, ["wss"] = "ws" },
        };

        var byId = await sdk.gatekeeper.GetEndpoints(environment);
        Assert.Equal(backend.Url, byId.endpoints.rest);
        var byOpts = await sdk.gatekeeper.GetEndpoints(new GatekeeperOpts { EnvironmentOverride = environment });
        Assert.Equal(("q", "cdn", "ws"), (byOpts.endpoints.queue, byOpts.endpoints.queueCdn, byOpts.endpoints.wss));

        // An environment with no seeded entry throws NotFoundException.
        await Assert.ThrowsAsync<NotFoundException>(() => sdk.gatekeeper.GetEndpoints(Guid.NewGuid().ToString()));
    }

    [Fact]
    public void GatekeeperEndpointFollowsTheEnvironmentUnlessOverridden()
    {
        // No backend is needed here. The default gives the plain host, and EnvironmentOverride
        // "staging" adds "-staging" to the host name.
        Assert.Equal("https://enter.gamehost.example/gatekeeper", new GatekeeperOpts().GenerateEndpoint());
        Assert.Equal("https://enter-staging.gamehost.example/gatekeeper", new GatekeeperOpts { EnvironmentOverride = "staging" }.GenerateEndpoint());
    }
}
