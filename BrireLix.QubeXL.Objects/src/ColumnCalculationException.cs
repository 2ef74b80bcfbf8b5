/*
 * Wraps a column calculation failure with its inner exception and the row it happened on.
 */
using System;

namespace BrireLix.QubeXL.Objects
{
    public class ColumnCalculationException : Exception
    {
        private int m_rowIndex;

        /// <summary>
        /// A row of -1 means no row was given.
        /// </summary>
        public ColumnCalculationException(string msg, Exception inner, int row = -1) : base(msg, inner)
        {
            m_rowIndex = row;
        }

        public int RowIndex
        {
            get
            {
                return m_rowIndex;
            }
        }
    }
}
