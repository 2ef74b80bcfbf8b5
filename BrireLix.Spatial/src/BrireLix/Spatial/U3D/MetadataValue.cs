/*
 * Holds one metadata entry for a DataBlock: a value type, a value (a byte array when the type has
 * the Binary flag, a string otherwise) and a set of named attributes. AttributedKey serializes the
 * attributes so that DataBlock can append them to the key.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BrireLix.Spatial.U3D
{
    public class MetadataValue
    {
        #region Fields

        private MetadataValueType valueType;
        private object value;
        private Dictionary<string, string> attr = new Dictionary<string, string>(new StringKeyComparer());
        #endregion

        #region Constructors

        public MetadataValue()
        {
        }
        #endregion

        #region Properties
        public MetadataValueType ValueType
        {
            get { return valueType; }
            set { valueType = value; }
        }
        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        #endregion

        #region Methods

 
        public string AttributedKey()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in attr)
            {
                // Each attribute becomes '#name' or '#name=value', with quotes doubled. For
                // example, {a: "", b: "x"} yields "#a#b=x", in the dictionary's enumeration order.
                sb.Append('#');
                sb.Append(kv.Key);
                if (kv.Value != "")
                {
                    sb.Append('=');
                    sb.Append(kv.Value.Replace("\"", "\"\""));
                }
            }
            return sb.ToString();
        }

        public Dictionary<string, string> Attributes
        {
            get { return attr; }
        }

        #endregion
    }

}
