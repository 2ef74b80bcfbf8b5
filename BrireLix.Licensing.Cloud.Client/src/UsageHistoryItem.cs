using System;

namespace BrireLix.Licensing.Cloud.Client
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.6.2.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public class UsageHistoryItem {

        /// <summary>
        /// Initializes a new instance of the <see cref="UsageHistoryItem" /> class.
        /// </summary>
        public UsageHistoryItem()
        {
        }

        private System.DateTimeOffset _timestamp;
        private double _usageValue;


        [Newtonsoft.Json.JsonPropertyAttribute("timestamp", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset Timestamp {
            get
            {
                return _timestamp;
            }
            set
            {
                _timestamp = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("usageValue", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double UsageValue {
            get
            {
                return _usageValue;
            }
            set
            {
                _usageValue = value;
            }
        }

    }
}
