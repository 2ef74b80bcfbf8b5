/*
 * Measures the distance between two clicked points and stores it as a line in a dimension layer.
 * The first left click fixes the start point. Mouse moves then update the end point and redraw a
 * line with its length label through DrawDynamics. The second left click adds a LineStringZ row,
 * writes the length into the dimension columns where they exist, and ends the command. A right
 * click returns to picking the start point.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using BrireLix;
using BrireLix.Spatial;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.Extensions;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.VU.Commands
{
    public class LengthDimensionCommand : CommandHandlerBase
    {
        #region Fields

        /// <summary>
        /// Start point in world coordinates, set by the first left click.
        /// </summary>
        private SPoint3D _selectPt1;
        /// <summary>
        /// End point; it equals the start point right after the first click and then follows the
        /// mouse.
        /// </summary>
        private SPoint3D _selectPt2;

        private Cursor _cursor;

        private Cursor _selectCursor = new Cursor(typeof(BrireLix.Spatial.VU.Commands.SelectLineCommand), "SelectCursor.cur");
        private Font _lengthFont = new Font("Courier New", 12, FontStyle.Bold);
        /// <summary>
        /// Numeric format for the drawn label and the stored text; "F1" gives one decimal place.
        /// </summary>
        private string _lenFormat = "F1";
        private Brush _labelBrush = new SolidBrush(Color.Gray);
        /// <summary>
        /// Image paths that are read only when GetLayer creates a new dimension layer.
        /// </summary>
        private string _startImagePath = "arrow.png";
        private string _endImagePath = "arrow90.png";
        /// <summary>
        /// Default colour given only to a newly created dimension layer; it has no effect on an
        /// existing or custom layer.
        /// </summary>
        public SVUColor LineColour = SVUColor.Red;

        /// <summary>
        /// Key used both to look up the dimension layer in the layer set and to create it.
        /// </summary>
        public const string DimensionLayerKey = "8E37677E-FB17-4E79-A629-E48D734A30C9";

        /// <summary>
        /// True while waiting for the start point and false once it is set, which turns on mouse
        /// tracking and dynamic drawing.
        /// </summary>
        private bool _selectFirstPoint = true;
        /// <summary>
        /// Column names used both when creating the layer and when filling a new row.
        /// </summary>
        private string _dimLenColumn = "LengthDimension";
        private string _dimLenStrColumn = "Text";
        /// <summary>
        /// When set, GetLayer returns this layer instead of looking one up, so no new layer is
        /// built.
        /// </summary>
        private Layer _customLayer;
        #endregion Fields

        #region Constructors

        public LengthDimensionCommand()
            : base()
        {
        }

        #endregion Constructors

        #region Methods

        #region Implementation


        private Cursor CustomCursor()
        {
            return _selectCursor;
        }

        #endregion Implementation

        #endregion Methods

        #region Properties

        #region Required

        public override string Name
        {
            get { return "Select Dimension"; }
        }

        #endregion Required

        #region Optional

        /// <summary>
        /// Each start resets the command to picking the start point and subscribes DrawDynamics;
        /// OnCleanup restores the cursor and removes the subscription.
        /// </summary>
        protected override void OnStartup()
        {
            _cursor = Manager.Cursor;		// save cursor
            Manager.Cursor = CustomCursor();
            Manager.Prompt("Left click to pick the dimension start point and left click again to pick the end point.");

            _selectFirstPoint = true;

            Manager.DrawDynamics += DrawDynamics;

        }

        protected override void OnCleanup()
        {
            Manager.Cursor = _cursor;
            Manager.DrawDynamics -= DrawDynamics;
        }

        public Font Font
        {
            get { return _lengthFont; }
            set { _lengthFont = value; }
        }

        public string Format
        {
            get { return _lenFormat; }
            set { _lenFormat = value; }
        }

        public Brush Brush
        {
            get { return _labelBrush; }
            set { _labelBrush = value; }
        }

        public string StartImagePath
        {
            get { return _startImagePath; }
            set { _startImagePath = value; }
        }

        public string EndImagePath
        {
            get { return _endImagePath; }
            set { _endImagePath = value; }
        }

        public SPoint3D SelectPt1
        {
            get { return _selectPt1; }
        }

        public SPoint3D SelectPt2
        {
            get { return _selectPt2; }
        }

        public Layer CustomLayer
        {
            get { return _customLayer; }
            set { _customLayer = value; }
        }
        public string CustomDimensionColumn
        {
            get { return _dimLenColumn; }
            set { _dimLenColumn = value; }
        }
        public string CustomDimensionStringColumn
        {
            get { return _dimLenStrColumn; }
            set { _dimLenStrColumn = value; }
        }

        /// <summary>
        /// Returns the custom layer if set, otherwise the layer found by DimensionLayerKey,
        /// otherwise a newly built one. A new layer gets an auto-increment dim_id, a Geometry
        /// column and the two dimension columns, and only its top-centre text position is enabled.
        /// An existing layer is returned as it is, so its columns may differ.
        /// </summary>
        private Layer GetLayer()
        {
            var layer = _customLayer ?? Manager.LayerSet.Lookup(DimensionLayerKey);
            if (layer == null)
            {
                var table = new System.Data.DataTable("DimensionTable");
                table.Columns.Add("dim_id", typeof(Int32)).AutoIncrement = true;
                table.Columns.Add("Geometry", typeof(Geometry));
                table.Columns.Add(CustomDimensionColumn, typeof(double));
                table.Columns.Add(CustomDimensionStringColumn, typeof(string));

                layer = new Layer(Manager, DimensionLayerKey, Manager.LayerSet, true);
                layer.Description = "DimensionTable";
                layer.Data = table;
                // With the default column name, this label expression is CAST(LengthDimension AS
                // DECIMAL(15,1)).
                layer.TextColumn = "CAST(" + CustomDimensionColumn + " AS DECIMAL(15,1))";
                layer.AlignText = true;
                layer.TextHorizontalPlacement = HorizontalPlacement.Center;
                layer.TextVerticalPlacement = VerticalPlacement.Top;
                layer.TextPlacements.BottomCenter = PositioningPriority.None;
                layer.TextPlacements.BottomLeft = PositioningPriority.None;
                layer.TextPlacements.BottomRight = PositioningPriority.None;
                layer.TextPlacements.MiddleCenter = PositioningPriority.None;
                layer.TextPlacements.MiddleLeft = PositioningPriority.None;
                layer.TextPlacements.MiddleRight = PositioningPriority.None;
                layer.TextPlacements.TopCenter = PositioningPriority.High;
                layer.TextPlacements.TopLeft = PositioningPriority.None;
                layer.TextPlacements.TopRight = PositioningPriority.None;
                layer.StartImage = new ImageWrapper(StartImagePath);
                layer.EndImage = new ImageWrapper(EndImagePath);
                layer.AlignEndImage = true;
                layer.AlignStartImage = true;
                layer.DefaultColour = LineColour;

            }
            return layer;
        }

        /// <summary>
        /// Paints the preview line and its label in screen space. It does nothing before the first
        /// pick, and also when both points fall on the same screen point, where the length would be
        /// zero and the rectangle below would have no size.
        /// </summary>
        private void DrawDynamics(SpatialVUScene scene, Graphics g)
        {
            if (g != null)
            {
                if (_selectFirstPoint)
                    return;

                var scrPt1 = scene.WorldCoordsToScreenF(_selectPt1);
                var scrPt2 = scene.WorldCoordsToScreenF(_selectPt2);

                if (new PointF(scrPt1.X, scrPt1.Y).Equals(new PointF(scrPt2.X, scrPt2.Y)))
                    return;
                var dimString = LengthEnteredString();
                var strBounds = g.MeasureString(dimString, Font);

                // Screen distance between the points; for example, (0,0) to (30,40) gives 50.
                var fLineLen = (float)Math.Sqrt(
                    ((scrPt1.X - scrPt2.X) * (scrPt1.X - scrPt2.X))
                    + ((scrPt1.Y - scrPt2.Y) * (scrPt1.Y - scrPt2.Y))
                    );
                // Nothing is drawn unless both screen points pass the scene's NotOverFlow test.
                if (scene.NotOverFlow(scrPt1) && scene.NotOverFlow(scrPt2))
                {

                    PointF[] pt3 = new PointF[3];

                    using (var pen = new Pen(Color.Black, 2))
                        g.DrawLine(pen, scrPt1, scrPt2);
                    // The square of side fLineLen at scrPt1 is mapped onto the three points below,
                    // which rotates about scrPt1 so that the square's top edge lies along the
                    // line.
                    RectangleF sRect = new RectangleF(scrPt1, new SizeF(fLineLen, fLineLen));
                    pt3[0] = scrPt1;
                    pt3[1] = scrPt2;
                    // The third point is scrPt1 plus the line's direction turned a quarter turn at
                    // the same length. From (0,0) to (10,0) it is (0,10), which makes the matrix
                    // the identity; from (0,0) to (0,10) it is (-10,0), a 90 degree rotation.
                    pt3[2] = new PointF(scrPt1.X + (scrPt1.Y - scrPt2.Y), scrPt1.Y + (scrPt2.X - scrPt1.X));




                    using (var matrix = new Matrix(sRect, pt3))
                    {
                        using (var randMatrix = g.Transform)
                        {
                            try
                            {
                                // The rotation is combined with the transform already set on the
                                // graphics.
                                matrix.Multiply(randMatrix, MatrixOrder.Prepend);
                                g.Transform = matrix;

                                var textSize = g.MeasureString(dimString, Font);

                                // In the rotated frame the label is centred along the line and
                                // raised one and a half text heights above it; for example, a 100
                                // pixel line with 40 pixel wide text starts the label 30 pixels
                                // from scrPt1.
                                g.DrawString(dimString, Font, Brush,
                                    new PointF(scrPt1.X + ((fLineLen - textSize.Width) / 2.0f),
                                        scrPt1.Y - (textSize.Height * 1.5f)));
                            }
                            catch
                            {
                            }
                            finally
                            {
                                // The saved transform is put back in every case, so later drawing
                                // on g is not rotated; errors from the drawing inside are dropped.
                                g.Transform = randMatrix;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Both picks are converted with PointToCartesian before measuring, so the distance is not
        /// taken in raw world coordinates.
        /// </summary>
        public double LengthEntered
        {
            get
            {
                var pc1 = Manager.ProjectionData.PointToCartesian(_selectPt1);
                var pc2 = Manager.ProjectionData.PointToCartesian(_selectPt2);
                return pc1.DistanceTo(pc2);
            }
        }

        /// <summary>
        /// Formats the length with Format and appends the projection's EllipsoidAxisUnit text; with
        /// "F1", a length of 12.34 shows as 12.3 followed by that text.
        /// </summary>
        public string LengthEnteredString()
        {
            return LengthEntered.ToString(Format) + Manager.ProjectionData.EllipsoidAxisUnit;
        }

        /// <summary>
        /// The mouse is tracked only once a start point exists.
        /// </summary>
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!_selectFirstPoint)
            {
                _selectPt2 = Manager.MouseWorldLocation();
                Manager.RefreshDynamics();
            }
        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {		// Left Mouse Btn to perform defined action.
                if (_selectFirstPoint)
                {
                    _selectFirstPoint = false;
                    _selectPt1 = Manager.MouseWorldLocation();
                    // Starting with both points equal keeps DrawDynamics from drawing until the
                    // mouse moves.
                    _selectPt2 = _selectPt1;
                    Manager.Prompt("Left click to pick the dimension end point.");
                    Manager.RefreshDynamics();
                }
                else
                {
                    try
                    {
                        _selectPt2 = Manager.MouseWorldLocation();
                        var layer = GetLayer();
                        // The result of AddGeometry is used as a DataRow so that the length
                        // columns can be filled.
                        var row = layer.AddGeometry(
                                new LineStringZ(_selectPt1, _selectPt2)) as System.Data.DataRow;

                        // These column checks let rows go into custom or existing layers that lack
                        // either dimension column.
                        if (row.Table.Columns.Contains(CustomDimensionColumn))
                            row[CustomDimensionColumn] = LengthEntered;
                        if (row.Table.Columns.Contains(CustomDimensionStringColumn))
                            row[CustomDimensionStringColumn] = LengthEnteredString();
                        Manager.RefreshScenes();
                    }
                    finally
                    {
                        // The finally block ends the command and clears Manager even if adding
                        // throws, and the exception still propagates.
                        FireOnEnded();
                        Manager = null;
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Discards the start point so the next left click picks a new one, and the redraw
                // removes the preview line.
                _selectFirstPoint = true;
                Manager.RefreshDynamics();
            }
        }

        #endregion Optional

        #endregion Properties
    }
}
