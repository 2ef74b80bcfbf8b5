/*
 * Holds filtered data and reports whether a data-source row is filtered.
 */
using System.Drawing.Imaging;
namespace BrireLix.Spatial.VU.Filtering
{
	public interface IFormDataFilter
	{
		object DataFiltered
		{
			get;
			set;
		}
		bool IsRowFiltered(int dataSourceIndex);
	}
}
