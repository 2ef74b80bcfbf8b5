/*
 * ISpatialPublisher writes a SceneSettings publication to a file and supplies a Filter, Title and
 * default extension; IUINotify lets it show, update and hide a wait message.
 */
using BrireLix.Spatial.VU.Scene;
namespace BrireLix.Spatial.VU
{
	public interface ISpatialPublisher
	{
		/// <summary>
		/// produce publication
		/// </summary>
		void Publish(string fileName, SceneSettings scene);
		string Filter
		{
			get;
		}
		string Title
		{
			get;
		}
		string DefaultExt
		{
			//get the default file extension
			get;
		}
		IUINotify Notify
		{
			get;
			set;
		}
	}

	public interface IUINotify
	{
		void ShowWait(string caption, string description);
		void HideWait();
		void SetWaitDesription(string description);
	}
}
