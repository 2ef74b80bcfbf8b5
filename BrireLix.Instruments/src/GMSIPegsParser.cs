using System;
using System.Windows.Forms;

namespace BrireLix.Instruments
{
    /// <summary>
    /// Registered so the format appears in the list, but both Parse and Format throw
    /// NotSupportedException, so callers must expect that.
    /// </summary>
    public class GMSIPegsParser : IInstrumentDataParser
    {
        public GMSIPegsParser()
        {
        }

        #region IInstrumentDataParser Members

        public string Name
        {
            get { return "GMSI PEG-5 parser"; }
        }

        public string Description
        {
            get { return "Parser for GMSI PEG-#"; }
        }

        public string FileFilter
        {
            get { return "Trimble Geomatics (*.dc)|*.dc"; }
        }

        public MeasurementSet Parse(string data, bool fromComms)
        {
            // Every call throws, whatever the input.
            throw new NotSupportedException();
        }

        public string Format(MeasurementSet set)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region IInstrumentDataParser Members


        /// <summary>
        /// No options; the setter discards anything assigned.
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
            // Null means no configuration control is shown for this parser.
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
