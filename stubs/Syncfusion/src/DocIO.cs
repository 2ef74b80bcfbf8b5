// Stand-in for Syncfusion DocIO (not served): a Word document with mail merge, handing on to
// DocumentFormat.OpenXml for reading and writing .docx. Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Syncfusion.DocIO
{
    /// <summary>Doc is written as .docx too: the binary Word format has no served writer.</summary>
    public enum FormatType { Doc, Docx, Rtf, Automatic }
}

namespace Syncfusion.DocIO.DLS
{
    using Syncfusion.DocIO;

    public enum FieldType { FieldMergeField }

    public class WordDocument : IDisposable
    {
        internal MemoryStream Data = new MemoryStream();
        internal WordprocessingDocument Doc;
        public MailMerge MailMerge { get; }

        public WordDocument()
        {
            using (var d = WordprocessingDocument.Create(Data, WordprocessingDocumentType.Document, true))
                d.AddMainDocumentPart().Document = new W.Document(new W.Body());
            Open();
            MailMerge = new MailMerge(this);
        }

        /// <summary>
        /// Unlike DocIO, which detects Doc, Docx, RTF and other formats in the stream it is given,
        /// this stub opens only a .docx package, so other content makes WordprocessingDocument.Open
        /// throw.
        /// </summary>
        public WordDocument(Stream stream)
        {
            stream.CopyTo(Data);
            Open();
            MailMerge = new MailMerge(this);
        }

        public WordDocument(string fileName) : this(new MemoryStream(File.ReadAllBytes(fileName))) { }

        void Open() { Data.Position = 0; Doc = WordprocessingDocument.Open(Data, true); }

        internal W.Body Body { get { return Doc.MainDocumentPart.Document.Body; } }

        /// <summary>
        /// Unlike DocIO, which appends a new section, this stub returns a view over the one
        /// existing body, so the paragraphs and margins of every added section land in the same
        /// section.
        /// </summary>
        public WSection AddSection() { return new WSection(this); }

        public WordDocument Clone()
        {
            Doc.Save();
            return new WordDocument(new MemoryStream(Data.ToArray()));
        }

        /// <summary>Saves to a file by name, as the settings screen's template export does.</summary>
        public void Save(string fileName)
        {
            using (var f = File.Create(fileName))
                Save(f, FormatType.Docx);
        }

        public void Save(Stream stream, FormatType type)
        {
            Doc.Save();
            if (type == FormatType.Rtf)
            {
                var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Courier New;}}");
                foreach (var p in Body.Descendants<W.Paragraph>())
                    rtf.Append(Escape(p.InnerText)).Append(@"\par").Append('\n');
                var bytes = Encoding.ASCII.GetBytes(rtf.Append('}').ToString());
                stream.Write(bytes, 0, bytes.Length);
                return;
            }
            Doc.Dispose();
            Data.Position = 0;
            Data.CopyTo(stream);
            Open();
        }

        static string Escape(string s)
        {
            var b = new StringBuilder();
            foreach (char c in s)
                if (c == '\\' || c == '{' || c == '}') b.Append('\\').Append(c);
                else if (c > 127) b.Append(@"\u").Append((int)c).Append('?');
                else b.Append(c);
            return b.ToString();
        }

        public void Dispose() { Doc.Dispose(); }
    }

    public class WSection
    {
        readonly WordDocument owner;
        internal WSection(WordDocument owner) { this.owner = owner; PageSetup = new WPageSetup(owner); }
        public WPageSetup PageSetup { get; }
        public WParagraph AddParagraph()
        {
            var p = new W.Paragraph();
            // Section properties stay the body's last child, as Word expects.
            var sect = owner.Body.GetFirstChild<W.SectionProperties>();
            if (sect != null) sect.InsertBeforeSelf(p); else owner.Body.AppendChild(p);
            return new WParagraph(p);
        }
    }

    public class WPageSetup
    {
        internal WPageSetup(WordDocument owner) { Margins = new MarginsF(owner); }
        public MarginsF Margins { get; }
    }

    /// <summary>Page margins in points, kept in the body's section properties (twips).</summary>
    public class MarginsF
    {
        readonly WordDocument owner;
        internal MarginsF(WordDocument owner) { this.owner = owner; }
        public float All
        {
            set
            {
                var body = owner.Body;
                var sect = body.GetFirstChild<W.SectionProperties>() ?? body.AppendChild(new W.SectionProperties());
                int tw = (int)(value * 20);
                sect.RemoveAllChildren<W.PageMargin>();
                sect.AppendChild(new W.PageMargin { Top = tw, Bottom = tw, Left = (uint)tw, Right = (uint)tw });
            }
        }
    }

    public class WParagraph
    {
        readonly W.Paragraph p;
        internal WParagraph(W.Paragraph p) { this.p = p; }
        public void AppendField(string name, FieldType type)
        {
            p.AppendChild(new W.SimpleField(new W.Run(new W.Text("«" + name + "»")))
                { Instruction = " MERGEFIELD " + name + " " });
        }
    }

    public class MergeFieldEventArgs : EventArgs
    {
        public MergeFieldEventArgs(string fieldName, object fieldValue) { FieldName = fieldName; FieldValue = fieldValue; Text = Convert.ToString(fieldValue); }
        public string FieldName { get; }
        public object FieldValue { get; }
        public string Text { get; set; }
    }

    public delegate void MergeFieldEventHandler(object sender, MergeFieldEventArgs args);

    /// <summary>Fills MERGEFIELD fields, simple or complex, and repeats TableStart:X … TableEnd:X groups per row.</summary>
    public class MailMerge
    {
        readonly WordDocument owner;
        internal MailMerge(WordDocument owner) { this.owner = owner; }
        public event MergeFieldEventHandler MergeField;

        public void Execute(string[] names, string[] values)
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < names.Length; i++) map[names[i]] = values[i];
            foreach (var p in owner.Body.Descendants<W.Paragraph>().ToList())
                Fill(p, n => map.TryGetValue(n, out var v) ? v : null);
        }

        public void ExecuteGroup(DataTable table)
        {
            // Only paragraphs that are direct children of the body are searched, so a
            // TableStart/TableEnd region inside a table row, which DocIO repeats once per data
            // row, is not found here and the call does nothing.
            var paras = owner.Body.Elements<W.Paragraph>().ToList();
            int start = paras.FindIndex(p => FieldNames(p).Contains("TableStart:" + table.TableName, StringComparer.OrdinalIgnoreCase));
            int end = paras.FindIndex(p => FieldNames(p).Contains("TableEnd:" + table.TableName, StringComparer.OrdinalIgnoreCase));
            if (start < 0 || end < start) return;
            var group = paras.GetRange(start, end - start + 1);
            OpenXmlElement after = group.Last();
            foreach (DataRow row in table.Rows)
                foreach (var src in group)
                {
                    var copy = (W.Paragraph)src.CloneNode(true);
                    Fill(copy, n => n.StartsWith("Table", StringComparison.OrdinalIgnoreCase) && n.Contains(":") ? string.Empty
                        : table.Columns.Contains(n) ? Convert.ToString(row[n]) : null);
                    after = owner.Body.InsertAfter(copy, after);
                }
            group.ForEach(p => p.Remove());
        }

        static string FieldName(string instr)
        {
            var parts = instr.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length > 1 && parts[0].Equals("MERGEFIELD", StringComparison.OrdinalIgnoreCase) ? parts[1].Trim('"') : null;
        }

        static List<string> FieldNames(W.Paragraph p)
        {
            var names = p.Descendants<W.SimpleField>().Select(f => FieldName(f.Instruction?.Value ?? "")).ToList();
            names.AddRange(p.Descendants<W.FieldCode>().Select(f => FieldName(f.Text ?? "")));
            return names.Where(n => n != null).ToList();
        }

        void Fill(W.Paragraph p, Func<string, string> value)
        {
            foreach (var f in p.Descendants<W.SimpleField>().ToList())
            {
                string name = FieldName(f.Instruction?.Value ?? "");
                string v = name == null ? null : value(name);
                if (v != null) f.Parent.ReplaceChild(new W.Run(new W.Text(Raise(name, v)) { Space = SpaceProcessingModeValues.Preserve }), f);
            }
            // Complex fields: begin, code, separate, result, end runs.
            var runs = p.Descendants<W.Run>().ToList();
            for (int i = 0; i < runs.Count; i++)
            {
                var begin = runs[i].GetFirstChild<W.FieldChar>();
                if (begin == null || begin.FieldCharType?.Value != W.FieldCharValues.Begin) continue;
                int j = i + 1; var code = new StringBuilder();
                for (; j < runs.Count; j++)
                {
                    var fc = runs[j].GetFirstChild<W.FieldChar>();
                    if (fc != null && fc.FieldCharType?.Value == W.FieldCharValues.End) break;
                    foreach (var c in runs[j].Elements<W.FieldCode>()) code.Append(c.Text);
                }
                string name = FieldName(code.ToString());
                string v = name == null || j >= runs.Count ? null : value(name);
                if (v == null) continue;
                runs[i].InsertBeforeSelf(new W.Run(new W.Text(Raise(name, v)) { Space = SpaceProcessingModeValues.Preserve }));
                for (int k = i; k <= j; k++) runs[k].Remove();
                i = j;
            }
        }

        string Raise(string name, string v)
        {
            if (MergeField == null) return v;
            var args = new MergeFieldEventArgs(name, v);
            MergeField(owner, args);
            return args.Text;
        }
    }
}

namespace Syncfusion.Pdf
{
    /// <summary>Stand-in: holds the converted document's paragraph texts; no PDF renderer is served.</summary>
    public class PdfDocument
    {
        public PdfDocument(IEnumerable<string> lines) { Lines = lines.ToList(); }
        public List<string> Lines { get; }
    }
}

namespace Syncfusion.DocToPDFConverter
{
    /// <summary>Stand-in for the Word to PDF renderer: keeps the text of each paragraph.</summary>
    public class DocToPDFConverter
    {
        public Syncfusion.Pdf.PdfDocument ConvertToPDF(Syncfusion.DocIO.DLS.WordDocument doc)
        {
            return new Syncfusion.Pdf.PdfDocument(doc.Body.Descendants<W.Paragraph>().Select(p => p.InnerText));
        }
    }
}
