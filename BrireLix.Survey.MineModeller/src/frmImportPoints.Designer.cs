using System.Collections.Generic;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModeller
{
    partial class frmImportPoints
    {
        private IEnumerable<SPoint3D> ImportGLData()
        {
            using (_csvFile)
            {
                _csvFile = new CsvFile();
                _csvFile.HasHeader = chkHasHeader.Checked;
                _csvFile.RowsToSkip = (int)RowsToSkip.Value;
                _csvFile.Open(fileName);
            }

            while ((currentrow = _csvFile.Read()) != null)
            {
                double x, y, z;
                ParsePoint(currentrow, out x, out y, out z);
                yield return new SPoint3D(x, y, z);
            }
        }

        private IEnumerable<SPoint3D> ImportGLDataFromGLGrid()
        {
            for (int i = 0; i < previewTable.Rows.Count; i++)
            {
                if (gridView1.GetVisibleIndex(gridView1.GetRowHandle(i)) < 0)
                    continue;

                currentrow = previewTable.Rows[i];
                double x, y, z;
                ParsePoint(currentrow, out x, out y, out z);
                yield return new SPoint3D(x, y, z);
            }
        }
    }
}
