/*
 * Draws selected diagram items with a thick, half-transparent yellow border while the host is in
 * presentation mode, and switches which ribbon pages are visible for rich-edit or diagram editing.
 * The show and hide handlers pass a flag to two setters, each of which sets the visibility of one
 * fixed group of pages. Showing the rich-edit pages also hides the diagram pages. Hiding the
 * rich-edit pages or showing the diagram pages leaves the other group as it is.
 */
using DevExpress.XtraDiagram;
using DevExpress.XtraRichEdit;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Layout;




namespace BrireLix.Spatial.StoryBoard
{
    public partial class ucDiagram : UserControl
    {
        private void DrawSelectedItemBorder(object sender, CustomDrawItemEventArgs e)
        {
            DevExpress.XtraDiagram.DiagramItem di = e.Item;
            if (di == null)
            {
                return;
            }
            //if drawn as selected during presemtnaiton mode 
            if (e.Context == DevExpress.XtraDiagram.DiagramDrawingContext.Canvas
                && di.IsSelected && storyboardHost.PresentationMode)
            {
                e.Appearance.BorderSize = 8;
                // An alpha of 128 lets the item show through the border.
                e.Appearance.BorderColor = Color.FromArgb(128, Color.Yellow);

                // Paints the whole item using the changed border size and colour.
                e.DefaultDraw(DevExpress.XtraDiagram.CustomDrawItemMode.All);

                e.Handled = true; //no selectable ui
            }
        }

        private void HideRichEditPages(object sender, EventArgs e)
        {
            SetRichEditPagesVisible(false);
        }

        private void SetRichEditPagesVisible(bool s)
        {
            insertRibbonPage.Visible = s;
            homeRibbonPage.Visible = s;
            pageLayoutRibbonPage.Visible = s;
            viewRibbonPage.Visible = s;


        }

        private void ShowRichEditPages(object sender, EventArgs e)
        {
            SetRichEditPagesVisible(true);
            SetDiagramPagesVisible(false);
        }


        private void SetDiagramPagesVisible(bool s)
        {
            diagramHomeRibbonPage.Visible = s;    //  home
            designRibbonPage.Visible = s;
            diagramFormatImageRibbonPage.Visible = s;    //  format

            diagramFormatContainerRibbonPage.Visible = s;

            diagramViewRibbonPage.Visible = s;    //  view
        }
        private void ShowDiagramPages(object sender, EventArgs e)
        {

            SetDiagramPagesVisible(true);
        }

        private void IgnoreEvent(object sender, EventArgs e)
        {
            
        }

        protected override void Dispose(bool disposing)
        {
            // components is null when the designer created none, so it is only disposed if
            // present.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
