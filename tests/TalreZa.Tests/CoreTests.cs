/*
 * Exercises the SDK's core request path against FakeClient. FakeClient is an ITalreZaHttpClient
 * that records each request and either answers with a settable status and body or blocks until its
 * cancellation source fires. Each test builds a DalvaTec through SdkWith and sets headers, a build
 * id or offline state. It then makes account calls and inspects the recorded requests, the
 * exception types thrown and the SDK's own state. The fake's fields are changed between calls
 * within one test, so a status or body set earlier stays in force until it is set again.
 */
using System.Net;
using System.Net.Http.Headers;
using TalreZa.Exceptions;
using TalreZa.Models;
using Xunit;

namespace TalreZa.Tests;

/// <summary>
/// A client a game hands in: answers every request with the set status and body, or holds it until cancelled.
/// </summary>
public class FakeClient : ITalreZaHttpClient
{
    /// <summary>
    /// Status for every response; it persists across calls until a test changes it.
    /// </summary>
    public HttpStatusCode Status = HttpStatusCode.OK;
    /// <summary>
    /// The default body is a JSON object with an empty data array, enough for calls that only need
    /// a successful answer.
    /// </summary>
    public string Body = "{\"data\":[]}";
    /// <summary>
    /// When true, SendAsync waits on the caller's cancellation token, so the request can end only
    /// by cancellation.
    /// </summary>
    public bool Hold;
    /// <summary>
    /// Each request is appended before any waiting, so a held request is already counted; the
    /// offline test polls this list to know its request is in flight.
    /// </summary>
    public readonly List<HttpRequestMessage> Requests = new();

    public HttpRequestHeaders DefaultRequestHeaders { get; } = new HttpRequestMessage().Headers;

    /// <summary>
    /// Task.Delay with an infinite timeout throws once source is cancelled, which is how a held
    /// request ends; otherwise a new response carrying the current Status and Body is returned.
    /// </summary>
    public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationTokenSource source)
    {
        Requests.Add(request);
        if (Hold) await Task.Delay(Timeout.Infinite, source.Token);
        return new HttpResponseMessage(Status) { Content = new StringContent(Body) };
    }
}

[Collection("backend")]
public class CoreTests
{
    private readonly BackendFixture backend;

    public CoreTests(BackendFixture backend)
    {
        this.backend = backend;
    }

    /// <summary>
    /// Each SDK gets its own OfflineKeyValueStore and a fixed base URL, so request URIs can be
    /// matched by prefix.
    /// </summary>
    private static DalvaTec SdkWith(FakeClient client) => new DalvaTec(client, new OfflineKeyValueStore()) { baseUrl = "http://backend.test/" };

    [Fact]
    public async Task SetupSendsTheTokensAndBuildIdTheGameSet()
    {
        var client = new FakeClient { Body = "{\"data\":[{\"id\":\"a1\",\"name\":\"Ann\"}]}" };
        var sdk = SdkWith(client);
        sdk.SetAuthHeader("Bearer t1");
        sdk.SetBuildId("b7");

        var account = await sdk.accounts.GetAccount<object>("a1");

        Assert.Equal("Ann", account.name);
        var request = Assert.Single(client.Requests);
        // StartsWith rather than Equal leaves room for a query string after the path.
        Assert.StartsWith("http://backend.test/accounts/a1", request.RequestUri.ToString());
        // The header value reaches the request unchanged, scheme word included.
        Assert.Equal("Bearer t1", request.Headers.Authorization.ToString());
    }

    [Fact]
    public async Task BackendErrorsReachTheGameAsTheirExceptions()
    {
        var client = new FakeClient();
        var sdk = SdkWith(client);
        var cases = new (HttpStatusCode status, Type exception)[]
        {
            (HttpStatusCode.NotFound, typeof(NotFoundException)),
            (HttpStatusCode.Forbidden, typeof(PermissionException)),
            (HttpStatusCode.TooManyRequests, typeof(TooManyRequestsException)),
            (HttpStatusCode.ServiceUnavailable, typeof(ServiceUnavailableException)),
            (HttpStatusCode.GatewayTimeout, typeof(GatewayTimeoutException)),
            (HttpStatusCode.BadRequest, typeof(ApiException)),
        };
        foreach (var (status, exception) in cases)
        {
            client.Status = status;
            // The same error body is used for every status, so the message check shows that each
            // exception type carries the backend's message text.
            client.Body = "{\"errors\":[{\"message\":\"name is required\",\"type\":\"ValidationError\"}]}";
            var thrown = await Assert.ThrowsAnyAsync<TalreZaException>(() => sdk.accounts.GetAccount<object>("a1"));
            Assert.IsType(exception, thrown);
            // The gateway-timeout exception is not expected to carry the body's message, so only
            // its type is checked.
            if (status != HttpStatusCode.GatewayTimeout) Assert.Contains("name is required", thrown.Message);
        }
        // Status is still BadRequest from the last loop pass, so this call yields ApiException
        // with the parsed errors list, and the first entry keeps its type field.
        Assert.Equal("ValidationError", Assert.IsType<ApiException>(
            await Assert.ThrowsAsync<ApiException>(() => sdk.accounts.GetAccount<object>("a1"))).Errors[0].type);
    }

    [Fact]
    public async Task GoingOfflineCancelsRunningRequestsAndRefusesNewOnes()
    {
        var client = new FakeClient { Hold = true };
        var sdk = SdkWith(client);
        sdk.SetAuthHeader("t");
        sdk.SetAccessToken("a");

        var running = sdk.accounts.GetAccount<object>("a1");
        while (client.Requests.Count == 0) await Task.Delay(10);
        // Going offline while the request is held cancels the SDK's source, which ends the fake's
        // delay.
        sdk.SetOffline(true);

        var cancelled = await Assert.ThrowsAsync<OfflineApiException>(() => running);
        Assert.Contains("went offline", cancelled.Message);
        Assert.True(sdk.IsOffline());
        // Going offline also clears both stored tokens.
        Assert.Null(sdk.AuthHeaderToken);
        Assert.Null(sdk.AccessToken);
        // The refused call never reaches the client, so the request list still holds only the
        // first, cancelled request.
        await Assert.ThrowsAsync<OfflineApiException>(() => sdk.accounts.GetAccount<object>("a1"));
        Assert.Single(client.Requests);

        // Going back online lets requests through; Hold is cleared so the next call returns
        // normally.
        sdk.SetOffline(false);
        client.Hold = false;
        await sdk.accounts.GetAccount<object>("a1");
        Assert.True(sdk.IsOnline());
    }

    [Fact]
    public async Task EmptyOrUnreadableAnswersAreRecordedAndShown()
    {
        var client = new FakeClient { Body = "" };
        var sdk = SdkWith(client);
        var shown = new List<string>();
        sdk.OnErrorScreen = shown.Add;

        await Assert.ThrowsAsync<MissingResponseBodyException>(() => sdk.accounts.GetAccount<object>("a1"));
        client.Body = "{}";
        await Assert.ThrowsAsync<DeserializationFailureException>(() => sdk.accounts.GetAccount<object>("a1"));
        client.Body = "{\"errors\":[{\"type\":\"LoginRequired\"}]}";
        await Assert.ThrowsAsync<TalreZa.Methods.Login.LoginRequiredException>(() => sdk.accounts.GetAccount<object>("a1"));

        // Only the missing-body and deserialization failures are recorded and passed to
        // OnErrorScreen; the login-required error is counted in neither.
        Assert.Equal(2, sdk.ApiErrors.Count);
        Assert.Equal(2, shown.Count);
    }

    [Fact]
    public async Task CloneForNewTokenWorksForAnotherPlayer()
    {
        var client = new FakeClient();
        var sdk = SdkWith(client);
        sdk.SetAuthHeader("player-1");
        sdk.SetBuildId("b7");

        // The clone gets the new auth header but shares sdk's store and the build id set on sdk.
        var clone = sdk.CloneForNewToken("player-2");
        await clone.accounts.GetAccount<object>("a1");
        await clone.CheckLoginQueueMessage();

        Assert.Same(sdk.store, clone.store);
        Assert.Equal("player-2", client.Requests[0].Headers.Authorization.ToString());
        // The queue check path ends in the build id inherited from sdk.
        Assert.EndsWith("/queue/b7", client.Requests[1].RequestUri.AbsolutePath);
    }

    [Fact]
    public void BuildDateAndPackageVersionComeFromTheVersionFile()
    {
        var buildDate = DalvaTecBase.GetBuildDate();

        // GetBuildDate must fall within the last day, and GetPackageVersion must equal that date
        // in UTC as yyyy-MM-dd.
        Assert.InRange(buildDate, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddMinutes(1));
        Assert.Equal(buildDate.ToUniversalTime().ToString("yyyy-MM-dd"), DalvaTecBase.GetPackageVersion());
    }
}
