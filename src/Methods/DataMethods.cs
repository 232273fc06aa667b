/*
 * Deletes server-side records through a single HTTP DELETE endpoint, with the kind of record named
 * in the JSON body rather than in the URL. Each public method builds a small JSON body holding a
 * type string and an id, then passes it to the shared private sender, which reports only whether
 * the status code was a success. Every public method carries an Obsolete attribute whose error
 * flag is false, so callers get a compiler warning, not an error.
 */
using TalreZa.Http;
using TalreZa.Methods.Opts;
using TalreZa.Models;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace TalreZa.Methods
{
    public class DataMethods : MethodsBase
    {
        /// <summary>
        /// The SDK instance goes to the base class, which supplies the Http client and Options this
        /// class reads.
        /// </summary>
        public DataMethods(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// To be used in indirect methods only
        /// </summary>
        private async Task<bool> DeleteItem(string json)
        {
            // When Options or its URL is null, the base address falls back to
            // TalreZaOptions.DefaultURI, and "/buildonline/data" is appended either way.
            HttpResponseMessage response = await Http.Delete($"{(Options?.URL ?? TalreZaOptions.DefaultURI)}/buildonline/data", json);

            // Only the status code is kept, so a 404 or 500 comes back as false rather than as an
            // error.
            return response.IsSuccessStatusCode;
        }

        [Obsolete("`data.DeleteAccount` is deprecated and will be removed in a future release, please use `accounts.DeleteAccount` instead", false)]
        public async Task<bool> DeleteAccount(string id, bool cascade = false)
        {
            // Account is the only type whose body carries an options object; cascade goes nested
            // inside it, not at the top level.
            string json = JSON.Stringify(new
            {
                type = "account",
                id,
                options = new
                {
                    cascade = cascade
                }
            });

            return await DeleteItem(json);
        }

        [Obsolete("`data.DeleteApp` is deprecated and will be removed in a future release, please use `apps.DeleteApp` instead", false)]
        public async Task<bool> DeleteApp(string id)
        {
            // The remaining methods differ only in the type string: app, character, config,
            // pvpsession, realm and session.
            string json = JSON.Stringify(new
            {
                type = "app",
                id
            });

            return await DeleteItem(json);
        }

        [Obsolete("`data.DeleteCharacter` is deprecated and will be removed in a future release, please use `characters.DeleteCharacter` instead", false)]
        public async Task<bool> DeleteCharacter(string id)
        {
            string json = JSON.Stringify(new
            {
                type = "character",
                id
            });

            return await DeleteItem(json);
        }

        [Obsolete("`data.DeleteConfig` is deprecated and will be removed in a future release, please use `configs.DeleteConfig` instead", false)]
        public async Task<bool> DeleteConfig(string id)
        {
            string json = JSON.Stringify(new
            {
                type = "config",
                id
            });

            return await DeleteItem(json);
        }

        [Obsolete("`data.DeletePvpSession` is deprecated and will be removed in a future release, please use `pvpSessions.DeletePvpSession` instead", false)]
        public async Task<bool> DeletePvpSession(string id)
        {
            string json = JSON.Stringify(new
            {
                type = "pvpsession",
                id
            });

            return await DeleteItem(json);
        }

        [Obsolete("`data.DeleteRealm` is deprecated and will be removed in a future release, please use `realms.DeleteRealm` instead", false)]
        public async Task<bool> DeleteRealm(string id)
        {
            string json = JSON.Stringify(new
            {
                type = "realm",
                id
            });

            return await DeleteItem(json);
        }

        [Obsolete("`data.DeleteSession` is deprecated and will be removed in a future release, please use `sessions.DeleteSession` instead", false)]
        public async Task<bool> DeleteSession(string realmId)
        {
            // The parameter is named realmId, but it is sent under the id key with type "session".
            string json = JSON.Stringify(new
            {
                type = "session",
                id = realmId
            });

            return await DeleteItem(json);
        }
    }
}
