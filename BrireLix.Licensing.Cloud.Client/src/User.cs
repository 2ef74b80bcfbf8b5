using System;

namespace BrireLix.Licensing.Cloud.Client
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.6.2.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public class User {

        /// <summary>
        /// Initializes a new instance of the <see cref="User" /> class.
        /// </summary>
        public User()
        {
        }

        private string _eMail;
        private string _company;
        private string _department;
        private bool _active;
        private System.Nullable<System.DateTimeOffset> _registeredDate;
        private System.Nullable<System.DateTimeOffset> _updatedDate;
        private System.Nullable<System.DateTimeOffset> _lastLoggedInDate;
        private string _passwordHash;
        private bool _locked;
        private System.Nullable<System.DateTimeOffset> _lockedTime;
        private int _failedLogins;
        private System.Collections.Generic.ICollection<License> _licenses;
        private System.Collections.Generic.ICollection<LoginRequest> _logins;
        private bool _isAdmin;


        [Newtonsoft.Json.JsonPropertyAttribute("eMail", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EMail {
            get
            {
                return _eMail;
            }
            set
            {
                _eMail = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("company", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Company {
            get
            {
                return _company;
            }
            set
            {
                _company = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("department", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Department {
            get
            {
                return _department;
            }
            set
            {
                _department = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("active", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool Active {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("registeredDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTimeOffset> RegisteredDate {
            get
            {
                return _registeredDate;
            }
            set
            {
                _registeredDate = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("updatedDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTimeOffset> UpdatedDate {
            get
            {
                return _updatedDate;
            }
            set
            {
                _updatedDate = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("lastLoggedInDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTimeOffset> LastLoggedInDate {
            get
            {
                return _lastLoggedInDate;
            }
            set
            {
                _lastLoggedInDate = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("passwordHash", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PasswordHash {
            get
            {
                return _passwordHash;
            }
            set
            {
                _passwordHash = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("locked", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool Locked {
            get
            {
                return _locked;
            }
            set
            {
                _locked = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("lockedTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTimeOffset> LockedTime {
            get
            {
                return _lockedTime;
            }
            set
            {
                _lockedTime = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("failedLogins", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int FailedLogins {
            get
            {
                return _failedLogins;
            }
            set
            {
                _failedLogins = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("licenses", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<License> Licenses {
            get
            {
                return _licenses;
            }
            set
            {
                _licenses = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("logins", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<LoginRequest> Logins {
            get
            {
                return _logins;
            }
            set
            {
                _logins = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("isAdmin", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsAdmin {
            get
            {
                return _isAdmin;
            }
            set
            {
                _isAdmin = value;
            }
        }
    }
}
