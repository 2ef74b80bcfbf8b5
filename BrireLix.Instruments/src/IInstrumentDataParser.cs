using System.Windows.Forms;

namespace BrireLix.Instruments
{
    /// <summary>
    /// Interface for instrument data parsers, which are able to parse incoming entities, but cannot download.
    /// </summary>
    public interface IInstrumentDataParser
    {
        /// <summary>
        /// The instrument name.
        /// </summary>
        string Name
        {
            // Name identifies the parser to the user interface.
            get;
        }

        /// <summary>
        /// A description of this parser.
        /// </summary>
        string Description
        {
            // Description is meant to be shown to the user alongside the parser name.
            get;
        }

        /// <summary>
        /// The file extension associated with this instrument.
        /// </summary>
        string FileFilter
        {
            // FileFilter gives the file extension this parser handles, for choosing files in
            // dialogs.
            get;
        }

        /// <summary>
        /// Converts the data into a enumeration of data structures.
        /// </summary>
        /// <param name="data">The data to convert.</param>
        /// <param name="fromComms">If true, then the data is coming in over the communications port. Otherwise, it is being loaded from a file.</param>
        /// <returns>A data structure to being processed by the software.</returns>
        MeasurementSet Parse(string data, bool fromComms);

        /// <summary>
        /// Formats a set of measurements using this format, for saving to a file or the or the instrument.
        /// </summary>
        /// <param name="set">The measurement set to format.</param>
        /// <returns></returns>
        string Format(MeasurementSet set);

        /// <summary>
        /// Gets or sets the instrument parameters.
        /// </summary>
        string Parameters
        {
            // Parameters are held as a single string so the settings can be written to and read
            // from a file as text.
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
        /// Sets the sample data to display in the configuration area.
        /// </summary>
        /// <param name="configUI">A <see cref="Control"/> object containing the embedded configuration user interface.</param>
        /// <param name="data">The data to set.</param>
        void SetConfigUISampleData(object configUI, string data);
    }
}
