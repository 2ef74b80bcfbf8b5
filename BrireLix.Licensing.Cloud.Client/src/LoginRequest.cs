/*
 * Forms the body of both login and attach requests: LicenseAccess fills Password on login and
 * Token on attach, and whichever stays null is left out of the JSON. Machine carries the host's
 * machine name, and Timestamp carries the local time with its offset at sending.
 */
namespace BrireLix.Licensing.Cloud.Client
{
    // Data class of the licence server's schema, written from its callers (LicenseAccess, User.Logins).
    public class LoginRequest {

        [Newtonsoft.Json.JsonPropertyAttribute("email", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Email { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("password", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Password { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("application", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Application { get; set; }

        /// <summary>
        /// This is absent on login, so the server sees only the password there.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("token", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Token { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("machine", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Machine { get; set; }

        /// <summary>
        /// Nullable, so a request built without a time omits the field.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("timestamp", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTimeOffset> Timestamp { get; set; }
    }
}
