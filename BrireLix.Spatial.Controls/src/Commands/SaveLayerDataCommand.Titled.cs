using System;
using System.Windows.Forms;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// 	A command handler for the "SaveLayerData" command.
    /// </summary>
    public class SaveLayerDataCommand : CommandHandlerBase
    {
        /// <summary>
        ///		Initializes a new instance of the <see cref = "SaveLayerDataCommand" /> class.
        /// </summary>
        public SaveLayerDataCommand() : base()
        {
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override string Name
        {
            get { return "Save Layer Database Changes"; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {
            Layer curLayer = Manager.CurrentLayer;

            // These early returns skip FireOnEnded, unlike the path below.
            if (curLayer == null) return;

            if (curLayer.Data == null) return;

            if (curLayer.Loader != null && curLayer.AutoLoad)
                try
                {
                    Manager.BusyNotify.ShowProgressForm("Save changes to Database...", "Updating Layer " + curLayer.Description);

                    curLayer.Loader.Save(null, null, null);

                    // A loader error is rethrown so it takes the same message path as an exception
                    // thrown by Save.
                    if (curLayer.Loader.Error != null)
                        throw curLayer.Loader.Error;

                } catch(Exception ex)
                {
                    MessageBox.Show("Failed to save updates made to database.\r\n" + ex.Message);
                } finally
                {
                    Manager.BusyNotify.CloseProgressForm();
                }

            FireOnEnded();
        }
    }
}
