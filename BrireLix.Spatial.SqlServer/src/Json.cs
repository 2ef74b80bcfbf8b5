using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Json writer wrapper around a TextWriter
	/// </summary>
	public class Json : IDisposable
	{
		/// <summary>
		/// Underlying text writer
		/// </summary>
		private TextWriter m_writer;

		/// <summary>
		/// Wraps a TextWriter for writing JSON
		/// </summary>
		/// <param name="textw">Writer</param>
		public Json(TextWriter textw)
		{
			m_writer = textw;
		}

		/// <summary>
		/// Wraps a stream for writing JSON
		/// </summary>
		/// <param name="stream">Stream</param>
		public Json(Stream stream)
		{
			m_writer = new StreamWriter(stream);
		}

		/// <summary>
		/// Wraps a StringBuilder for writing JSON
		/// </summary>
		/// <param name="sb">StringBuilder</param>
		public Json(StringBuilder sb)
		{
			m_writer = new StringWriter(sb);
		}

		/// <summary>
		/// Close underlying text writer
		/// </summary>
		public void Close()
		{
			// Flushes but does not dispose the writer, so a caller-supplied TextWriter or Stream
			// stays open and usable after Close or Dispose; any later write call fails because the
			// field is nulled.
			if (m_writer != null) m_writer.Flush();
			m_writer = null;
		}

		/// <summary>
		/// Tell if an item name is blank or empty
		/// </summary>
		/// <param name="name">Name</param>
		/// <returns>True if empty or blank</returns>
		static private bool IsNameEmpty(string name)
		{
			if (string.IsNullOrEmpty(name)) return true;
			if (name.Trim() == "") return true;
			return false;
		}

		/// <summary>
		/// Begin an array (Must be in an array or object)
		/// </summary>
		/// <param name="name">Name of array</param>
		public void BeginArray(string name = null)
		{
			// Only the outermost container may be nameless at the top; a name there has no
			// enclosing object to belong to.
			if (m_stack.Count == 0 && !IsNameEmpty(name))
				throw new Exception("Top level object cant have field name");

			// A separator is written only once the parent already holds an item, so the first
			// child gets no leading comma.
			if (m_stack.Count > 0 && m_stack.Peek().ItemCount > 0)
				m_writer.WriteLine(",");
			// Must run before the parent's count is bumped and before the new scope is pushed,
			// because FieldName checks the parent's kind.
			FieldName(name);
			if (m_stack.Count > 0)
				m_stack.Peek().ItemCount++;
			m_writer.WriteLine("[");
			// The new scope starts with a count of zero, so its first child is written without a
			// comma.
			m_stack.Push(new Scope() { Kind = ContainerKind.Array });
		}
		
		/// <summary>
		/// End array
		/// </summary>
		public void EndArray()
		{
			if (m_stack.Count == 0 || m_stack.Peek().Kind != ContainerKind.Array)
				throw new Exception("Not in array");
			// Closing bracket goes on its own line even for an empty container, giving "[\n\n]".
			m_writer.WriteLine();
			m_writer.Write("]");
			// Popping does not reset anything in the parent; its count was already raised when
			// this container began.
			m_stack.Pop();
		}

		/// <summary>
		/// Begin Json object - must be in an array or object
		/// </summary>
		/// <param name="name">Name of object if in object</param>
		public void BeginObject(string name = null)
		{
			// Same rules as BeginArray: only a nameless object may open at the top level.
			if (m_stack.Count == 0 && !IsNameEmpty(name))
				throw new Exception("Top level object cant have field name");

			if (m_stack.Count > 0 && m_stack.Peek().ItemCount > 0)
				m_writer.WriteLine(",");
			FieldName(name);
			if (m_stack.Count > 0)
				m_stack.Peek().ItemCount++;
			m_writer.WriteLine("{");
			m_stack.Push(new Scope() { Kind = ContainerKind.Object });
		}


		/// <summary>
		/// End a Json object
		/// </summary>
		public void EndObject()
		{
			if (m_stack.Count == 0 || m_stack.Peek().Kind != ContainerKind.Object)
				throw new Exception("Not in object");
			m_writer.WriteLine();
			m_writer.Write("}");
			m_stack.Pop();
		}

		/// <summary>
		/// Escape a string for use in Json
		/// </summary>
		/// <param name="s">String to escape</param>
		/// <returns>Escaped version</returns>
		private string JsonEscapeString(string s)
		{
			// A null value becomes the text null here; Field writes a null string value itself as
			// an unquoted JSON null.
			if (s == null) return "null";

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				var c = s[i];
				{
					switch (c)
					{
						case '"':
							sb.Append("\\\"");
							break;
						case '\\':
							sb.Append("\\\\");
							break;
						// Escaping the forward slash is optional in JSON but keeps sequences such
						// as "</" out of the output.
						case '/':
							sb.Append("\\/");
							break;
						case '\r':
							sb.Append("\\r");
							break;
						case '\n':
							sb.Append("\\n");
							break;
						case '\b':
							sb.Append("\\b");
							break;
						case '\f':
							sb.Append("\\f");
							break;
						case '\t':
							sb.Append("\\t");
							break;
						default:
							{
								if (char.IsControl(c))
									sb.Append("\\u" + ((UInt32)c).ToString("X4"));
								else
									sb.Append(c);
								break;
							}
					}
				}
			}

			return sb.ToString();
		}


		/// <summary>
		/// Write string field
		/// </summary>
		/// <param name="name">Name of field</param>
		/// <param name="value">Value of field</param>
		public void Field(string name, string value)
		{
			// Peek assumes an open container; calling Field at top level throws from the empty
			// stack.
			if (m_stack.Peek().ItemCount > 0)
				m_writer.WriteLine(",");
			FieldName(name);
			if (value == null) m_writer.Write("null");
			else m_writer.Write("\"" + JsonEscapeString(value) + "\"");
			m_stack.Peek().ItemCount++;
		}

		/// <summary>
		/// Add the name prefix for a Json item (name of attribute or val in array)
		/// </summary>
		/// <param name="name">Name of Attribute (or null or "")</param>
		private void FieldName(string name)
		{
			if (!IsNameEmpty(name))
			{
				// A named item is allowed only directly inside an object.
				if (m_stack.Peek().Kind != ContainerKind.Object) throw new Exception("Cannot have fields inside an array");
				m_writer.Write("\"" + JsonEscapeString(name) + "\": ");
			}
			else
			{
				// A nameless item is allowed only inside an array or as the single top-level
				// container.
				if (m_stack.Count > 0 && m_stack.Peek().Kind != ContainerKind.Array)
					throw new Exception("Cannot have nameless fields");
			}
		}

		/// <summary>
		/// Write a double field
		/// </summary>
		/// <param name="name">Name of attribute (or null)</param>
		/// <param name="value">Value</param>
		public void Field(string name, double value)
		{
			if (m_stack.Peek().ItemCount > 0)
				m_writer.WriteLine(",");
			FieldName(name);
			// Invariant culture keeps the decimal point as "." whatever the thread culture, for
			// example 1.5 never becomes "1,5".
			if (double.IsNaN(value) || double.IsInfinity(value)) m_writer.Write("null");
			else m_writer.Write(string.Format(CultureInfo.InvariantCulture, "{0}", value));
			m_stack.Peek().ItemCount++;
		}

		/// <summary>
		/// Ensure all objects and arrays are closed
		/// </summary>
		public void End()
		{
			// Throws when any array or object is still open, naming the innermost kind; it writes
			// nothing and does not flush.
			if (m_stack.Count > 0)
				throw new Exception($"Unclosed {m_stack.Peek().Kind}");
		}

		/// <summary>
		/// Dispose, ensure writer closed
		/// </summary>
		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// Stack to hold json object types (i.e. are we in an array or object)
		/// </summary>
		Stack<Scope> m_stack = new Stack<Scope>();

		/// <summary>
		/// Valid Json types/modes
		/// </summary>
		private enum ContainerKind
		{
			/// <summary>
			/// What we're writing is inside an array
			/// </summary>
			Array,
			/// <summary>
			/// What we're writing is inside an object
			/// </summary>
			Object
		}
		
		/// <summary>
		/// One open container: its kind decides whether names are required, and ItemCount decides
		/// whether a comma is needed before the next item.
		/// </summary>
		private sealed class Scope
		{
			
			public ContainerKind Kind;
			
			public int ItemCount;
		}
	}
}
