/*
 * Tests for the MicroStation graphics layer. MSGraphics, GraphicElement and MicroStationElement
 * turn line strings, points and text into host elements and read them back as geometry. MSGraphics
 * also routes picked points and cursor moves from the host's command state to handlers. Every test
 * uses the one host session in MicroStationTestSession.App. Elements added through MSGraphics go
 * into that session's active design file, so they stay there for the tests that run later.
 */
using System.Collections.Generic;
using System.Linq;
using Bentley.Interop.MicroStationDGN;
using BrireLix.MineModeller.Connect.MSGAL;
using BrireLix.Spatial.SqlServer;
using BrireLix.Survey.MineModellerGAL;
using Xunit;

namespace BrireLix.Tests.MicroStation
{
    /// <summary>The host stand-in's one running session (the platform hands the first one made to add-ins).</summary>
    internal static class MicroStationTestSession
    {
        /// <summary>
        /// Runs once per AppDomain as a static readonly initializer. It reuses Application.Running
        /// when one exists and otherwise makes a new Application, so every test class here drives
        /// the same session.
        /// </summary>
        internal static readonly Application App = Application.Running ?? new Application();
    }

    /// <summary>
    /// xUnit runs tests that share a collection one after another, so the two classes here never
    /// touch the shared session at the same time.
    /// </summary>
    [Collection("MicroStationSession")]
    public class MSGraphicsTests
    {
        /// <summary>
        /// Reading App forces the static session to exist before any test body runs, and the test
        /// fails early if no session could be had.
        /// </summary>
        public MSGraphicsTests() { Assert.NotNull(MicroStationTestSession.App); }

        private static MSGraphics NewGraphics() { return new MSGraphics(); }

        [Fact]
        public void LineStringGoesIntoTheActiveModelAndReadsBack()
        {
            var graphics = NewGraphics();
            var changed = 0;
            // Counts FileChanged events. The single AddElement below is expected to raise exactly
            // one.
            graphics.FileChanged += (s, e) => changed++;
            var line = new LineStringZ(new SPoint3D(1000, 2000, 5), new SPoint3D(1010, 2000, 6), new SPoint3D(1010, 2020, 7));

            graphics.AddElement(graphics.CreateElement(line, graphics.ActiveLayer()));

            // The box spans 999..1011 in X, 1999..2021 in Y and 0..10 in Z, a margin of 1 around
            // the vertices at X 1000..1010, Y 2000..2020 and Z 5..7. Assert.Single then needs no
            // other element of the active model to fall inside it.
            var found = graphics.GetElementsInBounds(new BoundingBox(new SPoint3D(999, 1999, 0), new SPoint3D(1011, 2021, 10)));
            var back = Assert.IsType<LineStringZ>(Assert.Single(found).AsGeometry());
            Assert.Equal(3, back.VertexCount);
            Assert.Equal(new SPoint3D(1010, 2020, 7), back[2]);
            // A positive ID shows that the element received a host identity once it was added.
            Assert.True(found[0].ID > 0);
            Assert.Equal(1, changed);
        }

        [Fact]
        public void SinglePointIsStoredAsDegenerateLineAndReadsBackAsPoint()
        {
            // Built with a null layer. A lone point becomes a native LineElement with two
            // vertices, and AsGeometry recognises that degenerate line and returns a PointZ again.
            var element = new GraphicElement(new PointZ(new SPoint3D(3, 4, 5)), null);
            var native = Assert.IsType<LineElement>(element.GetElement());
            Assert.Equal(2, native.GetVertices().Length);
            var point = Assert.IsType<PointZ>(element.AsGeometry());
            Assert.Equal(new SPoint3D(3, 4, 5), point.Location);
        }

        [Fact]
        public void TextReadsBackWithOriginRotationAndPerCharacterLength()
        {
            var graphics = NewGraphics();
            // The columns send the x axis to (0,1,0) and the y axis to (-1,0,0), a quarter turn
            // about Z.
            var rotation = new AffineTransform(new SPoint3D(0, 1, 0), new SPoint3D(-1, 0, 0), new SPoint3D(0, 0, 1));
            var text = graphics.CreateTextElement(new SPoint3D(50, 60, 70), "PEG1", rotation);
            text.TextWidth = 2;
            graphics.AddElement(text);

            // Reads back through the static ToGeometry on the native element rather than through
            // the wrapper.
            var back = Assert.IsType<GraphicTextZ>(GraphicElement.ToGeometry(((GraphicElement)text).GetElement()));
            Assert.Equal("PEG1", back.Text);
            Assert.Equal(new SPoint3D(50, 60, 70), back.BasePoint3D);
            // Vx3D is the turned x axis scaled by TextWidth 2 alone, not by the four characters of
            // "PEG1", so the width is per character.
            Assert.Equal(new SPoint3D(0, 2, 0), back.Vx3D);
            Assert.True(text.IsText());
        }

        [Fact]
        public void TextReadsBackWithItsHeightOnTheUpVector()
        {
            var graphics = NewGraphics();
            var text = graphics.CreateTextElement(new SPoint3D(0, 0, 0), "AB", AffineTransform.Identity);
            text.TextWidth = 2;
            text.TextHeight = 5;
            var back = Assert.IsType<GraphicTextZ>(text.AsGeometry());
            Assert.Equal(new SPoint3D(2, 0, 0), back.Vx3D);
            // With the identity transform, width 2 lies along X and height 5 along the up vector
            // Y.
            Assert.Equal(new SPoint3D(0, 5, 0), back.Vy3D);
        }

        [Fact]
        public void ByLevelElementTakesItsLevelColour()
        {
            var graphics = NewGraphics();
            var level = MicroStationTestSession.App.ActiveDesignFile.AddNewLevel("By level colour");
            level.ElementColor = 100;
            var element = graphics.CreateElement(new LineStringZ(new SPoint3D(0, 0, 0), new SPoint3D(1, 0, 0)), new GraphicLayer(level));
            // The element has no colour of its own and takes level colour index 100, which is
            // expected to read back as the grey 100,100,100. Comparing ToArgb values compares the
            // colour only, not how the Color was made.
            Assert.Equal(System.Drawing.Color.FromArgb(100, 100, 100).ToArgb(), element.Color.ToArgb());
        }

        [Fact]
        public void TextAlignmentRoundTripsThroughHostJustification()
        {
            var text = new GraphicElement(new SPoint3D(0, 0, 0), "A", AffineTransform.Identity);
            foreach (TextAlignment alignment in new[] { TextAlignment.BottomLeft, TextAlignment.MiddleCenter, TextAlignment.TopRight })
            {
                text.TextAlignment = alignment;
                Assert.Equal(alignment, text.TextAlignment);
            }
            // The host has no baseline justification: such an alignment is refused.
            Assert.Throws<System.ArgumentException>(() => text.TextAlignment = TextAlignment.BaselineLeft);
        }

        [Fact]
        public void MicroStationElementTurnsGeometryIntoHostElementsAndBack()
        {
            var line = new MicroStationElement(new LineStringZ(new SPoint3D(0, 0, 0), new SPoint3D(5, 0, 1)), null);
            // With no layer given, the native element reports colour -1.
            Assert.Equal(-1, line.GetElement().Color);
            var back = Assert.IsType<LineStringZ>(line.AsGeometry());
            Assert.Equal(new SPoint3D(5, 0, 1), back[1]);

            var text = new MicroStationElement(new SPoint3D(1, 2, 3), "AB", AffineTransform.Identity);
            var textBack = Assert.IsType<GraphicTextZ>(text.AsGeometry());
            Assert.Equal("AB", textBack.Text);
            // A line element, which is not text, reports -1 for TextWidth.
            Assert.Equal(-1, line.TextWidth);
        }

        [Fact]
        public void MicroStationElementPairsTextAlignmentWithHostJustificationByMeaning()
        {
            var text = new MicroStationElement(new SPoint3D(1, 2, 3), "AB", AffineTransform.Identity);
            text.TextAlignment = TextAlignment.MiddleLeft;
            var native = (TextElement)text.GetElement();
            // MiddleLeft maps to the host's LeftCenter. The pairing goes by meaning, with vertical
            // and horizontal parts in the host's own order.
            Assert.Equal(MsdTextJustification.msdTextJustificationLeftCenter, native.TextStyle.Justification);
            native.TextStyle.Justification = MsdTextJustification.msdTextJustificationRightBottom;
            // Changing the native style is seen straight away, so TextAlignment is read from the
            // host element each time.
            Assert.Equal(TextAlignment.BottomRight, text.TextAlignment);
        }

        [Fact]
        public void MicroStationElementNamesAnShxFontAsShx()
        {
            var text = new MicroStationElement(new SPoint3D(1, 2, 3), "AB", AffineTransform.Identity);
            ((TextElement)text.GetElement()).TextStyle.Font = new Font { Name = "romans", Type = MsdFontType.msdFontTypeSHX };
            // For a font of SHX type, FontFamily is the font name with "Shx:" in front.
            Assert.Equal("Shx:romans", text.FontFamily);
        }

        [Fact]
        public void ProjectionLongerThanOneBlockIsSplitIntoDesignFilePropertiesAndJoinedBack()
        {
            var graphics = NewGraphics();
            // 14 characters of header, 600 filler characters and the closing bracket make a
            // 615-character string that must split and join without loss.
            var wkt = "PROJCS[\"Test\"," + new string('x', 600) + "]";
            graphics.ProjectionWKT = wkt;
            Assert.Equal(wkt, graphics.ProjectionWKT);
        }
    }

    [Collection("MicroStationSession")]
    public class PointInputToolTests
    {
        [Fact]
        public void PickedPointsReachThePointHandlerUntilPointInputIsSwitchedOff()
        {
            var app = MicroStationTestSession.App;
            var graphics = new MSGraphics();
            var picked = new List<PointEventArgs>();
            graphics.EnablePointEvents("Pick a point", (s, e) => picked.Add(e), null);
            // Turning point input on also shows the given text as the host prompt.
            Assert.Equal("Pick a point", app.PromptText);

            app.CommandState.PickPoint(new Point3d { X = 10, Y = 20, Z = 30 }, app.ActiveDesignFile.Views[1]);
            Assert.Equal(new[] { 10.0, 20.0, 30.0 }, new[] { picked[0].X, picked[0].Y, picked[0].Z });

            // Null handlers switch point input off, so the later pick reaches no handler and the
            // list keeps its one entry.
            graphics.EnablePointEvents(null, null, null);
            app.CommandState.PickPoint(new Point3d { X = 1, Y = 1, Z = 1 }, app.ActiveDesignFile.Views[1]);
            Assert.Single(picked);
        }

        [Fact]
        public void TrackingToolHandsCursorMovesAndDataPointsOn()
        {
            var app = MicroStationTestSession.App;
            var graphics = new MSGraphics();
            var moves = new List<PointEventArgs>();
            var points = new List<PointEventArgs>();
            // The second handler gets data points and the third gets cursor moves, so each list
            // should receive only its own kind of event.
            graphics.EnablePointEvents("Track", (s, e) => points.Add(e), (s, e) => moves.Add(e));

            app.CommandState.MoveCursor(new Point3d { X = 4, Y = 5, Z = 6 }, app.ActiveDesignFile.Views[1]);
            app.CommandState.PickPoint(new Point3d { X = 7, Y = 8, Z = 9 }, app.ActiveDesignFile.Views[1]);

            Assert.Equal(4, Assert.Single(moves).X);
            Assert.Equal(9, Assert.Single(points).Z);
            // Switches point input off again so that no handler outlives the test in the shared
            // session.
            graphics.EnablePointEvents(null, null, null);
        }
    }
}
