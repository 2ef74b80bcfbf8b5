/*
 * Named source of open views and view items whose state and position are set by key.
 */
using Avro;
using System.Collections.Generic;
namespace BrireLix.Spatial.VU
{
	public interface IExternalViewSource
	{
		string Name
		{
			get;
		}
		IEnumerable<IViewState> OpenViews
		{
			get;
		}
		ViewStateItemList AllViewItems
		{
			get;
		}
		void SetViewState(string key, string stateString, string posString);
	}
}
