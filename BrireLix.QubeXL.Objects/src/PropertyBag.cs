using System;
using System.Collections.Generic;

namespace BrireLix.QubeXL.Objects
{
	/// <summary>
	/// Holds named string, number and byte array properties, and reads and
	/// writes them in binary form.
	/// </summary>
	public class PropertyBag : IBinarySerialize
	{
		#region Data

		/// <summary>
		/// Read back from the stream but not otherwise used here; Write always stores 0.
		/// </summary>
		private int m_version;
		private Dictionary<string, string> m_strings = new Dictionary<string, string>(new StringComparer());
		private Dictionary<string, double> m_numbers = new Dictionary<string, double>(new StringComparer());
		private Dictionary<string, byte[]> m_bytes = new Dictionary<string, byte[]>(new StringComparer());

		#endregion



		#region Constructor

		/// <summary>
		/// Construct a property bag with default values
		/// </summary>
		public PropertyBag()
		{

		}

		#endregion



		#region Properties

		/// <summary>
		/// Return the collection of strings as a dictionary
		/// (so we aren't constrained to this implementation in the how we save the dictionary)
		/// </summary>
		public IDictionary<string, string> Strings
		{
			get { return m_strings; }
		}

		/// <summary>
		/// Return the collection of numbers as a dictionary
		/// (so we aren't constrained to this implementation in the how we save the dictionary)
		/// </summary>
		public IDictionary<string, double> Numbers
		{
			get { return m_numbers; }
		}

		/// <summary>
		/// Return the collection of byte arrays as a dictionary
		/// (so we aren't constrained to this implementation in the how we save the dictionary)
		/// </summary>
		public IDictionary<string, byte[]> Bytes
		{
			get { return m_bytes; }
		}

		#endregion

		#region Utilities

		/// <summary>
		/// Reads the layout Write produces: marker, version, then strings, numbers and byte arrays,
		/// each as a count and its entries.
		/// </summary>
		public void Read(System.IO.BinaryReader r)
		{
			// The marker is case-sensitive and must match what Write stores.
			if (r.ReadString() != "QubeXLPropertyBag")
				throw new Exception("Bad format for QubeXlPropertyBag");
			m_version = r.ReadInt32();
			int count = r.ReadInt32();
			// Each dictionary is cleared only once its count is read, so a failure partway leaves
			// earlier sections replaced and later ones as they were.
			m_strings.Clear();
			for (int i = 0; i < count; i++)
			{
				string key = r.ReadString();
				string value = r.ReadString();
				// Add throws on a duplicate key, so a stream with repeated keys is rejected.
				m_strings.Add(key, value);
			}
			count = r.ReadInt32();
			m_numbers.Clear();
			for (int i = 0; i < count; i++)
			{
				string key = r.ReadString();
				double value = r.ReadDouble();
				m_numbers.Add(key, value);
			}
			count = r.ReadInt32();
			m_bytes.Clear();
			for (int i = 0; i < count; i++)
			{
				string key = r.ReadString();
				int length = r.ReadInt32();
				// ReadBytes can return fewer bytes than asked at end of stream, giving a shorter
				// array without an error.
				byte[] value = r.ReadBytes(length);
				m_bytes.Add(key, value);
			}
		}

		public void Write(System.IO.BinaryWriter w)
		{
			w.Write("QubeXLPropertyBag");
			// The version written is always 0.
			w.Write((Int32)0);
			w.Write((Int32)m_strings.Count);
			foreach (var v in m_strings)
			{
				w.Write(v.Key);
				w.Write(v.Value);
			}

			w.Write((Int32)m_numbers.Count);
			foreach (var v in m_numbers)
			{
				w.Write(v.Key);
				w.Write(v.Value);
			}

			w.Write((Int32)m_bytes.Count);
			foreach (var v in m_bytes)
			{
				w.Write(v.Key);
				// A length prefix precedes each array so Read knows how many bytes to take.
				w.Write((Int32)v.Value.Length);
				w.Write(v.Value);
			}
		}

		#endregion 
	}
}
