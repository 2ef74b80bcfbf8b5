// Stand-in for DevExpress grid summaries (outside code): the number format a summary is shown with.
using System;

namespace DevExpress.XtraGrid
{
    public partial class GridSummaryItem
    {
        public IFormatProvider Format { get; set; }
    }
}
