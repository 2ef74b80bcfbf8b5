namespace BrireLix.Licensing.Cloud.Client
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.6.2.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public class ReleaseRequest {

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseRequest" /> class.
        /// </summary>
        public ReleaseRequest()
        {
        }

        private string _email;
        private string _application;
        private string _token;
        private string _errorString;
        private string _stackTrace;


        [Newtonsoft.Json.JsonPropertyAttribute("email", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Email {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("application", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Application {
            get
            {
                return _application;
            }
            set
            {
                _application = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("token", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Token {
            get
            {
                return _token;
            }
            set
            {
                _token = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("errorString", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ErrorString {
            get
            {
                return _errorString;
            }
            set
            {
                _errorString = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("stackTrace", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StackTrace {
            get
            {
                return _stackTrace;
            }
            set
            {
                _stackTrace = value;
            }
        }

    }

}
