/*
 * Edits a scene's settings by reading values from a SpatialVUScene into tab-page controls and
 * writing them back. Each setting is a property over one control. LoadFromScene fills every
 * property from the scene and keeps the scene for the grid button, and SaveToScene copies every
 * property back. Numeric setters go through SetNumericUpdownSafeValue, so out-of-range scene
 * values are pulled to the nearest editor limit rather than throwing. Grid width and height are
 * shown from the grid's axis vector lengths and are refreshed when those vectors change in the
 * property grid or through the button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class ucSceneProperties : UserControl
    {
        /// <summary>
        /// Set by LoadFromScene and read only by cmdSetGridToScene_Click, so the button does
        /// nothing until a scene has been loaded.
        /// </summary>
        private SpatialVUScene scene;

        public ucSceneProperties()
        {
            InitializeComponent();
            // Hooked here rather than in the designer code, so the width and height boxes follow
            // axis vector edits made in the grid.
            pgGrid.CellValueChanged += new DevExpress.XtraVerticalGrid.Events.CellValueChangedEventHandler(pgGrid_CellValueChanged);
            // Enum.GetNames lists names in value order, so combo index i is the i-th enum member;
            // LegendAlignment casts index to value, which matches while the enum values run 0, 1,
            // 2 and so on.
            cbLegndAlign.Items.AddRange(Enum.GetNames(typeof(Legend.AlignmentEnum)));
        }

        public Color SceneBackgroundColour
        {
            get { return cpBackColour.Color; }
            set { cpBackColour.Color = value; }
        }

        public bool FlipColoursSameAsBG
        {
            get { return chkFlipIfSameAsBG.Checked; }
            set { chkFlipIfSameAsBG.Checked = value; }
        }

        public bool ShowScaleBar
        {
            get { return chkShowScaleBar.Checked; }
            set { chkShowScaleBar.Checked = value; }
        }

        public bool ShowLegend
        {
            get { return chkShowLegend.Checked; }
            set { chkShowLegend.Checked = value; }
        }

        public bool ShowAxes
        {
            get { return chkShowAxes.Checked; }
            set { chkShowAxes.Checked = value; }
        }

        public ViewRenderer.RendererType Renderer
        {
            // The combo index is the enum value minus one, so index 0 (the first item) reads back
            // as enum value 1; with no selection (-1) this yields 0.
            get { return (ViewRenderer.RendererType)(cbRenderer.SelectedIndex + 1); }
            // Enum value 2 selects index 1; values of 1 or less all select index 0.
            set { cbRenderer.SelectedIndex = Math.Max((int)value - 1, 0); }
        }

        public ViewRenderer.FillMode FillMode
        {
            // Index and enum value are the same number here, unlike Renderer, which is offset by
            // one.
            get { return (ViewRenderer.FillMode)cbFillMode.SelectedIndex; }
            set { cbFillMode.SelectedIndex = Math.Max((int)value, 0); }
        }

        public string ProjectionWKT
        {
            get { return projMain.ProjectionWKT; }
            set { projMain.ProjectionWKT = value; }
        }

        public int SRID
        {
            get { return projMain.SRID; }
            set { projMain.SRID = value; }
        }

        public double ViewDepth
        {
            get { return (double)spinViewDepth.Value; }
            set { SetNumericUpdownSafeValue(spinViewDepth, value); }
        }

        public double ViewDistance
        {
            get { return (double)spinViewDistance.Value; }
            set { SetNumericUpdownSafeValue(spinViewDistance, value); }
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer (ties to even), while the other int
        /// properties truncate with a cast. The spin keeps the value within 1 to 10000.
        /// </summary>
        public int ToolTipDelayMs
        {
            get { return Convert.ToInt32(spinTipShowDelay.Value); }
            set { SetNumericUpdownSafeValue(spinTipShowDelay, value); }
        }

        /// <summary>
        /// Clamps a double into the control's range. The first two lines keep the value inside
        /// decimal's range so the decimal cast cannot overflow; the last line applies Minimum and
        /// Maximum.
        /// </summary>
        private void SetNumericUpdownSafeValue(NumericUpDown ud, double value)
        {
            value = Math.Min(value, (double)decimal.MaxValue);
            value = Math.Max(value, (double)decimal.MinValue);
            ud.Value = Math.Min(Math.Max((decimal)value, ud.Minimum), ud.Maximum);
        }

        /// <summary>
        /// Same clamping for DevExpress spin editors, with the upper pre-bound shrunk to
        /// decimal.MaxValue / 1000. Example: 1e30 is cut to about 7.9e25, then clamped to
        /// spinViewDepth's MaxValue, giving 1,000,000,000.
        /// </summary>
        private void SetNumericUpdownSafeValue(DevExpress.XtraEditors.SpinEdit ud, double value)
        {
            value = Math.Min(value, (double)decimal.MaxValue / 1000);
            value = Math.Max(value, (double)decimal.MinValue);
            ud.Value = (decimal)Math.Min(Math.Max((decimal)value, (decimal)ud.Properties.MinValue), (decimal)ud.Properties.MaxValue);
        }

        public Legend.AlignmentEnum LegendAlignment
        {
            get { return (Legend.AlignmentEnum)cbLegndAlign.SelectedIndex; }
            set { cbLegndAlign.SelectedIndex = (int)value; }
        }

        public double ActiveDepth
        {
            get { return (double)spinActiveDepth.Value; }
            set { SetNumericUpdownSafeValue(spinActiveDepth, value); }
        }

        public double SnapDepth
        {
            get { return (double)spinSnapDepth.Value; }
            set { SetNumericUpdownSafeValue(spinSnapDepth, value); }
        }

        public double DrawingVerticalTolerance
        {
            get { return (double)spinDrawingVerticalTolerance.Value; }
            set { SetNumericUpdownSafeValue(spinDrawingVerticalTolerance, value); }
        }

        public int MaxStaticLoadShapeFileSize
        {
            get { return (int)spinMaxStaticShapeFileSize.Value; }
            set { SetNumericUpdownSafeValue(spinMaxStaticShapeFileSize, value); }
        }

        public bool BackgroundLayerLoading
        {
            get { return chkBgLayerLoad.Checked; }
            set { chkBgLayerLoad.Checked = value; }
        }

        public double DynamicLoadFactor
        {
            get { return (double)spinDynamicLoadFactor.Value; }
            set { SetNumericUpdownSafeValue(spinDynamicLoadFactor, value); }
        }

        public int MaxGeometriesPerArea
        {
            get { return (int)spinMaxGeometriesPerArea.Value; }
            set { SetNumericUpdownSafeValue(spinMaxGeometriesPerArea, value); }
        }

        public bool ShowCoordinateGrid
        {
            get { return chkCoordinateGrid.Checked; }
            set { chkCoordinateGrid.Checked = value; }
        }

        public DisplayGrid DisplayGrid
        {
            // The property grid holds the live grid object, so edits made in it change that object
            // directly.
            get { return pgGrid.SelectedObject as DisplayGrid; }
            set
            {
                pgGrid.SelectedObject = value;
                if (value != null)
                {
                    // Height and width are the lengths of the Y and X axis vectors. An X vector of
                    // (3,4,0) shows width 5.
                    spinGridHeight.Value = (decimal)value.YAxis.Vector.Length();
                    spinGridWidth.Value = (decimal)value.XAxis.Vector.Length();
                }
            }
        }

        /// <summary>
        /// Only the object is handed to the property grid, which edits it in place; SaveToScene
        /// therefore never writes Legend back.
        /// </summary>
        public Legend Legend
        {
            get { return pgLegend.SelectedObject as Legend; }
            set { pgLegend.SelectedObject = value; }
        }

        private void pgGrid_CellValueChanged(object sender, DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e)
        {
            DisplayGrid grid = DisplayGrid;
            if (grid != null)
            {
                // Matched by row name substring, so any row whose name contains one of these texts
                // triggers the refresh.
                if (e.Row.Name.Contains("rowXAxis_V") || e.Row.Name.Contains("rowYAxis_V"))
                {
                    spinGridHeight.Value = (decimal)grid.YAxis.Vector.Length();
                    spinGridWidth.Value = (decimal)grid.XAxis.Vector.Length();
                }
            }
        }

        public bool ShowCrosshair
        {
            get { return chkCrosshair.Checked; }
            set { chkCrosshair.Checked = value; }
        }

        public float CrossHairRadiusmm
        {
            get { return (float)numCrosshairRadiusmm.Value; }
            set { SetNumericUpdownSafeValue(numCrosshairRadiusmm, value); }
        }

        public int HookResolution
        {
            // The cast truncates toward zero, so a value of 3.9 reads as 3.
            get { return (int)spinHookResolution.Value; }
            set { SetNumericUpdownSafeValue(spinHookResolution, value); }
        }

        public int SnapResolution
        {
            get { return (int)spinSnapResolution.Value; }
            set { SetNumericUpdownSafeValue(spinSnapResolution, value); }
        }

        public int MaximumAnnotations
        {
            get { return (int)spinMaxAnnotations.Value; }
            set { SetNumericUpdownSafeValue(spinMaxAnnotations, value); }
        }

        public int MaximumImages
        {
            get { return (int)spinMaxImages.Value; }
            set { SetNumericUpdownSafeValue(spinMaxImages, value); }
        }

        public Color CrosshairColour
        {
            get { return cpCrossHairColour.Color; }
            set { cpCrossHairColour.Color = value; }
        }

        /// <summary>
        /// Private, so it is reachable only through LoadFromScene and SaveToScene, where it maps to
        /// the crosshair pen width.
        /// </summary>
        private float CrosshairThickness
        {
            get { return (float)spinCrosshairThickness.Value; }
            set { SetNumericUpdownSafeValue(spinCrosshairThickness, value); }
        }

        /// <summary>
        /// The scene must not be null, since it is dereferenced at once. It is kept for the grid
        /// button.
        /// </summary>
        public void LoadFromScene(SpatialVUScene scene)
        {
            this.scene = scene;
            ShowLegend = scene.Legend.Visible;
            ShowScaleBar = scene.ScaleBar.Visible;
            SceneBackgroundColour = scene.BackColor;
            FlipColoursSameAsBG = scene.SceneSettings.FlipColoursSameAsBG;
            ShowAxes = scene.ShowAxes;
            Renderer = scene.RendererType;
            FillMode = scene.Fillmode;
            ProjectionWKT = scene.Engine.ProjectionWKT;
            SRID = scene.Engine.SRID;
            ViewDepth = scene.ViewDepth;
            ViewDistance = scene.ViewDistance;
            BackgroundLayerLoading = scene.UseBackgroundLayerLoading;
            DynamicLoadFactor = scene.DynamicLoadBufferFactor;
            MaxGeometriesPerArea = scene.MaxGeometriesPerArea;
            ActiveDepth = scene.ActiveDepth;
            ToolTipDelayMs = scene.Engine.TipDelay;
            SnapDepth = scene.SnapDepth;
            DrawingVerticalTolerance = scene.SceneSettings.DrawingVerticalTolerance;
            ShowCoordinateGrid = scene.EnableGrid;
            // Assigning the grid also recomputes the width and height boxes from its axis lengths.
            DisplayGrid = scene.DisplayGrid;
            ShowCrosshair = scene.DisplayCrossHair;
            CrossHairRadiusmm = scene.CrossHairRadiusmm;
            HookResolution = scene.HookResolution;
            SnapResolution = scene.SnapResolution;
            MaximumAnnotations = scene.MaxAnnotations;
            MaximumImages = scene.MaxImages;
            CrosshairColour = scene.CrossHairPen.Color;
            CrosshairThickness = scene.CrossHairPen.Width;
            // The scene stores milliseconds and the editor shows seconds: 2500 becomes 2.5.
            DrawTimeLimit = scene.DrawTimeLimit / 1000d;
            LegendAlignment = scene.Legend.Alignment;
            Legend = scene.Legend;
            // This limit lives on the loader type, not on the scene, so it is shared by every
            // scene.
            MaxStaticLoadShapeFileSize = Spatial.LayerLoaders.ShapeFileLayerLoader.ShapeFileMaxStaticLoadSizeBytes;
        }

        /// <summary>
        /// Writes to the scene passed in, which need not be the one given to LoadFromScene. It
        /// writes every setting except Legend, whose object the property grid has already edited.
        /// </summary>
        public void SaveToScene(SpatialVUScene scene)
        {
            scene.BackColor = SceneBackgroundColour;
            scene.SceneSettings.FlipColoursSameAsBG = FlipColoursSameAsBG;
            scene.Legend.Visible = ShowLegend;
            scene.ScaleBar.Visible = ShowScaleBar;
            scene.ShowAxes = ShowAxes;
            scene.RendererType = Renderer;
            scene.Fillmode = FillMode;
            scene.Engine.ProjectionWKT = ProjectionWKT;
            scene.Engine.SRID = SRID;
            scene.ViewDepth = ViewDepth;
            scene.ViewDistance = ViewDistance;
            scene.UseBackgroundLayerLoading = BackgroundLayerLoading;
            scene.DynamicLoadBufferFactor = DynamicLoadFactor;
            scene.MaxGeometriesPerArea = MaxGeometriesPerArea;
            scene.ActiveDepth = ActiveDepth;
            scene.Engine.TipDelay = ToolTipDelayMs;
            scene.SnapDepth = SnapDepth;
            scene.SceneSettings.DrawingVerticalTolerance = DrawingVerticalTolerance;
            scene.EnableGrid = ShowCoordinateGrid;
            // The same grid instance the property grid edited, including changes made by the grid
            // button.
            scene.DisplayGrid = DisplayGrid;
            scene.DisplayCrossHair = ShowCrosshair;
            scene.CrossHairRadiusmm = CrossHairRadiusmm;
            scene.HookResolution = HookResolution;
            scene.SnapResolution = SnapResolution;
            scene.MaxAnnotations = MaximumAnnotations;
            scene.MaxImages = MaximumImages;
            scene.CrossHairPen.Color = CrosshairColour;
            scene.CrossHairPen.Width = CrosshairThickness;
            // Seconds back to milliseconds: 2.5 becomes 2500.
            scene.DrawTimeLimit = DrawTimeLimit * 1000d;
            scene.Legend.Alignment = LegendAlignment;
            // Changes the shared loader limit for all scenes, not only this one.
            Spatial.LayerLoaders.ShapeFileLayerLoader.ShapeFileMaxStaticLoadSizeBytes = MaxStaticLoadShapeFileSize;
        }

        /// <summary>
        /// Page order: Display 0, Projection 1, Perspective 2, Performance 3, Editing 4, Coordinate
        /// Grid 5, Scene Tips 6, Legend/Scale 7.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return tabMain.SelectedTabPageIndex; }
            set { tabMain.SelectedTabPageIndex = value; }
        }

        public double DrawTimeLimit
        {
            get { return (double)spinDrawtime.Value; }
            set { spinDrawtime.Value = (decimal)value; }
        }

        private void cmdSetGridToScene_Click(object sender, EventArgs e)
        {
            DisplayGrid dg = DisplayGrid;
            if (dg != null && scene != null)
            {
                // Each axis becomes the view's direction vector scaled by the cell size. A width
                // of 10 makes XAxis.V ten times ViewXVector.
                dg.XAxis.Vector = scene.ViewXVector * (double)spinGridWidth.Value;
                dg.YAxis.Vector = scene.ViewYVector * (double)spinGridHeight.Value;
                // Reassigning runs the DisplayGrid setter, which reselects the object in the
                // property grid and recomputes the width and height boxes from the new vector
                // lengths.
                DisplayGrid = dg;
            }
        }
    }
}
