// Plain stand-in for the GDAL C# bindings (OSGeo.GDAL): the native GDAL library is not available here, so
// Gdal.Open says the raster format is unavailable and no Dataset is ever made. Only the members that 040's
// ImageFileLayerLoader names are declared.
using System;

namespace OSGeo.GDAL
{
    public enum Access { GA_ReadOnly = 0, GA_Update = 1 }

    public enum DataType { GDT_Unknown = 0, GDT_Byte = 1 }

    public delegate int Gdal_GDALProgressFuncDelegate(double complete, IntPtr message, IntPtr data);

    public static class Gdal
    {
        public static Dataset Open(string utf8_path, Access eAccess)
        {
            // Throws for every path, even for a file that GDAL would open and return as a Dataset.
            throw new ApplicationException("GDAL raster formats are unavailable here: cannot open '" + utf8_path + "'.");
        }
        public static void SetConfigOption(string key, string value) { }
        /// <summary>
        /// Registers no drivers, unlike GDAL's AllRegister, which registers every built-in format.
        /// </summary>
        public static void AllRegister() { }
    }

    public class Dataset : IDisposable
    {
        Dataset() { }
        public int RasterXSize => 0;
        public int RasterYSize => 0;
        public int RasterCount => 0;
        public string GetProjection() => string.Empty;
        public void GetGeoTransform(double[] argout) { }
        public void SetGeoTransform(double[] argin) => throw Unavailable();
        public void FlushCache() { }
        public string GetDescription() => string.Empty;
        public Band GetRasterBand(int nBand) => throw Unavailable();
        public void Dispose() { }
        internal static Exception Unavailable() => new ApplicationException("GDAL raster formats are unavailable here.");
    }

    public class Band
    {
        Band() { }
        public void ReadRaster(int xOff, int yOff, int xSize, int ySize, double[] buffer, int buf_xSize, int buf_ySize, int pixelSpace, int lineSpace) => throw Dataset.Unavailable();
        public void ReadRaster(int xOff, int yOff, int xSize, int ySize, IntPtr buffer, int buf_xSize, int buf_ySize, DataType buf_type, int pixelSpace, int lineSpace) => throw Dataset.Unavailable();
        public void GetNoDataValue(out double val, out int hasval) => throw Dataset.Unavailable();
        public void ComputeStatistics(bool approx_ok, out double min, out double max, out double mean, out double stddev, Gdal_GDALProgressFuncDelegate callback, string callback_data) => throw Dataset.Unavailable();
        public void GetHistogram(double min, double max, int buckets, int[] panHistogram, int include_out_of_range, int approx_ok, Gdal_GDALProgressFuncDelegate callback, string callback_data) => throw Dataset.Unavailable();
    }
}
