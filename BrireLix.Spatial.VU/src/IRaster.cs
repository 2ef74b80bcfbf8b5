using BrireLix.Spatial;
namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// represents a raster data source with one or more bands
	/// </summary>
	public interface IRaster
	{
		/// <summary>
		/// Each size and band query takes the record number, so rasters may differ from row to row.
		/// </summary>
		int BandCount(int recordNumber);
		int Width(int recordNumber);
		int Height(int recordNumber);
		void Stats(int recordNumber, int band, out double min, out double max, out double mean, out double stdDev);
		/// <summary>
		/// includeOutOfRange decides whether values outside min to max are counted.
		/// </summary>
		int[] Histogram(int recordNumber, int band, double min, double max, bool includeOutOfRange, int bucketCount);
		/// <summary>
		/// Sampled band values, with an origin and two step vectors placing the bitmap in space.
		/// </summary>
		double[] ImageValues(int recordNumber, int band, int maxSize, out SPoint3D p, out SPoint3D vx, out SPoint3D vy, out int bmWidth, out int bmHeight);
	}
}
