using System.Net.Http;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using TalreZa.Exceptions;
using TalreZa.Methods;
using TalreZa.Models;
using Xunit;

namespace TalreZa.Tests;

[Collection("backend")]
public class MethodsBaseTests
{
    private readonly BackendFixture backend;

    public MethodsBaseTests(BackendFixture backend)
    {
        this.backend = backend;
    }

    /// <summary>
    /// Three info shapes linked by migrations: the first step renames a field and the second adds
    /// one.
    /// </summary>
    public class InfoV1 { public string title; }
    public class InfoV2 { public string name; }
    public class InfoV3 { public string name; public int level; }

    [Fact]
    public void MigrateWalksTheChainUntilTheInfoTypeStopsChanging()
    {
        var methods = backend.NewSdk().accounts;
        // Registered under its output version; the lookups below show its input version is one
        // less.
        methods.RegisterMigration<InfoV1, InfoV2>(2, v1 => new InfoV2 { name = v1.title });
        methods.RegisterMigration<InfoV2, InfoV3>(3, v2 => new InfoV3 { name = v2.name, level = 1 });

        // The account starts as InfoV1. Migrate applies V1 to V2, then V2 to V3, and stops because
        // no migration takes InfoV3; infoVersion is set to the last output version.
        var migrated = methods.Migrate(new IModelBase<object>[] { new Account<object> { id = "a", info = new InfoV1 { title = "Ann" } } });

        var info = Assert.IsType<InfoV3>(migrated.Single().info);
        Assert.Equal("Ann", info.name);
        Assert.Equal("3", migrated.Single().infoVersion);
        // Input version 1 and output version 2 both find the first migration; input type InfoV2
        // finds the second, whose input version is 2 and output version 3.
        Assert.Equal(typeof(InfoV2), methods.FindMigrationByInVersion(1).outType);
        Assert.Equal(typeof(InfoV2), methods.FindMigrationByOutVersion(2).outType);
        Assert.Equal(2, methods.FindMigrationByInputType(typeof(InfoV2)).inVersion);
        Assert.Equal(3, methods.FindMigrationByOutputType(typeof(InfoV3)).outVersion);
    }

    [Fact]
    public async Task UploadToS3GoesThroughTheEditorClientOrThePresignedUrl()
    {
        var sdk = backend.NewSdk();
        var body = "{\"asset\":\"" + Guid.NewGuid() + "\"}";
        // A temp file whose content is the uploaded body, mapped to a custom MIME type.
        var file = Path.GetTempFileName();
        File.WriteAllText(file, body);
        sdk.IsEditor = true;
        sdk.EditorSettings.AssetMap.Add(new AssetMapEntry { Path = file, MimeType = "application/x-spawnpoint" });
        // A second mapped file holding a few raw bytes; the upload pass fills in its Sha256.
        var image = new AssetMapEntry { Path = Path.GetTempFileName(), MimeType = "image/png" };
        File.WriteAllBytes(image.Path, new byte[] { 0x89, 0x50, 0xff, 0x00 });
        sdk.EditorSettings.AssetMap.Add(image);

        // Uploading the same body twice in editor mode must not fail, and the asset ends up keyed
        // by the body's SHA-256.
        await sdk.accounts.UploadToS3(body, "post");
        await sdk.accounts.UploadToS3(body, "post");

        var asset = backend.StandIn.Store.Table("assets")[MethodsBase.ComputeSha256Hash(body)];
        // The MIME type comes from the asset map entry whose file content matches the body.
        Assert.Equal("application/x-spawnpoint", asset["mimeType"].GetValue<string>());
        // Each asset map entry gets its Sha256 set to the lowercase hex hash of its file bytes.
        Assert.Equal(Convert.ToHexString(SHA256.HashData(File.ReadAllBytes(image.Path))).ToLowerInvariant(), image.Sha256);

        sdk.IsEditor = false;
        backend.StandIn.Store.Table("s3").Clear();
        // Outside the editor and without the SaveToS3 server flag, nothing is written to the s3
        // table.
        await sdk.accounts.UploadToS3(body, "post");
        Assert.Empty(backend.StandIn.Store.Table("s3"));

        sdk.ServerFlags = new ServerFlags { SaveToS3 = true };
        await sdk.accounts.UploadToS3(body, "post");
        var saved = JObject.Parse(backend.StandIn.Store.Table("s3")["test"]["body"].GetValue<string>());
        Assert.Equal(body, saved["RequestBody"].Value<string>());
    }

    [Fact]
    public void ChecksumsAreVerifiedOnlyWhenTheLogLevelAsks()
    {
        var sdk = backend.NewSdk();
        var json = "{\"a\":1}";
        sdk.AssetMap["bad"] = 42;

        // At the default log level a wrong checksum is ignored.
        sdk.accounts.ValidateSha256Checksum(json, "bad");
        sdk.MoonSdkLogLevel = SdkLogLevel.VerifyChecksum;
        sdk.accounts.ValidateSha256Checksum(json, MethodsBase.ComputeSha256Hash(json));
        var mismatch = Assert.Throws<ChecksumMismatchException>(() => sdk.accounts.ValidateSha256Checksum(json, "bad"));

        // The message carries the expected checksum followed by the AssetMap value stored under
        // that key.
        Assert.Contains("bad 42", mismatch.Message);
        // ComputeSha256Hash returns lowercase hex; this assertion pins its output for this exact
        // JSON text.
        Assert.Equal("015abd7f5cc57a2dd94b7590f04ad8084273905ee33ec5cebeae62276a97f862", MethodsBase.ComputeSha256Hash(json));
    }

    [Fact]
    public void AddBuildIdStampsOnlyRequestSettingsAndMetadata()
    {
        var sdk = backend.NewSdk();
        var setting = "{\"Content\":{\"ClassName\":\"NetworkRequestSetting\"}}";
        var other = "{\"Content\":{\"ClassName\":\"Weapon\"}}";

        // With no build id set yet, the text comes back unchanged.
        Assert.Equal(setting, sdk.accounts.AddBuildId(setting));
        sdk.LocalDataIndex.BuildInfo.BuildId = 7;

        Assert.Equal(7, JObject.Parse(sdk.accounts.AddBuildId(setting))["Content"]["BuildId"].Value<int>());
        // A Metadata header qualifies the document for stamping even when its Content class is not
        // a request setting.
        Assert.Equal(7, JObject.Parse(sdk.accounts.AddBuildId("{\"Metadata\":{\"ClassName\":\"Metadata\"},\"Content\":{\"ClassName\":\"Weapon\"}}"))["Content"]["BuildId"].Value<int>());
        // Any other class is left alone.
        Assert.Equal(other, sdk.accounts.AddBuildId(other));
    }

    [Fact]
    public void BinaryInfoFlagsFollowTheEditorAndTheRawMask()
    {
        var sdk = backend.NewSdk();
        var methods = sdk.accounts;
        var query = new QueryParameters();

        // Outside the editor with no mask, Full and Uncompressed are added and remove is true;
        // together these flags stringify as binaryInfo=6.
        methods.ApplyBinaryInfoFlags(query, out var remove);
        Assert.True(remove);
        Assert.Equal(BinaryInfo.Full | BinaryInfo.Uncompressed, query.BinaryInfo);
        Assert.Equal("?binaryInfo=6", query.Stringify());

        methods.BinaryInfoMask = BinaryInfo.Raw;
        // A Raw mask sets remove to false and adds Raw to the flags already on the reused query.
        methods.ApplyBinaryInfoFlags(query, out remove);
        Assert.False(remove);
        Assert.Equal(BinaryInfo.Raw | BinaryInfo.Full | BinaryInfo.Uncompressed, query.BinaryInfo);

        sdk.IsEditor = true;
        methods.BinaryInfoMask = BinaryInfo.Raw;
        methods.ApplyBinaryInfoFlags(query, out remove);
        // In the editor the mask replaces the flags outright.
        Assert.Equal(BinaryInfo.Raw, query.BinaryInfo);

        Assert.True(methods.ShouldSetBuildId());
        sdk.MoonSdkFeature = SdkFeature.SkipBuildPackaged;
        // The SkipBuildPackaged feature turns build-id stamping off.
        Assert.False(methods.ShouldSetBuildId());
    }

    [Fact]
    public void JsonHelpersOrderParseAndExtract()
    {
        // Keys sort ordinally at every level, so uppercase B comes before a, and the output has no
        // whitespace.
        Assert.Equal("{\"B\":0,\"a\":{\"b\":2,\"c\":1}}", MethodsBase.AlphabetizeAndStringify("{\"a\":{\"c\":1,\"b\":2},\"B\":0}"));
        Assert.Equal("http://s3/x", MethodsBase.DeserializeSnapshotInfo("{\"SnapshotInfo\":{\"Sha256\":\"h\",\"PresignedUrl\":\"http://s3/x\"}}").SnapshotInfo.PresignedUrl);
        // ExtractErrorMessage returns the last non-empty line and ignores the trailing newline.
        Assert.Equal("last line", MethodsBase.ExtractErrorMessage("first" + Environment.NewLine + "last line" + Environment.NewLine));
    }
}
