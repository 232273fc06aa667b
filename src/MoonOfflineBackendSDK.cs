using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Threading.Tasks;

using System.Net.Http;
using Microsoft.IdentityModel.Tokens;

using System.Runtime.InteropServices;

using Newtonsoft.Json;

using TalreZa.Models;
using TalreZa.Methods;
using TalreZa.Methods.Opts;


namespace TalreZa
{
    /// <summary>
    /// Offline backend over an IKeyValueStore. Each account, character, realm and realm backup is
    /// one JSON entry keyed by a type prefix plus its id, and SyncToBackend reconciles those
    /// entries with the server.
    /// </summary>
    public class MoonOfflineBackendSDK : IOfflineCapableBackend
    {

        protected DalvaTecBase RootSDK;
        private readonly IKeyValueStore store;
        public static readonly JsonSerializerSettings JSON_SETTINGS;

        /// <summary>
        /// Each prefix ends in an underscore, so "mbrealm_" never matches keys under
        /// "mbrealmbackup_"; the two differ at the eighth character.
        /// </summary>
        private readonly string accountKeyPrefix = "mbaccount_";
        private readonly string characterKeyPrefix = "mbcharacter_";
        private readonly string realmKeyPrefix = "mbrealm_";
        private readonly string realmBackupKeyPrefix = "mbrealmbackup_";

        public MoonOfflineBackendSDK(DalvaTecBase rootSdk, IKeyValueStore store)
        {
            this.RootSDK = rootSdk;
            this.store = store;
        }

        /// <summary>
        /// Writes the entry, then the rainy-day store writes the same key again. By then updatedAt
        /// is set, so the revision rises exactly once per call.
        /// </summary>
        public async Task<IAccount<T>> CreateAccount<T>(IAccount<T> account)
        {
            account.id = String.IsNullOrEmpty(account.id) ? Guid.NewGuid().ToString() : account.id;
            // An existing createdAt is kept, so re-saving an entity keeps its first creation time.
            account.createdAt ??= DateTime.Now.ToString();
            // Timestamps are local time formatted with the current culture, not a fixed format.
            account.updatedAt = DateTime.Now.ToString();
            account.revision = MoonDataTypeUtilities.ComputeRevision(account);
            await this.store.StoreValue(accountKeyPrefix + account.id, JsonConvert.SerializeObject(account, JSON_SETTINGS));

            await StoreAccountForRainyDay(account);

            return account;
        }

        public async Task<IAccount<object>> CreateAccount(IAccount account) => await this.CreateAccount<object>(account);

        /// <summary>
        /// Same steps as CreateAccount: the id is filled in when empty, the revision rises once,
        /// and the entry is written twice under the same key.
        /// </summary>
        public async Task<ICharacter<TInfo>> CreateCharacter<TInfo>(ICharacter<TInfo> character)
        {
            character.id = String.IsNullOrEmpty(character.id) ? Guid.NewGuid().ToString() : character.id;
            character.updatedAt = DateTime.Now.ToString();
            character.createdAt ??= DateTime.Now.ToString();
            character.revision = MoonDataTypeUtilities.ComputeRevision(character);
            await this.store.StoreValue(characterKeyPrefix + character.id, JsonConvert.SerializeObject(character, JSON_SETTINGS));

            await StoreCharacterForRainyDay(character);

            return character;
        }

        public async Task<ICharacter<object>> CreateCharacter(ICharacter character) => await this.CreateCharacter<object>(character);

        /// <summary>
        /// Same steps as CreateAccount, under the realm prefix.
        /// </summary>
        public async Task<IRealm<TInfo>> CreateRealm<TInfo>(IRealm<TInfo> realm)
        {
            realm.id = string.IsNullOrEmpty(realm.id) ? Guid.NewGuid().ToString() : realm.id;
            realm.updatedAt = DateTime.Now.ToString();
            realm.createdAt ??= DateTime.Now.ToString();
            realm.revision = MoonDataTypeUtilities.ComputeRevision(realm);
            await this.store.StoreValue($"{realmKeyPrefix}{realm.id}", JsonConvert.SerializeObject(realm, JSON_SETTINGS));

            await StoreRealmForRainyDay(realm);

            return realm;
        }

        public async Task<IRealm<object>> CreateRealm(IRealm realm) => await this.CreateRealm<object>(realm);


        /// <summary>
        /// Delete an account with a specify moonUUID.
        /// 
        /// Success/failure of this method is entirely dependent on the status of the user's local database!
        /// 
        /// </summary>
        /// <param name="id">The unique ID of the account that is currently in offline storage, to delete</param>
        /// <param name="cascade">
        /// Optional field, will default to false!
        /// </param>
        public Task<bool> DeleteAccount(string id, bool cascade = false)
        {
            // The result is the store's answer; the in-memory store reports false when no entry
            // had that key.
            return this.store.DeleteValue(accountKeyPrefix + id);
        }
        /// <summary>
        /// Delete a character with a specified id.
        /// 
        /// Success/failure of this method is entirely dependent on the status of the user's local database!
        /// </summary>
        /// <param name="id">The unique ID of the character that is currently in offline storage, to delete</param>
        public Task<bool> DeleteCharacter(string id)
        {
            return this.store.DeleteValue($"{characterKeyPrefix}{id}");
        }

        /// <summary>
        /// Generate a new random GUID and return it as a string
        /// </summary>
        public string GenerateGuid()
        {
            return Guid.NewGuid().ToString();
        }

        public async Task<IAccount<TInfo>> GetAccount<TInfo>(string id, AccountMethodOpts.AccountOpts opts = null)
            where TInfo : class
        {
            // An id with no entry makes the in-memory store answer null, and parsing null throws
            // rather than returning null.
            string accountData = await this.store.GetValue(accountKeyPrefix + id);

            return JsonConvert.DeserializeObject<Account<TInfo>>(accountData, JSON_SETTINGS);
        }

        public async Task<IAccount<object>> GetAccount(string id, AccountMethodOpts.AccountOpts opts = null) => await this.GetAccount<object>(id, opts);

        public async Task<IList<IAccount<TInfo>>> GetAccounts<TInfo>(AccountMethodOpts.AccountAdminOnlyOpts opts = null)
            where TInfo : class
        {
            // Entries come back in ordinal key order, as FindValues sorts them.
            return await this.store.FindValues<IAccount<TInfo>>(accountKeyPrefix, (v) => JsonConvert.DeserializeObject<Account<TInfo>>(v, JSON_SETTINGS));
        }
        public async Task<IList<IAccount<object>>> GetAccounts(AccountMethodOpts.AccountAdminOnlyOpts opts = null) => await this.GetAccounts<object>(opts);

        public async Task<ICharacter<TInfo>> GetCharacter<TInfo>(string id, CharacterMethodOpts.CharacterOpts opts = null)
            where TInfo : class
        {
            string characterData = await this.store.GetValue($"{characterKeyPrefix}{id}");

            return JsonConvert.DeserializeObject<Character<TInfo>>(characterData, JSON_SETTINGS);
        }
        public async Task<ICharacter<object>> GetCharacter(string id, CharacterMethodOpts.CharacterOpts opts = null) => await this.GetCharacter<object>(id, opts);

        public async Task<IList<ICharacter<TInfo>>> GetCharacters<TInfo>(CharacterMethodOpts.CharacterAdminOnlyOpts opts = null)
            where TInfo : class
        {
            return await this.store.FindValues<ICharacter<TInfo>>(characterKeyPrefix, (v) => JsonConvert.DeserializeObject<Character<TInfo>>(v, JSON_SETTINGS));
        }
        public async Task<IList<ICharacter<object>>> GetCharacters(CharacterMethodOpts.CharacterAdminOnlyOpts opts = null) => await this.GetCharacters<object>(opts);

        public Task<IConfig<TInfo>> GetConfig<TInfo>(string id)
            where TInfo : class
        {
            // Throws at call time rather than returning a faulted task. The non-generic overload,
            // being async, turns this into a faulted task.
            throw new MoonException("GetConfig is not yet implemented in offline storage", 500);
        }

        public async Task<IConfig<object>> GetConfig(string id) => (await this.GetConfig<object>(id));

        public async Task<IRealm<TInfo>> GetRealm<TInfo>(string id, RealmMethodOpts.RealmOpts opts = null)
            where TInfo : class
        {

            string realmData = await this.store.GetValue($"{realmKeyPrefix}{id}");

            return JsonConvert.DeserializeObject<Realm<TInfo>>(realmData, JSON_SETTINGS);
        }

        public async Task<IRealm<object>> GetRealm(string id, RealmMethodOpts.RealmOpts opts = null) => (await this.GetRealm<object>(id));

        public async Task<IList<IRealm<TInfo>>> GetRealms<TInfo>(RealmMethodOpts.RealmAdminOnlyOpts opts = null)
        {
            return await this.store.FindValues<IRealm<TInfo>>(realmKeyPrefix, (v) => JsonConvert.DeserializeObject<Realm<TInfo>>(v, JSON_SETTINGS));
        }

        public async Task<IList<IRealm<object>>> GetRealms(RealmMethodOpts.RealmAdminOnlyOpts opts = null) => await this.GetRealms<object>(opts);


        /// <summary>
        /// Using the method name "Upsert" - because what we are doing is underneath the hook storing the account whether it exists or not.
        /// 
        /// Meaning, from an end user standpoint, if they call this method.
        /// 
        /// If the account exists it will be overwritten, else, it will be create/insert a new account into SQLite.
        /// 
        /// </summary>
        public async Task<IAccount<T>> UpsertAccount<T>(IAccount<T> account, AccountMethodOpts.AccountOpts opts = null)
        {
            // Same steps as CreateAccount; the entry is overwritten whether or not it existed.
            account.id = String.IsNullOrEmpty(account.id) ? Guid.NewGuid().ToString() : account.id;


            account.createdAt ??= DateTime.Now.ToString();
            account.updatedAt = DateTime.Now.ToString();

            account.revision = MoonDataTypeUtilities.ComputeRevision(account);
            await this.store.StoreValue(accountKeyPrefix + account.id, JsonConvert.SerializeObject(account, JSON_SETTINGS));

            await StoreAccountForRainyDay(account);

            return account;
        }

        public async Task<IAccount<object>> UpsertAccount(IAccount account, AccountMethodOpts.AccountOpts opts = null) => await this.UpsertAccount<object>(account, opts);

        /// <summary>
        /// Using the method name "Upsert" - because what we are doing is underneath the hook storing the character whether it exists or not.
        /// 
        /// 
        /// Meaning, from an end user standpoint, if they call this method.
        /// 
        /// If the character exists it will be overwritten, else, it will be create/insert a new character into SQLite.
        /// 
        /// </summary>
        public async Task<ICharacter<TInfo>> UpsertCharacter<TInfo>(ICharacter<TInfo> character, CharacterMethodOpts.CharacterOpts opts = null)
        {
            character.id = String.IsNullOrEmpty(character.id) ? Guid.NewGuid().ToString() : character.id;


            character.updatedAt = DateTime.Now.ToString();
            character.createdAt ??= DateTime.Now.ToString();
            character.revision = MoonDataTypeUtilities.ComputeRevision(character);
            await this.store.StoreValue(characterKeyPrefix + character.id, JsonConvert.SerializeObject(character, JSON_SETTINGS));

            await StoreCharacterForRainyDay(character);

            return character;
        }

        public async Task<ICharacter<object>> UpsertCharacter(ICharacter character, CharacterMethodOpts.CharacterOpts opts = null) => await this.UpsertCharacter<object>(character, opts);

        /// <summary>
        /// Using the method name "Upsert" - because what we are doing is underneath the hook storing the realm whether it exists or not.
        /// 
        /// Meaning, from an end user standpoint, if they call this method.
        /// 
        /// If the realm exists it will be overwritten, else, it will be create/insert a new realm into SQLite.
        /// 
        /// </summary>

        public async Task<IRealm<TInfo>> UpsertRealm<TInfo>(IRealm<TInfo> realm, RealmMethodOpts.RealmOpts opts = null)
        {
            realm.id = string.IsNullOrEmpty(realm.id) ? Guid.NewGuid().ToString() : realm.id;


            realm.updatedAt = DateTime.Now.ToString();
            realm.createdAt ??= DateTime.Now.ToString();
            realm.revision = MoonDataTypeUtilities.ComputeRevision(realm);
            await this.store.StoreValue($"{realmKeyPrefix}{realm.id}", JsonConvert.SerializeObject(realm, JSON_SETTINGS));

            await StoreRealmForRainyDay(realm);

            return realm;
        }

        /// <summary>
        /// Stores the account as given unless updatedAt is missing. Only then are updatedAt and the
        /// revision set, so a copy fetched from the server keeps its own revision.
        /// </summary>
        public async Task<IAccount<T>> StoreAccountForRainyDay<T>(IAccount<T> account)
        {
            account.id = String.IsNullOrEmpty(account.id) ? Guid.NewGuid().ToString() : account.id;
            account.createdAt ??= DateTime.Now.ToString();

            if (account.updatedAt == null)
            {
                account.updatedAt = DateTime.Now.ToString();
                account.revision = MoonDataTypeUtilities.ComputeRevision(account);
            }

            // Overwrites any entry under the same id.
            await this.store.StoreValue(accountKeyPrefix + account.id, JsonConvert.SerializeObject(account, JSON_SETTINGS));
            return account;
        }
        /// <summary>
        /// Same steps as the generic overload.
        /// </summary>
        public async Task<IAccount<object>> StoreAccountForRainyDay(IAccount account)
        {
            account.id = String.IsNullOrEmpty(account.id) ? Guid.NewGuid().ToString() : account.id;
            account.createdAt ??= DateTime.Now.ToString();

            if (account.updatedAt == null)
            {
                account.updatedAt = DateTime.Now.ToString();
                account.revision = MoonDataTypeUtilities.ComputeRevision(account);
            }

            await this.store.StoreValue(accountKeyPrefix + account.id, JsonConvert.SerializeObject(account, JSON_SETTINGS));
            return account;
        }

        /// <summary>
        /// Store a character somewhere that the user has access to.
        /// 
        /// This is a helper method that has a primary use case of allowing for backups to be more easily made from any platform that they reside on.
        /// 
        /// For example, 
        ///     - A developer can allow a user to backup the characters information and store it in the cloud,
        ///     - A developer can allow a user to switch between devices and reload the characters that they had in a local store
        /// 
        /// Picture this
        ///         The user has somehow lost access to on-device storage of their characters,
        ///         A developer can leverage the Moon SDK to give the player an option to preload their characters from EXPOs anonymous
        ///         offline store if they are still available.
        ///         
        /// Please note, that you will have to call DownloadCharacter YOURSELF and then call SaveCharacterForRainyDay as Moon will
        /// not provide an automatic implementation of this system due to privacy and legal reasons.
        ///         
        /// 
        /// You may also want to look into 
        ///      - DownloadCharacter - download an exact copy of the character from Moon without storing it in on-device memory.
        /// </summary>
        public async Task<ICharacter<T>> StoreCharacterForRainyDay<T>(ICharacter<T> character)
        {
            // Same rule as StoreAccountForRainyDay: the revision rises only when updatedAt is
            // missing.
            character.id = String.IsNullOrEmpty(character.id) ? Guid.NewGuid().ToString() : character.id;
            character.createdAt ??= DateTime.Now.ToString();

            if (character.updatedAt == null)
            {
                character.updatedAt = DateTime.Now.ToString();
                character.revision = MoonDataTypeUtilities.ComputeRevision(character);
            }

            await this.store.StoreValue(characterKeyPrefix + character.id, JsonConvert.SerializeObject(character, JSON_SETTINGS));
            return character;
        }

        public async Task<ICharacter<object>> StoreCharacterForRainyDay(ICharacter character)
        {
            character.id = String.IsNullOrEmpty(character.id) ? Guid.NewGuid().ToString() : character.id;
            character.createdAt ??= DateTime.Now.ToString();

            if (character.updatedAt == null)
            {
                character.updatedAt = DateTime.Now.ToString();
                character.revision = MoonDataTypeUtilities.ComputeRevision(character);
            }

            await this.store.StoreValue(characterKeyPrefix + character.id, JsonConvert.SerializeObject(character, JSON_SETTINGS));
            return character;
        }

        /// <summary>
        /// Store a realm to be accessed by the user. This is a helper method that has a primary use case of allowing for backups to be more easily made
        /// from whatever platform that they reside on
        /// 
        /// For example,
        ///     - A developer can allow a user to backup the realm information and store it in the cloud
        ///     - A developer can allow a user to switch between devices and reload the realms that they had in a local store
        /// 
        /// Picture this
        ///      The user has somehow lost access to on-device storage of their realms.
        ///      A developer can leverage the Moon SDK to give the player an option to preload their characters from EXPOs anonymous
        ///      offline store if they are still available
        ///      
        /// Please note, that you will have to call DownloadRealm YOURSELF and then call SaveRealmForRainyDay as Moon will not provide
        /// an automatic implementation of this system due to privacy and legal reasons.
        /// 
        /// You may also want to look into
        ///     - DownloadRealm - download an exact copy of the realm from Moon without stoing it in on-device memory
        /// 
        /// </summary>
        public async Task<IRealm<TInfo>> StoreRealmForRainyDay<TInfo>(IRealm<TInfo> realm)
        {
            // Same rule as StoreAccountForRainyDay, under the realm prefix.
            realm.id = string.IsNullOrEmpty(realm.id) ? Guid.NewGuid().ToString() : realm.id;
            realm.createdAt ??= DateTime.Now.ToString();

            if (realm.updatedAt == null)
            {
                realm.updatedAt = DateTime.Now.ToString();
                realm.revision = MoonDataTypeUtilities.ComputeRevision(realm);
            }

            await this.store.StoreValue($"{realmKeyPrefix}{realm.id}", JsonConvert.SerializeObject(realm, JSON_SETTINGS));
            return realm;
        }

        public async Task<IRealm<object>> StoreRealmForRainyDay(IRealm realm) => await this.StoreRealmForRainyDay<object>(realm);


        /// <summary>
        /// Returns an array containing all the realm backup that the current user has
        /// </summary>
        public async Task<IList<IRealmBackup<TInfo>>> ListRealmBackups<TInfo>(string id, int? slotNumber = null, RealmMethodOpts.RealmOpts opts = null)
        {
            // The trailing underscore keeps realm "ab" from matching backups of realm "abc".
            List<IRealmBackup<TInfo>> backups = await this.store.FindValues<IRealmBackup<TInfo>>($"{realmBackupKeyPrefix}{id}_", (v) => JsonConvert.DeserializeObject<RealmBackup<TInfo>>(v, JSON_SETTINGS));


            //We want all the realm backups, but we just want the one for the given slot if there is one :)
            if (slotNumber != null)
            {
                // Without a slot number, every backup of the realm is returned.
                backups = backups.Where((v) => v.slot == slotNumber).ToList();
            }

            return backups;
        }

        public async Task<IList<IRealmBackup<object>>> ListRealmBackups(string id, int? slotNumber = null, RealmMethodOpts.RealmOpts opts = null) => await this.ListRealmBackups<object>(id, slotNumber, opts);

        public async Task<IRealm<TInfo>> RestoreRealmBackup<TInfo>(string id, int slotNumber)
        {
            //Get the backup from the local store
            IRealmBackup<TInfo> backup = (await ListRealmBackups<TInfo>(id, slotNumber)).Where((v) => v.slot == slotNumber).FirstOrDefault();


            //Save the Realm to the local store
            string jsonData = JsonConvert.SerializeObject(await this.RootSDK.ConvertRealmBackupToRealm<TInfo>(backup));
            // The JSON round trip turns whatever ConvertRealmBackupToRealm returns into a concrete
            // Realm. Default settings are used here, not JSON_SETTINGS.
            IRealm<TInfo> realm = JsonConvert.DeserializeObject<Realm<TInfo>>(jsonData);

            // The restored realm gets one more than the revision the conversion carried, and it
            // overwrites any realm with the same id.
            realm.updatedAt = DateTime.Now.ToString();
            realm.revision = MoonDataTypeUtilities.ComputeRevision(realm);
            await this.store.StoreValue($"{realmKeyPrefix}{realm.id}", JsonConvert.SerializeObject(realm, JSON_SETTINGS));


            return realm;
        }

        public async Task<IRealm<object>> RestoreRealmBackup(string id, int slotNumber) => (await this.RestoreRealmBackup<object>(id, slotNumber));

        public async Task<IRealmBackup<TInfo>> SnapshotRealmBackup<TInfo>(string realmId, int slotNumber)
            where TInfo : class
        {
            //We need to get the realm with the id in question
            IRealm<TInfo> realm = await this.GetRealm<TInfo>(realmId);

            // We need to convert it to a realm back up
            IRealmBackup<TInfo> backup = await this.RootSDK.ConvertRealmToRealmBackup(realm, slotNumber);

            // We need to save it and return it!
            backup.createdAt = DateTime.Now.ToString();
            // Both timestamps are reset on every snapshot, so createdAt is the time of that slot's
            // latest snapshot.
            backup.updatedAt = DateTime.Now.ToString();
            backup.revision = MoonDataTypeUtilities.ComputeRevision(backup);
            // The key is realm id plus slot, e.g. realm "r1" slot 2 gives "mbrealmbackup_r1_2". A
            // new snapshot of the same slot replaces the old one.
            await this.store.StoreValue($"{realmBackupKeyPrefix}{realm.id}_{backup.slot}", JsonConvert.SerializeObject(backup, JSON_SETTINGS));

            return backup;
        }

        public async Task<IRealmBackup<object>> SnapshotRealmBackup(string realmId, int slotNumber) => (await this.SnapshotRealmBackup<object>(realmId, slotNumber));

        /// <summary>
        /// Update The Account Id of the existing Account with the given Id.
        /// 
        /// I.E. change local storage account ID
        /// 
        /// </summary>
        public async Task<Account> UpdateAccountIdAndKey(string oldId, string newId)
        {
            // The old entry is deleted under the id stored inside it. CreateAccount then writes it
            // under newId, keeping createdAt and raising the revision by one.
            Account acct = await this.store.Retrieve<Account>(accountKeyPrefix + oldId);
            await this.store.DeleteValue($"{accountKeyPrefix}{acct.id}");
            acct.id = newId;

            return (Account)(await this.CreateAccount(acct));
        }

        /// <summary>
        /// Syncs the remote changes to the backend.
        /// This call immediately returns false if there are no changes or it fails.
        /// Otherwise, the call returns true and the <paramref name="syncDelegate"/> functions are immediately called.
        /// </summary>
        /// <param name="syncDelegate">
        ///     syncDelegate.OnCompletion indicates a call to SyncToBackend is definitely finished.
        ///     syncDelegate.OnSyncFailure indicates that a sync task (such as differential account sync, character sync, etc) failed.
        ///     syncDelegate.OnConflict indicatess there are conflicts after the application of the syncList
        ///     syncDelegate.OnProgress indicates progress being made in network calls to sync.
        ///     </param>
        public async Task<bool> SyncToBackend(IBackendSyncDelegate syncDelegate = null)
        {


            // Everything stored locally is listed on every call, not just entries changed since
            // the last sync.
            List<IAccount<object>> accountList = await this.store.FindValues<IAccount<object>>(accountKeyPrefix, (v) => JsonConvert.DeserializeObject<Account<object>>(v, JSON_SETTINGS));
            List<ICharacter<object>> characterList = await this.store.FindValues<ICharacter<object>>(characterKeyPrefix, (v) => JsonConvert.DeserializeObject<Character<object>>(v, JSON_SETTINGS));
            List<IRealm<object>> realmList = await this.store.FindValues<IRealm<object>>(realmKeyPrefix, (v) => JsonConvert.DeserializeObject<Realm<object>>(v, JSON_SETTINGS));

            List<IRealmBackup<object>> realmBackupList = await this.store.FindValues<IRealmBackup<object>>(realmBackupKeyPrefix, (v) => JsonConvert.DeserializeObject<RealmBackup<object>>(v, JSON_SETTINGS));


            // Items are listed with accounts first, then characters, realms and realm backups.
            SyncList syncList = new SyncList();
            CreateSyncItem<IAccount<object>>(accountList, syncList.SyncItems, "account");
            CreateSyncItem<ICharacter<object>>(characterList, syncList.SyncItems, "character");
            CreateSyncItem<IRealm<object>>(realmList, syncList.SyncItems, "realm");
            CreateSyncItem<IRealmBackup<object>>(realmBackupList, syncList.SyncItems, "realmBackup");

            // Even without the dependency, the offline sdk should not sync if there are no modifications. This will result in smoother
            // performance when switching between online and offline.
            // Furthermore, having this also protects from the scenario of calling sync twice before sdk calls OnCompletion
            if (syncList.SyncItems.Count == 0)
            {
                return false;
            }

            // Only the item list is posted, as a JSON array, not the SyncList wrapper.
            string syncItemsJson = JsonConvert.SerializeObject(syncList.SyncItems);
            // Trailing slashes of baseUrl are trimmed so that exactly one slash joins it to the
            // version segment, which is the enum's numeric value.
            using var httpRequest = new HttpRequestMessage(HttpMethod.Post, $"{this.RootSDK.baseUrl.TrimEnd('/')}/{(int)ApiVersion.V2}/game/sync/keys");
            var content = new StringContent(syncItemsJson, System.Text.Encoding.UTF8, "application/json");
            httpRequest.Content = content;

            SyncList resultList = null;
            try
            {
                // The token source is never cancelled here, so only the client's own timeout ends
                // a hung request. Exceptions other than the two caught below, such as a
                // TaskCanceledException from that timeout, leave this method.
                HttpResponseMessage response = await this.RootSDK.GetHttpClient().SendAsync(httpRequest, new System.Threading.CancellationTokenSource());
                string responseString = response.Content.ReadAsStringAsync().Result;
                // A non-success status is treated like a failed request: resultList stays null and
                // no conflicts are processed.
                resultList = response.IsSuccessStatusCode ? JsonConvert.DeserializeObject<SyncList>(responseString) : null;
            }
            catch (Exception e) when (e is HttpRequestException || e is JsonException)
            {
                // A failed request or an unreadable answer is a failed sync: resultList stays null.
            }
            System.Diagnostics.Debug.WriteLine("resultList : " + resultList);
            List<ConflictInfo<object>> conflicts = new List<ConflictInfo<object>>();

            if (resultList != null)
            {
                // Each pass looks only at answer items of its own type. Awaiting them in turn
                // keeps the conflict list in a fixed order.
                await this.ProcessConflictsForAccounts(accountList, resultList.SyncItems, conflicts);
                await this.ProcessConflictsForCharacters(characterList, resultList.SyncItems, conflicts);
                await this.ProcessConflictsForRealms(realmList, resultList.SyncItems, conflicts);
                await this.ProcessConflictsForRealmBackups(realmBackupList, resultList.SyncItems, conflicts);
            }


            if (syncDelegate != null)
            {
                // OnCompletion comes first and also fires on failure; OnSyncFailure and OnConflict
                // follow it.
                await syncDelegate.OnCompletion(this);
            }

            if (resultList == null && syncDelegate != null)
            {
                await syncDelegate.OnSyncFailure(this, -1);
            }

            if (conflicts.Count > 0 && syncDelegate != null)
            {
                await syncDelegate.OnConflict(this, conflicts);
            }

            // true means the server answered with a readable list, even when conflicts were found.
            return resultList != null;
        }

        /// <summary>
        /// Adds one request item per entity; type appears only in the error message. The first
        /// unsupported entity throws, so SyncToBackend fails before any request is sent.
        /// </summary>
        public void CreateSyncItem<T>(List<T> entities, List<SyncItem> syncList, string type)
        {
            foreach (var item in entities)
            {
                if (item is IAccount<object> account)
                {
                    syncList.Add(new SyncItem()
                    {
                        Type = ObjectType.Account,
                        ObjectId = account.id,
                        Rev = account.revision,
                    });
                }
                else if (item is ICharacter<object> character)
                {
                    syncList.Add(new SyncItem()
                    {
                        Type = ObjectType.Character,
                        ObjectId = character.id,
                        Rev = character.revision,
                    });
                }
                else if (item is IRealm<object> realm && item is not IRealmBackup<object>)
                {
                    syncList.Add(new SyncItem()
                    {
                        Type = ObjectType.Realm,
                        ObjectId = realm.id,
                        Rev = realm.revision,
                    });
                }
                else if (item is IRealmBackup<object> realmBackup)
                {
                    syncList.Add(new SyncItem()
                    {
                        Type = ObjectType.RealmBackup,
                        ObjectId = realmBackup.id,
                        Rev = realmBackup.revision,
                        SlotNumber = realmBackup.slot,
                    });
                }
                else
                {
                    throw new MoonException($"Unsupported object type {type}");
                }

            }
        }

        /// <summary>
        /// The hash is written as upper-case hex bytes joined by hyphens. A SHA-256 digest of 32
        /// bytes gives 64 digits and 31 hyphens, 95 characters in all.
        /// </summary>
        private static string Sha256Hash(byte[] byteArray)
        {
            using var sha256 = SHA256Managed.Create();
            return BitConverter.ToString(sha256.ComputeHash(byteArray));
        }




        /// <summary>
        /// With conflict true, only the local side is recorded, as the A timestamp and hash. With
        /// false, only the remote side is recorded, as the B timestamp and hash. BodyB is always
        /// set to remote.
        /// </summary>
        public void AddConflict(List<ConflictInfo<object>> conflicts, ObjectType objectType, string id, int revisionA, object local,
            bool conflict, object remote = null, int? revisionB = null)
        {
            ConflictInfo<object> conflictInfo = new ConflictInfo<object>();

            if (objectType == ObjectType.Account)
            {
                if (conflict)
                {
                    conflictInfo.DateTimeBodyAModified = (local as IAccount<object>)?.updatedAt;
                }
                else
                {
                    conflictInfo.DateTimeBodyBModified = (remote as IAccount<object>)?.updatedAt;
                }
            }
            else if (objectType == ObjectType.Character)
            {
                if (conflict)
                {
                    conflictInfo.DateTimeBodyAModified = (local as ICharacter<object>)?.updatedAt;
                }
                else
                {
                    conflictInfo.DateTimeBodyBModified = (remote as ICharacter<object>)?.updatedAt;
                }
            }
            else if (objectType == ObjectType.RealmBackup)
            {
                if (conflict)
                {
                    conflictInfo.DateTimeBodyAModified = (local as IRealmBackup<object>)?.updatedAt;
                }
                else
                {
                    conflictInfo.DateTimeBodyBModified = (remote as IRealmBackup<object>)?.updatedAt;
                }
            }
            else if (objectType == ObjectType.Realm)
            {
                if (conflict)
                {
                    conflictInfo.DateTimeBodyAModified = (local as IRealm<object>)?.updatedAt;
                }
                else
                {
                    conflictInfo.DateTimeBodyBModified = (remote as IRealm<object>)?.updatedAt;
                }
            }

            conflictInfo.ObjectId = id;
            conflictInfo.ObjectType = objectType;
            conflictInfo.RevisionA = revisionA;
            conflictInfo.RevisionB = revisionB;
            // conflict true gives A "local" and B ""; false gives A "remote" and B "remote".
            // UpsertAfterResolution picks its data source from these values.
            conflictInfo.ConflictTypeA = conflict ? "local" : "remote";
            conflictInfo.ConflictTypeB = !conflict ? "remote" : "";
            conflictInfo.BodyB = remote;
            conflictInfo.BodyAHash = conflict ? MoonOfflineBackendSDK.Sha256Hash(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(local))) : "";
            conflictInfo.BodyBHash = !conflict ? MoonOfflineBackendSDK.Sha256Hash(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(remote))) : "";

            conflicts.Add(conflictInfo);
        }

        public async Task ProcessConflictsForAccounts(List<IAccount<object>> localAccounts, List<SyncItem> syncResults, List<ConflictInfo<object>> conflicts)
        {
            // Only items the answer marks IsConflicts are handled.
            foreach (var syncResult in syncResults.FindAll((i) => i.Type == ObjectType.Account))
            {
                if (!syncResult.IsConflicts)
                {
                    continue;
                }
                IAccount<object> accountInQuestion = localAccounts.Find((a) => a.id == syncResult.ObjectId);
                var exists = accountInQuestion != null;

                // The remote copy is fetched before the local check, which costs one request per
                // conflicted item.
                IAccount<object> retrievedAccount = await this.RootSDK.GetAccount(syncResult.ObjectId);

                // With no local copy, or with equal revisions, the remote copy is stored as is. It
                // keeps its revision when it carries updatedAt.
                if (!exists || syncResult.Rev == syncResult.LocalRev)
                {
                    await this.StoreAccountForRainyDay<object>(retrievedAccount);
                    continue;
                }

                // Otherwise a remote-side conflict is recorded, with LocalRev as revision A and no
                // revision B.
                this.AddConflict(conflicts, ObjectType.Account, syncResult.ObjectId, syncResult.LocalRev, accountInQuestion, false, retrievedAccount);
            }
        }

        /// <summary>
        /// Same rules as ProcessConflictsForAccounts, for characters.
        /// </summary>
        public async Task ProcessConflictsForCharacters(List<ICharacter<object>> localCharacters, List<SyncItem> syncResults, List<ConflictInfo<object>> conflicts)
        {
            foreach (SyncItem syncResult in syncResults.FindAll((i) => i.Type == ObjectType.Character))
            {
                if (!syncResult.IsConflicts)
                {
                    continue;
                }

                ICharacter<object> characterInQuestion = localCharacters.Find((c) => c.id == syncResult.ObjectId);
                var exists = characterInQuestion != null;

                ICharacter<object> retrievedCharacter = await this.RootSDK.GetCharacter(syncResult.ObjectId);

                if (!exists || syncResult.Rev == syncResult.LocalRev)
                {
                    await this.StoreCharacterForRainyDay<object>(retrievedCharacter);
                    continue;
                }

                this.AddConflict(conflicts, ObjectType.Character, syncResult.ObjectId, syncResult.LocalRev, characterInQuestion, false, retrievedCharacter);
            }
        }

        /// <summary>
        /// Same rules as ProcessConflictsForAccounts, for realms.
        /// </summary>
        public async Task ProcessConflictsForRealms(List<IRealm<object>> localRealms, List<SyncItem> syncResults, List<ConflictInfo<object>> conflicts)
        {
            foreach (SyncItem syncResult in syncResults.FindAll((r) => r.Type == ObjectType.Realm))
            {
                if (!syncResult.IsConflicts)
                {
                    continue;
                }
                IRealm<object> realmInQuestion = localRealms.Find((r) => r.id == syncResult.ObjectId);
                var exists = realmInQuestion != null;

                IRealm<object> retrievedRealm = await this.RootSDK.GetRealm(syncResult.ObjectId);

                if (!exists || syncResult.Rev == syncResult.LocalRev)
                {
                    await this.StoreRealmForRainyDay<object>(retrievedRealm);
                    continue;
                }

                this.AddConflict(conflicts, ObjectType.Realm, syncResult.ObjectId, syncResult.LocalRev, realmInQuestion, false, retrievedRealm);
            }
        }

        public async Task ProcessConflictsForRealmBackups(List<IRealmBackup<object>> localRealmBackups, List<SyncItem> syncResults, List<ConflictInfo<object>> conflicts)
        {
            foreach (SyncItem syncResult in syncResults.FindAll((r) => r.Type == ObjectType.RealmBackup))
            {
                if (!syncResult.IsConflicts)
                {
                    continue;
                }

                // Backups are matched by realm id and slot, since one realm can have several.
                IRealmBackup<object> local = localRealmBackups.Find((rb) => rb.id == syncResult.ObjectId && rb.slot == syncResult.SlotNumber);

                IList<IRealmBackup<object>> backups = await this.RootSDK.ListRealmBackups(syncResult.ObjectId, syncResult.SlotNumber);
                // A null list from the server leaves remote null.
                IRealmBackup<object> remote = backups?.FirstOrDefault((r) => r.slot == syncResult.SlotNumber);

                // Backups are always recorded as local-side conflicts, with the server's Rev as
                // revision B.
                this.AddConflict(conflicts, ObjectType.RealmBackup, syncResult.ObjectId, syncResult.LocalRev, local, true, remote, syncResult.Rev);
                // AddConflict appends, so Last() is the entry just added.
                conflicts.Last().SlotNumber = syncResult.SlotNumber;
            }
        }

        /// <summary>
        /// Writes the side chosen by the conflict's type markers back into local storage.
        /// </summary>
        public async Task UpsertAfterResolution<T>(ConflictInfo<T> conflict)
        {
            string data = null;
            string key = null;
            if (conflict.ObjectType != null)
            {
                if (conflict.ObjectType == ObjectType.Account)
                {
                    key = $"{accountKeyPrefix}{conflict.ObjectId}";
                }
                else if (conflict.ObjectType == ObjectType.Character)
                {
                    key = $"{characterKeyPrefix}{conflict.ObjectId}";
                }
                else if (conflict.ObjectType == ObjectType.Realm)
                {
                    key = $"{realmKeyPrefix}{conflict.ObjectId}";
                }
                else if (conflict.ObjectType == ObjectType.RealmBackup)
                {
                    key = $"{realmBackupKeyPrefix}{conflict.ObjectId}_{conflict.SlotNumber}";
                }
            }

            if (conflict.ConflictTypeA == "local")
            {
                data = await this.store.GetValue(key);
            }

            // Checked after the local case, so a remote side wins whenever both are marked.
            if (conflict.ConflictTypeB == "remote")
            {
                data = JsonConvert.SerializeObject(conflict.BodyB);
            }


            // These upserts raise the revision by one and set updatedAt to now.
            if (conflict.ObjectType == ObjectType.Account)
            {
                await UpsertAccount(JsonConvert.DeserializeObject<Account<object>>(data, JSON_SETTINGS));
            }
            else if (conflict.ObjectType == ObjectType.Character)
            {
                await UpsertCharacter(JsonConvert.DeserializeObject<Character<object>>(data, JSON_SETTINGS));
            }
            else if (conflict.ObjectType == ObjectType.Realm)
            {
                await UpsertRealm(JsonConvert.DeserializeObject<Realm<object>>(data, JSON_SETTINGS));
            }
            else if (conflict.ObjectType == ObjectType.RealmBackup)
            {
                IRealmBackup<object> backup = JsonConvert.DeserializeObject<RealmBackup<object>>(data, JSON_SETTINGS);
                // The backup's JSON is stored verbatim, without a new revision. Its key uses the
                // id and slot read from the body, not those of the conflict.
                await this.store.StoreValue($"{realmBackupKeyPrefix}{backup.id}_{backup.slot}", data);
            }
        }

        [Obsolete("`UpdateAccount` is deprecated and will be removed in a future release, please use `UpsertAccount` instead")]
        public Task<IAccount<T>> UpdateAccount<T>(IAccount<T> account) => this.UpsertAccount<T>(account);

        [Obsolete("`UpdateAccount` is deprecated and will be removed in a future release, please use `UpsertAccount` instead")]
        public async Task<IAccount<object>> UpdateAccount(IAccount account) => await UpsertAccount<object>(account);

        [Obsolete("`UpdateCharacter` is deprecated and will be removed in a future release, please use `UpsertCharacter` instead")]
        public async Task<ICharacter<TInfo>> UpdateCharacter<TInfo>(ICharacter<TInfo> character) => await this.UpsertCharacter<TInfo>(character);

        [Obsolete("`UpdateCharacter` is deprecated and will be removed in a future release, please use `UpsertCharacter` instead")]
        public async Task<ICharacter<object>> UpdateCharacter(ICharacter character) => await this.UpsertCharacter<object>(character);


        [Obsolete("`UpdateRealm` is deprecated and will be removed in a future release, please use `UpsertRealm` instead")]
        public async Task<IRealm<TInfo>> UpdateRealm<TInfo>(IRealm<TInfo> realm) => await this.UpsertRealm<TInfo>(realm);


    }
}
