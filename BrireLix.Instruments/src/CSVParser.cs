/*
 * Reads delimited text into a MeasurementSet and groups the measurement rows under station
 * records. The column-to-property mapping and the underlying CsvFile live in a CsvParameters
 * object, which Parse reopens on each call. The Parameters property saves and restores that
 * mapping as XML, together with the marker value that identifies station rows. The config UI
 * methods hand the parser to a settings control.
 */
using System;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace BrireLix.Instruments
{
    public class CSVParser : IInstrumentDataParser
    {
        /// <summary>
        /// Holds the column mapping and owns the CsvFile that Parse reads through.
        /// </summary>
        CsvParameters _CsvParameters = new CsvParameters(typeof(Measurement));
        /// <summary>
        /// PointCode value that marks a row as a station setup rather than a measurement. It is
        /// empty by default, so rows with an empty point code start stations.
        /// </summary>
        string _SetupStationValue = string.Empty;

        public CSVParser()
        {
        }
        public string Name
        {
            get { return "Generic CSV Data"; }
        }
        public string Description
        {
            get { return "Click the help button to open the readme.htm file for help on data formats and other notes."; }
        }
        public string FileFilter
        {
            get { return "*.txt|Delimited Data Files|*.*|All Files"; }
        }
        /// <summary>
        /// Reopens the shared CsvFile on an ASCII copy of data, so characters outside ASCII arrive
        /// as question marks. A station row starts a new StationMeasurements that carries its code,
        /// its name, and its reflector height as the instrument height. Every other row goes to the
        /// latest station, and an empty station is created first if measurements come before any
        /// station row.
        /// </summary>
        public MeasurementSet Parse(string data, bool fromComms)
        {
            CsvFile csv = _CsvParameters.CsvFile;
            csv.Close();
            csv.Open(new MemoryStream(Encoding.ASCII.GetBytes(data)), 512000);
            MeasurementSet set = new MeasurementSet();
            while (csv.Read() != null)
            {
                // Column indexes are resolved once the first row is read, when the table holds
                // this data's columns, with or without a header.
                if (csv.RecordNumber == 1)
                    _CsvParameters.Prepare(typeof(Measurement));
                Measurement measure = new Measurement();
                _CsvParameters.SetFromCsv(measure);
                if (measure.PointCode == _SetupStationValue)
                {
                    StationMeasurements station = new StationMeasurements();
                    station.StationCode = measure.PointCode;
                    station.StationName = measure.PointName;
                    station.InstrumentHeight = measure.ReflectorHeight;
                    set.Add(station);
                }
                else
                {
                    if (set.Count == 0)
                        set.Add(new StationMeasurements());
                    set[set.Count - 1].MeasureMents.Add(measure);
                }
            }
            return set;
        }

        /// <summary>
        /// Writing is not supported; this parser only reads.
        /// </summary>
        public string Format(MeasurementSet set)
        {
            throw new NotSupportedException();
        }
        public CsvParameters CsvParameters
        {
            get { return _CsvParameters; }
            set { _CsvParameters = value; }
        }
        public string SetupStationValue
        {
            get { return _SetupStationValue; }
            set { _SetupStationValue = value; }
        }
        /// <summary>
        /// Round-trips the settings as a CSVParser element that has a SetupStationValue attribute
        /// and a nested CsvParameters element.
        /// </summary>
        public string Parameters
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                XmlWriter xw = XmlWriter.Create(sb);
                xw.WriteStartElement("CSVParser");
                xw.WriteAttributeString("SetupStationValue", _SetupStationValue);
                _CsvParameters.ToXml(xw);
                xw.WriteEndElement();
                xw.Close();
                return sb.ToString();
            }
            set
            {
                // Empty text resets the mapping to one unmapped entry per Measurement property.
                // XML without a CsvParameters child keeps the previous mapping but still replaces
                // the station marker.
                if (value != string.Empty)
                {
                    XmlDocument xd = new XmlDocument();
                    // With no resolver, external references in the document are not fetched.
                    xd.XmlResolver = null;
                    xd.LoadXml(value);
                    _SetupStationValue = string.Empty;
                    string attributeValue = xd.DocumentElement.GetAttribute("SetupStationValue");
                    if (attributeValue != null)
                        _SetupStationValue = attributeValue;
                    XmlNode node = xd.DocumentElement.SelectSingleNode("CsvParameters");
                    if (node != null)
                    {
                        _CsvParameters.FromXml(node);
                        return;
                    }
                }
                else
                {
                    _CsvParameters.Initialize(typeof(Measurement));
                }
            }
        }

        /// <summary>
        /// Returns a settings control bound to this parser. SaveConfigUI and SetConfigUISampleData
        /// ignore any object that is not such a control.
        /// </summary>
        public Control GetConfigUI()
        {
            ucCsvSettings settings = new ucCsvSettings();
            settings.Parser = this;
            return settings;
        }
        public void SaveConfigUI(object configUI)
        {
            ucCsvSettings settings = configUI as ucCsvSettings;
            if (settings != null)
                settings.Save();
        }
        public void SetConfigUISampleData(object configUI, string data)
        {
            ucCsvSettings settings = configUI as ucCsvSettings;
            if (settings != null)
                settings.SetSampleData(data);
        }
    }
}
