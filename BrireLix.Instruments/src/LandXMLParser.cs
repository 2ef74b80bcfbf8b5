using System;
using System.Xml;
using System.Linq;
using System.Globalization;

namespace BrireLix.Instruments
{
	/// <summary>
	/// Registered by InstrumentLoader through reflection under Name, so it must stay public with a
	/// parameterless constructor; Format is not supported and only Parse does work.
	/// </summary>
	public class LandXMLParser : IInstrumentDataParser
	{
		public LandXMLParser()
		{
		}

		#region IInstrumentDataParser Members

		public string Name
		{
			get
			{
				return "LAND XML Parser";
			}
		}

		public string Description
		{
			get
			{
				return "Standard LAND XML data parser.";
			}
		}

		// *raw* microSurvey data is "*.RAW", but that format requires a microsurvey library to read correctly
		public string FileFilter
		{
			get
			{
				return "Land XML data (*.xml)|*.xml";
			}
		}

		/// <summary>
		/// Returns one StationMeasurements per InstSetup found. Control elements are attached
		/// afterwards by matching targetSetupID against a station id, so a Control whose id matches
		/// no station is dropped.
		/// </summary>
		public MeasurementSet Parse(string data, bool fromComms)
		{
			MeasurementSet retSet = new MeasurementSet();

			//Remove GPP line prepending xml 
			int idx = data.IndexOf("<?xml");
			// Anything the comms link puts before the XML declaration would make LoadXml fail, so
			// everything up to "<?xml" is cut.
			if (idx >= 0) data = data.Substring(idx);

			// check for } lots at the end
			int fbidx = data.IndexOf('}', data.LastIndexOf('>') + 1);
			// This cuts only at a '}' after the last '>', so a '}' inside the XML body is kept.
			if (fbidx >= 0) data = data.Substring(0, fbidx);

			//Remove all EOF (Ctrl Z) chars that my occur due to buggy Leica handheld
			data = data.Replace('\u001A', ' ');

			XmlDocument xmldoc = new XmlDocument();
			// With the resolver set to null, external DTDs and entities in downloaded data are not
			// fetched.
			xmldoc.XmlResolver = null;
			xmldoc.LoadXml(data);


			XmlNamespaceManager ns = new XmlNamespaceManager(xmldoc.NameTable);
			ns.AddNamespace("ln", "http://www.landxml.org/schema/LandXML-1.2");

			// try all the LandXML versions we know until we get some observations
			var observations = xmldoc.SelectNodes("//ln:Survey/ln:Instrument/ln:InstSetup", ns);
			// AddNamespace on an existing prefix replaces its URI, so each retry queries the same
			// path under the next schema; once one matches, the later query still runs under that
			// same URI.
			if (observations.Count == 0) ns.AddNamespace("ln", "http://www.landxml.org/schema/LandXML-1.1");
			observations = xmldoc.SelectNodes("//ln:Survey/ln:Instrument/ln:InstSetup", ns);
			if (observations.Count == 0) ns.AddNamespace("ln", "http://microsurvey.com/registry/XLandXML/1.0");
			observations = xmldoc.SelectNodes("//ln:Survey/ln:Instrument/ln:InstSetup", ns);


			// look for PPM
			XmlNode ppmN = xmldoc.SelectSingleNode("//ln:CoordinateSystem/ln:Ellipsoid/ln:SemiMajorAxis[@scaleFactor]", ns);
			double? nppm = null;
			if (ppmN != null)
			{
				// The node selected here is the SemiMajorAxis element, and the value is
				// read from its "scaleFactor" attribute.
				nppm = XmlHelper.AttributeNullableDouble(ppmN, "scaleFactor", nppm);
			}

			foreach (XmlNode ndict in observations)
			{
				StationMeasurements currStation = new StationMeasurements();
				currStation.PPM = nppm;

				//Load instrument setup
				currStation.StationName = XmlHelper.Attribute(ndict, "stn", string.Empty);
				// The station is added before its fields are filled; the set holds the same
				// object, so later assignments still show up in the result.
				retSet.Add(currStation);
				currStation.InstrumentHeight = XmlHelper.AttributeDouble(ndict, "instHt", 0.0);
				currStation.Key = XmlHelper.Attribute(ndict, "id", string.Empty);

				//Load measurements
				foreach (XmlNode m in ndict.SelectNodes("ln:Backsight | ln:Survey", ns))
				{
				    // A shot whose targetSetupID equals this station's own id is skipped. Stations
				    // that have no id compare against the empty default, so any untagged shot is
				    // skipped as well.
				    if (XmlHelper.Attribute(m,"targetSetupID",string.Empty) != currStation.Key) LoadMeasurement(ns, currStation, m);
				}
			}

			foreach (XmlNode node in xmldoc.SelectNodes("//ln:Survey/ln:Instrument/ln:Control", ns))
			{
                // Control lookup relies on station Keys set above; with duplicate ids only the
                // first station receives the control.
                MeasurementSet measset = retSet;
				string idstr = XmlHelper.Attribute(node, "targetSetupID", String.Empty);
				StationMeasurements currset = measset.FirstOrDefault(x => x.Key == idstr);
				if (currset != null) LoadMeasurement(ns, currset, node);
			}

			return retSet;
		}

		static void LoadMeasurement(XmlNamespaceManager ns, StationMeasurements currStation, XmlNode m)
		{
			// The rod height is stored negated, so a rodHt of 1.5 becomes a ReflectorHeight of
			// -1.5. A missing attribute gives 0.
			Measurement meas = new Measurement
			{
				ReflectorHeight = -XmlHelper.AttributeDouble(m, "rodHt", 0),
				SD = XmlHelper.AttributeNullableDouble(m, "slopeDist", null),
				HA = XmlHelper.AttributeNullableDMS(m, "horizAngle", null),
				VA = XmlHelper.AttributeNullableDMS(m, "zenithAngle", null),
				HD = XmlHelper.AttributeNullableDouble(m, "horizDist", null),
				PointCode = XmlHelper.Attribute(m, "desc", string.Empty),
			};

			//Get point name + Easting Northing
			var psn = m.SelectSingleNode("ln:PointName", ns);
			if (psn != null) LoadMeasurement(meas, psn);

			//Add measurement to current station
			currStation.MeasureMents.Add(meas);

			//Now read Atm from the Instrument Setup
			var atm = m.SelectSingleNode("ln:Atmospheric", ns);
			// Only the first Atmospheric prism constant seen for a station is kept; later shots
			// cannot overwrite it.
			if (currStation.PrismConstant == null && atm != null)
			{
				currStation.PrismConstant = XmlHelper.AttributeNullableDouble(atm, "prismConstant", null);
			}
		}

		static void LoadMeasurement(Measurement meas, XmlNode psn)
		{
			meas.PointName = XmlHelper.Attribute(psn, "name", string.Empty);

			//remove the backsight character "@" - shouldn't really be there...
			int idx = meas.PointName.IndexOf('@');
			// Everything from the first '@' onward is dropped, so "P12@BS" becomes "P12".
			if (idx >= 0 && idx < meas.PointName.Length) meas.PointName = meas.PointName.Substring(0, idx);

			//Grab the EastingNorthing text node if it exists
			var txt = psn.InnerText;
			if (!string.IsNullOrEmpty(txt))
			{
				// The PointName text is split on spaces into X, Y and Z in that order. A missing
				// or unparsable token leaves that coordinate unchanged. double.TryParse uses the
				// invariant culture.
				var toks = txt.Split(" ".ToArray<char>(), StringSplitOptions.RemoveEmptyEntries);
				double tval;
				if (toks.Length > 0 && double.TryParse(toks[0], NumberStyles.Float, CultureInfo.InvariantCulture, out tval))
				{
					meas.X = tval;
				}
				if (toks.Length > 1 && double.TryParse(toks[1], NumberStyles.Float, CultureInfo.InvariantCulture, out tval))
				{
					meas.Y = tval;
				}
				if (toks.Length > 2 && double.TryParse(toks[2], NumberStyles.Float, CultureInfo.InvariantCulture, out tval))
				{
					meas.Z = tval;
				}
			}
		}


		public string Format(MeasurementSet set)
		{
			throw new NotSupportedException();
		}


		/// <summary>
		/// Set parameters of the parser
		/// </summary>
		/// <value>
		/// The parameters.
		/// </value>
		public string Parameters
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets the config U.
		/// </summary>
		/// <returns>
		/// The config U.
		/// </returns>
		public System.Windows.Forms.Control GetConfigUI()
		{
			return null;
		}

		/// <summary>
		/// Saves the config U.
		/// </summary>
		/// <param name='configUI'>
		/// Config U.
		/// </param>
		public void SaveConfigUI(object configUI)
		{
		}

		/// <summary>
		/// Sets the config U sample data.
		/// </summary>
		/// <param name='configUI'>
		/// Config U.
		/// </param>
		/// <param name='data'>
		/// Data.
		/// </param>
		public void SetConfigUISampleData(object configUI, string data)
		{

		}

		#endregion
	}
}
