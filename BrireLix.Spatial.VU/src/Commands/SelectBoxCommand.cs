/*
 * Box selection over the rectangle that ProcessBoxCommand lets the user drag. The constructor's
 * nullable flag sets the mode and picks the cursor: true replaces the selection, null adds to it,
 * false removes from it. Process builds a thin 3D box from the drag along the view axes and depth.
 * It then walks each visible, selectable layer in every scene and sets Highlighted on each
 * geometry the box meets, and Escape can stop the walk. The command itself ends through the base
 * class's mouse-up handling.
 */
using BrireLix.Spatial;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
	public class SelectBoxCommand : ProcessBoxCommand
	{
		private bool? _select;

		public SelectBoxCommand(bool? select)
		{
			_select = select;
			// Field initializers run before this body, so the three cursors exist when GetCursor
			// reads them here.
			Cursor = GetCursor();
		}

		private Cursor GetCursor()
		{
			if (_select == null)
			{
				return _selectAllCursor;
			}
			if ((bool)_select)
			{
				return _selectCursor;
			}
			return _selectNoneCursor;
		}

		private Cursor _selectCursor = new Cursor(typeof(SelectBoxCommand), "SelectBox.cur");
		private Cursor _selectAllCursor = new Cursor(typeof(SelectBoxCommand), "SelectNoneBox.cur");
		private Cursor _selectNoneCursor = new Cursor(typeof(SelectBoxCommand), "SelectAllBox.cur");

		public override string Name => "SelectBox_aspx";

		public override void Process(SPoint3D p1, SPoint3D p2)
        {
			var manager = Manager;
			if (manager == null)
			{
				FireOnEnded();
				return;
			}

			try 
            { 
                manager.Cursor = Cursors.WaitCursor;
				// The end corner is read again from the current mouse location instead of being
				// taken from p2.
				p2 = manager.MouseWorldLocation();

				var viewVector = p2 - p1;
				// A zero-length drag only refreshes the scenes and ends.
				if (viewVector.Length() == 0)
				{
					manager.RefreshScenes();
					FireOnEnded();
					return;
				}

                var depth = Math.Max(manager.ActiveScene.ViewDepth, .02);
				// dx and dy keep only the drag's parts along the view X and Y axes; a drag of (3,
				// 4, 0) with view axes (1, 0, 0) and (0, 1, 0) gives (3, 0, 0) and (0, 4, 0). The
				// box starts 0.01 in front of p1 along ViewZVector and extends at least 0.02 along
				// it.
				var dx = manager.ActiveScene.ViewXVector * viewVector.Dot(manager.ActiveScene.ViewXVector);
				var dy = manager.ActiveScene.ViewYVector * viewVector.Dot(manager.ActiveScene.ViewYVector);
				var dz = manager.ActiveScene.ViewZVector * depth;

				var selectBox = new Box3D(p1 - manager.ActiveScene.ViewZVector * .01, dx, dy, dz);

                // Only replace mode clears the existing highlights first; add mode keeps them.
                if (_select == true)
                {
                    foreach (var geometry in manager.HighlightedGeometries())
                    {
                        geometry.Highlighted = false;
                    }
                }

                manager.EscapeKeyCancelRequested = false;
                var n = 0;
                // highlight is the state to set: true for replace and add, false for remove.
                var highlight = _select == true || _select == null;
                var changed = new HashSet<Layer>();
                foreach (var layer in manager.LayerSet.ItemsPlusDescendents)
                {
                    foreach (var scene in manager.SceneList)
                    {
                        // Escape is checked per scene and per layer, so one seen in the geometry
                        // loop stops the whole walk at the next check.
                        if (manager.EscapeKeyCancelRequested)
                        {
                            break;
                        }
                        if (layer.ActuallyVisible(scene.SceneSettings) && layer.Selectable)
                        {
                            var geometries = layer.DisplayedGeometries[scene.SceneSettings];
                            if (geometries != null)
                            {
                                foreach (var geometry in geometries)
                                {
                                    // Geometries already in the target state are skipped and not
                                    // counted, so n counts only candidates toward the DoEvents
                                    // pump every 1000.
                                    if (geometry != null && geometry.Visible && geometry.Selectable && geometry.Highlighted != highlight)
                                    {
                                        n++;
                                        if ((n % 1000) == 0)
                                        {
                                            Application.DoEvents();

                                            if (manager == null)
                                            {
                                                break;
                                            }
                                            else if (manager.EscapeKeyCancelRequested)
                                            {
                                                break;
                                            }
                                        }

                                        selectBox.SRID = geometry.SRID;
                                        try
                                        {
                                            // Only an Intersects result of 1 counts, and
                                            // geometries whose test throws are skipped.
                                            // LastSelected ends as the last geometry highlighted
                                            // in walk order.
                                            if (selectBox.Intersects(geometry) == 1)
                                            {
                                                changed.Add(layer);
                                                geometry.Highlighted = highlight;
                                                if (highlight)
                                                {
                                                    manager.LastSelected = geometry;
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                    }
                    if (manager.EscapeKeyCancelRequested)
                    {
                        break;
                    }
                }
                // The refresh and the highlight-changed event run even after Escape, so a partial
                // selection is shown and reported.
                manager.RefreshScenes();
                manager.FireHighlightedChanged();
            }
            finally 
            { 
                // The cursor goes back to the default even if the walk throws.
                manager.Cursor = Cursors.Default;
            }
		}
	}
}
