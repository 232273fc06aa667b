using System;
using System.Net.Http;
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
    }

    /// <summary>
    /// The backend's auth records, at the SDK's auth URL (its base URL when unset).
    /// </summary>
    public class AuthRecords : MethodsBase {
        public AuthRecords(DalvaTecBase sdk) : base(sdk) { }

        public Task<MBAuth[]> GetAuthsByEmail(string email) => this.Request<MBAuth[]>(HttpMethod.Get, "auth?email=" + Uri.EscapeDataString(email), null, this.sdk.authBaseUrl);

        public Task<MBAuth[]> CreateAuth(MBAuth auth) => this.Request<MBAuth[]>(HttpMethod.Post, "auth", auth, this.sdk.authBaseUrl);

        public async Task<IAuthRecover[]> RecoverAuth(string email) => await this.Request<AuthRecover[]>(HttpMethod.Post, "auth/recover", new { email }, this.sdk.authBaseUrl);

        public async Task<IAuthStatus[]> GetAuthStatus() => await this.Request<AuthStatus[]>(HttpMethod.Get, "auth/status", null, this.sdk.authBaseUrl);
    }
}
