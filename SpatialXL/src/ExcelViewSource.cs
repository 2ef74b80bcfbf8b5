/*
 * Lets the saved-view system capture and restore what the Excel window is showing, so a saved view
 * can hold the workbook window as well as the map. ExcelViewSource reports the add-in as its only
 * open view and offers one root item with a Position child. It passes restored state to the
 * add-in. GetViewStateString packs the active sheet, the top-left visible cell, the task pane
 * layout, the floating flag and the map control's own state into one property bag string.
 * SetViewStateString reads the same keys back, then applies any saved window position.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Presentation;
using Microsoft.Office.Interop.Excel;
using BrireLix.Spatial.Controls;
using System.Drawing;
using System.Drawing.Imaging;

namespace SpatialXL
{  
    public partial class ThisAddIn
    {
        public class ExcelViewSource : IExternalViewSource
        {
            /// <summary>
            /// Set when the source is created in LoadControl; OpenViews yields it and SetViewState
            /// forwards to it.
            /// </summary>
            public ThisAddIn Addin;

            public string Name { get { return "Excel"; } }

            public IEnumerable<IViewState> OpenViews
            {
                get
                {
                    yield return Addin;
                }

            }

            public ViewStateItemList AllViewItems
            {
                get
                {
                    var res = new ViewStateItemList();
                    res.Add(new ViewStateItem() { Name = Name });
                    res[0].Children.Add(new ViewStateItem() { Name = "Position" });
                    return res;
                }
            }

            /// <summary>
            /// The key is not used, because the add-in has a single view. A blank or whitespace
            /// position string leaves wp null, and SetPosition then leaves the window where it is.
            /// </summary>
            public void SetViewState(string key, string stateString, string posString)
            {
                WindowPosition wp = null;
                if (!String.IsNullOrWhiteSpace(posString))
                {
                    wp = new WindowPosition(posString);
                }
                Addin.SetViewStateString(stateString, wp);
            }
        }

 

        public string GetViewKey()
        {
            return "Excel";
        }

        public string GetViewDescription()
        {
            return ExcelApplication.ActiveWorkbook.Name;
        }
        public string GetViewType()
        {
            return "Excel";
        }
        public string GetViewStateString(ViewStateItem item)
        {
            // These keys must match the ones SetViewStateString reads. Row and col are the
            // top-left cell of the visible range: a window scrolled so that D40 is the first
            // visible cell stores row 40 and col 4.
            PropertyBag pb = new PropertyBag();
            pb["sheet"] = ExcelApplication.ActiveSheet.Name;
            pb["row"] = ExcelApplication.ActiveWindow.VisibleRange.Row.ToString();
            pb["col"]= ExcelApplication.ActiveWindow.VisibleRange.Column.ToString();
            pb["taskpane"] = taskPaneHost.GetXML();
            pb["floating"] = this.TaskPaneFloating.ToString();
            pb["spatial"] = ucSpatial.GetViewStateString(new ViewStateItem());
            return pb.ToString();
        }

        public void SetViewStateString(string state, WindowPosition pos = null)
        {
            PropertyBag pb = new PropertyBag().FromString( state);
            // If the saved sheet no longer exists or Goto fails, the error is ignored, so the pane
            // layout and window position below are still restored.
            try
            {
                if (pb.ContainsKey("sheet"))
                {
                    (ExcelApplication.Worksheets[pb["sheet"]] as Worksheet).Activate();
                    if (pb.ContainsKey("row") && pb.ContainsKey("col"))
                    {
                        // An R1C1 reference is built from the saved numbers, so row 40 and col 4
                        // give R40C4. Passing true scrolls the window so that this cell sits at
                        // the top left.
                        ExcelApplication.Goto( "R"+pb["row"]+"C"+pb["col"], true);
                    }
                }
            }
            catch { }
            // Pane layout is applied only when the floating key is present, and the map control's
            // state is applied only in the docked branch.
            if (pb.ContainsKey("floating"))
            {
                if (pb["floating"] == "True")
                {
                    this.TaskPaneFloating = true;
                    taskPaneHost.SetProperties(pb["taskpane"]);
                }
                else
                {
                    this.TaskPaneFloating = false;
                    taskPaneHost.SetProperties(pb["taskpane"]);
                    ucSpatial.SetViewStateString(pb["spatial"], null);
                }
            }
            SetPosition(pos);

        }

        /// <summary>
        /// Copies the Excel main window into a bitmap of its current screen size using
        /// GetWindowRect and PrintWindow. The caller owns the returned image.
        /// </summary>
        public Image GetThumbnail(bool useTransparentBg)
        {
            IntPtr hwnd = new IntPtr( ExcelApplication.Hwnd);
            System.Drawing.Rectangle rect;
            GetWindowRect(hwnd, out rect);
            Bitmap bmp = new Bitmap(rect.Width, rect.Height);
            Graphics g = Graphics.FromImage(bmp);
            IntPtr hDC = g.GetHdc();
            PrintWindow(hwnd, hDC, 0);
            g.ReleaseHdc(hDC);
            g.Dispose();
            return bmp;
        }

        public WindowPosition GetPosition()
        {
            WindowPosition pos = new WindowPosition();
            pos.GetFrom( new IntPtr( ExcelApplication.Hwnd) );
            return pos;
        }
        public void SetPosition(WindowPosition pos)
        {
            if (pos != null)
            {
                pos.Apply(new IntPtr( ExcelApplication.Hwnd) );
            }
        }
    }
}
