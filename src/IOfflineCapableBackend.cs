/*
 * Declares the asynchronous contract a backend implements for configs, accounts, characters,
 * realms and realm backups, plus a sync call and local id generation. Most operations come in
 * pairs: a generic overload with a caller-chosen info type, and an untyped overload that fixes it
 * to object and takes the untyped entity interfaces (IAccount, ICharacter, IRealm) as input.
 * Optional opts parameters default to null, so callers pass them only when needed. List calls take
 * the AdminOnly opts variants instead of the per-item ones.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using TalreZa.Models;
using TalreZa.Methods.Opts;
using System.Security.Cryptography;
using Microsoft.IdentityModel.Tokens;
using System.Net.Http;

namespace TalreZa
{
    public interface IOfflineCapableBackend
    {
        /**
		 * Generates a guid
		 * @returns {string}
		 */
        string GenerateGuid();

        /// <summary>
        /// The delegate is optional, and the returned bool is the only outcome the contract
        /// exposes.
        /// </summary>
        Task<bool> SyncToBackend(IBackendSyncDelegate syncDelegate = null);

        Task<IConfig<TInfo>> GetConfig<TInfo>(string id) where TInfo : class;

        Task<IConfig<object>> GetConfig(string id);

        Task<IAccount<T>> CreateAccount<T>(IAccount<T> account);

        Task<IAccount<object>> CreateAccount(IAccount account);

        Task<IAccount<T>> UpsertAccount<T>(IAccount<T> account, AccountMethodOpts.AccountOpts opts = null);

        Task<IAccount<object>> UpsertAccount(IAccount account, AccountMethodOpts.AccountOpts opts = null);

        Task<IAccount<TInfo>> GetAccount<TInfo>(string id, AccountMethodOpts.AccountOpts opts = null) where TInfo : class;

        Task<IAccount<object>> GetAccount(string id, AccountMethodOpts.AccountOpts opts = null);

        Task<IList<IAccount<TInfo>>> GetAccounts<TInfo>(AccountMethodOpts.AccountAdminOnlyOpts opts = null) where TInfo : class;
        Task<IList<IAccount<object>>> GetAccounts(AccountMethodOpts.AccountAdminOnlyOpts opts = null);
        Task<IAccount<T>> StoreAccountForRainyDay<T>(IAccount<T> account);
        Task<IAccount<object>> StoreAccountForRainyDay(IAccount account);
        /// <summary>
        /// Only account deletion has a cascade flag, and it defaults to false; DeleteCharacter
        /// takes just the id.
        /// </summary>
        Task<bool> DeleteAccount(string id, bool cascade = false);
        Task<ICharacter<TInfo>> CreateCharacter<TInfo>(ICharacter<TInfo> character);

        Task<ICharacter<object>> CreateCharacter(ICharacter character);

        Task<ICharacter<T>> UpsertCharacter<T>(ICharacter<T> character, CharacterMethodOpts.CharacterOpts opts = null);

        Task<ICharacter<object>> UpsertCharacter(ICharacter character, CharacterMethodOpts.CharacterOpts opts = null);

        Task<IList<ICharacter<TInfo>>> GetCharacters<TInfo>(CharacterMethodOpts.CharacterAdminOnlyOpts opts = null) where TInfo : class;
        Task<IList<ICharacter<object>>> GetCharacters(CharacterMethodOpts.CharacterAdminOnlyOpts opts = null);

        Task<ICharacter<TInfo>> GetCharacter<TInfo>(string id, CharacterMethodOpts.CharacterOpts opts = null) where TInfo : class;
        Task<ICharacter<object>> GetCharacter(string id, CharacterMethodOpts.CharacterOpts opts = null);

        Task<ICharacter<T>> StoreCharacterForRainyDay<T>(ICharacter<T> character);
        Task<ICharacter<object>> StoreCharacterForRainyDay(ICharacter character);
        Task<bool> DeleteCharacter(string id);
        Task<IRealm<TInfo>> CreateRealm<TInfo>(IRealm<TInfo> realm);
        Task<IRealm<object>> CreateRealm(IRealm realm);

        /// <summary>
        /// Unlike the account and character upserts, realm upsert has no untyped overload.
        /// </summary>
        Task<IRealm<TInfo>> UpsertRealm<TInfo>(IRealm<TInfo> realm, RealmMethodOpts.RealmOpts opts = null);
        Task<IRealm<TInfo>> GetRealm<TInfo>(string id, RealmMethodOpts.RealmOpts opts = null) where TInfo : class;
        Task<IRealm<object>> GetRealm(string id, RealmMethodOpts.RealmOpts opts = null);
        Task<IList<IRealm<TInfo>>> GetRealms<TInfo>(RealmMethodOpts.RealmAdminOnlyOpts opts = null);
        Task<IList<IRealm<object>>> GetRealms(RealmMethodOpts.RealmAdminOnlyOpts opts = null);
        /// <summary>
        /// slotNumber is nullable and defaults to null, so the slot can be left out here, while
        /// restore and snapshot below require a concrete slot.
        /// </summary>
        Task<IList<IRealmBackup<TInfo>>> ListRealmBackups<TInfo>(string id, int? slotNumber = null, RealmMethodOpts.RealmOpts opts = null);

        Task<IList<IRealmBackup<object>>> ListRealmBackups(string id, int? slotNumber = null, RealmMethodOpts.RealmOpts opts = null);
        Task<IRealm<TInfo>> RestoreRealmBackup<TInfo>(string id, int slotNumber);

        Task<IRealm<object>> RestoreRealmBackup(string id, int slotNumber);

        /// <summary>
        /// Among the backup methods, only this generic form constrains TInfo to class.
        /// </summary>
        Task<IRealmBackup<TInfo>> SnapshotRealmBackup<TInfo>(string realmId, int slotNumber) where TInfo : class;

        Task<IRealmBackup<object>> SnapshotRealmBackup(string realmId, int slotNumber);
        Task<IRealm<TInfo>> StoreRealmForRainyDay<TInfo>(IRealm<TInfo> realm);
        Task<IRealm<object>> StoreRealmForRainyDay(IRealm realm);

        /// <summary>
        /// Returns the concrete Account model rather than an IAccount interface, and takes the old
        /// and new ids as plain strings.
        /// </summary>
        Task<Account> UpdateAccountIdAndKey(string oldId, string newId);

        /// <summary>
        /// Takes a ConflictInfo wrapper and returns a bare Task, so the caller learns only that the
        /// call completed, not what record was stored.
        /// </summary>
        Task UpsertAfterResolution<T>(ConflictInfo<T> conflict);
    }
}
