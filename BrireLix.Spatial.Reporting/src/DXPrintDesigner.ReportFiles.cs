/*
 * Builds, opens and saves report templates for the print designer form. A new report starts from
 * the XML held in templateItem. When that XML is blank, a default layout is first built in code
 * from the default paper size and orientation, with a Scene control showing the active scene's
 * view, and is then serialised back into templateItem.Xml. Either way, the report is then loaded
 * from that XML and handed to designMdiController. Opening and saving go through file dialogs for
 * .repx layouts, act on the report in the ribbon controller's current design panel, and report
 * failures in a message box.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Printing;
using DevExpress.Drawing.Printing;
using DevExpress.Skins;
using DevExpress.XtraBars;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Color = System.Drawing.Color;

namespace BrireLix.Spatial.Reporting
{
    public partial class DXPrintDesigner : Form
    {
        /// <summary>
        /// Converts the dimensions from pixels to the report units.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <param name="px">The size in pixels.</param>
        /// <returns></returns>
        private int ConvertToReportUnit(XtraReport report, int px)
        {
            // Only three units are handled. Pixels and hundredths of an inch pass the value
            // through unchanged, while any other unit yields 0, so a custom paper size would then
            // get a zero page width and height.
            switch (report.ReportUnit)
            {
                case ReportUnit.HundredthsOfAnInch:
                    return px;

                case ReportUnit.Pixels:
                    return px;

                case ReportUnit.TenthsOfAMillimeter:
                    // For example, 1000 px gives (int)(1000 * 25.4 / 10.0) = 2540.
                    return (int)(px * 25.4 / 10.0);

                default:
                    return 0;
            }
        }

        private void NewReport(object sender, EventArgs e)
        {
            try
            {
                var report = new XtraReport();
                TopMarginBand headerBand;

                if (string.IsNullOrWhiteSpace(templateItem.Xml))
                {
                    // Without a default paper size the report keeps XtraReport's own paper
                    // settings; the name and explicit dimensions are copied only when the kind is
                    // Custom.
                    if (DefaultpaperSize != null)
                    {
                        report.PaperKind = DefaultpaperSize.Kind;
                        if (DefaultpaperSize.Kind == DXPaperKind.Custom)
                        {
                            report.PaperName = DefaultpaperSize.PaperName;
                            report.PageWidth = ConvertToReportUnit(report, DefaultpaperSize.Width);
                            report.PageHeight = ConvertToReportUnit(report, DefaultpaperSize.Height);
                        }
                    }
                    // Orientation is set whether or not a default paper size exists.
                    report.Landscape = !DefaultPortrait;
                    var detailBand = new DetailBand();
                    report.Bands.Add(detailBand);
                    headerBand = new TopMarginBand();
                    report.Bands.Add(headerBand);
                    var footerBand = new BottomMarginBand();
                    report.Bands.Add(footerBand);
                    // The top margin band holds the whole default layout and takes 90% of the page
                    // height; for example, a page height of 1100 gives a band height of 990. The
                    // detail and bottom margin bands are collapsed to zero height.
                    headerBand.HeightF = report.PageHeight * 0.9f;
                    detailBand.HeightF = 0f;
                    footerBand.HeightF = 0f;


                    // The scene spans the width between the left and right margins and the full
                    // height of the header band, and captures the current view state of the active
                    // scene.
                    var scene = new Scene()
                    {
                        View = sceneManager.ActiveScene.GetViewState(),
                        WidthF = report.PageWidth - report.Margins.Left - report.Margins.Right,
                        HeightF = headerBand.HeightF
                    };

                    headerBand.Controls.Add(scene);


                    // Saving the built layout and reading it back turns the default design into an
                    // XML string, so the step below loads every new report from XML, whether the
                    // template was stored or was just built here.
                    MemoryStream ms = new MemoryStream();
                    report.SaveLayout(ms);

                    ms.Position = 0;
                    StreamReader sr = new StreamReader(ms);
                    // The stored template keeps the layout without its XML header.
                    templateItem.Xml = StripXmlHeader(sr.ReadToEnd());
                }
                //Try load the report from the xml string
                try
                {
                    // The XML text is written to a memory stream and rewound before LoadLayout. If
                    // the stream is empty, loading is skipped and the report stays as built above.
                    MemoryStream ms = new MemoryStream();
                    StreamWriter writer = new StreamWriter(ms);
                    writer.Write(templateItem.Xml);
                    writer.Flush();
                    ms.Position = 0;
                    if (ms.Length > 0)
                    {
                        report.LoadLayout(ms);
                    }

                    report.DisplayName = templateItem.Name;

                    foreach (XRControl control in report.AllControls<XRControl>())
                    {
                        var item = control as Grid;
                        if(item != null)
                        {
                            item.LayerKey = item.LayerKey;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A load failure is only reported; execution continues and the report is still
                    // opened.
                    MessageBox.Show("Could not load default report template:\n\n" + ex.Message);
                }

                // This runs after the inner try, so even a report whose layout failed to load is
                // opened in the designer.
                designMdiController.OpenReport(report);

            }
            catch (Exception ex)
            {
                // This catches failures while building the default layout or opening the report.
                MessageBox.Show("Could not create new template:\n\n" + ex.Message);
            }
        }

        private void OpenReportFile(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog()
            {
                Title = "Select Report Template",
                DefaultExt = ".repx",
                Filter = "Report Layout Files (.repx)|*.repx|All files (*.*)|*.*"
            };

            // Cancelling the dialog leaves the current report untouched.
            if (openFile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    var currentPanel = ribbonController.XRDesignPanel;
                    if (currentPanel != null)
                    {
                        // The report in the current design panel is closed before the chosen file
                        // is opened.
                        currentPanel.CloseReport();
                    }

                    designMdiController.OpenReport(openFile.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to open report template:\n\n" + ex.Message);
                }

            }
        }

        private void SaveReportFile(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog saveFile = new SaveFileDialog()
            {
                Title = "Save Report Template",
                DefaultExt = ".repx",
                Filter = "Report Layout Files (.repx)|*.repx|All files (*.*)|*.*"
            };
            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    var currentPanel = ribbonController.XRDesignPanel;

                    // With no design panel, or a panel holding no report, nothing is written and
                    // no message is shown.
                    if (currentPanel?.Report != null)
                        currentPanel.Report.SaveLayout(saveFile.FileName);


                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to open report template:\n\n" + ex.Message);
                }

            }

        }

        /// <summary>
        /// The components container is disposed only on an explicit dispose, not during
        /// finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
