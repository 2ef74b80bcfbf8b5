// The state of one "add record" dialog (dxSpatialScene.AddLayerRecord): the geometry being added and the caller's setter of the
// new row's values. Not in the sources: written from that caller. BindRow handles the dialog's NewRow event.
using System;
using System.Data;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Presentation
{
    internal sealed class AddRecordContext
    {
        public Action<DataRow> OnBind;
        public Geometry Geometry;

        /// <summary>Puts the geometry into the new row's geometry column, tags the geometry with the row, then lets the caller set its values.</summary>
        public void BindRow(DataRow row)
        {
            int column = row.Table.GetGeometryColumnIndex();
            if (column >= 0)
                row[column] = Geometry;
            Geometry.Tag = row;
            OnBind?.Invoke(row);
        }
    }
}
