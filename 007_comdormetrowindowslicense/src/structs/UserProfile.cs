/*
 * Models the user profile JSON, which Newtonsoft.Json attributes map onto mixed names such as
 * dormetroID, backup_email and cover_pic. Numeric and boolean fields use nullable types, so a
 * missing or null value stays null instead of becoming zero or false. Nested classes describe the
 * split name and the social account bindings, and FullName combines the name parts for display.
 */
using com.dormetro.windows.license.enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.dormetro.windows.license.structs
{
    public class UserProfile
    {
        [JsonProperty("dormetroID")]
        public string DormetroID { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("backup_email")]
        public string BackupEmail { get; set; }

        /// <summary>
        /// Role, gender, country and occupation arrive as integer codes and are kept as raw
        /// numbers, with no mapping here.
        /// </summary>
        [JsonProperty("role")]
        public int? Role { get; set; }

        [JsonProperty("cover_pic")]
        public string CoverPic { get; set; }

        [JsonProperty("name")]
        public UserName Name { get; set; }

        [JsonProperty("gender")]
        public int? Gender { get; set; }

        [JsonProperty("country")]
        public int? Country { get; set; }

        [JsonProperty("occupation")]
        public int? Occupation { get; set; }

        [JsonProperty("birthday")]
        public long? Birthday { get; set; }

        [JsonProperty("social")]
        public string Social { get; set; }

        // SocialStatus object from API: { "apple": { "bind": true/false, "info": {...} }, "google": { ... } }
        [JsonProperty("socialBind")]
        public SocialBindData SocialBind { get; set; }

        [JsonProperty("hasLicenses")]
        public bool? HasLicenses { get; set; }

        [JsonProperty("emailVerified")]
        public bool? EmailVerified { get; set; }

        [JsonIgnore]
        public string FullName
        {
            // Joins the first and last name parts in that order, trimming each and skipping blank
            // ones. For example, FirstName " Ann " with LastName "Lee" gives "Ann Lee", and
            // FirstName "Ann" alone gives "Ann". A null Name or two blank parts give null rather
            // than an empty string.
            get
            {
                List<string> names = new List<string>();
                if (this.Name != null && !string.IsNullOrWhiteSpace(this.Name.FirstName))
                    names.Add(this.Name.FirstName.Trim());
                if (this.Name != null && !string.IsNullOrWhiteSpace(this.Name.LastName))
                    names.Add(this.Name.LastName.Trim());

                return names.Count > 0 ? string.Join(" ", names) : null;
            }
        }

        public class UserName
        {
            [JsonProperty("firstName")]
            public string FirstName { get; set; }

            [JsonProperty("lastName")]
            public string LastName { get; set; }
        }

        public class SocialBindInfo
        {
            [JsonProperty("socialId")]
            public string SocialId { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("firstName")]
            public string FirstName { get; set; }

            [JsonProperty("lastName")]
            public string LastName { get; set; }

            [JsonProperty("isPrivateEmail")]
            public bool? IsPrivateEmail { get; set; }
        }

        public class SocialBindEntry
        {
            /// <summary>
            /// Bind is a plain bool, so an entry whose bind field is missing deserializes as not
            /// bound.
            /// </summary>
            [JsonProperty("bind")]
            public bool Bind { get; set; }

            [JsonProperty("info")]
            public SocialBindInfo Info { get; set; }
        }

        public class SocialBindData
        {
            [JsonProperty("apple")]
            public SocialBindEntry Apple { get; set; }

            [JsonProperty("google")]
            public SocialBindEntry Google { get; set; }
        }

    }
}
