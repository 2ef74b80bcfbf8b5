/*
 * Scriptlet is a named JavaScript text with a list of parameter definitions, and ScriptletList is
 * an ordered collection of scriptlets indexed by name. Both convert to and from binary, XML and a
 * text form that ToStringBuilder writes and FromStringParser reads. ExecuteFunction runs the
 * script once in a Jint engine kept on the instance, then invokes named functions in that engine;
 * every path that replaces the script text drops the engine so it is rebuilt. ScriptletList keeps
 * a List for order and a Dictionary for lookup by name, and each of its mutators updates both. A
 * static Cache instance can be loaded from and saved to files or byte buffers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;
using Jint;
using Jint.Native;
using Jint.Native.Global;
using System.Linq;

namespace BrireLix.Spatial {

    /// <summary>
    /// XmlSchemaProvider names MySchema as the static method that XmlSerializer calls to obtain
    /// this type's schema.
    /// </summary>
    [Serializable]
    [XmlSchemaProvider("MySchema")]
    [Description("Scriptlet object")]
    public class Scriptlet : IBinarySerialize, IXmlSerializable, INullable {
        
        public Scriptlet() {
        }

        /// <summary>
        /// Read and ReadXml clear and refill this list rather than replacing it, so a reference
        /// obtained from Parameters stays attached to this scriptlet.
        /// </summary>
        ParameterDefinitionList _Parameters = new ParameterDefinitionList();

        string _Name = "";
        public ParameterDefinitionList Parameters {
            get {
                return _Parameters;
            }
        }

        public string Name {
            get {
                return _Name;
            }
            set {
                _Name = value;
            }
        }

        string _Script = "";
        public string Script {
            get {
                return _Script;
            }
            // Clearing engine makes the next ExecuteFunction call run the new text before invoking
            // anything.
            set {
                _Script = value;
                engine = null;
            }
        }

        /// <summary>
        /// Loads an XSD embedded as a manifest resource in the assembly that defines Geometry and
        /// adds it to the set. It returns the type name "Scriptlet", which that schema is expected
        /// to define.
        /// </summary>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs) {
            XmlSerializer sr = new XmlSerializer(typeof(XmlSchema));
            XmlSchema s;
            using (XmlTextReader xr = new XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Scripting.Scriptlet.xsd")))
                s = (XmlSchema)sr.Deserialize(xr, null);
            xs.XmlResolver = new XmlUrlResolver();
            xs.Add(s);
            return new XmlQualifiedName("Scriptlet");
        }

        /// <summary>
        /// Returns null because the class's schema is supplied through MySchema.
        /// </summary>
        public XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// Loads the reader into a document and passes its root element to ReadXml(XmlNode).
        /// </summary>
        public void ReadXml(XmlReader reader) {
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            XmlElement node = doc.DocumentElement;
            this.ReadXml(node);
        }

        /// <summary>
        /// Replaces the name, parameters and script from the node. A missing name attribute or a
        /// missing script element yields "". Every child of the parameters element becomes one
        /// ParameterDefinition, whatever its tag.
        /// </summary>
        public void ReadXml(XmlNode elt) {
            if (elt.Name != "Scriptlet") {
                throw new SpatialVUException("Invalid Scriptlet XML node");
            }
            _Name = XmlHelper.Attribute(elt, "name", "");
            _Parameters.Clear();
            foreach (XmlNode node in elt.SelectNodes("parameters/*")) {
                ParameterDefinition pd = new ParameterDefinition();
                pd.ReadXml(node);
                _Parameters.Add(pd);
            }
            _Script = XmlHelper.InnerText(elt, "script", "");
            engine = null;
        }

        /// <summary>
        /// The shape written here (name attribute, parameters element, script element) is the shape
        /// ReadXml(XmlNode) expects. WriteString escapes any markup characters in the script.
        /// </summary>
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("Scriptlet");
            writer.WriteAttributeString("name", _Name);
            writer.WriteStartElement("parameters");
            foreach (ParameterDefinition pd in _Parameters) {
                pd.WriteXml(writer);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("script");
            writer.WriteString(_Script);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// The field order must match Write: version, name, parameter count, each parameter, then
        /// script. The version value is read but not used.
        /// </summary>
        public void Read(BinaryReader r) {
            int version = r.ReadInt32();
            _Name = r.ReadString();
            _Parameters.Clear();
            int count = r.ReadInt32();
            for (int i = 0; i < count; i++) {
                ParameterDefinition pd = new ParameterDefinition();
                pd.Read(r);
                _Parameters.Add(pd);
            }
            _Script = r.ReadString();
            engine = null;
        }

        public void Write(BinaryWriter w) {
            w.Write(0);                 // version
            w.Write(_Name);
            w.Write(_Parameters.Count);
            foreach (ParameterDefinition pd in _Parameters) {
                pd.Write(w);
            }
            w.Write(_Script);
        }

        /// <summary>
        /// Name is ignored here, so a named scriptlet with no parameters and an empty script still
        /// counts as null.
        /// </summary>
        public bool IsNull {
            get {
                return _Parameters.Count == 0 && _Script == "";
            }
        }

        /// <summary>
        /// Null returns this same shared instance on every call.
        /// </summary>
        private static readonly Scriptlet s_nullObj = new Scriptlet();

        [Browsable(false)]
        public static Scriptlet Null {
            get {
                return s_nullObj;
            }
        }

        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        public SqlChars AsText() {
            return new SqlChars(this.ToString());
        }

        /// <summary>
        /// The output follows the grammar that FromStringParser reads, with the name written as-is
        /// and the script placed between &lt;&lt;&lt; and &gt;&gt;&gt;. Example: name f, no
        /// parameters and script x give
        /// Scriptlet(name=f,parameters=(),script=&lt;&lt;&lt;x&gt;&gt;&gt;).
        /// </summary>
        public void ToStringBuilder(StringBuilder sb) {
            sb.Append("Scriptlet(");
            sb.Append("name=");
            sb.Append(_Name.ToString());
            sb.Append(',');
            sb.Append("parameters=(");
            for (var ix = 0; ix < _Parameters.Count; ix++) {
                if (ix > 0)
                    sb.Append(',');
                _Parameters[ix].ToStringBuilder(sb);
            }
            sb.Append("),");
            sb.Append("script=");
            sb.Append("<<<");
            sb.Append(_Script);
            sb.Append(">>>");
            sb.Append(')');
        }

        public static Scriptlet Parse(SqlString s) {
            return Scriptlet.FromStringParser(new StringParser(s.Value));
        }

        /// <summary>
        /// Items may appear in any order, and the comma before each item is optional because
        /// sp.Pass(",") skips one only if it is present. A repeated parameters item appends more
        /// definitions, while a repeated name or script overwrites the earlier value. Any other
        /// item name throws.
        /// </summary>
        public static Scriptlet FromStringParser(StringParser sp) {
            if (!sp.Pass("Scriptlet"))
                throw new SpatialVUException("Expected 'Scriptlet'");
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after 'Scriptlet'");
            var s = new Scriptlet();
            for (; ; ) {
                sp.Pass(",");
                if (sp.Pass(")"))
                    break;
                var nm = "";
                sp.PassSpace();
                if (!sp.PassVariableName(ref nm))
                    throw new SpatialVUException("Expected an item name in 'Scriptlet'");
                if (!sp.Pass("="))
                    throw new SpatialVUException("Expected '=' after item name in 'Scriptlet'");
                // Lower-casing makes item names case-insensitive.
                switch (nm.ToLower()) {
                    case "name":
                        sp.PassSpace();
                        s._Name = "";
                        // An empty name, as in name=,..., is accepted only when a comma follows
                        // directly; that comma is consumed at the top of the next iteration.
                        if (sp.CurrChar() == (int)',')
                            continue;
                        if (sp.PassVariableName(ref s._Name))
                            continue;
                        throw new SpatialVUException("Invalid name in 'Scriptlet'");
                    case "parameters":
                        if (!sp.Pass("("))
                            throw new SpatialVUException("Expected ( after parameters= in 'Scriptlet'");
                        // For "()" the loop exits at once through goto cont. Otherwise a comma
                        // after each parameter continues the loop, and anything else must be the
                        // closing ")". A trailing comma just before ")" also ends through goto
                        // cont.
                        do {
                            if (sp.Pass(")"))
                                goto cont;
                            var prm = ParameterDefinition.FromStringParser(sp);
                            s._Parameters.Add(prm);
                        } while (sp.Pass(","));
                        if (!sp.Pass(")"))
                            throw new SpatialVUException("Expected ) after all parameters in 'Scriptlet'");
                        continue;
                    case "script":
                        if (!sp.Pass("<<<"))
                            throw new SpatialVUException("Expected <<< after script= in 'Scriptlet'");
                        var sb = new StringBuilder();
                        // Copies raw characters up to the first ">>>", putting back shorter runs
                        // of '>'. Example: a>>b>>> yields a>>b, because the two '>' are appended
                        // as ">>" and then 'b' follows. The first ">>>" always ends the script, so
                        // a script cannot contain that sequence. Reaching the end of input first
                        // throws.
                        for (; ; ) {
                            int k = sp.NextChar();
                            if (k == -1)
                                throw new SpatialVUException("Expected >>> ending script in 'Scriptlet'");
                            if (k == (int)'>') {
                                k = sp.NextChar();
                                if (k == (int)'>') {
                                    k = sp.NextChar();
                                    if (k == (int)'>')
                                        break;
                                    sb.Append(">>");
                                }
                                else
                                    sb.Append('>');
                            }
                            sb.Append((char)k);
                        }
                        s._Script = sb.ToString();
                        // This break leaves only the switch; the outer loop then moves on to the
                        // next item.
                        break;
                    default:
                        throw new SpatialVUException("Unknown item name in 'Scriptlet': " + nm);
                }
            cont: ;
            }
            return s;
        }

        /// <summary>
        /// Built lazily by ExecuteFunction and reset to null wherever the script text is replaced.
        /// </summary>
        Jint.Engine engine = null;

        /// <summary>
        /// The script runs only on the first call after it changes; later calls reuse the engine
        /// and so see any global state earlier calls left. engine is assigned only after Execute
        /// returns, so a script that fails to run is run again on the next call. When pars.Values
        /// is null the function is invoked with no arguments; otherwise the values are passed in
        /// order. Any exception, including one thrown by the invoked function, is rethrown as
        /// SpatialVUException carrying the inner exception's message when there is one.
        /// </summary>
        public object ExecuteFunction(string functionName, ParameterValueList pars) {
            try {
                if (engine == null) {
                    var e = new Jint.Engine(delegate (Engine cfg, Jint.Options o) {});
                    e.Execute(_Script);
                    engine = e;
                }
                JsValue res;
                if (pars.Values == null) {
                    res = engine.Invoke(functionName);
                } else {
                    res = engine.Invoke(functionName, pars.Values.Cast<object>().ToArray());
                }
                return res.ToObject();
            } catch (Exception ex) {
                string s;
                if (ex.InnerException != null) {
                    s = ex.InnerException.Message;
                } else {
                    s = ex.Message;
                }
                throw new SpatialVUException("Unable to parse script: " + s);
            }
        }

        /// <summary>
        /// The as cast returns null instead of throwing when the result is not a Geometry.
        /// </summary>
        public Geometry ExecuteFunctionGeometry(string functionName, ParameterValueList pars) {
            return ExecuteFunction(functionName, pars) as Geometry;
        }

    }

    [Serializable]
    [XmlSchemaProvider("MySchema")]
    [Description("Scriptlet list object")]
    public class ScriptletList : IList<Scriptlet>, IBinarySerialize, IXmlSerializable, INullable {
        /// <summary>
        /// Write emits this value as the first int; Read reads the stored value into a local, so
        /// this field is not set from input.
        /// </summary>
        int version;
        private List<Scriptlet> list = new List<Scriptlet>();
        /// <summary>
        /// dict holds the same items as list, keyed by Name under StringKeyComparer, so names must
        /// be unique under that comparer. list keeps insertion order and serves index access and
        /// enumeration.
        /// </summary>
        private Dictionary<string, Scriptlet> dict = new Dictionary<string, Scriptlet>(new StringKeyComparer());

        public ScriptletList() {
        }

        public int IndexOf(Scriptlet item) {
            return this.list.IndexOf(item);
        }

        /// <summary>
        /// dict.Add runs first, so a duplicate name throws ArgumentException before the list
        /// changes. Add below uses the same order.
        /// </summary>
        public void Insert(int index, Scriptlet item) {
            this.dict.Add(item.Name, item);
            this.list.Insert(index, item);
        }

        public void RemoveAt(int index) {
            Scriptlet s = this.list[index];
            this.dict.Remove(s.Name);
            this.list.RemoveAt(index);
        }

        public Scriptlet this[int index] {
            get {
                return this.list[index];
            }
            set {
                // A replacement may keep the slot's own name, because the comparer check lets
                // oldName match. Any other name already present throws before anything is changed.
                string oldName = this.list[index].Name;
                if (this.dict.ContainsKey(value.Name) && !this.dict.Comparer.Equals(oldName, value.Name))
                    throw new ArgumentException("An item with the same name has already been added.");
                this.dict.Remove(oldName);
                this.list[index] = value;
                this.dict.Add(value.Name, value);
            }
        }

        public void Add(Scriptlet item) {
            this.dict.Add(item.Name, item);
            this.list.Add(item);
        }

        public void Clear() {
            this.list.Clear();
            this.dict.Clear();
        }

        /// <summary>
        /// Matches by name rather than identity, so a different Scriptlet with a name already in
        /// use reports true.
        /// </summary>
        public bool Contains(Scriptlet item) {
            return this.dict.ContainsKey(item.Name);
        }

        public void CopyTo(Scriptlet[] array, int arrayIndex) {
            this.list.CopyTo(array, arrayIndex);
        }

        public int Count {
            get {
                return this.list.Count;
            }
        }

        public bool IsReadOnly {
            get {
                return false;
            }
        }

        /// <summary>
        /// The name is removed from dict only when this exact item is removed from the list.
        /// </summary>
        public bool Remove(Scriptlet item) {
            if (!this.list.Remove(item))
                return false;
            this.dict.Remove(item.Name);
            return true;
        }

        public IEnumerator<Scriptlet> GetEnumerator() {
            return this.list.GetEnumerator();
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.list.GetEnumerator();
        }

        #endregion

        public bool ContainsName(string key) {
            return this.dict.ContainsKey(key);
        }

        public ICollection<string> Keys {
            get {
                return this.dict.Keys;
            }
        }

        /// <summary>
        /// Removes the item from both the list and the dictionary, or returns false when the name
        /// is absent.
        /// </summary>
        public bool Remove(string key) {
            Scriptlet s;
            if (!this.dict.TryGetValue(key, out s))
                return false;
            this.list.Remove(s);
            return this.dict.Remove(key);
        }

        public bool TryGetValue(string key, out Scriptlet value) {
            return this.dict.TryGetValue(key, out value);
        }

        public Scriptlet this[string key] {
            get {
                return this.dict[key];
            }
            // Replacing an existing key removes the old item from the list and appends the new
            // one, so the item moves to the end instead of keeping its position.
            set {
                if (!this.dict.Comparer.Equals(key, value.Name))
                    throw new ArgumentException("Scriptlet name must match the key", "value");
                if (this.dict.ContainsKey(key))
                    this.list.Remove(this.dict[key]);
                this.dict[key] = value;
                this.list.Add(value);
            }
        }

        /// <summary>
        /// Reads two header ints, the version (into a local) and the count, and only then clears
        /// the list. A duplicate name in the data throws from Add partway through, leaving the
        /// items read so far in place.
        /// </summary>
        public void Read(BinaryReader r) {
            int version = r.ReadInt32();
            int count = r.ReadInt32();
            this.Clear();
            for (int i = 0; i < count; i++) {
                Scriptlet item = new Scriptlet();
                item.Read(r);
                this.Add(item);
            }
        }

        /// <summary>
        /// Writes the version, the count, then each scriptlet in list order, which is the layout
        /// Read expects.
        /// </summary>
        public void Write(BinaryWriter w) {
            w.Write(this.version);
            w.Write(Count);
            foreach (Scriptlet item in this.list) {
                item.Write(w);
            }
        }

        /// <summary>
        /// Works like Scriptlet.MySchema, but uses the embedded ScriptletList.xsd.
        /// </summary>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs) {
            XmlSerializer sr = new XmlSerializer(typeof(XmlSchema));
            XmlSchema s;
            using (XmlTextReader xr = new XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Scripting.ScriptletList.xsd")))
                s = (XmlSchema)sr.Deserialize(xr, null);
            xs.XmlResolver = new XmlUrlResolver();
            xs.Add(s);
            return new XmlQualifiedName("ScriptletList");
        }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            XmlElement node = doc.DocumentElement;
            this.ReadXml(node);
        }

        /// <summary>
        /// Only direct Scriptlet children are read and other children are skipped. A duplicate name
        /// throws from Add.
        /// </summary>
        public void ReadXml(XmlNode elt) {
            if (elt.Name != "ScriptletList") {
                throw new SpatialVUException("Invalid ScriptletList XML node");
            }
            this.Clear();
            foreach (XmlNode node in elt.SelectNodes("Scriptlet")) {
                Scriptlet item = new Scriptlet();
                item.ReadXml(node);
                this.Add(item);
            }
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("ScriptletList");
            foreach (Scriptlet item in this.list) {
                item.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Process-wide list used by the static Load and Save helpers. Loading replaces its
        /// contents because Read and ReadXml clear the list first.
        /// </summary>
        private static readonly ScriptletList s_cache = new ScriptletList();

        public static ScriptletList Cache {
            get {
                return s_cache;
            }
        }

        public static void LoadCacheFromBinaryFile(String fileName) {
            s_cache.LoadFromBinaryFile(fileName);
        }

        public static void LoadCacheFromXmlFile(String fileName) {
            s_cache.LoadFromXmlFile(fileName);
        }

        public static void LoadCacheFromBinary(SqlBytes buffer) {
            s_cache.LoadFromBinary(buffer);
        }

        public static void SaveCacheBinaryFile(string fileName) {
            s_cache.SaveBinaryFile(fileName);
        }

        public static void SaveCacheXmlFile(string fileName) {
            s_cache.SaveXmlFile(fileName);
        }

        public SqlBytes SavecacheBinary() {
            return s_cache.SaveBinary();
        }

        /// <summary>
        /// An empty list counts as null.
        /// </summary>
        public bool IsNull {
            get {
                return Count == 0;
            }
        }

        private static readonly ScriptletList s_nullObj = new ScriptletList();

        [Browsable(false)]
        public static ScriptletList Null {
            get {
                return s_nullObj;
            }
        }

        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        public SqlChars AsText() {
            return new SqlChars(this.ToString());
        }

        public void ToStringBuilder(StringBuilder sb) {
            sb.Append("ScriptletList(");
            for (var ix = 0; ix < this.Count; ix++) {
                if (ix > 0) {
                    sb.Append(',');
                }
                var e = list[ix];
                e.ToStringBuilder(sb);
            }
            sb.Append(')');
        }

        public static ScriptletList Parse(SqlString s) {
            return ScriptletList.FromStringParser(new StringParser(s.Value));
        }

        /// <summary>
        /// Like Scriptlet.FromStringParser, commas between items are optional and each item must
        /// start with Scriptlet. Items go through Add, so duplicate names throw.
        /// </summary>
        public static ScriptletList FromStringParser(StringParser sp) {
            if (!sp.Pass("ScriptletList"))
                throw new SpatialVUException("Expected 'ScriptletList'");
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after 'ScriptletList'");
            ScriptletList lst = new ScriptletList();
            for (; ; ) {
                sp.Pass(",");
                if (sp.Pass(")"))
                    break;
                var e = Scriptlet.FromStringParser(sp);
                lst.Add(e);
            }
            return lst;
        }

        public void LoadFromBinaryFile(string fileName) {
            using (FileStream fs = File.OpenRead(fileName)) {
                BinaryReader r = new BinaryReader(fs);
                this.Read(r);
            }
        }

        public void LoadFromXmlFile(string fileName) {
            using (FileStream fs = File.OpenRead(fileName)) {
                XmlTextReader xr = new XmlTextReader(fs);
                // A null resolver stops the reader from fetching external resources, such as DTDs,
                // referenced by the file.
                xr.XmlResolver = null;
                this.ReadXml(xr);
            }
        }

        public void LoadFromBinary(SqlBytes buffer) {
            BinaryReader r = new BinaryReader(new MemoryStream(buffer.Buffer));
            this.Read(r);
        }

        public void SaveBinaryFile(string fileName) {
            using (FileStream fs = File.Create(fileName)) {
                BinaryWriter w = new BinaryWriter(fs);
                this.Write(w);
            }
        }

        public void SaveXmlFile(string fileName) {
            using (StreamWriter sw = File.CreateText(fileName)) {
                XmlTextWriter xw = new XmlTextWriter(sw);
                this.WriteXml(xw);
            }
        }

        public SqlBytes SaveBinary() {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            Write(w);
            // Flush pushes any data the writer has buffered into the stream before the stream's
            // buffer is wrapped.
            w.Flush();
            return new SqlBytes(ms.GetBuffer());
        }

    }

}
