/*
 * Stores string key/value pairs that can be flattened to one comma-separated text of quoted pairs
 * and parsed back from it. Every ToString call records an MD5 fingerprint of the text it produced.
 * SetUnModified takes that fingerprint as the baseline, and IsModified re-renders and compares
 * against it, so modification is judged by the rendered text rather than by tracking edits.
 * FromString clears the bag, parses the pairs and ends by setting the baseline.
 * PropertyBagConverter exposes the same two conversions to the DevExpress serializer.
 */
namespace BrireLix.Spatial.VU {
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Runtime.Serialization;
	using DevExpress.Utils.Serializing.Helpers;

	[Serializable]
	public class PropertyBag : Dictionary<string, string> {
		public PropertyBag() { }

		/// <summary>
		/// Parsing runs at once, so a malformed string throws from the constructor, and a bag that
		/// parses starts out unmodified.
		/// </summary>
		public PropertyBag(string state) {
			FromString(state);
		}

		/// <summary>
		/// Only the dictionary contents come back here; baseHash stays null, so IsModified reports
		/// true until SetUnModified or FromString runs.
		/// </summary>
		protected PropertyBag(SerializationInfo serializationInfo,
			StreamingContext streamingContext) : base(serializationInfo, streamingContext) {
		}

		/// <summary>
		/// MD5 of the UTF-8 bytes of the serialized text; used only as a change fingerprint for
		/// IsModified.
		/// </summary>
		private byte[] dis(string a) {
			using (System.Security.Cryptography.MD5 md5hash = new System.Security.Cryptography.MD5CryptoServiceProvider())
				return md5hash.ComputeHash(Encoding.UTF8.GetBytes(a));
		}

		/// <summary>
		/// Fingerprint of the text at the last SetUnModified or FromString; null means no baseline
		/// exists yet.
		/// </summary>
		byte[] baseHash;
		/// <summary>
		/// Fingerprint of the most recent ToString output, refreshed on every render.
		/// </summary>
		byte[] hash;

		public void SetUnModified() {
			// Renders first so that hash matches the current contents. Sharing the array is
			// harmless because each later render assigns a new array rather than changing this
			// one.
			ToString();
			baseHash = hash;
		}

		public bool IsModified() {
			ToString();
			// With no baseline, for example after the parameterless constructor, the bag counts as
			// modified.
			if (baseHash == null) {
				return true;
			}
			bool same = false;
			// Arrays of different length count as different. Otherwise i reaches hash.Length only
			// if no byte differed, so two equal fingerprints give same = true and the method
			// returns false.
			if (hash.Length == baseHash.Length) {
				int i = 0;
				while (i < hash.Length) {
					if (hash[i] != baseHash[i])
						break;
					i++;
				}
				if (i == hash.Length)
					same = true;
			}
			return !same;
		}

		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			// Each pair is an opening quote, the escaped key, a quote, the StringTable separator
			// text, the escaped value and a closing quote. A comma goes before every pair but the
			// first, so an empty bag renders as an empty string.
			foreach (KeyValuePair<string, string> item in this) {
				if (sb.Length > 0) {
					sb.Append(',');
				}
				sb.Append('"');
				sb.Append(item.Key.Replace(StringTable.apa(-488141312), StringTable.apa(-488122646)).Replace(StringTable.apa(-488122655), StringTable.apa(-488122663)));
				sb.Append('"');
				sb.Append(StringTable.apa(-488122672));
				sb.Append(item.Value.Replace(StringTable.apa(-488141312), StringTable.apa(-488122646)).Replace(StringTable.apa(-488122655), StringTable.apa(-488122663)));
				sb.Append('"');
			}
			string s = sb.ToString();
			// Taking the fingerprint here, as a side effect, is why SetUnModified and IsModified
			// both call ToString before reading hash.
			hash = dis(s);
			return s.ToString();
		}

		public PropertyBag FromString(string str) {
			// The fingerprint is taken from the input text and replaced by that of the rebuilt text once
			// parsing succeeds, so spacing or duplicates in the input do not read as modified.
			Clear();
			baseHash = dis(str);
			hash = baseHash;

			StringParser sp = new StringParser(str);

			do {
				string key = string.Empty;
				// Failing to read a key only ends the loop; whether that is an error is decided by
				// the end-of-text check after it.
				if (!sp.PassQuotedString(ref key)) {
					break;
				}
				if (!sp.Pass(StringTable.apa(-488122681))) {
					throw new SpatialVUException(StringTable.apa(-488123073));
				}
				string val = string.Empty;
				if (!sp.PassQuotedString(ref val)) {
					throw new SpatialVUException(StringTable.apa(-488123111));
				}
				// The indexer is used instead of Add, so a repeated key keeps its last value
				// instead of throwing.
				this[key] = val;
			} while (sp.Pass(StringTable.apa(-488142155)) && !sp.EOS);
			// Any text left unparsed, such as characters after the last pair with no separator,
			// rejects the whole input.
			if (!sp.EOS) {
				throw new SpatialVUException(StringTable.apa(-488123033));
			}
			SetUnModified();
			return this;
		}
	}

	public class PropertyBagConverter : IOneTypeObjectConverter {
		#region IOneTypeObjectConverter Members

		public PropertyBagConverter() {
		}

		public Type Type {
			get {
				return typeof(PropertyBag);
			}
		}

		/// <summary>
		/// Delegates to PropertyBag.ToString, which also refreshes that bag's fingerprint.
		/// </summary>
		public string ToString(object obj) {
			return obj.ToString();
		}

		/// <summary>
		/// Each call builds a new bag, and parse errors propagate as SpatialVUException.
		/// </summary>
		public object FromString(string str) {
			PropertyBag pb = new PropertyBag();
			pb.FromString(str);
			return pb;
		}

		#endregion
	}
}
