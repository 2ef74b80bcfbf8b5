using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using BrireLix.Spatial;

namespace BrireLix.Schedule.Core
{
	/// <summary>
	/// Represents a schedulable task
	/// </summary>
	public class Task : IIdentified, INotifyPropertyChanged
	{
		private Project _project;
		private string _id;
		private ChangeIDDelegate _idDelegate;
		private string _description;
		private TaskType _taskType;
		private double _value;
		/// <summary>
		/// The order of fields read and written below is the binary layout; Read and Write must
		/// keep the same sequence.
		/// </summary>
		private int _sequenceNumber;
		private Task _parent;
		private string _parentId = string.Empty;
		private string _dataRowId = string.Empty;
		private int _startUnitNo;
		private double _duration;
		private double _effort;
		private int _index;
		private object _tag;
		private int _priority;
		private int _group;

		private DataRow _dataRow;

		/// <summary>
		/// Backward links are created with the task and never replaced; forward links start null
		/// until assigned from inside the assembly.
		/// </summary>
		private readonly LinkSet _backwardLinks;
		private LinkSet _forwardLinks;
		private ResourceUsageSet _resourceUsages;

		private bool _visited;

		/// <summary>
		/// Construct a new task
		/// </summary>
		/// <param name="project">The parent project</param>
		public Task(Project project)
		{
			_project = project;
			_backwardLinks = new LinkSet(this);
			_resourceUsages = new ResourceUsageSet(this);
		}

		/// <summary>
		/// Declared for period decimal separators; nothing in this class reads it.
		/// </summary>
		private static NumberFormatInfo _numberFormatInfo = new NumberFormatInfo { NumberDecimalSeparator = "." };

		/// <summary>
		/// Returns the task's project
		/// </summary>
		public Project Project => _project;

		/// <summary>
		/// Gets or an sets a unique identifier for this task
		/// </summary>
		public string ID
		{
			get => _id;
			set
			{
				// With no delegate every change is accepted. A delegate that returns false leaves
				// the old ID in place and raises no PropertyChanged.
				if (ChangeID == null || ChangeID(this, value))
				{
					_id = value;
					OnPropertyChanged(nameof(ID));
				}
			}
		}
		/// <summary>
		/// Gets or sets the ChangeID delegate called when the ID is changed
		/// </summary>
		public ChangeIDDelegate ChangeID
		{
			get => _idDelegate;
			set => _idDelegate = value;
		}

		/// <summary>
		/// Gets or sets a description for the task
		/// </summary>
		public string Description
		{
			get => _description;
			set
			{
				_description = value;
				OnPropertyChanged(nameof(Description));
			}
		}

		/// <summary>
		/// Gets or sets the task type
		/// </summary>
		public TaskType TaskType
		{
			get => _taskType;
			set => _taskType = value;
		}

		/// <summary>
		/// Task value
		/// </summary>
		public double Value
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// The Task value discounted based using the time of execution and the discounts in the project's current schedule
		/// </summary>
		public double DiscountedValue
		{
			get
			{
				// Schedules are looked up by ID, so renaming a task after scheduling makes this
				// fall back to the plain value.
				if (_project.CurrentSchedule != null && _project.CurrentSchedule.TaskSchedules.TryGetValue(_id, out var ts))
				{
					return ts.GetDiscountedValue();
				}

				return _value;
				
			}
			
		}

		/// <summary>
		/// Gets or sets a sequence number for the task
		/// </summary>
		public int SequenceNumber
		{
			get => _sequenceNumber;
			set => _sequenceNumber = value;
		}

		/// <summary>
		/// Gets or sets the task's parent
		/// </summary>
		public Task Parent
		{
			get => _parent;
			set
			{
				_parent = value;
				OnPropertyChanged(nameof(Parent));
			}
		}

		/// <summary>
		/// Gets or sets the ID of the task's parent
		/// </summary>
		public string ParentID
		{
			// A linked parent's live ID wins over the stored text, so the stored ParentID is only
			// seen while Parent is null.
			get => _parent?.ID ?? _parentId;
			set
			{
				_parentId = value;
				OnPropertyChanged(nameof(ParentID));
			}
		}

		/// <summary>
		/// Gets or sets an ID for the data row that was used to construct this task
		/// </summary>
		public string DataRowID
		{
			get => _dataRowId;
			set
			{
				_dataRowId = value;
				OnPropertyChanged(nameof(DataRowID));
			}
		}

		/// <summary>
		/// Returns the start unit number of the task in the project's calendar
		/// </summary>
		public int StartingUnitNo
		{
			get => _startUnitNo;
			set
			{
				_startUnitNo = value;
				OnPropertyChanged(nameof(StartingUnitNo));
			}
		}

		/// <summary>
		/// Returns the start date of the task
		/// </summary>
		public DateTime StartDate
		{
			get
			{
				// Out-of-range start units, including negative ones, report DateTime.MinValue
				// rather than throwing.
				if (_startUnitNo < 0 || _startUnitNo >= _project.ProjectCalendar.Count)
				{
					return DateTime.MinValue;
				}

				return _project.ProjectCalendar[_startUnitNo];
			}

			set
			{
				// StartDate changes the unit number, so observers of StartingUnitNo get no
				// notification from this setter.
				_startUnitNo = _project.ProjectCalendar.GetUnit(value);
				OnPropertyChanged(nameof(StartDate));
			}
		}

		/// <summary>
		/// Gets the duration of the task in the type of the Project's Calendar
		/// </summary>
		public double Duration
		{
			get => _duration;
			set
			{
				_duration = value;
				OnPropertyChanged(nameof(Duration));
				OnPropertyChanged(nameof(DurationSpan));
			}
		}

		/// <summary>
		/// Gets or sets the length of the task as a TimeSpan. Note that the WorkingCalendar does NOT have any effect
		/// </summary>
		public TimeSpan DurationSpan
		{
			// Both ends are worked out from the calendar's schedule unit, so this is wall-clock
			// time between them, not working time.
			get => EndDate - StartDate;
			set
			{
				// Setting the span goes through EndDate, which converts it back to a duration in
				// schedule units.
				EndDate = StartDate + value;
				OnPropertyChanged(nameof(Duration));
				OnPropertyChanged(nameof(DurationSpan));
			}
		}

		/// <summary>
		/// Gets the rounded resource usage to fill the time slot
		/// </summary>
		public double Effort
		{
			get => _effort;
			set
			{
				_effort = value;
				OnPropertyChanged(nameof(Effort));
			}
		}

		/// <summary>
		/// Gets or sets the task end date.
		/// </summary>
		public DateTime EndDate
		{
			get
			{
				var scheduleUnit = _project.ProjectCalendar.ScheduleUnit;

				return StartDate.AddUnits(scheduleUnit, _duration);
			}

			set
			{
				// Only the duration changes; the start stays fixed, so a new end date earlier than
				// the start gives a negative duration.
				_duration = StartDate.GetDuration(value, _project.ProjectCalendar.ScheduleUnit);
				OnPropertyChanged(nameof(Duration));
				OnPropertyChanged(nameof(DurationSpan));
			}
		}

		/// <summary>
		/// Gets or Sets a whole number index
		/// </summary>
		public int Index
		{
			get => _index;
			set => _index = value;
		}

		/// <summary>
		/// Gets or sets an object that is recognised by ScheduleXModels and is used to store a rendering for the task
		/// </summary>
		public object Tag
		{
			get => _tag;
			set
			{
				_tag = value;
				OnPropertyChanged(nameof(Tag));
			}
		}

		/// <summary>
		/// Gets the type ID of the task
		/// </summary>
		public string Type => _taskType?.ID ?? string.Empty;

		/// <summary>
		/// Gets or sets the priority of the task. Higher priority values will be scheduled first
		/// </summary>
		public int Priority
		{
			get => _priority;
			set
			{
				_priority = value;
				OnPropertyChanged(nameof(Priority));
			}
		}

		/// <summary>
		/// Gets or sets a group for the task. (Used by the scheduler to schedule the least populated groups first)
		/// </summary>
		public int Group
		{
			get => _group;
			set
			{
				_group = value;
				OnPropertyChanged(nameof(Group));
			}
		}
		/// <summary>
		/// Returns the backward links - those links that this task is the origin of
		/// </summary>
		public LinkSet Links => _backwardLinks;

		/// <summary>
		/// Gets or sets the list of predecessor IDs separated by spaces or semi-colons
		/// </summary>
		/// <exception cref="InvalidOperationException">Occurs if a predecessor with the given ID is not found</exception>
		public string Predecessors
		{
			get
			{
				var builder = new StringBuilder();
				foreach (var link in _backwardLinks)
				{
					if (builder.Length > 0)
					{
						builder.Append(' ');
					}

					builder.Append(link.LinkedTask.ID);
				}

				return builder.ToString();
			}
			set
			{
				// Existing links are cleared before parsing, so an unknown ID throws with the
				// earlier IDs already linked and the old list lost.
				_backwardLinks.Clear();
				if (value != null)
				{
					// Spaces and semicolons both separate IDs and repeated separators are skipped,
					// so "A; B" and "A B" give the same two links.
					var ids = value.Split(new[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
					foreach (var id in ids)
					{
						if (!_project.Tasks.TryGetValue(id, out var predecessor))
						{
							throw new InvalidOperationException(@"No task with ID:" + id);
						}
						// Every link made from this text is of type SF; other link types cannot be
						// expressed through this property.
						_backwardLinks.Add(new Link(this) { LinkedTask = predecessor, TaskLinkType = Link.LinkType.SF });
					}
				}
			}
		}

		/// <summary>
		/// Returns the forward links - those links that this task is the destination of
		/// </summary>
		public LinkSet ForwardLinks
		{
			get => _forwardLinks;
			internal set => _forwardLinks = value;
		}

		/// <summary>
		/// Returns the task's resource usages
		/// </summary>
		public ResourceUsageSet ResourceUsages => _resourceUsages;

		/// <summary>
		/// READ-ONLY list of the task's resource usages
		/// </summary>
		public string Resources
		{
			get
			{
				// Usages are joined with colons, while Predecessors uses spaces, so the two
				// strings need different splitting.
				return _resourceUsages.Count == 0 ? string.Empty : _resourceUsages.Select(x => x.ToString()).Aggregate((x, y) => x + ":" + y);
			}
		}

		/// <summary>
		/// Gets or sets a DataRow from which the task was constructed
		/// </summary>
		public DataRow DataRow
		{
			get => _dataRow;
			set => _dataRow = value;
		}


		/// <summary>
		/// Returns the value of the column in this task's row
		/// </summary>
		public object GetDataRowValue(string columnName)
		{
			// Null row, null table or missing column all give null, the same as a DBNull cell.
			var result = _dataRow?.Table?.Columns.Contains(columnName);
			if (result.GetValueOrDefault())
			{
				var value = _dataRow[columnName];
				if (value == DBNull.Value)
				{
					return null;
				}

				return value;
			}
			return null;
		}

		/// <summary>
		/// Returns the type of a column from this task's row
		/// </summary>
		public Type GetDataRowtype(string columnName)
		{
			var result = _dataRow?.Table?.Columns.Contains(columnName);
			if (result.GetValueOrDefault())
			{
				return _dataRow.Table.Columns[columnName].DataType;
			}
			return null;
		}

		/// <summary>
		/// Gets or sets whether this task has been visited by an algorithm
		/// </summary>
		public bool Visited
		{
			get => _visited;
			set => _visited = value;
		}

		/// <summary>
		/// Returns true if any link has its link being not Visited
		/// </summary>
		public bool AnyPredecessorNotVisited()
		{
			return AnyPredecessor(x => x.Visited == false);
		}

		/// <summary>
		/// Returns true if any link has its LinkedTask satisfying the predicate provided. False is returned when no source task are satisfied by the predicate
		/// </summary>
		public bool AnyPredecessor(Func<Task, bool> predicate)
		{
			foreach (var link in _backwardLinks)
			{
				if (predicate(link.LinkedTask))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Updates the effort field based on the values in the resource usages
		/// </summary>
		public void UpdateEffort()
		{
			// MinValue marks that no usage qualified; in that case the previous effort is left
			// unchanged instead of being reset to zero.
			var maxRate = double.MinValue;
			foreach (var resourceUsage in ResourceUsages)
			{
				if (resourceUsage.Application == Resource.ResourceApplication.DrivesTime && resourceUsage.Rate > 0)
				{
					// Effort is the largest rate-to-maximum ratio among time-driving usages; rates
					// 2 and 3 against maximums 4 and 10 give 0.5.
					var effort = resourceUsage.Rate / resourceUsage.Resource.MaximumRate;
					if (effort > maxRate)
					{
						maxRate = effort;
					}
				}
			}

			if (maxRate != double.MinValue)
			{
				_effort = maxRate;
			}
		}

		/// <summary>
		/// Get the earliest start period for the task in the given schedule - the maximum of the Endperiod(s) of all the predecessors
		/// </summary>
		public int GetEarliestStartPeriod(ProjectSchedule sch = null)
		{
			// With no schedule passed or current, every task may start at period zero.
			sch = sch ?? _project.CurrentSchedule;

			if (sch == null)
			{
				return 0;
			}

			var maxPeriod = 0;
			foreach (var link in Links)
			{
				// Predecessors missing from the schedule are ignored; the start is one past the
				// latest predecessor end, so an end of 4 gives 5.
				if (sch.TaskSchedules.TryGetValue(link.LinkedTask.ID, out var ts))
				{
					if (ts.EndPeriod + 1 > maxPeriod)
					{
						maxPeriod = ts.EndPeriod + 1;
					}
				}
			}

			return maxPeriod;
		}

		/// <summary>
		/// Creates a new ID from a instance and type part
		/// </summary>
		[SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Positive result for ID")]
		public static string CreateID(string dataRowId, string taskTypeId)
		{
			// IDs join the row ID and type ID with an underscore, so "R7" and "Dig" give "R7_Dig".
			return dataRowId + "_" + taskTypeId;
		}

		#region Read/Write
		/// <summary>
		/// Read the task from a stream
		/// </summary>
		public void Read(BinaryReader r)
		{
			// The field order must match Write exactly; any change here needs the same change
			// there.
			_id = r.ReadString();
			// Only the parent ID text is restored; the Parent reference stays as it was.
			_parentId = r.ReadString();
			_description = r.ReadString();
			_startUnitNo = r.ReadInt32();
			_duration = r.ReadDouble();
			_effort = r.ReadDouble();
			_dataRowId = r.ReadString();
			_value = r.ReadDouble();
			_sequenceNumber = r.ReadInt32();

			var taskTypeID = r.ReadString();
			if (!string.IsNullOrEmpty(taskTypeID))
			{
				// An unknown type ID leaves the current task type untouched rather than failing.
				if (Project.TaskTypes.TryGetValue(taskTypeID, out var taskType))
				{
					_taskType = taskType;
				}
			}

			ResourceUsages.Read(r);

			// Files of read version 1 carry a trailing list of named properties; they are read to
			// advance the stream and then discarded.
			if (this.Project.ReadVersion == 1)
			{
				var nProperties = r.ReadInt32();
				for (var i = 0; i < nProperties; i++)
				{
					r.ReadString();
					ReadObject(r);
				}
			}
		}

		/// <summary>
		/// Write the task to a stream
		/// </summary>
		public void Write(BinaryWriter w)
		{
			w.Write(_id);
			// ParentID is written, so a linked parent's current ID is saved rather than the stored
			// text.
			w.Write(ParentID);
			w.Write(_description ?? string.Empty);
			w.Write(_startUnitNo);
			w.Write(_duration);
			w.Write(_effort);
			w.Write(_dataRowId);
			w.Write(_value);
			w.Write(_sequenceNumber);

			// A missing type is written as an empty string, which Read treats as no type.
			w.Write(_taskType?.ID ?? string.Empty);
			ResourceUsages.Write(w);
		}

		/// <summary>
		/// Write an XML represenation of this task
		/// </summary>
		public void WriteXml(XmlWriter xw)
		{
			xw.WriteStartElement("Task");
			xw.WriteAttributeString("ID", _id);
			xw.WriteAttributeString("DataRowID", _dataRowId);

			xw.WriteAttributeString("Parent", ParentID);
			xw.WriteAttributeString("Duration", NumberFormatter.ToString(_duration));
			xw.WriteAttributeString("Effort", NumberFormatter.ToString(_effort));
			// The attribute is named StartDate but holds the start unit number, not a date.
			xw.WriteAttributeString("StartDate", NumberFormatter.ToString(_startUnitNo));
			xw.WriteAttributeString("Sequence", NumberFormatter.ToString(_sequenceNumber));
			xw.WriteAttributeString("Type", _taskType?.ID ?? string.Empty);
			xw.WriteAttributeString("Priority", NumberFormatter.ToString(_priority));
			xw.WriteAttributeString("Group", NumberFormatter.ToString(_group));

			xw.WriteStartElement("Description");
			xw.WriteValue(_description);
			xw.WriteEndElement();

			ResourceUsages.WriteXml(xw);

			xw.WriteEndElement();
		}

		/// <summary>
		/// Read the task from an XML element
		/// </summary>
		public void ReadXml(XmlElement elt, Project pjt)
		{
			if (elt.Name != "Task")
			{
				throw new Exception("Expected a Task definition");
			}

			_id = XmlHelper.Attribute(elt, "ID", string.Empty);
			_dataRowId = XmlHelper.Attribute(elt, "DataRowID", string.Empty);

			// Goes through the ParentID setter, so unlike the other fields here it raises
			// PropertyChanged.
			ParentID = XmlHelper.Attribute(elt, "Parent", string.Empty);
			_duration = XmlHelper.AttributeDouble(elt, "Duration", 0);
			_effort = XmlHelper.AttributeDouble(elt, "Effort", 0);
			_startUnitNo = XmlHelper.AttributeInt(elt, "StartDate", 0);
			_sequenceNumber = XmlHelper.AttributeInt(elt, "Sequence", 0);
			var typeId = XmlHelper.Attribute(elt, "Type", string.Empty);
			if (!string.IsNullOrWhiteSpace(typeId))
			{
				if (Project.TaskTypes.TryGetValue(typeId, out var taskType))
				{
					_taskType = taskType;
				}
			}

			_priority = XmlHelper.AttributeInt(elt, "Priority", 0);
			_group = XmlHelper.AttributeInt(elt, "Group", 0);
			_description = XmlHelper.InnerText(elt, "Description", string.Empty);

			// Without a ResourceList element the existing usages are kept as they are.
			var resourcesNode = elt.SelectSingleNode("ResourceList");
			if (resourcesNode != null)
			{
				ResourceUsages.ReadXml(resourcesNode, pjt);
			}
		}
		#endregion

		#region INotifyPropertyChanged Members

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Task implements INotifyPropertyChanged
		/// </summary>
		[SuppressMessage("ReSharper", "EventNeverSubscribedTo.Global", Justification = "Ok")]
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Read and Write Object
		/// <summary>
		/// Used internally for serialising tasks. Tasks can store sort of any properties
		/// </summary>
		private object ReadObject(BinaryReader r)
		{
			var typeName = r.ReadString();
			// The marker "NULL" stands for a null value, so a type named NULL cannot be stored
			// this way.
			if (typeName == "NULL")
				return null;
			// The table is keyed by assembly-qualified names, while this lookup uses the raw
			// string read from the stream.
			if (!_dictionary.TryGetValue(typeName, out var methods))
				throw new Exception("Could not deserialise \"" + typeName + "\" types.  Please contact Northwind Labs!");
			return methods.read(r);
		}
		
		/// <summary>
		/// Used internally for serialising tasks. Tasks can store any properties
		/// </summary>
		private void WriteObject(BinaryWriter w, object val)
		{
			if (val == null)
			{
				w.Write("NULL");
				return;
			}
			// Lookup uses the short type name, but the table holds assembly-qualified names.
			if (!_dictionary.TryGetValue(val.GetType().Name, out var methods))
				throw new Exception("Could not serialise \"" + val.GetType().Name + "\" types.  Please contact Northwind Labs!");
			methods.write(w, val);
		}

		/// <summary>
		/// Used internally for serialising tasks. Tasks can store any properties
		/// </summary>
		private string WriteObject(object val)
		{
			if (val == null)
				return "NULL";
			var t = val.GetType();
			// Every Geometry subtype is stored under the base Geometry key, so one entry covers
			// them all.
			if (typeof(Geometry).IsAssignableFrom(t))
				// Allows storing of any type of Geometry type
				t = typeof(Geometry);
			if (!_dictionary.TryGetValue(t.AssemblyQualifiedName, out var methods))
				throw new Exception("Could not serialise \"" + val.GetType().Name + "\" types.  Please contact Northwind Labs!");
			// The format is type name, colon, value; ReadObject splits at the first colon.
			return t.AssemblyQualifiedName + ":" + methods.write2(val);
		}

		/// <summary>
		/// Used internally for serialising tasks. Tasks can store any properties
		/// </summary>
		private object ReadObject(string val)
		{
			if (val == "NULL")
				return null;
			// Splitting at the first colon keeps any later colons in the value part.
			var split = val.IndexOf(':');
			if (split == -1)
				throw new Exception("Invalid type serialisation: " + val);
			var t = val.Substring(0, split);
			string serialisedValue = val.Substring(split + 1);
			if (!_dictionary.TryGetValue(t, out var methods))
				throw new Exception("Could not deserialise \"" + t + "\" types.  Please contact Northwind Labs!");
			return methods.read2(serialisedValue);
		}

		private sealed class SerializerEntry
		{
			public Action<BinaryWriter, object> write;
			public Func<BinaryReader, object> read;
			public Func<object, string> write2;
			public Func<string, object> read2;
		}


		/// <summary>
		/// Keys are assembly-qualified type names; each entry pairs binary and string forms of the
		/// same type.
		/// </summary>
		private Dictionary<string, SerializerEntry> _dictionary = new Dictionary<string, SerializerEntry>()
		{
			{
				typeof(string).AssemblyQualifiedName,
				new SerializerEntry()
				{
					read = (reader) => reader.ReadString(),
					write = (writer, val) => writer.Write((string)val),
					write2 = (val) => (string)val,
					read2 = (s) => s
				}
			},
			{
				typeof(int).AssemblyQualifiedName,
				new SerializerEntry()
				{
					read = (reader) => reader.ReadInt32(),
					write = (writer, val) => writer.Write((int)val),
					write2 = (val) => ((int)val).ToString(),
					read2 = (s) => int.Parse(s)
				}
			},
			{
				typeof(short).AssemblyQualifiedName,
				new SerializerEntry()
				{
					read = (reader) => reader.ReadInt16(),
					write = (writer, val) => writer.Write((short)val),
					write2 = (val) => ((short)val).ToString(),
					read2 = (s) => short.Parse(s)
				}
			},
			{
				typeof(double).AssemblyQualifiedName,
				new SerializerEntry()
				{
					read = (reader) => reader.ReadDouble(),
					write = (writer, val) => writer.Write((double)val),
					write2 = (val) => ((double)val).ToString(),
					read2 = (s) => double.Parse(s)
				}
			},
			{
				typeof(float).AssemblyQualifiedName,
				new SerializerEntry()
				{
					read = (reader) => reader.ReadSingle(),
					write = (writer, val) => writer.Write((float)val),
					write2 = (val) => ((float)val).ToString(),
					read2 = (s) => float.Parse(s)
				}
			},
			{
				typeof(decimal).AssemblyQualifiedName,
				new SerializerEntry()
				{
					read = (reader) => reader.ReadDecimal(),
					write = (writer, val) => writer.Write((decimal)val),
					write2 = (val) => ((decimal)val).ToString(),
					read2 = (s) => decimal.Parse(s)
				}
			},
			{
				typeof(DateTime).AssemblyQualifiedName,
				new SerializerEntry()
				{
					read = (reader) => DateTime.FromBinary(reader.ReadInt64()),
					write = (writer, val) => writer.Write(((DateTime)val).ToBinary()),
					write2 = (val) => ((DateTime)val).ToBinary().ToString(),
					read2 = (s) => DateTime.FromBinary(long.Parse(s))
				}
			},
			{
				typeof(TimeSpan).AssemblyQualifiedName,
				new SerializerEntry()
				{
					read = (reader) => TimeSpan.Parse(reader.ReadString()),
					write = (writer, val) => writer.Write(((TimeSpan)val).ToString()),
					write2 = (val) => ((TimeSpan)val).ToString(),
					read2 = (s) => TimeSpan.Parse(s)
				}
			},
			{
				typeof(Geometry).AssemblyQualifiedName,
				new SerializerEntry()
				{
					read = (reader) => Geometry.FromBinary(reader),
					write = (writer, val) => ((Geometry)val).Write(writer),
					write2 = (val) => { var sb = new StringBuilder(); ((Geometry)val).ToStringBuilder(sb); return sb.ToString(); },
					read2 = (s) => Geometry.Parse(s)
				}
			}
		};
		#endregion
	}
}
