/*
 * Named, cancellable command bound to a SceneManager, reporting completion through OnEnded.
 */
using System;
namespace BrireLix.Spatial.VU.Commands
{
	public interface ICommandHandler
	{
		SceneManager Manager
		{
			get;
			set;
		}
		void Cancel();
		event EventHandler OnEnded;
		string Name
		{
			get;
		}
	}
}
