using System.Collections.Generic;

namespace QubeXL.Objects
{
    /// <summary>
    /// Represents a collection of types of model obejct (Tables, Columns)
    /// </summary>
    public class ObjectCollection : IEnumerable<QubeXLObject>
    {
        /// <summary>
        /// Returns an object by name
        /// </summary>
        /// <param name="name">The object name</param>
        /// <returns></returns>
        public QubeXLObject Item(string name)
        {
            // Item, LookupObject, Column, Table and Formula all look up by name. The typed ones
            // narrow the result to a single kind of object.
            return null;
        }

        /// <summary>
        /// Returns a column by name
        /// </summary>
        /// <param name="name">The column name</param>
        /// <returns></returns>
        public Column Column(string name)
        {
            // A name that exists but refers to a table or formula is expected to yield null here,
            // not the other object.
            return null;
        }

        /// <summary>
        /// Removes all objects from the collection
        /// </summary>
        public void Clear()
        {
        }

        /// <summary>
        /// Determines if an object with the specified name exists in the collection
        /// </summary>
        /// <param name="name">The object name</param>
        /// <returns>True if an object by that name is in the collection, otherwise False</returns>
        public bool Contains(string name)
        {
            // Contains covers objects of every kind, while ContainsTable checks only tables.
            return false;
        }

        /// <summary>
        /// Rename an item in the collection
        /// </summary>
        /// <param name="obj">The item to rename</param>
        /// <param name="newName">The new items's name</param>
        public void Rename(QubeXLObject obj, string newName)
        {
        }

        /// <summary>
        /// Returns an object in the collection by name
        /// </summary>
        /// <param name="nameRef">Name of the object to lookup</param>
        /// <returns>The object or null if not found</returns>
        public QubeXLObject LookupObject(string nameRef)
        {
            // Documented to return null on a missing name, so callers must test the result.
            return null;
        }

        /// <summary>
        /// Rreturns a table in the collection by name
        /// </summary>
        /// <param name="tableRef">The table to look up</param>
        /// <returns></returns>
        public Table LookupTable(string tableRef)
        {
            // Pair this with ContainsTable to tell a missing table apart from a table lookup
            // returning null.
            return null;
        }

        /// <summary>
        /// Determines if a table is in the collection
        /// </summary>
        /// <param name="tableRef">The table name</param>
        /// <returns>True if the collection contains a table of the specified name, otherwise False</returns>
        public bool ContainsTable(string tableRef)
        {
            // Only tables are matched; a column or formula of the same name does not count.
            return false;
        }

        /// <summary>
        /// Returns a column from in the collection by name
        /// </summary>
        /// <param name="columnRef">The name of the column to look up</param>
        /// <returns></returns>
        public Column LookupColumn(string columnRef)
        {
            // Column references follow the table hierarchy, so a column name is expected in its
            // qualified form.
            return null;
        }

        /// <summary>
        /// Returns a formula in the collection by name
        /// </summary>
        /// <param name="formulaRef">The name of the formula to lookup</param>
        /// <returns></returns>
        public Formula LookupFormula(string formulaRef)
        {
            // Formulae may belong to a model or a table, so the name given decides which scope is
            // searched.
            return null;
        }

        /// <summary>
        /// Append an item to the collection
        /// </summary>
        /// <param name="child">The item to append</param>
        public void Add(QubeXLObject child)
        {
        }

        /// <summary>
        /// The total number of items in the collection
        /// </summary>
        public int Count { get { return 0; } }

        /// <summary>
        /// The index of an item in the collection by name
        /// </summary>
        /// <param name="qobj"></param>
        /// <returns></returns>
        public int IndexOf(QubeXLObject qobj)
        {
            // Despite its summary, this takes the object itself, not a name, so an equal name on a
            // different object does not match.
            return 0;
        }

        /// <summary>
        /// Move (reposition) an item in the collection
        /// </summary>
        /// <param name="oldIndex">The current items' index</param>
        /// <param name="newIndex">The new items index</param>
        public void Move(int oldIndex, int newIndex)
        {

        }

        /// <summary>
        /// Insert an item in the collection
        /// </summary>
        /// <param name="index">The position to insert the item before</param>
        /// <param name="qobj">The name of the item to insert</param>
        /// <remarks>FOr **Columns only**, columns refereces need a collection hierarchy which is the same as 
        ///     the object names - specifically, a column name will look something like :
        ///     [ Table("Table1").Columns("ID") ], therefore, to add a column to a collection, it must be the child
        ///     of a table (collection) before it is inserted</remarks>
        public void Insert(int index, QubeXLObject qobj)
        {
        }

        /// <summary>
        /// An IEnumerable representation of the collection
        /// </summary>
        /// <returns></returns>
        public IEnumerator<QubeXLObject> GetEnumerator()
        {
            // Both enumerators must yield the same sequence, because LINQ uses the generic one and
            // older callers the non-generic one.
            return null;
        }

        /// <summary>
        /// An IEnumerable representation of the collection
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // A null return makes a non-generic foreach throw rather than run zero times.
            return null;
        }

        /// <summary>
        /// Returns a table in the collection by name
        /// </summary>
        /// <param name="name">The name of the table to lookup</param>
        /// <returns></returns>
        public Table Table(string name)
        {
            // This returns null for names that refer to columns or formulae.
            return null;
        }

        /// <summary>
        /// Removes an item from the collection by name
        /// </summary>
        /// <param name="obj">The name of the item to remove</param>
        public void Remove(QubeXLObject obj)
        {
        }

        /// <summary>
        /// Returns a formula in the collection by name
        /// </summary>
        /// <param name="name">The name of the formula to lookup</param>
        /// <returns></returns>
        public Formula Formula(string name)
        {
            // Same lookup as LookupFormula, under a shorter name.
            return null;
        }

        /// <summary>
        ///  Enclosing model
        /// </summary>
        public Model Model { get { return null; } }

        /// <summary>
        /// The owning object (normally a Model or Table)
        /// </summary>
        public QubeXLObject Owner { get { return null; } }

    }
}
