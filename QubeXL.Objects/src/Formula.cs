using System;

namespace QubeXL.Objects
{
    /// <summary>
    /// Represents a file-level formula
    /// </summary>
    public class Formula
    {
        /// <summary>
        /// Executes the formula
        /// </summary>
        public void Calculate()
        {
        }

        /// <summary>
        /// True if the formula has been modified and needs to be re-compiled
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// Determines if the Item can be modified
        /// </summary>
        public bool DocumentationReadOnly { get; }

        /// <summary>
        /// Documentation (rtf) relating to the item
        /// </summary>
        public string DocumentationRtf { get; set; }

        /// <summary>
        /// Any exception generated during formula execution
        /// </summary>
        public Exception FormulaError { get; }

        /// <summary>
        /// The fully qualified name of the formula's parent
        /// </summary>
        public string FullParentName { get; }

        /// <summary>
        /// The formula's index within the model
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// The formula's name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// A reference to the formula's scope, either a model or a table
        /// </summary>
        public Table Parent { get; }

        /// <summary>
        /// Determines if the formula can be modified
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// The result of the formula execution
        /// </summary>
        public object Value { get; }
    }
}
