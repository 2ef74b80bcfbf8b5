/*
 * Round-trips a peg type's plot parameters through a modal dialog. The row's stored text is
 * deserialized, or a default object is used, and each field is copied into the form together with
 * the peg table's column names and the graphics layer names. On OK each field is copied back, the
 * object is serialized into the row, and the whole data set is written through the container's
 * DAL. Cancelling leaves both the row and the store untouched.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerDAL;

namespace BrireLix.Survey.MineModeller
{
    public static partial class IEditContainerFunctions
    {
        /// <summary>
        /// Opens the plot parameters dialog on a peg type's stored parameters (PegTypePlotPars), which the first commit
        /// calls and does not hold. OK writes them back to the row and stores the data; false when the dialog is cancelled.
        /// </summary>
        public static bool SetPegTypePlotPars(MineModellerData.PegTypeRow row, IEditContainer container)
        {
            // Null or empty stored text, and text that Deserialize turns into null, both fall back
            // to a fresh default object, so pars is never null below.
            var pars = string.IsNullOrEmpty(row.PegTypePlotPars) ? new PegPlotTypeParameters() : PegPlotTypeParameters.Deserialize(row.PegTypePlotPars) ?? new PegPlotTypeParameters();
            using (var frm = new frmPegTypePlotParameters())
            {
                // Offers every column of the Peg table, by name only, as a choice for the left and
                // right column lists.
                frm.AllColumns = container.Data.Peg.Columns.Cast<System.Data.DataColumn>().Select(c => new PegPlotTypeParameters.ColumnData { Name = c.ColumnName }).ToList();
                // Layer names are copied by index into a new list, so the dialog gets names, not
                // the layer objects themselves.
                var layers = new BindingList<string>();
                for (int i = 0; i < container.Graphics.Layers.Count; i++)
                    layers.Add(container.Graphics.Layers[i].Name);
                frm.SetLayers(layers);
                frm.LeftColumns = pars.LeftColumns;
                frm.RightColumns = pars.RightColumns;
                frm.SymbolSize = pars.SymbolSize;
                frm.NumCircles = pars.NumCircles;
                frm.LeftBorder = pars.LeftBorder;
                frm.RightBorder = pars.RightBorder;
                frm.PlotAtFloorElevation = pars.PlotAtFloorElevation;
                frm.Layer = pars.Layer;
                frm.LayerColour = pars.LayerColour;
                frm.DotThickness = pars.DotThickness;
                frm.CircleThickness = pars.CircleThickness;
                // Returning here still disposes the form through the using block, and nothing has
                // yet been written to pars, the row or the store.
                if (frm.ShowDialog() != DialogResult.OK)
                    return false;
                pars.LeftColumns = frm.LeftColumns;
                pars.RightColumns = frm.RightColumns;
                pars.SymbolSize = frm.SymbolSize;
                pars.NumCircles = frm.NumCircles;
                pars.LeftBorder = frm.LeftBorder;
                pars.RightBorder = frm.RightBorder;
                pars.PlotAtFloorElevation = frm.PlotAtFloorElevation;
                pars.Layer = frm.Layer;
                pars.LayerColour = frm.LayerColour;
                pars.DotThickness = frm.DotThickness;
                pars.CircleThickness = frm.CircleThickness;
            }
            // Runs after the form is disposed, which is safe because every value was already
            // copied into pars.
            row.PegTypePlotPars = pars.Serialize();
            container.GetDAL().Update(container.Data);
            return true;
        }
    }
}
