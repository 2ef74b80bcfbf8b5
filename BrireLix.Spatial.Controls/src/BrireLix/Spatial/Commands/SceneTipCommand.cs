/*
 * Shows a record's scene tip over the map when the mouse rests on a feature. OnStartup sets the
 * timer delay from the manager and hooks the Tick event, and mouse moves start the timer. Each
 * tick finds the hooked geometry under the cursor and takes the first one whose tag is a DataRow
 * on a layer with a non-empty scene tip. It then fills the shared tip form with that layer and
 * record and places the form at the cursor. When no such record is under the cursor, the tip is
 * hidden.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Commands
{
    public class SceneTipCommand : CommandHandlerBase
	{
		/// <summary>
		/// The 2000 ms default holds only until OnStartup copies the manager's TipDelay.
		/// </summary>
		private Timer tmrTip=new Timer { Interval= 2000 };
		private bool _ShowSceneTips;
		/// <summary>
		/// Created lazily through tipForm, so every use goes through that getter.
		/// </summary>
		private frmTip _tipForm;

		/// <summary>
		/// Gets or sets the delay in miilliseconds between moving the mouse and showing a scene tip
		/// </summary>
		public int SceneTipShowDelay
		{
			get =>tmrTip.Interval;
			set =>tmrTip.Interval = value;
		}

		/// <summary>
		/// Gets or stes whether scene tips should be shown for layer with ShowSceneTips set to true
		/// </summary>
		public bool ShowSceneTips
		{
			get =>_ShowSceneTips;
			set
			{
				_ShowSceneTips = value;
				// Turning tips off hides any tip on screen and stops the timer from ticking.
				if (!_ShowSceneTips && tipForm.Visible) tipForm.Hide();
				tmrTip.Enabled = _ShowSceneTips;
			}
		}
		private frmTip tipForm
		{
			get
			{
				if (_tipForm == null) _tipForm = new frmTip();
				return _tipForm;
			}
		}

        public override string Name
        {
            get
            {
				return "SceneTips";
            }
        }

        protected override void OnStartup()
		{
			// The manager's delay replaces the field's default, and the timer runs only if tips
			// are already on.
			tmrTip.Interval = base.Manager.TipDelay;
			tmrTip.Enabled = _ShowSceneTips;
			tmrTip.Tick += tmrTip_Tick;
		}
		
		private void tmrTip_Tick(object sender, EventArgs e)
		{
			if (!_ShowSceneTips) return;

			var point = Control.MousePosition;
			// A null Manager makes the expression null, and the ?? false then skips the whole
			// tick.
			if (!Manager?.ActiveScene.IsDisposed ?? false)
			{
				// Bounds are converted to screen coordinates because MousePosition is in screen
				// coordinates.
				if (Manager.ActiveScene.RectangleToScreen(Manager.ActiveScene.ClientRectangle).Contains(point))
				{
                    var hl = new HookList();
                    Manager.ActiveScene.Hook(hl);
					foreach (var hd in hl)
					{
						if (hd.Geometry.Tag is System.Data.DataRow dr)
						{
							var layer = hd.Tag as Layer;
							if (layer.ShowSceneTip && layer.SceneTip != "")
							{
								// The tip is refilled and moved only when it is hidden or the
								// cursor has left it, so the mouse can move onto a visible tip
								// without it jumping.
								if (!tipForm.Visible || (tipForm.Visible && !tipForm.Bounds.Contains(point)))
								{
									tipForm.FieldSource = layer;
									tipForm.ActiveRecord = dr.Table.Rows.IndexOf(dr);
									tipForm.RTF = layer.SceneTip;
									// Set to false and then true, so the last assignment is a
									// change of value whatever the form held before.
									tipForm.ViewMergedData = false;
									tipForm.ViewMergedData = true;
									// The tip's bottom-left corner is placed at the cursor: a
									// cursor at (500, 300) and a tip 120 high give a top-left of
									// (500, 180).
									tipForm.Location = new System.Drawing.Point(point.X, point.Y - tipForm.Height);
									if (!tipForm.Visible) tipForm.Show(Manager.ActiveScene);
								}
								// Only the first matching hook in list order is shown, and later
								// hooks are ignored.
								return;
							}
						}
					}
					// Reached when no hooked record has a tip, so leaving a feature hides the tip.
					if (tipForm.Visible) tipForm.Hide();
				}
				else if (tipForm.Visible && !tipForm.Bounds.Contains(point)) tipForm.Hide();
			}
		}

		protected override void OnMouseMove(object sender, MouseEventArgs e)
		{
			// Mouse movement restarts ticking after the timer has been stopped.
			if (_ShowSceneTips) tmrTip.Start();
		}

		protected override void OnCleanup()
		{
			// Any exception during cleanup is swallowed, and the timer is dropped so it cannot
			// tick again.
			try
			{

				if(_tipForm != null)
				{
					if (_tipForm.Visible) _tipForm.Hide();
					_tipForm.Dispose();
					_tipForm = null;
				}
				if (tmrTip != null)
				{
					tmrTip.Stop();
					tmrTip.Enabled = false;
					tmrTip.Tick -= tmrTip_Tick;
					tmrTip.Dispose();
					tmrTip = null;
				}
			}
			catch { }

		}

        public override void Cancel() { }

    }
}
