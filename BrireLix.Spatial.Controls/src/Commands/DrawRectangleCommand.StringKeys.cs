/*
 * Lets the user draw a strip shaped like a rectangle by clicking a start point and then an end
 * point, shows a live preview while the mouse moves, and on the second click adds the result to
 * the scene. The result is a polygon, a closed line, two side lines or three lines, or nothing if
 * no output flag is set. Mouse handlers set the two points and the state counter. Each change
 * calls BuildGeometry, which rebuilds a six-vertex outline from the points, the view direction and
 * the left and right offsets. Refresh then redraws that outline through DrawDynamics. Property
 * setters also rebuild and redraw at once, so changes show while a rectangle is being drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.WinFormsFE;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Commands {
    public class DrawRectangleCommand : DrawCommandBase {
        /// <summary>
        /// Only 0 and 1 are set: 0 while the start point follows the mouse, 1 after the first left
        /// click, when the end point follows it.
        /// </summary>
        private int mState;
        private Pen mLinePen = new Pen(Color.Gray, 2);
        /// <summary>
        /// Alpha 128 gives a half-transparent white fill, used only for polygon previews. OnCleanup
        /// disposes it and OnStartup recreates it, so a restarted command can still fill.
        /// </summary>
        private Brush mFillBrush = new SolidBrush(Color.FromArgb(128, Color.White));
        private SPoint3D mStartPoint;
        private SPoint3D mEndPoint;
        private bool mIs3D = true;
        private double mLength = 0.0;
        /// <summary>
        /// Last outline built by BuildGeometry, or null when there is no usable outline.
        /// DrawDynamics and the commit click both skip their work when it is null.
        /// </summary>
        private LineStringZ mRect = null;
        /// <summary>
        /// Half the size of the start marker in pixels: 10 draws a cross spanning 20 by 20 pixels.
        /// </summary>
        private int mMarkerLength = 10;
        /// <summary>
        /// When true, BuildGeometry keeps mLength and moves the end point along the drag direction
        /// to match it, instead of measuring the length from the points.
        /// </summary>
        private bool mFixedLength = false;
        /// <summary>
        /// The four output flags are tested in OnMouseDown in this order: polygon, closed, two
        /// lines, three lines. The first true one decides what is added.
        /// </summary>
        private bool mDrawPolygon = false;
        private bool mDrawClosed = false;
        private bool mDraw2Lines = false;
        private bool mDraw3Lines = false;
        /// <summary>
        /// The offsets are widths on either side of the start-to-end centre line. They are in
        /// cartesian units, because BuildGeometry scales the side vector so one unit maps to one
        /// cartesian unit at the start point.
        /// </summary>
        private double mLeftOffset = 0.0;
        private double mRightOffset = 0.0;

        public DrawRectangleCommand() : base() {
        }

        #region IVUCommand Members

        public override string Name {
            get { return "<STR_DrawRectangleCommand>"; }
        }

        public Pen Pen {
            get { return this.mLinePen; }
            set { this.mLinePen = value; }
        }

        /// <summary>
        /// The setter does nothing unless FixedLength is already true. In that case the end point
        /// is moved at once so the outline has the new length.
        /// </summary>
        public double Length {
            get { return this.mLength; }
            set {
                if (this.mFixedLength) {
                    this.mLength = value;
                    this.BuildGeometry();
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Turning this on keeps the last measured mLength as the fixed target until Length is set.
        /// </summary>
        public bool FixedLength {
            get { return this.mFixedLength; }
            set {
                this.mFixedLength = value;
                this.BuildGeometry();
                this.Refresh();
            }
        }

        public bool Is3D {
            get { return mIs3D; }
            set {
                this.mIs3D = value;
                this.BuildGeometry();
                this.Refresh();
            }
        }

        public bool DrawPolygon {
            get { return this.mDrawPolygon; }
            set {
                this.mDrawPolygon = value;
                this.BuildGeometry();
                this.Refresh();
            }
        }

        public bool DrawClosed {
            get { return this.mDrawClosed; }
            set {
                this.mDrawClosed = value;
                this.BuildGeometry();
                this.Refresh();
            }
        }

        public bool Draw2Lines {
            get { return this.mDraw2Lines; }
            set {
                this.mDraw2Lines = value;
                this.BuildGeometry();
                this.Refresh();
            }
        }

        public bool Draw3Lines {
            get { return this.mDraw3Lines; }
            set {
                this.mDraw3Lines = value;
                this.BuildGeometry();
                this.Refresh();
            }
        }

        public double LeftOffset {
            get { return this.mLeftOffset; }
            set {
                this.mLeftOffset = value;
                this.BuildGeometry();
                this.Refresh();
            }
        }

        public double RightOffset {
            get { return this.mRightOffset; }
            set {
                this.mRightOffset = value;
                this.BuildGeometry();
                this.Refresh();
            }
        }

        /// <summary>
        /// Raised by BuildGeometry each time it measures the length from the points, so only in
        /// state 1 with FixedLength off. Setting Length does not raise it.
        /// </summary>
        public event EventHandler LengthChanged;

        #endregion

        #region Spatial Command Implementation

        /// <summary>
        /// Recomputes mRect from the state, the two points and the options, leaving null when there
        /// is no manager, no start point yet, or a degenerate drag.
        /// </summary>
        protected void BuildGeometry() {
            if (this.Manager != null) {
                if (this.mState != 0) {
                    if (!this.FixedLength) {
                        // The length is measured between the cartesian conversions of the two
                        // points, not between the raw SPoint3D values.
                        this.mLength = (this.Manager.ProjectionData.PointToCartesian(this.mEndPoint) - this.Manager.ProjectionData.PointToCartesian(this.mStartPoint)).Length();
                        if (this.LengthChanged != null)
                            this.LengthChanged(this, EventArgs.Empty);
                        // Right after the first click the end point equals the start point, so the
                        // length is 0 and no outline is built until the mouse moves.
                        if (this.mLength < 0.00001) {
                            this.mRect = null;
                            return;
                        }
                    }

                    SPoint3D firstBranch = this.mEndPoint - this.mStartPoint;
                    SPoint3D zVector = this.Manager.ActiveScene.ViewZVector;
                    // The cross product of the drag direction with the view Z vector is
                    // perpendicular to both, so it lies across the drag as seen in the view. The
                    // sign flip decides which side RightOffset goes to.
                    SPoint3D zCross = firstBranch.Cross(zVector);
                    SPoint3D vector = zCross.Normalize() * -1;

                    // A drag parallel to the view Z vector, or a zero drag when fixed length skips
                    // the length check, gives a cross product of near zero length. The outline is
                    // then dropped.
                    if (vector.Length() < 0.0001) {
                        this.mRect = null;
                        return;
                    }

                    // tempLength is the cartesian distance covered by one unit step along the side
                    // vector from the start point. For example, if that step spans 2 cartesian
                    // units, dividing halves the vector, and a RightOffset of 3 then gives 3
                    // cartesian units.
                    double tempLength = (this.Manager.ProjectionData.PointToCartesian(vector + this.mStartPoint) - this.Manager.ProjectionData.PointToCartesian(this.mStartPoint)).Length();

                    vector = vector / tempLength;

                    // The end point is rescaled along its raw direction by mLength over the
                    // current cartesian length. For example, with a raw distance of 5, a cartesian
                    // length of 10 and mLength 4, the end moves to start plus direction times 4 /
                    // 10 * 5 = 2 raw units.
                    if (this.FixedLength) {
                        SPoint3D firstBranchNormalized = this.mEndPoint - this.mStartPoint;
                        double normalizationFactor = firstBranchNormalized.Length();
                        double firstBranchLength = (this.Manager.ProjectionData.PointToCartesian(this.mEndPoint) - this.Manager.ProjectionData.PointToCartesian(this.mStartPoint)).Length();
                        firstBranchNormalized = firstBranchNormalized / normalizationFactor;
                        this.mEndPoint = this.mStartPoint + firstBranchNormalized * this.mLength / firstBranchLength * normalizationFactor;
                    }

                    // Ring order: start, start right, end right, end left, start left, start. The
                    // first and last vertices match, so the ring is closed. Indices 1 to 2 form
                    // the right edge and 4 to 3 the left edge, which OnMouseDown reuses. The
                    // centre line is not part of the ring.
                    var vertices = new SPoint3D[6] { this.mStartPoint, this.mStartPoint + vector * this.mRightOffset, this.mEndPoint + vector * this.mRightOffset,
                        this.mEndPoint - vector * this.mLeftOffset, this.mStartPoint - vector * this.mLeftOffset, this.mStartPoint };

                    this.mRect = new LineStringZ(vertices);

                    return;
                }
            }

            this.mRect = null;
            return;
        }

        /// <summary>
        /// Shows the prompt key matching the current state: start point in state 0, end point in
        /// state 1.
        /// </summary>
        protected void SetPrompt() {
            if (this.Manager == null)
                return;

            switch (this.mState) {
                case 0:
                    this.Manager.Prompt("<STR_DrawRectangleCommandStartPoint>");
                    break; // SpecifyPoint

                case 1:
                    this.Manager.Prompt("<STR_DrawRectangleCommandEndPoint>");
                    break; // SpecifyPoint
            }
        }

        /// <summary>
        /// The brush may have been disposed by an earlier OnCleanup, so it is recreated before
        /// dynamics are turned on.
        /// </summary>
        protected override void OnStartup() {
            if (this.mFillBrush == null)
                this.mFillBrush = new SolidBrush(Color.FromArgb(128, Color.White));
            this.SetPrompt();
            this.UseDynamics();
        }

        protected override void OnCleanup() {
            if (this.mFillBrush != null) {
                this.mFillBrush.Dispose();
                this.mFillBrush = null;
            }
            base.OnCleanup();
        }

        /// <summary>
        /// Draws the preview in screen coordinates: the ring is filled only in polygon mode, then
        /// outlined, then the centre line from start to end is added, and last the start marker.
        /// </summary>
        protected override void DrawDynamics(SpatialVUScene scene, Graphics g) {
            if (this.Manager == null)
                return;

            if (this.mRect == null)
                return;

            g.SmoothingMode = SmoothingMode.HighQuality;

            System.Drawing.PointF[] drawingPoints = scene.WorldCoordsToScreenF(this.mRect.LineVertices);
            if (drawingPoints.Length > 1) {
                if (this.DrawPolygon) {
                    g.FillPolygon(this.mFillBrush, drawingPoints);
                    g.DrawLines(this.mLinePen, drawingPoints);
                }
                else {
                    g.DrawLines(this.mLinePen, drawingPoints);
                }
                g.DrawLine(this.mLinePen, scene.WorldCoordsToScreenF(this.mStartPoint), scene.WorldCoordsToScreenF(this.mEndPoint));
            }

            this.DrawPrompt(scene, g);

        }

        /// <summary>
        /// A left click in state 0 fixes the start point and moves to state 1. A left click in
        /// state 1 adds geometry built from mRect, then returns to state 0. A right click in state
        /// 1 cancels without adding anything.
        /// </summary>
        protected override void OnMouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                switch (this.mState) {
                    case 0:
                        this.mStartPoint = this.Manager.MouseWorldLocation();
                        // Setting the end equal to the start makes BuildGeometry produce no
                        // outline until the mouse moves, unless the length is fixed.
                        this.mEndPoint = this.mStartPoint;
                        this.mState++;
                        this.BuildGeometry();
                        this.Refresh();
                        this.SetPrompt();
                        return;
                    case 1:
                        if (this.mRect != null) {
                            if (this.mDrawPolygon) {
                                // With Is3D off, Project2D converts the ring to a 2D form before
                                // it is added. The same pattern holds in every branch below.
                                if (!this.mIs3D) {
                                    this.AddNewGeometry(new Polygon(new LineString[] { this.mRect.Project2D() as LineString }), "<STR_AddingNewPolygon>");
                                }
                                else {
                                    this.AddNewGeometry(new PolygonZ(new LineStringZ[] { this.mRect }), "<STR_AddingNewPolygon>");
                                }
                            }
                            else if (this.mDrawClosed) {
                                if (!this.mIs3D) {
                                    this.AddNewGeometry(this.mRect.Project2D(), "<STR_AddingNewPolygon>");
                                }
                                else {
                                    this.AddNewGeometry(this.mRect, "<STR_AddingNewPolygon>");
                                }
                            }
                            else if (this.mDraw2Lines) {
                                if (this.mIs3D) {
                                    // Two lines: the right edge from vertex 1 to 2 and the left
                                    // edge from vertex 4 to 3, both running in the start-to-end
                                    // direction.
                                    this.AddNewGeometries(new Geometry[] { new LineStringZ(new SPoint3D[] { (this.mRect.LineVertices)[1], (this.mRect.LineVertices)[2] }), new LineStringZ(new SPoint3D[] { (this.mRect.LineVertices)[4], (this.mRect.LineVertices)[3] }) }, "<STR_DrawAddingNewLines>");
                                }
                                else {
                                    this.AddNewGeometries(new Geometry[] { (new LineStringZ(new SPoint3D[] { (this.mRect.LineVertices)[1], (this.mRect.LineVertices)[2] })).Project2D(), (new LineStringZ(new SPoint3D[] { (this.mRect.LineVertices)[4], (this.mRect.LineVertices)[3] })).Project2D() }, "<STR_DrawAddingNewLines>");
                                }
                            }
                            else if (this.mDraw3Lines) {
                                if (this.mIs3D) {
                                    // Three lines: the same two edges with the centre line from
                                    // start to end between them.
                                    this.AddNewGeometries(new Geometry[] { new LineStringZ(new SPoint3D[] { (this.mRect.LineVertices)[1], (this.mRect.LineVertices)[2] }), new LineStringZ(new SPoint3D[] { this.mStartPoint, this.mEndPoint }), new LineStringZ(new SPoint3D[] { (this.mRect.LineVertices)[4], (this.mRect.LineVertices)[3] }) }, "<STR_DrawAddingNewLines>");
                                }
                                else {
                                    this.AddNewGeometries(new Geometry[] { (new LineStringZ(new SPoint3D[] { (this.mRect.LineVertices)[1], (this.mRect.LineVertices)[2] })).Project2D(), (new LineStringZ(new SPoint3D[] { this.mStartPoint, this.mEndPoint })).Project2D(), (new LineStringZ(new SPoint3D[] { (this.mRect.LineVertices)[4], (this.mRect.LineVertices)[3] })).Project2D() }, "<STR_DrawAddingNewLines>");
                                }
                            }
                        }
                        // Back in state 0 the start point follows the mouse again, so the rebuild
                        // sets mRect to null and the preview disappears.
                        this.mState = 0;
                        this.SetPrompt();
                        this.BuildGeometry();
                        break;
                }
            }
            else if (e.Button == MouseButtons.Right) {
                // The cancelled start point is replaced by the current mouse position, matching
                // what OnMouseMove does in state 0.
                if (this.mState == 1) {
                    this.mState = 0;
                    this.mStartPoint = this.Manager.MouseWorldLocation();
                    this.BuildGeometry();
                    this.Refresh();
                    this.SetPrompt();
                    return;
                }
            }
        }

        private void DrawPrompt(SpatialVUScene scene, Graphics g) {
            if (this.mState == 1)
                this.DrawPointMarker(scene, g, this.mStartPoint);
        }

        /// <summary>
        /// In state 0 the start point tracks the cursor, and BuildGeometry still leaves mRect null.
        /// In state 1 the end point tracks it, which gives the live preview.
        /// </summary>
        protected override void OnMouseMove(object sender, MouseEventArgs e) {
            if (this.mState == 0) {
                this.mStartPoint = this.Manager.MouseWorldLocation();
            }
            else {
                this.mEndPoint = this.Manager.MouseWorldLocation();
            }
            this.BuildGeometry();
            this.Refresh();
        }

        /// <summary>
        /// Draws an X of two diagonals centred on the point's screen position, using the Pen
        /// property so a replaced pen is used.
        /// </summary>
        protected void DrawPointMarker(SpatialVUScene scene, Graphics g, SPoint3D point) {
            System.Drawing.Point pt = scene.WorldCoordsToScreen(point);
            g.DrawLine(this.Pen, new System.Drawing.Point(pt.X - this.mMarkerLength, pt.Y - this.mMarkerLength),
                                 new System.Drawing.Point(pt.X + this.mMarkerLength, pt.Y + this.mMarkerLength));
            g.DrawLine(this.Pen, new System.Drawing.Point(pt.X - this.mMarkerLength, pt.Y + this.mMarkerLength),
                                 new System.Drawing.Point(pt.X + this.mMarkerLength, pt.Y - this.mMarkerLength));
        }

        /// <summary>
        /// Same X marker for a 2D world point.
        /// </summary>
        protected void DrawPointMarker(SpatialVUScene scene, Graphics g, SPoint2D point) {
            System.Drawing.Point pt = scene.WorldCoordsToScreen(point);
            g.DrawLine(this.Pen, new System.Drawing.Point(pt.X - this.mMarkerLength, pt.Y - this.mMarkerLength),
                                 new System.Drawing.Point(pt.X + this.mMarkerLength, pt.Y + this.mMarkerLength));
            g.DrawLine(this.Pen, new System.Drawing.Point(pt.X - this.mMarkerLength, pt.Y + this.mMarkerLength),
                                 new System.Drawing.Point(pt.X + this.mMarkerLength, pt.Y - this.mMarkerLength));
        }

        #endregion
    }
}
