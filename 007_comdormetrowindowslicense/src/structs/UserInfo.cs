/*
 * Carries user fields read from JSON by their camel-case property names, plus a derived display
 * name that is not serialized.
 */
#nullable enable

using System;
using Newtonsoft.Json;

namespace com.dormetro.windows.license.structs
{
    public class UserInfo
    {
        [JsonProperty("userId")]
        public string? UserId { get; set; }

        [JsonProperty("firstName")]
        public string? FirstName { get; set; }

        [JsonProperty("lastName")]
        public string? LastName { get; set; }

        [JsonProperty("email")]
        public string? Email { get; set; }

        [JsonIgnore]
        public string? FullName
        {
            get
            {
                var parts = new System.Collections.Generic.List<string>();
                // Blank parts are skipped and the rest are trimmed: FirstName " Ann " with
                // LastName null yields "Ann", and both blank yields null.
                if (!string.IsNullOrWhiteSpace(FirstName)) parts.Add(FirstName!.Trim());
                if (!string.IsNullOrWhiteSpace(LastName)) parts.Add(LastName!.Trim());
                return parts.Count == 0 ? null : string.Join(" ", parts);
            }
        }
    }
}
