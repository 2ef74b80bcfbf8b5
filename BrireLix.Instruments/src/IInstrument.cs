using System.Windows.Forms;

namespace BrireLix.Instruments
{
    /// <summary>
    /// Interface for instruments.
    /// </summary>
    public interface IInstrument
    {
        /// <summary>
        /// The instrument name.
        /// </summary>
        string Name
        {
            // Name identifies the instrument to the user interface.
            get;
        }

        /// <summary>
        /// Requests that the instrument start downloading data.
        /// </summary>
        /// <returns>A <see cref="Control" /> object to display on the data screen.</returns>
        Control StartDownload();

        /// <summary>
        /// Requests that the instrument stop downloading.
        /// </summary>
        void CancelDownload();

        /// <summary>
        /// Gets or sets the instrument parameters.
        /// </summary>
        string Parameters
        {
            // Parameters are held as one string, so an instrument's whole configuration can be
            // saved and restored as text.
            get;
            set;
        }

        /// <summary>
        /// Called to retrieve a embedded settings user control.
        /// </summary>
        /// <returns>The control object.</returns>
        Control GetConfigUI();

        /// <summary>
        /// Called when a <see cref="Save"/> command is executed.
        /// </summary>
        /// <param name="configUI">A <see cref="Control"/> object containing the embedded settings.</param>
        void SaveConfigUI(object configUI);

        /// <summary>
        /// Called when complete entities have arrived.
        /// </summary>
        event Delegates.DataArrivedDelegate DataArrivedEvent;

        /// <summary>
        /// Indicates an error.
        /// </summary>
        event Delegates.ErrorDelegate ErrorEvent;
    }
}
