/*
 * Computes column values for each row by running a JavaScript script with the Jint engine, and
 * keeps a list of such columns that saves to XML. Each CalculatedColumn creates one engine on
 * first use, reuses it for every row, and caches the parsed script until Script is set again. A
 * calculation binds the row and the owning layer's engine as script globals, evaluates the cached
 * script, and converts the result to the .NET type that ColumnType selects. CalculatedColumnList
 * finds columns by name ignoring case and writes each one as a CC element whose text is the
 * script.
 */
namespace BrireLix.Spatial.VU.Layers;

using System;
using System.Data;
using System.Data.SqlTypes;
using System.Xml;
using System.ComponentModel;
using BrireLix.Spatial;
using BrireLix.Spatial.Extensions;
using BrireLix.Spatial.Tabular;

using Jint;
using Jint.Native;
using Acornima.Ast;

public class CalculatedColumn
{
   private string _name;
   private ColumnTypeEnum _columnType = ColumnTypeEnum.String;
   private string format = string.Empty;
   private string _script;
   /// <summary>
   /// Created by GetOrCreateEngine and kept for the column's lifetime, so globals a script assigns
   /// stay visible when later rows are calculated.
   /// </summary>
   private Engine _engine;
   /// <summary>
   /// The cached prepared script; null means nothing is prepared yet or Script has changed since.
   /// </summary>
   private Prepared<Acornima.Ast.Script>? _program = null;

   public CalculatedColumn() {

   }

   public string Name
   {
      get { return _name; }
      set { _name = value; }
   }

   public ColumnTypeEnum ColumnType {
      get { return _columnType; }
      set { _columnType = value; }
   }
   public Type ColumnSystemType {
      // Maps each enum value to its .NET type and returns null only for a value outside the enum.
      get {
         switch (_columnType) {
            case ColumnTypeEnum.Boolean:
               return typeof(bool);
            case ColumnTypeEnum.DateTime:
               return typeof(DateTime);
            case ColumnTypeEnum.TimeSpan:
               return typeof(TimeSpan);
            case ColumnTypeEnum.Integer:
               return typeof(int);
            case ColumnTypeEnum.Number:
               return typeof(double);
            case ColumnTypeEnum.Object:
               return typeof(object);
            case ColumnTypeEnum.String:
               return typeof(string);
         }
         return null;
      }
      // A type not listed is ignored and the current ColumnType is kept, so assigning
      // typeof(float) leaves a Number column as Number.
      set {
         if (value == typeof(bool)) {
            _columnType = ColumnTypeEnum.Boolean;
         } else if (value == typeof(DateTime)) {
            _columnType = ColumnTypeEnum.DateTime;
         } else if (value == typeof(TimeSpan)) {
            _columnType = ColumnTypeEnum.TimeSpan;
         } else if (value == typeof(int)) {
            _columnType = ColumnTypeEnum.Integer;
         } else if (value == typeof(double)) {
            _columnType = ColumnTypeEnum.Number;
         } else if (value == typeof(string)) {
            _columnType = ColumnTypeEnum.String;
         } else if (value == typeof(object)) {
            _columnType = ColumnTypeEnum.Object;
         }
      }
   }

   public string Script {
      get { return _script; }
      // Dropping the prepared script makes Program parse the new text the next time it is read.
      set {
         _script = value;
         _program = null;
      }
   }
   public string Format {
      get { return format; }
      set { format = value; }
   }
   public enum ColumnTypeEnum
   {
      Boolean,
      DateTime,
      Number,
      Integer,
      String,
      Object,
      TimeSpan
   }

   internal Engine GetOrCreateEngine() {
      if (_engine == null) {
         _engine = Layer.CreateScriptEngine();
      }
      return _engine;
   }

   /// <summary>
   /// Parses the script on the first read and returns the cached result afterwards; PrepareScript
   /// is static, so one prepared script serves this column's engine for every row.
   /// </summary>
   public Prepared<Acornima.Ast.Script>? Program {
      get {
         if (_program.HasValue) {
            return _program;
         }
         _program = Engine.PrepareScript(_script);
         return _program;
      }
   }
   /// <summary>
   /// Binds the row wrapper as _this and exposes the same value as Row. It sets sadm to the owning
   /// layer's engine, or to null when Layer.FromObject finds no layer, so a script never sees the
   /// layer left from a previous row.
   /// </summary>
   public object Calculation(DataRow dr) {
      GetOrCreateEngine().SetValue("_this", new Layer.DataRowWrapper(dr)).SetValue("Row", GetOrCreateEngine().GetValue("_this"));
      Layer l = Layer.FromObject(dr);
      if (l != null) {
         GetOrCreateEngine().SetValue("sadm", l.Engine);
      } else {
         GetOrCreateEngine().SetValue("sadm", (object)null);
      }
      JsValue res = GetOrCreateEngine().Evaluate(Program.Value);
      switch (_columnType) {
         case ColumnTypeEnum.Boolean:
            return res.AsBoolean();
         case ColumnTypeEnum.Number:
            return res.AsNumber();
         case ColumnTypeEnum.String:
            return res.AsString();
         case ColumnTypeEnum.Integer:
            // The cast truncates toward zero, so 3.7 becomes 3 and -3.7 becomes -3.
            return (int)(res.AsNumber());
         case ColumnTypeEnum.DateTime:
            return res.AsDate().ToDateTime();
         case ColumnTypeEnum.TimeSpan:
            // TimeSpan columns return the script result converted to its .NET value.
            return (TimeSpan)res.ToObject();
      }
      // Object, and any type not listed, returns the result converted to its .NET value.
      return res.ToObject();
   }
   /// <summary>
   /// Same binding and conversion as the DataRow overload, with the table row wrapped instead.
   /// </summary>
   public object Calculation(IRow row) {
      GetOrCreateEngine().SetValue("_this", new Layer.TableRowWrapper(row)).SetValue("Row", GetOrCreateEngine().GetValue("_this"));
      Layer l = Layer.FromObject(row);
      if (l != null) {
         GetOrCreateEngine().SetValue("sadm", l.Engine);
      } else {
         GetOrCreateEngine().SetValue("sadm", (object)null);
      }
      JsValue res = GetOrCreateEngine().Evaluate(Program.Value);
      switch (_columnType) {
         case ColumnTypeEnum.Boolean:
            return res.AsBoolean();
         case ColumnTypeEnum.Number:
            return res.AsNumber();
         case ColumnTypeEnum.String:
            return res.AsString();
         case ColumnTypeEnum.Integer:
            return (int)(res.AsNumber());
         case ColumnTypeEnum.DateTime:
            return res.AsDate().ToDateTime();
         case ColumnTypeEnum.TimeSpan:
            return (TimeSpan)res.ToObject();
      }
      return res.ToObject();
   }
}
public class CalculatedColumnList : BindingList<CalculatedColumn>, IXmlPersistable
{
   public const string ListEltName = "CalculatedColumnList";
   public CalculatedColumnList() {

   }

   /// <summary>
   /// Scans in order ignoring case, so with repeated names the first match wins; null means no
   /// column has the name.
   /// </summary>
   public CalculatedColumn this[string name] {
      get {
         foreach (CalculatedColumn cc in this) {
            if (String.Compare(cc.Name, name, true) == 0)
               return cc;
         }
         return null;
      }
   }

   /// <summary>
   /// Uses the same case-insensitive match as the name indexer and returns -1 when nothing matches.
   /// </summary>
   public int IndexOf(string name) {
      for (int i = 0; i < this.Count; i++) {
         if (string.Compare(name, this[i].Name, true) == 0) {
            return i;
         }
      }
      return -1;
   }

   public void ReadXML(XmlNode xn)
   {
      if (xn.Name != ListEltName) {
         throw new SpatialVUException("[CalculatedColumnList.ReadXML] Wrong initializer node");
      }
      // Empties the list first; ColumnType is parsed by enum name, so an unrecognised name makes
      // Enum.Parse throw, and each CC element's inner text becomes the script.
      Clear();
      foreach (XmlNode xns in xn.SelectNodes("CC")) {
         CalculatedColumn cc = new CalculatedColumn();
         cc.Name = xns.Attribute("Name", string.Empty);
         cc.Format = xns.Attribute("Format", string.Empty);
         cc.ColumnType = (CalculatedColumn.ColumnTypeEnum)(Enum.Parse(typeof(CalculatedColumn.ColumnTypeEnum), xns.Attribute("ColumnType", "String")));
         cc.Script = xns.InnerText;
         Add(cc);
      }
   }

   /// <summary>
   /// serializeData is ignored; ColumnType is written by enum name, which ReadXML parses back, and
   /// WriteString escapes the script as element text.
   /// </summary>
   public void WriteXML(System.Xml.XmlWriter xw, bool serializeData = true) {
      xw.WriteStartElement(ListEltName);
      foreach (CalculatedColumn cc in this) {
         xw.WriteStartElement("CC");
         xw.WriteAttributeString("Name", cc.Name);
         xw.WriteAttributeString("Format", cc.Format);
         xw.WriteAttributeString("ColumnType", cc.ColumnType.ToString());
         xw.WriteString(cc.Script);
         xw.WriteEndElement();
      }
      xw.WriteEndElement();

   }

   /// <summary>
   /// Matches names ignoring case, like the name indexer.
   /// </summary>
   public bool Contains(string ColumnName) {
      foreach (CalculatedColumn cc in this) {
         if (String.Compare(cc.Name, ColumnName, true) == 0)
            return true;
      }
      return false;
   }
}
