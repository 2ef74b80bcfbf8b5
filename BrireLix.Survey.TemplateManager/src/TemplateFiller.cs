/*
 * Fills Word mail-merge templates from the public properties of an object graph, which it reads by
 * reflection. GetPropertyName walks the provider's properties and turns each one into a FieldEntry
 * keyed by its dotted path. Doubles are formatted through FormatDecimal or FormatDMS as a
 * TemplateFillerAttribute asks, and attributed collections become DataTables. GetDocument clones
 * the template held since construction, merges each table as a group and then merges all scalar
 * values in one pass; GetPdfDocument and GetRtfText convert that result. GetPropertyNames and
 * GetSampleDoc apply the same type rules to list the field names a template may use and to build a
 * document holding one merge field per name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Data;
using System.Globalization;

using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocToPDFConverter;
using Syncfusion.Pdf;

namespace BrireLix.Survey.TemplateManager
{
    /// <summary>
    /// Aliases share the numeric values of the three base members, so the switch cases on DMS and
    /// Decimal also catch Angle, Degrees, Number, Metric and the other aliases, and every alias of
    /// String falls to the default branch.
    /// </summary>
    public enum RenderType
        {
            DMS = 0,
            Decimal = 1,
            String = 2,
            // The names the survey jobs write for the same three renderings.
            Angle = DMS, Degrees = DMS,
            Number = Decimal, Double = Decimal, Float = Decimal, Metric = Decimal,
            None = String, Raw = String, Ignore = String
        }

    /// <summary>
    /// Holds one template and can fill it any number of times, because each fill works on a clone.
    /// </summary>
    public class TemplateFiller
    {                
        /// <summary>
        /// Never merged into directly; GetDocument clones it so that one fill cannot leave values
        /// behind for the next.
        /// </summary>
        private WordDocument templateDocument;

        // Class constructor: takes in a template Word document
        public TemplateFiller(WordDocument templateDoc)
        {
            templateDocument = templateDoc;
        }

        // Statics used for creating the string values fed into the Word doc
        public static string FormatDecimal(double? value, int decimals)
        {
            // A missing value renders as an empty field rather than as zero.
            if (!value.HasValue)
            {
                return string.Empty;
            }

            // Builds a fixed format from the digit count, so 2.5 with 3 decimals gives the format
            // "0.000" and the text "2.500". The format applies no culture, so the current culture
            // picks the decimal separator.
            return ((double)value).ToString("0." + new string('0', decimals));            
        }

        public static string FormatDMS(double? value)
        {
            if (!value.HasValue)
            {
                return string.Empty;
            }

            // The loops bring the angle into the open range -360 to 360, keeping its sign, so 725
            // becomes 5 and -370 becomes -10.
            double renderValue = (double)value;
            while (renderValue >= 360)
            {
                renderValue -= 360;
            }
            while (renderValue <= -360)
            {
                renderValue += 360;
            }

            StringBuilder buffer = new StringBuilder();
            // The sign is written once at the front and the rest is worked on the absolute value,
            // so truncation moves toward zero for both signs.
            if (renderValue < 0)
            {
                buffer.Append('-');
                renderValue = -renderValue;
            }

            double degrees = Math.Truncate(renderValue);

            // The leftover fraction of a degree is scaled to minutes, so 123.5 gives 123 degrees
            // and 30.0 minutes, and the result is "123:30:00".
            renderValue = 60.0 * (renderValue - degrees);

            double minutes = Math.Truncate(renderValue);

            // Math.Round rounds a half to the even neighbour by default, and rounding can reach a
            // full 60 seconds.
            double seconds = Math.Round((renderValue - minutes) * 60.0);
            // Carries a rounded 60 upward. For 10.99999 the minutes are 59, the seconds round from
            // 59.964 to 60, the carry makes the minutes 60, and the result is "11:00:00".
            if (seconds == 60.0)
            {
                seconds = 0;
                minutes++;
                if (minutes == 60.0)
                {
                    minutes = 0;
                    degrees++;
                }
            }

            buffer.Append(degrees.ToString("0"));
            buffer.Append(':');
            buffer.Append(minutes.ToString("00"));
            buffer.Append(':');
            buffer.Append(seconds.ToString("00"));

            return buffer.ToString();
        }

        // Helper method for figuring out the contained type for an IEnumerable
        private static bool TryGetIEnumerable(Type type, out Type containedType)
        {
            // The type itself is checked before its interfaces, so a declared IEnumerable<T>
            // property is matched too. For List<Foo> the contained type is Foo.
            foreach (var interfaceType in new[] { type }.Concat(type.GetInterfaces()))
            {
                if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    containedType = interfaceType.GetGenericArguments()[0];
                    return true;
                }
            }

            containedType = null;
            return false;
        }

        // Provide a list of tags which this class should attempt to fill from the template document
        public static void GetPropertyNames(Type type, string prefix, List<string> names)
        {
            // Applies the same type rules as GetPropertyName and adds names in property order,
            // prefixed by the dotted path of the parent properties.
            PropertyInfo[] props = type.GetProperties();
            foreach (PropertyInfo prop in props)
            {
                bool isBaseType = true;
                // Nullable doubles and ints, strings, DateTime, bool, enums and primitives become
                // leaf names. Any other property type is a leaf only if it is never added; it is
                // walked only when it carries a TemplateFillerAttribute.
                if (!typeof(Nullable<double>).IsAssignableFrom(prop.PropertyType) && 
                    prop.PropertyType != typeof(Nullable<int>) && 
                    prop.PropertyType != typeof(string) && 
                    prop.PropertyType != typeof(DateTime) &&
                    prop.PropertyType != typeof(bool) &&
                    !prop.PropertyType.IsEnum &&
                    !prop.PropertyType.IsPrimitive)
                {
                    object[] attributes = prop.GetCustomAttributes(typeof(TemplateFillerAttribute), false); // look for a TemplateFillerAttribute
                    if (attributes != null && attributes.Length != 0)
                    {
                        Type enType;
                        // For a collection the element type is walked under the collection's own
                        // prefix, so names such as "Shots.Distance" match the table columns
                        // GetPropertyName builds.
                        if (TryGetIEnumerable(prop.PropertyType, out enType))
                        {
                            GetPropertyNames(enType, prefix + prop.Name + ".", names);
                        }
                        else
                        {
                            GetPropertyNames(prop.PropertyType, prefix + prop.Name + ".", names);
                        }
                    }

                    isBaseType = false;
                }

                if (isBaseType)
                {
                    names.Add(prefix + prop.Name);
                }
            }
        }

        // Output recursive function for:
        //  FieldEntry name and value
        private static void GetPropertyName(
            object provider, 
            string prefix, 
            List<FieldEntry> collected
            )
        {
            // A null object below an attributed property adds nothing for its children; only the
            // parent key gets an empty value.
            if (provider == null)
            {
                return;
            }

            PropertyInfo[] props = provider.GetType().GetProperties();
            foreach (PropertyInfo prop in props)
            {
                object val = prop.GetValue(provider, null);

                string strVal = null;
                DataTable dataTable = null;

                // An empty string here means any null property still yields an entry, so its merge
                // field is cleared rather than left unmerged.
                if (val == null)
                {
                    strVal = string.Empty;
                }

                // Only a present value is formatted. Without an attribute the value gets three
                // decimals; with one, its RenderType and Decimals choose the format.
                if (typeof(Nullable<double>).IsAssignableFrom(prop.PropertyType)) // nullable type with a value: apply custom render rules
                {
                    if (val != null)
                    {
                        object[] attributes = prop.GetCustomAttributes(typeof(TemplateFillerAttribute), false); // look for a TemplateFillerAttribute
                        if (attributes != null && attributes.Length != 0)
                        {
                            // AllowMultiple is false, so the first attribute is the only one.
                            TemplateFillerAttribute templateAtt = attributes[0] as TemplateFillerAttribute;

                            switch (templateAtt.RenderType)
                            {
                                case RenderType.DMS:
                                    strVal = FormatDMS(val as Nullable<double>);
                                    break;
                                case RenderType.Decimal:
                                    strVal = FormatDecimal(val as Nullable<double>, templateAtt.Decimals);
                                    break;
                                default:
                                    strVal = val.ToString();
                                    break;
                            }
                        }
                        else // default for Nullable<double> is three decimal digits
                        {
                            strVal = FormatDecimal(val as Nullable<double>, 3);
                        }
                    }
                }
                else if (prop.PropertyType.IsEnum)
                {
                    // Enum properties are value types and so never null here; the member name is
                    // written.
                    strVal = val.ToString(); // just render an enum as a string
                }
                else if (prop.PropertyType == typeof(Nullable<int>))
                {
                    if (val != null)
                    {
                        strVal = val.ToString();
                    }
                }
                else if (prop.PropertyType == typeof(string))
                {
                    if (val != null)
                    {
                        strVal = val.ToString();
                    }
                }
                else if (prop.PropertyType == typeof(DateTime))
                {
                    if (val != null)
                    {
                        // The date is always written month first with invariant digits, whatever
                        // the current culture.
                        strVal = Convert.ToDateTime(val).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    }
                }
                else if (prop.PropertyType == typeof(bool))
                {
                    if (val != null)
                    {
                        // Writes "True" or "False".
                        strVal = val.ToString();
                    }
                }
                else if (!prop.PropertyType.IsPrimitive)
                {
                    // A complex type without the attribute yields no entry unless it is null, in
                    // which case the empty value from above is kept.
                    object[] attributes = prop.GetCustomAttributes(typeof(TemplateFillerAttribute), false); // look for a TemplateFillerAttribute
                    if (attributes != null && attributes.Length != 0)
                    {
                        IEnumerable enVal = val as IEnumerable;
                        if (enVal == null)
                        {
                            // A single object is flattened into the same list under a longer
                            // prefix, and no entry is made for the object itself.
                            GetPropertyName(val, prefix + prop.Name + ".", collected);
                        }
                        else
                        {
                            // convert into a datatable
                            dataTable = new DataTable();
                            // The table name carries no prefix, while the columns carry the full
                            // dotted key, for example a table "Shots" with a column
                            // "Shots.Distance".
                            dataTable.TableName = prop.Name; // <- this is what the associate Word document needs to expect on a callback

                            // pull the data columns from value instances
                            foreach (object inst in enVal)
                            {
                                List<FieldEntry> rows = new List<FieldEntry>();
                                // Each element is collected separately, so every row holds only
                                // that element's own leaf values.
                                GetPropertyName(inst, prefix + prop.Name + ".", rows);

                                // coerce the FieldEntry elements into the datatable
                                foreach (FieldEntry rv in rows)
                                {
                                    // Columns are added as new keys appear, so rows added earlier
                                    // hold DBNull in columns that later elements introduced.
                                    if (!dataTable.Columns.Contains(rv.key))
                                    {
                                        dataTable.Columns.Add(rv.key, typeof(string));
                                    }
                                }
                                DataRow newRow = dataTable.NewRow();
                                foreach (FieldEntry rv in rows)
                                {
                                    newRow[rv.key] = rv.value;
                                }
                                dataTable.Rows.Add(newRow);
                            }
                        }
                    }
                }
                else if(val != null) // default to string render
                {
                    strVal = val.ToString();
                }

                
                // Nested objects that were not null leave both values null and are skipped here;
                // only their leaf entries, made in the recursion, remain.
                if (strVal != null || dataTable != null)
                {
                    FieldEntry v = new FieldEntry(prefix + prop.Name, strVal);
                    v.table = dataTable;
                    collected.Add(v);
                }
            }
        }

        // Debug/generation output function to produce a template document
        // from a Type definition
        public static WordDocument GetSampleDoc(Type type)
        {
            List<string> propNames = new List<string>();
            // Uses the same type rules as the filler, so the sample holds exactly the field names
            // a fill can supply.
            GetPropertyNames(type, string.Empty, propNames);

            WordDocument document = new WordDocument();
            WSection section = document.AddSection() as WSection;
            // Word measures margins in points, so 72 gives one inch on every side.
            section.PageSetup.Margins.All = 72;

            foreach (string prop in propNames)
            {
                WParagraph par = section.AddParagraph() as WParagraph;
                // Each name becomes a merge field in its own paragraph, in the order
                // GetPropertyNames produced.
                par.AppendField(prop, FieldType.FieldMergeField);
            }
            return document;
        }

        // Internal class for mapping extracted values into associated Word mail merge properties        
        private class FieldEntry
        {
            /// <summary>
            /// The key is the full dotted property path. The value is null only for a collection
            /// entry, whose data is in table.
            /// </summary>
            public FieldEntry(string k, string v)
            {
                key = k;
                value = v;
            }

            public string key;
            public string value;
            public DataTable table;
        }
        
        // Output function for actually populating the Word document
        public WordDocument GetDocument(object provider)
        {
            List<FieldEntry> requestedValues = new List<FieldEntry>();

            // The collected entries keep property order, which fixes the order of the name and
            // value arrays below.
            GetPropertyName(provider, string.Empty, requestedValues);

            List<string> carribean = new List<string>();
            List<string> cuban = new List<string>();
            List<DataTable> tables = new List<DataTable>();

            for (int i = 0; i < requestedValues.Count; i++)
            {
                FieldEntry value = requestedValues[i];

                // Scalars go into two parallel lists, so carribean[i] names the field that gets
                // cuban[i].
                if (value.table == null)
                {
                    carribean.Add(value.key);
                    cuban.Add(value.value);
                }
                else
                {
                    tables.Add(value.table);
                }
            }

            WordDocument templateClone = templateDocument.Clone(); // modifying the template document saves the state for the next use, so we clone the document and modify that instead
            templateClone.MailMerge.MergeField += new MergeFieldEventHandler(HandleMergeField);

            // Handle mapping for datatable properties first, then single items. Multiple
            // datatables introduce the possibility that they may share item names. We assume there is no
            // overlap.
            foreach (DataTable clubMed in tables)
            {
                // Each table fills the group region of the same name, repeating it once per row,
                // before the scalar merge runs.
                templateClone.MailMerge.ExecuteGroup(clubMed);
            }
            // A single call merges all scalar fields, pairing names and values by index.
            templateClone.MailMerge.Execute(carribean.ToArray(), cuban.ToArray());

            return templateClone;
        }

        private void HandleMergeField(object sender, MergeFieldEventArgs args)
        {
            
        }

        // Useful output methods on top of GetDocument
        public PdfDocument GetPdfDocument(object provider)
        {
            // The Word clone is disposed after conversion; the caller owns the returned PDF.
            DocToPDFConverter converter = new DocToPDFConverter();
            WordDocument doc = GetDocument(provider);
            PdfDocument pdf = converter.ConvertToPDF(doc);
            doc.Dispose();
            return pdf;
        }

        public string GetRtfText(object provider)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                WordDocument doc = GetDocument(provider);
                // The filled document is written as RTF into memory and disposed once saved.
                doc.Save(stream, FormatType.Rtf);
                doc.Dispose();

                // Rewinds the stream after the save so the reader starts at the first RTF byte.
                stream.Position = 0;

                using (StreamReader reader = new StreamReader(stream))
                {
                    string txt = reader.ReadToEnd();
                    // A plain text replace on the RTF source changes every use of the font name,
                    // including its entry in the font table.
                    txt = txt.Replace(@"Courier New", @"Arial Narrow");
                    return txt;
                }
            }
        }
    }

    // Attribute that includes rules for rendering a property as a string in a Word document
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class TemplateFillerAttribute : Attribute
    {
        /// <summary>
        /// These defaults apply when the shorter constructors are used: String rendering and three
        /// decimals.
        /// </summary>
        private RenderType type = RenderType.String;
        private int decimals = 3;

        /// <summary>
        /// Decimals affects only Decimal rendering and is read only from attributes on nullable
        /// double properties; the filler reads properties, never fields.
        /// </summary>
        public TemplateFillerAttribute(RenderType type, int decimals)
        {
            this.type = type;
            this.decimals = decimals;
        }

        public TemplateFillerAttribute(RenderType type)
        {
            this.type = type;
        }

        public TemplateFillerAttribute()
        {
        }

        public RenderType RenderType
        {
            get { return type; }
            set { type = value; }
        }

        public int Decimals
        {
            get { return decimals; }
            set { decimals = value; }
        }
    }
}
