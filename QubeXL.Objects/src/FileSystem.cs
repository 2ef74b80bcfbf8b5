using System;
using System.Collections.Generic;

namespace QubeXL.Objects
{
    /// <summary>
    /// Provides limited access to Excel for loading and saving data
    /// </summary>
    public class FileSystem
    {
        /// <summary>
        /// Determines if the file is saved in a format that can be loaded
        /// </summary>
        /// <param name="fileName">The file name</param>
        /// <returns>True the files exists in a readable format, otherwise False</returns>
        public bool Exists(string fileName)
        {
            // False covers both a missing file and one in a format that cannot be read, so a false
            // result does not prove the file is absent.
            return false;
        }

        /// <summary>
        /// Delete the specified file
        /// </summary>
        /// <param name="fileName">The file name</param>
        public void Delete(string fileName)
        {
        }

        /// <summary>
        /// Open an existing workbool
        /// </summary>
        /// <param name="fileName">The file name</param>
        /// <returns></returns>
        public WorkBook OpenWorkBook(string fileName)
        {
            // Callers should check for null before touching Sheets or Range on the result.
            return null;
        }

        /// <summary>
        /// Create a new unnamed workbook
        /// </summary>
        /// <returns>A new workbook</returns>
        public WorkBook CreateWorkBook()
        {
            // The new workbook has no file name until Save is called with one.
            return null;
        }

        /// <summary>
        /// QubeXL representation of a workbook
        /// </summary>
        public class WorkBook
        {
            /// <summary>
            /// Save the workbook to file
            /// </summary>
            /// <param name="fileName"></param>
            public void Save(string fileName)
            {
            }

            /// <summary>
            /// Returns the worksheets in the workbook
            /// </summary>
            public SheetCollection Sheets { get { return null; } }

            /// <summary>
            /// Adds a new worksheet at the end of the collection
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public Sheet AddSheet(string name)
            {
                // Sheet names must be unique within a workbook, as InsertSheet documents, so
                // adding a duplicate name is not expected to succeed quietly.
                return null;
            }

            /// <summary>
            /// Inserts a new worksheet into the collection
            /// </summary>
            /// <param name="index">The position the insert</param>
            /// <param name="name">A unique name for the worksheet</param>
            /// <returns>The new worksheet</returns>
            public Sheet InsertSheet(int index, string name)
            {
                // The index is the position the new sheet takes, and sheets at or after it shift
                // one place to the right.
                return null;
            }

            /// <summary>
            /// Returns elements within the workbook as a range object
            /// </summary>
            /// <param name="reference">The range reference</param>
            /// <returns>A worksheet range object</returns>
            public Range Range(string reference)
            {
                // A range may be non-contiguous, so RowCount times ColumnCount need not equal the
                // number of cells it holds.
                return null;
            }
        }

        /// <summary>
        /// QubeXL representation of a worksheet
        /// </summary>
        public class Sheet
        {
            /// <summary>
            /// The name of the worksheet
            /// </summary>
            public string Name { get { return null; } set { } }
            /// <summary>
            /// Returns a range representing all values within the worksheet
            /// </summary>
            /// <returns></returns>
            public Range GetUsedRange()
            {
                // The used range covers only cells holding values, so its top-left cell need not
                // be the sheet's first cell.
                return null;
            }
        }

        /// <summary>
        /// Represents a collection of worksheets
        /// </summary>
        public class SheetCollection
        {
            /// <summary>
            /// Returns a worksheet by index
            /// </summary>
            /// <param name="index">The index of the worksheet (0 based)</param>
            /// <returns></returns>
            public Sheet this[int index] { get { return null; } }

            /// <summary>
            /// Returns a worksheet by name
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public Sheet this[string name] { get { return null; } }

            /// <summary>
            /// Total number of worksheets
            /// </summary>
            public int Count { get { return 0; } }

            /// <summary>
            /// Returns a generic list of worksheets
            /// </summary>
            /// <returns></returns>
            public IEnumerable<Sheet> Items() { return null; }

            /// <summary>
            /// Provides an IEnumerable
            /// </summary>
            /// <returns></returns>
            public IEnumerator<Sheet> GetEnumerator()
            {
                // A foreach over SheetCollection binds to this method by pattern. A null
                // enumerator makes that loop throw NullReferenceException rather than run zero
                // times.
                return null;
            }

            /// <summary>
            /// Determines if a worksheet exists by name
            /// </summary>
            /// <param name="name">The name of the workshet</param>
            /// <returns>True if the collection contains a a worksheet by that name, otherwise False</returns>
            public bool Contains(string name)
            {
                // Check Contains before using the string indexer, which returns null for a name it
                // does not hold.
                return false;
            }
        }

        /// <summary>
        /// Represents an elements of a worksheet range
        /// </summary>
        /// <remarks>This may not use contiguous cell references</remarks>
        public class Range
        {
            /// <summary>
            /// Clears all cell values
            /// </summary>
            public void Clear()
            {
            }

            /// <summary>
            /// Clears all contents
            /// </summary>
            public void ClearContents()
            {
            }

            /// <summary>
            /// Returns the total number of rows in the range
            /// </summary>
            public int RowCount { get { return 0; } }

            /// <summary>
            /// Returns the total number of columns in the range
            /// </summary>
            public int ColumnCount { get { return 0; } }

            /// <summary>
            /// Returns the right most column number in the range
            /// </summary>
            public int RightColumnIndex { get { return 0; } }

            /// <summary>
            /// Returns the left most column number in the range
            /// </summary>
            public int LeftColumnIndex { get { return 0; } }

            /// <summary>
            /// Returns a range that is the intersection between two ranges
            /// </summary>
            /// <param name="rhs">The right hand operand</param>
            /// <returns>The sub range or false</returns>
            public Range Intersect(Range rhs)
            {
                // The result is typed Range, so "false" in the summary can only surface as null.
                // Callers must test for null when the ranges do not overlap.
                return null;
            }

            /// <summary>
            /// Returns the value of a cell
            /// </summary>
            /// <param name="row">The row offset</param>
            /// <param name="col">The column offset</param>
            /// <returns>The item value</returns>
            /// <remarks>rows and column indexes are zero based, therefore [0,0] returns the value of the top left cell</remarks>
            public object GetValue(int row, int col)
            {
                // Offsets are relative to the range's own top-left cell, not to the sheet. In a
                // range starting at sheet row 5, row 0 here is sheet row 5.
                return null;
            }

            /// <summary>
            /// Sets the value of a cell
            /// </summary>
            /// <param name="row">The row offset</param>
            /// <param name="col">The column offset</param>
            /// <param name="value">The value to set, any valid type</param>
            /// <remarks>rows and column indexes are zero based, therefore [0,0] sets the value of the top left cell</remarks>
            public void SetValue(int row, int col, object value)
            {
            }
        }
    }
}
