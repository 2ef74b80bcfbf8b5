/*
 * Fills a layer's number-to-colour theme from the values of a column expression. The layer must
 * hold a supported kind of data, and the expression must compile and have data; each failure shows
 * a message box and stops. It then takes the value range and an evenly spaced histogram and clears
 * the existing theme items. Finally it adds one item per histogram boundary, coloured along a
 * light-green-to-red ramp.
 */
using DevExpress.XtraEditors;
using BrireLix.Spatial.Thematic.Theme;
using BrireLix.Spatial.VU;
using System;
using DevExpress.XtraRichEdit;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using BrireLix.Data;

namespace BrireLix.Spatial.Controls
{
    public static class ThemeHelpers
    {
        public static void SetBestFitColors(Layer layer, string colorColumn, int autoFillCount)
        {

            DataSourceComputedValue calc = new DataSourceComputedValue(layer);

            calc.Expression = colorColumn;

            if (!(layer.Data is System.Data.DataTable || layer.Data is BrireLix.Spatial.VU.GridZ || layer.Data is BrireLix.Spatial.Tabular.IRowSet))
            {
                MessageBox.Show("SetBestFit Colours Failed: Unable to complete the operation. The layer must be created first. Try again after closing this dialog");
                return;
            }

            if (!calc.Compile())
            {
                MessageBox.Show("Color expression is invalid:" + calc.ErrorString);
                return;
            }

            if (!calc.HasData)
            {
                MessageBox.Show("No data to work with, or layer does not support this feature");
                return;
            }

            int totalcount = autoFillCount;
            double max = double.MaxValue;
            double min = double.MinValue;
            int count;
            calc.GetNumericRange(ref max, ref min, out count);
            NumberList hist = calc.GetHistogram(totalcount * 10).GetEvenIntervals(totalcount);

            layer.NumberColourMapper.Items.Clear();

            double step = (min - max) / (totalcount);



            // rg is the power of ten at or below the smallest gap between histogram values. A gap
            // of 37 gives 10, so each mapped value is rounded to a multiple of 10.
            double rg = Math.Pow(10, Math.Floor(Math.Log10(hist.MinGap())));

            for (int j = 0; j < hist.Count - 1; j++)
            {
                double val = (max + (step * j));
                SVUColor c = SVUColor.Interpolate(SVUColor.LightGreen, SVUColor.Red, max, min, val);

                double mapped = Math.Round(hist[j] / rg) * rg;
                layer.NumberColourMapper.Items.Add(new LayerThemeItem(layer) { NumberMapped = (double?)mapped, Colour = c });

            }

        }

    }
}
