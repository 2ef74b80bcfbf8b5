using System;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Tabular;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Class for helper methods to create other simple themes. Currently this generates a "best fit color"
    /// themes.
    /// </summary>
    public static class ThemeHelpers
    {
        /// <summary>
        /// Calculates the ideal color theme given a  color code expression and a number of subdivisions.
        /// </summary>
        /// <param name="layer">Layer that uses a color expression use for color calculation</param>
        /// <param name="colorColumn">Colour coded attribute</param>
        /// <param name="autoFillCount">Number of intervals to generate</param>
        public static void SetBestFitColors(Layer layer, string colorColumn,
            int autoFillCount)
        {

            DataSourceComputedValue cva = new DataSourceComputedValue(layer);
            cva.Expression = colorColumn;

            // Only these three data shapes are accepted; any other shows a message and leaves the
            // mapper untouched.
            if (!(layer.Data is System.Data.DataTable || layer.Data is GridZ || layer.Data is IRowSet))
            { 
                System.Windows.Forms.MessageBox.Show(StringTable.alp(-136061008));
                return;
            }

            // The existing mapper items are cleared only after compile and data checks pass, so a
            // failure keeps the old theme.
            if (!cva.Compile())
            {
                System.Windows.Forms.MessageBox.Show(StringTable.alp(-136061384)
                    + cva.ErrorString);
                return;
            }

            if (!cva.HasData)
            {
                System.Windows.Forms.MessageBox.Show(StringTable.alp(-136061339));
                return;
            }

            int i;
            int iNum = autoFillCount;
            double rangeLow = double.MaxValue;
            int iCp;
            NumberList res;
            double rangeHigh = double.MinValue;
            double previousRange, cuttingIt, rangeIntervals, groupline;
            SVUColor color;

            //Get the overall range of the colour value.
            cva.GetNumericRange(ref rangeLow, ref rangeHigh, out iCp);

            // The histogram is built with ten times as many bins as intervals before being reduced
            // to iNum even intervals.
            res = cva.GetHistogram(iNum * 10).GetEvenIntervals(iNum);


            layer.NumberColourMapper.Items.Clear();


            // Colour steps are spaced evenly over the numeric range, independent of the histogram
            // breaks.
            rangeIntervals = (rangeHigh - rangeLow) / iNum;

            // Rounding unit is the power of ten at or below the smallest gap. For example, a
            // minimum gap of 37 gives 10.
            previousRange = Math.Pow(10,Math.Floor( Math.Log10(res.MinGap())));

            // Count - 1 entries are added, one per break except the last.
            for (i = 0; i < res.Count - 1; i++)
            {
                cuttingIt = rangeLow + rangeIntervals * i;
                color = SVUColor.Interpolate(SVUColor.LightGreen, SVUColor.Red, rangeLow, rangeHigh, cuttingIt);
                // Each break is rounded to the unit; for example 1234 with unit 10 becomes 1230.
                groupline = Math.Round(res[i]/previousRange)*previousRange;

                layer.NumberColourMapper.Items.Add(new LayerThemeItem(layer) { NumberMapped = groupline, Colour = color });
            }

        }

    }
}
