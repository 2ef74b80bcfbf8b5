/*
 * Holds the settings of one story board and of a list of story boards, and converts both to and
 * from XML. StoryBoard.WriteXml emits a StoryBoard element with four attributes and four child
 * elements, and ReadXml expects that same layout and order. StoryBoardList wraps any number of
 * these inside a StoryBoards element and hands each entry to StoryBoard's own reader and writer.
 * ToString and FromString on both classes round-trip through an in-memory XmlWriter or XmlReader,
 * so a whole list can be kept as a single string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;

using BrireLix.Build;
using BrireLix.IsolatedObject;
using BrireLix.Spatial.VU;


namespace BrireLix.Spatial.StoryBoard
{
    public class StoryBoard
    {
        /// <summary>
        /// Defaults to true, the same value ReadXml uses when the Publish attribute is missing or
        /// cannot be parsed.
        /// </summary>
        private bool _publish = true;
        private string _name;
        private string _state;
        private string _layout;
        /// <summary>
        /// -1 is also what ReadXml assigns when the Index attribute is missing or is not an
        /// integer.
        /// </summary>
        private int _selectedNodeIndex = -1;
        private string _defaultAnnotationString = string.Empty;
        private Image _background;
        /// <summary>
        /// Starts as default(ImageLayout), which is ImageLayout.None, while ReadXml falls back to
        /// ImageLayout.Zoom instead.
        /// </summary>
        private ImageLayout _layoutstyle;

         public StoryBoard() { }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public bool Publish
        {
            get { return _publish; }
            set { _publish = value; }
        }
        public string State
        {
            get { return _state; }
            set { _state = value; }
        }
        public string Layout
        {
            get { return _layout; }
            set { _layout = value; }
        }
        public int SelectedNodeIndex
        {
            get { return _selectedNodeIndex; }
            set { _selectedNodeIndex = value; }
        }
        public string DefaultAnnotationString
        {
            get { return _defaultAnnotationString; }
            set { _defaultAnnotationString = value; }
        }
        public Image BackgroundImage
        {
            get { return _background; }
            set { _background = value; }
        }
        public ImageLayout BackgroundImageLayout
        {
            get { return _layoutstyle; }
            set { _layoutstyle = value; }
        }

        /// <summary>
        /// Writes the attributes first, as XmlWriter requires before any child content, then the
        /// children in the fixed order ReadXml reads them. The XML names differ from the property
        /// names: Index holds SelectedNodeIndex, Layout holds BackgroundImageLayout, GraphState
        /// holds State and TreeState holds Layout.
        /// </summary>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("StoryBoard");

            xw.WriteAttributeString("Name", Name);
            xw.WriteAttributeString("Index", SelectedNodeIndex.ToString());
            xw.WriteAttributeString("Layout", BackgroundImageLayout.ToString());
            xw.WriteAttributeString("Publish", Publish.ToString());

            xw.WriteStartElement("GraphState");
            // Null strings are written as empty elements, so a null State reads back as an empty
            // string rather than null.
            xw.WriteString(State ?? string.Empty);
            xw.WriteEndElement();

            xw.WriteStartElement("TreeState");
            xw.WriteString(Layout ?? string.Empty);
            xw.WriteEndElement();

            xw.WriteStartElement("DefaultAnnotationString");
            xw.WriteString(DefaultAnnotationString ?? string.Empty);
            xw.WriteEndElement();

            // This element is written whether or not there is an image; when it is empty, ReadXml
            // sets BackgroundImage to null.
            xw.WriteStartElement("BackgroundImage");
            
            if(BackgroundImage != null)
            {
                MemoryStream ms = new MemoryStream();

                // The image is re-encoded as PNG whatever format it was loaded from.
                BackgroundImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                byte[] buff = ms.GetBuffer();

                XmlHelper.WriteBinary(xw, buff);
            }
            xw.WriteEndElement();
            
            xw.WriteEndElement();
        }
        /// <summary>
        /// Precondition: the reader is on a StoryBoard start element. Each attribute has its own
        /// fallback when missing or unparseable, e.g. Index="abc" gives SelectedNodeIndex -1 and
        /// Layout="Bogus" gives ImageLayout.Zoom. Children are optional but are only recognised in
        /// the order WriteXml writes them; a missing or out-of-order child leaves its property
        /// unchanged.
        /// </summary>
        public void ReadXml(XmlReader xr)
        {
            if (xr.IsStartElement("StoryBoard") == false)
                throw new Exception("Invalid XML element: " + xr.Name);

            if (xr.MoveToAttribute("Name"))
                Name = xr.Value;
            else
                Name = string.Empty;

            if (xr.MoveToAttribute("Index"))
            {
                if (Int32.TryParse(xr.Value, out int ival))
                    SelectedNodeIndex = ival;
                else
                    SelectedNodeIndex = -1;
            }
            else
                SelectedNodeIndex = -1;

            if (xr.MoveToAttribute("Layout"))
            {
                // Enum.TryParse accepts the enum name that WriteXml writes and also a numeric
                // string.
                if (Enum.TryParse(xr.Value, out ImageLayout lay))
                    BackgroundImageLayout = lay;
                else
                    BackgroundImageLayout = ImageLayout.Zoom;
            }
            else
                BackgroundImageLayout = ImageLayout.Zoom;

            if (xr.MoveToAttribute("Publish"))
            {
                if (bool.TryParse(xr.Value, out bool bVal))
                    Publish = bVal;
                else
                    Publish = true;
            }
            else
                Publish = true;
            
            // MoveToAttribute left the reader on an attribute node; returning to the element lets
            // Read step into its children.
            xr.MoveToElement();

            // Steps past the StoryBoard start tag; IsStartElement then skips whitespace to reach
            // the first child.
            xr.Read();
            // ReadElementContentAsString consumes the whole element including its end tag, so each
            // following check sees the next sibling.
            if (xr.IsStartElement("GraphState"))
                State = xr.ReadElementContentAsString();

            if (xr.IsStartElement("TreeState"))
                Layout = xr.ReadElementContentAsString();

            if (xr.IsStartElement("DefaultAnnotationString"))
                DefaultAnnotationString = xr.ReadElementContentAsString();

            if (xr.IsStartElement("BackgroundImage"))
            {
                MemoryStream ms = new MemoryStream();
                BinaryWriter bw = new BinaryWriter(ms);
                byte[] buff = new byte[32768];
                int nRead;

                // Decodes the element's Base64 text in 32 KB chunks until the call returns 0,
                // which also moves the reader past the BackgroundImage end tag.
                while ((nRead = xr.ReadElementContentAsBase64(buff, 0, buff.Length)) > 0)
                    bw.Write(buff, 0, nRead);
                bw.Flush();
                ms.Position = 0;

                // An empty element yields no bytes, which maps back to no image.
                if (ms.Length > 0)
                    BackgroundImage = Image.FromStream(ms);
                else
                    BackgroundImage = null;
            }

            // Consumes the StoryBoard end tag so a caller such as StoryBoardList.ReadXml lands on
            // the next sibling.
            xr.ReadEndElement();
        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Disposing the writer at the end of the using block flushes it, so sb holds the
            // complete XML only afterwards.
            using (XmlWriter xw = XmlWriter.Create(sb))
            {
                WriteXml(xw);
            }

            return sb.ToString();
        }
        /// <summary>
        /// Null, empty or whitespace input leaves every property unchanged; otherwise the string
        /// must hold one StoryBoard element, and IsStartElement skips any XML declaration before
        /// it.
        /// </summary>
        public void FromString(string s)
        {
            if (string.IsNullOrWhiteSpace(s) == false)
                using (XmlReader xr = XmlReader.Create(new StringReader(s)))
                {
                    ReadXml(xr);
                }
        }
    }
    
    /// <summary>
    /// A list of story boards plus window settings shared by all of them, serialised as one
    /// StoryBoards element whose children are StoryBoard elements.
    /// </summary>
    public class StoryBoardList : List<StoryBoard>, System.Xml.Serialization.IXmlSerializable
    {
        bool _presentationMode = false;
        BrireLix.Spatial.VU.WindowPosition _position = new WindowPosition();

        bool _showOption = false;
        EventHandler _showOptionChangedEvent;

        /// <summary>
        /// Instantiate a new StoryBoardList.
        /// </summary>
        public StoryBoardList() : base() { }

        /// <summary>
        /// Get or set the presentation mode indicator.
        /// </summary>
        public bool PresentationMode
        {
            get { return _presentationMode; }
            set { _presentationMode = value; }
        }

        /// <summary>
        /// Get or set the position of the StoryBoard window.
        /// </summary>
        public BrireLix.Spatial.VU.WindowPosition WindowPosition
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Gets or set the "show on open" flag for the StoryBoardForm.
        /// </summary>
        public bool ShowOnOpen
        {
            get { return _showOption; }
            set
            {
                _showOption = value;
                // The event fires on every assignment, even when the value does not change, and
                // that includes assignments made by ReadXml.
                if (_showOptionChangedEvent != null)
                    _showOptionChangedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A releated object indicates that the "show on open" flag was changed.
        /// </summary>
        public event EventHandler ShowOnOpenChanged
        {
            // Custom accessors keep the handlers in the private field so the ShowOnOpen setter can
            // invoke them directly.
            add { _showOptionChangedEvent = (EventHandler)Delegate.Combine(_showOptionChangedEvent, value); }
            remove { _showOptionChangedEvent = (EventHandler)Delegate.Remove(_showOptionChangedEvent, value); }
        }

        /// <summary>
        /// Booleans are written with bool.ToString, giving "True" or "False", which is the exact
        /// text ReadXml compares against.
        /// </summary>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("StoryBoards");
            xw.WriteAttributeString("PresentationMode", PresentationMode.ToString());
            xw.WriteAttributeString("WindowPosition", WindowPosition.ToString());
            xw.WriteAttributeString("ShowOnOpen", ShowOnOpen.ToString());

            foreach (StoryBoard sb in this)
            {
                sb.WriteXml(xw);
            }
            xw.WriteEndElement();
        }
        public void ReadXml(XmlReader xr)
        {
            if (xr.IsStartElement("StoryBoards") == false)
                throw new Exception("Invalid XML element: " + xr.Name + " in StoryBoards");
            if (xr.MoveToAttribute("PresentationMode"))
                PresentationMode = xr.Value == "True";
            else
                PresentationMode = false;
            if (xr.MoveToAttribute("WindowPosition"))
                WindowPosition.FromString(xr.Value);
            else
                WindowPosition = new WindowPosition() { Top = 0, Left = 0, Height = 0.25f, Width = 0.25f };
            if (xr.MoveToAttribute("ShowOnOpen"))
                ShowOnOpen = xr.Value == "True";
            else
                ShowOnOpen = false;

            xr.MoveToElement();

            // Clearing first means reading replaces the list's contents rather than appending to
            // them.
            this.Clear();
            xr.Read();
            // Each StoryBoard.ReadXml consumes its own end tag, so the loop stops at the first
            // node that is not a StoryBoard start element.
            while (xr.IsStartElement("StoryBoard"))
            {
                StoryBoard sb = new StoryBoard();
                sb.ReadXml(xr);
                this.Add(sb);
            }
        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            using (XmlWriter xw = XmlWriter.Create(sb))
            {
                WriteXml(xw);
            }

            return sb.ToString();
        }
        public void FromString(string s)
        {
            // Unlike StoryBoard.FromString, blank input empties the list here; the window and flag
            // properties keep their values.
            if (string.IsNullOrWhiteSpace(s))
            {
                Clear();
                return;
            }

            using (XmlReader xr = XmlReader.Create(new StringReader(s)))
            {
                ReadXml(xr);
            }
        }
        /// <summary>
        /// No schema is supplied for IXmlSerializable.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
    }
}
