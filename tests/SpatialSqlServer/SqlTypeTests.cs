/*
 * Tests that the SQL Server wrapper types survive the ways a database or serializer rebuilds them.
 * Each test builds a value, writes it out through its binary or XML members, loads a fresh
 * instance made by the parameterless constructor, and compares the two by their text form or
 * count. Null geometry values are checked to report IsNull. One test checks that the KML table
 * function respects a SqlChars length shorter than its buffer, and one checks that encryption
 * round-trips. The encryption key is set on the Encryption type itself, so it is cleared at the
 * end of that test.
 */
using System;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Xml;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.SpatialSqlServer
{
    public class SqlTypeTests
    {
        // SQL Server loads a stored value as done here: the parameterless constructor, then Read
        // over the bytes that Write stored.
        static T Stored<T>(Microsoft.SqlServer.Server.IBinarySerialize value) where T : Microsoft.SqlServer.Server.IBinarySerialize, new()
        {
            var ms = new MemoryStream();
            value.Write(new BinaryWriter(ms));
            // Rewind to the start, or Read would begin at the end of what Write just stored.
            ms.Position = 0;
            var loaded = new T();
            loaded.Read(new BinaryReader(ms));
            return loaded;
        }

        [Fact]
        public void StoredValuesLoadBack()
        {
            var profile = SqlGeoProfile.Parse("GEOPROFILE(0 0 0,0 0 -1,5 8,12 20)");
            // Equal text proves that every part the text form shows came back through Read.
            Assert.Equal(profile.ToString(), Stored<SqlGeoProfile>(profile).ToString());
            var histogram = SqlHistogram.Parse("((0 1 2 0.2 0.8 1 0.68)(1 2 1 1.5 1.5 1.5 2.25))");
            Assert.Equal(histogram.ToString(), Stored<SqlHistogram>(histogram).ToString());
            var scriptlet = SqlScriptlet.Parse("Scriptlet(name=area,script=<<<return 1;>>>)");
            Assert.Equal(scriptlet.ToString(), Stored<SqlScriptlet>(scriptlet).ToString());
        }

        [Fact]
        public void StoredControlPointTransformLoadsBack()
        {
            // This type is checked by its count rather than its text, so it follows the same steps
            // inline instead of calling Stored.
            var transform = new SqlControlPointTransform(new ControlPointTransform());
            transform.Add(new SqlPoint3D(new SPoint3D(0, 0, 0)), new SqlPoint3D(new SPoint3D(10, 20, 0)));
            transform.Add(new SqlPoint3D(new SPoint3D(1, 0, 0)), new SqlPoint3D(new SPoint3D(11, 20, 0)));
            var ms = new MemoryStream();
            transform.Write(new BinaryWriter(ms));
            ms.Position = 0;
            var loaded = new SqlControlPointTransform();
            loaded.Read(new BinaryReader(ms));
            // Two pairs were added, so a count of 2 shows that both survived.
            Assert.Equal(2, loaded.Count);
        }

        // The null cap reaches the database as SQL NULL.
        [Fact]
        public void NullCapIsSqlNull()
        {
            Assert.True(new SqlGeometry(Cap.Null).IsNull);
        }

        // So do the null disc, cone and open cone; the viewer's null cone reads as null too.
        [Fact]
        public void NullDiscAndConesAreSqlNull()
        {
            Assert.True(new SqlGeometry(Disc.Null).IsNull);
            Assert.True(new SqlGeometry(Cone.Null).IsNull);
            Assert.True(new SqlGeometry(OpenCone.Null).IsNull);
            // This null comes from the BrireLix.Spatial namespace rather than the SqlServer
            // wrapper.
            Assert.True(BrireLix.Spatial.Cone.Null.IsNull);
        }

        // An XML serializer makes the value with the parameterless constructor, then hands it the
        // element that WriteXml wrote.
        [Fact]
        public void GeometryReadFromXmlKeepsItsShape()
        {
            var geometry = new SqlGeometry(Geometry.Parse("LINESTRING(0 0,3 4)"));
            var text = new StringWriter();
            using (var w = XmlWriter.Create(text))
            {
                w.WriteStartElement("SqlGeometry");
                geometry.WriteXml(w);
                w.WriteEndElement();
            }
            var reader = XmlReader.Create(new StringReader(text.ToString()));
            // This positions the reader on the SqlGeometry element, where a serializer would hand
            // it over.
            reader.MoveToContent();
            var back = new SqlGeometry();
            back.ReadXml(reader);
            Assert.Equal(geometry.ToString(), back.ToString());
        }

        [Fact]
        public void ParameterDefinitionListReadFromXmlKeepsItsDefinitions()
        {
            var list = SqlParameterDefinitionList.Parse("ParameterDefinitionList(ParameterDefinition(name=depth,type=float,value=2.5))");
            var doc = new XmlDocument();
            // The navigator's writer appends its content to the document only once it is disposed,
            // so DocumentElement is read after the using block.
            using (var w = doc.CreateNavigator().AppendChild())
                list.WriteXml(w);
            var back = new SqlParameterDefinitionList();
            back.ReadXml(doc.DocumentElement);
            Assert.Equal(list.ToString(), back.ToString());
        }

        // A value set shorter than its buffer, which still holds more text after it.
        [Fact]
        public void KmlTableFunctionReadsTheValueOnly()
        {
            string kml = "<kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document><Placemark><name>a</name>"
                + "<Point><coordinates>1,2</coordinates></Point></Placemark></Document></kml>";
            // The buffer holds the document followed by a second "<kml/>" element.
            var chars = new SqlChars((kml + "<kml/>").ToCharArray());
            // The logical length now stops at the end of the first document, so only that text
            // should be read.
            chars.SetLength(kml.Length);
            // One placemark gives exactly one row; reading past the set length would pull in the
            // trailing element.
            Assert.Single(SqlKml.KmlTVF("name", "system", "level", "side", chars, "").Cast<object>());
        }

        // No algorithm named gives the default one; a whole number of blocks comes back unpadded.
        [Fact]
        public void DefaultKeyEncryptsAndDecryptsBack()
        {
            // The bytes run from 1 to 32.
            byte[] data = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
            Encryption.SetEncryptionKey("", "secret");
            byte[] encrypted = Encryption.Encrypt(new SqlBytes(data)).Value;
            Assert.NotEqual(data, encrypted);
            Assert.Equal(data, Encryption.Decrypt(new SqlBytes(encrypted)).Value);
            // The key lives on the type, so it is cleared here to keep it out of other tests.
            Encryption.ClearEncryptionKey();
        }
    }
}
