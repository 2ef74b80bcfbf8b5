/*
 * Presents a scene's settings as editors on tabbed pages, and copies them between the editors and
 * a SpatialVUScene. LoadFromScene pushes scene values through the public properties into the
 * controls, and it remembers that scene for the grid-size button. SaveToScene reads the same
 * properties back and writes them into whichever scene it is given. Every numeric setter except
 * DrawTimeLimit goes through SetNudVal, so values outside an editor's range are clamped rather
 * than rejected. The display grid is edited in propertyGrid1, and the two spacing editors are kept
 * in step with its axis lengths.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using System.Drawing;
using static BrireLix.Spatial.VU.Legend;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using BrireLix.Spatial.ViewRenderer;

namespace BrireLix.Spatial.Controls
{
    public partial class ucSceneProperties : UserControl
    {
        /// <summary>
        /// Null until LoadFromScene runs. The grid-size button reads the view vectors from it, so
        /// the button does nothing before a scene is loaded.
        /// </summary>
        private SpatialVUScene currentScene;

        public ucSceneProperties()
        {
            InitializeComponent();
            // When a grid row changes, the spacing editors must be refreshed from the new axis
            // lengths.
            propertyGrid1.CellValueChanged +=
                    this.propertyGrid1_CellValueChanged;
           
            // LegendAlignment casts SelectedIndex straight to and from the enum. That mapping is
            // correct only while the enum's values run 0, 1, 2 and so on, in the order GetNames
            // returns the names.
            cboLegendAlignment.Items.AddRange(
                Enum.GetNames(typeof(AlignmentEnum)));
        }

        public Color SceneBackgroundColour
        {
            get => colourPickEditBgColour.Color;
            set => colourPickEditBgColour.Color = value;
        }

        public bool FlipColoursSameAsBG
        {
            get => cbxFlipColoursBG.Checked;
            set => cbxFlipColoursBG.Checked = value;
        }

        public bool ShowScaleBar
        {
            get => cbxShowScaleBar.Checked;
            set => cbxShowScaleBar.Checked = value;
        }

        public bool ShowLegend
        {
            get => cbMostVisible.Checked;
            set => cbMostVisible.Checked = value;
        }

        public bool ShowAxes
        {
            get => cbShowAxes.Checked;
            set => cbShowAxes.Checked = value;
        }

        public BrireLix.Spatial.ViewRenderer.RendererType Renderer
        {
            // The combo index is offset by one from the enum value, so index 0 is RendererType 1.
            // In the setter, a value of 0 gives Math.Max(-1, 0) = 0 and selects the first item.
            // RendererType 3 selects index 2.
            get => (RendererType)(cboRenderer.SelectedIndex + 1);
            set => cboRenderer.SelectedIndex = Math.Max((int)value - 1, 0);
        }

        public FillMode FillMode
        {
            // The index maps to the enum directly, with no offset. The setter sends negative
            // values to the first item.
            get => (FillMode)(cboFillMode.SelectedIndex);
            set => cboFillMode.SelectedIndex = Math.Max((int)value, 0);
        }

        public string ProjectionWKT
        {
            get => ucProjection1.ProjectionWKT;
            set => ucProjection1.ProjectionWKT = value;
        }

        public int SRID
        {
            get => ucProjection1.SRID;
            set => ucProjection1.SRID = value;
        }

        public double ViewDepth
        {
            get => (double)spinEditViewDepth.Value;
            set => SetNudVal(spinEditViewDepth, value);
        }

        public double ViewDistance
        {
            get => (double)spinEditViewDistance.Value;
            set => SetNudVal(spinEditViewDistance, value);
        }

        public int ToolTipDelayMs
        {
            get => Convert.ToInt32(nudTooltipDelay.Value);
            set => SetNudVal(nudTooltipDelay, value);
        }

        /// <summary>
        /// Clamps the double into decimal's range first so the decimal cast cannot overflow. It
        /// then clamps into Minimum..Maximum, because NumericUpDown throws when Value is set
        /// outside that range.
        /// </summary>
        private void SetNudVal(NumericUpDown nud, double val)
        {
            val = Math.Min(val, (double)decimal.MaxValue);
            val = Math.Max(val, (double)decimal.MinValue);
            nud.Value = Math.Min(Math.Max((decimal)val, nud.Minimum), nud.Maximum);

        }

        /// <summary>
        /// The upper clamp uses a fixed literal rather than decimal.MaxValue. After the cast, the
        /// value is limited to the editor's Properties.MinValue..MaxValue. For example,
        /// MaxGeometriesPerArea = 50 becomes 100, and ToolTipDelayMs = 0 becomes 1.
        /// </summary>
        private void SetNudVal(SpinEdit nud, double val)
        {
            val = Math.Min(val, 7.922816251426434e+25);
            val = Math.Max(val, (double)decimal.MinValue);
            nud.Value = Math.Min(Math.Max((decimal)val, nud.Properties.MinValue), nud.Properties.MaxValue);
        }

        public AlignmentEnum LegendAlignment
        {
            get => (AlignmentEnum)cboLegendAlignment.SelectedIndex;
            set => cboLegendAlignment.SelectedIndex = (int)value;
        }

        public double ActiveDepth
        {
            get => (double)spinEditActiveDepth.Value;
            set => SetNudVal(spinEditActiveDepth, value);
        }

        public double SnapDepth
        {
            get => (double)spinEditSnapDepth.Value;
            set => SetNudVal(spinEditSnapDepth, value);
        }

        public double DrawingVerticalTolerance
        {
            get => (double)spinEditDrawingVerticalTolerance.Value;
            set => SetNudVal(spinEditDrawingVerticalTolerance, value);
        }

        public int MaxStaticLoadShapeFileSize
        {
            // The decimal-to-int cast truncates any fractional part.
            get => (int)(spinEditStaticLoadSizeMbTreshold.Value);
            set => SetNudVal(spinEditStaticLoadSizeMbTreshold, value);
        }

        public bool BackgroundLayerLoading
        {
            get => cbBackgroundLayerLoading.Checked;
            set => cbBackgroundLayerLoading.Checked = value;
        }

        public double DynamicLoadFactor
        {
            get => (double)spinEditLoadBufferFactor.Value;
            set => SetNudVal(spinEditLoadBufferFactor, value);
        }

        public int MaxGeometriesPerArea
        {
            get => (int)spinEditMaxVisOjbs.Value;
            set => SetNudVal(spinEditMaxVisOjbs, value);
        }

        public bool ShowCoordinateGrid
        {
            get => cbxShowGrid.Checked;
            set => cbxShowGrid.Checked = value;
        }

        public DisplayGrid DisplayGrid
        {
            get => propertyGrid1.SelectedObject as DisplayGrid;
            // Setting the grid shows that object itself in propertyGrid1, so edits in the grid
            // change it in place. A null value clears the grid but leaves both spacing editors at
            // their previous values.
            set
            {
                propertyGrid1.SelectedObject = value;
                if (value != null)
                {
                    // The vertical spacing shows the Y axis vector's length, and the horizontal
                    // spacing shows the X axis vector's length.
                    spinEditVertSpacing.Value = (decimal)value.YAxis.V.Length();
                    spinEditHorizSpacing.Value = (decimal)value.XAxis.V.Length();
                }
            }
        }

        public Legend Legend
        {
            get => propertyGrid2.SelectedObject as Legend;
            set => propertyGrid2.SelectedObject = value;
        }

        private void propertyGrid1_CellValueChanged(object sender,
                                                    DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e)
        {
            var grid = DisplayGrid;
            if(grid != null)
            {
                // This is a substring match on the row name. Rows whose names lack both strings
                // leave the spacing editors unchanged.
                if (e.Row.Name.Contains("WidthM") || e.Row.Name.Contains("LengthM"))
                {
                    spinEditVertSpacing.Value = (decimal)grid.YAxis.V.Length();
                    spinEditHorizSpacing.Value = (decimal)grid.XAxis.V.Length();
                }
            }
        }

        public bool ShowCrosshair
        {
            get => cbDisplayCrossHair.Checked;
            set => cbDisplayCrossHair.Checked = value;
        }

        public float CrossHairRadiusmm
        {
            get => (float)nudCrossHairRadiusmm.Value;
            set => SetNudVal(nudCrossHairRadiusmm, value);
        }

        public int HookResolution
        {
            get => (int)nudHookResolution.Value;
            set => SetNudVal(nudHookResolution, value);
        }

        public int SnapResolution
        {
            get => (int)spinEditSnapResolution.Value;
            set => SetNudVal(spinEditSnapResolution, value);
        }

        public int MaximumAnnotations
        {
            get => (int)spinEditAnnotations.Value;
            set => SetNudVal(spinEditAnnotations, value);
        }

        public int MaximumImages
        {
            get => (int)spinEditImages.Value;
            set => SetNudVal(spinEditImages, value);
        }

        public Color CrosshairColour
        {
            get => cpCrosshairPen.Color;
            set => cpCrosshairPen.Color = value;
        }

        /// <summary>
        /// Private, because only LoadFromScene and SaveToScene use it.
        /// </summary>
        private float CrosshairPenWidth
        {
            get => (float)spinEditCrossHairPenWidth.Value;
            set => SetNudVal(spinEditCrossHairPenWidth, value);
        }

        /// <summary>
        /// The scene and its Legend, ScaleBar, SceneSettings, Engine and CrossHairPen are all
        /// dereferenced. A null among them throws partway through and leaves the editors partly
        /// loaded.
        /// </summary>
        public void LoadFromScene(SpatialVUScene scene)
        {
            currentScene = scene;
            ShowLegend = scene.Legend.Visible;
            this.ShowScaleBar = scene.ScaleBar.Visible;
            this.SceneBackgroundColour = scene.BackColor;
            this.FlipColoursSameAsBG = scene.SceneSettings.FlipColoursSameAsBG;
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
            this.ActiveDepth = scene.ActiveDepth;
            ToolTipDelayMs = scene.Engine.TipDelay;
            SnapDepth = scene.SnapDepth;
            DrawingVerticalTolerance = scene.SceneSettings.DrawingVerticalTolerance;
            ShowCoordinateGrid = scene.EnableGrid;
            // Going through the DisplayGrid setter also fills the spacing editors from the grid's
            // axes.
            DisplayGrid = scene.DisplayGrid;
            ShowCrosshair = scene.DisplayCrossHair;
            CrossHairRadiusmm = scene.CrossHairRadiusmm;
            HookResolution = scene.HookResolution;
            SnapResolution = scene.SnapResolution;
            MaximumAnnotations = scene.MaxAnnotations;
            MaximumImages = scene.MaxImages;
            CrosshairColour = scene.CrossHairPen.Color;
            CrosshairPenWidth = scene.CrossHairPen.Width;
            // The scene stores milliseconds and the editor shows seconds, so 5000 becomes 5. This
            // setter does not clamp to the editor's 1..50 range.
            DrawTimeLimit = scene.DrawTimeLimit / 1000d;
            LegendAlignment = scene.Legend.Alignment;
            Legend = scene.Legend;
            // The threshold comes from a static member of the shapefile loader, not from the
            // scene. It is divided by 1000 × 1000, so 250,000,000 bytes shows as 250.
            MaxStaticLoadShapeFileSize = (int)(BrireLix.Spatial.LayerLoaders.ShapeFileLayerLoader.ShapeFileMaxStaticLoadSizeBytes / (1000 * 1000));
        }

        /// <summary>
        /// Writes to the scene passed in, not to currentScene, so it does not require a prior
        /// LoadFromScene.
        /// </summary>
        public void SaveToScene(SpatialVUScene scene)
        {
            scene.BackColor = SceneBackgroundColour;
            scene.SceneSettings.FlipColoursSameAsBG = FlipColoursSameAsBG;
            scene.Legend.Visible = this.ShowLegend;
            scene.ScaleBar.Visible = this.ShowScaleBar;
            scene.ShowAxes = this.ShowAxes;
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
            scene.DisplayGrid = DisplayGrid;
            scene.DisplayCrossHair = ShowCrosshair;
            scene.CrossHairRadiusmm = CrossHairRadiusmm;
            scene.HookResolution = (int)HookResolution;
            scene.SnapResolution = SnapResolution;
            scene.MaxAnnotations = MaximumAnnotations;
            scene.MaxImages = MaximumImages;
            scene.CrossHairPen.Color = CrosshairColour;
            scene.CrossHairPen.Width = CrosshairPenWidth;
            // Converts seconds back to milliseconds, so 2.5 becomes 2500.
            scene.DrawTimeLimit = DrawTimeLimit * 1000d;
            scene.Legend.Alignment = LegendAlignment;
            // Writes a static member, so the threshold applies to every scene, not just the one
            // passed in.
            BrireLix.Spatial.LayerLoaders.ShapeFileLayerLoader.ShapeFileMaxStaticLoadSizeBytes = MaxStaticLoadShapeFileSize * 1000 * 1000;
        }

        /// <summary>
        /// The page order follows the AddRange call: General 0, Projection 1, View 2, Loading 3,
        /// Drawing 4, Grid 5, Tooltips 6 and Legend 7.
        /// </summary>
        public int SelectedTabIndex
        {
            get => xtraTabControl1.SelectedTabPageIndex;
            set => xtraTabControl1.SelectedTabPageIndex = value;
        }

        /// <summary>
        /// Unlike the other numeric properties, the setter assigns Value directly without
        /// SetNudVal.
        /// </summary>
        public double DrawTimeLimit
        {
            get => (double)spinEdit_DrawTimeLimit.Value;
            set => spinEdit_DrawTimeLimit.Value = (decimal)(value);

        }

        /// <summary>
        /// Rebuilds the grid's axes from the loaded scene's view vectors, scaled by the two spacing
        /// editors. Suppose ViewXVector has length 1 and the horizontal spacing is 100. XAxis.V
        /// then has length 100.
        /// </summary>
        private void btnDisplayGridSize_Click(object sender, EventArgs e)
        {
            var grid = DisplayGrid;
            if(grid != null && currentScene != null)
            {
                grid.XAxis.V = currentScene.ViewXVector * (double)spinEditHorizSpacing.Value;
                grid.YAxis.V = currentScene.ViewYVector * (double)spinEditVertSpacing.Value;
                // Reassigning the grid re-selects it in propertyGrid1 so the edited axes show. It
                // also reads the new axis lengths back into the spacing editors.
                DisplayGrid = grid;
            }
        }
    }
}
