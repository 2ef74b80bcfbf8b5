namespace Bentley.UI.Vendor.Wpf.App
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Key Value pair of (Name of XAML Dictionary) and (fully qualified path to the XAML file)
    /// </summary>
    [Serializable]
    public class ThemeDictionary : Dictionary<string, string>
    {
        /// <summary/>
        public ThemeDictionary() { }

        /// <summary/>
        protected ThemeDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
