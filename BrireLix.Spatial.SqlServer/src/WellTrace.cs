using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlTypes;
using System.Xml;
using System.Xml.Schema;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// This class is used to save the geology down a borehole/well
	/// </summary>

	[XmlSchemaProvider("MySchema")]
	[Serializable]
	[System.ComponentModel.Description("Borehole/Well Trace")]
	public class WellTrace : IBinarySerialize, IXmlSerializable, INullable
	{
		/// <summary>
		/// Dates in the XML form use this fixed text pattern, and ParseData rejects any other
		/// pattern, so changing it makes traces saved earlier unreadable.
		/// </summary>
		const String dateFormatString = "dd-MM-yyyy HH:mm:ss";
		private WellTraceSet owner;

		internal WellTrace(WellTraceSet traceSet)
		{
			owner = traceSet;
		}

		/// <summary>
		/// General textual comments relating to this trace
		/// </summary>
		public string Comments
		{
			get;
			set;
		}

		/// <summary>
		/// This is a property of a well trace
		/// </summary>
		public string FileName
		{
			get
			{
				return properties["FileName"]?.ToString();
			}
			set
			{
				this.properties["FileName"] = value;
			}
		}
		/// <summary>
		/// A property is a named value associated with a well (for example, Type of Well,
		/// Drilled Date, etc)
		/// </summary>


		public class Property
		{
			private string name;

			public Property()
			{
			}

			public string Name
			{
				get
				{

					return name;
				}

			}

			internal void SetName(string value)
			{
				this.name = value;
			}

			private string description = "";

			public string Description
			{
				get
				{

					return description;
				}
				set
				{

					description = value;
				}
			}

			private object value;

			public object Value
			{
				get
				{

					return value;
				}
				set
				{

					this.value = value;
				}
			}

			private string units = "";

			public string Units
			{
				get
				{

					return units;
				}
				set
				{

					units = value;
				}
			}
		}



		/// <summary>
		/// List of properties specific to this trace
		/// </summary>

		public class PropertyList
		{
			/// <summary>
			/// Names match without regard to case, so "FileName" and "filename" refer to the same
			/// property.
			/// </summary>
			Dictionary<string, Property> propertyMap =
				new Dictionary<string, Property>(new CaseInsensitiveStringComparer());

			public PropertyList()
			{
			}

			public IEnumerable<Property> Items
			{
				get
				{

					return propertyMap.Values;
				}
			}

			public int Count
			{
				get
				{

					return propertyMap.Count;
				}
			}

			///<summary>
			///Named value accessor method
			///</summary>
			public object this[string name]
			{
				get
				{
					Property prop;
					if (this.propertyMap.TryGetValue(name, out prop))
					{
						return prop.Value;
					}
					return null;
				}
				set
				{

					Property theProperty;
					if (propertyMap.TryGetValue(name, out theProperty))
						theProperty.Value = value;
					else
					{
						var newProperty = new Property
						{
							Value = value
						};
						newProperty.SetName(name);
						propertyMap.Add(name, newProperty);
					}
				}
			}

			/// <summary>
			/// A property named exactly "OTHER" is stored as "OTHER:" followed by the description,
			/// so several OTHER properties can exist side by side. An existing name is replaced,
			/// not rejected.
			/// </summary>
			public void Add(string name, string units, object value, string desc)
			{
				if (name == "OTHER")
					name = "OTHER:" + desc;

				var newProperty = new Property
				{
					Description = desc,
					Value = value,
					Units = units
				};
				newProperty.SetName(name);
				this.propertyMap[name] = newProperty;
			}

			public bool Remove(string name)
			{
				return this.propertyMap.Remove(name);
			}

			/// <summary>
			/// The dictionary indexer throws KeyNotFoundException for an unknown name, so the null
			/// check below never sees a missing property.
			/// </summary>
			public string Units(string name)
			{
				var prop = this.propertyMap[name];
				return prop?.Units;
			}

			public void Clear()
			{
				this.propertyMap.Clear();
			}
		}

		/// <summary>
		/// Properties for this trace. For example hole/well ID and start depth
		/// </summary>
		readonly PropertyList properties = new PropertyList();

		/// <summary>
		/// This is a property of a well trace
		/// </summary>

		public PropertyList Properties
		{
			get
			{
				return properties;
			}
		}



		/// <summary>
		/// The geological variables in this trace.
		/// </summary>

		public class VariableList : IEnumerable<Variable>
		{
			/// <summary>
			/// The list keeps declaration order, which gives each variable's slot in every entry's
			/// value array. The map only speeds up lookup by name.
			/// </summary>
			List<Variable> variableList = new List<Variable>();
			Dictionary<string, Variable> variableMap = new Dictionary<string, Variable>(new CaseInsensitiveStringComparer());

			internal VariableList() { }

			public void Clear()
			{
				variableList.Clear();
				variableMap.Clear();
			}

			public int Count
			{
				get
				{

					return variableList.Count;
				}
			}

			/// <summary>
			/// A duplicate name adds a second list slot, but the map then points only at the newer
			/// variable.
			/// </summary>
			internal void Register(Variable variable)
			{
				variableList.Add(variable);
				this.variableMap[variable.Name] = variable;
			}

			public Variable this[int index]
			{
				get
				{

					return variableList[index];
				}
			}

			public Variable this[string name]
			{
				get
				{

					return variableMap[name];
				}
			}

			public bool Remove(string name)
			{
				Variable v;

				if (variableMap.TryGetValue(name, out v))
				{
					variableMap.Remove(name);
					variableList.Remove(v);
					return true;
				}

				return false;
			}

			#region IEnumerable<Variable> Members
			public IEnumerator<Variable> GetEnumerator()
			{

				return variableList.GetEnumerator();
			}

			#endregion

			#region IEnumerable Members
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{

				return ((System.Collections.IEnumerable)variableList).GetEnumerator();
			}

			#endregion
		}

		/// <summary>
		/// The type of variables that can be stored in the trace
		/// </summary>

		public enum TraceValueType
		{
			/// <summary>
			/// Simple number
			/// </summary>
			Number = 0,
			/// <summary>
			/// Date/Time variable
			/// </summary>
			DateTime = 1,
			/// <summary>
			/// Attribute or annotation 
			/// </summary>
			String = 2,
			/// <summary>
			/// No type declared
			/// </summary>
			Null = 3
		}


		/// <summary>
		/// Variables defined for this trace
		/// </summary>
		readonly VariableList variables = new VariableList();

		/// <summary>
		/// A variable registers itself with its trace when it is constructed. Only AddVariable,
		/// Read and ReadXml create one.
		/// </summary>
		public class Variable
		{
			private WellTrace t;
			private string name;
			private TraceValueType valueType;
			private string units = "";
			private string description = "";

			internal Variable(WellTrace t, string name)
			{
				this.name = name;
				this.t = t;
				t.variables.Register(this);
			}
			///<summary>Name or identifier of the parameter</summary>

			public string Name
			{
				get
				{

					return name;
				}
			}

			///<summary>Data type of the value</summary>

			public TraceValueType ValueType
			{
				get
				{

					return valueType;
				}
				set
				{

					valueType = value;
				}
			}

			///<summary>The units of measure of the value</summary>

			public string Units
			{
				get
				{

					return units;
				}
				set
				{

					units = value;
				}
			}
			///<summary>Description of the variable (ie it's meaning or usage)</summary>

			public string Description
			{
				get
				{

					return description;
				}
				set
				{

					description = value;
				}
			}

		}

		/// <summary>
		/// A list of the variables in this trace
		/// </summary>

		public VariableList Variables
		{
			get
			{
				return variables;
			}
		}

		/// <summary>
		/// Number of variables in this trace
		/// </summary>

		public int VariableCount
		{
			get
			{
				return variables.Count;
			}
		}

		List<Parameter> parameters = new List<Parameter>();

		public class Parameter
		{
			private WellTrace t;
			private string name;
			private TraceValueType valueType;
			private string units = "";
			private string description = "";
			private object value;

			/// <summary>
			/// A parameter joins its trace's list as soon as it is constructed, before its name is
			/// set.
			/// </summary>
			internal Parameter(WellTrace t)
			{
				this.t = t;
				t.parameters.Add(this);
			}
			///<summary>Name or identifier of the parameter</summary>

			public string Name
			{
				get
				{

					return name;
				}
				set
				{

					name = value;
				}
			}

			///<summary>Data type of the value</summary>

			public TraceValueType ValueType
			{
				get
				{

					return valueType;
				}
				set
				{

					valueType = value;
				}
			}

			///<summary>The units of measure of the value</summary>

			public string Units
			{
				get
				{

					return units;
				}
				set
				{

					units = value;
				}
			}
			///<summary>Description of the parameter (ie it's meaning or usage)</summary>

			public string Description
			{
				get
				{

					return description;
				}
				set
				{

					description = value;
				}
			}
			///<summary>The value to be used</summary>

			public object Value
			{
				get
				{

					return value;
				}
				set
				{

					this.value = value;
				}
			}
		}

		/// <summary>
		/// This is a property of a well trace
		/// </summary>

		public IEnumerable<Parameter> Parameters
		{
			get
			{

				return parameters;
			}
		}

		/// <summary>
		/// This is a property of a well trace
		/// </summary>

		public int ParameterCount
		{
			get
			{

				return parameters.Count;
			}
		}

		/// <summary>
		/// Entries are keyed and ordered by depth, so two entries can never share a depth, and
		/// enumeration always runs shallowest first.
		/// </summary>
		SortedDictionary<double, TraceEntry> entries =
			new SortedDictionary<double, TraceEntry>();

		/// <summary>
		/// This is a property of a well trace
		/// </summary>

		public IEnumerable<TraceEntry> Entries
		{
			get
			{

				return entries.Values;
			}
		}

		/// <summary>
		/// This is a property of a well trace
		/// </summary>

		public int EntryCount
		{
			get
			{

				return entries.Count;
			}
		}

		public IEnumerable<TraceEntry> EntriesInRange(double minDepth, double maxDepth)
		{

			return entries.Values.Where(r => r.Depth >= minDepth && r.Depth <= maxDepth);
		}

		/// <summary>
		/// This is a property of a well trace
		/// </summary>

		public IEnumerable<double> Depths
		{
			get
			{

				return entries.Keys;
			}
		}
		/// <summary>
		/// An element of a well trace, the geology at a given depth
		/// </summary>


		public class TraceEntry
		{
			WellTrace t;
			private double density = 1.0;
			private double recovery = 1.0;

			/// <summary>
			/// The value array is sized from the variable count at creation. Variables added later
			/// get no slot in entries that already exist.
			/// </summary>
			internal TraceEntry(WellTrace t)
			{
				this.t = t;
				values = new object[t.variables.Count];
			}

			object[] values;

			/// <summary>
			/// Depth is the only compulsory part of a trace entry.
			/// It must be greater than the previous entry
			/// </summary>

			public double Depth
			{
				get
				{

					return Convert.ToDouble(values[0]);
				}
				// Depth is the dictionary key, so the entry is re-keyed when Depth changes.
				// Setting a depth already used by another entry throws ArgumentException.
				set
				{

					if (Depth != value)
					{
						t.entries.Remove(Depth);
						values[0] = value;
						t.entries.Add(value, this);
					}
				}
			}

			/// <summary>
			/// This value associates the geology with a measure of length.
			/// In a standard well trace, it will typically be the difference between previous depth and current depth
			/// If we had incomplete, broken or lost core, then the geological variables will be the same
			/// as the previous one, but the length would be different. Another use would be to capture
			/// the amount of core pulled up from the well.
			/// </summary>
			double length;

			/// <summary>
			/// This additional field can be used to identify the length of core recovered
			/// from a given depth
			/// </summary>

			public double Length
			{
				get
				{

					return length;
				}
				set
				{

					length = value;
				}
			}

			/// <summary>
			/// Specific Gravity of the rock layer from this point to the next depth.
			/// This is used to convert linear distance along the trace and
			/// convert it into mass.
			/// </summary>

			public double Density
			{
				get
				{

					return density;
				}
				set
				{

					density = value;
				}
			}

			public double Recovery
			{
				get
				{

					return recovery;
				}
				set
				{

					recovery = value;
				}
			}
			/// <summary>
			/// An array of variables corresponding to the indexed fields in the Variables List.
			/// </summary>

			public object[] Values
			{
				get
				{

					return values;
				}
			}
			/// <summary>
			/// Values are numeric fields that are named or indexed. This accessor is
			/// used to obtain a value by name
			/// </summary>

			public object this[string name]
			{
				get
				{
					var ndx = t.VariableIndex(name);
					if (ndx == -1)
						throw new SpatialVUException(name + " does not exist in variables");
					return values[ndx];
				}
				// Only exact double and DateTime values pass the Number and DateTime checks. An
				// int, for example, is rejected. String and Null columns accept any value, and
				// null is accepted for every type.
				set
				{
					var ndx = t.VariableIndex(name);
					if (ndx == -1)
						throw new SpatialVUException(name + " does not exist in variables");
					if (value != null)
					{
						switch (t.variables[ndx].ValueType)
						{
							case TraceValueType.Number:
								if (!typeof(double).IsAssignableFrom(value.GetType()))
									throw new SpatialVUException("Invalid value for numeric column " +
										 name);
								break;
							case TraceValueType.DateTime:
								if (!typeof(DateTime).IsAssignableFrom(
									value.GetType()))
									throw new SpatialVUException("Invalid value for datetime column " +
										name);
								break;
						}

					}
					this.values[ndx] = value;
				}
			}
		}

		/// <summary>
		/// Variables, properties and parameters are left unchanged.
		/// </summary>
		public void ClearEntries()
		{

			entries.Clear();
		}

		/// <summary>
		/// The entry joins the trace only once a non-zero Depth is set.
		/// </summary>
		public TraceEntry Add()
		{

			return new TraceEntry(this);
		}

		public Parameter AddParameter(string name, object value, string description, string units = "")
		{

			return new Parameter(this)
			{
				Name = name,
				Description = description,
				Value = value,
				Units = units
			};
		}

		public Variable AddVariable(string name, string units, string desc, TraceValueType valueType)
		{

			return new Variable(this, name)
			{
				Units = units,
				Description = desc,
				ValueType = valueType
			};
		}

		/// <summary>
		/// Lengths are recomputed after the property is removed.
		/// </summary>
		public void DeleteProperty(string name)
		{
			this.properties.Remove(name);
			CalculateLengths();
		}

		///<summary>Number of entries (depth at which Variables are recorded) in trace</summary>

		public int Count
		{
			get
			{
				return entries.Count;
			}
		}

		public bool RemoveEntry(double depth)
		{

			return entries.Remove(depth);
		}

		/// <summary>
		/// After the trace is input, use this method to calculate
		/// the lengths along the hole for each entry.
		/// </summary>
		public void CalculateLengths()
		{
			TraceEntry last = null;
			foreach (var e in entries.Values)
			{
				if (last != null)
				{
					last.Length = e.Depth - last.Depth;
				}
				last = e;
			}
		}

		public int VariableIndex(string name)
		{

			for (var i = 0; i < variables.Count; i++)
			{
				if (String.Compare(name, variables[i].Name, true) == 0)
					return i;
			}
			return -1;
		}

		public int ParameterIndex(string name)
		{

			for (var i = 0; i < parameters.Count; i++)
			{
				if (String.Compare(name, parameters[i].Name, true) == 0)
					return i;
			}
			return -1;
		}
		/// <summary>
		/// This is a property of a well trace
		/// </summary>

		public bool IsNull
		{
			get
			{
				// A trace with properties but no variables and no entries still counts as null.
				return this.entries.Count == 0 && this.variables.Count == 0;
			}
		}

		public void ToStringBuilder(StringBuilder sb)
		{
			using (var w = XmlWriter.Create(sb))
			{
				WriteXml(w);
				w.Close();
			}
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			ToStringBuilder(sb);
			return sb.ToString();
		}

		/// <summary>
		/// Each requested property column is typed from the variable of the same name. If no
		/// variable has that name, the column is typed as string. Those property values repeat on
		/// every row.
		/// </summary>
		public DataTable ToDataTable(params string[] propertyColumns)
		{
			var dt = new DataTable();
			foreach (var r in propertyColumns)
			{
				Type dataType = typeof(string);
				var ndx = VariableIndex(r);
				switch (ndx == -1 ? TraceValueType.String : this.variables[ndx].ValueType)
				{
					case TraceValueType.Number:
						dataType = typeof(double);
						break;
					case TraceValueType.DateTime:
						dataType = typeof(DateTime);
						break;
				}
				dt.Columns.Add(r, dataType);
			}
			dt.Columns.Add("Depth", typeof(double));
			dt.Columns.Add("Length", typeof(double));
			dt.Columns.Add("Density", typeof(double));
			dt.Columns.Add("Recovery", typeof(double));




			foreach (var v in variables)
			{
				dt.Columns.Add(v.Name, v.ValueType == TraceValueType.Number ? typeof(double) :
					v.ValueType == TraceValueType.DateTime ? typeof(DateTime) : typeof(object));
			}
			int i;
			// Column order is the requested properties, then Depth, Length, Density and Recovery,
			// then the variables. The offsets of 4 below depend on this order.
			object[] items = new object[dt.Columns.Count];
			for (i = 0; i < propertyColumns.Length; i++)
			{
				items[i] = properties[propertyColumns[i]];
			}
			foreach (var e in entries.Values)
			{
				items[propertyColumns.Length] = e.Depth;
				items[propertyColumns.Length + 1] = e.Length;
				items[propertyColumns.Length + 2] = e.Density;
				items[propertyColumns.Length + 3] = e.Recovery;
				for (i = 0; i < VariableCount; i++)
				{
					var val = e.Values[i];
					// NaN numbers become DBNull. Each variable column is typed from the
					// variable's value type.
					if (Variables[i].ValueType == TraceValueType.Number &&
						 Double.IsNaN(Convert.ToDouble(val)))
						items[i + propertyColumns.Length + 4] = DBNull.Value;
					else
						items[i + propertyColumns.Length + 4] = val;
				}
				dt.Rows.Add(items);
			}
			dt.AcceptChanges();
			return dt;
		}

		#region IXmlSerializable Members
		public XmlSchema GetSchema()
		{
			return null;
		}

		#endregion

		#region IBinarySerialize Implementation
		/// <summary>
		/// Each value is written as a TraceValueType tag followed by its data. Values that are not
		/// double or DateTime are stored as their ToString text and read back as strings.
		/// </summary>
		private static void WriteData(BinaryWriter w, object o)
		{
			if (o == null)
			{
				w.Write((int)TraceValueType.Null);
				return;
			}
			if (typeof(double).IsAssignableFrom(o.GetType()))
			{
				w.Write((int)TraceValueType.Number);
				w.Write(Convert.ToDouble(o));
			}
			else if (typeof(DateTime).IsAssignableFrom(o.GetType()))
			{
				w.Write((int)TraceValueType.DateTime);
				w.Write(Convert.ToDateTime(o).Ticks);
			}
			else
			{
				w.Write((int)TraceValueType.String);
				w.Write(o.ToString());
			}

		}

		private static object ReadData(BinaryReader r)
		{
			var b = (TraceValueType)r.ReadInt32();
			switch (b)
			{
				case TraceValueType.Null:
					return null;
				case TraceValueType.Number:
					return r.ReadDouble();
				case TraceValueType.DateTime:
					return new DateTime(r.ReadInt64());
				case TraceValueType.String:
					return r.ReadString();
				default:
					throw new SpatialVUException("Unexpected value type in reading value in Trace");
			}

		}
		/// <summary>
		/// Text form: "null", or a prefix of "N:", "D:" or "S:" followed by the value. A string
		/// whose text is "null" is written as "S:null", which keeps it distinct from a null value.
		/// Dates lose anything finer than seconds.
		/// </summary>
		private static string SerializeData(object value)
		{
			if (value == null)
				return "null";
			if (typeof(double).IsAssignableFrom(value.GetType()))
			{
				return "N:" + NumberFormatter.ToString((double)value);
			}
			else if (typeof(DateTime).IsAssignableFrom(value.GetType()))
			{
				var dt = (DateTime)value;
				return "D:" + dt.ToString(dateFormatString);
			}
			else
			{
				return string.Format("S:{0}", value);
			}

		}
		private static object ParseData(string txt)
		{
			if (txt == "null")
				return null;
			if (txt.StartsWith("N:"))
				return NumberFormatter.StringToDouble(txt.Substring(2));
			else if (txt.StartsWith("D:"))
			{
				DateTime dt;
				if (DateTime.TryParseExact(txt.Substring(2), dateFormatString, null,
					 System.Globalization.DateTimeStyles.None, out dt))
					return dt;
				throw new SpatialVUException("Invalid date time format for trace entries " + txt);
			}
			else if (txt.StartsWith("S:"))
			{
				return txt.Substring(2);
			}
			else
			{
				throw new SpatialVUException("Invalid object value string in Trace entries: " + txt);
			}
		}

		public void Read(BinaryReader r)
		{
			// The version number is read and ignored. Write always writes 1.
			r.ReadInt32();

			var nprop = r.ReadInt32();
			for (var i = 0; i < nprop; i++)
			{
				string name = r.ReadString();
				string units = r.ReadString();
				object value = ReadData(r);
				string desc = r.ReadString();
				this.properties.Add(name, units, value, desc);
			}
			var nvar = r.ReadInt32();
			for (var i = 0; i < nvar; i++)
			{
				// Variables must be read before entries, because each entry sizes its value array
				// from the variable count.
				var v = new Variable(this, r.ReadString());
				v.ValueType = (TraceValueType)r.ReadInt32();
				v.Units = r.ReadString();
				v.Description = r.ReadString();
			}
			var nparam = r.ReadInt32();
			for (var i = 0; i < nparam; i++)
			{
				var p = new Parameter(this);
				p.Name = r.ReadString();
				p.ValueType = (TraceValueType)r.ReadInt32();
				p.Units = r.ReadString();
				p.Description = r.ReadString();
				p.Value = ReadData(r);
			}
			var nrows = r.ReadInt32();
			for (var i = 0; i < nrows; i++)
			{
				var e = new TraceEntry(this);
				// Density, Depth and Recovery are read in the order Write puts them. Setting Depth
				// adds the entry to the trace, unless the depth is 0.
				e.Density = r.ReadDouble();
				e.Depth = r.ReadDouble();
				e.Recovery = r.ReadDouble();
				// The values overwrite slot 0, which holds the depth, so Depth and the key can
				// disagree. Length is not stored, so it must be recalculated.
				for (int j = 0; j < variables.Count; j++)
				{
					e.Values[j] = ReadData(r);
				}
			}

		}

		#endregion


		#region IXmlSerializable Members

		public void ReadXml(XmlReader reader)
		{
			var doc = new XmlDocument();
			doc.Load(reader);
			var elt = doc.DocumentElement;
			ReadXml(elt);
		}

		public void ReadXml(XmlNode elt)
		{
			if (elt.Name != "WellTrace")
				throw new SpatialVUException("Invalid Well Trace XML node");
			// Properties, entries, variables and parameters are cleared before reading.
			properties.Clear();
			foreach (XmlElement p in elt.SelectNodes("properties/property"))
			{
				properties.Add(
					XmlHelper.Attribute(p, "Name"),
					XmlHelper.Attribute(p, "Units"),
					ParseData(XmlHelper.Attribute(p, "Value")),
					XmlHelper.Attribute(p, "Description"));
			}
			entries.Clear();
			variables.Clear();
			foreach (XmlElement v in elt.SelectNodes("variables/variable"))
			{
				var variable = new Variable(this, XmlHelper.Attribute(v, "Name"));
				variable.ValueType = (TraceValueType)Enum.Parse(typeof(TraceValueType),
					 XmlHelper.Attribute(v, "ValueType"));
				variable.Units = XmlHelper.Attribute(v, "Units");
				variable.Description = XmlHelper.Attribute(v, "Description");
			}
			parameters.Clear();
			foreach (XmlElement v in elt.SelectNodes("parameters/parameter"))
			{
				var parameter = new Parameter(this);
				parameter.Name = XmlHelper.Attribute(v, "Name");
				parameter.ValueType = (TraceValueType)Enum.Parse(typeof(TraceValueType),
					 XmlHelper.Attribute(v, "ValueType"));
				parameter.Units = XmlHelper.Attribute(v, "Units");
				parameter.Description = XmlHelper.Attribute(v, "Description");
				parameter.Value = ParseData(XmlHelper.Attribute(v, "Value"));
			}
			foreach (XmlElement xe in elt.SelectNodes("entries/entry"))
			{
				var e = new TraceEntry(this);
				e.Density = XmlHelper.AttributeDouble(xe, "Density", 1);
				e.Depth = XmlHelper.AttributeDouble(xe, "Depth", 0);
				e.Recovery = XmlHelper.AttributeDouble(xe, "Recovery", 1);
				int i = 0;
				// Fewer <v> elements than variables leave the trailing slots null. More elements
				// than variables throw.
				foreach (XmlElement value in xe.SelectNodes("v"))
				{
					object d = ParseData(XmlHelper.InnerText(value, "", "null"));
					if (i >= e.Values.Count())
						throw new SpatialVUException("Too many values specified in trace entry");
					e.Values[i] = d;
					i++;
				}

			}

		}

		public void Write(BinaryWriter w)
		{
			// Read skips this version number, so a layout change needs explicit version handling
			// on both sides.
			w.Write(1);//version
			w.Write(properties.Count);
			foreach (var p in properties.Items)
			{
				w.Write(p.Name);
				w.Write(p.Units);
				WriteData(w, p.Value);
				w.Write(p.Description);
			}
			w.Write(this.variables.Count);
			foreach (var v in variables)
			{
				w.Write(v.Name);
				w.Write((int)v.ValueType);
				w.Write(v.Units);
				w.Write(v.Description);
			}
			w.Write(this.parameters.Count);
			foreach (var p in parameters)
			{
				w.Write(p.Name);
				w.Write((int)p.ValueType);
				w.Write(p.Units);
				w.Write(p.Description);
				WriteData(w, p.Value);
			}

			w.Write(this.entries.Count);
			foreach (var e in entries.Values)
			{
				w.Write(e.Density);
				w.Write(e.Depth);
				w.Write(e.Recovery);
				// This writes every value slot, including slot 0, so Read restores the same number
				// of values per entry.
				foreach (object v in e.Values)
				{
					WriteData(w, v);
				}
			}

		}

		public void WriteXml(XmlWriter writer)
		{
			// The element name must stay "WellTrace", because ReadXml rejects any other root.
			writer.WriteStartElement(typeof(WellTrace).Name);
			writer.WriteStartElement("properties");
			foreach (var p in properties.Items)
			{
				writer.WriteStartElement("property");
				writer.WriteAttributeString("Name", p.Name);
				writer.WriteAttributeString("Units", p.Units);
				writer.WriteAttributeString("Value", SerializeData(p.Value));
				writer.WriteAttributeString("Description", p.Description);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteStartElement("variables");
			foreach (var v in variables)
			{
				writer.WriteStartElement("variable");
				writer.WriteAttributeString("Name", v.Name);
				writer.WriteAttributeString("ValueType", v.ValueType.ToString());
				writer.WriteAttributeString("Units", v.Units);
				writer.WriteAttributeString("Description", v.Description);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteStartElement("parameters");
			foreach (var p in parameters)
			{
				writer.WriteStartElement("parameter");
				writer.WriteAttributeString("Name", p.Name);
				writer.WriteAttributeString("ValueType", p.ValueType.ToString());
				writer.WriteAttributeString("Units", p.Units);
				writer.WriteAttributeString("Description", p.Description);
				writer.WriteAttributeString("Value", SerializeData(p.Value));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteStartElement("entries");
			foreach (var e in entries.Values)
			{
				writer.WriteStartElement("entry");
				writer.WriteAttributeString("Density",
					NumberFormatter.ToString(e.Density));
				writer.WriteAttributeString("Depth", NumberFormatter.ToString(e.Depth));
				writer.WriteAttributeString("Recovery",
					NumberFormatter.ToString(e.Recovery));
				foreach (object v in e.Values)
				{
					writer.WriteStartElement("v");
					writer.WriteString(SerializeData(v));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();

		}
		#endregion
	}
}
