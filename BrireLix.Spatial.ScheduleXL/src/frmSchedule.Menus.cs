using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using BrireLix.Schedule.Core;

namespace BrireLix.Spatial.ScheduleXL
{
    // The schedule window's members that its other files call and that were not in the sources, written from their callers.
    public partial class frmSchedule : RibbonForm
    {
        /// <summary>The geometries of the rows of the tasks selected in the chart, one per row.</summary>
        private IEnumerable<Geometry> EnumerateSelectedGeometries() =>
            EnumerateTasks().Select(t => t.DataRow?.GetGeometry()).Where(g => g != null).ToList();

        /// <summary>The selected tasks' geometries with the geometries of their predecessors (the tasks they are linked to).</summary>
        private IEnumerable<Geometry> EnumerateGeometries() =>
            EnumerateTasks().SelectMany(t => new[] { t }.Concat(t.Links.Select(l => l.LinkedTask)))
                .Select(t => t?.DataRow?.GetGeometry()).Where(g => g != null).Distinct().ToList();

        /// <summary>"Edit Column": the flyout shows the right-clicked column's tooltip, header colours and format.</summary>
        private void On_GridView_Config(object sender, EventArgs e)
        {
            if (TemplateColumn == null) return;
            detailNameEdit.Text = TemplateColumn.ToolTip;
            detailColourEdit.Color = TemplateColumn.AppearanceHeader.ForeColor;
            detailSecondColourEdit.Color = TemplateColumn.AppearanceHeader.BackColor;
            formatLookUpEdit.EditValue = TemplateColumn.DisplayFormat.FormatString;
            detailFlyout.ShowPopup();
        }

        private void mnu_grd_Unfreeze(object sender, EventArgs e) => TemplateColumn.Fixed = FixedStyle.None;
        private void mnu_grd_FreezeLeft(object sender, EventArgs e) => TemplateColumn.Fixed = FixedStyle.Left;
        private void mnu_grd_FreezeRight(object sender, EventArgs e) => TemplateColumn.Fixed = FixedStyle.Right;

        /// <summary>Freezes the column on the right, moved to the far end.</summary>
        private void mnu_grd_FreezeFar(object sender, EventArgs e)
        {
            TemplateColumn.Fixed = FixedStyle.Right;
            TemplateColumn.VisibleIndex = TemplateColumn.View.Columns.Count;
        }

        private void mnu_grd_BandUnfreeze(object sender, EventArgs e, GridBand band) => band.Fixed = FixedStyle.None;
        private void mnu_grd_BandFreezeLeft(object sender, EventArgs e, GridBand band) => band.Fixed = FixedStyle.Left;
        private void mnu_grd_BandFreezeRight(object sender, EventArgs e, GridBand band) => band.Fixed = FixedStyle.Right;
        private void mnu_grd_BandFreezeFar(object sender, EventArgs e, GridBand band) => band.Fixed = FixedStyle.Right;
    }
}
