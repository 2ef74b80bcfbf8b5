/*
 * Indexed read access to lights, plus Update taking a replacement for one index.
 */
namespace BrireLix.Spatial
{
	public interface ILightList
	{
		int Count { get; }

		Light this[int index] { get; }

		void Update(int index, Light newValue);
	}
}
