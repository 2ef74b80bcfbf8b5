/*
 * Groups up to four RenderAttributes: a source style and a working style, each with a border
 * counterpart. Any of the four may be null, and Current/CurrentBorder pick the working style when
 * it is set, otherwise the source. Binary and XML forms handle the slots in the fixed order
 * Source, SourceBorder, Working, WorkingBorder. An absent slot becomes a false flag in binary and
 * an omitted wrapper element in XML, and reading restores the same nulls. Clone copies each
 * present member through RenderAttributes.Clone. _IsNull is set only on the shared Null instance,
 * and no serialization path writes or reads it.
 */
#region using

using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;

using static BrireLix.Spatial.SqlServer.GridZ;


#endregion

namespace BrireLix.Spatial.SqlServer {
    /// <summary>
    ///     Renderattributesset summary
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RenderAttributesSet : IBinarySerialize, INullable {
        #region static final set frequently return

        /// <summary>
        /// The only instance whose IsNull is true. It is shared and its slots are settable, so
        /// changes made through it reach every caller.
        /// </summary>
        private static readonly RenderAttributesSet _Null = new RenderAttributesSet {
            _IsNull = true
        };

        /// <summary>
        /// Shared set with all four slots null and IsNull false; Current and CurrentBorder both
        /// return null for it.
        /// </summary>
        private static readonly RenderAttributesSet _Empty = new RenderAttributesSet();

        #endregion

        #region instance fields

        /// <summary>
        /// Each slot holds the caller's object, not a copy, so later changes to that object show
        /// through this set.
        /// </summary>
        private RenderAttributes _Source;
        private RenderAttributes _SourceBorder;
        private RenderAttributes _Working;
        private RenderAttributes _WorkingBorder;
        private bool _IsNull = false;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        ///     Default constructor
        /// </summary>
        public RenderAttributesSet() {
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets/Sets the Source property
        /// </summary>
        [Category("Misc")]
        [Description("Source attributes if any, or null")]
        public RenderAttributes Source {
            get => _Source;
            set => _Source = value;
        }

        /// <summary>
        /// Same effect as the Source setter. As with the other Set methods, the reference is stored
        /// and nothing is cloned.
        /// </summary>
        public void SetSource(RenderAttributes src) {
            _Source = src;
        }

        public void SetSourceBorder(RenderAttributes src) {
            _SourceBorder = src;
        }

        public void SetWorking(RenderAttributes src) {
            _Working = src;
        }

        public void SetWorkingBorder(RenderAttributes src) {
            _WorkingBorder = src;
        }

        /// <summary>
        ///     Gets/Sets the SourceBorder property
        /// </summary>
        [Category("Misc")]
        [Description("Source border attributes if any, or null")]
        public RenderAttributes SourceBorder {
            get => _SourceBorder;
            set => _SourceBorder = value;
        }

        /// <summary>
        ///     Gets/Sets the Working property
        /// </summary>
        [Category("Misc")]
        [Description("Working attributes if any, or null for none")]
        public RenderAttributes Working {
            get => _Working;
            set => _Working = value;
        }

        /// <summary>
        ///     Gets/Sets the WorkingBorder property
        /// </summary>
        [Category("Misc")]
        [Description("Working border attributes if any, or null for none")]
        public RenderAttributes WorkingBorder {
            get => _WorkingBorder;
            set => _WorkingBorder = value;
        }

        /// <summary>
        ///     Gets the Current property
        /// </summary>
        [Category("Misc")]
        [Description("Current attributes, working if there else source")]
        public RenderAttributes Current => _Working != null ? _Working : _Source;

        /// <summary>
        ///     Gets the CurrentBorder property
        /// </summary>
        [Category("Misc")]
        [Description("Current border attributes, working if there else source")]
        public RenderAttributes CurrentBorder => _WorkingBorder != null ? _WorkingBorder : _SourceBorder;

        #endregion

        #region Implementation of IBinarySerialize

        /// <summary>
        /// Each slot starts with a bool flag. When the flag is true, a fresh RenderAttributes is
        /// created and its Read consumes that slot's bytes, so the order must match Write.
        /// </summary>
        public void Read(BinaryReader r) {
            if (r.ReadBoolean()) {
                _Source = new RenderAttributes();
                _Source.Read(r);
            } else {
                _Source = null;
            }

            if (r.ReadBoolean()) {
                _SourceBorder = new RenderAttributes();
                _SourceBorder.Read(r);
            } else {
                _SourceBorder = null;
            }

            if (r.ReadBoolean()) {
                _Working = new RenderAttributes();
                _Working.Read(r);
            } else {
                _Working = null;
            }

            if (r.ReadBoolean()) {
                _WorkingBorder = new RenderAttributes();
                _WorkingBorder.Read(r);
            } else {
                _WorkingBorder = null;
            }
        }

        /// <summary>
        /// Writes a false flag for an empty slot and true followed by the member's own binary form
        /// otherwise. All four slots get a flag, even when every slot is null.
        /// </summary>
        public void Write(BinaryWriter w) {
            if (_Source != null) {
                w.Write(true);
                _Source.Write(w);
            } else {
                w.Write(false);
            }

            if (_SourceBorder != null) {
                w.Write(true);
                _SourceBorder.Write(w);
            } else {
                w.Write(false);
            }

            if (_Working != null) {
                w.Write(true);
                _Working.Write(w);
            } else {
                w.Write(false);
            }

            if (_WorkingBorder != null) {
                w.Write(true);
                _WorkingBorder.Write(w);
            } else {
                w.Write(false);
            }
        }

        #endregion

        #region sqlType requirements

        public static RenderAttributesSet Null => _Null;

        /// <summary>
        /// Stays false for sets built by the constructor, Read, ReadXML, Parse or Clone.
        /// </summary>
        public bool IsNull => _IsNull;

        public static RenderAttributesSet Empty => _Empty;

        #endregion

        #region xml serialization

        /// <summary>
        /// Produces nested elements, for example a RenderAttributesSet element containing a Source
        /// element that wraps one RenderAttributes element, which is the path ReadXML selects.
        /// </summary>
        public void WriteXML(XmlWriter xw) {
            xw.WriteStartElement("RenderAttributesSet");
            if (_Source != null) {
                xw.WriteStartElement("Source");
                _Source.WriteXML(xw);
                xw.WriteEndElement();
            }

            if (_SourceBorder != null) {
                xw.WriteStartElement("SourceBorder");
                _SourceBorder.WriteXML(xw);
                xw.WriteEndElement();
            }

            if (_Working != null) {
                xw.WriteStartElement("Working");
                _Working.WriteXML(xw);
                xw.WriteEndElement();
            }

            if (_WorkingBorder != null) {
                xw.WriteStartElement("WorkingBorder");
                _WorkingBorder.WriteXML(xw);
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
        }

        public void ReadXML(XmlNode xn) {
            if (xn.Name != "RenderAttributesSet") {
                throw new SpatialVUException("Expected a RenderAttributesSet Xml node");
            }

            // Each slot is reset before its lookup, so an element missing from the XML leaves null
            // rather than the instance's earlier value.
            this._Source = null;
            // The relative XPath finds the RenderAttributes element inside the wrapper; when there
            // are duplicates, only the first match is used.
            XmlNode srcN = xn.SelectSingleNode("Source/RenderAttributes");
            if (srcN != null) {
                this._Source = new RenderAttributes();
                this._Source.ReadXML(srcN);
            }

            this._SourceBorder = null;
            XmlNode bdrN = xn.SelectSingleNode("SourceBorder/RenderAttributes");
            if (bdrN != null) {
                this._SourceBorder = new RenderAttributes();
                this._SourceBorder.ReadXML(bdrN);
            }

            this._Working = null;
            XmlNode wrkN = xn.SelectSingleNode("Working/RenderAttributes");
            if (wrkN != null) {
                this._Working = new RenderAttributes();
                this._Working.ReadXML(wrkN);
            }

            this._WorkingBorder = null;
            XmlNode wbdN = xn.SelectSingleNode("WorkingBorder/RenderAttributes");
            // The last slot ends by returning early. The outcome is the same as for the other
            // slots: null when absent, otherwise a freshly read instance.
            if (wbdN == null) {
                return;
            }

            this._WorkingBorder = new RenderAttributes();
            this._WorkingBorder.ReadXML(wbdN);
        }

        /// <summary>
        /// Gives the same XML that Parse accepts, so ToString followed by Parse rebuilds the four
        /// slots.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            XmlWriter xw = XmlWriter.Create(sb);
            WriteXML(xw);
            xw.Close();
            return sb.ToString();
        }

        /// <summary>
        /// The root element must be RenderAttributesSet or ReadXML throws. SqlString.Value throws
        /// for a SQL NULL, and the result is never the shared Null instance.
        /// </summary>
        public static RenderAttributesSet Parse(SqlString s) {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(s.Value);
            RenderAttributesSet result = new RenderAttributesSet();
            result.ReadXML(xd.DocumentElement);
            return result;
        }

        #endregion

        /// <summary>
        ///     Clones a renderattributesSet object
        /// </summary>
        /// <returns>Clone of this object</returns>
        public RenderAttributesSet Clone() {
            // Each present member is cloned, so the copy's slots are independent objects. Their
            // textures are still shared, because RenderAttributes.Clone is shallow. _IsNull is not
            // copied, so cloning Null gives a set whose IsNull is false.
            RenderAttributesSet c = new RenderAttributesSet();
            if (_Source != null) {
                c.Source = _Source.Clone();
            }

            if (_SourceBorder != null) {
                c.SourceBorder = _SourceBorder.Clone();
            }

            if (_Working != null) {
                c.Working = _Working.Clone();
            }

            if (_WorkingBorder != null) {
                c.WorkingBorder = _WorkingBorder.Clone();
            }

            return c;
        }
    }
}
