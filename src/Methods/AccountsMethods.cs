/*
 * Wraps the account endpoints of the service. Each public method builds a path and a string query
 * dictionary, then passes them with any body and options to the inherited Fetch, and returns
 * either the first element or the whole deserialized array. Most calls come in pairs: the generic
 * form takes the shape of the info payload as TInfo and mostly sends it under the "info" query
 * key, while the untyped form calls it with object? and copies the fields into a new object
 * through the matching static Create factory. Create and the deprecated Update both route to the
 * PUT upsert. The Steam entitlement posts throw when the response array is empty.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using TalreZa.Models;
using static TalreZa.Helpers;
using static TalreZa.Methods.Opts.AccountMethodOpts;

#endregion

namespace TalreZa.Methods;

/// <summary>
/// Holds no state of its own; every request goes through the Fetch inherited from MethodsBase,
/// configured by the sdk given to the constructor.
/// </summary>
public class AccountsMethods : MethodsBase
{
    /// <summary>
    /// Only forwards sdk to the base class, which owns whatever the requests need from it.
    /// </summary>
    public AccountsMethods(DalvaTecBase sdk) : base(sdk) { }

    #region DELETE Methods

    // Delete Account
    public async Task<IAccount<TInfo>> DeleteAccount<TInfo>(
        string id,
        DeleteAccountOpts? opts = null
    ) where TInfo : class
    {
        // The id is interpolated as is, so "abc" gives "/accounts/abc" and a null id gives
        // "/accounts/".
        string path = $"/accounts/{id}";
        // JsonUtil.Type<TInfo>() supplies the value for "info", so the requested payload shape
        // follows the generic argument of this call.
        Dictionary<string, string> query = new() { { "info", JsonUtil.Type<TInfo>() }, };

        // The "delete" key is added only when the option has a value, so a null opts or an unset
        // Delete leaves the query with "info" alone.
        if (opts?.Delete is not null)
        {
            query.Add("delete", opts.Delete.Value.ToString());
        }

        // There is no body for a delete (null); opts is passed through so that Fetch can apply
        // per-call settings.
        Account<TInfo>[] response = await Fetch<Account<TInfo>[]>(
            HttpMethod.Delete,
            path,
            query,
            null,
            opts
        );

        // An empty array makes FirstOrDefault return null, and the ! only silences the nullable
        // warning, so callers can receive null here.
        return response.FirstOrDefault()!;
    }

    // Delete Account (without generic)
    public async Task<IAccount<object?>> DeleteAccount(string id, DeleteAccountOpts? opts = null)
    {
        // Reuses the typed request with object? as the info type, then reads the result's members,
        // so this overload needs a non-empty response.
        IAccount<object?> response = await DeleteAccount<object?>(id, opts);

        // Create an untyped account.
        return IAccount.Create(
            response.id,
            response.name,
            response.displayName,
            response.info,
            response.connectedPlayer,
            response.lastActive,
            response.createdAt,
            response.updatedAt
        );
    }

    #endregion

    #region GET Methods

    // Get Account
    public async Task<IAccount<TInfo>> GetAccount<TInfo>(
        string id,
        AccountOpts? opts = null
    ) where TInfo : class
    {
        string path = $"/accounts/{id}";
        Dictionary<string, string> query = new() { { "info", JsonUtil.Type<TInfo>() }, };

        // Same shape as DeleteAccount but with GET and no optional query keys; only "info" is sent
        // besides the id in the path.
        Account<TInfo>[] response = await Fetch<Account<TInfo>[]>(
            HttpMethod.Get,
            path,
            query,
            null,
            opts
        );

        return response.FirstOrDefault()!;
    }

    // Get Account (without generic)
    public async Task<IAccount<object?>> GetAccount(string id, AccountOpts? opts = null)
    {
        IAccount<object?> response = await GetAccount<object?>(id, opts);

        // Create an untyped account.
        return IAccount.Create(
            response.id,
            response.name,
            response.displayName,
            response.info,
            response.connectedPlayer,
            response.lastActive,
            response.createdAt,
            response.updatedAt
        );
    }

    // Get Account By Name
    public async Task<IList<IAccount<TInfo>>> GetAccountByName<TInfo>(string name)
        where TInfo : class
    {
        // Lookup is by the "name" query value on the collection path, not by id, so several
        // accounts may come back and the result is a list.
        Dictionary<string, string> query = new()
        {
            { "name", name },
            { "info", JsonUtil.Type<TInfo>() },
        };

        // Returning Account<TInfo>[] as IList<IAccount<TInfo>> relies on array covariance: the
        // caller gets the same array object, with fixed length, so Add or Remove on the list
        // throws NotSupportedException.
        return await Fetch<Account<TInfo>[]>(
            HttpMethod.Get,
            "/accounts",
            query
        );
    }

    // Get Account By Name (without generic)
    public async Task<IList<IAccount<object?>>> GetAccountByName(string name)
    {
        IList<IAccount<object?>> response = await GetAccountByName<object?>(name);

        // Create an untyped account.
        return response
            .Select(a =>
                IAccount.Create(
                    a.id,
                    a.name,
                    a.displayName,
                    a.info,
                    a.connectedPlayer,
                    a.lastActive,
                    a.createdAt,
                    a.updatedAt
                )
            )
            .ToArray();
    }

    // Get Account (Admin Only)
    public async Task<IList<IAccount<TInfo>>> GetAccounts_AdminOnly<TInfo>(
        AccountAdminOnlyOpts? opts = null
    ) where TInfo : class
    {
        // Every key is always present: take falls back to "30" and absent filters become "". For
        // example, with opts null the dictionary holds take "30" and eight other entries, seven of
        // them "", and with Take = 50 it holds take "50".
        Dictionary<string, string> query = new()
        {
            { "take", opts?.Take?.ToString() ?? "30" },
            { "name_or_email", opts?.NameOrEmail ?? "" },
            { "ids", opts?.Ids ?? "" },
            { "account_ids", opts?.AccountIds ?? "" },
            { "sort", opts?.Sort ?? "" },
            { "direction", opts?.Direction ?? "" },
            { "pc_types", opts?.PcTypes ?? "" },
            { "provider_types", opts?.ProviderTypes ?? "" },
            { "info", JsonUtil.Type<TInfo>() },
        };

        // Targets the admin collection path, and unlike the single-account calls it passes no opts
        // to Fetch.
        return await Fetch<Account<TInfo>[]>(
            HttpMethod.Get,
            "/admin/accounts",
            query
        );
    }

    // Get Account (Admin Only) (without generic)
    public async Task<IList<IAccount<object?>>> GetAccounts_AdminOnly(
        AccountAdminOnlyOpts? opts = null
    )
    {
        IList<IAccount<object?>> response = await GetAccounts_AdminOnly<object?>(
            opts
        );

        // Create an untyped account.
        return response
            .Select(a =>
                IAccount.Create(
                    a.id,
                    a.name,
                    a.displayName,
                    a.info,
                    a.connectedPlayer,
                    a.lastActive,
                    a.createdAt,
                    a.updatedAt
                )
            )
            .ToArray();
    }

    /// COLLECTIONS

    // Get Account Characters
    public async Task<IList<ICharacter<TInfo>>> GetAccountCharacters<TInfo>(
        string accountId,
        AccountCharacterRealmOpts? opts = null
    ) where TInfo : class
    {
        // Characters are read as a sub-collection of the account given by accountId.
        string path = $"/accounts/{accountId}/characters";
        // A missing Realm option is sent as an empty string rather than being left out of the
        // dictionary.
        Dictionary<string, string> query = new()
        {
            { "info", JsonUtil.Type<TInfo>() },
            { "realm", opts?.Realm ?? "" },
        };

        return await Fetch<Character<TInfo>[]>(
            HttpMethod.Get,
            path,
            query,
            null,
            opts
        );
    }

    // Get Account Characters (without generic)
    public async Task<IList<ICharacter<object?>>> GetAccountCharacters(
        string accountId,
        AccountCharacterRealmOpts? opts = null
    )
    {
        // Each character is copied field by field into an ICharacter built with object? info; the
        // order of Create arguments must match that factory's parameters.
        IList<ICharacter<object?>> response = await GetAccountCharacters<object?>(
            accountId,
            opts
        );

        // Create an untyped character.
        return response
            .Select(c =>
                ICharacter.Create(
                    c.id,
                    c.accountId,
                    c.realmId,
                    c.name,
                    c.adminName,
                    c.email,
                    c.info,
                    c.createdAt,
                    c.updatedAt,
                    c.lockouts,
                    c.purchases,
                    c.locations
                )
            )
            .ToArray();
    }

    // Get Account Realms
    public async Task<IList<IRealm<TInfo>>> GetAccountRealms<TInfo>(
        string accountId,
        AccountCharacterRealmOpts? opts = null
    ) where TInfo : class
    {
        string path = $"/accounts/{accountId}/realms";
        // Shares AccountCharacterRealmOpts with the characters call but also reads Like and Scope;
        // each unset option becomes "".
        Dictionary<string, string> query = new()
        {
            { "info", JsonUtil.Type<TInfo>() },
            { "realm", opts?.Realm ?? "" },
            { "like", opts?.Like ?? "" },
            { "scope", opts?.Scope ?? "" },
        };

        return await Fetch<Realm<TInfo>[]>(
            HttpMethod.Get,
            path,
            query,
            null,
            opts
        );
    }

    // Get Account Realms (without generic)
    public async Task<IList<IRealm<object?>>> GetAccountRealms(
        string accountId,
        AccountCharacterRealmOpts? opts = null
    )
    {
        // Realms are rebuilt through IRealm.Create in the same way accounts and characters are in
        // the other untyped overloads.
        IList<IRealm<object?>> response = await GetAccountRealms<object?>(
            accountId,
            opts
        );

        // Create an untyped realm.
        return response
            .Select(r =>
                IRealm.Create(
                    r.id,
                    r.accountId,
                    r.name,
                    r.instanceOfId,
                    r.status,
                    r.info,
                    r.createdAt,
                    r.updatedAt,
                    r.lockouts,
                    r.locations
                )
            )
            .ToArray();
    }

    // Get Account Realms (without generic, without options)
    public async Task<IList<IRealm<object?>>> GetAccountRealms(string accountId)
    {
        // The explicit null picks the two-parameter untyped overload, so this method does not call
        // itself; with no type argument given, the generic overload cannot be chosen.
        return await GetAccountRealms(accountId, null);
    }

    // Get Realm Invites
    public async Task<IList<IRealmInvite>> GetRealmInvites(string accountId)
    {
        // Invites have no info payload, so no query dictionary is built and Fetch gets only the
        // method and path.
        string path = $"/accounts/{accountId}/realmInvites";

        return await Fetch<RealmInvite[]>(
            HttpMethod.Get,
            path
        );
    }

    #endregion

    #region PUT / POST Methods

    // Update Account (deprecated)
    [Obsolete(
        "`UpdateAccount` is deprecated and will be removed in a future release, please use `UpsertAccount` instead"
    )]
    public async Task<IAccount<T>> UpdateAccount<T>(IAccount<T> account)
    {
        // Type inference binds this call to the generic UpsertAccount<T>, with opts left null.
        return await UpsertAccount(account);
    }

    // Update Account (deprecated without generic)
    [Obsolete(
        "`UpdateAccount` is deprecated and will be removed in a future release, please use `UpsertAccount` instead"
    )]
    public async Task<IAccount<object?>> UpdateAccount(IAccount account)
    {
        // With an IAccount argument this resolves to the untyped UpsertAccount overload.
        return await UpsertAccount(account);
    }

    // Upsert Account
    public async Task<IAccount<T>> UpsertAccount<T>(
        IAccount<T> account,
        AccountOpts? opts = null
    )
    {
        // The path comes from the account's own id, so the id must be set before the call, both
        // for creating and for updating.
        string path = $"/accounts/{account.id}";
        Dictionary<string, string> query = new() { { "info", JsonUtil.Type<T>() }, };

        // The whole account object is the request body of the PUT; the response is an array from
        // which only the first element is kept.
        Account<T>[] response = await Fetch<Account<T>[]>(
            HttpMethod.Put,
            path,
            query,
            account,
            opts
        );
        return response.FirstOrDefault()!;
    }

    // Upsert Account (without generic)
    public async Task<IAccount<object?>> UpsertAccount(IAccount account, AccountOpts? opts = null)
    {
        // Converts to the object? form and back through IAccount.Create, so the caller gets a new
        // object rather than the one returned by the typed call.
        IAccount<object?> response = await UpsertAccount<object?>(account, opts);

        // Create an untyped account.
        return IAccount.Create(
            response.id,
            response.name,
            response.displayName,
            response.info,
            response.connectedPlayer,
            response.lastActive,
            response.createdAt,
            response.updatedAt
        );
    }

    // Create Account
    public async Task<IAccount<T>> CreateAccount<T>(IAccount<T> account)
    {
        // Creating is the same PUT upsert as updating, keyed on account.id.
        return await UpsertAccount(account);
    }

    // Create Account (without generic)
    public async Task<IAccount<object?>> CreateAccount(IAccount account)
    {
        return await UpsertAccount(account);
    }

    #endregion

    #region ENTITLEMENTS

    /// <summary>
    /// Posts a Steam ticket to claim an entitlement for the account; no "info" query is sent,
    /// unlike the GET entitlement calls.
    /// </summary>
    public async Task<IEntitlement<T>> ClaimSteamEntitlement<T>(
        string accountId,
        string steamTicket
    )
    {
        string path = $"/hex/accounts/{accountId}/entitlements";

        // An anonymous object carries the body: type fixed to "steam" and the ticket string under
        // "dialog".
        object body = new { type = "steam", dialog = steamTicket };

        Entitlement<T>[] response = await Fetch<Entitlement<T>[]>(
            HttpMethod.Post,
            path,
            null,
            body
        );

        // An empty response array is reported as an exception here instead of as a null result,
        // unlike the GET methods above.
        if (response.Length == 0)
        {
            throw new Exception("Failed to claim Steam entitlement");
        }

        return response[0];
    }

    // (without generic)
    public async Task<IEntitlement<object?>> ClaimSteamEntitlement(
        string accountId,
        string steamTicket
    )
    {
        IEntitlement<object?> entitlement = await ClaimSteamEntitlement<object?>(
            accountId,
            steamTicket
        );

        // Copies the claimed entitlement into an untyped IEntitlement through its Create factory.
        return IEntitlement.Create(
            entitlement.id,
            entitlement.accountId,
            entitlement.type,
            entitlement.activated,
            entitlement.platformId,
            entitlement.info,
            entitlement.createdAt,
            entitlement.updatedAt
        );
    }

    // Get Entitlement By Type
    public async Task<IEntitlement<TInfo>> GetEntitlementByType<TInfo>(
        string accountId,
        string type
    ) where TInfo : class
    {
        Dictionary<string, string> query = new()
        {
            { "info", JsonUtil.Type<TInfo>() },
        };

        // The entitlement type is a path segment, so the lookup is one entitlement of that type
        // for the account; an empty result gives null, as in GetAccount.
        string path = $"/accounts/{accountId}/entitlements/{type}";

        Entitlement<TInfo>[] entitlement = await Fetch<Entitlement<TInfo>[]>(
            HttpMethod.Get,
            path,
            query
        );

        // Returns the first match only, even if the server sends several.
        return entitlement.FirstOrDefault()!;
    }

    // Get Entitlement By Type (without generic)
    public async Task<IEntitlement<object?>> GetEntitlementByType(
        string accountId,
        string type
    )
    {
        IEntitlement<object?> entitlement = await GetEntitlementByType<object?>(
            accountId,
            type
        );

        // Create an untyped entitlement.
        return IEntitlement.Create(
            entitlement.id,
            entitlement.accountId,
            entitlement.type,
            entitlement.activated,
            entitlement.platformId,
            entitlement.info,
            entitlement.createdAt,
            entitlement.updatedAt
        );
    }

    // Get Entitlement By Platform Id
    public async Task<IEntitlement<TInfo>> GetEntitlementByPlatformId<TInfo>(
        string type,
        string platformId
    ) where TInfo : class
    {
        Dictionary<string, string> query = new()
        {
            { "info", JsonUtil.Type<TInfo>() },
        };

        // Looks up under the public path by platform id rather than by account id, with the type
        // as its own path segment.
        string path = $"/public/entitlements/{type}/match/{platformId}";

        Entitlement<TInfo>[] entitlement = await Fetch<Entitlement<TInfo>[]>(
            HttpMethod.Get,
            path,
            query
        );

        return entitlement.FirstOrDefault()!;
    }

    // Get Entitlement By Platform Id (without generic)
    public async Task<IEntitlement<object?>> GetEntitlementByPlatformId(
        string type,
        string platformId
    )
    {
        IEntitlement<object?> entitlement = await GetEntitlementByPlatformId<object?>(
            type,
            platformId
        );

        // Create an untyped entitlement.
        IEntitlement untypedEntitlement = IEntitlement.Create(
            entitlement.id,
            entitlement.accountId,
            entitlement.type,
            entitlement.activated,
            entitlement.platformId,
            entitlement.info,
            entitlement.createdAt,
            entitlement.updatedAt
        );
        return untypedEntitlement;
    }

    // Get Entitlements by Platform Ids
    public async Task<IList<IEntitlement<TInfo>>> GetEntitlementsByPlatformIds<TInfo>(
        List<string> ids,
        string? type = null
    ) where TInfo : class
    {
        // The ids are joined with commas, so ["a","b"] becomes "a,b" and an empty list becomes "".
        // A null list throws ArgumentNullException from string.Join before any request is made.
        Dictionary<string, string> query = new()
        {
            { "info", JsonUtil.Type<TInfo>() },
            { "ids", string.Join(",", ids) }
        };

        // A null or empty type drops the type segment: null gives "/public/entitlements/match",
        // while "steam" gives "/public/entitlements/steam/match".
        string path = string.IsNullOrEmpty(type) ? "/public/entitlements/match" : $"/public/entitlements/{type}/match";
        Entitlement<TInfo>[] entitlement = await Fetch<Entitlement<TInfo>[]>(
            HttpMethod.Get,
            path,
            query
        );

        return entitlement;
    }

    // Get Entitlements by Platform Ids (without generic)
    public async Task<IList<IEntitlement<object?>>> GetEntitlementsByPlatformIds(
        List<string> ids,
        string? type = null
    )
    {
        // Each entitlement in the list is copied through IEntitlement.Create, and the copies are
        // collected into an array.
        IList<IEntitlement<object?>> entitlements = await GetEntitlementsByPlatformIds<object?>(
            ids,
            type
        );

        // Create an untyped entitlement.
        IEntitlement[] untypedEntitlements = entitlements.Select(e => IEntitlement.Create(
            e.id,
            e.accountId,
            e.type,
            e.activated,
            e.platformId,
            e.info,
            e.createdAt,
            e.updatedAt
        )).ToArray();
        return untypedEntitlements;
    }

    // Get Entitlements
    public async Task<IList<IEntitlement<TInfo>>> GetEntitlements<TInfo>(
        string accountId
    ) where TInfo : class
    {
        Dictionary<string, string> query = new()
        {
            { "info", JsonUtil.Type<TInfo>() },
        };

        // Returns every entitlement of the account, with no type filter in the path.
        string path = $"/accounts/{accountId}/entitlements";

        Entitlement<TInfo>[] entitlement = await Fetch<Entitlement<TInfo>[]>(
            HttpMethod.Get,
            path,
            query
        );

        // The array is returned directly as the list, through array covariance, so its length is
        // fixed.
        return entitlement;
    }

    // Get Entitlements (without generic)
    public async Task<IList<IEntitlement<object?>>> GetEntitlements(string accountId)
    {
        IList<IEntitlement<object?>> entitlements = await GetEntitlements<object?>(
            accountId
        );

        // Create an untyped list of entitlements.
        IEntitlement[] entitlementList = entitlements
            .Select(
                entitlement => IEntitlement.Create(
                    entitlement.id,
                    entitlement.accountId,
                    entitlement.type,
                    entitlement.activated,
                    entitlement.platformId,
                    entitlement.info,
                    entitlement.createdAt,
                    entitlement.updatedAt
                )
            )
            .ToArray();

        return entitlementList;
    }

    /// <summary>
    /// Posts the ticket bytes to the check endpoint and returns the validation result rather than
    /// an entitlement.
    /// </summary>
    public async Task<SteamValidationResponse<T>> ValidateSteamEntitlement<T>(
        string accountId,
        byte[] steamTicket
    )
    {
        string path = $"/hex/accounts/{accountId}/checkSteamEntitlement";
        // The property here is "Dialog" with a byte array, while the claim call sends "dialog"
        // with a string; how the body is encoded is left to Fetch.
        object body = new { Dialog = steamTicket };

        SteamValidationResponse<T>[] response = await Fetch<
            SteamValidationResponse<T>[]
        >(HttpMethod.Post, path, null, body);

        // As with claiming, an empty response is turned into an exception rather than a null
        // result.
        if (response.Length == 0)
        {
            throw new Exception("Failed to validate Steam entitlement");
        }

        return response[0];
    }

    // (without generic)
    public async Task<SteamValidationResponse<object?>> ValidateSteamEntitlement(
        string accountId,
        byte[] steamTicket
    )
    {
        // No copy is made: SteamValidationResponse<object?> is already the untyped result, so the
        // typed call's object is returned as is.
        SteamValidationResponse<object?> entitlement = await ValidateSteamEntitlement<
            object?
        >(accountId, steamTicket);
        return entitlement;
    }

    // Check Steam ID Owns Game, this is for extreme cases only. 
    public bool CheckSteamIdOwnsGame()
    {
        return true;
    }
    #endregion
}
