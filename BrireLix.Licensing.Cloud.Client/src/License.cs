/*
 * Describes one licence record and the key that a granted login leaves behind, both mapped to JSON
 * by Newtonsoft.Json. Every property may be absent on read, and null properties are left out when
 * written. LicenseAccess.Grant counts a licence only when its application matches and it has not
 * expired, and then pools the resource names of the licences it keeps.
 */
namespace BrireLix.Licensing.Cloud.Client
{
    // Data class of the licence server's schema, written from its callers (User.Licenses, LicenseAccess, Parameters).
    public class License {

        /// <summary>
        /// Grant matches this with a plain string comparison, so case and spacing must agree
        /// exactly.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("application", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Application { get; set; }

        /// <summary>
        /// Null, including a missing field, means the licence never expires.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("expiry", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTimeOffset> Expiry { get; set; }

        /// <summary>
        /// A null list adds no resources instead of failing.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("resources", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<string> Resources { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("usages", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<Usage> Usages { get; set; }

        // What a granted login hands the client: kept as the licence key (LicenseAccess.Serialize).
        public class AuthResource {

            [Newtonsoft.Json.JsonPropertyAttribute("email", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string Email { get; set; }

            [Newtonsoft.Json.JsonPropertyAttribute("application", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string Application { get; set; }

            /// <summary>
            /// When this is null, AttachTo keeps the server address already set.
            /// </summary>
            [Newtonsoft.Json.JsonPropertyAttribute("serverUrl", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string ServerUrl { get; set; }

            /// <summary>
            /// AttachTo refuses a key whose token is null before any request is sent.
            /// </summary>
            [Newtonsoft.Json.JsonPropertyAttribute("token", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string Token { get; set; }

            [Newtonsoft.Json.JsonPropertyAttribute("resources", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string[] Resources { get; set; }
        }
    }
}
