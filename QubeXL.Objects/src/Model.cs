using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace QubeXL.Objects
{
    /// <summary>
    /// Represents a QubeXL model
    /// </summary>
    public class Model
    {
        /// <summary>
        /// All objects (tables, columns, formulae) in the model as an enumerable list
        /// </summary>
        public IEnumerable<QubeXLObject> AllObjects(IEnumerable<QubeXLObject> list = null)
        {
            // The optional list argument allows a caller to supply a starting set. Null means
            // start from the model itself.
            yield break;
        }

        /// <summary>
        /// Calculates all formulae and table columns in the correct order
        /// </summary>
        public void Calculate()
        {
        }

        /// <summary>
        /// Removes all objects from the model
        /// </summary>
        /// <remarks>Only the model itself remains untouched</remarks>
        public void Clear()
        {
        }

        /// <summary>
        /// Remove logged messages
        /// </summary>
        public void ClearLog()
        {
        }

        /// <summary>
        /// Removes a model object (table, forumla or column)
        /// </summary>
        /// <param name="obj">The object to remove</param>
        public void RemoveObject(QubeXLObject obj)
        {
        }

        /// <summary>
        /// Renames a model object (table, forumla or column)
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="newName"></param>
        public void RenameObject(QubeXLObject obj, string newName)
        {
        }

        /// <summary>
        /// Any annotated properties
        /// </summary>
        public Annotations Annotations { get; set; }

        /// <summary>
        /// All calculated columns (includes columns in a model's tables)
        /// </summary>
        public IEnumerable<Column> CalculatedColumns { get; }

        /// <summary>
        /// Order of calculation depending on formula/column dependencies
        /// </summary>
        public IList<IDependencyItem> CalculationList { get; }

        /// <summary>
        /// All columns in the model's tables
        /// </summary>
        public IEnumerable<Column> Columns { get; }

        /// <summary>
        /// The name of the model's author
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        /// Date the author created the model
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// The folder of the model file
        /// </summary>
        public string FileFolder { get; }

        /// <summary>
        /// The model file name including path
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Any model-level formulae
        /// </summary>
        public IEnumerable<Formula> Formulae { get; }

        /// <summary>
        /// The fully qualified name of the model
        /// </summary>
        public string FullParentName { get; }

        /// <summary>
        /// The name of the model
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Helper function for object lookup
        /// </summary>
        public ObjectCollection Objects { get; }

        /// <summary>
        /// The script code for a script model
        /// </summary>
        public string ScriptCode { get; set; }

        /// <summary>
        /// Any model-level tables
        /// </summary>
        public IEnumerable<Table> Tables { get; }

        /// <summary>
        /// The model version
        /// </summary>
        public string Version { get; }

    }
}
