/*
 * Maps chart display types to factories for their editor controls; the static constructor fills
 * the map once.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Charts
{
    public static class ChartProviderUIMaps
    {
        static Dictionary<Type, Func<IChartEditUI>> map;

        static ChartProviderUIMaps()
        {
            map = new Dictionary<Type, Func<IChartEditUI>>();
            map.Add(typeof(BarChartDisplay), () => { return new ucBarchartDisplayUI(); });
            map.Add(typeof(PieChartDisplay), () => { return new ucPiechartDisplayUI(); });
        }

        public static IChartEditUI GetUI(IChartProvider cpvd)
        {
            // The lookup uses the exact runtime type, so a subclass of BarChartDisplay gets null,
            // and each call builds a new control.
            if (map.TryGetValue(cpvd.GetType(), out var uif))
                return uif();
            else
                return null;
        }
    }
}
