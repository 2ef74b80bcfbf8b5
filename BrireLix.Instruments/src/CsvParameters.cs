/*
 * Maps the public properties of an object type to columns of the CsvFile it owns, and copies
 * values between a CSV row and an object. Initialize lists one entry per property with no column.
 * Prepare then resolves each entry's column index and property accessors against the currently
 * open table, and only after that do SetFromCsv and SetCsv move data. Entries that found no column
 * or property are skipped. ToXml and FromXml store the mapping together with the file's header and
 * blank-line options.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Collections;

namespace BrireLix.Instruments
{
    /// <summary>
    /// One property-to-column mapping. Prepare fills the internal accessors and property type, and
    /// a null accessor means the entry is not applied.
    /// </summary>
    public class CsvParameter
    {
        string _Property;
        string _ColumnName;
        int _ColumnIndex;
        bool _IsDms;
        internal MethodInfo getter;
        internal MethodInfo setter;
        internal Type propertyType;
        public CsvParameter()
        {
        }

        public string Property
        {
            get { return _Property; }
            set { _Property = value; }
        }

        public string ColumnName
        {
            get { return _ColumnName; }
            set { _ColumnName = value; }
        }

        /// <summary>
        /// Index in the current table, or -1 when ColumnName was not found.
        /// </summary>
        public int ColumnIndex
        {
            get { return _ColumnIndex; }
            set { _ColumnIndex = value; }
        }

        /// <summary>
        /// True when the column holds angles as D.MMSS text, which is converted through
        /// AngleConversion.
        /// </summary>
        public bool IsDms
        {
            get { return _IsDms; }
            set { _IsDms = value; }
        }
    }

    public class CsvParameters : IList<CsvParameter>
    {
        List<CsvParameter> _CsvParameters = new List<CsvParameter>();
        /// <summary>
        /// Fixes the decimal point to a dot for parsing and formatting numbers, whatever the
        /// current culture is.
        /// </summary>
        System.Globalization.NumberFormatInfo nf = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "." };
        private CsvFile _file = new CsvFile();
        public CsvParameters()
        {

        }

        public CsvParameters(Type type)
        {
            Initialize(type);
        }

        public CsvFile CsvFile
        {
            get
            {
                return _file;
            }
        }

        /// <summary>
        /// Replaces all entries with one per public property of type, each without a column name.
        /// </summary>
        public void Initialize(Type type)
        {
            _CsvParameters.Clear();
            foreach (PropertyInfo pi in type.GetProperties())
            {
                _CsvParameters.Add(new CsvParameter() { Property = pi.Name });
            }
        }

        /// <summary>
        /// Call this after the first row is read, so the table holds the file's columns. An entry
        /// whose column or property is missing gets null accessors. A property without a public
        /// setter gets a null setter and is never filled.
        /// </summary>
        public void Prepare(Type type)
        {
            foreach (CsvParameter param in _CsvParameters)
            {
                param.ColumnIndex = this.CsvFile.DataTable.Columns.IndexOf(param.ColumnName);
                if (param.ColumnIndex == -1)
                {
                    param.getter = null;
                    param.setter = null;
                }
                else
                {
                    PropertyInfo pi = type.GetProperty(param.Property);
                    if (pi == null)
                    {
                        param.getter = null;
                        param.setter = null;
                    }
                    else
                    {
                        param.getter = pi.GetGetMethod();
                        param.setter = pi.GetSetMethod();
                        param.propertyType = pi.PropertyType;
                    }
                }
            }
        }

        /// <summary>
        /// Reads each mapped cell of CurrentRow and converts it to the property's type before
        /// calling the setter.
        /// </summary>
        public void SetFromCsv(object obj)
        {
            object[] args = new object[1];
            foreach (CsvParameter param in _CsvParameters)
            {
                if (param.setter != null)
                {
                    if (param.IsDms)
                    {
                        // A column typed as numbers holds 45.3 for "45.3000"; the minute and second
                        // digits are written out again before the DMS text is read.
                        object cell = _file.CurrentRow[param.ColumnIndex];
                        args[0] = AngleConversion.ParseDms(cell is double d ? d.ToString("0.0000######", nf) : cell.ToString());
                    }
                    else
                    {
                        object arg = _file.CurrentRow[param.ColumnIndex];
                        // For double?, a null value, blank text or the text NaN gives null. An
                        // empty cell holds DBNull, whose text is empty, so it also gives null.
                        if (param.propertyType == typeof(double?))
                        {
                            if (arg == null)
                                arg = null;
                            else if (arg.ToString().Trim() == string.Empty)
                                arg = null;
                            else if (arg.ToString().Trim() == "NaN")
                                arg = null;
                            else
                                arg = Convert.ToDouble(arg, nf);
                            args[0] = arg;
                        }
                        else if (param.propertyType == typeof(string))
                        {
                            if (arg == null)
                                arg = string.Empty;
                            args[0] = arg.ToString();
                        }
                        else if (param.propertyType == typeof(double))
                        {
                            if (arg == null || arg.ToString() == string.Empty)
                                arg = 0;
                            else
                                arg = Convert.ToDouble(arg, nf);
                            args[0] = arg;
                        }
                        else
                        {
                            args[0] = Convert.ChangeType(arg, param.propertyType);
                        }
                    }
                    param.setter.Invoke(obj, args);
                }
            }
        }

        /// <summary>
        /// Copies each mapped property into CurrentRow. A DMS property must hold a double or
        /// double?, because its value is cast to double? and written as D.MMSS text.
        /// </summary>
        public void SetCsv(object obj)
        {
            object[] args = new object[] { };
            foreach (CsvParameter param in _CsvParameters)
            {
                if (param.getter != null)
                {
                    if (param.IsDms)
                    {
                        _file.CurrentRow[param.ColumnIndex] = AngleConversion.FormatDms((double?)param.getter.Invoke(obj, args));
                    }
                    else
                    {
                        _file.CurrentRow[param.ColumnIndex] = param.getter.Invoke(obj, args);
                    }
                }
            }
        }


        #region IList<CsvParameter> Members

        /// <summary>
        /// These list members pass straight through to the inner list.
        /// </summary>
        public int IndexOf(CsvParameter item)
        {
            return _CsvParameters.IndexOf(item);
        }

        public void Insert(int index, CsvParameter item)
        {
            _CsvParameters.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _CsvParameters.RemoveAt(index);
        }

        public CsvParameter this[int index]
        {
            get
            {
                return _CsvParameters[index];
            }
            set
            {
                _CsvParameters[index] = value;
            }
        }

        #endregion

        #region ICollection<CsvParameter> Members

        public void Add(CsvParameter item)
        {
            _CsvParameters.Add(item);
        }

        public void Clear()
        {
            _CsvParameters.Clear();
        }

        public bool Contains(CsvParameter item)
        {
            return _CsvParameters.Contains(item);
        }

        public void CopyTo(CsvParameter[] array, int arrayIndex)
        {
            _CsvParameters.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _CsvParameters.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(CsvParameter item)
        {
            return _CsvParameters.Remove(item);
        }

        #endregion

        #region IEnumerable<CsvParameter> Members

        public IEnumerator<CsvParameter> GetEnumerator()
        {
            return _CsvParameters.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _CsvParameters.GetEnumerator();
        }

        #endregion

        #region StorageHelper

        /// <summary>
        /// Writes HasHeader and AllowBlankLines as True or False, then one element per entry with
        /// its column, property and DMS flag.
        /// </summary>
        public void ToXml(XmlWriter xw)
        {
            xw.WriteStartElement("CsvParameters");
            xw.WriteAttributeString("HasHeader", _file.HasHeader.ToString());
            xw.WriteAttributeString("AllowBlankLines", _file.AllowBlankLines.ToString());
            foreach (CsvParameter param in _CsvParameters)
            {
                xw.WriteStartElement("CsvParameter");
                xw.WriteAttributeString("ColumnName", param.ColumnName);
                xw.WriteAttributeString("Property", param.Property);
                xw.WriteAttributeString("IsDms", param.IsDms.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }

        /// <summary>
        /// A missing attribute reads as an empty string, which the callers treat as false.
        /// </summary>
        static string GetAttribute(XmlNode xn, string attrName)
        {
            XmlNode xa = xn.Attributes.GetNamedItem(attrName);
            if (xa == null)
                return string.Empty;
            else
                return xa.Value;
        }

        /// <summary>
        /// The file is closed first because HasHeader throws while a table is open. Flags compare
        /// case-insensitively with true, so the True written by ToXml reads back. The entries are
        /// replaced and stay unprepared until Prepare runs.
        /// </summary>
        public void FromXml(XmlNode xn)
        {
            _CsvParameters.Clear();
            _file.Close();
            _file.HasHeader = GetAttribute(xn, "HasHeader").ToLower() == "true";
            _file.AllowBlankLines = GetAttribute(xn, "AllowBlankLines").ToLower() == "true";
            foreach (XmlNode xn2 in xn.SelectNodes("CsvParameter"))
            {
                CsvParameter param = new CsvParameter();
                param.ColumnName = GetAttribute(xn2, "ColumnName");
                param.Property = GetAttribute(xn2, "Property");
                param.IsDms = GetAttribute(xn2, "IsDms").ToLower() == "true";
                _CsvParameters.Add(param);
            }
        }
        #endregion
    }
}
