/*
 * Shows the cursor's world position in five forms, one per tab, and lets the user lock fields so
 * that points snap to typed values. Manager events call UpdateValues, which copies the cursor
 * location into the unlocked fields of the selected tab. Lock changes and tab switches call
 * UpdateSnapFilter, which gives the manager the Snap method for the selected tab, or null when
 * none of that tab's fields is locked. The field controls are the shared state: their Locked flags
 * and values feed both the refresh and the snap methods. UpdateSnapFilter writes to Manager
 * directly, so Manager is expected to be set before locks or tabs change.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.ToolbarForm;
using DevExpress.XtraTab;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
	public class frmPrecisionDraw : ToolbarForm
	{
		/// <summary>
		/// Source of the cursor location, the base location, the active scene and the SnapFilter.
		/// It is changed only through Manager, so its event handlers stay matched to the instance
		/// held here.
		/// </summary>
		private SceneManager manager;

		private IContainer components;

		private Label lblAbsX;

		private ucLockableNumEdit numAbsX;

		private ucLockableNumEdit numAbsY;

		private Label lblAbsY;

		private ucLockableNumEdit numAbsZ;

		private Label lblAbsZ;

		private ucLockableNumEdit numRelZ;

		private ucLockableNumEdit numRelY;

		private Label lblRelX;

		private Label lblRelY;

		private ucLockableNumEdit numRelX;

		private Label lblRelZ;

		private ucLockableNumEdit numPolarDistance;

		private ucLockableNumEdit numPolarDip;

		private Label lblPolarBearing;

		private Label lblPolarDip;

		private Label lblPolarDistance;

		private ucLockableNumEdit numPolarBearing;

		private ucLockableNumEdit numRelPolarDistance;

		private ucLockableNumEdit numRelPolarDip;

		private Label lblRelPolarBearing;

		private Label lblRelPolarDip;

		private Label lblRelPolarDistance;

		private ucLockableNumEdit numRelPolarBearing;

		private ToolbarFormControl toolbarFormControl;

		private ToolbarFormManager toolbarFormManager;

		private BarDockControl barDockControlTop;

		private BarDockControl barDockControlBottom;

		private BarDockControl barDockControlLeft;

		private BarDockControl barDockControlRight;

		private XtraTabControl tabControl;

		private XtraTabPage tabAbsolute;

		private XtraTabPage tabRelative;

		private XtraTabPage tabPolar;

		private XtraTabPage tabRelativePolar;

		private XtraTabPage tabPlane;

		private Label lblPlaneZ;

		private ucLockableNumEdit numPlaneY;

		private Label lblPlaneY;

		private ucLockableNumEdit numPlaneX;

		private Label lblPlaneX;

		private ucLockableNumEdit numPlaneDip;

		private Label lblPlaneDip;

		private ucLockableNumEdit numPlaneBearing;

		private Label lblPlaneBearing;

		private ucLockableNumEdit numPlaneZ;

		private BarButtonItem btnPlaneFromView;

		private TableLayoutPanel tlpPlane;

		private TableLayoutPanel tlpAbsolute;

		private TableLayoutPanel tlpRelative;

		private TableLayoutPanel tlpPolar;

		private TableLayoutPanel tlpRelativePolar;

		private string coordinateFormat = "N2";

		public string CoordinateFormat
		{
			get
			{
				return coordinateFormat;
			}
			set
			{
				coordinateFormat = value;
			}
		}

		public SceneManager Manager
		{
			get
			{
				return manager;
			}
			set
			{
				// Handlers are detached from the old manager before the new one is set, so events
				// are never handled twice or kept after a swap. Values are refreshed right away so
				// the fields match the new manager.
				if ((object)manager != null)
				{
					manager.MouseMove -= new EventHandler<MouseEventArgs>(Manager_MouseMove);
					manager.BaseWorldLocationChanged -= new EventHandler(Manager_BaseWorldLocationChanged);
				}
				manager = value;
				UpdateValues();
				if ((object)manager != null)
				{
					manager.MouseMove += new EventHandler<MouseEventArgs>(Manager_MouseMove);
					manager.BaseWorldLocationChanged += new EventHandler(Manager_BaseWorldLocationChanged);
				}
			}
		}

		public frmPrecisionDraw()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Every mouse move refreshes the fields of the selected tab. The snap filter is left as it
		/// is, since moving the cursor changes no lock.
		/// </summary>
		private void Manager_MouseMove(object e, MouseEventArgs g)
		{
			UpdateValues();
		}

		/// <summary>
		/// A new base location changes every relative value, so both the fields and the filter are
		/// rebuilt.
		/// </summary>
		private void Manager_BaseWorldLocationChanged(object e, EventArgs g)
		{
			UpdateValues();
			UpdateSnapFilter();
		}

		/// <summary>
		/// Locked fields keep the value the user typed, so the snap filter reads that value rather
		/// than the cursor's.
		/// </summary>
		private void SetValueIfUnlocked(ucLockableNumEdit e, double g)
		{
			if (!e.Locked)
			{
				e.Value = g;
			}
		}

		/// <summary>
		/// Only the visible tab is refreshed; switching tabs calls this again, so hidden tabs may
		/// show stale values until then.
		/// </summary>
		private void UpdateValues()
		{
			if ((object)manager != null)
			{
				SPoint3D e = manager.MouseWorldLocation();
				// Branches run by the selected tab. The plane tab has none, so its fields change
				// only by typing or through btnPlaneFromView.
				if ((object)tabControl.SelectedTabPage == (object)tabAbsolute)
				{
					// Example: with the cursor at (3, 4, 5) and only numAbsY locked, X shows 3, Z
					// shows 5 and Y keeps its typed value.
					SetValueIfUnlocked(numAbsX, e.X);
					SetValueIfUnlocked(numAbsY, e.Y);
					SetValueIfUnlocked(numAbsZ, e.Z);
				}
				else if ((object)tabControl.SelectedTabPage == (object)tabRelative)
				{
					SPoint3D? baseWorldLocation = manager.BaseWorldLocation;
					// Without a base location the relative fields keep their previous values.
					if (baseWorldLocation.HasValue)
					{
						// Each field is cursor minus base: cursor X 10 and base X 4 give 6.
						SetValueIfUnlocked(numRelX, e.X - baseWorldLocation.Value.X);
						SetValueIfUnlocked(numRelY, e.Y - baseWorldLocation.Value.Y);
						SetValueIfUnlocked(numRelZ, e.Z - baseWorldLocation.Value.Z);
					}
				}
				else if ((object)tabControl.SelectedTabPage == (object)tabPolar)
				{
					// This tab measures from the world origin, so distance here is the cursor's
					// own length, not its distance from the base.
					SetValueIfUnlocked(numPolarBearing, e.BearingDegrees());
					SetValueIfUnlocked(numPolarDip, e.DipDegrees());
					SetValueIfUnlocked(numPolarDistance, e.Length());
				}
				else if ((object)tabControl.SelectedTabPage == (object)tabRelativePolar)
				{
					SPoint3D? baseWorldLocation = manager.BaseWorldLocation;
					if (baseWorldLocation.HasValue)
					{
						// Example: cursor (10, 5, 2) and base (4, 1, 2) give offset (6, 4, 0),
						// from which bearing, dip and distance are read.
						SPoint3D offset = e - baseWorldLocation.Value;
						// This tab shows BearingDegrees, the same angle SnapRelativePolar uses to
						// rebuild the point.
						SetValueIfUnlocked(numRelPolarBearing, offset.BearingDegrees());
						SetValueIfUnlocked(numRelPolarDip, offset.DipDegrees());
						SetValueIfUnlocked(numRelPolarDistance, offset.Length());
					}
				}
			}
		}

		/// <summary>
		/// Installs at most one snap method, chosen by the selected tab. Locks on a hidden tab
		/// therefore stop applying once the tab changes, except between the relative-polar and
		/// plane tabs. For each tab the filter is null when none of its lockable fields is locked.
		/// </summary>
		private void UpdateSnapFilter()
		{
			// The tab icons are cleared first, so they only mark the other tab's locks that are
			// still in force after this call.
			tabRelativePolar.ImageOptions.Image = null;
			tabPlane.ImageOptions.Image = null;
			if ((object)tabControl.SelectedTabPage == (object)tabAbsolute)
			{
				// Any single lock is enough: with only numAbsZ locked, SnapAbsolute is installed
				// and replaces only Z.
				if (!numAbsX.Locked && !numAbsY.Locked && !numAbsZ.Locked)
				{
					manager.SnapFilter = null;
				}
				else
				{
					manager.SnapFilter = SnapAbsolute;
				}
			}
			else if ((object)tabControl.SelectedTabPage == (object)tabRelative)
			{
				if (!numRelX.Locked && !numRelY.Locked && !numRelZ.Locked)
				{
					manager.SnapFilter = null;
				}
				else
				{
					manager.SnapFilter = SnapRelative;
				}
			}
			else if ((object)tabControl.SelectedTabPage == (object)tabPolar)
			{
				if (!numPolarBearing.Locked && !numPolarDip.Locked && !numPolarDistance.Locked)
				{
					manager.SnapFilter = null;
				}
				else
				{
					manager.SnapFilter = SnapPolar;
				}
			}
			else if ((object)tabControl.SelectedTabPage == (object)tabRelativePolar || (object)tabControl.SelectedTabPage == (object)tabPlane)
			{
				// The relative-polar and plane tabs share one snap filter, so locks on either tab
				// stay active while the other tab is shown.
				if (!numRelPolarBearing.Locked && !numRelPolarDip.Locked && !numRelPolarDistance.Locked && !numPlaneZ.Locked)
				{
					manager.SnapFilter = null;
					return;
				}
				// The icon is placed on the tab that is not shown, as a sign that its locks still
				// affect snapping.
				if ((object)tabControl.SelectedTabPage == (object)tabPlane)
				{
					// Example: on the plane tab with numRelPolarDip locked, the relative-polar tab
					// gets the icon and SnapRelativePolarOrPlane is installed.
					if (numRelPolarBearing.Locked || numRelPolarDip.Locked || numRelPolarDistance.Locked)
					{
						tabRelativePolar.ImageOptions.Image = ImageResources.GetBitmap112();
					}
				}
				else if ((object)tabControl.SelectedTabPage == (object)tabRelativePolar && numPlaneZ.Locked)
				{
					tabPlane.ImageOptions.Image = ImageResources.GetBitmap112();
				}
				// Reached when at least one of the four locks is on. The combined method then
				// decides which of its two steps run.
				manager.SnapFilter = SnapRelativePolarOrPlane;
			}
		}

		/// <summary>
		/// The caller must check that BaseWorldLocation has a value, because Value is read here
		/// without a check. Unlocked parts keep the cursor's own bearing, dip or length from the
		/// base.
		/// </summary>
		private SPoint3D SnapRelativePolar(SPoint3D e)
		{
			SPoint3D val = manager.BaseWorldLocation.Value;
			SPoint3D offset = e - val;
			// Bearing, dip and distance start from the cursor's offset. With only distance locked
			// at 10, the point keeps the cursor's bearing and dip from the base and is placed 10
			// from it.
			double bearing = offset.BearingDegrees();
			double dip = offset.DipDegrees();
			double distance = offset.Length();
			if (numRelPolarBearing.Locked)
			{
				bearing = numRelPolarBearing.Value;
			}
			if (numRelPolarDip.Locked)
			{
				dip = numRelPolarDip.Value;
			}
			if (numRelPolarDistance.Locked)
			{
				distance = numRelPolarDistance.Value;
			}
			e = val + SPoint3D.FromBearingDipDegrees(bearing, dip, distance);
			return e;
		}

		/// <summary>
		/// Moves the point along the view direction until it meets the plane given by bearing, dip
		/// and the X, Y, Z fields. The scalar is t = ((P - e)·n) / (v·n); for n = (0,0,1), v =
		/// (0,0,-1), P.Z = 5 and e.Z = 2, t = -3 and e becomes Z = 5.
		/// </summary>
		private SPoint3D SnapToPlane(SPoint3D e)
		{
			// The plane passes through (numPlaneX, numPlaneY, numPlaneZ), and its normal is built
			// from numPlaneBearing and numPlaneDip at length 1.
			SPoint3D viewZVector = manager.ActiveScene.ViewZVector;
			SPoint3D val = SPoint3D.FromBearingDipDegrees(numPlaneBearing.Value, numPlaneDip.Value, 1d);
			double viewDotNormal = viewZVector.Dot(val);
			// When the view runs nearly parallel to the plane, the dot product is close to zero
			// and dividing by it would throw the point far away, so the point is returned
			// unchanged.
			if (Math.Abs(viewDotNormal) > Parameters.TheParameters.TOLERANCE3D)
			{
				double t = (new SPoint3D(numPlaneX.Value, numPlaneY.Value, numPlaneZ.Value) - e).Dot(val) / viewDotNormal;
				// The move follows the view direction rather than the shortest path to the plane.
				e += viewZVector * t;
			}
			return e;
		}

		/// <summary>
		/// Enter moves focus to the next field instead of running the form's default button.
		/// Returning false passes the key on.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Return || keyData == Keys.Return)
			{
				ProcessTabKey(forward: true);
				return false;
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Each of the 13 fields with a visible lock subscribes here in InitializeComponent, so any
		/// lock toggle rebuilds the filter at once.
		/// </summary>
		private void NumEdit_LockedChanged(object e, EventArgs g)
		{
			UpdateSnapFilter();
		}

		/// <summary>
		/// Closing by the user only hides the form, so the same instance and its locks are kept for
		/// the next show.
		/// </summary>
		private void frmPrecisionDraw_FormClosing(object e, FormClosingEventArgs g)
		{
			// Other close reasons, such as the application exiting or Windows shutting down, let
			// the close go ahead.
			if (g.CloseReason == CloseReason.UserClosing)
			{
				g.Cancel = true;
				Hide();
			}
		}

		/// <summary>
		/// Switching tabs swaps in the snap method for the new tab. It also fills that tab's
		/// unlocked fields, which UpdateValues skipped while the tab was hidden.
		/// </summary>
		private void tabControl_SelectedPageChanged(object e, TabPageChangedEventArgs g)
		{
			UpdateValues();
			UpdateSnapFilter();
		}

		/// <summary>
		/// The plane tab is selected first; its page-change handler then refreshes before the
		/// fields are filled. The plane faces the view through the scene centre, and the final call
		/// applies any Z lock that is already on.
		/// </summary>
		private void btnPlaneFromView_ItemClick(object e, ItemClickEventArgs g)
		{
			tabControl.SelectedTabPage = tabPlane;
			SPoint3D viewZVector = manager.ActiveScene.ViewZVector;
			SPoint3D center = manager.ActiveScene.Center;
			numPlaneBearing.Value = viewZVector.BearingDegrees();
			numPlaneDip.Value = viewZVector.DipDegrees();
			numPlaneX.Value = center.X;
			numPlaneY.Value = center.Y;
			numPlaneZ.Value = center.Z;
			UpdateSnapFilter();
		}

		/// <summary>
		/// KeyPreview lets these letters toggle locks from any focused control: X/Y/Z on the
		/// Cartesian tabs, D for distance, E for bearing, P for dip on the polar tabs. The plane
		/// tab has no keys.
		/// </summary>
		private void frmPrecisionDraw_KeyPress(object e, KeyPressEventArgs g)
		{
			// Only the selected tab's fields are toggled, so the same letter locks X on the
			// absolute tab and on the relative tab separately.
			if ((object)tabControl.SelectedTabPage == (object)tabAbsolute)
			{
				switch (g.KeyChar)
				{
				case 'X':
				case 'x':
					numAbsX.Locked = !numAbsX.Locked;
					break;
				case 'Y':
				case 'y':
					numAbsY.Locked = !numAbsY.Locked;
					break;
				case 'Z':
				case 'z':
					numAbsZ.Locked = !numAbsZ.Locked;
					break;
				}
			}
			else if ((object)tabControl.SelectedTabPage == (object)tabRelative)
			{
				switch (g.KeyChar)
				{
				case 'X':
				case 'x':
					numRelX.Locked = !numRelX.Locked;
					break;
				case 'Y':
				case 'y':
					numRelY.Locked = !numRelY.Locked;
					break;
				case 'Z':
				case 'z':
					numRelZ.Locked = !numRelZ.Locked;
					break;
				}
			}
			else if ((object)tabControl.SelectedTabPage == (object)tabPolar)
			{
				switch (g.KeyChar)
				{
				case 'D':
				case 'd':
					numPolarDistance.Locked = !numPolarDistance.Locked;
					break;
				case 'E':
				case 'e':
					numPolarBearing.Locked = !numPolarBearing.Locked;
					break;
				case 'P':
				case 'p':
					numPolarDip.Locked = !numPolarDip.Locked;
					break;
				}
			}
			else
			{
				if (!((object)tabControl.SelectedTabPage == (object)tabRelativePolar))
				{
					return;
				}
				switch (g.KeyChar)
				{
				case 'D':
				case 'd':
					numRelPolarDistance.Locked = !numRelPolarDistance.Locked;
					break;
				case 'E':
				case 'e':
					numRelPolarBearing.Locked = !numRelPolarBearing.Locked;
					break;
				case 'P':
				case 'p':
					numRelPolarDip.Locked = !numRelPolarDip.Locked;
					break;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// components owns toolbarFormManager, which was created with it in
			// InitializeComponent.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds five tabs, each a one-row TableLayoutPanel of label and field pairs, and wires
		/// the LockedChanged, page-change, button, closing and key handlers. Field ranges are set
		/// here: coordinates ±1e12, plane X and Y ±1e7, dips ±90, polar bearings ±360, distances
		/// from 0. Only numPlaneZ shows a lock on the plane tab. KeyPreview is turned on so the
		/// form's KeyPress handler sees keys typed into any field.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmPrecisionDraw));
			SuperToolTip superToolTip1 = new SuperToolTip();
			ToolTipTitleItem toolTipTitleItem1 = new ToolTipTitleItem();
			ToolTipItem toolTipItem1 = new ToolTipItem();
			SuperToolTip superToolTip2 = new SuperToolTip();
			ToolTipTitleItem toolTipTitleItem2 = new ToolTipTitleItem();
			ToolTipItem toolTipItem2 = new ToolTipItem();
			SuperToolTip superToolTip3 = new SuperToolTip();
			ToolTipTitleItem toolTipTitleItem3 = new ToolTipTitleItem();
			ToolTipItem toolTipItem3 = new ToolTipItem();
			SuperToolTip superToolTip4 = new SuperToolTip();
			ToolTipTitleItem toolTipTitleItem4 = new ToolTipTitleItem();
			ToolTipItem toolTipItem4 = new ToolTipItem();
			SuperToolTip superToolTip5 = new SuperToolTip();
			ToolTipTitleItem toolTipTitleItem5 = new ToolTipTitleItem();
			ToolTipItem toolTipItem5 = new ToolTipItem();
			SuperToolTip superToolTip6 = new SuperToolTip();
			ToolTipTitleItem toolTipTitleItem6 = new ToolTipTitleItem();
			ToolTipItem toolTipItem6 = new ToolTipItem();
			lblAbsX = new Label();
			lblAbsY = new Label();
			lblAbsZ = new Label();
			numAbsZ = new ucLockableNumEdit();
			numAbsY = new ucLockableNumEdit();
			numAbsX = new ucLockableNumEdit();
			numRelZ = new ucLockableNumEdit();
			numRelY = new ucLockableNumEdit();
			lblRelX = new Label();
			lblRelY = new Label();
			lblRelZ = new Label();
			numRelX = new ucLockableNumEdit();
			numPolarDistance = new ucLockableNumEdit();
			numPolarDip = new ucLockableNumEdit();
			lblPolarBearing = new Label();
			lblPolarDip = new Label();
			lblPolarDistance = new Label();
			numPolarBearing = new ucLockableNumEdit();
			numRelPolarDistance = new ucLockableNumEdit();
			numRelPolarDip = new ucLockableNumEdit();
			lblRelPolarBearing = new Label();
			lblRelPolarDip = new Label();
			lblRelPolarDistance = new Label();
			numRelPolarBearing = new ucLockableNumEdit();
			toolbarFormControl = new ToolbarFormControl();
			toolbarFormManager = new ToolbarFormManager(components);
			barDockControlTop = new BarDockControl();
			barDockControlBottom = new BarDockControl();
			barDockControlLeft = new BarDockControl();
			barDockControlRight = new BarDockControl();
			btnPlaneFromView = new BarButtonItem();
			tabControl = new XtraTabControl();
			tabAbsolute = new XtraTabPage();
			tlpAbsolute = new TableLayoutPanel();
			tabRelative = new XtraTabPage();
			tlpRelative = new TableLayoutPanel();
			tabPolar = new XtraTabPage();
			tlpPolar = new TableLayoutPanel();
			tabRelativePolar = new XtraTabPage();
			tlpRelativePolar = new TableLayoutPanel();
			tabPlane = new XtraTabPage();
			tlpPlane = new TableLayoutPanel();
			numPlaneZ = new ucLockableNumEdit();
			lblPlaneBearing = new Label();
			lblPlaneZ = new Label();
			numPlaneBearing = new ucLockableNumEdit();
			numPlaneY = new ucLockableNumEdit();
			lblPlaneDip = new Label();
			lblPlaneY = new Label();
			numPlaneDip = new ucLockableNumEdit();
			numPlaneX = new ucLockableNumEdit();
			lblPlaneX = new Label();
			((ISupportInitialize)toolbarFormControl).BeginInit();
			((ISupportInitialize)toolbarFormManager).BeginInit();
			((ISupportInitialize)tabControl).BeginInit();
			tabControl.SuspendLayout();
			tabAbsolute.SuspendLayout();
			tlpAbsolute.SuspendLayout();
			tabRelative.SuspendLayout();
			tlpRelative.SuspendLayout();
			tabPolar.SuspendLayout();
			tlpPolar.SuspendLayout();
			tabRelativePolar.SuspendLayout();
			tlpRelativePolar.SuspendLayout();
			tabPlane.SuspendLayout();
			tlpPlane.SuspendLayout();
			SuspendLayout();
			lblAbsX.AutoSize = true;
			lblAbsX.Location = new Point(3, 0);
			lblAbsX.Name = StringTable.alp(-136087639);
			lblAbsX.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblAbsX.Size = new Size(17, 18);
			lblAbsX.TabIndex = 0;
			lblAbsX.Text = StringTable.alp(-136087630);
			lblAbsX.TextAlign = ContentAlignment.MiddleLeft;
			lblAbsY.AutoSize = true;
			lblAbsY.Location = new Point(205, 0);
			lblAbsY.Name = StringTable.alp(-136127094);
			lblAbsY.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblAbsY.Size = new Size(17, 18);
			lblAbsY.TabIndex = 2;
			lblAbsY.Text = StringTable.alp(-136087611);
			lblAbsY.TextAlign = ContentAlignment.MiddleLeft;
			lblAbsZ.AutoSize = true;
			lblAbsZ.Location = new Point(407, 0);
			lblAbsZ.Name = StringTable.alp(-136087604);
			lblAbsZ.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblAbsZ.Size = new Size(17, 18);
			lblAbsZ.TabIndex = 4;
			lblAbsZ.Text = StringTable.alp(-136087599);
			lblAbsZ.TextAlign = ContentAlignment.MiddleLeft;
			numAbsZ.DecimalPlaces = 2;
			numAbsZ.Increment = 1d;
			numAbsZ.Location = new Point(430, 3);
			numAbsZ.LockVisible = true;
			numAbsZ.Maximum = 1e+12;
			numAbsZ.Minimum = -1e+12;
			numAbsZ.Name = StringTable.alp(-136087592);
			numAbsZ.Size = new Size(173, 24);
			numAbsZ.TabIndex = 5;
			numAbsZ.Value = 0d;
			numAbsZ.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			numAbsY.DecimalPlaces = 2;
			numAbsY.Increment = 1d;
			numAbsY.Location = new Point(228, 3);
			numAbsY.LockVisible = true;
			numAbsY.Maximum = 1e+12;
			numAbsY.Minimum = -1e+12;
			numAbsY.Name = StringTable.alp(-136087571);
			numAbsY.Size = new Size(171, 24);
			numAbsY.TabIndex = 3;
			numAbsY.Value = 0d;
			numAbsY.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			numAbsX.DecimalPlaces = 2;
			numAbsX.Increment = 1d;
			numAbsX.Location = new Point(26, 3);
			numAbsX.LockVisible = true;
			numAbsX.Maximum = 1e+12;
			numAbsX.Minimum = -1e+12;
			numAbsX.Name = StringTable.alp(-136087562);
			numAbsX.Size = new Size(171, 24);
			numAbsX.TabIndex = 1;
			numAbsX.Value = 0d;
			numAbsX.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			numRelZ.DecimalPlaces = 2;
			numRelZ.Increment = 1d;
			numRelZ.Location = new Point(437, 3);
			numRelZ.LockVisible = true;
			numRelZ.Maximum = 1e+12;
			numRelZ.Minimum = -1e+12;
			numRelZ.Name = StringTable.alp(-136087557);
			numRelZ.Size = new Size(166, 23);
			numRelZ.TabIndex = 11;
			numRelZ.Value = 0d;
			numRelZ.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			numRelY.DecimalPlaces = 2;
			numRelY.Increment = 1d;
			numRelY.Location = new Point(235, 3);
			numRelY.LockVisible = true;
			numRelY.Maximum = 1e+12;
			numRelY.Minimum = -1e+12;
			numRelY.Name = StringTable.alp(-136088049);
			numRelY.Size = new Size(164, 23);
			numRelY.TabIndex = 9;
			numRelY.Value = 0d;
			numRelY.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			lblRelX.AutoSize = true;
			lblRelX.Location = new Point(3, 0);
			lblRelX.Name = StringTable.alp(-136127604);
			lblRelX.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblRelX.Size = new Size(24, 18);
			lblRelX.TabIndex = 6;
			lblRelX.Text = StringTable.alp(-136088045);
			lblRelY.AutoSize = true;
			lblRelY.Location = new Point(205, 0);
			lblRelY.Name = StringTable.alp(-136127580);
			lblRelY.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblRelY.Size = new Size(24, 18);
			lblRelY.TabIndex = 8;
			lblRelY.Text = StringTable.alp(-136088027);
			lblRelZ.AutoSize = true;
			lblRelZ.Location = new Point(407, 0);
			lblRelZ.Name = StringTable.alp(-136127556);
			lblRelZ.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblRelZ.Size = new Size(24, 18);
			lblRelZ.TabIndex = 10;
			lblRelZ.Text = StringTable.alp(-136088017);
			numRelX.DecimalPlaces = 2;
			numRelX.Increment = 1d;
			numRelX.Location = new Point(33, 3);
			numRelX.LockVisible = true;
			numRelX.Maximum = 1e+12;
			numRelX.Minimum = -1e+12;
			numRelX.Name = StringTable.alp(-136088015);
			numRelX.Size = new Size(164, 23);
			numRelX.TabIndex = 7;
			numRelX.Value = 0d;
			numRelX.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			numPolarDistance.DecimalPlaces = 2;
			numPolarDistance.Increment = 1d;
			numPolarDistance.Location = new Point(454, 3);
			numPolarDistance.LockVisible = true;
			numPolarDistance.Maximum = 1e+12;
			numPolarDistance.Minimum = 0d;
			numPolarDistance.Name = StringTable.alp(-136087995);
			numPolarDistance.Size = new Size(147, 25);
			numPolarDistance.TabIndex = 17;
			numPolarDistance.Value = 0d;
			numPolarDistance.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			numPolarDip.DecimalPlaces = 2;
			numPolarDip.Increment = 1d;
			numPolarDip.Location = new Point(242, 3);
			numPolarDip.LockVisible = true;
			numPolarDip.Maximum = 90d;
			numPolarDip.Minimum = -90d;
			numPolarDip.Name = StringTable.alp(-136087977);
			numPolarDip.Size = new Size(146, 24);
			numPolarDip.TabIndex = 15;
			numPolarDip.Value = 0d;
			numPolarDip.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			lblPolarBearing.AutoSize = true;
			lblPolarBearing.Location = new Point(3, 0);
			lblPolarBearing.Name = StringTable.alp(-136127532);
			lblPolarBearing.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblPolarBearing.Size = new Size(47, 18);
			lblPolarBearing.TabIndex = 12;
			lblPolarBearing.Text = StringTable.alp(-136087974);
			lblPolarDip.AutoSize = true;
			lblPolarDip.Location = new Point(210, 0);
			lblPolarDip.Name = StringTable.alp(-136127508);
			lblPolarDip.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblPolarDip.Size = new Size(26, 18);
			lblPolarDip.TabIndex = 14;
			lblPolarDip.Text = StringTable.alp(-136071995);
			lblPolarDistance.AutoSize = true;
			lblPolarDistance.Location = new Point(396, 0);
			lblPolarDistance.Name = StringTable.alp(-136127996);
			lblPolarDistance.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblPolarDistance.Size = new Size(52, 18);
			lblPolarDistance.TabIndex = 16;
			lblPolarDistance.Text = StringTable.alp(-136085039);
			numPolarBearing.DecimalPlaces = 2;
			numPolarBearing.Increment = 1d;
			numPolarBearing.Location = new Point(56, 3);
			numPolarBearing.LockVisible = true;
			numPolarBearing.Maximum = 360d;
			numPolarBearing.Minimum = -360d;
			numPolarBearing.Name = StringTable.alp(-136087957);
			numPolarBearing.Size = new Size(146, 25);
			numPolarBearing.TabIndex = 13;
			numPolarBearing.Value = 0d;
			numPolarBearing.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			numRelPolarDistance.DecimalPlaces = 2;
			numRelPolarDistance.Increment = 1d;
			numRelPolarDistance.Location = new Point(454, 3);
			numRelPolarDistance.LockVisible = true;
			numRelPolarDistance.Maximum = 1e+12;
			numRelPolarDistance.Minimum = 0d;
			numRelPolarDistance.Name = StringTable.alp(-136087942);
			numRelPolarDistance.Size = new Size(147, 24);
			numRelPolarDistance.TabIndex = 23;
			numRelPolarDistance.Value = 0d;
			numRelPolarDistance.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			numRelPolarDip.DecimalPlaces = 2;
			numRelPolarDip.Increment = 1d;
			numRelPolarDip.Location = new Point(242, 3);
			numRelPolarDip.LockVisible = true;
			numRelPolarDip.Maximum = 90d;
			numRelPolarDip.Minimum = -90d;
			numRelPolarDip.Name = StringTable.alp(-136087919);
			numRelPolarDip.Size = new Size(146, 24);
			numRelPolarDip.TabIndex = 21;
			numRelPolarDip.Value = 0d;
			numRelPolarDip.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			lblRelPolarBearing.AutoSize = true;
			lblRelPolarBearing.Location = new Point(3, 0);
			lblRelPolarBearing.Name = StringTable.alp(-136127972);
			lblRelPolarBearing.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblRelPolarBearing.Size = new Size(47, 18);
			lblRelPolarBearing.TabIndex = 18;
			lblRelPolarBearing.Text = StringTable.alp(-136087974);
			lblRelPolarDip.AutoSize = true;
			lblRelPolarDip.Location = new Point(210, 0);
			lblRelPolarDip.Name = StringTable.alp(-136127948);
			lblRelPolarDip.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblRelPolarDip.Size = new Size(26, 18);
			lblRelPolarDip.TabIndex = 20;
			lblRelPolarDip.Text = StringTable.alp(-136071995);
			lblRelPolarDistance.AutoSize = true;
			lblRelPolarDistance.Location = new Point(396, 0);
			lblRelPolarDistance.Name = StringTable.alp(-136127868);
			lblRelPolarDistance.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblRelPolarDistance.Size = new Size(52, 18);
			lblRelPolarDistance.TabIndex = 22;
			lblRelPolarDistance.Text = StringTable.alp(-136085039);
			numRelPolarBearing.DecimalPlaces = 2;
			numRelPolarBearing.Increment = 1d;
			numRelPolarBearing.Location = new Point(56, 3);
			numRelPolarBearing.LockVisible = true;
			numRelPolarBearing.Maximum = 360d;
			numRelPolarBearing.Minimum = -360d;
			numRelPolarBearing.Name = StringTable.alp(-136087903);
			numRelPolarBearing.Size = new Size(146, 24);
			numRelPolarBearing.TabIndex = 19;
			numRelPolarBearing.Value = 0d;
			numRelPolarBearing.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			toolbarFormControl.Location = new Point(0, 0);
			toolbarFormControl.Manager = toolbarFormManager;
			toolbarFormControl.Name = StringTable.alp(-136125418);
			toolbarFormControl.Size = new Size(608, 31);
			toolbarFormControl.TabIndex = 7;
			toolbarFormControl.TabStop = false;
			toolbarFormControl.TitleItemLinks.Add(btnPlaneFromView);
			toolbarFormControl.ToolbarForm = this;
			toolbarFormManager.DockControls.Add(barDockControlTop);
			toolbarFormManager.DockControls.Add(barDockControlBottom);
			toolbarFormManager.DockControls.Add(barDockControlLeft);
			toolbarFormManager.DockControls.Add(barDockControlRight);
			toolbarFormManager.Form = this;
			toolbarFormManager.Items.AddRange(new BarItem[] { btnPlaneFromView });
			toolbarFormManager.MaxItemId = 1;
			barDockControlTop.CausesValidation = false;
			barDockControlTop.Dock = DockStyle.Top;
			barDockControlTop.Location = new Point(0, 31);
			barDockControlTop.Manager = toolbarFormManager;
			barDockControlTop.Size = new Size(608, 0);
			barDockControlBottom.CausesValidation = false;
			barDockControlBottom.Dock = DockStyle.Bottom;
			barDockControlBottom.Location = new Point(0, 82);
			barDockControlBottom.Manager = toolbarFormManager;
			barDockControlBottom.Size = new Size(608, 0);
			barDockControlLeft.CausesValidation = false;
			barDockControlLeft.Dock = DockStyle.Left;
			barDockControlLeft.Location = new Point(0, 31);
			barDockControlLeft.Manager = toolbarFormManager;
			barDockControlLeft.Size = new Size(0, 51);
			barDockControlRight.CausesValidation = false;
			barDockControlRight.Dock = DockStyle.Right;
			barDockControlRight.Location = new Point(608, 31);
			barDockControlRight.Manager = toolbarFormManager;
			barDockControlRight.Size = new Size(0, 51);
			btnPlaneFromView.Caption = StringTable.alp(-136087875);
			btnPlaneFromView.Id = 0;
			btnPlaneFromView.ImageOptions.Image = (Image)resources.GetObject(StringTable.alp(-136087862));
			btnPlaneFromView.ImageOptions.LargeImage = (Image)resources.GetObject(StringTable.alp(-136088316));
			btnPlaneFromView.Name = StringTable.alp(-136088259);
			btnPlaneFromView.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			toolTipTitleItem1.Text = StringTable.alp(-136087875);
			toolTipItem1.LeftIndent = 6;
			toolTipItem1.Text = StringTable.alp(-136088238);
			superToolTip1.Items.Add(toolTipTitleItem1);
			superToolTip1.Items.Add(toolTipItem1);
			btnPlaneFromView.SuperTip = superToolTip1;
			btnPlaneFromView.ItemClick += new ItemClickEventHandler(btnPlaneFromView_ItemClick);
			tabControl.Dock = DockStyle.Fill;
			tabControl.HeaderOrientation = TabOrientation.Horizontal;
			tabControl.Location = new Point(0, 31);
			tabControl.Name = StringTable.alp(-136131551);
			tabControl.SelectedTabPage = tabAbsolute;
			tabControl.ShowTabHeader = DefaultBoolean.True;
			tabControl.Size = new Size(608, 51);
			tabControl.TabIndex = 16;
			tabControl.TabPages.AddRange(new XtraTabPage[] { tabAbsolute, tabRelative, tabPolar, tabRelativePolar, tabPlane });
			tabControl.SelectedPageChanged += new TabPageChangedEventHandler(tabControl_SelectedPageChanged);
			tabAbsolute.Controls.Add(tlpAbsolute);
			tabAbsolute.Name = StringTable.alp(-136088177);
			tabAbsolute.Size = new Size(606, 26);
			toolTipTitleItem2.Text = StringTable.alp(-136088168);
			toolTipItem2.LeftIndent = 6;
			toolTipItem2.Text = StringTable.alp(-136088150);
			superToolTip2.Items.Add(toolTipTitleItem2);
			superToolTip2.Items.Add(toolTipItem2);
			tabAbsolute.SuperTip = superToolTip2;
			tabAbsolute.Text = StringTable.alp(-136088168);
			tlpAbsolute.ColumnCount = 6;
			tlpAbsolute.ColumnStyles.Add(new ColumnStyle());
			tlpAbsolute.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
			tlpAbsolute.ColumnStyles.Add(new ColumnStyle());
			tlpAbsolute.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
			tlpAbsolute.ColumnStyles.Add(new ColumnStyle());
			tlpAbsolute.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
			tlpAbsolute.Controls.Add(numAbsZ, 5, 0);
			tlpAbsolute.Controls.Add(lblAbsX, 0, 0);
			tlpAbsolute.Controls.Add(lblAbsZ, 4, 0);
			tlpAbsolute.Controls.Add(numAbsX, 1, 0);
			tlpAbsolute.Controls.Add(numAbsY, 3, 0);
			tlpAbsolute.Controls.Add(lblAbsY, 2, 0);
			tlpAbsolute.Dock = DockStyle.Top;
			tlpAbsolute.Location = new Point(0, 0);
			tlpAbsolute.Name = StringTable.alp(-136088118);
			tlpAbsolute.RowCount = 1;
			tlpAbsolute.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tlpAbsolute.Size = new Size(606, 31);
			tlpAbsolute.TabIndex = 8;
			tabRelative.Controls.Add(tlpRelative);
			tabRelative.Name = StringTable.alp(-136088094);
			tabRelative.Size = new Size(606, 26);
			toolTipTitleItem3.Text = StringTable.alp(-136088072);
			toolTipItem3.LeftIndent = 6;
			toolTipItem3.Text = StringTable.alp(-136088547);
			superToolTip3.Items.Add(toolTipTitleItem3);
			superToolTip3.Items.Add(toolTipItem3);
			tabRelative.SuperTip = superToolTip3;
			tabRelative.Text = StringTable.alp(-136088072);
			tlpRelative.ColumnCount = 6;
			tlpRelative.ColumnStyles.Add(new ColumnStyle());
			tlpRelative.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
			tlpRelative.ColumnStyles.Add(new ColumnStyle());
			tlpRelative.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
			tlpRelative.ColumnStyles.Add(new ColumnStyle());
			tlpRelative.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
			tlpRelative.Controls.Add(numRelZ, 5, 0);
			tlpRelative.Controls.Add(lblRelX, 0, 0);
			tlpRelative.Controls.Add(lblRelZ, 4, 0);
			tlpRelative.Controls.Add(numRelX, 1, 0);
			tlpRelative.Controls.Add(numRelY, 3, 0);
			tlpRelative.Controls.Add(lblRelY, 2, 0);
			tlpRelative.Dock = DockStyle.Top;
			tlpRelative.Location = new Point(0, 0);
			tlpRelative.Name = StringTable.alp(-136088492);
			tlpRelative.RowCount = 1;
			tlpRelative.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tlpRelative.Size = new Size(606, 29);
			tlpRelative.TabIndex = 13;
			tabPolar.Controls.Add(tlpPolar);
			tabPolar.Name = StringTable.alp(-136088468);
			tabPolar.Size = new Size(606, 26);
			toolTipTitleItem4.Text = StringTable.alp(-136088453);
			toolTipItem4.LeftIndent = 6;
			toolTipItem4.Text = StringTable.alp(-136088440);
			superToolTip4.Items.Add(toolTipTitleItem4);
			superToolTip4.Items.Add(toolTipItem4);
			tabPolar.SuperTip = superToolTip4;
			tabPolar.Text = StringTable.alp(-136088453);
			tlpPolar.ColumnCount = 6;
			tlpPolar.ColumnStyles.Add(new ColumnStyle());
			tlpPolar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
			tlpPolar.ColumnStyles.Add(new ColumnStyle());
			tlpPolar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
			tlpPolar.ColumnStyles.Add(new ColumnStyle());
			tlpPolar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
			tlpPolar.Controls.Add(numPolarDistance, 5, 0);
			tlpPolar.Controls.Add(lblPolarBearing, 0, 0);
			tlpPolar.Controls.Add(lblPolarDistance, 4, 0);
			tlpPolar.Controls.Add(numPolarBearing, 1, 0);
			tlpPolar.Controls.Add(numPolarDip, 3, 0);
			tlpPolar.Controls.Add(lblPolarDip, 2, 0);
			tlpPolar.Dock = DockStyle.Top;
			tlpPolar.Location = new Point(0, 0);
			tlpPolar.Name = StringTable.alp(-136088396);
			tlpPolar.RowCount = 1;
			tlpPolar.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tlpPolar.Size = new Size(606, 31);
			tlpPolar.TabIndex = 19;
			tabRelativePolar.Controls.Add(tlpRelativePolar);
			tabRelativePolar.Name = StringTable.alp(-136088372);
			tabRelativePolar.Size = new Size(606, 26);
			toolTipTitleItem5.Text = StringTable.alp(-136088348);
			toolTipItem5.LeftIndent = 6;
			toolTipItem5.Text = StringTable.alp(-136088324);
			superToolTip5.Items.Add(toolTipTitleItem5);
			superToolTip5.Items.Add(toolTipItem5);
			tabRelativePolar.SuperTip = superToolTip5;
			tabRelativePolar.Text = StringTable.alp(-136088348);
			tlpRelativePolar.ColumnCount = 6;
			tlpRelativePolar.ColumnStyles.Add(new ColumnStyle());
			tlpRelativePolar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
			tlpRelativePolar.ColumnStyles.Add(new ColumnStyle());
			tlpRelativePolar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
			tlpRelativePolar.ColumnStyles.Add(new ColumnStyle());
			tlpRelativePolar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
			tlpRelativePolar.Controls.Add(numRelPolarDistance, 5, 0);
			tlpRelativePolar.Controls.Add(lblRelPolarBearing, 0, 0);
			tlpRelativePolar.Controls.Add(lblRelPolarDistance, 4, 0);
			tlpRelativePolar.Controls.Add(numRelPolarBearing, 1, 0);
			tlpRelativePolar.Controls.Add(numRelPolarDip, 3, 0);
			tlpRelativePolar.Controls.Add(lblRelPolarDip, 2, 0);
			tlpRelativePolar.Dock = DockStyle.Top;
			tlpRelativePolar.Location = new Point(0, 0);
			tlpRelativePolar.Name = StringTable.alp(-136088797);
			tlpRelativePolar.RowCount = 1;
			tlpRelativePolar.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tlpRelativePolar.Size = new Size(606, 30);
			tlpRelativePolar.TabIndex = 25;
			tabPlane.Controls.Add(tlpPlane);
			tabPlane.Name = StringTable.alp(-136088773);
			tabPlane.Size = new Size(606, 26);
			toolTipTitleItem6.Text = StringTable.alp(-136088747);
			toolTipItem6.LeftIndent = 6;
			toolTipItem6.Text = StringTable.alp(-136088743);
			superToolTip6.Items.Add(toolTipTitleItem6);
			superToolTip6.Items.Add(toolTipItem6);
			tabPlane.SuperTip = superToolTip6;
			tabPlane.Text = StringTable.alp(-136088747);
			tlpPlane.ColumnCount = 10;
			tlpPlane.ColumnStyles.Add(new ColumnStyle());
			tlpPlane.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
			tlpPlane.ColumnStyles.Add(new ColumnStyle());
			tlpPlane.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
			tlpPlane.ColumnStyles.Add(new ColumnStyle());
			tlpPlane.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
			tlpPlane.ColumnStyles.Add(new ColumnStyle());
			tlpPlane.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
			tlpPlane.ColumnStyles.Add(new ColumnStyle());
			tlpPlane.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
			tlpPlane.Controls.Add(numPlaneZ, 9, 0);
			tlpPlane.Controls.Add(lblPlaneBearing, 0, 0);
			tlpPlane.Controls.Add(lblPlaneZ, 8, 0);
			tlpPlane.Controls.Add(numPlaneBearing, 1, 0);
			tlpPlane.Controls.Add(numPlaneY, 7, 0);
			tlpPlane.Controls.Add(lblPlaneDip, 2, 0);
			tlpPlane.Controls.Add(lblPlaneY, 6, 0);
			tlpPlane.Controls.Add(numPlaneDip, 3, 0);
			tlpPlane.Controls.Add(numPlaneX, 5, 0);
			tlpPlane.Controls.Add(lblPlaneX, 4, 0);
			tlpPlane.Dock = DockStyle.Top;
			tlpPlane.Location = new Point(0, 0);
			tlpPlane.Name = StringTable.alp(-136146395);
			tlpPlane.RowCount = 1;
			tlpPlane.RowStyles.Add(new RowStyle());
			tlpPlane.Size = new Size(606, 29);
			tlpPlane.TabIndex = 9;
			numPlaneZ.DecimalPlaces = 2;
			numPlaneZ.Increment = 1d;
			numPlaneZ.Location = new Point(517, 3);
			numPlaneZ.LockVisible = true;
			numPlaneZ.Maximum = 1e+12;
			numPlaneZ.Minimum = -1e+12;
			numPlaneZ.Name = StringTable.alp(-136088705);
			numPlaneZ.Size = new Size(86, 29);
			numPlaneZ.TabIndex = 9;
			numPlaneZ.Value = 0d;
			numPlaneZ.LockedChanged += new EventHandler(NumEdit_LockedChanged);
			lblPlaneBearing.AutoSize = true;
			lblPlaneBearing.Location = new Point(3, 0);
			lblPlaneBearing.Name = StringTable.alp(-136127828);
			lblPlaneBearing.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblPlaneBearing.Size = new Size(47, 18);
			lblPlaneBearing.TabIndex = 0;
			lblPlaneBearing.Text = StringTable.alp(-136087974);
			lblPlaneBearing.TextAlign = ContentAlignment.MiddleLeft;
			lblPlaneZ.AutoSize = true;
			lblPlaneZ.Location = new Point(494, 0);
			lblPlaneZ.Name = StringTable.alp(-136074679);
			lblPlaneZ.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblPlaneZ.Size = new Size(17, 18);
			lblPlaneZ.TabIndex = 8;
			lblPlaneZ.Text = StringTable.alp(-136087599);
			lblPlaneZ.TextAlign = ContentAlignment.MiddleLeft;
			numPlaneBearing.DecimalPlaces = 2;
			numPlaneBearing.Increment = 1d;
			numPlaneBearing.Location = new Point(56, 3);
			numPlaneBearing.LockVisible = false;
			numPlaneBearing.Maximum = 360d;
			numPlaneBearing.Minimum = -1e+12;
			numPlaneBearing.Name = StringTable.alp(-136088689);
			numPlaneBearing.Size = new Size(83, 29);
			numPlaneBearing.TabIndex = 1;
			numPlaneBearing.Value = 0d;
			numPlaneY.DecimalPlaces = 2;
			numPlaneY.Increment = 1d;
			numPlaneY.Location = new Point(404, 3);
			numPlaneY.LockVisible = false;
			numPlaneY.Maximum = 1e+07;
			numPlaneY.Minimum = -1e+07;
			numPlaneY.Name = StringTable.alp(-136088667);
			numPlaneY.Size = new Size(83, 29);
			numPlaneY.TabIndex = 7;
			numPlaneY.Value = 0d;
			lblPlaneDip.AutoSize = true;
			lblPlaneDip.Location = new Point(146, 0);
			lblPlaneDip.Name = StringTable.alp(-136127788);
			lblPlaneDip.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblPlaneDip.Size = new Size(26, 18);
			lblPlaneDip.TabIndex = 2;
			lblPlaneDip.Text = StringTable.alp(-136071995);
			lblPlaneDip.TextAlign = ContentAlignment.MiddleLeft;
			lblPlaneY.AutoSize = true;
			lblPlaneY.Location = new Point(381, 0);
			lblPlaneY.Name = StringTable.alp(-136074538);
			lblPlaneY.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblPlaneY.Size = new Size(17, 18);
			lblPlaneY.TabIndex = 6;
			lblPlaneY.Text = StringTable.alp(-136087611);
			lblPlaneY.TextAlign = ContentAlignment.MiddleLeft;
			numPlaneDip.DecimalPlaces = 2;
			numPlaneDip.Increment = 1d;
			numPlaneDip.Location = new Point(178, 3);
			numPlaneDip.LockVisible = false;
			numPlaneDip.Maximum = 90d;
			numPlaneDip.Minimum = -90d;
			numPlaneDip.Name = StringTable.alp(-136088651);
			numPlaneDip.Size = new Size(83, 29);
			numPlaneDip.TabIndex = 3;
			numPlaneDip.Value = 0d;
			numPlaneX.DecimalPlaces = 2;
			numPlaneX.Increment = 1d;
			numPlaneX.Location = new Point(291, 3);
			numPlaneX.LockVisible = false;
			numPlaneX.Maximum = 1e+07;
			numPlaneX.Minimum = -1e+07;
			numPlaneX.Name = StringTable.alp(-136088633);
			numPlaneX.Size = new Size(83, 29);
			numPlaneX.TabIndex = 5;
			numPlaneX.Value = 0d;
			lblPlaneX.AutoSize = true;
			lblPlaneX.Location = new Point(268, 0);
			lblPlaneX.Name = StringTable.alp(-136073983);
			lblPlaneX.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			lblPlaneX.Size = new Size(17, 18);
			lblPlaneX.TabIndex = 4;
			lblPlaneX.Text = StringTable.alp(-136087630);
			lblPlaneX.TextAlign = ContentAlignment.MiddleLeft;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(608, 82);
			base.Controls.Add(tabControl);
			base.Controls.Add(barDockControlLeft);
			base.Controls.Add(barDockControlRight);
			base.Controls.Add(barDockControlBottom);
			base.Controls.Add(barDockControlTop);
			base.Controls.Add(toolbarFormControl);
			base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			base.KeyPreview = true;
			base.Name = "frmPrecisionDraw";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.Manual;
			Text = "Coordinates";
			ToolbarFormControl = toolbarFormControl;
			FormClosing += new FormClosingEventHandler(frmPrecisionDraw_FormClosing);
			KeyPress += new KeyPressEventHandler(frmPrecisionDraw_KeyPress);
			((ISupportInitialize)toolbarFormControl).EndInit();
			((ISupportInitialize)toolbarFormManager).EndInit();
			((ISupportInitialize)tabControl).EndInit();
			tabControl.ResumeLayout(false);
			tabAbsolute.ResumeLayout(false);
			tlpAbsolute.ResumeLayout(false);
			tlpAbsolute.PerformLayout();
			tabRelative.ResumeLayout(false);
			tlpRelative.ResumeLayout(false);
			tlpRelative.PerformLayout();
			tabPolar.ResumeLayout(false);
			tlpPolar.ResumeLayout(false);
			tlpPolar.PerformLayout();
			tabRelativePolar.ResumeLayout(false);
			tlpRelativePolar.ResumeLayout(false);
			tlpRelativePolar.PerformLayout();
			tabPlane.ResumeLayout(false);
			tlpPlane.ResumeLayout(false);
			tlpPlane.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Each locked coordinate replaces the cursor's: with X locked at 12, cursor (3, 4, 5)
		/// becomes (12, 4, 5).
		/// </summary>
		private SPoint3D SnapAbsolute(SPoint3D e)
		{
			if (numAbsX.Locked)
			{
				e.X = numAbsX.Value;
			}
			if (numAbsY.Locked)
			{
				e.Y = numAbsY.Value;
			}
			if (numAbsZ.Locked)
			{
				e.Z = numAbsZ.Value;
			}
			return e;
		}

		/// <summary>
		/// With no base location the point is returned unchanged, even when values are locked.
		/// </summary>
		private SPoint3D SnapRelative(SPoint3D e)
		{
			if (manager.BaseWorldLocation.HasValue)
			{
				SPoint3D value = manager.BaseWorldLocation.Value;
				// Locked offsets are added to the base: base Z 2 with numRelZ locked at 3 gives Z
				// 5, whatever the cursor's Z.
				if (numRelX.Locked)
				{
					e.X = value.X + numRelX.Value;
				}
				if (numRelY.Locked)
				{
					e.Y = value.Y + numRelY.Value;
				}
				if (numRelZ.Locked)
				{
					e.Z = value.Z + numRelZ.Value;
				}
			}
			return e;
		}

		/// <summary>
		/// Polar values are taken from the world origin, not from the base location.
		/// </summary>
		private SPoint3D SnapPolar(SPoint3D e)
		{
			// Unlocked parts come from the cursor's own position seen from the origin, so locking
			// only dip keeps the cursor's bearing and distance.
			double bearing = e.BearingDegrees();
			double dip = e.DipDegrees();
			double distance = e.Length();
			if (numPolarBearing.Locked)
			{
				bearing = numPolarBearing.Value;
			}
			if (numPolarDip.Locked)
			{
				dip = numPolarDip.Value;
			}
			if (numPolarDistance.Locked)
			{
				distance = numPolarDistance.Value;
			}
			return SPoint3D.FromBearingDipDegrees(bearing, dip, distance);
		}

		/// <summary>
		/// Applies the plane projection before the relative-polar snap, so locked bearing, dip or
		/// distance values win over the plane. With no base location, only the plane step runs.
		/// </summary>
		private SPoint3D SnapRelativePolarOrPlane(SPoint3D e)
		{
			// The Z lock on the plane tab switches plane snapping on for the whole plane; the
			// other plane fields have no visible lock.
			if (numPlaneZ.Locked)
			{
				e = SnapToPlane(e);
			}
			// The relative-polar step runs on the already projected point. Its unlocked bearing,
			// dip or distance therefore come from the plane point rather than the raw cursor.
			if (manager.BaseWorldLocation.HasValue && (numRelPolarBearing.Locked || numRelPolarDip.Locked || numRelPolarDistance.Locked))
			{
				e = SnapRelativePolar(e);
			}
			return e;
		}
	}
}
