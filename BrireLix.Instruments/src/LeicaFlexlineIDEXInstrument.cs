/*
 * Reuses the Leica Flexline download sequence, changing only the requested units format, the
 * parser for received data and the shown name.
 */
using System.Windows.Forms;
using System.Timers;
namespace BrireLix.Instruments
{
    /// <summary>
    /// Leica instrument.
    /// </summary>
    public class LeicaFlexlineIDEXInstrument : LeicaFlexlineInstrument
    {
        public LeicaFlexlineIDEXInstrument()
        {
            // Sent in SET /Par/UNITS_FORMAT, replacing the base default of 2.
            this.FormatNumber = 1;
            this.ParserType = typeof(IDEXParser);
        }

        #region IEtsInstrument Members

        public override string Name
        {
            get
            {
                return "Leica Flexline (IDEX format)";
            }
        }

        #endregion


    }
}
