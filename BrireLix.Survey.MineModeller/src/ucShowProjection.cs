using System;
using System.Windows.Forms;

using BrireLix.Spatial;

namespace BrireLix.Survey.MineModeller
{
	/// <summary>
	/// Class to show a model of type ShowProjection in a GUI.
	/// </summary>
	public partial class ucShowProjection : UserControl
	{

		/// <summary>
		/// Gets or sets the Well Known Text representation of the <see cref="CoordinateSystem"/>.
		/// </summary>
		public string ProjectionWKT
		{
			get { return this.m_ProjectionWKT; }
			set
			{
				this.m_ProjectionWKT = value;
				// Every set, even to the same value, parses the WKT and rewrites the text box.
				showProjection();
			}
		}
		private string m_ProjectionWKT = string.Empty;

		private void showProjection()
		{
			string projName;
			if (string.IsNullOrEmpty(this.m_ProjectionWKT))
				projName = "Not Defined";
			else
			{
				// Get the name from BrireLix.Spatial coordinate transformation
				CoordinateTransformation.CoordinateSystemData csd = CoordinateTransformation.GetInfo(this.m_ProjectionWKT);
				// A null result or a name of "undefined" shows "Not Defined", as an empty WKT
				// does.
				if (csd == null || csd.Name == "undefined")
					projName = "Not Defined";
				else
					projName = csd.Name;
			}
			this.tbProjection.Text = projName;
		}

		/// <summary>
		/// Button to show a dialog to allow the user to select a coordinate reference system.
		/// </summary>
		/// <param name="sender">Object represented by the control, usually a Button</param>
		/// <param name="e">Arguments showing the target of the event.</param>
		private void showProjectionDialog(object sender, EventArgs e)
		{
			using (frmProjection frm = new frmProjection())
			{
				frm.ProjectionWKT = this.m_ProjectionWKT;
				if (frm.ShowDialog(this) == DialogResult.OK)
				{
					// Set through the property, not the field, so the text box refreshes; any
					// result but OK keeps the old WKT.
					this.ProjectionWKT = frm.ProjectionWKT;
				}
			}
		}

		/// <summary>
		/// Initialise a new instance of the <see cref="ucShowProjection"/> class.
		/// </summary>
		public ucShowProjection()
		{
			InitializeComponent();
		}
	}
}
