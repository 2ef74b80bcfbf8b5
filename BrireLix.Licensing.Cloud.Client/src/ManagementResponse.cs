namespace BrireLix.Licensing.Cloud.Client
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.6.2.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public class ManagementResponse {

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementResponse" /> class.
        /// </summary>
        public ManagementResponse()
        {
        }

        private string _error;
        private User _user;
        private string _userInfo;
        private bool _usageGranted;


        [Newtonsoft.Json.JsonPropertyAttribute("error", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Error {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("user", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public User User {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("userInfo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserInfo {
            get
            {
                return _userInfo;
            }
            set
            {
                _userInfo = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("usageGranted", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UsageGranted {
            get
            {
                return _usageGranted;
            }
            set
            {
                _usageGranted = value;
            }
        }

    }
}
