/*
 * Builds the view models behind a worksheet range picker: RangePickerVM opens a workbook file,
 * wraps each sheet in a WorksheetVM, and then stops the spreadsheet application again. Each
 * WorksheetVM fills a fixed list of RangeVM choices: the used area, an editable Specific range
 * seeded from the same cells, then one entry per resolvable defined name. Callers pick a sheet and
 * a range either as objects or by name. Setting a range name that looks like "A10:A45" but matches
 * no entry rewrites the Specific entry to those cells and selects it. Only Specific entries can
 * change their cells and rename themselves.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using Bentley.General.Excel;
using Bentley.UI.Mvvm;
using Bentley.UI.Vendor.Wpf.Properties;

namespace Bentley.UI.Vendor.Wpf.MSOffice.Excel
{
    /// <summary>
    /// Holds one range choice: a Label for display, a Name that identifies it, and start and end
    /// cells; IsReadOnly is false only for RangeMode.Specific.
    /// </summary>
    public class RangeVM : ViewModelBase
    {
        /// <summary>
        /// Used as the Name of the used-area entry, so this fixed marker is what SelectedRangeName
        /// reports for that choice instead of an address.
        /// </summary>
        public const string UsedRangeIdentifier = "*USEDAREA*";
        private string m_startCell;
        private string m_endCell;

        public string Name { get; private set; }
        public string Label { get; private set; }

        public RangeMode Mode { get; private set; }

        public bool IsReadOnly
        {
            get { return (RangeMode.Specific != Mode); }
        }

        internal RangeVM(string name, string start, string end, RangeMode mode, string label)
        {
            Name = name;
            Label = label;
            m_startCell = start;
            m_endCell = end;
            Mode = mode;
        }

        /// <summary>
        /// Accepts only letters followed by digits: "B12" and "aa7" pass, while "$B$12", "B", "12"
        /// and "A1:B2" fail.
        /// </summary>
        static bool ValidateCell(string cell)
        {
            Regex regEx = new Regex("^[a-zA-Z]+\\d+$", RegexOptions.ECMAScript);
            return regEx.IsMatch(cell);
        }

        public string StartCell
        {
            get { return m_startCell; }
            set
            {
                // Invalid or unchanged text is ignored without error, so the previous cell stays
                // in place.
                if ((value != m_startCell) && ValidateCell(value))
                {
                    m_startCell = value;
                    NotifyOfPropertyChange(() => StartCell);
                    CheckUpdateNameAndLabel();
                }
            }
        }

        public string EndCell
        {
            get { return m_endCell; }
            set
            {
                if (value != m_endCell && ValidateCell(value))
                {
                    m_endCell = value;
                    NotifyOfPropertyChange(() => EndCell);
                    CheckUpdateNameAndLabel();
                }
            }
        }

        /// <summary>
        /// Keeps a Specific entry's Name equal to its address, e.g. "A1" and "D20" give "A1:D20";
        /// Used and Named entries keep their Name, and Label never changes.
        /// </summary>
        private void CheckUpdateNameAndLabel()
        {
            if (Mode == RangeMode.Specific)
            {
                Name = String.Format(CultureInfo.InvariantCulture, "{0}:{1}", m_startCell, m_endCell);
                NotifyOfPropertyChange(() => Name);
            }
        }

        /// <summary>
        /// Returns Label, which WPF shows as the item text when no template or display path is set.
        /// </summary>
        public override string ToString()
        {
            return Label;
        }
    }

    /// <summary>
    /// Wraps one worksheet: its name, the range choices built once in the constructor, and the
    /// selected choice.
    /// </summary>
    public class WorksheetVM : ViewModelBase
    {
        private RangeVM m_selectedRange;

        public string Name { get; private set; }
        public IList<RangeVM> Ranges { get; private set; }

        internal WorksheetVM(ExcelWorksheet ws) 
        {
            Name = ws.Name;
            Ranges = new List<RangeVM>();
            Init(ws);
        }

        public RangeVM SelectedRange
        {
            get { return m_selectedRange; }
            set 
            {
                if (value != m_selectedRange)
                {
                    m_selectedRange = value;
                    NotifyOfPropertyChange(() => SelectedRange);
                }
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Splits at ':' into first and last cell, using the single cell for both when there is no
        /// colon, e.g. "A1:C10" gives A1 and C10, "B5" gives B5 and B5.
        /// </summary>
        private static void ExtractAddress(out string from, out string to, string address)
        {
            var parts = address.Split(new char[] { ':' });
            from = parts[0];
            to = parts.Length > 1 ? parts[1] : from;
        }

        private void Init(ExcelWorksheet ws)
        {
            ExcelRange range = ws.UsedRange;
            string address = range.Address;
            // Dollar signs are stripped so "$A$1:$C$10" becomes "A1:C10", the form ValidateCell
            // accepts and the Specific entry uses as its Name.
            address = address.Replace("$", "");
            string start, end;
            ExtractAddress(out start, out end, address);
            // The list starts with the used-area entry, followed by a Specific entry holding the
            // same cells, so the first two positions are fixed.
            Ranges.Add(new RangeVM(RangeVM.UsedRangeIdentifier, start, end, RangeMode.Used, Resources.ExcelRangePicker_UsedRange));
            Ranges.Add(new RangeVM(address, start, end, RangeMode.Specific, Resources.ExcelRangePicker_SpecificRange));

            IList<string> names = ws.DefinedNames;
            // Each resolvable defined name becomes a read-only Named entry; names that return no
            // range are skipped, and only the first area of a range is kept.
            foreach (string name in names)
            {
                ExcelRange rangeByName = ws.GetRangeByName(name);
                if (rangeByName == null)
                    continue;
                var firstRangeByName = rangeByName.First;
                string adressByName = firstRangeByName.Address;
                adressByName = adressByName.Replace("$", "");
                ExtractAddress(out start, out end, adressByName);
                // A sheet-scoped name such as "Sheet1!Totals" is shown and stored as "Totals"; a
                // name without '!' is kept whole.
                int index = name.IndexOf('!');
                string display = name;
                if (-1 != index)
                    display = name.Substring(index + 1);
                Ranges.Add(new RangeVM(display, start, end, RangeMode.Named, display));
            }

            // The field is set directly, making the used-area entry the default choice.
            m_selectedRange = Ranges.FirstOrDefault();
        }
    }

    /// <summary>
    /// Loads all worksheets once at construction and exposes the chosen sheet and range as objects
    /// and as names for string-based binding.
    /// </summary>
    public class RangePickerVM : ViewModelBase
    {        
        WorksheetVM m_selectedWorksheet;

        public RangePickerVM(string fileName)
        {
            Worksheets = new ObservableCollection<WorksheetVM>();
            Init(fileName);
        }

        public ObservableCollection<WorksheetVM> Worksheets { get; private set; }
        public WorksheetVM SelectedWorksheet
        {
            get { return m_selectedWorksheet; }
            set 
            {
                if (value != m_selectedWorksheet)
                {
                    m_selectedWorksheet = value;
                    NotifyOfPropertyChange(() => SelectedWorksheet);
                }
            }
        }
        
        public string SelectedWorksheetName 
        { 
            get
            { 
                if (SelectedWorksheet == null)
                    return null;
                return SelectedWorksheet.Name;
            }
            set
            {
                // Case-sensitive exact match; an unknown name leaves the current sheet selected.
                var ws = Worksheets.Where(x => x.Name.Equals(value)).FirstOrDefault();
                if (ws != null)
                    m_selectedWorksheet = ws;
            }
        }

        public string SelectedRangeName
        {
            get
            {
                if (SelectedWorksheet == null || SelectedWorksheet.SelectedRange == null)
                    return null;
                return SelectedWorksheet.SelectedRange.Name;
            }
            set 
            {
                RangeVM range;
                if (SelectedWorksheet != null)
                {
                    // First looks for an entry whose Name equals the value, such as a defined name
                    // or the used-area marker.
                    range = SelectedWorksheet.Ranges.Where(x => x.Name.Equals(value)).FirstOrDefault();
                    if (range == null && -1 != value.IndexOf(":", StringComparison.CurrentCulture))
                    {
                        // If we got a value like "A10:A45" then we probably embedded a RangePicker inside UCattribute to supply a better UI experience for users to choose Excel cell-ranges,          
                        // and so the current may not match the UCattribute's XML schema conversion's OnTransform expectations, which expects a Name to match the ExcelRangeSpec's name first; while the 
                        // the specific Address can be found in the ExcelRangeSpec's Address attribute.  So, we do a last pass to ensure the current RangeVM name matches the values supplied before bailing.
                        range = SelectedWorksheet.Ranges.Where(x => x.Mode == RangeMode.Specific).FirstOrDefault();
                        if (range != null)
                        {
                            // For "A10:A45" the Specific entry gets A10 and A45 and renames itself
                            // "A10:A45"; a part failing ValidateCell leaves that cell as it was,
                            // and text after a second ':' is ignored.
                            var address = value.Split(char.Parse(":"));
                            range.StartCell = address[0];
                            range.EndCell = address[1];
                        }
                    }
                    // When nothing matched, the current range selection is kept.
                    if (range != null)
                        SelectedWorksheet.SelectedRange = range;
                }
            }
        }

        void Init(string filename)
        {
            // A missing file leaves Worksheets empty and both selections null, with no error.
            if (!File.Exists(filename))
                return;

            try
            {
                // Each WorksheetVM reads all names and addresses in its constructor, so every
                // workbook read happens here before Stop runs; Stop runs even when Open returns
                // null or throws, and an exception still reaches the caller.
                ExcelApplication.Start();
                ExcelWorkbook workbook = ExcelWorkbook.Open(filename);
                if (workbook == null)
                    return;
                foreach (ExcelWorksheet ws in workbook.Sheets)
                {
                    Worksheets.Add(new WorksheetVM(ws));
                }
                // The first sheet becomes the default selection.
                m_selectedWorksheet = Worksheets.FirstOrDefault();
            }
            finally
            {
                ExcelApplication.Stop();
            }
        }
    }

    /// <summary>
    /// Interaction logic for RangePicker.xaml
    /// </summary>
    public partial class RangePicker : UserControl
    {
        public RangePicker()
        {
            InitializeComponent();
        }
    }
}
