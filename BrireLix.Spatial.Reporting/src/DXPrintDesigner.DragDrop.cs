/*
 * Extends the report designer so that one image file dragged in from outside can be dropped onto
 * the report as a picture control. CustomDragDropService sits in front of the designer's own
 * drag-drop service. Drops that carry a file list get a FileDropDragHandler, and all other drops
 * go to the parent service unchanged. The handler reads the dropped path, loads the image and
 * builds an XRPictureBox sized from it. It places the box at the drop point and adds it to the
 * Detail band and to the designer container. LayerDataItem wraps a layer so a list can display it.
 */
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.ViewRenderer;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Reporting
{
    public partial class DXPrintDesigner : Form
    {
        /// <summary>
        /// Wraps a Layer for list controls; ToString supplies the shown text, so the item displays
        /// the layer's indented description, or "(NULL)" when it was built with no layer.
        /// </summary>
        private sealed class LayerDataItem
        {
            private Layer layer;
            public LayerDataItem(Layer layer)
            {
                this.layer = layer;
            }
            public Layer GetScene() => layer;
            public override string ToString()
            {
                if (layer != null)
                {
                    return layer.IndentedDescription;
                }
                return "(NULL)";
            }
        }

        public class CustomDragDropService : DevExpress.XtraReports.Design.IDragDropService
        {
            private System.ComponentModel.Design.IDesignerHost designerHost;
            private DevExpress.XtraReports.Design.IDragDropService parentService;

            private DevExpress.XtraReports.UserDesigner.XRDesignPanel designPanel;
            public CustomDragDropService(System.ComponentModel.Design.IDesignerHost designerHost, DevExpress.XtraReports.Design.IDragDropService parentService, DevExpress.XtraReports.UserDesigner.XRDesignPanel panel)
            {
                this.designerHost = designerHost;
                this.parentService = parentService;
                designPanel = panel;
            }
            /// <summary>
            /// The file-drop format is checked first; null data and every other format fall through
            /// to the parent service, so ordinary designer drags keep their normal handling.
            /// </summary>
            public DevExpress.XtraReports.Design.IDragHandler GetDragHandler(IDataObject data)
            {
                if (data != null && data.GetDataPresent(DataFormats.FileDrop))
                    return new FileDropDragHandler(this.designerHost, designPanel);
                return this.parentService.GetDragHandler(data);
            }
        }

        public class FileDropDragHandler : DevExpress.XtraReports.Design.IDragHandler
        {
            private System.ComponentModel.Design.IDesignerHost designerHost;

            private DevExpress.XtraReports.UserDesigner.XRDesignPanel designPanel;
            public FileDropDragHandler(System.ComponentModel.Design.IDesignerHost designerHost, DevExpress.XtraReports.UserDesigner.XRDesignPanel panel)
            {
                this.designerHost = designerHost;
                designPanel = panel;
            }

            /// <summary>
            /// Concrete subclass of DragHandlerBase, created here to reach GetScreen for converting
            /// the drop point from screen coordinates to design-surface coordinates.
            /// </summary>
            internal sealed class DragHandlerHost : DevExpress.XtraReports.Design.DragHandlerBase
            {
                public DragHandlerHost(System.ComponentModel.Design.IDesignerHost host) : base(host) { }
            }

            public void HandleDragDrop(object sender, DragEventArgs e)
            {
                string[] filePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Only a drop of exactly one file is handled; two or more files, or one file with
                // any other extension, leave the report unchanged.
                if (filePaths.Length == 1)
                {
                    string filePath = filePaths[0];
                    // The extension test ignores case, so both photo.PNG and photo.png pass.
                    if (filePath.EndsWith(".png", StringComparison.CurrentCultureIgnoreCase) ||
                        filePath.EndsWith(".jpg", StringComparison.CurrentCultureIgnoreCase) ||
                        filePath.EndsWith(".gif", StringComparison.CurrentCultureIgnoreCase) ||
                        filePath.EndsWith(".bmp", StringComparison.CurrentCultureIgnoreCase))
                    {
                        Image image = Image.FromFile(filePath);
                        // Size is pixels times 100 divided by dots per inch, giving hundredths of
                        // an inch: a 300-pixel-wide image at 96 dpi becomes 300 * 100 / 96 = 312.5
                        // wide.
                        XRPictureBox pictureBox = new XRPictureBox
                        {
                            Image = image,
                            WidthF = image.Width * 100f / image.HorizontalResolution,
                            HeightF = image.Height * 100f / image.VerticalResolution
                        };
                        DragHandlerHost handler = new DragHandlerHost(designerHost);
                        // e.X and e.Y are screen coordinates, so they are converted to the design
                        // surface before they become the control's location.
                        pictureBox.LocationF = handler.GetScreen().ScreenToClient(new PointF(e.X, e.Y));
                        designPanel.Report.Bands[BandKind.Detail].Controls.Add(pictureBox);
                        selectedSceneControl = pictureBox;
                        // Adding the box to the designer container as well as to the band lets the
                        // designer track it as a component.
                        designerHost.Container.Add(pictureBox);
                        pictureBox.BringToFront();
                    }
                }
            }
            public void HandleDragEnter(object sender, DragEventArgs e)
            {
                // Setting the Copy effect on enter and over makes the cursor show that the file
                // drop is accepted.
                e.Effect = DragDropEffects.Copy;
            }
            public void HandleDragLeave(object sender, EventArgs e) { }
            public void HandleDragOver(object sender, DragEventArgs e)
            {
                e.Effect = DragDropEffects.Copy;
            }
            public void HandleGiveFeedback(object sender, GiveFeedbackEventArgs e) { }
        }
    }
}
