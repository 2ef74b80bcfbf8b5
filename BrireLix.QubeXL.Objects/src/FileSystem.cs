/*
 * Wraps the DevExpress spreadsheet workbook, worksheets and cell ranges in small classes, and
 * opens, creates, checks and deletes spreadsheet files. WorkBook owns the library workbook and one
 * SheetCollection over it; Sheet and Range objects are created fresh on each access and hold only
 * a library object. A range reference may name its sheet by position as $n!ref, and
 * MapRangeReference turns that into the sheet's name before the workbook resolves it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace BrireLix.QubeXL.Objects
{
    public class FileSystem
    {
        /// <summary>
        /// Loads the file into a new library workbook; nothing here catches load errors.
        /// </summary>
        public WorkBook OpenWorkBook(string fileName)
        {
            DevExpress.Spreadsheet.Workbook doc = new DevExpress.Spreadsheet.Workbook();
            doc.LoadDocument(fileName);

            return new WorkBook(doc);
        }

        public WorkBook CreateWorkBook()
        {
            return new WorkBook(new DevExpress.Spreadsheet.Workbook());
        }

        public bool Exists(string fileName)
        {
            return File.Exists(fileName);
        }

        public void Delete(string fileName)
        {
            File.Delete(fileName);
        }

        /// <summary>
        /// A thin view over one library cell range that holds no state of its own.
        /// </summary>
        public class Range
        {
            private DevExpress.Spreadsheet.CellRange _range;

            internal Range(DevExpress.Spreadsheet.CellRange range)
            {
                _range = range;
            }

            public void Clear()
            {
                DevExpress.Spreadsheet.RangeExtensions.Clear(_range);
            }

            public void ClearContents()
            {
                DevExpress.Spreadsheet.RangeExtensions.ClearContents(_range);
            }

            public int RowCount
            {
                get
                {
                    return _range.RowCount;
                }
            }

            public int ColumnCount
            {
                get
                {
                    return _range.ColumnCount;
                }
            }

            public int RightColumnIndex
            {
                get
                {
                    return _range.RightColumnIndex;
                }
            }

            public int LeftColumnIndex
            {
                get
                {
                    return _range.LeftColumnIndex;
                }
            }

            public Range Intersect(Range rhs)
            {
                return new Range(_range.Intersect(rhs._range));
            }

            /// <summary>
            /// Converts the cell's library value to a plain .NET object through ToObject.
            /// </summary>
            public object GetValue(int row, int col)
            {
                return _range[row, col].Value.ToObject();
            }

            public void SetValue(int row, int col, object value)
            {
                _range[row, col].SetValue(value);
            }
        }

        public class Sheet
        {
            private DevExpress.Spreadsheet.Worksheet _sheet;

            internal Sheet(DevExpress.Spreadsheet.Worksheet sheet)
            {
                _sheet = sheet;
            }

            public string Name
            {
                get
                {
                    return _sheet.Name;
                }

                set
                {
                    _sheet.Name = value;
                }
            }

            public Range GetUsedRange()
            {
                return new Range(_sheet.GetUsedRange());
            }
        }

        public class SheetCollection : IReadOnlyList<Sheet>
        {
            private DevExpress.Spreadsheet.Workbook _wb;

            internal SheetCollection(DevExpress.Spreadsheet.Workbook wb)
            {
                _wb = wb;
            }

            /// <summary>
            /// Each access wraps the worksheet in a new Sheet, so two reads of one index give
            /// different objects over the same sheet.
            /// </summary>
            public Sheet this[int index]
            {
                get
                {
                    return new Sheet(((DevExpress.Office.ISimpleCollection<DevExpress.Spreadsheet.Worksheet>)_wb.Worksheets)[index]);
                }
            }

            public Sheet this[string name]
            {
                get
                {
                    return new Sheet(_wb.Worksheets[name]);
                }
            }

            /// <summary>
            /// Reads the count through the non-generic ICollection view of the library's worksheet
            /// list.
            /// </summary>
            public int Count
            {
                get
                {
                    return ((ICollection)_wb.Worksheets).Count;
                }
            }

            /// <summary>
            /// Yields the sheets by position and rereads Count on each step, so sheets added during
            /// enumeration are included.
            /// </summary>
            public IEnumerable<Sheet> Items()
            {
                for (int i = 0; i < Count; ++i)
                {
                    yield return this[i];
                }
            }

            public IEnumerator<Sheet> GetEnumerator()
            {
                return Items().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return Items().GetEnumerator();
            }

            public bool Contains(string name)
            {
                return _wb.Worksheets.Contains(name);
            }
        }

        public class WorkBook
        {
            private DevExpress.Spreadsheet.Workbook _wb;

            private SheetCollection _sheetCollection;

            /// <summary>
            /// The sheet collection is built once here and shares the same library workbook.
            /// </summary>
            internal WorkBook(DevExpress.Spreadsheet.Workbook sheet)
            {
                _wb = sheet;
                _sheetCollection = new SheetCollection(sheet);
            }

            public void Save(string fileName)
            {
                _wb.SaveDocument(fileName);
            }

            public SheetCollection Sheets
            {
                get
                {
                    return _sheetCollection;
                }
            }

            /// <summary>
            /// Adds a worksheet through the library and wraps it; the library decides what happens
            /// with a duplicate name.
            /// </summary>
            public Sheet AddSheet(string name)
            {
                return new Sheet(_wb.Worksheets.Add(name));
            }

            public Sheet InsertSheet(int index, string name)
            {
                 return new Sheet(_wb.Worksheets.Insert(index, name));
            }

            /// <summary>
            /// Maps a positional sheet prefix to a name first, then asks the library workbook for
            /// the range.
            /// </summary>
            public Range Range(string reference)
            {
                return new Range(_wb.Range[MapRangeReference(reference)]);
            }

            /// <summary>
            /// Only a reference with exactly one '!', whose sheet part is $ followed by an integer,
            /// is rewritten; everything else comes back unchanged. With sheets Data and Calc, $0!A1
            /// gives Data!A1, and $-1!B2 counts from the end, 2 + -1 = 1, giving Calc!B2.
            /// </summary>
            public string MapRangeReference(string reference)
            {
                string input = reference;
                string[] parts = input.Split(new char[] { '!' });

                if (parts.Length == 2)
                {
                    // An empty sheet part, as in !A1, throws here because its first character is
                    // read.
                    if (parts[0][0] == '$')
                    {
                        int index;

                        if (Int32.TryParse(parts[0].Substring(1), out index))
                        {
                            if (index >= 0)
                            {
                                // An index past the last sheet, such as $5 with two sheets, falls
                                // through and returns the input unchanged.
                                if (index < _sheetCollection.Count)
                                {
                                    ValidateSheet(index, input);

                                    return _sheetCollection[index].Name + "!" + parts[1];
                                }
                            }
                            else
                            {
                                // A negative index counts back from the end; one that reaches
                                // before the first sheet, such as $-3 with two sheets, also
                                // returns the input.
                                index = _sheetCollection.Count + index;

                                if (index >= 0)
                                {
                                    ValidateSheet(index, input);

                                    return _sheetCollection[index].Name + "!" + parts[1];
                                }
                            }
                        }
                        else
                        {
                            return input;
                        }
                    }
                    else
                    {
                        return input;
                    }
                }
                else
                {
                    return input;
                }

                return input;
            }

            /// <summary>
            /// Rejects a resolved sheet name that contains [ or ], because the name is joined into
            /// the reference as it is, without quoting.
            /// </summary>
            private void ValidateSheet(int index, string input)
            {
                if (_sheetCollection[index].Name.Contains("[") || _sheetCollection[index].Name.Contains("]"))
                {
                    throw new System.Exception("Reference '" + input + "' has a sheet name '" + _sheetCollection[index].Name + "' that contains square brackets.");
                }
            }
        }
    }
}
