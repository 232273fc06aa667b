using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using TalreZa.Contracts;
using TalreZa.Models;

namespace TalreZa.Methods {
    public partial class MethodsBase {
        /// <summary>
        /// The backend's auth records.
        /// </summary>
        protected AuthRecords auth => new AuthRecords(this.sdk);

        /// <summary>
        /// The SDK's log.
        /// </summary>
        protected Logs log { get; } = new Logs();

        /// <summary>
        /// The SHA-256 digest of <paramref name="value"/> as lowercase hex.
        /// </summary>
        protected static string SHA256(string value) => ComputeSha256Hash(value);

        /// <summary>
        /// The stored form of a password: "pbkdf2${iterations}${salt}${hash}", a salted PBKDF2-SHA-256 hash, salt and hash in base64.
        /// </summary>
        protected static string HashPassword(string password, string salt = null, int iterations = 600_000) {
            // A fresh 16-byte random salt is drawn when none is given. Verification passes the
            // stored salt back in, so the same string is rebuilt.
            salt ??= Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
            // The salt must be valid base64 or FromBase64String throws. The output is a 32-byte
            // key.
            var hash = Rfc2898DeriveBytes.Pbkdf2(password, Convert.FromBase64String(salt), iterations, HashAlgorithmName.SHA256, 32);
            // '$' separates the four fields, and base64 never contains '$', so splitting gives
            // exactly four parts.
            return $"pbkdf2${iterations}${salt}${Convert.ToBase64String(hash)}";
        }

        /// <summary>
        /// Whether <paramref name="password"/> is the one <paramref name="stored"/> was made from: by <see cref="HashPassword"/>, or by the older unsalted <see cref="SHA256(string)"/>.
        /// </summary>
        protected static bool VerifyPassword(string password, string stored) {
            var parts = stored?.Split('$');
            // The iteration count is taken from the stored string, so hashes made with other
            // counts still verify, and a non-numeric count makes int.Parse throw. Anything not
            // shaped "pbkdf2$n$salt$hash" is compared as unsalted SHA-256 hex; a null stored value
            // never matches.
            return parts?.Length == 4 && parts[0] == "pbkdf2"
                ? HashPassword(password, parts[2], int.Parse(parts[1])) == stored
                : SHA256(password) == stored;
        }
    }

    /// <summary>
    /// The backend's auth records, at the SDK's auth URL (its base URL when unset).
    /// </summary>
    public class AuthRecords : MethodsBase {
        public AuthRecords(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// The email is escaped so characters such as '+' or '&amp;' stay part of the value.
        /// </summary>
        public Task<MBAuth[]> GetAuthsByEmail(string email) => this.Request<MBAuth[]>(HttpMethod.Get, "auth?email=" + Uri.EscapeDataString(email), null, this.sdk.authBaseUrl);

        public Task<MBAuth[]> CreateAuth(MBAuth auth) => this.Request<MBAuth[]>(HttpMethod.Post, "auth", auth, this.sdk.authBaseUrl);

        public async Task<IAuthRecover[]> RecoverAuth(string email) => await this.Request<AuthRecover[]>(HttpMethod.Post, "auth/recover", new { email }, this.sdk.authBaseUrl);

        public async Task<IAuthStatus[]> GetAuthStatus() => await this.Request<AuthStatus[]>(HttpMethod.Get, "auth/status", null, this.sdk.authBaseUrl);
    }
}
