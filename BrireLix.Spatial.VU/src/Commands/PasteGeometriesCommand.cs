/*
 * Parses clipboard text into geometries and adds them all at their stored coordinates in one step,
 * with an undo text giving the count, then refreshes the scenes. A parse exception shows a message
 * and still reaches the final FireOnEnded, so the command ends in every case.
 */
using BrireLix.Spatial;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
	public class PasteGeometriesCommand : DrawCommandBase
	{
		public PasteGeometriesCommand() { }

        public override string Name => "GeometryPaste_aspx";

        protected override void OnStartup()
        { 
			var xml = Clipboard.GetText();
			try 
			{ 
				var geometries = Geometry.ManyFromString(xml);
				if (geometries.Count == 0)
				{ 
					MessageBox.Show(Strings.NoGeometriesInClipboard_aspx);
					// An empty clipboard ends the command here.
					FireOnEnded();
					return;
				}
                AddNewGeometries(geometries, Strings.PastedText_aspx + geometries.Count.ToString() + Strings.PasteGeometriesText2_aspx);
                Manager.RefreshScenes();
            }
			catch (Exception ex)
			{
				MessageBox.Show(Strings.ErrorPastingGeometries_aspx + ex.Message);
			}
            FireOnEnded();
		}
	}
}
