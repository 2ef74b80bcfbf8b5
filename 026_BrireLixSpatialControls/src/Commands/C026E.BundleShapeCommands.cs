/*
 * C026E: the copies of the bundle Commands/ShowPaletteCommand.cs's four shape commands (the bundle is left out). Their versions in
 * their own files (Commands/CloseLineStringCommand.cs ...) skip locked geometries through Geometry.IsLocked, a lock that nothing
 * defines, so these are built: type codes and the undo state under 022's and 031's names (LINESTRING..., Modified).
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

                foreach (Geometry geom in geoms)
                {
                    // As in the opposite conversion, the first layer found from a geometry's
                    // DataRow is reused for all later geometries.
                    if (layerToReplace == null)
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

                    // Each replaced result is collected in geomsToReplace, which the undo call
                    // after the loop receives.
                    if (layerToReplace != null && newGeom != null)
                    {
                        layerToReplace.ReplaceGeometry(geom, newGeom);
                        geomsToReplace.Add(newGeom);
                    }
                }

                // SetUndoRows runs after every replacement and receives the new line geometries
                // collected in the loop, with this literal label. If the loop throws, this line is
                // skipped along with the refresh.
                Manager.SetUndoRows(UndoItem.State.Modified, geomsToReplace, "ConvertPolygonToLineString");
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
