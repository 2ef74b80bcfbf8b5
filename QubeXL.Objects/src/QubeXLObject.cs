using System.Collections.Generic;

namespace QubeXL.Objects
{
    /// <summary>
    /// Base class for the QubeXL object family
    /// </summary>
    public class QubeXLObject
    {
        /// <summary>
        /// Calculates any formulaa, recursively, below this point in the 
        /// hierarchy
        /// </summary>
        public void Calculate()
        {
        }

        /// <summary>
        /// Clones an object
        /// </summary>
        /// <param name="newName">The name of the new object</param>
        /// <returns>A reference to the new object</returns>
        /// <remarks>When cloning tables, the destination folder supports only the table
        /// type</remarks>
        public QubeXLObject Clone(string newName)
        {
            // The single-argument form keeps the clone beside the original, while the other
            // overload places it under newParent.
            return null;
        }

        /// <summary>
        /// Clones an object
        /// </summary>
        /// <param name="newName">The name of the new object</param>
        /// <param name="newParent">The parent folder for the new object</param>
        /// <returns></returns>
        public QubeXLObject Clone(string newName, QubeXLObject newParent)
        {
            // When cloning a table, newParent must be a container that accepts tables.
            return null;
        }

        /// <summary>
        /// Resolves a fully qualified name to an object, using this reference as the starting point
        /// </summary>
        /// <param name="name">The fully qualified name</param>
        /// <returns>The resolved object or null of it can't be resolved</returns>
        public QubeXLObject ResolveName(string name)
        {
            // Resolution starts from this object, so the same relative name can resolve
            // differently from different objects.
            return null;
        }

        /// <summary>
        /// Annotations attached to the model
        /// </summary>
        public Annotations Annotations { get; set; }

        /// <summary>
        /// Access to the contained objects
        /// </summary>
        public ObjectCollection Children { get; }

        /// <summary>
        /// All children (and children of children) objects in the collection as an enumerable list
        /// </summary>
        public IEnumerable<QubeXLObject> Descendents { get; }

        /// <summary>
        /// Determines is an object can be modified
        /// </summary>
        public bool DocumentationReadOnly { get; }

        /// <summary>
        /// Documentation (rtf) relating to the item
        /// </summary>
        public string DocumentationRtf { get; set; }

        /// <summary>
        /// Expands an fully qualified name to an object, using this reference as the starting point
        /// </summary>
        /// <param name="name">The fully qualified name</param>
        /// <returns>The Expanded name or null of it can't be resolved</returns>
        public string ExpandName(string name)
        {
            // Like ResolveName, this depends on the starting object, and null means the name could
            // not be resolved.
            return null;
        }

        /// <summary>
        /// The entity's fully qualifed name including parents
        /// </summary>
        /// <returns></returns>
        public string FullName()
        {
            // The result includes every parent, so renaming any ancestor changes it.
            return null;
        }

        /// <summary>
        /// The items source type ("data" or "file")
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// The full name of the object's parent
        /// </summary>
        public string FullParentName { get; }

        /// <summary>
        /// Reference to the enclosing model of this object, if it exists. Only null for a model
        /// referenced outside of itself
        /// </summary>
        public Model Model { get; set; }

        /// <summary>
        /// The name of the object
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Reference to the enclosing object, if it exists. Only null for a model
        /// referenced outside of itself
        /// </summary>
        public QubeXLObject Parent { get; set; }

        /// <summary>
        /// Determines if the object can be modified
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Get a Table by name
        /// </summary>
        /// <param name="name">The name of the object</param>
        /// <returns>The object or null</returns>
        public Table Table(string name)
        {
            // Returns null for a missing name, so check before use.
            return null;
        }

        /// <summary>
        /// Get the table by index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Table Table(int index)
        {
            // Index order follows the Tables collection, which Move and Insert can change.
            return null;
        }

        /// <summary>
        /// Access to the hierarchy of tables
        /// </summary>
        public TableCollection Tables { get; }

        /// <summary>
        /// Total number of annotations (Note that the Annotations object may be null)
        /// </summary>
        /// <returns></returns>
        public int TotalAnnotations()
        {
            // Annotations may be null, so the count is expected to treat a null collection as
            // zero.
            return 0;
        }

        /// <summary>
        /// Number of annotations in sub-tree
        /// </summary>
        /// <returns></returns>
        public int TotalAnnotationsInSubtree()
        {
            // This counts the whole subtree, while TotalAnnotations counts this object only.
            return 0;
        }

        /// <summary>
        /// Total number of columns (Note that only tables have columns)
        /// </summary>
        /// <returns></returns>
        public int TotalColumns()
        {
            // Only tables have columns, so other objects are expected to report zero.
            return 0;
        }

        /// <summary>
        /// Column count in sub-tree
        /// </summary>
        /// <returns></returns>
        public int TotalColumnsInSubtree()
        {
            // Sums columns over all descendant tables, not just direct children.
            return 0;
        }

        /// <summary>
        /// Total number of rows (Note that only tables have rows)
        /// </summary>
        /// <returns></returns>
        public int TotalRows()
        {
            // The result is an int while Table.RowCount is a long, so very large tables can exceed
            // this range.
            return 0;
        }

        /// <summary>
        /// Row count in sub-tree
        /// </summary>
        /// <returns></returns>
        public int TotalRowsInSubtree()
        {
            // A subtree total can overflow int sooner than any single table's count.
            return 0;
        }
        /// <summary>
        /// Represents a collection of table overloaded to support an owner member for 
        /// referring to its container (the owner)
        /// </summary>
        public class TableCollection : IEnumerable<Table>
        {
            /// <summary>
            /// The owner of this object collection (normally either a Model or a Table)
            /// </summary>
            public QubeXLObject Owner { get { return null; } }

            /// <summary>
            /// Determines if a table with the specified name exists in the collection
            /// </summary>
            /// <param name="name">The tables name</param>
            /// <returns>True is the table exits, otherwise False</returns>
            public bool Contains(string name)
            {
                // Tables are compared by name only.
                return false;
            }

            /// <summary>
            /// Removes a table from the collection
            /// </summary>
            /// <param name="name">The name of the table</param>
            /// <returns></returns>
            public bool Remove(string name)
            {
                // Unlike Remove(Table), this reports true even though it shares that return
                // contract, so its result cannot be used to tell whether a table was found.
                return true;
            }

            /// <summary>
            /// Move (reposition) an item within the collection
            /// </summary>
            /// <param name="oldIndex">The current index of the item</param>
            /// <param name="newIndex">The new index of the item</param>
            public void Move(int oldIndex, int newIndex)
            {
            }

            /// <summary>
            /// Remove a table from the collection
            /// </summary>
            /// <param name="table">The table to remove</param>
            /// <returns>True if the table was removed successfully, otherwise false</returns>
            public bool Remove(Table table)
            {
                // A false result means nothing was removed.
                return false;
            }

            /// <summary>
            /// Insert a table into the collection
            /// </summary>
            /// <param name="index">The index of where to use the new item</param>
            /// <param name="table">The table the insert</param>
            public void Insert(int index, Table table)
            {
            }

            /// <summary>
            /// Looks up a table in the collection by index
            /// </summary>
            /// <param name="index">The index of the table to look up</param>
            /// <returns>The table from the collection</returns>
            public Table this[int index] { get { return null; } }

            /// <summary>
            /// Looks up a table in the collection by name
            /// </summary>
            /// <param name="name">The name of the table to look up</param>
            /// <returns>The table from the collection</returns>
            public Table this[string name] { get { return null; } }

            /// <summary>
            /// Rename a table in the collection
            /// </summary>
            /// <param name="name">The old table name</param>
            /// <param name="value">The new table name</param>
            public void Rename(string name, string value)
            {
            }

            /// <summary>
            /// Remove all tables from the collection
            /// </summary>
            public void Clear()
            {
            }

            /// <summary>
            /// Append a table to the collection
            /// </summary>
            /// <param name="child">The table to add</param>
            public void Add(Table child)
            {
            }

            /// <summary>
            /// Total number of tables in the collection
            /// </summary>
            public int Count { get { return 0; } }

            /// <summary>
            /// Returns the index of a given table in the collection
            /// </summary>
            /// <param name="table">The table to look up</param>
            /// <returns>The table index or -1 if not found</returns>
            public int IndexOf(Table table)
            {
                // Documented to return -1 when the table is absent, so test for a negative result
                // before indexing.
                return 0;
            }

            /// <summary>
            /// An IEnumerator for the collection
            /// </summary>
            /// <returns></returns>
            public IEnumerator<Table> GetEnumerator()
            {
                // foreach binds to this method, so a null return makes such a loop throw.
                return null;
            }

            /// <summary>
            /// An IEnumerator for the collection
            /// </summary>
            /// <returns></returns>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                // The non-generic enumerator must match the generic one.
                return null;
            }
        }
    }
}
