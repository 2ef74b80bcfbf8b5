using System;
using System.Collections.Generic;
using System.Text;

namespace BrireLix.QubeXL.Objects
{
	/// <summary>
	/// A collection of QubeXL objects
	/// </summary>
	public partial class ObjectCollection : IEnumerable<QubeXLObject>
	{
		#region Data

		// Container for name references to objects
		private Model m_model;
		private QubeXLObject m_owner;
		private ArrayStringDictionary<QubeXLObject> m_list = 
			new ArrayStringDictionary<QubeXLObject>();

		#endregion



		#region Constructors

		/// <summary>
		/// Construct a collection of QubeXL objects
		/// </summary>
		/// <param name="newModel">New container model</param>
		/// <param name="newOwner">New container object</param>
		public ObjectCollection(Model newModel, QubeXLObject newOwner = null)
		{
			m_model = newModel;
			m_owner = newOwner;
		}

		#endregion



		#region Public interface

		/// <summary>
		/// Return the current model
		/// </summary>
		public Model Model
		{
			get
			{
				if (m_model == null)
				{
					// A collection built without a model borrows its owner's model on first use
					// and keeps it from then on.
					m_model = m_owner?.Model;
				}
				return m_model;
			}
		}

		internal void SetModel(Model newModel)
		{
			m_model = newModel;
		}

		/// <summary>
		/// Return the owner object
		/// </summary>
		public QubeXLObject Owner
		{
			get { return m_owner; }
		}

		/// <summary>
		/// Return the named object from a collection of objects.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public QubeXLObject Item(string name)
		{
			return LookupObject(name);
		}

		/// <summary>
		/// Return the named table from a collection of objects.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public Table Table(string name)
		{
			return LookupTable(name);
		}

		/// <summary>
		/// Return the named dashboard from a collection of dashboards.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public Dashboard Dashboard(string name)
		{
			return LookupDashboard(name);
		}

		/// <summary>
		/// Return the named column from a collection of tables.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public Column Column(string name)
		{
			return LookupColumn(name);

		}

		/// <summary>
		/// Return the named formula from a collection of tables.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public Formula Formula(string name)
		{
			return LookupFormula(name);

		}

		public void Clear()
		{
			// Clear, Rename and Remove read m_model directly, so they need a model set by the
			// constructor or SetModel, not only through the owner.
			if (m_model.Security.AccessLevel < SecurableAccess.CONTROL)
				throw new Exception("Insufficient security to clear objects");
			m_list.Clear();
			m_model.Dirty = true;
			m_model.StructureChanged = true;
		}

		/// <summary>
		/// Return true if the collection contains the given object.
		/// We can do this quickly for local names, and recursively for references
		/// that contain dots (.).
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool Contains(string name)
		{
			// Model references are never held locally, so they always report as absent.
			if (name.StartsWith("$"))
				return false;
			int p = name.IndexOf('.');
			if (p < 0)
				return m_list.ContainsKey(name);
			// A dotted name recurses into the first part's children; that first part must exist,
			// or the indexer throws instead of returning false.
			return m_list[name.Substring(0, p)].Children.Contains(name.Substring(p + 1));
		}

		/// <summary>
		/// Rename the given object to have a new name.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="newName"></param>
		public void Rename(QubeXLObject obj, string newName)
		{
			if (m_model.Security.AccessLevel < SecurableAccess.CONTROL)
				throw new Exception("Insufficient security to rename objects");
			// Validated before any change so a rejected name leaves the object and its key
			// untouched.
			if (!m_model.IsValidName(newName))
				throw new Exception("Invalid name for rename operation : " + newName + ". Please use only A-Za-z0-9_.");
			// The key is taken before the rename because FullName changes with Name.
			string oldKey = obj.FullName();
			// An object not in this collection is silently left alone rather than renamed. So is a
			// child's: its Name setter calls here after NameChanged has re-keyed it.
			if (m_owner != null || !Contains(oldKey))
				return;
			// Setting the name re-keys the entry through NameChanged, in this list or, for a child
			// named by its full name, in its parent's; it is stored again only if that left it out.
			obj.Name = newName;
			m_list.Remove(oldKey);
			if (!Contains(obj.FullName()))
				m_list[obj.FullName()] = obj;
			m_model.Dirty = true;
			m_model.StructureChanged = true;
		}

		/// <summary>
		/// Lookup a qualified name that identifies an object. An example is (Table.Column).
		/// Obviously this implies a hierarchy of queries and collections.
		/// </summary>
		/// <param name="nameRef"></param>
		/// <returns></returns>
		public QubeXLObject LookupObject(string nameRef)
		{
			//
			// We only look in the local model for this object collection. We can't support 
			// (yet) model references within the scope of an object.
			// (Priority)
			//
			if (nameRef.StartsWith("$"))
				throw new Exception("LookupObject() doesn't support model reference, mustn't have $ symbol");
			int p = nameRef.IndexOf('.');
			if (p < 0)
			{
				if (!m_list.ContainsKey(nameRef))
				{
					// The owner's path is built only for the message; for a top-level collection
					// it comes out as ".".
					string parent = m_owner?.FullParentName + "." + m_owner?.Name;
					throw new Exception("LookupObject() failed to find object " + nameRef + " in " + parent);
				}
				return m_list[nameRef];
			}
			if (!m_list.ContainsKey(nameRef.Substring(0, p)))
			{
				string parent = m_owner?.FullParentName + "." + m_owner?.Name;
				throw new Exception("LookupObject() failed to find object " + nameRef.Substring(0,p) + " in " + parent);
			}
			// "A.B.C" finds A here and hands "B.C" to A's children, one level at a time.
			return m_list[nameRef.Substring(0, p)].Children.Item(nameRef.Substring(p + 1));
		}


		/// <summary>
		/// Lookup a qualified name that identifies a dashboard. An example is ($Model:Object:Table),
		/// which is a name reference that starts and ends with a single dollar (parens are included for clarity).
		/// The $Model notation is optional. The collection of objects isn't used to start the search. Otherwise,
		/// this functions like LookupObject() because a dash can be qualified like a column
		/// </summary>
		/// <param name="dashRef"></param>
		/// <returns></returns>
		public Dashboard LookupDashboard(string dashRef)
		{
			//
			// Resolve $Model:Object:Table = $Model:Object.Dashboard
			//
			if (dashRef.StartsWith("$") && dashRef.EndsWith("$"))
			{
				// Inside dollars the last dot splits object from dashboard: "$Obj.Sub.D$" gives
				// object "Obj.Sub" and dashboard "D".
				dashRef = dashRef.Substring(1);
				dashRef = dashRef.Substring(0, dashRef.Length - 1);
				int p = dashRef.LastIndexOf('.');
				if (p < 0)
					throw new Exception("LookupDashboard() bad reference " + dashRef);
				string dashName = dashRef.Substring(p + 1, dashRef.Length - p - 1);
				string objectRef = dashRef.Substring(0, p);
				return LookupObject(objectRef).Dashboards[dashName];
			}
			if (dashRef.EndsWith("$"))
			{
				// Here p is the closing dollar itself, so objectRef is everything before it.
				int p = dashRef.LastIndexOf('$');
				if (p < 0)
					throw new Exception("LookupDashboard() bad reference " + dashRef);
				// The length leaves out the last character, the trailing dollar.
				string dashName = dashRef.Substring(p + 1, dashRef.Length - p - 2);
				string objectRef = dashRef.Substring(0, p);
				if (objectRef.EndsWith("."))
					objectRef = objectRef.Substring(0, objectRef.Length - 1);
				return LookupObject(objectRef).Dashboards[dashName];
			}
			else
			{
				int p = dashRef.LastIndexOf('.');
				if (p < 0)
					throw new Exception("LookupDashboard() bad reference " + dashRef);
				string dashName = dashRef.Substring(p + 1, dashRef.Length - p - 1);
				string objectRef = dashRef.Substring(0, p);
				return LookupObject(objectRef).Dashboards[dashName];
			}
		}

		/// <summary>
		/// Lookup a qualified name that identifies a table. An example is ($Model:Object:Table),
		/// which is a name reference that starts and ends with a single dollar (parens are included for clarity).
		/// The $Model notation is optional. The collection of objects isn't used to start the search. Otherwise,
		/// this functions like LookupObject() because a table can be qualified like a column 
		/// </summary>
		/// <param name="tableRef"></param>
		/// <returns></returns>
		public Table LookupTable(string tableRef)
		{
			//
			// Resolve $Model:Object:Table = $Model:Object.Table
			//
			if (tableRef.StartsWith("$") && tableRef.EndsWith("$"))
			{
				tableRef = tableRef.Substring(1);
				tableRef = tableRef.Substring(0, tableRef.Length - 1);
				// The last dot splits object from table: "$Obj.Sub.T$" gives object "Obj.Sub" and
				// table "T".
				int p = tableRef.LastIndexOf('.');
				if (p < 0)
					throw new Exception("LookupTable() bad reference " + tableRef);
				string tblName = tableRef.Substring(p + 1, tableRef.Length - p - 1);
				string objectRef = tableRef.Substring(0, p);
				return LookupObject(objectRef).Tables[tblName];
			}
			if (tableRef.EndsWith("$"))
			{
				// Here p is the closing dollar itself, so objectRef is everything before it.
				int p = tableRef.LastIndexOf('$');
				if (p < 0)
					throw new Exception("LookupTable() bad reference " + tableRef);
				// The length leaves out the last character, the trailing dollar.
				string tblName = tableRef.Substring(p + 1, tableRef.Length - p - 2);
				string objectRef = tableRef.Substring(0, p);
				if (objectRef.EndsWith("."))
					objectRef = objectRef.Substring(0, objectRef.Length - 1);
				return LookupObject(objectRef).Tables[tblName];
			}
			else
			{
				int p = tableRef.LastIndexOf('.');
				if (p < 0)
					throw new Exception("LookupTable() bad reference " + tableRef);
				string tblName = tableRef.Substring(p + 1, tableRef.Length - p - 1);
				string objectRef = tableRef.Substring(0, p);
				return LookupObject(objectRef).Tables[tblName];
			}
		}
		
		/// <summary>
		/// Lookup a qualified name to see if we have a table or not.
		/// </summary>
		/// <param name="tableRef"></param>
		/// <returns></returns>
		public bool ContainsTable(string tableRef)
		{
			//
			// Resolve $Model:Object:Table = $Model:Object.Table
			//
			if (tableRef.StartsWith("$") && tableRef.EndsWith("$"))
			{
				tableRef = tableRef.Substring(1);
				tableRef = tableRef.Substring(0, tableRef.Length - 1);
				int p = tableRef.LastIndexOf('.');
				if (p < 0)
					return false;
				string tblName = tableRef.Substring(p + 1, tableRef.Length - p - 1);
				string objectRef = tableRef.Substring(0, p);
				return LookupObject(objectRef).Tables.Contains(tblName);
			}
			if (tableRef.EndsWith("$"))
			{
				int p = tableRef.LastIndexOf('$');
				if (p < 0)
					return false;
				string tblName = tableRef.Substring(p + 1, tableRef.Length - p - 2);
				string objectRef = tableRef.Substring(0, p);
				return LookupObject(objectRef).Tables.Contains(tblName);
			}
			return false;
		}

		/// <summary>
		/// Lookup a qualified name that identifies a column. An example is (Table.Column).
		/// The collection of objects isn't used to start the search. This is like LookupObject()
		/// except that we must not be starting with a collection
		/// </summary>
		/// <param name="columnRef"></param>
		/// <returns></returns>
		public Column LookupColumn(string columnRef)
		{
			// A trailing dollar requires the form "Table.$Column$"; a dollar without a dot before
			// it is rejected.
			if (columnRef.EndsWith("$"))
			{
				int p = columnRef.LastIndexOf('$');
				if (p <= 0 || columnRef[p - 1] != '.')
					throw new Exception("LookupColumn() bad reference " + columnRef);
				// The table part keeps its trailing dot, as in "Obj.T.", which LookupTable then
				// parses.
				string tableName = columnRef.Substring(0, p);
				// The length leaves out the final dollar, so "T.$Col$" gives "Col".
				string columnName = columnRef.Substring(p + 1, columnRef.Length - p - 2);
				return LookupTable(tableName).Columns[columnName];
			}
			else
			{
				// With no dot, p is -1 and Substring throws, so a bare column name is not accepted
				// here.
				int p = columnRef.LastIndexOf('.');
				string tableName = columnRef.Substring(0, p);
				string columnName = columnRef.Substring(p + 1, columnRef.Length - p - 1);
				return LookupTable(tableName).Columns[columnName];
			}
		}

		/// <summary>
		/// Lookup a qualified formula name reference relative to the current object.
		/// </summary>
		/// <param name="formulaRef"></param>
		/// <returns></returns>
		public Formula LookupFormula(string formulaRef)
		{
			if (formulaRef.EndsWith("$"))
			{
				int p = formulaRef.LastIndexOf('$');
                // Same form as columns: "Table.$Formula$", with the dot right before the opening
                // dollar.
                if (p <= 0 || formulaRef[p - 1] != '.')
					throw new Exception("LookupFormula() bad reference " + formulaRef);
				string tableName = formulaRef.Substring(0, p);
				string formulaName = formulaRef.Substring(p + 1, formulaRef.Length - p - 2);
				return LookupTable(tableName).Formulae[formulaName];
			}
			else
			{
				// With no dot, p is -1 and Substring throws, so a bare formula name is not
				// accepted here.
				int p = formulaRef.LastIndexOf('.');
				string tableName = formulaRef.Substring(0, p);
				string formulaName = formulaRef.Substring(p + 1, formulaRef.Length - p - 1);
				return LookupTable(tableName).Formulae[formulaName];
			}
		}

		/// <summary>
		/// Add an object to the collection, recording its name in the local
		/// name store.
		/// </summary>
		/// <param name="child"></param>
		public void Add(QubeXLObject child)
		{
			// The security check is skipped when no model is set yet, but Dirty below still
			// dereferences m_model.
			if (m_model != null && m_model.Security.AccessLevel < SecurableAccess.CONTROL)
				throw new Exception("Insufficient security to add objects");
			string key = child.Name;
			// A duplicate name is ignored: the first object stays and the new one is not
			// re-parented.
			if (!m_list.ContainsKey(key))
			{
				m_list.Add(key, child);
				// The child takes this collection's model and owner, so objects moved in from
				// another model are re-homed.
				if (!ReferenceEquals(child.Model, m_model))
					child.Model = m_model;
				child.Parent = m_owner;
			}
			// Marked dirty even when a duplicate was ignored.
			m_model.Dirty = true;
			m_model.StructureChanged = true;
		}

		/// <summary>
		/// Number of objects in this collection
		/// </summary>
		public int Count
		{
			get { return m_list.Count; }
		}

		/// <summary>
		/// Return the index of the object
		/// </summary>
		/// <param name="qobj"></param>
		/// <returns></returns>
		public int IndexOf(QubeXLObject qobj)
		{
			return m_list.IndexOf(qobj);
		}

		/// <summary>
		/// Move an object to a new index
		/// </summary>
		/// <param name="oldIndex"></param>
		/// <param name="newIndex"></param>
		public void Move(int oldIndex, int newIndex)
		{
			// Unlike Add and Remove, reordering and inserting do no security check.
			m_list.Move(oldIndex, newIndex);
			m_model.Dirty = true;
			m_model.StructureChanged = true;
		}

		/// <summary>
		/// Insert the object into the the collection at the specified
		/// index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="qobj"></param>
		public void Insert(int index, QubeXLObject qobj)
		{
			m_list.Insert(index, qobj);
			m_model.Dirty = true;
			m_model.StructureChanged = true;
		}

		/// <summary>
		/// Return a XML representation of the collection
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (QubeXLObject o in this)
			{
				if (sb.Length > 0)
					sb.Append(Environment.NewLine);
				sb.Append(o.ToString());
			}
			return sb.ToString();
		}

		/// <summary>
		/// Return an enumerator for this collections
		/// </summary>
		/// <returns></returns>
		public IEnumerator<QubeXLObject> GetEnumerator()
		{
			return m_list.Values.GetEnumerator();
		}

		/// <summary>
		/// Non-generic enumeration yields the same values in the same order as the generic one.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_list.Values.GetEnumerator();
		}

		/// <summary>
		/// Remove the child object from this collection and release its name.
		/// </summary>
		/// <param name="obj"></param>
		public void Remove(QubeXLObject obj)
		{
			if (m_model.Security.AccessLevel < SecurableAccess.CONTROL)
				throw new Exception("Insufficient security to remove objects");
			// Removed by object, not by name, and nothing here clears the object's Parent.
			m_list.Remove(obj);
			m_model.Dirty = true;
			m_model.StructureChanged = true;
		}

		#endregion

	}
}
