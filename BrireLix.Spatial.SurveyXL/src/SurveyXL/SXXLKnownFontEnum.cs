using System.Collections;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Linq;

namespace BrireLix.Spatial.SurveyXL
{
    /// <summary>
    /// The fonts SurveyXL's viewer knows for text elements (SVUMineModellerGAL.CustomFonts): the viewer draws text in the
    /// machine's installed font families, by name, as SVUGraphicElement.FontFamily sets them.
    /// </summary>
    public class SXXLKnownFontEnum : IEnumerable<string>
    {
        public IEnumerator<string> GetEnumerator()
        {
            using (var fonts = new InstalledFontCollection())
            {
                return fonts.Families.Select(f => f.Name).ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
