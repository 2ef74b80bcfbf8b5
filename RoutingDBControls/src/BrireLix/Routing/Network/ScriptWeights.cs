using System;
using System.Data;
using Jint;

namespace BrireLix.Routing.Network
{
    /// <summary>
    /// The record filter and weight scripts of a NetworkColumns, run with Jint: each column of the
    /// record stands as a variable of its name, and "length" holds the length of its line. Without a script or
    /// column the first weight is that length and the second is 0.
    /// </summary>
    internal class ScriptWeights
    {
        readonly DataTable table;
        readonly NetworkColumns cols;
        readonly Engine engine = new Engine();

        public ScriptWeights(DataTable table, NetworkColumns cols)
        {
            this.table = table;
            this.cols = cols;
        }

        object Run(string script, DataRow row, float length)
        {
            foreach (DataColumn c in table.Columns)
                if (c.DataType != typeof(Geometry))
                    engine.SetValue(c.ColumnName, row.IsNull(c) ? null : row[c]);
            engine.SetValue("length", length);
            return engine.Evaluate(script).ToObject();
        }

        public bool Include(DataRow row)
        {
            return string.IsNullOrWhiteSpace(cols.FilterScript) || Convert.ToBoolean(Run(cols.FilterScript, row, 0));
        }

        float Weight(bool useScript, string script, int column, DataRow row, float length, float otherwise)
        {
            if (useScript && !string.IsNullOrWhiteSpace(script))
                return Convert.ToSingle(Run(script, row, length));
            if (column >= 0 && column < table.Columns.Count && !row.IsNull(column))
                return Convert.ToSingle(row[column]);
            return otherwise;
        }

        public float First(DataRow row, float length) => Weight(cols.FirstWeightUseScript, cols.FirstWeightScript, cols.FirstWeight, row, length, length);

        public float Second(DataRow row, float length) => Weight(cols.SecondWeightUseScript, cols.SecondWeightScript, cols.SecondWeight, row, length, 0f);
    }
}
