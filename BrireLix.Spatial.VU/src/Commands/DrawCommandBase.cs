/*
 * Places finished geometry on the scene manager's New Objects layer and connects drawing commands
 * to the manager's dynamic drawing. AddNewGeometry and AddNewGeometries first apply the manager's
 * draw render attributes when it is not using layer render attributes. They then test the layer in
 * a fixed order: missing, lacking a data table, not editable. At each failed test the user is
 * asked Yes/No/Cancel: Yes repairs the layer and adds the geometry, No copies the geometry text to
 * the clipboard, and Cancel does neither. With AutoEnd set, the command ends after any of these
 * outcomes. UseDynamics subscribes the DrawDynamics override and OnCleanup removes the
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Linq;
using System.Drawing;
using BrireLix.Spatial;
using System.Data;


namespace BrireLix.Spatial.VU.Commands
{
    public class DrawCommandBase : CommandHandlerBase
    {
        
        /// <summary>
        /// Shown after a clipboard copy; a null, empty or whitespace value suppresses the message
        /// box but not the copy.
        /// </summary>
        private string _copiedToClipboardMessage = "Copied To Clipboard";
        /// <summary>
        /// When true, AddNewGeometry and AddNewGeometries call FireOnEnded after their add attempt,
        /// whether it added, copied or was cancelled; AddNewGeometries also ends this way on its
        /// read-only path.
        /// </summary>
        private bool _autoEnd = true;

        public DrawCommandBase()
            : base()
        {

        }

        public override string Name
        {
            get { return "Draw Command"; }
        }

        public string CopiedToClipboardMessage
        {
            get { return _copiedToClipboardMessage; }
            set { _copiedToClipboardMessage = value; }
        }

        public bool AutoEnd
        {
            get { return _autoEnd; }
            set { _autoEnd = value; }
        }

        /// <summary>
        /// Subscribes DrawDynamics to the manager's dynamic drawing, so it must be called after
        /// Manager is set, since with no manager it does nothing. Each call adds another
        /// subscription, while OnCleanup removes one.
        /// </summary>
        protected void UseDynamics()
        {
            if (Manager != null)
                Manager.DrawDynamics += DrawDynamics;
        }

        /// <summary>
        /// Empty by default; subclasses override it to paint temporary graphics, and it is called
        /// only after UseDynamics has subscribed it.
        /// </summary>
        protected virtual void DrawDynamics(SpatialVUScene scene, Graphics g)
        { }

        /// <summary>
        /// Unsubscribes before the base cleanup so the manager stops calling DrawDynamics on a
        /// finished command.
        /// </summary>
        protected override void OnCleanup()
        {
            if (Manager != null)
                Manager.DrawDynamics -= DrawDynamics;

            base.OnCleanup();
        }

        /// <summary>
        /// Asks the manager to redraw dynamics, which reaches DrawDynamics on subscribers; without
        /// a manager nothing happens.
        /// </summary>
        protected void Refresh()
        {
            if (Manager != null)
                Manager.RefreshDynamics();
        }

        public LineStringZ GetTrackedLinestring()
        {
            return GetTrackedLineStringFromManager(Manager);
        }

        /// <summary>
        /// Returns the manager's tracked line without its last vertex, calling RemoveAt on the
        /// result of Clone rather than on manager.TrackedLineString. For example, 4 tracked
        /// vertices give 3, and a line of 0 or 1 vertices comes back unchanged.
        /// </summary>
        public static LineStringZ GetTrackedLineStringFromManager(SceneManager manager)
        {
            var ls = manager.TrackedLineString.Clone() as LineStringZ;
            var count = ls.VertexCount;
            if (count > 1)
                ls.RemoveAt(count - 1);

            return ls;
        }

        /// <summary>
        /// Tests the New Objects layer in the same order as AddNewGeometry but also counts
        /// IsDataReadOnly as not editable, and returns the layer to use or null when the user
        /// answers No. A new layer takes defaultName as its description and gets a fresh table, and
        /// it is added to the layer set before it becomes the manager's New Objects layer. Cancel
        /// in any prompt falls through to the final return, which hands back the current layer as
        /// it stands, or null when none existed.
        /// </summary>
        protected Layer GetNewObjectLayer(string defaultName)
        {
            if (Manager.NewObjectlayer == null)
            {
                var result =
                MessageBox.Show("There is not currently a New Objects layer to place this object on. Would you like to create one?",
                    "New Objects Layer Missing",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    var l = new Layer(Manager);
                    l.Description = defaultName;
                    CreateTable(l);
                    Manager.LayerSet.Add(l);
                    l.AllowGraphicEditing = true;
                    Manager.NewObjectlayer = l;
                    return l;
                }
                else if (result == DialogResult.No)
                    return null;
            }
            else if (Manager.NewObjectlayer.Data == null)
            {
                var result =
                MessageBox.Show("The New Objects layer does not have a tabular data object.  Would you like to add one now?",
                    "New Objects Layer Missing Data",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    CreateTable(Manager.NewObjectlayer);
                    return Manager.NewObjectlayer;
                }
                else if (result == DialogResult.No)
                    return null;
            }
            else if (!Manager.NewObjectlayer.AllowGraphicEditing
                     || Manager.NewObjectlayer.IsDataReadOnly)
            {
                var result =
                MessageBox.Show("The New Objects layer is not currently editable.  Make it editable now?",
                    "New Objects Layer is not Editable",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // Yes clears both conditions that the test checked, so the layer returned is
                    // editable on both counts.
                    Manager.NewObjectlayer.AllowGraphicEditing = true;
                    Manager.NewObjectlayer.IsDataReadOnly = false;
                    return Manager.NewObjectlayer;
                }
                else if (result == DialogResult.No)
                    return null;
            }

            return Manager.NewObjectlayer;

        }

        /// <summary>
        /// Returns true only when AddToNewObjectLayer succeeded; a clipboard copy, Cancel or a
        /// failed add all return false.
        /// </summary>
        public bool AddNewGeometry(Geometry geo, string undoComment = null)
        {
            var addedToLayer = false;

            if (!Manager.UserLayerRenderAttributes)
            {
                // Each call takes new clones of the manager's current draw and border attributes
                // for this geometry.
                geo.SourceRenderAttributes = Manager.DrawRenderAttributes.Clone();
                geo.SourceBorderRenderAttributes = Manager.DrawBorderRenderAttributes.Clone();

            }

            // The default undo text names the geometry type, as in "Add New " followed by
            // geo.GeometryType.
            if (string.IsNullOrWhiteSpace(undoComment))
                undoComment = "Add New " + geo.GeometryType;

            if (Manager.NewObjectlayer == null)
            {
                var result =
                MessageBox.Show("There is not currently a New Objects layer to place this object on. Would you like to create one?",
                    "New Objects Layer Missing",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // Builds the layer as GetNewObjectLayer does but names it from
                    // Manager.NewObjectLayerName, and creates the table before the add, which the
                    // Data test below asks of an existing layer.
                    var l = new Layer(Manager);
                    l.Description = Manager.NewObjectLayerName;
                    CreateTable(l);
                    Manager.LayerSet.Add(l);
                    l.AllowGraphicEditing = true;
                    Manager.NewObjectlayer = l;
                    addedToLayer =  AddToNewObjectLayer(geo, undoComment);
                }
                else if (result == DialogResult.No)
                {
                    CopyToClipboard(geo);

                }
            }
            else if (Manager.NewObjectlayer.Data == null)
            {
                var result =
                MessageBox.Show("The New Objects layer does not have a tabular data object.  Would you like to add one now?",
                    "New Objects Layer Missing Data",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    CreateTable(Manager.NewObjectlayer);
                    addedToLayer =  AddToNewObjectLayer(geo, undoComment);
                }
                else if (result == DialogResult.No)
                {
                    CopyToClipboard(geo);
                }
            }
            else if (!Manager.NewObjectlayer.AllowGraphicEditing)
            {
                var result =
                MessageBox.Show("The New Objects layer is not currently editable.  Make it editable now?",
                    "New Objects Layer is not Editable",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    Manager.NewObjectlayer.AllowGraphicEditing = true;
                    addedToLayer = AddToNewObjectLayer(geo, undoComment);
                }
                else if (result == DialogResult.No)
                {
                    CopyToClipboard(geo);
                }
            }
            else
            {
                addedToLayer = AddToNewObjectLayer(geo, undoComment);
            }

            if (_autoEnd)
            {
                FireOnEnded();
            }

            return addedToLayer;
        }

        /// <summary>
        /// Bulk form of AddNewGeometry with the same prompts; it returns nothing and first stops
        /// when the layer set is read-only. The input is turned into an array once, so the
        /// attribute loop, the add and the refresh loops all walk the same items.
        /// </summary>
        public void AddNewGeometries(IEnumerable<Geometry> geoEnum, string undoComment = null)
        {
            var geos = geoEnum.ToArray();

            // A read-only layer set stops the method before any attributes are applied or prompts
            // are shown, and the command still ends when AutoEnd is set.
            if (Manager.LayerSet.IsReadOnly)
            {
                MessageBox.Show("You are currently trying to create new geometry in a read-only dgn file.  Please open an existing non-ReadOnly dgn file.");
                if (_autoEnd)
                {
                    FireOnEnded();
                }

                return;
            }

            if (!Manager.UserLayerRenderAttributes)
            {
                foreach (var geo in geos)
                {
                    geo.SourceRenderAttributes = Manager.DrawRenderAttributes.Clone();
                    geo.SourceBorderRenderAttributes = Manager.DrawBorderRenderAttributes.Clone();
                }
            }

            // The default undo text uses the count; for example, three geometries give "Add New
            // 3".
            if (string.IsNullOrWhiteSpace(undoComment))
                undoComment = "Add New " + geos.Count();

            if (Manager.NewObjectlayer == null)
            {
                var result =
                MessageBox.Show("There is not currently a New Objects layer to place this object on. Would you like to create one?",
                    "New Objects Layer Missing",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    var l = new Layer(Manager);
                    l.Description = Manager.NewObjectLayerName;
                    CreateTable(l);
                    Manager.LayerSet.Add(l);
                    l.AllowGraphicEditing = true;
                    Manager.NewObjectlayer = l;
                    AddToNewObjectLayer(geos, undoComment);
                }
                else if (result == DialogResult.No)
                {
                    CopyToClipboard(geos);

                }
            }
            else if (Manager.NewObjectlayer.Data == null)
            {
                var result =
                MessageBox.Show("The New Objects layer does not have a tabular data object.  Would you like to add one now?",
                    "New Objects Layer Missing Data",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    CreateTable(Manager.NewObjectlayer);
                    AddToNewObjectLayer(geos, undoComment);
                }
                else if (result == DialogResult.No)
                {
                    CopyToClipboard(geos);
                }
            }
            else if (!Manager.NewObjectlayer.AllowGraphicEditing)
            {
                var result =
                MessageBox.Show("The New Objects layer is not currently editable.  Make it editable now?",
                    "New Objects Layer is not Editable",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    Manager.NewObjectlayer.AllowGraphicEditing = true;
                    AddToNewObjectLayer(geos, undoComment);
                }
                else if (result == DialogResult.No)
                {
                    CopyToClipboard(geos);
                }
            }
            else
            {
                AddToNewObjectLayer(geos, undoComment);
            }

            if (_autoEnd)
            {
                FireOnEnded();
            }
        }

        /// <summary>
        /// Puts the ToString text of each geometry followed by a space on the clipboard, so texts A
        /// and B give "A B " with a trailing space, and replaces whatever text was there.
        /// </summary>
        private void CopyToClipboard(IEnumerable<Geometry> geos)
        {
            var builder = new StringBuilder();
            foreach (var geo in geos)
            {
                builder.Append(geo.ToString());
                builder.Append(' ');
            }
            Clipboard.SetText(builder.ToString());
            if (!string.IsNullOrWhiteSpace(_copiedToClipboardMessage))
                System.Windows.Forms.MessageBox.Show(_copiedToClipboardMessage);
        }

        private void CopyToClipboard(Geometry geo)
        {
            Clipboard.SetText(geo.ToString());
            if (!string.IsNullOrWhiteSpace(_copiedToClipboardMessage))
                MessageBox.Show(_copiedToClipboardMessage);
        }

        /// <summary>
        /// Builds the table a New Objects layer is given here: a Geometry column, an
        /// auto-incrementing Int32 ID and a Description string. It replaces any table the layer
        /// had.
        /// </summary>
        private static void CreateTable(Layer layer)
        {
            var dt = new DataTable();
            dt.Columns.Add("Geometry", typeof(Geometry));
            dt.Columns.Add("ID", typeof(Int32)).AutoIncrement = true;
            dt.Columns.Add("Description", typeof(String));

            layer.Data = dt;
        }

        /// <summary>
        /// Only when AddGeometry returns non-null does it record an Added undo row, refresh the
        /// geometry, redraw the scenes and return true. Any exception is shown to the user and
        /// becomes false.
        /// </summary>
        private bool AddToNewObjectLayer(Geometry geo, string undoComment)
        {
            try
            {
                if (Manager.NewObjectlayer.AddGeometry(geo) != null)
                {
                    Manager.SetUndoRow(UndoItem.State.Added, geo, undoComment);
                    Manager.NewObjectlayer.RefreshGeometry(geo);
                    Manager.RefreshScenes();
                    return true;

                }
            }
            catch (Exception ex)
            {
                var builder = new StringBuilder();
                // Collects messages from the outermost exception to the innermost, one per line;
                // for example, "A" wrapping "B" shows A, a newline, then B.
                while (ex != null)
                {
                    if (builder.Length > 0)
                        builder.Append("\n");
                    builder.Append(ex.Message);
                    ex = ex.InnerException;
                }
                MessageBox.Show(builder.ToString(), "Exception", MessageBoxButtons.OK, MessageBoxIcon.Hand);

            }

            return false;
        }

        /// <summary>
        /// Bulk add with no exception handling, so a failure reaches the caller; the results of
        /// AddGeometry are ignored and it always returns true. All geometries share one undo entry
        /// through SetUndoRows, which is recorded after every add and before the refreshes.
        /// </summary>
        private bool AddToNewObjectLayer(IEnumerable<Geometry> geos, string undoComment)
        {

            foreach (var geo in geos)
            {
                Manager.NewObjectlayer.AddGeometry(geo);
            }

            Manager.SetUndoRows(UndoItem.State.Added, geos, undoComment);
            foreach (var geo in geos)
            {
                Manager.NewObjectlayer.RefreshGeometry(geo);
            }
            Manager.RefreshScenes();
            return true;
        }
    }
}
