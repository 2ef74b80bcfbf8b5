// The main control's handlers that its hosts (frmMain, ucMainForm) call and the first commit does not hold, for jobs that exist
// nowhere in it (instrument and controller transfer, GIS/DXF/LandXML/GPS and line imports, file transfer, set out, scale plots,
// surface exports). Each says the job is not available, as the hosts themselves do for jobs left out of a version.
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller
{
    public partial class ucMain
    {
        private void NotAvailable()
        {
            MessageBox.Show(this, "Not available in this version.", appName);
        }

        public void HandleControllerUpload() { NotAvailable(); }
        public void HandleControllerDownload() { NotAvailable(); }
        public void HandleInstrumentUpload() { NotAvailable(); }
        public void HandleInstrumentDownload() { NotAvailable(); }
        public void HandleImportInstrument() { NotAvailable(); }
        public void HandleExportInstrument() { NotAvailable(); }
        public void HandleImportFile() { NotAvailable(); }
        public void HandleExportFile() { NotAvailable(); }
        public void HandleImportGis() { NotAvailable(); }
        public void HandleImportDxf() { NotAvailable(); }
        public void HandleImportLandXml() { NotAvailable(); }
        public void HandleImportGps() { NotAvailable(); }
        public void HandleImportLines() { NotAvailable(); }
        public void HandleSetOut() { NotAvailable(); }
        public void HandleEditScalePlots() { NotAvailable(); }
        public void btnCreateSurfaceExport() { NotAvailable(); }
        public void btnCreateSurfaceOldExport() { NotAvailable(); }
        public void btnCreateSurfaceGridExport() { NotAvailable(); }
    }
}
