/*
 * Saves every loaded layer in the layer tree through its loader while a progress form is showing.
 * Failures, whether thrown or reported through Loader.Error, are collected, and after each one the
 * user may stop the run. A final message lists every failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrireLix.Spatial.VU.Commands;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
namespace BrireLix.Spatial.Controls.Commands
{
	public class SaveAllLayersDataCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Save All Layers data"; }
		}
		protected override void OnStartup()
		{
			var errorLayers = new List<Tuple<Layer, Exception>>();
			try
			{
				Manager.BusyNotify.ShowProgressForm("Please Wait", "Saving alll layer data...");

				foreach (var layer in Manager.LayerSet.ItemsPlusDescendents)
				{
					// Only layers that have data, a loader and AutoLoad set are saved; all others
					// are skipped without a message.
					if (layer.Data != null && layer.Loader != null && layer.AutoLoad == true)
					{
						// The error count taken before the save shows whether this layer added a
						// failure, by either route.
						int count = errorLayers.Count;
						try
						{
							Manager.BusyNotify.SetProgressDescription("Saving layer data: " + layer.Description);
							layer.Loader.Save();
							if (layer.Loader.Error != null)
							{
								errorLayers.Add(new Tuple<Layer, Exception>(layer, layer.Loader.Error));
							}
						}
						catch (System.Exception e)
						{
							errorLayers.Add(new Tuple<Layer, Exception>(layer, e));
						}
						if (errorLayers.Count != count)
						{
							var ex = errorLayers.Last();
							// Any answer but Yes stops the loop; layers not yet reached are left
							// unsaved and are not listed as failures.
							if (MessageBox.Show("Saving to layer " + ex.Item1.Description + ":\r\n" + ex.Item2.Message + "\r\nDo you want to continue?", "Save failed", MessageBoxButtons.YesNo) != DialogResult.Yes)
								break;
						}
					}
				}
			}
			finally
			{
				// The progress form closes even if an exception escapes the loop, before any
				// summary message box appears.
				Manager.BusyNotify.CloseProgressForm();
			}
			if (errorLayers.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				foreach (var ex in errorLayers)
				{
					sb.Append("\r\n");
					sb.Append(ex.Item1.Description);
					sb.Append(": ");
					sb.Append(ex.Item2.Message);
				}
				MessageBox.Show("Failed: " + sb.ToString());
			}
			FireOnEnded();
		}

	}
}
