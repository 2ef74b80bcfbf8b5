/*
 * Shows a stored dashboard in a DevExpress viewer window. The Dashboard setter parses the object's
 * XML into a DevExpress dashboard and hands it to the viewer. Whenever the viewer asks for data,
 * the DataLoading handler forwards the data source's component name and the current Model to
 * frmDashboardDesigner.GetDataFromSource, so Model should be set before data loads. The IUIUpdate
 * members freeze the viewer during batch changes and reload afterwards. The IViewState members
 * save and restore the window position and viewer layout as text.
 */
using DevExpress.DashboardCommon;
using DevExpress.DashboardWin;
using DevExpress.XtraBars;
using BrireLix.QubeXL.Objects;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using sc = System.Collections;
using ql = BrireLix.QubeXL;


namespace BrireLix.QubeXL.Windows.Forms.Forms
	{
	public partial class frmDashboardViewer : Form, IUIUpdate, IViewState
		{
		public frmDashboardViewer(WindowPosition pos = null)
			{
			InitializeComponent();
			if(pos != null) pos.Apply(this);
			}

		BrireLix.QubeXL.Objects.Dashboard thisDashboard = null;
		public BrireLix.QubeXL.Objects.Dashboard Dashboard
			{
			get { return thisDashboard; }

			set
				{
				thisDashboard = value;

				// The field is assigned before this check, so an empty or whitespace XML string
				// throws while the form keeps the new object and the viewer keeps its previous
				// dashboard.
				if(string.IsNullOrWhiteSpace(thisDashboard.Xml)) throw new Exception(ResourceStrings.fu(-550228490));

				DevExpress.DashboardCommon.Dashboard dx = new DevExpress.DashboardCommon.Dashboard();
				XDocument xd = XDocument.Parse(thisDashboard.Xml);

				// Each assignment builds a fresh DevExpress dashboard, so whatever the viewer
				// showed before is replaced entirely.
				dx.LoadFromXDocument(xd);
				dashboardViewerMain.Dashboard = dx;

				UpdateTitle();
				}
			}

		public void UpdateTitle()
			{
			// The fallback text without a dashboard is the same string GetViewType returns.
			if(null != thisDashboard) this.Text = ResourceStrings.fu(-550228541) + thisDashboard.Name;
			else this.Text = ResourceStrings.fu(-550228560);
			}

		Model thisModel = null;
		public Model Model
			{
			get { return thisModel; }

			set
				{
				thisModel = value;
				}
			}


		//  Dynamic loading of data from the tables, depending upon the id of the calling data source.
		private void dashboardViewerMain_DataLoading(object sender, DataLoadingEventArgs e)
			{
			// Runs once per data source the viewer loads, so every source is resolved by its
			// component name against whatever Model is set at that moment.
			e.Data = frmDashboardDesigner.GetDataFromSource(e.DataSourceComponentName, thisModel);
			}


		#region IUIUpdate Members
		public void BeginUpdateData()
			{
			dashboardViewerMain.Enabled = false;
			// Pairs with EndUpdate in EndUpdateData and assumes a dashboard has already been
			// assigned to the viewer.
			dashboardViewerMain.Dashboard.BeginUpdate();
			}

		public void EndUpdateData()
			{
			dashboardViewerMain.Enabled = true;
			// The order is: re-enable the viewer, reload data, then end the dashboard update.
			RefreshData();
			dashboardViewerMain.Dashboard.EndUpdate();
			}

		public void RefreshData()
			{
			try
				{
				// Any exception from the reload is swallowed, so a failed reload leaves the
				// previous data on screen.
				dashboardViewerMain.ReloadData(false);
				}
			catch
				{
				}
			}

		public void SaveData()
			{
			}
		#endregion


		#region IViewState Members

		public WindowPosition GetPosition()
			{
			WindowPosition pos = new WindowPosition();

			pos.GetFrom(this);

			return pos;
			}

		public void SetPosition(WindowPosition pos)
			{
			if(null == pos) return;
			pos.Apply(this);
			}

		public string GetViewKey()
			{
			// With no dashboard the null-conditional yields null, and concatenation then gives
			// only the prefix.
			return ResourceStrings.fu(-550228576) + thisDashboard?.FullName();
			}

		public string GetViewDescription()
			{
			return ResourceStrings.fu(-550228541) + thisDashboard?.FullName();
			}

		public string GetViewType()
			{
			return ResourceStrings.fu(-550228560);
			}

		public string GetViewStateString(ViewStateItem item)
			{
			MemoryStream ms = new MemoryStream();
			dashboardViewerMain.SaveDashboardLayout(ms);

			// The stream is rewound after saving so the reader returns the whole layout from the
			// start.
			ms.Position = 0;
			TextReader reader = new StreamReader(ms);
			return reader.ReadToEnd();
			}

		public void SetViewStateString(string state, WindowPosition pos = null)
			{
			// A null state closes the form and an empty state hides it; only other strings restore
			// position and layout.
			if(null == state)
				{
				Close();
				return;
				}
			if(state == string.Empty)
				{
				this.Hide();
				return;
				}
				
			SetPosition(pos);

			MemoryStream ms = new MemoryStream();
			StreamWriter writer = new StreamWriter(ms);
			writer.Write(state);
			writer.Flush();

			ms.Position = 0;

			try
				{
				// Layout load errors are ignored, and the form is still activated and shown below.
				dashboardViewerMain.LoadDashboardLayout(ms);
				}
			catch
				{
				}

			this.Activate();

			if(!this.Visible) this.Visible = true;
			if(this.WindowState == FormWindowState.Minimized) this.WindowState = FormWindowState.Normal;
			}

		public Image GetThumbnail(bool useTransparentBg)
			{
			// The bitmap has the full window size, so it includes borders and title bar, not only
			// the client area.
			Bitmap bitmap = new Bitmap(this.Width, this.Height);
			this.DrawToBitmap(bitmap, new Rectangle(0, 0, this.Width, this.Height));
			return bitmap;
			}

		#endregion
		}
	}
