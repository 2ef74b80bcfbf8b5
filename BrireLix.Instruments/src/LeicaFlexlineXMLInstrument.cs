/*
 * Reuses the Leica Flexline download sequence with units format 2 and LandXMLParser, both matching
 * the base defaults, so only its shown name differs.
 */
using System.Windows.Forms;
using System.Timers;

namespace BrireLix.Instruments
{
	/// <summary>
	/// Leica instrument.
	/// </summary>
	public class LeicaFlexlineXMLInstrument : LeicaFlexlineInstrument
	{
		public LeicaFlexlineXMLInstrument()
		{
			this.FormatNumber = 2;
			this.ParserType = typeof(LandXMLParser);
		}

		#region IEtsInstrument Members

		public override string Name
		{
			get
			{
				return "Leica Flexline (XML/LandXML format)";
			}
		}

		#endregion


	}
}
