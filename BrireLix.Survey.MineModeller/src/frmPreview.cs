using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.DocIO.DLS;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// Print preview of a filled job template, which the first commit names and does not hold: shows the RTF text
    /// or the paragraphs of a Word document in a read-only rich text box, and prints nothing more.
    /// </summary>
    public class frmPreview : Form
    {
        private readonly RichTextBox rtbPreview = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };

        public frmPreview()
        {
            Width = 800;
            Height = 600;
            Controls.Add(rtbPreview);
        }

        public string RtfData
        {
            get { return rtbPreview.Rtf; }
            set { rtbPreview.Rtf = value; }
        }

        public void LoadWordDocument(Stream stream)
        {
            stream.Position = 0;
            rtbPreview.Lines = new Syncfusion.DocToPDFConverter.DocToPDFConverter().ConvertToPDF(new WordDocument(stream)).Lines.ToArray();
        }
    }
}
