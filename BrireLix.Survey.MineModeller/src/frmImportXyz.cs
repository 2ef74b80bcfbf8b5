/*
 * Presents a dialog for importing an XYZ point file: the user picks a target layer, a source
 * projection and whether the coordinates are Cartesian. The file name, the container and the layer
 * list come from the caller through FileName, SetContainer and SetLayers. On OK the layer and
 * projection are saved to settings and the checkbox is copied into CartesianCoordinates.
 * SetTargetProjection pairs the source projection shown in the dialog with a given target to build
 * the transformation, and AllPoints streams points from the XyzFile that LoadFile opened.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerGAL;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// Summary description for frmImportXyz.
    /// </summary>
    public partial class frmImportXyz : System.Windows.Forms.Form
    {
        /// <summary>
        /// This is null until LoadFile runs, and each call replaces it with a new instance.
        /// </summary>
        private XyzFile xyzFile;
        /// <summary>
        /// The setter does not tick the checkbox, and OK overwrites this field with the checkbox
        /// state. A value set before showing the dialog is therefore lost if the user accepts.
        /// </summary>
        private bool cartesianEnabled;
        /// <summary>
        /// This is plain state with no control behind it. LoadFile opens whatever path it holds at
        /// the time.
        /// </summary>
        private string fileName;
        /// <summary>
        /// This stays null until SetTargetProjection receives two non-empty projections.
        /// </summary>
        private CoordinateTransformation transformation;
        /// <summary>
        /// Used only as the caption source for the empty-layer message in AcceptSelection.
        /// </summary>
        private IEditContainer editContainer;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.CheckBox cartesianCheckBox;
        private System.Windows.Forms.Label layerLabel;
        private System.Windows.Forms.ComboBox layerComboBox;
        private ucShowProjection projectionControl;

        /// <summary>
        /// Dialog for importing an XYZ point file into a layer, with an optional reprojection from
        /// the source projection chosen here.
        /// </summary>
        public frmImportXyz()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which sets ProjectionWKT to an empty string.
            projectionControl.ProjectionWKT = Properties.Settings.GetInstance().ImportXYZProj;
        }

        public bool CartesianCoordinates
        {
            get
            {
                return cartesianEnabled;
            }
            set
            {
                cartesianEnabled = value;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        /// <summary>
        /// Lazily enumerates the file's points and transforms each one as it is read. This needs
        /// LoadFile to have succeeded, or xyzFile is null and enumeration throws.
        /// </summary>
        public IEnumerable<SPoint3D> AllPoints
        {
            // The reading, axis mapping and transformation are ReadPoints' (frmImportXyz.Points.cs).
            get { return ReadPoints(); }
        }

        /// <summary>
        /// The transformation is built only when both projections are known. If either is empty it
        /// stays as before and the points pass through untransformed.
        /// </summary>
        public void SetTargetProjection(string targetProjWkt)
        {
            // The source side is read from the control at call time. Called after OK, it uses the
            // user's choice. Called earlier, it uses the projection restored from settings, and if
            // that is empty no transformation is built.
            if (!string.IsNullOrEmpty(targetProjWkt) && !string.IsNullOrEmpty(projectionControl.ProjectionWKT))
            {
                // A new call with both values replaces any earlier transformation.
                transformation = new CoordinateTransformation(projectionControl.ProjectionWKT, targetProjWkt);
            }
        }

        /// <summary>
        /// A read error is reported but not rethrown, so xyzFile may be left partly opened.
        /// </summary>
        private void LoadFile()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The field is replaced before Open runs, so a failed open still discards any
                // earlier file object.
                xyzFile = new XyzFile();
                xyzFile.Open(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Read Error : " + ex.Message);
            }
            finally
            {
                // The cursor is restored whether or not Open threw.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The checkbox is copied into the field only on OK. Until then CartesianCoordinates
        /// returns whatever was last set through the property.
        /// </summary>
        private void ReadCartesianOption()
        {
            cartesianEnabled = cartesianCheckBox.Checked;
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            cartesianCheckBox = new System.Windows.Forms.CheckBox();
            layerLabel = new System.Windows.Forms.Label();
            layerComboBox = new System.Windows.Forms.ComboBox();
            projectionControl = new ucShowProjection();
            SuspendLayout();
            // 
            // okButton
            // 
            okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            okButton.Location = new System.Drawing.Point(136, 107);
            okButton.Name = "btnOK";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 0;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new System.EventHandler(AcceptSelection);
            // 
            // cancelButton
            // 
            cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            cancelButton.Location = new System.Drawing.Point(217, 107);
            cancelButton.Name = "button2";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new System.EventHandler(CancelSelection);
            // 
            // cartesianCheckBox
            // 
            cartesianCheckBox.AutoSize = true;
            cartesianCheckBox.Location = new System.Drawing.Point(70, 41);
            cartesianCheckBox.Name = "chkCartesian";
            cartesianCheckBox.Size = new System.Drawing.Size(190, 17);
            cartesianCheckBox.TabIndex = 4;
            cartesianCheckBox.Text = "Coordinates in Cartesian Orientation";
            cartesianCheckBox.UseVisualStyleBackColor = true;
            // 
            // layerLabel
            // 
            layerLabel.AutoSize = true;
            layerLabel.Location = new System.Drawing.Point(5, 13);
            layerLabel.Name = "label1";
            layerLabel.Size = new System.Drawing.Size(33, 13);
            layerLabel.TabIndex = 25;
            layerLabel.Text = "Layer";
            // 
            // layerComboBox
            // 
            layerComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            layerComboBox.FormattingEnabled = true;
            layerComboBox.Location = new System.Drawing.Point(70, 10);
            layerComboBox.Name = "comboLayer";
            layerComboBox.Size = new System.Drawing.Size(227, 21);
            layerComboBox.TabIndex = 24;
            // 
            // projectionControl
            // 
            projectionControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            projectionControl.Location = new System.Drawing.Point(5, 64);
            projectionControl.MaximumSize = new System.Drawing.Size(500, 32);
            projectionControl.MinimumSize = new System.Drawing.Size(200, 32);
            projectionControl.Name = "ucProjection";
            projectionControl.ProjectionWKT = "";
            projectionControl.Size = new System.Drawing.Size(287, 32);
            projectionControl.TabIndex = 26;
            // 
            // frmImportXyz
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(304, 142);
            Controls.Add(projectionControl);
            Controls.Add(layerLabel);
            Controls.Add(layerComboBox);
            Controls.Add(okButton);
            Controls.Add(cartesianCheckBox);
            Controls.Add(cancelButton);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "frmImportXyz";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Import XYZ File";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        public void SetContainer(IEditContainer ic)
        {
            editContainer = ic;
        }

        public string Layer
        {
            get
            {
                // This returns the combo text, so a typed name that is not in the list is returned
                // as is.
                return layerComboBox.Text;
            }
            set
            {
                layerComboBox.Text = value;
            }
        }

        public void SetLayers(IGraphics graphics)
        {
            // The list is cleared first, so repeated calls do not duplicate entries.
            layerComboBox.Items.Clear();
            for (int i = 0; i < graphics.Layers.Count; i++)
            {
                layerComboBox.Items.Add(graphics.Layers[i].Name);
            }
            // This overwrites any value set through Layer before SetLayers was called, so set
            // Layer after SetLayers if it should win.
            layerComboBox.Text = Properties.Settings.GetInstance().XyzImportLayer;
        }

        private void AcceptSelection(object sender, EventArgs e)
        {
            // Only the layer is validated. An empty layer keeps the dialog open with nothing
            // saved.
            if (string.IsNullOrEmpty(layerComboBox.Text))
            {
                MessageBox.Show("You must specify the layer to import the file into", editContainer.AppName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The projection and layer are saved before the dialog closes, so later dialogs start
            // from these values.
            Properties.Settings.GetInstance().ImportXYZProj = projectionControl.ProjectionWKT;
            Properties.Settings.GetInstance().XyzImportLayer = layerComboBox.Text;
            Properties.Settings.GetInstance().Save();
            // The cartesian flag is copied before DialogResult is set, so it is current when the
            // caller sees OK. It is not stored in settings.
            ReadCartesianOption();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelSelection(object sender, EventArgs e)
        {
            // Cancel saves nothing and leaves CartesianCoordinates unchanged.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
