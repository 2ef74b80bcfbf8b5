/*
 * Saves pending database changes for every layer in the layer set, including descendants, that has
 * Data, a Loader and AutoLoad set. A progress form is shown for the whole loop. After each failed
 * save the user is asked whether to continue. All collected errors are listed together once the
 * progress form is closed. A failure is either an exception from Save or a non-null Loader.Error
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// 	A command handler for the "SaveAllLayersData" command.
    /// </summary>
    public class SaveAllLayersDataCommand : CommandHandlerBase
    {
        /// <summary>
        ///		Initializes a new instance of the <see cref = "SaveAllLayersDataCommand" /> class.
        /// </summary>
        public SaveAllLayersDataCommand() : base()
        {
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override string Name
        {
            get { return "Save All Layers' Database Changes"; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            var exceptions = new List<Tuple<Layer, Exception>>();

            try
            {
                Manager.BusyNotify.ShowProgressForm("Save changes to Database...", "Checking Layers...");

                foreach (var layer in Manager.LayerSet.ItemsPlusDescendents)
                {
                    // Layers without data, without a loader, or with AutoLoad off are skipped
                    // without any message.
                    if (layer.Data != null)
                        if (layer.Loader != null && layer.AutoLoad)
                        {
                            // The count before this layer's save tells afterwards whether this
                            // layer added an error, whichever of the two ways it failed.
                            int entryCount = exceptions.Count;

                            try
                            {
								Manager.BusyNotify.SetProgressDescription("Updating Layer " + layer.Description);

                                layer.Loader.Save(null, null, null);

                                if (layer.Loader.Error != null)
                                    exceptions.Add(new Tuple<Layer, Exception>(layer, layer.Loader.Error));

                            }
                            catch (Exception exc)
                            {
                                exceptions.Add(new Tuple<Layer, Exception>(layer, exc));
                            }

                            // Answering anything other than Yes stops the loop. The layers left
                            // unvisited are neither saved nor reported.
                            if (exceptions.Count != entryCount)
                            {
                                var lastEntry = exceptions.Last();

                                if (MessageBox.Show("The Layer '" + lastEntry.Item1.Description + "' could not be updated because " + lastEntry.Item2.Message + ". Do you wish to continue ?", "Layer Content Error", MessageBoxButtons.YesNo) != DialogResult.Yes)
                                    break;

                            }
                        }
                }
            }
            finally
            {
                // The progress form is closed in finally, so it does not stay open if anything in
                // the loop throws past the inner handler.
                Manager.BusyNotify.CloseProgressForm();
            }

            // The summary repeats every error, including ones the user already saw in a prompt.
            // For example, two failed layers on which the user chose to continue both appear here.
            if (exceptions.Count > 0)
            {
                var messageBuilder = new System.Text.StringBuilder();

                foreach (var eItem in exceptions)
                {
                    messageBuilder.Append("\r\nLayer:");
                    messageBuilder.Append(eItem.Item1.Description);
                    messageBuilder.Append("\r\nError:");
                    messageBuilder.Append(eItem.Item2.Message);
                }

                MessageBox.Show("The following errors occurred while saving Database updates." + messageBuilder.ToString());
            }

            FireOnEnded();
        }
    }
}
