/*
 * Thin wrappers over Json.NET: async serialize and deserialize that run the work on the thread
 * pool, and a deep copy made by serializing and then deserializing.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Pelbenor.ai.Core.Helpers
{
    internal static class Json
    {
        public static async Task<T> ToObjectAsync<T>(string value)
        {
            return await Task.Run(() => JsonConvert.DeserializeObject<T>(value));
        }

        public static async Task<string> StringifyAsync(object value)
        {
            return await Task.Run(() => JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// Deep clones an object using JSON serialization.
        /// </summary>
        public static T DeepClone<T>(this T value)
        {
            // A null input throws instead of producing a null clone.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Only what Json.NET serializes is copied, so members it skips come back with default
            // values in the clone.
            var serialized = JsonConvert.SerializeObject(value);
            var cloned = JsonConvert.DeserializeObject<T>(serialized);

            if (cloned == null)
            {
                throw new InvalidOperationException(
                    $"DeepClone<{typeof(T).Name}> failed.");
            }

            return cloned;
        }

    }
}
