using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrireLix.Spatial;

namespace BrireLix.Schedule.Core
{
    /// <summary>
    /// A set of string based properties that can be used to add metadata to the project/tasks/resources.
    /// Implemented as a string pair dictionary with convenience ToString() and FromString() functions
    /// and the ability to track changes (IsModified) for synch/backup purposes.
    /// </summary>
    [Serializable]
    public class PropertyBag : Dictionary<string, string>
    {
        /// <summary>
        /// The sync data
        /// </summary>
        byte[] syncStart;
        /// <summary>
        /// The current data
        /// </summary>
        byte[] current;
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyBag"/> class.
        /// </summary>
        public PropertyBag()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyBag"/> class.
        /// </summary>
        /// <param name="state">The state.</param>
        public PropertyBag(string state)
        {
            // The parsed contents are hashed as the baseline, so IsModified stays false until the contents
            // change.
            FromString(state);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyBag"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization information.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected PropertyBag(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Computes the hash.
        /// </summary>
        /// <param name="i">The string to hash.</param>
        /// <returns></returns>
        byte[] ComputeHash(string i)
        {
            using (var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider())
            {
                return md5.ComputeHash(Encoding.UTF8.GetBytes(i));
            }
        }

        /// <summary>
        /// Sets the non modified state.
        /// </summary>
        public void SetUnModified()
        {
            // ToString is called for its side effect of refreshing the hash of the current
            // contents.
            this.ToString();
            this.syncStart = this.current;
        }

        /// <summary>
        /// Determines whether this instance has changed since SetUnModified() was called.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is modified; otherwise, <c>false</c>.
        /// </returns>
        public bool IsModified()
        {
            this.ToString();

            // A bag never given a baseline through SetUnModified or FromString always counts as
            // modified.
            if (this.syncStart == null)
            {
               return true;
            }

            bool cp = false;
            // Hashes of different length never match, so they count as a change without comparing
            // bytes.
            if (this.current.Length == this.syncStart.Length)
            {
                int i = 0;
                while (i < this.current.Length && this.current[i] == this.syncStart[i])
                {
                    i++;
                }

                if (i == this.current.Length)
                {
                    cp = true;
                }
            }

            return !cp;
        }

        /// <summary>
        /// Returns a String that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            // Entries come out in dictionary enumeration order, so the same pairs added in a
            // different order can give different text and a different hash.
            foreach (KeyValuePair<string, string> kvp in this)
            {
                if (b.Length > 0)
                {
                    b.Append(',');
                }

                b.Append('"');
                // Backslashes are escaped before quotes so that the added escape backslashes are
                // not doubled again. Example: a"b becomes a\"b.
                b.Append(kvp.Key.Replace("\\", "\\\\").Replace("\"", "\\\""));
                b.Append('"');
                b.Append(":\"");
                b.Append(kvp.Value.Replace("\\", "\\\\").Replace("\"", "\\\""));
                b.Append('"');
            }

            string data = b.ToString();
            this.current = this.ComputeHash(data);
            return data;
        }

        /// <summary>
        /// convert from string.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns></returns>
        /// <exception cref="SpatialVUException">
        /// Expected :
        /// or
        /// Expected quoted string
        /// or
        /// Expected ,
        /// </exception>
        public PropertyBag FromString(string str)
        {
            // Existing entries are dropped first, so the bag holds only what the string contains.
            this.Clear();
            // The baseline starts as the hash of the input text and is replaced by the hash of the
            // rebuilt text once parsing succeeds, so spacing or repeated keys in the input do not matter.
            this.syncStart = this.ComputeHash(str);
            this.current = this.syncStart;
            StringParser p = new StringParser(str);

            do
            {
                string key = string.Empty;

                // An empty string, or one that does not start with a quoted key, ends the loop and
                // gives an empty bag.
                if (!p.PassQuotedString(ref key))
                {
                    break;
                }

                if (!p.Pass(":"))
                {
                    throw new SpatialVUException("Expected :");
                }

                string v = string.Empty;
                if (!p.PassQuotedString(ref v))
                {
                    throw new SpatialVUException("Expected quoted string");
                }

                // A repeated key is allowed; the last value wins.
                this[key] = v;
            } while ((p.Pass(",")) && (!p.EOS));

            // Leftover text after the last pair, or a pair not followed by a comma, is rejected
            // here.
            if (!p.EOS)
            {
                throw new SpatialVUException("Expected ,");
            }

            this.SetUnModified();
            return this;
        }
    }
}
