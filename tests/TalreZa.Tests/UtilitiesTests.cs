/*
 * Covers SDK helpers outside the endpoint clients: token creation and inspection, number
 * formatting, analytics and error reporting, user property tracking, query strings and JSON
 * converters. The analytics, report and user property tests set static callbacks on DalvaTec and
 * reset them in finally blocks. Those callbacks are process-wide and would otherwise reach other
 * tests in the shared collection.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TalreZa.Formatter;
using TalreZa.JWT;
using TalreZa.Methods;
using TalreZa.Models;
using Xunit;

namespace TalreZa.Tests;

[Collection("backend")]
public class UtilitiesTests
{
    private const string Secret = "a-test-secret-of-at-least-32-bytes!";
    private readonly BackendFixture backend;
    public UtilitiesTests(BackendFixture backend) { this.backend = backend; }

    [Fact]
    public async Task TestTokenCarriesItsClaimsAndValidates()
    {
        // The token expires in one hour and carries ticket number 7, which is read back as the
        // string "7".
        var token = JwtHelper.GenerateTestToken(Secret, "acc-1", DateTime.UtcNow.AddHours(1), "queue", 7);
        Assert.True(await JwtHelper.ValidateTestToken(Secret, token));
        Assert.Equal("acc-1", JwtHelper.GetClaim(token, "accountId"));
        Assert.Equal("7", JwtHelper.GetTicketNumberFromToken(token));
        // With an hour left, a margin of 30 does not count as about to expire but 90 does, which
        // fits a margin in minutes: 60 lies between 30 and 90.
        Assert.False(JwtHelper.IsTokenExpiredOrAboutToExpire(token, 30));
        Assert.True(JwtHelper.IsTokenExpiredOrAboutToExpire(token, 90));
    }

    [Fact]
    public async Task ExpiredOrWronglySignedTokensFail()
    {
        // This token expired an hour ago and was made without a ticket number, so validation
        // fails, the default-margin check reports it expired, and no ticket number comes back.
        var expired = JwtHelper.GenerateTestToken(Secret, "acc-1", DateTime.UtcNow.AddHours(-1), "queue");
        Assert.False(await JwtHelper.ValidateTestToken(Secret, expired));
        Assert.True(JwtHelper.IsTokenExpiredOrAboutToExpire(expired));
        Assert.Null(JwtHelper.GetTicketNumberFromToken(expired));
        var token = JwtHelper.GenerateTestToken(Secret, "acc-1", DateTime.UtcNow.AddHours(1), "queue");
        // Validating with the secret in upper case means a different key, so the signature check
        // must fail.
        Assert.False(await JwtHelper.ValidateTestToken(Secret.ToUpperInvariant(), token));
    }

    [Fact]
    public void LoginTokenCarriesTheId()
    {
        // Login tokens take only the account id and carry a type claim of "login".
        var token = JwtHelper.GenerateLoginToken("acc-2");
        Assert.Equal("acc-2", JwtHelper.GetClaim(token, "accountId"));
        Assert.Equal("login", JwtHelper.GetClaim(token, "type"));
    }

    [Fact]
    public void ScientificNumbersBecomeDecimals()
    {
        // The exponent shifts the decimal point, padding with zeros and keeping the sign: 1.5E-05
        // moves five places left to 0.000015, and -2.5e3 moves three right to -2500. A lowercase e
        // is accepted, and plain numbers pass through unchanged.
        Assert.Equal("0.000015", NumberFormatter.ScientificToDecimalString("1.5E-05"));
        Assert.Equal("-2500", NumberFormatter.ScientificToDecimalString("-2.5e3"));
        Assert.Equal("123.45", NumberFormatter.ScientificToDecimalString("123.45"));
    }

    [Fact]
    public async Task RequestsAndErrorsReachAnalyticsAndTheReportCallback()
    {
        var events = new List<(string Name, Dictionary<string, object> Props)>();
        var errors = new List<(string Url, int? Status)>();
        // Every SDK instance reports through these static hooks, hence the finally block that
        // resets them to null.
        DalvaTec.LogAnalytics = (name, props) => events.Add((name, props));
        DalvaTec.ReportCallback = (url, method, throttles, retries, message, status) => errors.Add((url, status));
        try
        {
            var sdk = backend.NewSdk();
            await sdk.auth.GetAuthStatus();
            // A successful call emits exactly a start event and then an end event.
            Assert.Equal(new[] { AnalyticsEvent.EventNames.startRequest, AnalyticsEvent.EventNames.endRequest }, events.Select(e => e.Name));
            var end = events[1].Props;
            Assert.Equal(200, end["status"]);
            Assert.True((double)end["executionTimeInMs"] >= 0);
            // globalRequestCount is a static running count, so it is compared with the counter's
            // current value.
            Assert.Equal(DalvaTecBase.GlobalRequestCount, end["globalRequestCount"]);
            // RoundtripKind keeps the kind stated in the string, so a Utc result shows the date
            // was written in UTC form.
            Assert.Equal(DateTimeKind.Utc, DateTime.Parse((string)end["date"], null, System.Globalization.DateTimeStyles.RoundtripKind).Kind);

            // Recovery for an unknown address fails with 404 and reaches the report callback with
            // its URL; the three direct reports that follow make no request.
            await Assert.ThrowsAnyAsync<Exception>(() => sdk.auth.RecoverAccount("nobody@game.test"));
            new AnalyticsEvent().ReportNotFoundError("realms", "r-1", null);
            new AnalyticsEvent().ReportS3Error("denied", "https://s3.test/put");
            new AnalyticsEvent().ReportSteamTicketValidationError("765", new byte[] { 1, 171 }, "bad ticket");
            // The not-found report carries 404 with no URL, the upload error carries its URL but
            // no status, and the ticket error carries neither.
            Assert.Equal(new (string, int?)[] { (sdk.authBaseUrl + "auth/recover", 404), (null, 404), ("https://s3.test/put", null), (null, null) }, errors);
            // Ticket bytes are reported as uppercase hex with two digits per byte: 1 gives 01 and
            // 171 gives AB.
            Assert.Equal("01AB", events.Last().Props["steamTicket"]);
            // Skip(3) drops both events of the first call and the start of the failed one. The
            // failed request then adds a backendError rather than an endRequest, followed by one
            // event per direct report.
            Assert.Equal(new[] { "backend:backendError", "backend:backendError", "backend:s3UploadError", "backend:steamTicketValidationError" },
                events.Skip(3).Select(e => e.Name));
        }
        finally
        {
            DalvaTec.LogAnalytics = null;
            DalvaTec.ReportCallback = null;
        }
    }

    [Fact]
    public async Task UserPropertiesAreKeptAndHandedOnOnlyWhenChanged()
    {
        var handed = new List<Dictionary<string, object>>();
        // Collects each property set handed on, so the test can count them.
        DalvaTec.SetUserProperties = (name, props) => handed.Add(props);
        try
        {
            var properties = new UserProperties(backend.NewSdk().userPropertiesStore);
            // The initial report is the first hand-on and stores BuildId alongside the parsed
            // level.
            await properties.ReportUserProperties("{\"level\":3}", "b-1");
            // An equal value returns false and hands nothing on, while a changed one returns true,
            // so the total with the initial report is two.
            Assert.False(await properties.UpdateIfValuesChanged(new Dictionary<string, object> { ["level"] = 3L }));
            Assert.True(await properties.UpdateIfValuesChanged(new Dictionary<string, object> { ["level"] = 4L }));
            Assert.Equal(2, handed.Count);
            var kept = (Dictionary<string, object>)await properties.GetUserProperties();
            Assert.Equal(4L, kept["level"]);
            Assert.Equal("b-1", kept["BuildId"]);
            // Setting a single property hands on a set containing the new key and leaves the kept
            // level unchanged.
            await properties.UpdateUserProperties("SteamTicketValidationFailed", true);
            Assert.Equal(true, handed.Last()["SteamTicketValidationFailed"]);
            Assert.Equal(4L, ((Dictionary<string, object>)await properties.GetUserProperties())["level"]);
        }
        finally
        {
            DalvaTec.SetUserProperties = null;
        }
    }

    [Fact]
    public void QueryParametersAreUrlEncoded()
    {
        // Values are form-encoded: a space becomes +, & becomes %26, and the bool is written as
        // True.
        var query = new QueryParameters { appId = "a b", accountId = "x&y", includeDisabled = true, limit = 5 };
        Assert.Equal("appId=a+b&accountId=x%26y&includeDisabled=True&limit=5", query.ToString());
    }

    [Fact]
    public void ConvertersRoundTripDoublesAndOrderProperties()
    {
        // 0.1 + 0.2 is 0.30000000000000004 as a double, so only a round-trip format parses back to
        // an equal value.
        var value = 0.1 + 0.2;
        var json = JsonConvert.SerializeObject(new[] { value }, new RoundtrippableDoubleConverter());
        Assert.Equal("[0.30000000000000004]", json);
        Assert.Equal(value, JsonConvert.DeserializeObject<double[]>(json)[0]);
        // The properties are declared b, c, a and are written sorted by name.
        var ordered = JsonConvert.SerializeObject(new { b = 1, c = 2, a = 3 }, new JsonSerializerSettings { ContractResolver = new OrderedContractResolver() });
        Assert.Equal(new[] { "a", "b", "c" }, JObject.Parse(ordered).Properties().Select(p => p.Name));
    }
}
