using TalreZa.Methods.Opts;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;


using TalreZa.Access;
using TalreZa.Models;

namespace TalreZa.Methods {
    /// <summary>
    /// Thin wrappers over the app/characters endpoints. Most single-item calls return element [0]
    /// and throw on an empty array. GetCharacter returns null instead.
    /// </summary>
    public class CharactersMethods : MethodsBase {
        public CharactersMethods(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// An empty response array throws IndexOutOfRangeException; nothing here catches it.
        /// </summary>
        public async Task<ICharacter<TInfo>> DeleteCharacter<TInfo>(string id) where TInfo : class => (await Delete<Character<TInfo>[]>($"app/characters/{id}"))[0];
        public async Task<ICharacter<object>> DeleteCharacter(string id) => await DeleteCharacter<object>(id);

        /// <remarks>
        ///  <para>This method will throw an Exception if the request does not have Access Privileges, unless the current session is the server.</para>
        ///  <para>This method performs no input validation. If the input isn't validated on your server, do not expose this endpoint to end users.</para>
        ///  <para>When `detailed` is `true` then the response will be a `DetailedCharacter` otherwise, the response will be of type `SimplifiedCharacter`</para>
        /// </remarks>
        public async Task<IList<ICharacter<TInfo>>> GetCharacters_AdminOnly<TInfo>([Optional] CharacterMethodOpts.CharacterAdminOnlyOpts opts) where TInfo : class {
            // A missing opts argument falls back to the shared Default instance.
            var opt = opts ?? CharacterMethodOpts.CharacterAdminOnlyOpts.Default;
            // Flags go into the query only when true. bool.ToString capitalises the value, so the
            // segment reads "exclude_disabled=True". A false flag is omitted rather than sent as
            // False.
            var exclude = opt.exclude_disabled ? ("exclude_disabled=" + opt.exclude_disabled) : null;
            var detailed = opt.detailed ? ("detailed=" + opt.detailed) : null;

            // A null segment interpolates as an empty string. With both flags false the query ends
            // in "&&", for example "app/characters?<time>&&". The server must tolerate empty
            // pairs.
            return await Get<Character<TInfo>[]>($"app/characters?{opt.atTime.ToLocal()}&{exclude}&{detailed}");
        }
        
        /// <inheritdoc cref="GetCharacters_AdminOnly{TInfo}"/>
        public async Task<IList<ICharacter<object>>> GetCharacters_AdminOnly([Optional] CharacterMethodOpts.CharacterAdminOnlyOpts opts) => await GetCharacters_AdminOnly<object>(opts);

        /// <summary>
        /// retrieves a character by ID, returning character information
        /// </summary>
        /// <remarks>
        /// By default returns a Character with `TInfo` populated only for the current user if the current user is the
        /// owner of the character. Ensure the user is logged in.
        ///
        /// You must set `opts.detailed = true` and `opts.info_all = true` to get a list of all characters with info.
        ///
        /// if you wish to retrieve a list of characters owned by a user, use `GetUserCharacters_AdminOnly`.
        /// </remarks>
        /// <param name="id">the ID of the character to fetch</param>
        /// <param name="opts">query options</param>
        ///
        /// <typeparam name="TInfo">
        /// the type extending `SimplifiedChracter.Info` to parse the info as. Ensure this is set correctly!
        /// if you need to fetch instances as multiple types, use `.To(copy:true)`
        /// </typeparam>
        /// <returns>the specified `Character`, or null if no valid character was found.</returns>
        public async Task<ICharacter<TInfo>> GetCharacter<TInfo>(string id, [Optional] CharacterMethodOpts.CharacterOpts opts) where TInfo : class {
            // Same fallback as the admin listing: a null opts uses CharacterOpts.Default.
            var opt = opts ?? CharacterMethodOpts.CharacterOpts.Default;
            
            // Same convention as the admin listing: the value is sent as "detailed=True", or the
            // segment is left out when false.
            var detailed = opt.detailed ? ("detailed=" + opt.detailed) : null;
            // info_all only widens info to all characters when detailed is also set, per the
            // remarks above.
            var infoAll = opt.info_all ? ("info_all=" + opt.info_all) : null;

            var characters = await Get<Character<TInfo>[]>($"app/characters/{id}?{opt.atTime.ToLocal()}&{detailed}&{infoAll}"); //must use app path since id on path; class(?) path interprets path wrong
            
            // The request has already been sent at this point, even when id is null. This check
            // only decides between returning null and indexing.
            if(id == null || characters == null || characters.Length == 0) {
                return null;
            }
            
            // Extra characters beyond the first are ignored.
            return characters[0];
        }
        
        /// <inheritdoc cref="GetCharacter{TInfo}"/>
        public async Task<ICharacter<object>> GetCharacter(string id, [Optional] CharacterMethodOpts.CharacterOpts opts) => await GetCharacter<object>(id, opts);

        /// <remarks>
        ///  <para>This method will throw an Exception if the request does not have Access Privileges, unless the current session is the server.</para>
        ///  <para>This method performs no input validation. If the input isn't validated on your server, do not expose this endpoint to end users.</para>
        ///  <para>If character.id does not match and existing character, a new character will be created for you. Otherwise, the type of info will be restricted to the first type you put for info.</para>
        /// </remarks>
        public async Task<ICharacter<T>> UpsertCharacter<T>(ICharacter<T> character, [Optional] CharacterMethodOpts.CharacterOpts opts) => (await Post<Character<T>[]>($"app/characters/{character.id}", character))[0];
        
        /// <inheritdoc cref="UpsertCharacter{T}"/>
        public async Task<ICharacter<object>> UpsertCharacter(ICharacter character, [Optional] CharacterMethodOpts.CharacterOpts opts) => await UpsertCharacter<object>(character, opts);
        
        /// <remarks>
        ///  <para>This method performs no input validation. If the input isn't validated on your server, do not expose this endpoint to end users.</para>
        ///  <para>This method acts identically to `UpsertCharacter` except it does not allow for the speciation of any options, since it is a POST request only.</para>
        ///  <para>Strongly recommend using `UpsertCharacter` instead.</para>
        /// </remarks>
        /// <remarks>
        ///  <para>Creates or updates a `Character` on the backend.</para>
        /// </remarks>
        /// <param name="character">the character to create</param>
        /// <typeparam name="TInfo">
        /// extends `SimplifiedCharacter.Info`;
        /// the type of info this character has. This can be set to object for no restrictions.
        /// </typeparam>
        /// <returns>the created or updated character.</returns>
        public async Task<ICharacter<TInfo>> CreateCharacter<TInfo>(ICharacter<TInfo> character)
            => await UpsertCharacter(character);
        
        /// <inheritdoc cref="CreateCharacter{TInfo}"/>
        public async Task<ICharacter<object>> CreateCharacter(ICharacter character)
            => await UpsertCharacter(character);

        /// <remarks>
        /// Attempts to disable the character on the backend.
        /// </remarks>
        /// <remarks>
        ///  <para>This method will throw an Exception if the request does not have Access Privileges, unless the current session is the server.</para>
        ///  <para>This method performs no input validation. If the input isn't validated on your server, do not expose this endpoint to end users.</para>
        /// </remarks>
        /// <returns>
        /// the disabled character.
        /// </returns>
        public async Task<Character<object>> DisableCharacter(string id) => (await Get<Character<object>[]>($"app/characters/{id}?detailed=true&disabled=true"))[0];
        
        /// <remarks>
        ///  <para>This method will throw an Exception if the request does not have Access Privileges, unless the current session is the server.</para>
        ///  <para>This method performs no input validation. If the input isn't validated on your server, do not expose this endpoint to end users.</para>
        ///  <para>Strongly recommend using `UpsertCharacter` instead, as this is deprecated.</para>
        /// </remarks>
        [Obsolete("`UpdateCharacter` is deprecated and will be removed in a future release, please use `UpsertCharacter` instead")]
        public async Task<ICharacter<TInfo>> UpdateCharacter<TInfo>(ICharacter<TInfo> character) => await UpsertCharacter(character);
        
        /// <inheritdoc cref="UpdateCharacter{TInfo}"/>
        /// <remarks>
        ///  <para>This method will throw an Exception if the request does not have Access Privileges, unless the current session is the server.</para>
        ///  <para>This method performs no input validation. If the input isn't validated on your server, do not expose this endpoint to end users.</para>
        /// </remarks>
        [Obsolete("`UpdateCharacter` is deprecated and will be removed in a future release, please use `UpsertCharacter` instead")]
        public async Task<ICharacter<object>> UpdateCharacter(ICharacter character) => await UpsertCharacter(character);
    }
}
