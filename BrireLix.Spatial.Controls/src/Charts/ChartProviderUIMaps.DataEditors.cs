/*
 * Maps chart display types to factories for their data editors, so GetUI returns a new editor for
 * a provider, or null when its type has no entry.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Charts;

namespace BrireLix.Spatial.Controls.Charts
{
    public static class ChartProviderUIMaps
    {
        private static Dictionary<Type, Func<IChartEditUI>> _UImap;

        static ChartProviderUIMaps()
        {
            _UImap = new Dictionary<Type, Func<IChartEditUI>>();
            _UImap.Add(typeof(BarChartDisplay), () => new BarChartDataEditor());
            _UImap.Add(typeof(PieChartDisplay), () => new PieChartDataEditor());
        }

        public static IChartEditUI GetUI(IChartProvider cpvd)
        {
            Func<IChartEditUI> creator;

            // The match is on the exact runtime type, so subclasses of the mapped displays get
            // null, and a null provider throws here.
            if (_UImap.TryGetValue(cpvd.GetType(), out creator))
                return creator();
            else
                return null;
        }
    }
}
