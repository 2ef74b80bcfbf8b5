/*
 * Reads clipboard text as a location bookmark and applies it to the focused scene's view. Missing
 * text, a null parse result or a parse exception each show a message instead, and the command ends
 * after startup in every case.
 */
using BrireLix.Spatial;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
	public class PasteBookmarkCommand : CommandHandlerBase
	{
		public PasteBookmarkCommand() { }

        public override string Name => "ViewPaste_aspx";

        protected override void OnStartup()
        { 
			var xml = Clipboard.GetText();
			if (xml != null)
			{ 
				try
				{ 
					var location = LocationBookmark.FromString(xml);
					if (location != null)
					{ 
                        Manager.FocusedScene.SetViewState(location);
					}
					else
					{
						MessageBox.Show(Strings.NoLocationsInClipboard_aspx);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(Strings.ErrorPastingLocationBookmarks_aspx + ex.Message);
				}
			}
			else
			{
				MessageBox.Show(Strings.NoDataInClipboard_aspx);
			}
			FireOnEnded();
		}
	}
}
