// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel): Excel does not run here. The application holds
// its workbooks in memory; a sheet is a dictionary of cell values; nothing is drawn, filtered or calculated.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public partial class Application
    {
        public Application() { Workbooks = new Workbooks(this); }
        public Workbooks Workbooks { get; }
        public Workbook ActiveWorkbook { get; internal set; }
        public dynamic ActiveSheet => ActiveWorkbook?.ActiveSheet;
        /// <summary>The selected range (set by Range.Select).</summary>
        public object Selection { get; set; }
        public object StatusBar { get; set; }
        public string Version => "16.0";
        /// <summary>The cell range of the worksheet function being calculated (set by the host).</summary>
        public dynamic Caller { get; set; }
        /// <summary>Only remembered: nothing is calculated here.</summary>
        public XlCalculation Calculation { get; set; } = XlCalculation.xlCalculationAutomatic;
    }

    public enum XlCalculation { xlCalculationAutomatic = -4105, xlCalculationManual = -4135, xlCalculationSemiautomatic = 2 }

    public delegate void WorkbookEvents_SheetChangeEventHandler(object Sh, Range Target);

    public class Workbooks : IEnumerable
    {
        private readonly Application _app;
        private readonly List<Workbook> _books = new List<Workbook>();
        internal Workbooks(Application app) { _app = app; }

        public Workbook Add(object Template = null)
        {
            var wb = new Workbook(_app, "Book" + (_books.Count + 1));
            _books.Add(wb);
            wb.Activate();
            _app.OnNewWorkbook(wb);
            return wb;
        }

        internal void Remove(Workbook wb)
        {
            _books.Remove(wb);
            if (_app.ActiveWorkbook == wb) _app.ActiveWorkbook = _books.Count > 0 ? _books[_books.Count - 1] : null;
        }
        public int Count => _books.Count;
        public Workbook this[object index] => index is string s ? _books.Find(b => b.Name == s) : _books[System.Convert.ToInt32(index) - 1];
        public IEnumerator GetEnumerator() => _books.GetEnumerator();
    }

    public class Workbook
    {
        internal Workbook(Application app, string name)
        {
            Application = app;
            Name = name;
            Worksheets = new Sheets(this);
            Worksheets.Add();
        }

        public Application Application { get; }
        public string Name { get; set; }
        /// <summary>The folder the workbook was saved in ("" until saved; nothing is saved here).</summary>
        public string Path { get; set; } = "";
        public Sheets Worksheets { get; }
        public Sheets Sheets => Worksheets;
        public object ActiveSheet { get; internal set; }
        public Microsoft.Office.Core.CustomXMLParts CustomXMLParts { get; } = new Microsoft.Office.Core.CustomXMLParts();

        public string FullName => Path.Length == 0 ? Name : System.IO.Path.Combine(Path, Name);
        public bool IsAddin { get; set; }
        public Microsoft.Vbe.Interop.VBProject VBProject { get; } = new Microsoft.Vbe.Interop.VBProject();

        public void Activate()
        {
            var old = Application.ActiveWorkbook;
            Application.ActiveWorkbook = this;
            Application.OnActivate(old, this);
        }

        /// <summary>Raised after cells of one of the workbook's sheets are given values (Range.Value2/Value).</summary>
        public event WorkbookEvents_SheetChangeEventHandler SheetChange;
        internal void OnSheetChange(Worksheet sheet, Range target) => SheetChange?.Invoke(sheet, target);
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook _book;
        private readonly List<Worksheet> _sheets = new List<Worksheet>();
        internal Sheets(Workbook book) { _book = book; }

        public object Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            var ws = new Worksheet(_book, "Sheet" + (_sheets.Count + 1));
            _sheets.Add(ws);
            _book.ActiveSheet = ws;
            return ws;
        }

        public int Count => _sheets.Count;
        public object this[object index] => index is string s ? _sheets.Find(w => w.Name == s) : _sheets[System.Convert.ToInt32(index) - 1];
        public IEnumerator GetEnumerator() => _sheets.GetEnumerator();
    }
}
