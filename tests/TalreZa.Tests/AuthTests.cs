using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using TalreZa.Contracts;
using TalreZa.Exceptions;
using TalreZa.Responses;
using Xunit;

namespace TalreZa.Tests;

[Collection("backend")]
public class AuthTests
{
    private readonly BackendFixture backend;
    public AuthTests(BackendFixture backend) { this.backend = backend; }

    private static string NewEmail() => $"{Guid.NewGuid():N}@game.test";

    [Fact]
    public async Task SignUpStoresTheHashedPasswordAtTheAuthUrl()
    {
        var sdk = backend.NewSdk();
        sdk.baseUrl = backend.Url + "elsewhere/";
        var email = NewEmail();
        var auth = (MBAuth)await sdk.auth.SignUp(email, "password1");
        var stored = backend.StandIn.Store.Table("auths")[auth.id];
        Assert.Equal(email, stored["email"].ToString());
        // The stored form is "pbkdf2$iterations$salt$hash": [0] is the scheme, [1] is 600000, [2]
        // is a base64 salt and [3] is a base64 32-byte PBKDF2-SHA256 hash, which the next line
        // recomputes.
        var password = stored["password"].ToString().Split('$');
        Assert.Equal(("pbkdf2", "600000"), (password[0], password[1]));
        Assert.Equal(Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2("password1", Convert.FromBase64String(password[2]), 600000, HashAlgorithmName.SHA256, 32)), password[3]);
        var again = (MBAuth)await sdk.auth.SignUp(NewEmail(), "password1");
        // The same password stored for a second account gives a different string, which shows the
        // salt is made per record.
        Assert.NotEqual(stored["password"].ToString(), backend.StandIn.Store.Table("auths")[again.id]["password"].ToString());
        // tokenValidUntil is a Windows file time and should fall about 60 days ahead, within the
        // last 0.1 day (about 2.4 hours) of that mark.
        Assert.InRange(DateTime.FromFileTimeUtc(auth.tokenValidUntil), DateTime.UtcNow.AddDays(59.9), DateTime.UtcNow.AddDays(60));
    }

    [Fact]
    public async Task LoginReturnsTheStoredAuth()
    {
        var sdk = backend.NewSdk();
        // With authBaseUrl cleared, sign-up and login are still expected to succeed through the
        // SDK's other URLs.
        sdk.authBaseUrl = null;
        var email = NewEmail();
        var created = (MBAuth)await sdk.auth.SignUp(email, "password1");
        var auth = (MBAuth)await sdk.auth.Login(email, "password1");
        Assert.Equal(created.id, auth.id);
        Assert.Equal(email, auth.email);

        // A record stored before passwords were salted still logs in.
        var older = NewEmail();
        // Keyed by the email, which is also its id. The password is the lowercase hex SHA-256 with
        // no '$' parts.
        backend.StandIn.Store.Table("auths")[older] = new JsonObject { ["id"] = older, ["email"] = older, ["password"] = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("password1"))).ToLowerInvariant() };
        Assert.Equal(older, ((MBAuth)await sdk.auth.Login(older, "password1")).id);
    }

    [Fact]
    public async Task RecoverAccountAnswersForAKnownEmail()
    {
        var sdk = backend.NewSdk();
        var email = NewEmail();
        await sdk.auth.SignUp(email, "password1");
        Assert.Equal("sent", (await sdk.auth.RecoverAccount(email)).status);
    }

    [Fact]
    public async Task GetAuthStatusDescribesTheBackend()
    {
        var status = await backend.NewSdk().auth.GetAuthStatus();
        Assert.Equal("Backend", status.stackName);
        Assert.False(string.IsNullOrEmpty(status.apiVersion));
        Assert.Equal(1, status.mainDatabaseStatus);
    }

    [Fact]
    public async Task RefusalsNameTheirStatusAndAllIsLogged()
    {
        var sdk = backend.NewSdk();
        var taken = NewEmail();
        var lines = new Lines();
        // Trace.Listeners is process-wide, so the listener is removed in finally; otherwise it
        // would go on collecting from later tests.
        Trace.Listeners.Add(lines);
        try
        {
            await sdk.auth.SignUp(taken, "password1");
            Assert.Contains(lines.All, l => l.StartsWith("Info Method.AuthMethods.SignUp: Created auth " + taken));
            // Asserts that the call throws ValidationException and that its Errors hold exactly
            // the enum name of the expected status.
            async Task Refused(AuthRequestStatus status, Func<Task> call) =>
                Assert.Equal(status.ToString(), Assert.Single((await Assert.ThrowsAsync<ValidationException>(call)).Errors));
            await Refused(AuthRequestStatus.UserEmailOverlap, () => sdk.auth.SignUp(taken, "password1"));
            await Refused(AuthRequestStatus.NotEmailFormat, () => sdk.auth.SignUp("player.test", "password1"));
            await Refused(AuthRequestStatus.PasswordNotEnough, () => sdk.auth.SignUp(NewEmail(), "short"));
            // 33 characters is one too many for PasswordTooMuch, while "short" (5) is too few for
            // PasswordNotEnough in both sign-up and login.
            await Refused(AuthRequestStatus.PasswordTooMuch, () => sdk.auth.SignUp(NewEmail(), new string('x', 33)));
            await Refused(AuthRequestStatus.NoUserWithEmail, () => sdk.auth.Login(NewEmail(), "password1"));
            await Refused(AuthRequestStatus.PasswordNotEnough, () => sdk.auth.Login(taken, "short"));
            await Refused(AuthRequestStatus.NotRightPassword, () => sdk.auth.Login(taken, "password2"));
            await Assert.ThrowsAsync<NotFoundException>(() => sdk.auth.RecoverAccount(NewEmail()));
            // Eight error lines: seven refusals plus the RecoverAccount of an unknown email.
            Assert.Equal(8, lines.All.Count(l => l.StartsWith("Error Method.AuthMethods.")));
            Assert.Contains(lines.All, l => l.Contains($"Error while logging in {taken}"));
        }
        finally
        {
            Trace.Listeners.Remove(lines);
        }
    }

    /// <summary>
    /// Keeps every trace message; Write and WriteLine each add one entry, so a message is never
    /// split across lines.
    /// </summary>
    private class Lines : TraceListener
    {
        public readonly List<string> All = new();
        public override void Write(string message) => All.Add(message);
        public override void WriteLine(string message) => All.Add(message);
    }
}
