using System;

namespace BrireLix.Licensing.Cloud.Client
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.6.2.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Usage {

        /// <summary>
        /// Initializes a new instance of the <see cref="Usage" /> class.
        /// </summary>
        public Usage()
        {
        }

        private string _name;
        private double _usageLimit;
        private double _currentUsage;
        private System.Nullable<System.DateTimeOffset> _lastUsageTime;
        private string _resetType;
        private int _resetDayNumber;
        private int _resetHourNumber;
        private int _resetMonthNumber;
        private System.Collections.Generic.ICollection<UsageHistoryItem> _usageHistory;


        [Newtonsoft.Json.JsonPropertyAttribute("name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("usageLimit", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double UsageLimit {
            get
            {
                return _usageLimit;
            }
            set
            {
                _usageLimit = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("currentUsage", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double CurrentUsage {
            get
            {
                return _currentUsage;
            }
            set
            {
                _currentUsage = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("lastUsageTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTimeOffset> LastUsageTime {
            get
            {
                return _lastUsageTime;
            }
            set
            {
                _lastUsageTime = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("resetType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ResetType {
            get
            {
                return _resetType;
            }
            set
            {
                _resetType = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("resetDayNumber", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int ResetDayNumber {
            get
            {
                return _resetDayNumber;
            }
            set
            {
                _resetDayNumber = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("resetHourNumber", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int ResetHourNumber {
            get
            {
                return _resetHourNumber;
            }
            set
            {
                _resetHourNumber = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("resetMonthNumber", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int ResetMonthNumber {
            get
            {
                return _resetMonthNumber;
            }
            set
            {
                _resetMonthNumber = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("usageHistory", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<UsageHistoryItem> UsageHistory {
            get
            {
                return _usageHistory;
            }
            set
            {
                _usageHistory = value;
            }
        }

    }

}
