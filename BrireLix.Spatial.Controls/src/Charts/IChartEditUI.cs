/*
 * Declares a chart editor's settable layer and chart provider.
 */
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Charts
{
    public interface IChartEditUI
    {
        Layer Layer { get; set; }
        IChartProvider Provider { get; set; }
    }
}
