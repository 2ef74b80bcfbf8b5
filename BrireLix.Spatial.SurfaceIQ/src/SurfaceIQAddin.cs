/*
 * Registers the surface tools of a spatial viewer add-in and carries them out. Startup stores the
 * host, creates the "Surfaces" bar category and adds build, operation, edit and extract buttons,
 * each wired to a handler in this class. ShutDown removes the bar items of that category again.
 * Each handler does one of three things: it hands a command object to the scene manager, opens a
 * tool form kept in a field until it closes, or works at once on the highlighted geometries.
 * Immediate results go to the new-object layer, or to a newly made layer, with an undo row, while
 * triangulation progress reaches the host through _TinProgress.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial.SurfaceIQ.Properties;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using DevExpress.XtraBars;
using BrireLix.Spatial.Controls.Addins;
using DevExpress.Utils;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.SurfaceIQ
{
    /// <summary>
    /// Every handler reads m_Host, so Startup must have run before any of the registered buttons is
    /// clicked.
    /// </summary>
    public class SurfaceIQAddin : ISpatialVUAddin
    {
        /// <summary>
        /// Assigned once in Startup and used by every helper and handler afterwards.
        /// </summary>
        private ISpatialUIHost m_Host;
        /// <summary>
        /// ShutDown compares each bar item's Category with this instance to decide which items
        /// belong to this add-in.
        /// </summary>
        private BarManagerCategory m_SurfaceCategory;
        /// <summary>
        /// Equal-volume split window, or null when none is open. Its FormClosed handler resets it
        /// to null, so the next click builds a new form.
        /// </summary>
        private frmEqualVolumeSplit m_frmEqualVolumeSplit = null;
        /// <summary>
        /// Manual split window, kept and reset the same way as the equal-volume split window.
        /// </summary>
        private frmManualSplit m_frmManualSplit = null;

        /// <summary>
        /// The wall, dump and point-cloud forms below each hold at most one open instance. A field
        /// is cleared by its form's FormClosing handler, and while it is non-null a click on the
        /// matching button does nothing.
        /// </summary>
        private frmBuildWall m_frmWall = null;
        private frmBuildDump m_frmDump = null;
        private frmSurfaceFromPointCloud m_frmSurfaceFromPointCloud = null;


        /// <summary>
        /// Does nothing; all setup waits for Startup, which receives the host.
        /// </summary>
        public SurfaceIQAddin()
        {

        }
        public string Name
        {
            get { return "SurfaceIQ"; }
        }
        /// <summary>
        /// Start the add in
        /// </summary>
        public bool Startup(ISpatialUIHost host)
        {
            Log.Write("SurfaceIQAddin starting up", Log.LevelType.Info);
            // The host must be stored before the Add* helpers run, because each of them calls
            // through m_Host. The category is created first so that ShutDown can later pick out
            // this add-in's items by their Category. The method returns true and reports no
            // failure to the host.
            m_Host = host;
            AddSurfaceBarManagerCategory();
            AddSurfaceBuildButtons();
            AddSurfaceOperationButtons();
            AddSurfaceEditButtons();
            AddSurfaceExtractButtons();
            return true;
        }
        #region Associate buttons
        /// <summary>
        /// Both boundary buttons run the same command, differing only in the Explode flag their
        /// handlers set. The two split buttons open tool forms instead.
        /// </summary>
        private void AddSurfaceExtractButtons()
        {
            // Extract
            var b = m_Host.AddToolBarButton("Surfaces", "Extract", "Boundary", SurfaceIQResources.GetBitmap("Boundary16x16"), new ItemClickEventHandler(m_Host_ExtractBoundary));
            // SuperToolTip builds the title-and-body tooltip attached to each button in these
            // helpers.
            b.SuperTip = SuperToolTip("Extract boundary", "Extract the boundary of the selected surfaces.");
            
            var b2 = m_Host.AddToolBarButton("Surfaces", "Extract", "Boundary parts", SurfaceIQResources.GetBitmap("BoundaryParts16x16"),
                m_Host_ExtractBoundaryParts);
            b2.SuperTip = SuperToolTip("Extract boundary parts", "Extract the boundary parts of the selected surfaces into seperate linestrings.");

            // Opens the equal-volume split form instead of running a command.
            var splitButton = m_Host.AddToolBarButton("Surfaces", "Extract", "Split equal volumes", SurfaceIQResources.GetBitmap("EqualSplit16x16"), m_Host_EqualVolumeSplit);
            splitButton.SuperTip = SuperToolTip("Split surfaces", "Split the selected surfaces into smaller parts.");

            var splitButton2 = m_Host.AddToolBarButton("Surfaces", "Extract", "Split", SurfaceIQResources.GetBitmap("ManualSplit16x16"), m_Host_ManualSplit);

            splitButton2.SuperTip = SuperToolTip("Split", "Split a selected surface");

        }
        /// <summary>
        /// Each AddToolBarButton call takes the tab, the group, the caption, a bitmap and a click
        /// handler, and returns the bar item so its SuperTip can be set. Seven buttons here build
        /// at once from the selection: the first six and "Closed From linestrings". Wall, dump and
        /// point cloud open forms, and the two "Between" buttons start commands.
        /// </summary>
        private void AddSurfaceBuildButtons()
        {
            // Build
            var b1=m_Host.AddToolBarButton("Surfaces", "Build", "From points", Resources.GetBitmap("SurfIQ/Surface16x16"), new ItemClickEventHandler(m_Host_BuildSurfaceFromPoints));
            b1.SuperTip = SuperToolTip("Build from selection points", "Build a surface from the selected point elements.");

            var  b2=m_Host.AddToolBarButton("Surfaces", "Build", "From selection", Resources.GetBitmap("SurfIQ/Surface16x16"), m_Host_BuildSurface);
            b2.SuperTip = SuperToolTip("Build from selection","Build a surface from the selected elements.");

            var b3=m_Host.AddToolBarButton("Surfaces", "Build", "From start points", Resources.GetBitmap("SurfIQ/StartPointSurface16x16"), m_Host_BuildSurfaceFromStartPoints);
            b3.SuperTip = SuperToolTip("Build from selection start points", "Build a surface from the start points of the selected elements.");

            var b4=m_Host.AddToolBarButton("Surfaces", "Build", "From end points", Resources.GetBitmap("SurfIQ/EndPointSurface16x16"), m_Host_BuildSurfaceFromEndPoints);
            b4.SuperTip = SuperToolTip("Build from selection end points", "Build a surface from the end points of the selected elements.");

            var b5=m_Host.AddToolBarButton("Surfaces", "Build", "Between start and end", Resources.GetBitmap("Surfiq/SurfaceBetween16x16"), m_Host_BuildSurfaceFromStartEndPoints);
            b5.SuperTip = SuperToolTip("Build between selection start and end points", "Build a surface between the start and end points of the selected elements.");

            var b6=m_Host.AddToolBarButton("Surfaces", "Build", "From linestrings", Resources.GetBitmap("SurfIQ/Surface16x16"), m_Host_BuildSurfaceFromStrings);
            b6.SuperTip = SuperToolTip("Build from linestrings", "Build a surface from selected linestrings.");

            // Shares the linestring build with b6. Its handler passes closed = true, so the built
            // TIN is replaced by its closed form.
            var b7 = m_Host.AddToolBarButton("Surfaces", "Build", "Closed From linestrings", SurfaceIQResources.GetBitmap("TriangulateCenterline16x16"),
                m_Host_BuildClosedSurfaceFromStrings);
            b7.SuperTip = SuperToolTip("Build from linestrings", "Build a surface from selected linestrings.");

            var b8 = m_Host.AddToolBarButton("Surfaces", "Build", "Build wall", Resources.GetBitmap("Images/SurfIQ/Wall24x24.png"), m_Host_BuildWall);
            b8.SuperTip = SuperToolTip("Build a wall", "Open the build wall tool.");
            var b9 = m_Host.AddToolBarButton("Surfaces", "Build", "Build dump", Resources.GetBitmap("Images/SurfIQ/Dump24x24.png"), m_Host_BuildDump);
            b9.SuperTip = SuperToolTip("Build a dump", "Open the build dump tool.");
            var b10 = m_Host.AddToolBarButton("Surfaces", "Build", "Between strings", Resources.GetBitmap("Images/SurfIQ/BuildFromStrings16x16.png"), m_Host_CreateSurfaceBetweenStrings);
            b10.SuperTip = SuperToolTip("Build surface between strings", "Build a surface between the selected linestring elements.");
            var b11 = m_Host.AddToolBarButton("Surfaces", "Build", "Between closed strings", Resources.GetBitmap("Images/SurfIQ/BuildFromStrings16x16.png"), 
                m_Host_Create_Surface_Between_Closed_Strings);
            b11.SuperTip = SuperToolTip("Build surface between closed strings",
                "Build a surface between the selected closed linestring elements where one is enclosed by the other.");
            var b12 = m_Host.AddToolBarButton("Surfaces", "Build", 
                "From Point Cloud", 
                SurfaceIQResources.GetBitmap("SurfaceFromPointCloud16x16"), 
                m_Host_BuildSurfaceFromPointCloud);
            b12.SuperTip=SuperToolTip("Build surface from point cloud","Build a surface from a point cloud.");
        }

        /// <summary>
        /// Merge, explode, explode to connected, flip and close act at once on the selection.
        /// Contour/section, extrude, cut and fill and clean open tool forms.
        /// </summary>
        private void AddSurfaceOperationButtons()
        {
            // Modify

            var m1=m_Host.AddToolBarButton("Surfaces", "Operations", "Merge", Resources.GetBitmap("Images/Merge16x16.png"), m_Host_MergeSurfaces);
            m1.SuperTip = SuperToolTip("Merge surfaces","Merge the selected surface elements.");

            var m2 = m_Host.AddToolBarButton("Surfaces", "Operations", "Explode", Resources.GetBitmap("Images/Explode16x16.png"), m_Host_ExplodeSurfaces);
            m2.SuperTip = SuperToolTip("Explode selected surfaces","Explode the selected surface elements");
            

            var m3 = m_Host.AddToolBarButton("Surfaces", "Operations", "Explode to connected", Resources.GetBitmap("Images/ExplodeComponents16x16.png"), m_Host_ExplodeSurfaceToComponents);
            m3.SuperTip = SuperToolTip("Explode selected surfaces to connected components","Explode the selected surface elements to connected components");

            var m4 = m_Host.AddToolBarButton("Surfaces", "Operations", "Flip", Resources.GetBitmap("Flip16x16.png"), 
                m_Host_Flip_Surfaces);
            m4.SuperTip = SuperToolTip("Flip surface","Flip the selected surface element.");

            var m5=m_Host.AddToolBarButton("Surfaces", "Operations", "Close", Resources.GetBitmap("Close16x16.png"), 
                m_Host_Close_Surfaces);
            m5.SuperTip = SuperToolTip("Close surface","Close the selected surface element.");
            var m6 = m_Host.AddToolBarButton("Surfaces", "Operations", "Contour/Section", Resources.GetBitmap("16x16/Contour16x16.png"), 
                m_Host_Contour);
            m6.SuperTip = SuperToolTip("Contour/Section selected","Open the contour/section tool.");
            var m7 = m_Host.AddToolBarButton("Surfaces", "Operations", "Extrude", Resources.GetBitmap("16x16/Contour16x16.png"), 
                m_Host_ExtrudeSurface);
            m7.SuperTip = SuperToolTip("Extrude", "Open the extrude surface tool.");
            var m8 = m_Host.AddToolBarButton("Surfaces", "Operations", 
                "Cut and Fill", 
                SurfaceIQResources.GetBitmap("Operations/CutAndFill16x16"), 
                m_Host_CutAndFill);
            m8.SuperTip = SuperToolTip("Cut and fill", "Open the cut and fill tool.");
            var m9=m_Host.AddToolBarButton("Surfaces", "Operations", "Clean", Resources.GetBitmap("16x16/Clean16x16.png"), 
                m_Host_CleanSurface);
            m9.SuperTip = SuperToolTip("Clean", "Clean surface of small artefacts/parts and repair as needed");
        }

        /// <summary>
        /// The first four items are check items. Checking one installs an interactive command
        /// through m_Host_EditSurfaceCheckChecked, and unchecking it clears the current command.
        /// Trim and copy connected are plain buttons that set a command directly.
        /// </summary>
        private void AddSurfaceEditButtons()
        {
            // Edit

            var s = m_Host.AddToolBarCheckItem("Surfaces", "Edit", "Delete Connected Facets", Resources.GetBitmap("SurfIQ/deleteconnectedfacets16x16"), m_Host_EditSurfaceDeleteConnectedFacets);
            s.SuperTip = SuperToolTip("Delete Connected Facets", "Delete facets and connected facets by clicking");

            var ss = m_Host.AddToolBarCheckItem("Surfaces", "Edit", "Delete Facets", Resources.GetBitmap("SurfIQ/deletefacets16x16"), m_Host_EditSurfaceDeleteFacets);
            ss.SuperTip = SuperToolTip("Delete Facets", "Delete facets by clicking");

           var sss= m_Host.AddToolBarCheckItem("Surfaces", "Edit", "Delete Vertex", Resources.GetBitmap("SurfIQ/deletevertex16x16"), m_Host_EditSurfaceDeleteVertex);
           sss.SuperTip = SuperToolTip("Delete vertex", "Delete vertices by clicking");

           var ssss= m_Host.AddToolBarCheckItem("Surfaces", "Edit", "Flip Edge", Resources.GetBitmap("SurfIQ/flipedge16x16"), m_Host_EditSurfaceFlipEdge);
           ssss.SuperTip = SuperToolTip("Flip Edge", "Flip edges by clicking");
           
           var s5 = m_Host.AddToolBarButton("Surfaces", "Edit", "Trim Surface", 
               SurfaceIQResources.GetBitmap("Trim16x16"), m_Host_Trim_Surface);
            s5.SuperTip = SuperToolTip("Trim surface", "Trim facets with sides longer than a given amount");

            var s6 = m_Host.AddToolBarButton("Surfaces", "Edit", "Copy Connected Facets", Resources.GetBitmap("copyconnected16x16"), 
                m_Host_EditSurfaceCopyConnectedFacets);
            s6.SuperTip = SuperToolTip("Copy Connected Facets", "Copy facets and connected facets by clicking");

        }

        /// <summary>
        /// Runs first in Startup, and the returned category is kept for ShutDown.
        /// </summary>
        private void AddSurfaceBarManagerCategory()
        {
            m_SurfaceCategory = m_Host.AddBarManagerCategory("Surfaces");
        }
        #endregion
        /// <summary>
        /// Shared toggle for the edit check items. The factory is called only when the item has
        /// just become checked, so each check builds a fresh command, which is hooked to XX_OnEnded
        /// and made current. Unchecking sets CurrentCommand to null whatever command is current at
        /// that moment, not only the one this item started.
        /// </summary>
        private void m_Host_EditSurfaceCheckChecked(DevExpress.XtraBars.BarCheckItem m_Check,Func<ICommandHandler> func)
        {
            // Check if we were checked
            if (m_Check.Checked)
            {
                // Get new command
                var xx= func();
                // Listen for end
                xx.OnEnded+= XX_OnEnded;
                // Set as current command
                m_Host.SceneManager.CurrentCommand = xx;
            }
            else
            {
                m_Host.SceneManager.CurrentCommand = null;
            }
        }

        void XX_OnEnded(object sender, EventArgs e)
        {
        }





        #region Addin support
        /// <summary>
        /// All add ins have started up
        /// </summary>
        public bool AllStartedUp(ISpatialUIHost host)
        {
            // Nothing is coordinated with other add-ins after startup, and the method returns
            // true.
            return true;
        }
        /// <summary>
        /// Shut down of the add in
        /// </summary>
        public void ShutDown()
        {
            // Matching items are gathered first and removed in a second loop, so BarManager.Items
            // is not modified while the foreach is still enumerating it. Only items whose Category
            // is the instance made in AddSurfaceBarManagerCategory are removed.
            List<BarItem> toRemove = new List<BarItem>();
            foreach (BarItem mi in m_Host.BarManager.Items)
            {
                if (mi.Category == m_SurfaceCategory)
                    toRemove.Add(mi);
            }
            foreach (BarItem mi in toRemove)
            {
                m_Host.BarManager.Items.Remove(mi);
            }
        }
        #endregion
        /// <summary>
        /// Check out a selection of surfaces
        /// </summary>
        /// <returns></returns>
        bool GetSurfaceSelection()
        {
            return true;
        }

        void m_Host_ExtractBoundary(object sender, EventArgs e)
        {
            // Makes a new boundary command current with Explode = false. The parts handler below
            // differs only by setting Explode = true.
            m_Host.SceneManager.CurrentCommand = new Commands.ExtractBoundaryCommand() { Explode = false };
        }

        private void m_Host_ExtractBoundaryParts(object sender, EventArgs e)
        {
            m_Host.SceneManager.CurrentCommand = new Commands.ExtractBoundaryCommand() { Explode = true };
        }

        void m_Host_EqualVolumeSplit(object sender, EventArgs e)
        {
            // A new window is built only when the field is null or the form has been disposed. A
            // visible window is raised with BringToFront rather than shown again, and a hidden one
            // is shown with the main scene as its owner.
            if (m_frmEqualVolumeSplit == null || m_frmEqualVolumeSplit.IsDisposed)
            {
                m_frmEqualVolumeSplit = new frmEqualVolumeSplit(m_Host);
                m_frmEqualVolumeSplit.FormClosed += m_frmEqualVolumeSplit_FormClosed;
            }
            if (m_frmEqualVolumeSplit.Visible)
            {
                m_frmEqualVolumeSplit.BringToFront();
            }
            else
            {
                m_frmEqualVolumeSplit.Show(m_Host.SceneManager.MainScene);
            }
        }

        /// <summary>
        /// A closed modeless form is disposed, so clearing the field lets the next click build a
        /// new window.
        /// </summary>
        void m_frmEqualVolumeSplit_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_frmEqualVolumeSplit = null;
        }

        void m_Host_ManualSplit(object sender, EventArgs e)
        {
            // Same reuse rules as the equal-volume split window: rebuild when null or disposed,
            // raise when visible, otherwise show with the main scene as owner.
            if (m_frmManualSplit == null || m_frmManualSplit.IsDisposed)
            {
                m_frmManualSplit = new frmManualSplit(m_Host);
                m_frmManualSplit.FormClosed += m_frmManualSplit_FormClosed;
            }
            if (m_frmManualSplit.Visible)
            {
                m_frmManualSplit.BringToFront();
            }
            else
            {
                m_frmManualSplit.Show(m_Host.SceneManager.MainScene);
            }
        }

        void m_frmManualSplit_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_frmManualSplit = null;
        }

        /// <summary>
        /// Gathers every vertex of the highlighted geometries into one MultiPointZ and triangulates
        /// it against the active scene's view Z vector. A geometry that implements
        /// IVertexEnumerable adds its 3D vertices. Otherwise a geometry that implements
        /// IVertexEnumerable2D adds its 2D vertices, and any other geometry adds nothing.
        /// </summary>
        void m_Host_BuildSurfaceFromPoints(object sender, EventArgs e)
        {
            if (!this.GetSurfaceSelection())
                return;

            // The return statements inside the try still run the finally block. The wait cursor is
            // therefore reset and progress set to 100 on every exit, including the early "no
            // points" and "too few" messages.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var pnts = new MultiPointZ();
                foreach (var geom in m_Host.SceneManager.HighlightedGeometries())
                {
                    var v = geom as IVertexEnumerable;
                    if (v != null)
                        pnts.AddRange(v.Vertices);
                    else
                    {
                        var v2 = geom as IVertexEnumerable2D;
                        if (v2 != null)
                            pnts.AddRange(v2.Vertices2D);

                    }
                }
                if (pnts.NumGeometries() == 0)
                {
                    m_Host.ShowMessage("No geometries with points selected", MessageBoxIcon.Information);
                    return;
                }
                // The two checks split the counts: 0 points gives the "no geometries" message, and
                // 1 or 2 points give "too few". For example, two selected point elements stop
                // here, while three reach the triangulation.
                if (pnts.NumGeometries() <= 2)
                {
                    m_Host.ShowMessage("Too few points to triangulate. Choose at least three", MessageBoxIcon.Information);
                    return;
                }

                // Progress is a static event, so the handler is attached just before triangulating
                // and detached in finally. Without the detach, this add-in would stay referenced
                // by the event and receive the progress of later triangulations.
                Triangulation<TinZ.Vertex>.Progress += _TinProgress;
                var tin = Geometry.BuildTinFromPoints(pnts,m_Host.SceneManager.ActiveScene.ViewZVector);
                
                    // When the TIN is null, only a message is shown: no layer is created and no
                    // undo row is recorded.
                    if (!tin.IsNull)
                    {
                        // Check to see if a new geometry layer has been set...
                        var layer = m_Host.SceneManager.NewObjectlayer;
                        // With no new-object layer set, a layer is made with one Geometry column
                        // in its DataTable and dimension 3, then added to the host. It is not
                        // stored as NewObjectlayer, so the next build without one makes another
                        // layer. The other build handlers in this class follow the same pattern.
                        if (layer == null)
                        {
                            layer = new Layer(m_Host.SceneManager);
                            layer.Description = "New Surface";
                            DataTable dt = new DataTable();
                            dt.Columns.Add("Geometry", typeof(Geometry));
                            layer.Data = dt;
                            layer.Dimension = 3;
                            layer.ThumbNail = null;
                            layer.UpdateTheme();
                            m_Host.AddLayer(layer, null, false, false, false);
                        }
                        layer.AddGeometry(tin);
                        // Records the added TIN as a single undo step before the scenes are
                        // redrawn.
                        m_Host.SceneManager.SetUndoRow(UndoItem.State.Added, tin, "Surface from points");
                        m_Host.SceneManager.RefreshScenes();
                    }
                    else
                        m_Host.ShowMessage("No surface built", MessageBoxIcon.Information);

                
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Surface build failed: " + ex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                Triangulation<TinZ.Vertex>.Progress -= _TinProgress;
                m_Host.SetProgressPercentage(100);
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Takes at most one point per highlighted geometry, its 3D start point. A result that is
        /// not a PointZ, or is a null point, is skipped. The count thresholds and layer handling
        /// are the same as in the build from all points.
        /// </summary>
        void m_Host_BuildSurfaceFromStartPoints(object sender, EventArgs e)
        {
            if (!this.GetSurfaceSelection())
                return;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var pnts = new MultiPointZ();
                foreach (var geom in m_Host.SceneManager.HighlightedGeometries())
                {
                    // StartPoint3D is tried on every highlighted geometry. Geometries without a
                    // usable start point add nothing, which can leave the count at 0.
                    var part=geom.StartPoint3D() as PointZ;
                    if (part != null && !part.IsNull)
                        pnts.Add(part);
                }
                if (pnts.NumGeometries() == 0)
                {
                    m_Host.ShowMessage("No geometries with start points selected", MessageBoxIcon.Information);
                    return;
                }
                if (pnts.NumGeometries() <= 2)
                {
                    m_Host.ShowMessage("Too few points to triangulate. Choose at least three", MessageBoxIcon.Information);
                    return;
                }

                Triangulation<TinZ.Vertex>.Progress += _TinProgress;
                var tin = Geometry.BuildTinFromPoints(pnts,m_Host.SceneManager.ActiveScene.ViewZVector);
               
                    if (!tin.IsNull)
                    {
                        // Check to see if a new geometry layer has been set...
                        var layer = m_Host.SceneManager.NewObjectlayer;
                        if (layer == null)
                        {
                            layer = new Layer(m_Host.SceneManager);
                            layer.Description = "New Surface from start points";
                            DataTable dt = new DataTable();
                            dt.Columns.Add("Geometry", typeof(Geometry));
                            layer.Data = dt;
                            layer.Dimension = 3;
                            layer.ThumbNail = null;
                            layer.UpdateTheme();
                            m_Host.AddLayer(layer, null, false, false, false);
                        }
                        layer.AddGeometry(tin);
                        m_Host.SceneManager.SetUndoRow(UndoItem.State.Added, tin, "Surface from start points");
                        m_Host.SceneManager.RefreshScenes();
                    }
                    else
                        m_Host.ShowMessage("No surface built", MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Surface build failed: " + ex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                Triangulation<TinZ.Vertex>.Progress -= _TinProgress;
                m_Host.SetProgressPercentage(100);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The end-point counterpart of the start-point build: one EndPoint3D per highlighted
        /// geometry, with the same count checks and layer handling.
        /// </summary>
        void m_Host_BuildSurfaceFromEndPoints(object sender, EventArgs e)
        {
            if (!this.GetSurfaceSelection())
                return;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var pnts = new MultiPointZ();
                foreach (var geom in m_Host.SceneManager.HighlightedGeometries())
                {
                    var part=geom.EndPoint3D() as PointZ;
                    if (part != null && !part.IsNull)
                        pnts.Add(part);
                }
                if (pnts.NumGeometries() == 0)
                {
                    m_Host.ShowMessage("No geometries with end points selected", MessageBoxIcon.Information);
                    return;
                }
                if (pnts.NumGeometries() <= 2)
                {
                    m_Host.ShowMessage("Too few points to triangulate. Choose at least three", MessageBoxIcon.Information);
                    return;
                }

                Triangulation<TinZ.Vertex>.Progress += _TinProgress;
                var tin = Geometry.BuildTinFromPoints(pnts,m_Host.SceneManager.ActiveScene.ViewZVector);
                
                    if (!tin.IsNull)
                    {
                        // Check to see if a new geometry layer has been set...
                        var layer = m_Host.SceneManager.NewObjectlayer;
                        if (layer == null)
                        {
                            layer = new Layer(m_Host.SceneManager);
                            layer.Description = "New Surface from end points";
                            DataTable dt = new DataTable();
                            dt.Columns.Add("Geometry", typeof(Geometry));
                            layer.Data = dt;
                            layer.Dimension = 3;
                            layer.ThumbNail = null;
                            layer.UpdateTheme();
                            m_Host.AddLayer(layer, null, false, false, false);
                        }
                        layer.AddGeometry(tin);
                        m_Host.SceneManager.SetUndoRow(UndoItem.State.Added, tin, "Surface from end points");
                        m_Host.SceneManager.RefreshScenes();
                    }
                    else
                        m_Host.ShowMessage("No surface built", MessageBoxIcon.Information);
                
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Surface build failed: " + ex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                Triangulation<TinZ.Vertex>.Progress -= _TinProgress;
                m_Host.SetProgressPercentage(100);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Closed variant: the TIN built from the linestrings is replaced by the result of Close().
        /// </summary>
        void m_Host_BuildClosedSurfaceFromStrings(object sender, ItemClickEventArgs e)
        {
            _Do_Build_Surface_From_Linestrings(true);
        }

        void m_Host_BuildSurfaceFromStrings(object sender, ItemClickEventArgs e)
        {
            _Do_Build_Surface_From_Linestrings(false);
        }
       
        /// <summary>
        /// Builds a TIN directly from the selected 3D linestrings. If the BaseObject of any
        /// highlighted geometry is not a LineStringZ, the whole run stops with a message, so a
        /// mixed selection builds nothing.
        /// </summary>
        void _Do_Build_Surface_From_Linestrings(bool closed)
        {
            if (!this.GetSurfaceSelection())
                return;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var strings = new List<LineStringZ>();
                foreach (var geom in m_Host.SceneManager.HighlightedGeometries())
                {
                    var ls = geom.BaseObject() as LineStringZ;
                    if (ls == null)
                    {
                        m_Host.ShowMessage("Build surface from strings expects only 3D linestrings", MessageBoxIcon.Information);
                        return;
                    }
                    strings.Add(ls);
                }
                // Only an empty selection reaches this check, because any geometry that is not a
                // linestring has already caused a return.
                if (strings.Count == 0)
                {
                    m_Host.ShowMessage("No 3D linestrings selected", MessageBoxIcon.Information);
                    return;
                }
                Triangulation<TinZ.Vertex>.Progress += _TinProgress;
                var vect = m_Host.SceneManager.ActiveScene.ViewZVector;
                // Sorts the strings by GetProjectionHeight along the view vector, lowest first,
                // before the TinZ constructor joins them. For heights 12, 3 and 7 the order
                // becomes 3, 7, 12.
                strings.Sort((s1, s2) => s1.GetProjectionHeight(vect).CompareTo(s2.GetProjectionHeight(vect)));
                TinZ tin = new TinZ(strings.ToArray());
                if (closed) tin = tin.Close() as TinZ;
            
               
                    // Check to see if a new geometry layer has been set...
                    var layer = m_Host.SceneManager.NewObjectlayer;
                    if (layer == null)
                    {
                        layer = new Layer(m_Host.SceneManager);
                        layer.Description = "New Surface from strings";
                        DataTable dt = new DataTable();
                        dt.Columns.Add("Geometry", typeof(Geometry));
                        layer.Data = dt;
                        layer.Dimension = 3;
                        layer.ThumbNail = null;
                        layer.UpdateTheme();
                        m_Host.AddLayer(layer, null, false, false, false);
                    }
                    layer.AddGeometry(tin);
                    m_Host.SceneManager.SetUndoRow(UndoItem.State.Added, tin, "Surface from strings");
                    m_Host.SceneManager.RefreshScenes();
                
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Surface from strings failed: " + ex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                Triangulation<TinZ.Vertex>.Progress -= _TinProgress;
                m_Host.SetProgressPercentage(100);
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Builds two TINs, one from the start points and one from the end points of the
        /// highlighted geometries, and joins them with StitchTins. Each geometry adds to the two
        /// sets independently, so the sets may differ in size.
        /// </summary>
        void m_Host_BuildSurfaceFromStartEndPoints(object sender, EventArgs e)
        {
            if (!this.GetSurfaceSelection())
                return;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // 1. collect all start points
                // 2. collect all end points
                var pntsStart = new MultiPointZ();
                var pntsEnd = new MultiPointZ();
                foreach (var item in m_Host.SceneManager.HighlightedGeometries())
                {
                    var part = item.StartPoint3D() as PointZ;
                    if (part != null && !part.IsNull)
                        pntsStart.Add(part);
                    part = item.EndPoint3D() as PointZ;
                    if (part != null && !part.IsNull)
                        pntsEnd.Add(part);
                }
                if (pntsStart.NumGeometries() == 0 || pntsEnd.NumGeometries()==0)
                {
                    m_Host.ShowMessage("No geometries with start and end points selected", MessageBoxIcon.Information);
                    return;
                }
                // Each side needs three or more points. For example, four start points with only
                // two end points stop here.
                if (pntsEnd.NumGeometries() <= 2 || pntsStart.NumGeometries()<=2)
                {
                    m_Host.ShowMessage("Too few points to triangulate. Choose at least three per side", MessageBoxIcon.Information);
                    return;
                }
                Triangulation<TinZ.Vertex>.Progress += _TinProgress;               
                var tinStart = Geometry.BuildTinFromPoints(pntsStart,m_Host.SceneManager.ActiveScene.ViewZVector);
                // The start TIN is built against the view vector and the end TIN against its
                // negation, so the two sets are triangulated with opposite view directions before
                // StitchTins joins them.
                var tinEnd = Geometry.BuildTinFromPoints(pntsEnd,m_Host.SceneManager.ActiveScene.ViewZVector*-1);

                var geom = Geometry.StitchTins(tinStart,tinEnd);
             
                    // stitch end to start
                    if (!geom.IsNull)
                    {
                        // Check to see if a new geometry layer has been set...
                        var layer = m_Host.SceneManager.NewObjectlayer;
                        if (layer == null)
                        {
                            layer = new Layer(m_Host.SceneManager);
                            layer.Description = "New Surface between start and end points";
                            DataTable dt = new DataTable();
                            dt.Columns.Add("Geometry", typeof(Geometry));
                            layer.Data = dt;
                            layer.Dimension = 3;
                            layer.ThumbNail = null;
                            layer.UpdateTheme();
                            m_Host.AddLayer(layer, null, false, false, false);
                        }
                        layer.AddGeometry(geom);
                        m_Host.SceneManager.SetUndoRow(UndoItem.State.Added, geom, "Surface between start and end points");
                        m_Host.SceneManager.RefreshScenes();
                    }
                    else
                        m_Host.ShowMessage("No surface built", MessageBoxIcon.Information);
                
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Surface build failed: " + ex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                Triangulation<TinZ.Vertex>.Progress -= _TinProgress;
                m_Host.SetProgressPercentage(100);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Passes every highlighted geometry, of any type, to GeometryCollection.BuildSurface. Only
        /// an empty selection is rejected here.
        /// </summary>
        void m_Host_BuildSurface(object sender, EventArgs e)
        {
            if (!this.GetSurfaceSelection())
                return;
            Cursor.Current = Cursors.WaitCursor;
            m_Host.StatusMessage("Triangulating...");
            try
            {
                var geoms = new GeometryCollection();
                foreach (var geom in m_Host.SceneManager.HighlightedGeometries())
                {
                    geoms.Add(geom);
                }
                if (geoms.Count == 0)
                {
                    m_Host.ShowMessage("No geometries selected", MessageBoxIcon.Information);
                    return;
                }
                Triangulation<TinZ.Vertex>.Progress += _TinProgress;
                // Build a surface that has the same Z as the scene camera projection vector
                var tin = geoms.BuildSurface(m_Host.SceneManager.ActiveScene.ViewZVector*-1);
              
                    if (!tin.IsNull)
                    {
                        // Check to see if a new geometry layer has been set...
                        var layer = m_Host.SceneManager.NewObjectlayer;
                        if (layer == null)
                        {
                            layer = new Layer(m_Host.SceneManager);
                            layer.Description = "New Surface";
                            DataTable dt = new DataTable();
                            dt.Columns.Add("Geometry", typeof(Geometry));
                            layer.Data = dt;
                            layer.Dimension = 3;
                            layer.ThumbNail = null;
                            layer.UpdateTheme();
                            m_Host.AddLayer(layer, null, false, false, false);
                        }
                        layer.AddGeometry(tin);
                        m_Host.SceneManager.SetUndoRow(UndoItem.State.Added, tin, "Triangulate geometries");
                        m_Host.SceneManager.RefreshScenes();
                    }
                    // The count shown is the number of input geometries. It is shown even when the
                    // result was a null TIN and nothing was added to a layer.
                    m_Host.StatusMessage("Triangulated " + geoms.Count.ToString() + " geometries");
                
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Triangulation failed: " + ex.Message, MessageBoxIcon.Information);
                m_Host.StatusMessage("Triangulation Failed");
            }
            finally
            {
                Triangulation<TinZ.Vertex>.Progress -= _TinProgress;
                m_Host.SetProgressPercentage(100);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Forwards triangulation percentages to the host's progress display. It is attached only
        /// for the duration of a build.
        /// </summary>
        void _TinProgress(object sender, int percent)
        {
            m_Host.SetProgressPercentage(percent);
        }

        /// <summary>
        /// Shows the form with the active scene as owner, unlike the split forms, which use the
        /// main scene. The FormClosing handler is attached after Show.
        /// </summary>
        private void m_Host_BuildWall(object sender, EventArgs e)
        {
            if (m_frmWall == null)
            {
                m_frmWall = new frmBuildWall(m_Host);
                m_frmWall.Show(m_Host.SceneManager.ActiveScene);
                m_frmWall.FormClosing += m_frmWall_FormClosing;
            }
        }

        /// <summary>
        /// Same single-instance pattern as the wall form.
        /// </summary>
        void m_Host_BuildDump(object sender, EventArgs e)
        {
            if (m_frmDump == null)
            {
                m_frmDump = new frmBuildDump(m_Host);
                m_frmDump.Show(m_Host.SceneManager.ActiveScene);
                m_frmDump.FormClosing += m_frmDump_FormClosing;
            }
        }

        /// <summary>
        /// Same single-instance pattern as the wall form, with the point-cloud form.
        /// </summary>
        void m_Host_BuildSurfaceFromPointCloud(object sender, EventArgs e)
        {
            if (m_frmSurfaceFromPointCloud == null)
            {
                m_frmSurfaceFromPointCloud = new frmSurfaceFromPointCloud(m_Host);
                m_frmSurfaceFromPointCloud.Show(m_Host.SceneManager.ActiveScene);
                m_frmSurfaceFromPointCloud.FormClosing += m_frmSurfaceFromPointCloud_FormClosing;
            }
        }

        /// <summary>
        /// Cut-and-fill form, or null when none is open. Its FormClosing handler clears the field.
        /// </summary>
        private frmCutAndFill m_frmCutAndFill = null;
        void m_Host_CutAndFill(object sender, EventArgs e)
        {
            if (m_frmCutAndFill == null)
            {
                // This form receives the host through a property, set before Show, rather than
                // through its constructor.
                m_frmCutAndFill = new frmCutAndFill();
                m_frmCutAndFill.Host = m_Host;
                m_frmCutAndFill.Show(m_Host.SceneManager.ActiveScene);
                m_frmCutAndFill.FormClosing += m_frmCutAndFill_FormClosing;
            }
        }

        void m_frmCutAndFill_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_frmCutAndFill = null;
        }

        private frmContour m_frmContour = null;
        /// <summary>
        /// Opens the contour tool with direction (0,0,1), interval 10, start level 0 and 10 levels,
        /// which gives levels 0, 10, ..., 90. Both form events are hooked before the form is shown.
        /// </summary>
        void m_Host_Contour(object sender, EventArgs e)
        {
            if (m_frmContour == null)
            {
                m_frmContour = new frmContour(m_Host);
                m_frmContour.Direction = new SPoint3D(0, 0, 1);
                m_frmContour.Interval = 10;
                m_frmContour.StartLevel = 0;
                m_frmContour.Count = 10;
                m_frmContour.FormClosing += m_frmContour_FormClosing;
                m_frmContour.ContourClicked += m_frmContour_ContourClicked;
                m_frmContour.Show(m_Host.SceneManager.ActiveScene);
            }
        }
        /// <summary>
        /// Runs contouring for the form. The highlighted TinZ base objects are used directly when
        /// there is one, or merged into a new TinZ when there are several. Each iteration then
        /// slices one band (closed polygons) or contours one level (lines) into the target layer
        /// and writes the level values into the layer's table.
        /// </summary>
        void m_frmContour_ContourClicked(object sender, EventArgs e)
        {
            if (!this.GetSurfaceSelection())
                return;
            Cursor.Current = Cursors.WaitCursor;
            m_Host.StatusMessage("Contouring...");
            try
            {
                m_frmContour.Enable(false);

                // Keeps only highlighted geometries whose BaseObject is a TinZ and casts those
                // base objects. Other selected items are ignored.
                var surfaces = new List<TinZ>(
                    m_Host.SceneManager.HighlightedGeometries().Where(geom => (geom.BaseObject() as TinZ) != null).Select(geom => geom.BaseObject()).Cast<TinZ>()
                    );
                TinZ tin;
                if (surfaces.Count == 1)
                    tin = surfaces[0];
                else
                {
                    tin = new TinZ();
                    tin.MergWithList(surfaces);
                }
                if (surfaces.Count == 0)
                {
                    m_Host.ShowMessage("No triangulated surfaces selected", MessageBoxIcon.Information);
                    m_frmContour.SetStatusText("No triangulated surfaces selected");
                    m_frmContour.Enable(true);
                    return;
                }
                // If it does not exit then create it
                var layer = m_Host.SceneManager.NewObjectlayer;
                // These default indices match the table built just below. Column 0 is Geometry,
                // then LevelFrom is at 1 and LevelTo at 2 for closed polygons, or Level is at 1
                // for lines, where levelToIndex is never read.
                int levelFromIndex = 1;
                int levelToIndex = 2;
                DataTable tbl;
                if (layer == null)
                {
                    layer = new Layer(m_Host.SceneManager);
                    layer.Description = "Contours/Sections";
                    tbl = new DataTable();
                    tbl.Columns.Add("Geometry", typeof(Geometry));
                    // Closed polygons set dimension 2 and add a from/to column pair. Open contours
                    // set dimension 1 and add a single level column.
                    if (m_frmContour.MakeClosedPolygons)
                    {
                        tbl.Columns.Add("LevelFrom", typeof(double));
                        tbl.Columns.Add("LevelTo", typeof(double));
                        layer.Dimension = 2;
                    }
                    else
                    {
                        tbl.Columns.Add("Level", typeof(double));
                        layer.Dimension = 1;
                    }
                    layer.Data = tbl;
                    layer.ThumbNail = null;
                    layer.UpdateTheme();
                    m_Host.AddLayer(layer, null, false, false, false);
                }
                else
                {
                    // For an existing layer, the level columns are looked up by name. An index of
                    // -1, whether the column is missing or Data is not a DataTable, means that
                    // value is not written.
                    tbl = layer.Data as DataTable;
                    if (tbl == null)
                    {
                        levelFromIndex = -1;
                        levelToIndex = -1;
                    }
                    else
                    {
                        if (m_frmContour.MakeClosedPolygons)
                        {

                            levelFromIndex = tbl.Columns.IndexOf("levelFrom");
                            levelToIndex = tbl.Columns.IndexOf("levelTo");
                        }
                        else
                        {
                            levelFromIndex= tbl.Columns.IndexOf("level");
                            levelToIndex = -1;
                        }
                        
                    }
                }
                var geoms = new List<Geometry>();
                if (m_frmContour.MakeClosedPolygons)
                {
                    for (int i = 0; i < m_frmContour.Count; ++i)
                    {
                        m_frmContour.SetStatusText("Contouring level " + i.ToString() + "...");
                        // Cancelled is set by the FormClosing handler while the form is busy. It
                        // is checked before each level, so the levels already added stay in the
                        // layer until the undo below.
                        if (m_frmContour.Cancelled)
                            break;

                        // Band i runs from StartLevel + i*Interval to that value plus Interval.
                        // With the defaults, band 0 is 0 to 10 and band 9 is 90 to 100.
                        var level = m_frmContour.StartLevel + i * m_frmContour.Interval;
                        var level2 = level + m_frmContour.Interval;
                        var geom = tin.Slice(m_frmContour.Direction, level, level2, true);
                        geom.Highlighted = false;
                        var rv = layer.AddGeometry(geom);
                        geoms.Add(geom);
                        var dr = rv as DataRow;
                        if (levelFromIndex >= 0) dr[levelFromIndex] = level;
                        if (levelToIndex >= 0) dr[levelToIndex] = level2;
                    }
                }
                else
                {
                    for (int i = 0; i < m_frmContour.Count; ++i)
                    {
                        m_frmContour.SetStatusText("Contouring level " + i.ToString() + "...");
                        if (m_frmContour.Cancelled)
                            break;

                        // With the defaults, level i is 0, 10, ..., 90. A null contour at a level
                        // is not added, so geoms can end up empty.
                        var level = m_frmContour.StartLevel + i * m_frmContour.Interval;

                        var geom = tin.Contour(m_frmContour.Direction, level, false);
                        if (!geom.IsNull)
                        {
                            var rv = layer.AddGeometry(geom);
                            geoms.Add(geom);
                            if (levelFromIndex >= 0)
                                (rv as DataRow)[levelFromIndex] = level;
                        }
                    }
                }
                // On cancel, the geometries already added are recorded as one undo step and undone
                // at once, which takes them back out of the layer.
                if (m_frmContour.Cancelled)
                {
                    m_frmContour.SetStatusText("Cancelled");
                    m_frmContour.Enable(true);
                    m_Host.SceneManager.SetUndoRows(UndoItem.State.Added, geoms, "Contour surfaces");
                    m_Host.SceneManager.UndoStack.Undo();
                }
                else
                {
                    m_Host.SceneManager.SetUndoRows(UndoItem.State.Added, geoms, "Contour surfaces");
                    m_Host.SceneManager.RefreshScenes();

                    m_Host.StatusMessage("Contoured " + surfaces.Count.ToString() + " surfaces");
                    // geoms is empty when no geometry was added. The message points the user at
                    // the direction and range settings.
                    if (geoms.Count == 0)
                    {
                        m_Host.ShowMessage("No contours/sections generated. Please make sure you have set the direction and range correctly", MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Contouring failed: " + ex.Message, MessageBoxIcon.Information);
                m_Host.StatusMessage("Contouring Failed");
                m_frmContour.SetStatusText("Contouring failed: " + ex.Message);
                m_frmContour.Enable(true);
            }
            finally
            {
                // After every run, whether it succeeds, fails or returns early, the form is
                // re-enabled and then closed. Closing goes through m_frmContour_FormClosing, which
                // clears the field unless the form reports Busy.
                m_frmContour.Enable(true);
                m_frmContour.Close();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// A close request while the form is Busy is refused. The handler sets Cancelled, which the
        /// contour loop checks, and cancels this close. Otherwise the field is cleared so the next
        /// click builds a new form.
        /// </summary>
        void m_frmContour_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_frmContour != null)
            {
                if (m_frmContour.Busy)
                {
                    m_frmContour.Cancelled = true;
                    e.Cancel = true;
                    return;
                }
                m_frmContour = null;
            }
        }
        private frmExtrudeSurface m_frmExtrude = null;
        void m_Host_ExtrudeSurface(object sender, EventArgs e)
        {
            if (m_frmExtrude == null)
            {
                // Extrude defaults: direction (0,0,-1), straight down, and the limit point at the
                // origin.
                m_frmExtrude = new frmExtrudeSurface(m_Host);
                m_frmExtrude.Direction = new SPoint3D(0, 0, -1);
                m_frmExtrude.LimitPoint = new SPoint3D(0, 0, 0);
                m_frmExtrude.FormClosing += m_frmExtrude_FormClosing;
                m_frmExtrude.ExtrudeClicked += m_frmExtrude_ExtrudeClicked;
                m_frmExtrude.Show(m_Host.SceneManager.ActiveScene);
            }
        }

        /// <summary>
        /// Takes or merges the selected TinZ surfaces as contouring does, then calls ExtrudeToPlane
        /// once with the form's direction, limit point, Close and Flatten settings. Several
        /// surfaces therefore yield one extruded geometry.
        /// </summary>
        void m_frmExtrude_ExtrudeClicked(object sender, EventArgs e)
        {
            if (!this.GetSurfaceSelection())
                return;
            Cursor.Current = Cursors.WaitCursor;
            m_Host.StatusMessage("Extruding...");
            try
            {
                m_frmExtrude.Enable(false);

                var surfaces = new List<TinZ>(
                    m_Host.SceneManager.HighlightedGeometries().Where(geom => (geom.BaseObject() as TinZ) != null).Select(geom => geom.BaseObject()).Cast<TinZ>()
                    );
                TinZ tin;
                if (surfaces.Count == 1)
                    tin = surfaces[0];
                else
                {
                    tin = new TinZ();
                    tin.MergWithList(surfaces);
                }
                if (surfaces.Count == 0)
                {
                    m_Host.ShowMessage("No triangulated surfaces selected", MessageBoxIcon.Information);
                    m_frmExtrude.SetStatusText("No triangulated surfaces selected");
                    m_frmExtrude.Enable(true);
                    return;
                }
                // If it does not exit then create it
                var layer = m_Host.SceneManager.NewObjectlayer;
                if (layer == null)
                {
                    layer = new Layer(m_Host.SceneManager);
                    layer.Description = "Extruded Surfaces";
                    DataTable dt = new DataTable();
                    dt.Columns.Add("Geometry", typeof(Geometry));

                    layer.Data = dt;

                    layer.ThumbNail = null;
                    layer.UpdateTheme();
                    // Only this handler tests the result of AddLayer: false is treated as a
                    // cancel, and nothing is extruded. A layer made here is given no Dimension,
                    // unlike the layers made by the other handlers.
                    if (!m_Host.AddLayer(layer, null, false, false, false))
                    {
                        m_frmExtrude.SetStatusText("Cancelled");
                        m_frmExtrude.Enable(true);
                        return;
                    }
                }
                var geoms = new List<Geometry>();
                geoms.Add(tin.ExtrudeToPlane(m_frmExtrude.Direction, m_frmExtrude.LimitPoint, m_frmExtrude.Close, m_frmExtrude.Flatten));
                layer.AddGeometry(geoms[0]);
                // Cancelled can only have been set by a close request during the extrusion above.
                // The result, already in the layer, is then recorded and undone at once, as in
                // contouring.
                if (m_frmExtrude.Cancelled)
                {
                    m_frmExtrude.SetStatusText("Cancelled");
                    m_frmExtrude.Enable(true);
                    m_Host.SceneManager.SetUndoRows(UndoItem.State.Added, geoms, "Extrude surfaces");
                    m_Host.SceneManager.UndoStack.Undo();
                }
                else
                {
                    m_Host.SceneManager.SetUndoRows(UndoItem.State.Added, geoms, "Extrude surfaces");
                    string txt = "Extruded " + surfaces.Count.ToString() + " surfaces";
                    m_Host.SceneManager.RefreshScenes();
                    m_frmExtrude.SetStatusText(txt);
                    m_Host.StatusMessage(txt);
                    if (geoms.Count == 0)
                    {
                        txt = "No Extrusons generated";
                        m_frmExtrude.SetStatusText(txt);
                        m_Host.ShowMessage(txt, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Extruding failed: " + ex.Message, MessageBoxIcon.Information);
                m_Host.StatusMessage("Extruding Failed");
                m_frmExtrude.SetStatusText("Extruding failed: " + ex.Message);
                m_frmExtrude.Enable(true);
            }
            finally
            {
                // Unlike contouring, the form is only re-enabled here and stays open after a run.
                m_frmExtrude.Enable(true);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Same rule as the contour form: a close while Busy sets Cancelled and is refused, and
        /// otherwise the field is cleared.
        /// </summary>
        void m_frmExtrude_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_frmExtrude != null)
            {
                if (m_frmExtrude.Busy)
                {
                    m_frmExtrude.Cancelled = true;
                    e.Cancel = true;
                    return;
                }
                m_frmExtrude = null;
            }
        }
        /// <summary>
        /// Replaces each selected TinZ in its own layer with the result of FlipTriangulatedSurface,
        /// passed through MakeSame on the original. Layer.FromObject(surf.Tag) finds the layer that
        /// owns the surface. No undo row is recorded, and a surface whose Tag yields no Layer is
        /// left unchanged but still counted in the status message.
        /// </summary>
        void m_Host_Flip_Surfaces(object sender, EventArgs e)
        {
            // This routine will flip
            Cursor.Current = Cursors.WaitCursor;
            m_Host.StatusMessage("Flipping surfaces...");
            try
            {
                // Get list off selected surfaces
                var surfaces = new List<TinZ>();
                TinZ tin;
                foreach (var geom in m_Host.SceneManager.HighlightedGeometries())
                {
                    tin = geom.BaseObject() as TinZ;
                    if (tin != null)
                        surfaces.Add(tin);
                }

                if (surfaces.Count == 0)
                {
                    m_Host.ShowMessage("No triangulated surfaces selected", MessageBoxIcon.Information);
                    return;
                }
                Geometry geom2;
                Layer layer;
                foreach (var surf in surfaces)
                {
                    geom2 = surf.MakeSame(surf.FlipTriangulatedSurface());
                    layer = Layer.FromObject(surf.Tag) as Layer;
                    if (layer != null)
                        layer.ReplaceGeometry(surf, geom2);
                }
                m_Host.SceneManager.RefreshScenes();
                m_Host.StatusMessage("Flipped " + surfaces.Count.ToString() + " surfaces");
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Flip Surfaces failed: " + ex.Message, MessageBoxIcon.Information);
                m_Host.StatusMessage("Flip Surfaces Failed");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Same replace-in-place flow as flipping, using Close() in place of
        /// FlipTriangulatedSurface(). It also records no undo row.
        /// </summary>
        void m_Host_Close_Surfaces(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            m_Host.StatusMessage("Closing surfaces...");
            try
            {
                // Get list off selected surfaces
                var surfaces = new List<TinZ>();
                TinZ tin;
                foreach (var geom in m_Host.SceneManager.HighlightedGeometries())
                {
                    tin = geom.BaseObject() as TinZ;
                    if (tin != null)
                        surfaces.Add(tin);
                }

                if (surfaces.Count == 0)
                {
                    m_Host.ShowMessage("No triangulated surfaces selected", MessageBoxIcon.Information);
                    return;
                }
                Geometry geom2;
                Layer layer;
                foreach (var surf in surfaces)
                {
                    geom2 = surf.MakeSame(surf.Close());
                    layer = Layer.FromObject(surf.Tag) as Layer;
                    if (layer != null)
                        layer.ReplaceGeometry(surf, geom2);
                }
                m_Host.SceneManager.RefreshScenes();
                m_Host.StatusMessage("Closed " + surfaces.Count.ToString() + " surfaces");
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Close Surfaces failed: " + ex.Message, MessageBoxIcon.Information);
                m_Host.StatusMessage("Close Surfaces Failed");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private frmCleanSurface m_frmCleanSurface = null;
        /// <summary>
        /// Single clean form. Its field is cleared on FormClosed rather than FormClosing.
        /// </summary>
        void m_Host_CleanSurface(object sender, EventArgs e)
        {
            if (m_frmCleanSurface == null)
            {
                m_frmCleanSurface = new frmCleanSurface(m_Host);
                m_frmCleanSurface.Show(m_Host.SceneManager.ActiveScene);
                m_frmCleanSurface.FormClosed += m_frmCleanSurface_FormClosed;
            }
        }

        /// <summary>
        /// Requires a new-object layer that allows graphic editing, checked before any work starts.
        /// Here the highlighted geometry itself is tested as TinZ, not its BaseObject. Each surface
        /// is split with GetConnectedComponents, and only a surface with more than one component
        /// adds its parts, unhighlighted, to the layer. The originals stay in place.
        /// </summary>
        void m_Host_ExplodeSurfaceToComponents(object sender, EventArgs e)
        {
            if (!this.GetSurfaceSelection())
                return;
            if (m_Host.SceneManager.NewObjectlayer == null || !m_Host.SceneManager.NewObjectlayer.AllowGraphicEditing)
            {
                System.Windows.Forms.MessageBox.Show("No active layer has been set, or it does not allow editing");
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var surfaces = new List<TinZ>();
                foreach (var geom in m_Host.SceneManager.HighlightedGeometries())
                {
                    var tin = geom as TinZ;
                    if (tin != null)
                        surfaces.Add(tin);
                }
                if (surfaces.Count == 0)
                {
                    m_Host.ShowMessage("No surfaces selected", MessageBoxIcon.Information);
                    return;
                }
                var undoItems = new List<TinZ>();
                foreach (var tin in surfaces)
                {
                    var components = tin.GetConnectedComponents();
                    if (components.Count > 1)
                    {
                        foreach (var tin2 in components)
                        {
                            tin2.Highlighted = false;
                            m_Host.SceneManager.NewObjectlayer.AddGeometry(tin2);
                            undoItems.Add(tin2);
                        }
                    }
                }
                // All parts from every surface form one undo step. The list is empty when no
                // selected surface had more than one component.
                m_Host.SceneManager.SetUndoRows(UndoItem.State.Added, undoItems, "Explode components");

                m_Host.SceneManager.RefreshScenes();
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Explode surfaces failed: " + ex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Writes one single-facet TinZ for each facet of every selected surface into the
        /// new-object layer, which must be set. For example, surfaces with 4 and 6 facets add 10
        /// geometries in one undo step. The originals are kept.
        /// </summary>
        void m_Host_ExplodeSurfaces(object sender, EventArgs e)
        {
            if (!this.GetSurfaceSelection())
                return;
            if (m_Host.SceneManager.NewObjectlayer == null)
            {
                System.Windows.Forms.MessageBox.Show("Please mark an active layer to store results in");
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var surfaces = new List<TinZ>();
                foreach (var geom in m_Host.SceneManager.HighlightedGeometries())
                {
                    var tin = geom.BaseObject() as TinZ;
                    if (tin != null)
                        surfaces.Add(tin);
                }
                if (surfaces.Count == 0)
                {
                    m_Host.ShowMessage("No surfaces selected", MessageBoxIcon.Information);
                    return;
                }
                var undoItems = new List<TinZ>();
                foreach (var tin in surfaces)
                {
                    foreach (var facet in tin.Facets)
                    {
                        var tin2 = new TinZ();
                        // Each new TIN is built from the three vertex positions of the facet, not
                        // from its vertex objects.
                        tin2.AddFacet(facet.Vertex1.Position, facet.Vertex2.Position, facet.Vertex3.Position);
                        m_Host.SceneManager.NewObjectlayer.AddGeometry(tin2);
                        undoItems.Add(tin2);
                    }
                }
                m_Host.SceneManager.SetUndoRows(UndoItem.State.Added, undoItems, "Explode surfaces");
                m_Host.SceneManager.RefreshScenes();
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Explode surfaces failed: " + ex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }


        /// <summary>
        /// Combines two or more highlighted TinZ geometries into one new TinZ, added alongside the
        /// originals. A layer made here also becomes NewObjectlayer, so later results go to it; no
        /// other handler in this class does that.
        /// </summary>
        void m_Host_MergeSurfaces(object sender, EventArgs e)
        {
            if (!this.GetSurfaceSelection())
                return;
            Cursor.Current = Cursors.WaitCursor;
            try
            {

                var surfaces = new List<TinZ>();
                foreach (var geom in m_Host.SceneManager.HighlightedGeometries())
                {
                    TinZ surface = geom as TinZ;
                    if (surface != null)
                        surfaces.Add(surface);
                }
                if (surfaces.Count == 0)
                {
                    m_Host.ShowMessage("No surfaces selected", MessageBoxIcon.Information);
                    return;
                }
                // After the empty check above, this catches exactly one surface.
                if (surfaces.Count <= 1)
                {
                    m_Host.ShowMessage("Choose at least two surfaces to merge", MessageBoxIcon.Information);
                    return;
                }
                var tin = new TinZ(surfaces);
                // Check to see if a new geometry layer has been set...
                var layer = m_Host.SceneManager.NewObjectlayer;
                if (layer == null)
                {
                    layer = new Layer(m_Host.SceneManager);
                    layer.Description = "Merged Surfaces";
                    DataTable dt = new DataTable();
                    dt.Columns.Add("Geometry", typeof(Geometry));
                    layer.Data = dt;
                    layer.Dimension = 3;
                    layer.ThumbNail = null;
                    layer.UpdateTheme();
                    m_Host.AddLayer(layer, null, false, false, false);
                    m_Host.SceneManager.NewObjectlayer = layer;
                }
                layer.AddGeometry(tin);
                m_Host.SceneManager.SetUndoRow(UndoItem.State.Added, tin, "Merge surfaces");
                m_Host.SceneManager.RefreshScenes();
            }
            catch (Exception ex)
            {
                m_Host.ShowMessage("Merge surfaces failed: " + ex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Reads nothing from the selection here; all work is left to the command made current.
        /// </summary>
        void m_Host_CreateSurfaceBetweenStrings(object sender, ItemClickEventArgs e)
        {
            m_Host.SceneManager.CurrentCommand = new Commands.CreateSurfaceBetweenStringsCommand();
        }
        void m_Host_Create_Surface_Between_Closed_Strings(object sender, ItemClickEventArgs e)
        {
            m_Host.SceneManager.CurrentCommand = new Commands.CreateSurfaceBetweenClosedStringsCommand();
        }
        /// <summary>
        /// Each edit check item passes a factory, so m_Host_EditSurfaceCheckChecked builds its
        /// command only when the item is checked.
        /// </summary>
        void m_Host_EditSurfaceDeleteConnectedFacets(object sender, ItemClickEventArgs e)
        {
            m_Host_EditSurfaceCheckChecked(e.Item as BarCheckItem, () => { return new BrireLix.Spatial.SurfaceIQ.Commands.DeleteConnectedFacetsCommand(); }
                );
        }

        void m_Host_EditSurfaceDeleteFacets(object sender, ItemClickEventArgs e)
        {
            m_Host_EditSurfaceCheckChecked(e.Item as BarCheckItem, () => { return new BrireLix.Spatial.SurfaceIQ.Commands.DeleteFacetCommand(); }
                );
        }
        void m_Host_EditSurfaceDeleteVertex(object sender, ItemClickEventArgs e)
        {
            m_Host_EditSurfaceCheckChecked(e.Item as BarCheckItem, () => { return new BrireLix.Spatial.SurfaceIQ.Commands.DeleteVertexCommand(); }
                );
        }
        /// <summary>
        /// This factory sets the command as current itself before returning it, and the helper then
        /// assigns the same instance again and hooks OnEnded.
        /// </summary>
        void m_Host_EditSurfaceFlipEdge(object sender, ItemClickEventArgs e)
        {
            m_Host_EditSurfaceCheckChecked(e.Item as BarCheckItem, () =>
            {
                var xx = new BrireLix.Spatial.SurfaceIQ.Commands.FlipEdgeCommand();
                m_Host.SceneManager.CurrentCommand = xx;
                return xx;
            }
                );
        }
        /// <summary>
        /// Trim uses a command from the Controls.Commands namespace rather than this add-in's
        /// Commands namespace.
        /// </summary>
        void m_Host_Trim_Surface(object sender, ItemClickEventArgs e)
        {
            m_Host.SceneManager.CurrentCommand = new Controls.Commands.TrimCommand();
        }

        void m_Host_EditSurfaceCopyConnectedFacets(object sender, ItemClickEventArgs e)
        {
            m_Host.SceneManager.CurrentCommand = new Commands.CopyConnectedFacetsCommand();
        }

        /// <summary>
        /// This handler and the three below clear their form fields, so the matching open handler
        /// builds a new form on the next click.
        /// </summary>
        void m_frmWall_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_frmWall = null;
        }
        void m_frmDump_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_frmDump = null;
        }
        void m_frmSurfaceFromPointCloud_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_frmSurfaceFromPointCloud = null;
        }
        void m_frmCleanSurface_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_frmCleanSurface = null;
        }

        /// <summary>
        /// Builds the two-part tooltip used on every button: a title item, then a body item with a
        /// left indent of 6.
        /// </summary>
        static DevExpress.Utils.SuperToolTip SuperToolTip(string title, string text)
        {
            DevExpress.Utils.SuperToolTip t = new DevExpress.Utils.SuperToolTip();
            t.Items.Add(new DevExpress.Utils.ToolTipTitleItem() { Text = title });
            t.Items.Add(new DevExpress.Utils.ToolTipItem() { LeftIndent = 6, Text = text });
            return t;
        }



    }

}
