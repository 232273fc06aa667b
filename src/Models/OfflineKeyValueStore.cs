/*
 * Keeps every value as JSON text in one in-memory concurrent dictionary, keyed by prefix, id and
 * an optional slot suffix. The typed methods build their key with GetCompositeKey and go through
 * Retrieve and Save, which deserialize and serialize with Newtonsoft's default settings.
 * StoreValue, GetValue(key) and DeleteValue read and write the raw strings under a key the caller
 * gives. FindValues and GetAllValues scan all keys by prefix and return their values in ordinal
 * key order. Nothing outlives the instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace TalreZa.Models
{
    /// <summary>
    /// Keeps values as JSON strings in memory. Hand your own <see cref="IKeyValueStore"/> to the SDK to keep them on disk.
    /// </summary>
    public class OfflineKeyValueStore : IKeyValueStore
    {
        private readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

        public Task<List<T>> GetAllValues<T>(string keyPrefix)
        {
            return FindValues(keyPrefix, JsonConvert.DeserializeObject<T>);
        }

        public async Task<T> GetValue<T>(string keyPrefix, string id, string? slot = null)
        {
            return await Retrieve<T>(GetCompositeKey(keyPrefix, id, slot));
        }

        public async Task SetValue<T>(string keyPrefix, string id, T value, string? slot = null)
        {
            await Save(GetCompositeKey(keyPrefix, id, slot), value);
        }

        public void SetOrUpdateValue(string prefix, string value, string oldKey)
        {
            // The old entry is dropped only when its key differs, so passing the same value again
            // just rewrites it.
            if (oldKey != null && oldKey != value)
            {
                values.TryRemove(GetCompositeKey(prefix, oldKey), out _);
            }
            // The value serves as both key and stored datum; it is kept as JSON, so abc is stored
            // with its quotes.
            values[GetCompositeKey(prefix, value)] = JsonConvert.SerializeObject(value);
        }

        public async Task<Account> SetAccountIdAndKey(string prefix, string oldKey, string newKey)
        {
            var account = await Retrieve<Account>(GetCompositeKey(prefix, oldKey));
            // A missing old key leaves the store unchanged.
            if (account == null) return null;
            account.id = newKey;
            values.TryRemove(GetCompositeKey(prefix, oldKey), out _);
            await Save(GetCompositeKey(prefix, newKey), account);
            return account;
        }

        public string GetCompositeKey(string keyPrefix, string id, string? slot = null)
        {
            // Parts join with no separator; e.g. prefix "acc_", id "7", slot "2" gives "acc_7_2".
            return slot == null ? $"{keyPrefix}{id}" : $"{keyPrefix}{id}_{slot}";
        }

        public Task StoreValue(string key, string value)
        {
            values[key] = value;
            return Task.CompletedTask;
        }

        public Task<string> GetValue(string key)
        {
            return Task.FromResult(values.TryGetValue(key, out var value) ? value : null);
        }

        public Task<bool> DeleteValue(string key)
        {
            return Task.FromResult(values.TryRemove(key, out _));
        }

        public Task<List<T>> FindValues<T>(string keyPrefix, Func<string, T> parse)
        {
            // The prefix match is ordinal and open-ended, so prefix "acc_1" also finds "acc_10".
            var found = values.Where(pair => pair.Key.StartsWith(keyPrefix, StringComparison.Ordinal))
                .OrderBy(pair => pair.Key, StringComparer.Ordinal)
                .Select(pair => parse(pair.Value))
                .ToList();
            return Task.FromResult(found);
        }

        public Task<T> Retrieve<T>(string key)
        {
            // A missing key yields default(T): null for reference types, zero for numbers.
            return Task.FromResult(values.TryGetValue(key, out var value) ? JsonConvert.DeserializeObject<T>(value) : default);
        }

        public Task Save<T>(string key, T value)
        {
            values[key] = JsonConvert.SerializeObject(value);
            return Task.CompletedTask;
        }
    }
}
