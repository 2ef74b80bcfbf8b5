using System.Windows.Forms;

namespace BrireLix.Instruments
{
    /// <summary>
    /// Parser for the program's own format: parsing and formatting both go through MeasurementSet,
    /// so whatever ToString writes, FromString is expected to read back.
    /// </summary>
    public class DownloadParser : IInstrumentDataParser
    {
        public DownloadParser()
        {
        }

        #region IInstrumentDataParser Members

        public string Name
        {
            get { return "Download"; }
        }

        public string Description
        {
            get { return "Round-tripping parser for downloaded maps."; }
        }

        public string FileFilter
        {
            get { return "Downloaded Points|*.test"; }
        }

        /// <summary>
        /// fromComms is ignored; text from a file and text from a serial link are parsed the same
        /// way.
        /// </summary>
        public MeasurementSet Parse(string data, bool fromComms)
        {
            MeasurementSet result = new MeasurementSet();
            result.FromString(data);
            return result;

        }

        public string Format(MeasurementSet set)
        {
            return set.ToString();
        }
        #endregion

        #region IInstrumentDataParser Members


        /// <summary>
        /// This parser takes no options, so the value is always empty and anything assigned is
        /// discarded.
        /// </summary>
        public string Parameters
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// if the parser needs to get additional info in order to parse the file, 
        /// return a control here for asking the question.
        /// </summary>
        /// <returns></returns>
        public Control GetConfigUI()
        {
            // Returning null means no extra questions are asked before parsing.
            return null;
        }

        public void SaveConfigUI(object configUI)
        {
        }

        /// <summary>
        /// Give the UI control a chance to parse the sample data
        /// </summary>
        /// <param name="configUI"></param>
        /// <param name="data"></param>
        public void SetConfigUISampleData(object configUI, string data)
        {
        }

        #endregion
    }
}
