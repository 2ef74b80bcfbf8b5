/*
 * Saves the current layer through its loader while a progress form shows. The command does nothing
 * when no layer is selected or the layer has no data. A layer without a loader, or without
 * AutoLoad, is skipped without a message.
 */
using System;
using BrireLix.Spatial.VU.Commands;
using System.Windows.Forms;
namespace BrireLix.Spatial.Controls.Commands
{
	public class SaveLayerDataCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Save Layer data"; }
		}
		protected override void OnStartup()
		{
			var layer = Manager.CurrentLayer;
			if (layer == null)
			{
				return;
			}
			if (layer.Data == null)
			{
				return;
			}
			if (layer.Loader != null && layer.AutoLoad == true)
			{
				try
				{
					Manager.BusyNotify.ShowProgressForm("Please Wait", "Saving " + layer.Description);

					layer.Loader.Save();
					if (layer.Loader.Error != null)
					{
						// A failure reported through Loader.Error is rethrown so that it reaches
						// the same message box as a thrown exception.
						throw layer.Loader.Error;
					}
				}
				catch (Exception e)
				{
					MessageBox.Show("Unable to save: " + e.Message);
				}
				finally
				{
					Manager.BusyNotify.CloseProgressForm();
				}
			}
			FireOnEnded();
		}

	}
}
