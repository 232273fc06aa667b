using System.Collections.Generic;
using System.Threading.Tasks;
using TalreZa.Models;

namespace TalreZa
{
    /// <summary>
    /// Values are addressed in two ways: by prefix, id and optional slot, which GetCompositeKey
    /// turns into a single key, or by a raw key, as StoreValue, GetValue and DeleteValue take it.
    /// </summary>
    public interface IKeyValueStore
    {
        /// <summary>
        /// Gets all values with the given key prefix.
        /// </summary>
        /// <returns>A list of all values with the given key prefix.</returns>
        Task<List<T>> GetAllValues<T>(string keyPrefix);

        /// <summary>
        /// Gets the value for the given key
        /// </summary>
        Task<T> GetValue<T>(string keyPrefix, string id, string? slot = null);

        /// <summary>
        /// Sets the value for the given key
        /// </summary>
        Task SetValue<T>(string keyPrefix, string id, T value, string? slot = null);

        /// <summary>
        /// Caches an account ID for a given prefix
        /// </summary>
        void SetOrUpdateValue(string prefix, string value, string oldKey);

        /// <summary>
        /// Replaces an account ID with a new account ID
        /// </summary>
        Task<Account> SetAccountIdAndKey(string prefix, string oldKey, string newKey);

        /// <summary>
        /// Gets the composite key for auto-saving objects.
        /// </summary>
        string GetCompositeKey(string keyPrefix, string id, string? slot = null);

        /// <summary>
        /// Stores the JSON value under the given key.
        /// </summary>
        Task StoreValue(string key, string value);

        /// <summary>
        /// Gets the JSON value stored under the given key, or null.
        /// </summary>
        Task<string> GetValue(string key);

        /// <summary>
        /// Deletes the value stored under the given key; false when there was none.
        /// </summary>
        Task<bool> DeleteValue(string key);

        /// <summary>
        /// Parses every value whose key starts with the given prefix.
        /// </summary>
        Task<List<T>> FindValues<T>(string keyPrefix, System.Func<string, T> parse);

        /// <summary>
        /// Gets the object stored under the given key, or default.
        /// </summary>
        Task<T> Retrieve<T>(string key);

        /// <summary>
        /// Stores the object under the given key.
        /// </summary>
        Task Save<T>(string key, T value);
    }
}
