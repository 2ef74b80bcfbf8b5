/*
 * Holds one spreadsheet row as name/value pairs, plus separate arrays for key values and ignored
 * columns, and is handed to ExcelRowFilterDelegate. Values can be read by position or by name. A
 * name lookup is a linear search that throws when the name is absent. SetRowValue replaces a value
 * but keeps that slot's name.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.Tabular
{
    public class ExcelRowItem
    {
        private KeyValuePair<string, object>[] rowValues;
        private object[] keyValues;
        private KeyValuePair<string, object>[] ignoreValues;
        /// <summary>
        /// IgnoreValues stays null with this constructor.
        /// </summary>
        public ExcelRowItem(KeyValuePair<string, object>[] rowValues, object[] keyValues)
        {
            this.rowValues = rowValues;
            this.keyValues = keyValues;
        }

        /// <summary>
        /// Every slot starts as a pair with a null name and a null value until it is filled.
        /// </summary>
        public ExcelRowItem(int columnCount, int keyCount, int ignoreCount)
        {
            rowValues = new KeyValuePair<string, object>[columnCount];
            keyValues = new object[keyCount];
            ignoreValues = new KeyValuePair<string, object>[ignoreCount];
        }

        /// <summary>
        /// Only rowValues is allocated; KeyValues and IgnoreValues stay null.
        /// </summary>
        public ExcelRowItem(int columnCount)
        {
            rowValues = new KeyValuePair<string, object>[columnCount];

        }

        public KeyValuePair<string, object>[] RowValues
        {
            get { return rowValues; }
        }

        public object[] KeyValues
        {
            get { return keyValues; }
        }

        public KeyValuePair<string, object>[] IgnoreValues
        {
            get { return ignoreValues; }
        }

        public void SetRowValue(int index, object value)
        {
            // KeyValuePair is immutable, so the pair is rebuilt with its old key. On a slot that
            // was never filled, the key stays null.
            rowValues[index] = new KeyValuePair<string, object>(rowValues[index].Key, value);
        }

        public Object GetRowValue(int index)
        {
            return rowValues[index].Value;
        }

        public Object GetRowValue(string name)
        {

            // The comparison is ordinal and case-sensitive, and the first matching name wins over
            // duplicates.
            foreach (var kp in rowValues)
            {
                if (kp.Key == name)
                {
                    return kp.Value;
                }

            }

            throw new Exception("Column " + name + " is not present in the target table");
        }

        public Object GetIgnoreValue(int index)
        {
            return ignoreValues[index].Value;
        }

        public Object GetIgnoreValue(string name)
        {
            foreach (var kp in ignoreValues)
            {
                if (kp.Key == name)
                {
                    return kp.Value;
                }

            }

            throw new Exception("Column " + name + " is not present in ignore values");
        }

        public void SetKeyValue(int index, object value)
        {
            keyValues[index] = value;
        }
    }
}
