using System;
using System.Collections.Generic;
using System.Data;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A class for compositing a datatable of drillhole intervals
    /// </summary>
    public class Compositor
    {
        private String idColumn,posColumn,lenColumn,toColumn,densityColumn,recoveryColumn;
        /// <summary>
        /// Output column specs in the order they are added; callers fill this list through Columns
        /// because there is no setter.
        /// </summary>
        private List<ColumnSpec> outputColumns = new List<ColumnSpec>();
        /// <summary>
        /// Row predicate kept for compositing; null means no filter has been set.
        /// </summary>
        private Func<DataRow, bool> filter;

        public Compositor()
        {
            
        }

        public string IdColumn
        {
            get { return idColumn; }
            set { idColumn = value; }
        }
        public string PositionColumn
        {
            get { return posColumn; }
            set { posColumn = value; }
        }
        public string LengthColumn
        {
            get { return lenColumn; }
            set { lenColumn = value; }
        }
        public string ToColumn
        {
            get { return toColumn; }
            set { toColumn = value; }
        }
        public string DensityColumn
        {
            get { return densityColumn; }
            set { densityColumn = value; }
        }
        public string RecoveryColumn
        {
            get { return recoveryColumn; }
            set { recoveryColumn = value; }
        }

        public List<ColumnSpec> Columns {
            get { return outputColumns;}
        }

        public Func<DataRow,bool> Filter
        {
            get { return filter; }
            set { filter = value; }
        }
        
        /// <summary>
        /// Placeholder body: no compositing happens here yet, so every caller gets null back
        /// whatever table, columns or filter are set.
        /// </summary>
        public DataTable Composite(DataTable dt)
        {
            return null;
        }

        public enum ColumnType
        {
            /// <summary>
            /// Recalculate the grade as mass weighted average over intersected intervals
            /// </summary>
            Grade,

             /// <summary>
            /// Calculate some other value in the row over similarly mass weighted intervals as the grade
            /// Not normally useful but here for completeness
            /// </summary>
            Value,

             /// <summary>
            // Concatenate all records in the interval
            // Not applicable to samples on bench heights
             /// </summary>
            Concatenate,

             /// <summary>
            // Per composite calculation the max of all intervals touching that composite
             /// </summary>
            Max
        }

        /// <summary>
        /// Describes one output column: which source column to read, what to call it and how
        /// intervals are combined into it.
        /// </summary>
        public class ColumnSpec
        {
            String srcColName,newColName;
            ColumnType colType;
            int srcCol,destCol;

            public ColumnSpec()
            {}

            public String ColumnName
            {
                get { return srcColName; }
                set { srcColName = value; }
            }

            public String NewColumnName
            {
                get { return newColName; }
                set { newColName = value; }
            }

            public Compositor.ColumnType ColumnType
            {
                get { return colType; }
                set { colType = value; }
            }

            /// <summary>
            /// Ordinals are set and read through internal methods, not properties, so SQL callers
            /// and other assemblies see only the names and the type.
            /// </summary>
            internal int SourceOrdinal() { return srcCol; }
            internal void SourceOrdinal(int value) { srcCol = value; }
            internal int TargetOrdinal() { return destCol; }
            internal void TargetOrdinal(int value) { destCol = value; }
        }
    }
}
