/*
 * Each test builds model pieces in memory, changes them the way the workspace does, and checks the
 * lookups afterwards. These are lookups by name in ALModels or a model set after a move or rename,
 * by index value after a binary save and load, and of the script text after loading a script file.
 * Saved tables go through a MemoryStream in SavedAndLoaded, which also checks that the reader
 * consumed every byte.
 */
using System;
using System.IO;
using System.Linq;
using BrireLix.QubeXL.Objects;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.QubeXL
{
    /// <summary>
    /// The named collections of the QubeXL model engine (049) kept in step on renames, model sets read
    /// back from XML, indexed columns saved and loaded with their table, and model script files.
    /// </summary>
    public partial class QubeXLObjectsTests
    {
        /// <summary>Written as the model writes a table and read back as a table of a loaded file.</summary>
        private static Table SavedAndLoaded(Table table)
        {
            var stream = new MemoryStream();
            table.Write(new BinaryWriter(stream));
            stream.Position = 0;
            var read = new Table("Read");
            read.Read(new BinaryReader(stream));
            // The reader must stop exactly where the writer ended; reading less or more would
            // leave the position elsewhere.
            Assert.Equal(stream.Length, stream.Position);
            return read;
        }

        [Fact]
        public void LearningModelDraggedToAnotherTableIsFoundThereUnderItsNewName()
        {
            var ore = QubeXLTable("Ore", out _);
            var waste = new Table("Waste");
            ore.Parent.Tables.Add(waste);
            var grade = new ALModel(ore) { Name = "grade" };
            ore.ALModels.Add(grade);

            // As the workspace tree moves a dropped model: out of its table, into the other.
            ore.ALModels.Remove(grade);
            waste.ALModels.Insert(0, grade);
            // The rename comes after the move, so the key must change in the waste table's
            // collection: the model is found there under its new name and not in ore.
            grade.Name = "grade fit";

            Assert.Same(grade, waste.ALModels["grade fit"]);
            Assert.False(ore.ALModels.ContainsKey("grade fit"));
        }

        [Fact]
        public void ModelSetWrittenAsXmlReadsBackEachModelUnderItsName()
        {
            var set = new ModelSet { BasePath = _dir };
            set.Add(new Model { Name = "North", FileName = Path.Combine(_dir, "North" + Model.QubeXLFileExtension) });
            set.Add(new Model { Name = "South", FileName = Path.Combine(_dir, "South" + Model.QubeXLFileExtension) });

            var read = new ModelSet { BasePath = _dir };
            // ToString gives the set's XML. Read back under the same BasePath, the models return
            // in order, with their file paths.
            read.FromXml(set.ToString());

            Assert.Equal(new[] { "North", "South" }, read.Select(m => m.Name));
            Assert.Equal(Path.Combine(_dir, "South" + Model.QubeXLFileExtension), read["South"].FileName);
        }

        [Fact]
        public void ModelsTakenOutOfAModelSetCanBeRenamed()
        {
            var set = new ModelSet { BasePath = _dir };
            var north = new Model { Name = "North" };
            var south = new Model { Name = "South" };
            set.Add(north);
            set.Add(south);

            // Renames after Remove and after Clear must not throw, as the set no longer holds
            // these models.
            set.Remove(north);
            north.Name = "North pit";
            set.Clear();
            south.Name = "South pit";

            Assert.Empty(set);
        }

        [Fact]
        public void IndexedSignedByteColumnIsSavedAndLoadedWithItsIndex()
        {
            var ore = QubeXLTable("Ore", out _);
            ore.AddColumn("bench", typeof(sbyte));
            ore.AddColumn("t", typeof(double));
            // A negative and a positive key check that the signed byte survives the save; the
            // lookup of -3 must find only the row with t 100.
            ore.Add(new object[] { (sbyte)-3, 100.0 });
            ore.Add(new object[] { (sbyte)4, 250.0 });
            ore.Columns["bench"].Indexed = true;

            var read = SavedAndLoaded(ore);

            Assert.Equal(new[] { 100.0 }, read.Lookup("bench", (sbyte)-3).Select(r => (double)r.Item["t"]));
        }

        [Fact]
        public void IndexedGeometryColumnWithAnEmptyCellIsSavedAndLoadedWithItsIndex()
        {
            var pits = QubeXLTable("Pits", out _);
            pits.AddColumn("t", typeof(double));
            pits.Add(new object[] { 100.0 });
            pits.Add(new object[] { 250.0 });
            pits.Add(new object[] { 10.0 });
            // The geometry column is added after the rows and only rows 0 and 2 get a shape, so
            // the indexed column has an empty middle cell.
            pits.AddColumn("shape", typeof(Geometry));
            pits.Columns["shape"].SetValue(0, Geometry.Parse("POINT(10 20)"));
            pits.Columns["shape"].SetValue(2, Geometry.Parse("POINT(50 60)"));
            pits.Columns["shape"].Indexed = true;

            var read = SavedAndLoaded(pits);

            Assert.True(read.Columns["shape"].Indexed);
            // The reloaded table keeps all three rows in order, including the one with no shape.
            Assert.Equal(new object[] { 100.0, 250.0, 10.0 }, Enumerable.Range(0, 3).Select(i => read.Columns["t"].GetValue(i)));
        }

        [Fact]
        public void ScriptFileOpenedIntoAModelIsTheCodeTheModelSaves()
        {
            var file = Path.Combine(_dir, "plan" + Model.QubeXLScriptFileExtension);
            File.WriteAllText(file, "var rate = 0.25;");

            var model = new Model();
            // Loading a file with the script extension sets ScriptCode to the file's text exactly.
            model.Load(file);

            Assert.Equal("var rate = 0.25;", model.ScriptCode);
        }
    }
}
