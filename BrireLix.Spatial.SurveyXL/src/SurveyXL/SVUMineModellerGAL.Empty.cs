/*
 * Declares SVUMineModellerGAL as a public class implementing IGraphics, with an empty body.
 */
using BrireLix.Spatial.Graphics.GraphicObjects;
using BrireLix.Spatial.Presentation;
using BrireLix.Spatial.Simple3D;
using BrireLix.Spatial.VU;
using BrireLix.Spatial;
using BrireLix.Spatial.Graphics.GraphicObjects.AttributeItems;
using BrireLix.Survey.MineModellerGAL;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrireLix.Spatial.SurveyXL
{
    public class SVUMineModellerGAL : IGraphics
    {
    }
}
