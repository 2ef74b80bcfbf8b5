/*
 * Drives the graphics adapter against a scene manager through a minimal host. Each test builds a
 * SceneManager, wraps it in SVUMineModellerGAL through SurveyXLTestHost, adds layers through the
 * adapter's layer list, and then checks the scene layers and records that result. The first test
 * adds elements and reads them back by layer, by bounds and after a removal. The second walks
 * layers by flat index across nesting, and the third checks which layers the top-level helper
 * lists. The host's toolbar, ribbon, dock and message members throw NotSupportedException, so any
 * call to them from the adapter would fail a test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.SurveyXL;
using BrireLix.Spatial.VU;
using BrireLix.Survey.MineModellerGAL;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using Xunit;
using TextAlignment = BrireLix.Survey.MineModellerGAL.TextAlignment;

namespace BrireLix.Tests.SurveyXL
{
    public class SurveyXLGraphicsTests
    {
        [Fact]
        public void DrawnLineTextAndPointBecomeLayerRecordsAndReadBack()
        {
            var manager = new SceneManager();
            IGraphics gal = new SVUMineModellerGAL(new SurveyXLTestHost(manager));
            IGraphicLayer pegs = gal.Layers.AddLayer("Pegs");
            // The new-object layer needs a record table before anything is added, because the
            // loose text added further down is written into it.
            manager.NewObjectlayer = manager.LayerSet.Add("New", true);
            manager.NewObjectlayer.Data = NewObjectTable();

            // As 035 draws a peg label: the frame line is created, moved to its layer and coloured; the text is created and placed on it.
            IGraphicElement line = gal.CreateElement(new LineStringZ(0, 0, 0, 10, 5, 0));
            line.Layer = pegs;
            line.Color = Color.Red;
            gal.AddElement(line);
            // The three unit axes form an identity transform, so the label keeps the world
            // orientation.
            IGraphicElement text = gal.CreateTextElement(new SPoint3D(3, 4, 0), "P1", new AffineTransform(new SPoint3D(1, 0, 0), new SPoint3D(0, 1, 0), new SPoint3D(0, 0, 1)));
            text.Layer = pegs;
            text.TextHeight = 2;
            text.TextAlignment = TextAlignment.BottomRight;
            text.Description = "peg P1";
            gal.AddElement(text);
            // A point with no layer lands on the work layer; a text with no layer is added to the new-object layer.
            gal.AddElement(gal.CreateElement(new PointZ(new SPoint3D(50, 50, 0))));
            gal.AddElement(gal.CreateTextElement(new SPoint3D(60, 60, 0), "loose", new AffineTransform(new SPoint3D(1, 0, 0), new SPoint3D(0, 1, 0), new SPoint3D(0, 0, 1))));

            // Only the line and the labelled text were put on Pegs, in that order: row 0 holds the
            // line geometry in GRAPHIC, and row 1 holds the text's description in DESCRIPTION.
            DataTable records = pegs.DataTable;
            Assert.Equal(2, records.Rows.Count);
            Assert.IsType<LineStringZ>(records.Rows[0]["GRAPHIC"]);
            Assert.Equal("peg P1", records.Rows[1]["DESCRIPTION"]);
            // The point and the text that had no layer each end up as the only geometry of their
            // own layer.
            Assert.IsType<PointZ>(manager.WorkLayer.AllGeometries.Single());
            Assert.IsType<GraphicTextZ>(manager.NewObjectlayer.AllGeometries.Single());

            // The layer is fetched again through the list's indexer, so the read-back does not use
            // the instance that AddLayer returned; the later Layer check shows that both compare
            // equal.
            var back = gal.GetElementsInLayer(gal.Layers[gal.Layers.IndexOf(pegs)]);
            // Colours are compared as ARGB values, because Color equality also compares how the
            // colour was made: Color.Red does not equal a colour rebuilt from the same ARGB value.
            Assert.Equal(Color.Red.ToArgb(), back.Single(e => !e.IsText()).Color.ToArgb());
            IGraphicElement label = back.Single(e => e.IsText());
            // TextHeight is a double, so it is compared to six decimal places.
            Assert.Equal(2, label.TextHeight, 6);
            Assert.Equal(TextAlignment.BottomRight, label.TextAlignment);
            Assert.Equal("peg P1", label.Description);
            Assert.Equal(pegs, label.Layer);

            // The box surrounds the label's insertion point (3, 4, 0), and the peg line from (0,
            // 0) to (10, 5) crosses it as well. Both Pegs elements are found, while the point at
            // (50, 50) and the text at (60, 60) are not.
            var near = gal.GetElementsInBounds(new BoundingBox(2, 3, -1, 4, 5, 1));
            Assert.Equal(2, near.Count);
            Assert.DoesNotContain(near, e => e.AsGeometry() is PointZ);

            // Removing the line drops its record, which leaves the text as the layer's only
            // element.
            gal.RemoveElement(back.Single(e => !e.IsText()));
            Assert.True(gal.GetElementsInLayer(pegs).Single().IsText());
        }

        [Fact]
        public void LayersRemovedAndInsertedByFlatIndexReachNestedLayers()
        {
            var manager = new SceneManager();
            IGraphics gal = new SVUMineModellerGAL(new SurveyXLTestHost(manager));
            IGraphicLayer survey = gal.Layers.AddLayer("Survey");
            IGraphicLayer stations = survey.Children.AddLayer("Stations");
            gal.Layers.AddLayer("Pegs");
            // The flat index counts nested layers in the same sequence as top-level ones, so this
            // is the position of Stations, which sits under Survey.
            int at = gal.Layers.IndexOf(stations);

            // Inserting at a nested layer's index places the new layer in that layer's parent set,
            // Survey's children, and at the same flat position.
            IGraphicLayer inserted = gal.Layers.InsertAt(at);
            Assert.Same(((SVUGraphicLayer)survey).Layer.Children, ((SVUGraphicLayer)inserted).Layer.ParentSet);
            Assert.Equal(at, gal.Layers.IndexOf(inserted));
            // Removal by flat index reaches the nested Stations layer, after which IndexOf returns
            // -1, the not-found value.
            gal.Layers.RemoveAt(gal.Layers.IndexOf(stations));
            Assert.Equal(-1, gal.Layers.IndexOf(stations));
            Assert.True(gal.Layers.Remove(inserted));
            // Only the two top-level layers remain; their names are read from the wrapped scene
            // layers' Description.
            Assert.Equal(new[] { "Survey", "Pegs" }, Enumerable.Range(0, gal.Layers.Count).Select(i => ((SVUGraphicLayer)gal.Layers[i]).Layer.Description));
        }

        [Fact]
        public void TopLevelLayersAreTheLayersOfTheRootListOnly()
        {
            var manager = new SceneManager();
            IGraphics gal = new SVUMineModellerGAL(new SurveyXLTestHost(manager));
            // AddLayer returns the new layer, so Stations is created under Survey in one chained
            // call.
            gal.Layers.AddLayer("Survey").Children.AddLayer("Stations");
            gal.Layers.AddLayer("Pegs");

            // This host's root list is flat: it holds the nested layer too (its name indented), so each name is listed once.
            Assert.Equal(new[] { "Survey", "  Stations", "Pegs" }, GraphicHelpers.GetTopLevelLayers(gal).Select(l => l.Name));
        }

        /// <summary>
        /// Gives the new-object layer a record table with a single GRAPHIC column that holds
        /// Geometry values.
        /// </summary>
        private static DataTable NewObjectTable()
        {
            var table = new DataTable();
            table.Columns.Add("GRAPHIC", typeof(Geometry));
            return table;
        }
    }

    /// <summary>The viewer's part of the add-in contract that the graphics use: its scene manager and layers.</summary>
    internal sealed class SurveyXLTestHost : ISpatialUIHost
    {
        public SurveyXLTestHost(SceneManager manager) { SceneManager = manager; }
        public SceneManager SceneManager { get; }
        public string HostName { get; set; } = "SurveyXL test host";
        /// <summary>
        /// The associated layer, placement flags and prompt are ignored: the layer is appended to
        /// the scene's root LayerSet and true is returned.
        /// </summary>
        public bool AddLayer(Layer layer, Layer associated = null, bool addUnder = false, bool prompt = true, bool addBottom = false) { SceneManager.LayerSet.Add(layer); return true; }
        public DialogResult ShowMessage(string msg, MessageBoxIcon icon = MessageBoxIcon.Asterisk) => throw new NotSupportedException();
        public DialogResult ShowMessage(string msg, MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.Warning) => throw new NotSupportedException();
        public void SetProgressPercentage(int perc) { }
        public void StatusMessage(string text) { }
        public ucLayerSet LayerControl => throw new NotSupportedException();
        public BarManager BarManager => throw new NotSupportedException();
        public DockManager DockManager => throw new NotSupportedException();
        public object ExternalHost => null;
        /// <summary>
        /// A new empty list is returned on each read, so nothing added to it is kept.
        /// </summary>
        public IList<AddinEntry> Addins => new List<AddinEntry>();
        public string LayoutRegistryKey => null;
        public BarManagerCategory AddBarManagerCategory(string name) => throw new NotSupportedException();
        public void AddRibbonPage(string pageName, int pageIndex, string groupName, int groupIndex) => throw new NotSupportedException();
        public Bar AddToolBar(string name, BarDockStyle dock = BarDockStyle.Top) => throw new NotSupportedException();
        public BarButtonItem AddToolBarButton(Bar tb, string category, string caption, Image glyph, string script) => throw new NotSupportedException();
        public BarButtonItem AddToolBarButton(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler) => throw new NotSupportedException();
        public BarButtonItem AddSubItemButton(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler) => throw new NotSupportedException();
        public BarCheckItem AddToolBarCheckItem(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler) => throw new NotSupportedException();
        public BarCheckItem AddSubItemCheckItem(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler) => throw new NotSupportedException();
        public void AddItemToRibbonPage(string pageName, string groupName, BarItem item) => throw new NotSupportedException();
        public void AddItemToRibbonQuickToolbar(BarItem item) => throw new NotSupportedException();
        public void InsertItemToRibbonQuickToolbar(BarItem item, int position) => throw new NotSupportedException();
    }
}
