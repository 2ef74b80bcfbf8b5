/*
 * Each command does its work when started, then calls FireOnEnded to signal that it has finished.
 * Most window commands search Application.OpenForms for an open instance of their form type and
 * bring it forward, and create and show a new one owned by the active scene only when none is
 * found, so each of those tools keeps a single window. StatsCommand looks windows up in a static
 * per-layer dictionary, and ViewLayerDataCommand matches open grids by layer. The geometry
 * commands filter the highlighted editable geometries by type code, record undo rows through
 * SetUndoRows, and then replace or close each shape. They also mark its DataRow modified and
 * refresh the scenes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Scene;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Passes the active scene to frmColours.ShowColours and then ends; how the palette appears is
    /// decided by that call.
    /// </summary>
    public class ShowPaletteCommand : CommandHandlerBase
    {
        /// <summary>
        /// Display name of the command. Some geometry commands below also pass Name to SetUndoRows
        /// as the undo label.
        /// </summary>
        public override string Name
        {
            get { return "Show Palette"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            frmColours.ShowColours(Manager.ActiveScene);

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }
    /// <summary>
    /// Keeps one select-by-layer window: an open one is reused, otherwise a new one gets the
    /// manager and is shown modeless with the active scene as owner.
    /// </summary>
    public class SelectByLayerCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "select by layer"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            frmSelectByLayer frm = null;

            // Application.OpenForms lists every open form of the application, hidden ones
            // included; the first frmSelectByLayer found ends the search.
            foreach (object o in Application.OpenForms)
            {
                if (o is frmSelectByLayer)
                {
                    frm = o as frmSelectByLayer;
                    break;
                }
            }

            if (frm == null)
            {
                frm = new frmSelectByLayer();
                // Manager is assigned before Show, so it is already set when the form's Load event
                // runs on first display.
                frm.Manager = this.Manager;

                frm.Show(Manager.ActiveScene);
            }
            else
            {
                // A hidden form stays in Application.OpenForms, so Visible is set as well as
                // Activate to bring back a window that was hidden rather than closed.
                frm.Activate();
                frm.Visible = true;
            }

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }

    /// <summary>
    /// Always builds a fresh join dialog and shows it modally, so FireOnEnded runs only after that
    /// dialog is closed.
    /// </summary>
    public class JoinLayerCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "Join Layers"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            using (frmJoin frm = new frmJoin())
            {
                frm.Manager = Manager;
                frm.ShowDialog(Manager.ActiveScene);
            }

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }
    /// <summary>
    /// Opens a statistics window for the current layer, looking up an existing one in a static
    /// dictionary shared by every StatsCommand instance.
    /// </summary>
    public class StatsCommand : CommandHandlerBase
    {
        /// <summary>
        /// Looked up by layer before a new window is made. The FormClosed handler below removes the
        /// entry for the closing window's layer.
        /// </summary>
        static Dictionary<Layer, frmLayerStats> statsForms = new Dictionary<Layer, frmLayerStats>();
        public override string Name
        {
            get
            {
                return "Statistics";
            }
        }

        #region CommandHandlerBase
        protected override void OnStartup()
        {
            // Uses the manager's current layer. With none selected, the user is asked to pick one
            // and nothing opens.
            Layer layer = Manager.CurrentLayer;

            if (layer != null)
            {

                if (!statsForms.TryGetValue(layer, out frmLayerStats frmLayerStats))
                {
                    frmLayerStats = new frmLayerStats() { Layer = layer };

                    // The handler reads the layer back from the closing form itself, so it removes
                    // the entry for whatever Layer that form holds when it closes.
                    frmLayerStats.FormClosed += (s, ee) =>
                    {
                        statsForms.Remove((s as frmLayerStats).Layer);
                    };
                    // Shown modeless with the active scene as owner, so this command ends without
                    // waiting for the window to close.
                    frmLayerStats.Show(Manager.ActiveScene);
                }
                else
                {
                    frmLayerStats.Activate();
                }
            }
            else
            {
                MessageBox.Show("Please select a layer");
            }
            FireOnEnded();
        }
        #endregion
    }

    /// <summary>
    /// Opens or reuses the single classify window. The layer to classify is copied from the current
    /// layer only when the window is created, so reactivating an open window keeps the layer it
    /// already had.
    /// </summary>
    public class ClassifyByInclusionCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "ClassifyByInclusion"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            frmClassifyByInclusion frm = null;

            foreach (object o in Application.OpenForms)
            {
                if (o is frmClassifyByInclusion)
                {
                    frm = o as frmClassifyByInclusion;
                    break;
                }
            }

            if (frm == null)
            {
                frm = new frmClassifyByInclusion();
                frm.LayerToClassify = Manager.CurrentLayer;
                frm.Manager = this.Manager;

                // FormHelpers.ShowAtCursor is called before Show, so whatever it sets on the form
                // is in place before the window first appears.
                FormHelpers.ShowAtCursor(frm);
                frm.Show(Manager.ActiveScene);
            }
            else
            {
                frm.Activate();
            }

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }

    /// <summary>
    /// Same single-window reuse as the commands above; an open window is brought forward with
    /// Activate alone.
    /// </summary>
    public class CompareStringsCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "CompareStrings"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            frmCompareStrings frm = null;

            foreach (object o in Application.OpenForms)
            {
                if (o is frmCompareStrings)
                {
                    frm = o as frmCompareStrings;
                    break;
                }
            }

            if (frm == null)
            {
                frm = new frmCompareStrings();
                frm.Manager = this.Manager;

                frm.Show(Manager.ActiveScene);
            }
            else
            {
                frm.Activate();
            }

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }

    /// <summary>
    /// Opens or reuses the single frmConvertTo2D window under the Name "Thin". This command itself
    /// only opens or reuses the window.
    /// </summary>
    public class ConvertTo2DCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "Thin"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            frmConvertTo2D frm = null;

            foreach (object o in Application.OpenForms)
            {
                if (o is frmConvertTo2D)
                {
                    frm = o as frmConvertTo2D;
                    break;
                }
            }

            if (frm == null)
            {
                frm = new frmConvertTo2D();
                frm.Manager = this.Manager;

                FormHelpers.ShowAtCursor(frm);
                frm.Show(Manager.ActiveScene);
            }
            else
            {
                frm.Activate();
            }

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }



    /// <summary>
    /// Derives from DrawCommandBase, but its startup only opens or reuses the single
    /// frmPolyFromPoints window and then ends.
    /// </summary>
    public class PolygonFromPointsCommand : DrawCommandBase
    {
        public override string Name
        {
            get { return "PolygonFromPointsCommand"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            frmPolyFromPoints frm = null;

            foreach (object o in Application.OpenForms)
            {
                if (o is frmPolyFromPoints)
                {
                    frm = o as frmPolyFromPoints;
                    break;
                }
            }

            if (frm == null)
            {
                frm = new frmPolyFromPoints();

                frm.Manager = this.Manager;

                FormHelpers.ShowAtCursor(frm);
                frm.Show(Manager.ActiveScene);
            }
            else
            {
                frm.Activate();
            }

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }

    /// <summary>
    /// Requires exactly one highlighted geometry whose base object is an Image3D. It then opens the
    /// single registration window, or points an open one, at that image.
    /// </summary>
    public class RegisterImageCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "Register Image"; }
        }
        protected override void OnStartup()
        {
            // Zero or several highlighted geometries both give this message. Every early exit
            // still calls FireOnEnded before returning.
            if (Manager.HighlightedGeometriesCount() != 1)
            {
                MessageBox.Show("Please select a single image to register");
                FireOnEnded();
                return;
            }

            // The as-cast yields null when the base object is any other type, and the next check
            // then shows the same message.
            Image3D img = Manager.HighlightedGeometries()[0].BaseObject() as Image3D;

            if (img == null)
            {
                MessageBox.Show("Please select a single image to register");
                FireOnEnded();
                return;
            }

            BrireLix.Spatial.Controls.Forms.Geometries.frmRegisterImage frm = null;

            foreach (object o in Application.OpenForms)
            {
                if (o is BrireLix.Spatial.Controls.Forms.Geometries.frmRegisterImage)
                {
                    frm = o as BrireLix.Spatial.Controls.Forms.Geometries.frmRegisterImage;
                    break;
                }
            }

            if (frm == null)
            {
                frm = new BrireLix.Spatial.Controls.Forms.Geometries.frmRegisterImage();
                frm.Manager = this.Manager;
                frm.Image = img;

                frm.Show(Manager.ActiveScene);
            }
            else
            {
                // An open window is given the newly selected image before it is shown and
                // activated, so one window serves whichever image was selected last.
                frm.Image = img;
                frm.Visible = true;
                frm.Activate();
            }
            FireOnEnded();
        }
    }

    /// <summary>
    /// Opens or activates the single frmSegment window, in the same way as the polygon-from-points
    /// command.
    /// </summary>
    public class SegmentCommand : DrawCommandBase
    {
        public override string Name
        {
            get { return "Segment"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            frmSegment frm = null;

            foreach (object o in Application.OpenForms)
            {
                if (o is frmSegment)
                {
                    frm = o as frmSegment;
                    break;
                }
            }

            if (frm == null)
            {
                frm = new frmSegment();

                frm.Manager = this.Manager;

                FormHelpers.ShowAtCursor(frm);
                frm.Show(Manager.ActiveScene);
            }
            else
            {
                frm.Activate();
            }

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }

    /// <summary>
    /// Opens or reuses the single XML browser window. Unlike the other window commands, its owner
    /// is the focused scene rather than the active one.
    /// </summary>
    public class XmlBrowserCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "XmlBrowser"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            // An exception while finding, creating or showing the window is reported to the user
            // in a message box.
            try
            {

                BrireLix.Spatial.Controls.Xml.dxXmlBrowser frm = null;

                foreach (object o in Application.OpenForms)
                {
                    if (o is BrireLix.Spatial.Controls.Xml.dxXmlBrowser)
                    {
                        frm = o as BrireLix.Spatial.Controls.Xml.dxXmlBrowser;
                        break;
                    }
                }

                if (frm == null)
                {
                    frm = new BrireLix.Spatial.Controls.Xml.dxXmlBrowser();

                    frm.Manager = this.Manager;

                    frm.Show(Manager.FocusedScene);
                }
                else
                {
                    frm.Visible = true;
                    frm.Activate();
                }
                FireOnEnded();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to show Xml Browser: " + ex.Message);
            }
        }

        #endregion CommandHandlerBase
    }
    /// <summary>
    /// Creates a new layer through the layer-properties dialog. It places the layer after, under,
    /// or at the root, depending on _Under and on whether a current layer exists.
    /// </summary>
    public class AddLayerCommand : CommandHandlerBase
    {
        /// <summary>
        /// Set only by the constructor. True adds the new layer as a child of the current layer;
        /// false inserts it after the current layer in the same parent set.
        /// </summary>
        private bool _Under = false;

        public override string Name
        {
            get { return "Add Layer"; }
        }


        public AddLayerCommand(bool under = false)
            : base()
        {
            _Under = under;
        }


        protected override void OnStartup()
        {
            try
            {
                // The wait cursor is reset in the finally block even when the dialog or the
                // insertion throws.
                Cursor.Current = Cursors.WaitCursor;

                frmLayerProperties dlg = null;

                if (!_Under)
                {
                    if (Manager.CurrentLayer != null)
                    {
                        dlg = new frmLayerProperties();
                        dlg.Layer = new Layer(Manager);
                        dlg.Text = "New Layer";
                        // The new layer's Path is preset from the current layer's AssociatedPath
                        // while the dialog is open. It is set to an empty string once OK is
                        // pressed, before the layer is inserted.
                        dlg.Layer.Path = Manager.CurrentLayer.AssociatedPath();

                        if (dlg.ShowDialog(Manager.ActiveScene) == DialogResult.OK)
                        {
                            dlg.Layer.Path = "";

                            // Inserting at index + 1 places the new layer directly after the
                            // current one. For example, a current layer at index 2 in its parent
                            // set gives the new layer index 3, and later siblings move down by
                            // one.
                            int index = Manager.CurrentLayer.ParentSet.IndexOf(Manager.CurrentLayer);
                            Manager.CurrentLayer.ParentSet.Insert(index + 1, dlg.Layer, true);

                            // Scenes are refreshed only when the dialog returns OK; cancelling
                            // adds nothing.
                            Manager.RefreshScenes();
                        }
                    }
                    else
                    {
                        // With no current layer there is no parent set to insert into, so the
                        // layer is appended to the manager's root LayerSet.
                        dlg = new frmLayerProperties();
                        dlg.Layer = new Layer(Manager);
                        dlg.Text = "New Layer";
                        if (dlg.ShowDialog(Manager.ActiveScene) == DialogResult.OK)
                        {
                            Manager.LayerSet.Add(dlg.Layer, false, true);
                            Manager.RefreshScenes();
                        }
                    }
                }
                else
                {
                    if (Manager.CurrentLayer != null)
                    {
                        dlg = new frmLayerProperties();
                        dlg.Layer = new Layer(Manager);
                        dlg.Text = "New Layer";
                        if (dlg.ShowDialog(Manager.ActiveScene) == DialogResult.OK)
                        {
                            // With _Under set, the new layer becomes a child of the current layer
                            // rather than a sibling.
                            Manager.CurrentLayer.Children.Add(dlg.Layer, false, true);
                            Manager.RefreshScenes();
                        }
                    }
                    else
                    {
                        // With no current layer, the under option falls back to the same root
                        // append as the sibling case.
                        dlg = new frmLayerProperties();
                        dlg.Layer = new Layer(Manager);
                        dlg.Text = "New Layer";
                        if (dlg.ShowDialog(Manager.ActiveScene) == DialogResult.OK)
                        {
                            Manager.LayerSet.Add(dlg.Layer, false, true);
                            Manager.RefreshScenes();
                        }
                    }
                }
                dlg.Dispose();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            FireOnEnded();
        }
    }

    /// <summary>
    /// Builds a fresh offline-load dialog each time and shows it modally without an owner;
    /// FireOnEnded runs after it closes.
    /// </summary>
    public class LoadOfflineCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "LoadOffline"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            try
            {

                BrireLix.Spatial.Controls.Forms.frmLoadOffline frm = new BrireLix.Spatial.Controls.Forms.frmLoadOffline();
                frm.Manager = this.Manager;

                frm.ShowDialog();
                frm.Dispose();

                FireOnEnded();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to load offline: " + ex.Message);
                FireOnEnded();
            }
        }

        #endregion CommandHandlerBase
    }
    /// <summary>
    /// Shows the current layer's data in a grid window, keeping one grid per layer rather than one
    /// overall.
    /// </summary>
    public class ViewLayerDataCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "ViewLayerData"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            try
            {
                Layer layer = Manager.CurrentLayer;

                // A missing layer and a layer whose Data is null each end the command with a
                // message, and neither opens a grid.
                if (layer == null)
                {
                    MessageBox.Show("Please select a layer");
                    FireOnEnded();
                    return;
                }
                if (layer.Data != null)
                {
                    frmGrid frm = null;

                    foreach (object o in Application.OpenForms)
                    {
                        // The match checks both type and Layer, so grids for other layers are
                        // skipped and several grids can be open at once.
                        if (o is frmGrid && (o as frmGrid).Layer == layer)
                        {
                            frm = o as frmGrid;
                            break;
                        }
                    }

                    if (frm == null)
                    {
                        frm = new frmGrid();

                        frm.Manager = this.Manager;
                        frm.Layer = layer;
                        // The caption is built from the layer's Description when the grid is
                        // created; a reused grid keeps its existing caption.
                        frm.Text = "Layer Data: " + layer.Description;

                        frm.Show(Manager.ActiveScene);
                    }
                    else
                    {
                        // A reused grid has RefreshData called on it before it is brought forward.
                        frm.RefreshData();
                        frm.TopLevel = true;
                        frm.Activate();
                    }

                    // The null-conditional call skips the notification when Manager is null. It
                    // runs for both new and reused grids.
                    Manager?.FireUIWindowsChanged();
                    FireOnEnded();
                }
                else
                {
                    MessageBox.Show("Selected layer has no data");
                    FireOnEnded();
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to show layer data: " + ex.Message);
            }
        }

        #endregion CommandHandlerBase
    }
    /// <summary>
    /// Builds a fresh sync dialog with the manager's root LayerSet and shows it modally without an
    /// owner; FireOnEnded runs once it closes.
    /// </summary>
    public class SynchronizeOfflineCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "SynchronizeOffline"; }
        }
        protected override void OnStartup()
        {
            try
            {
                BrireLix.Spatial.Controls.Forms.frmSyncOffline frm = new BrireLix.Spatial.Controls.Forms.frmSyncOffline();
                frm.LayerSet = Manager.LayerSet;

                frm.ShowDialog();

                FireOnEnded();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to synchronize: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Opens the single aggregate window, or sets an open one Visible and activates it.
    /// </summary>
    public class AggregateLayersCommand : CommandHandlerBase
    {
        public override string Name
        {
            get { return "Aggregate Layers"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            AggregateLayersForm agg = null;

            foreach (object o in Application.OpenForms)
            {
                if (o is AggregateLayersForm)
                {
                    agg = o as AggregateLayersForm;
                    break;
                }
            }

            if (agg == null)
            {
                agg = new AggregateLayersForm();
                agg.Manager = this.Manager;

                agg.Show(Manager.ActiveScene);
            }
            else
            {
                agg.Activate();
                agg.Visible = true;
            }

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }

    /// <summary>
    /// Replaces every highlighted editable geometry except TinZ objects with the result of its
    /// ToLineString, in the layer that geometry belongs to.
    /// </summary>
    public class ConvertToLineStringCommand : DrawCommandBase
    {
        public override string Name
        {
            get { return "ConvertToLineString"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {           
            // The filter drops geometries whose base object is a TinZ; the as-cast followed by the
            // is-test is false both for other types and for null. Where is deferred, so Count and
            // the loop each run the filter again over the highlighted geometries.
            var geoms = Manager.GetHighlightedEditableGeometries().Where(g => { return !(g.BaseObject() as TinZ is TinZ); });
            
            if (geoms.Count() == 0)
            {
                MessageBox.Show("No editable applicable geometries selected");
                FireOnEnded();
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The undo rows are recorded from the original geometries before any replacement,
                // labelled with this command's Name.
                Manager.SetUndoRows(UndoItem.State.Modified, geoms, Name);

                foreach (Geometry geom in geoms)
                {
                    // The owning layer is looked up for each geometry, and a geometry with no
                    // layer is left in place.
                    Layer layer = Layer.FromObject(geom);
                    Geometry newGeom = geom.ToLineString();

                    if (layer != null)
                    {
                        layer.ReplaceGeometry(geom, newGeom);
                    }
                }

                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                // A failure stops the loop part way, so geometries before the failing one stay
                // replaced. The cursor is reset and the command ends after the catch.
                MessageBox.Show("Failed: " + ex.Message);
            }

            Cursor.Current = Cursors.Default;

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }

    /// <summary>
    /// Closes every highlighted editable line or polygon geometry in place, matching each by its
    /// enum type code or a raw numeric code.
    /// </summary>
    public class CloseLineStringCommand : DrawCommandBase
    {
        public override string Name
        {
            get { return "CloseLineString"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            // Each shape family is accepted both by its GeometryTypeCode member and by a numeric
            // code compared through an int cast; every other code is filtered out.
            var geoms = Manager.GetHighlightedEditableGeometries()
                .Where(g => { return 
                            g.GeometryCode == GeometryTypeCode.LINESTRING || (int)g.GeometryCode == 1002 ||
                            g.GeometryCode == GeometryTypeCode.MULTILINESTRING || (int)g.GeometryCode == 1005 ||
                            g.GeometryCode == GeometryTypeCode.POLYGON || (int)g.GeometryCode == 1003 ||
                            g.GeometryCode == GeometryTypeCode.MULTIPOLYGON || (int)g.GeometryCode == 1006;
            });

            if (geoms.Count() == 0)
            {
                MessageBox.Show("No editable geometries selected");
                FireOnEnded();
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The undo rows are recorded before any shape changes, under the label
                // CloseGeometry rather than this command's Name.
                Manager.SetUndoRows(UndoItem.State.Modified, geoms, "CloseGeometry");

                foreach (Geometry geom in geoms)
                {
                    // The type test and the cast use BaseObject() rather than geom itself. A base
                    // object whose code matches no branch is left as it is.
                    Geometry bo = geom.BaseObject();

                    // Single shapes use CloseInPlace and multi shapes use Close. Each numeric code
                    // has its own branch and cast, so a new shape type needs both a filter entry
                    // above and a branch here.
                    if (bo.GeometryCode == GeometryTypeCode.LINESTRING)
                        ((LineString)bo).CloseInPlace();
                    else if ((int)bo.GeometryCode == 1002)
                        ((LineStringZ)bo).CloseInPlace();
                    else if ((int)bo.GeometryCode == 1005)
                        ((MultiLineStringZ)bo).Close();
                    else if (bo.GeometryCode == GeometryTypeCode.MULTILINESTRING)
                        ((MultiLineString)bo).Close();
                    else if (bo.GeometryCode == GeometryTypeCode.POLYGON)
                        ((Polygon)bo).CloseInPlace();
                    else if (bo.GeometryCode == GeometryTypeCode.MULTIPOLYGON)
                        ((MultiPolygon)bo).Close();
                    else if ((int)bo.GeometryCode == 1003)
                        ((PolygonZ)bo).CloseInPlace();
                    else if ((int)bo.GeometryCode == 1006)
                        ((MultiPolygonZ)bo).Close();

                    // The geometry's Tag may hold its DataRow. When it does, the row is marked
                    // Modified so the table's change tracking reports the edit.
                    System.Data.DataRow row = geom.Tag as System.Data.DataRow;

                    if (row != null)
                    {                        
                        // DataRow.SetModified is allowed only on an Unchanged row and throws
                        // otherwise, so rows that are already Added or Modified are left as they
                        // are.
                        if (row.RowState == System.Data.DataRowState.Unchanged)
                            row.SetModified();
                    }
                }

                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }

            Cursor.Current = Cursors.Default;

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }

    /// <summary>
    /// Turns highlighted editable line strings and multi line strings into multipolygons with
    /// ToMultiPolygon and swaps the results into a layer.
    /// </summary>
    public class ConvertLineStringToPolygonCommand : DrawCommandBase
    {
        public override string Name
        {
            get { return "ConvertLineStringToPolygon"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            // Only the line families pass, by enum member or raw numeric code, and they match the
            // branches in the loop below.
            var geoms = Manager.GetHighlightedEditableGeometries()
                .Where(g => { return
                            g.GeometryCode == GeometryTypeCode.LINESTRING || (int)g.GeometryCode == 1002 ||
                            g.GeometryCode == GeometryTypeCode.MULTILINESTRING || (int)g.GeometryCode == 1005;
            });

            if (geoms.Count() == 0)
            {
                MessageBox.Show("No editable line strings selected");
                FireOnEnded();
                return;
            }


            Cursor.Current = Cursors.WaitCursor;

            try
            {
                var geomsToReplace = new List<Geometry>();
                BrireLix.Spatial.VU.Layer layerToReplace = null;


                // The undo rows capture the original line geometries before any replacement.
                Manager.SetUndoRows(UndoItem.State.Modified, geoms, "ConvertLineStringToPolygon");


                foreach (Geometry geom in geoms)
                {
                    // The layer is resolved from the first geometry whose DataRow yields one, and
                    // is then reused for every later geometry in the loop.
                    if (layerToReplace == null)
                        layerToReplace = BrireLix.Spatial.VU.Layer.FromObject(geom.Tag as System.Data.DataRow);

                    Geometry bo = geom.BaseObject();
                    Geometry newGeom = null;

                    if (bo.GeometryCode == GeometryTypeCode.LINESTRING)
                        newGeom = ((LineString)bo).ToMultiPolygon();
                    else if ((int)bo.GeometryCode == 1002) // LineStringZ
                        newGeom = ((LineStringZ)bo).ToMultiPolygon();
                    else if ((int)bo.GeometryCode == 1005)
                        newGeom = ((MultiLineStringZ)bo).ToMultiPolygon();
                    else if (bo.GeometryCode == GeometryTypeCode.MULTILINESTRING)
                        newGeom = ((MultiLineString)bo).ToMultiPolygon();

                    // Row marking happens before the replacement below and does not depend on it.
                    System.Data.DataRow row = geom.Tag as System.Data.DataRow;

                    if (row != null)
                    {
                        if (row.RowState == System.Data.DataRowState.Unchanged)
                            row.SetModified();
                    }

                    // Replacement needs both a layer and a converted geometry; newGeom stays null
                    // only when the base object's code matched no branch.
                    if (layerToReplace != null && newGeom != null)
                    {
                        layerToReplace.ReplaceGeometry(geom, newGeom);
                        geomsToReplace.Add(newGeom);
                    }
                }

                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }

            Cursor.Current = Cursors.Default;

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }

    /// <summary>
    /// Turns highlighted editable polygons and multipolygons into line strings with ToLineString
    /// and replaces them in a layer.
    /// </summary>
    public class ConvertPolygonToLineStringCommand : DrawCommandBase
    {
        public override string Name
        {
            get { return "ConvertPolygonToLineString"; }
        }

        #region CommandHandlerBase

        protected override void OnStartup()
        {
            var geoms = Manager.GetHighlightedEditableGeometries()
                .Where(g => { return
                            g.GeometryCode == GeometryTypeCode.POLYGON || (int)g.GeometryCode == 1003 ||
                            g.GeometryCode == GeometryTypeCode.MULTIPOLYGON || (int)g.GeometryCode == 1006;
            });

            if (geoms.Count() == 0)
            {
                MessageBox.Show("No editable polygons selected");
                FireOnEnded();
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                var geomsToReplace = new List<Geometry>();
                BrireLix.Spatial.VU.Layer layerToReplace = null;

                // The undo rows capture the original polygons before any replacement.
                Manager.SetUndoRows(UndoItem.State.Modified, geoms, "ConvertPolygonToLineString");

                foreach (Geometry geom in geoms)
                {
                    // The layer is found from each geometry's DataRow.
                    layerToReplace = BrireLix.Spatial.VU.Layer.FromObject(geom.Tag as System.Data.DataRow);

                    Geometry bo = geom.BaseObject();
                    Geometry newGeom = null;

                    // Each polygon family, matched by enum member or numeric code, is cast to its
                    // own type and calls that type's ToLineString.
                    if (bo.GeometryCode == GeometryTypeCode.POLYGON)
                        newGeom = ((Polygon)bo).ToLineString();
                    else if ((int)bo.GeometryCode == 1003) // PolygonZ
                        newGeom = ((PolygonZ)bo).ToLineString();
                    else if ((int)bo.GeometryCode == 1006)
                        newGeom = ((MultiPolygonZ)bo).ToLineString();
                    else if (bo.GeometryCode == GeometryTypeCode.MULTIPOLYGON)
                        newGeom = ((MultiPolygon)bo).ToLineString();

                    System.Data.DataRow row = geom.Tag as System.Data.DataRow;

                    if (row != null)
                    {
                        if (row.RowState == System.Data.DataRowState.Unchanged)
                            row.SetModified();
                    }

                    if (layerToReplace != null && newGeom != null)
                    {
                        layerToReplace.ReplaceGeometry(geom, newGeom);
                        geomsToReplace.Add(newGeom);
                    }
                }

                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }

            Cursor.Current = Cursors.Default;

            FireOnEnded();
        }

        #endregion CommandHandlerBase
    }
}
