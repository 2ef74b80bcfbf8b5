/*
 * Dialog that picks a colour, or no colour, and whether it applies to the background or the text;
 * callers read the choice from its properties after it closes. Saved settings seed the colour and
 * the clear flag, and Select stores them back and closes with OK. The two area boxes exclude each
 * other, and the colour panel shows only while one of them is checked.
 */
using DevExpress.XtraEditors;
using SpatialXL.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SpatialXL
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public partial class frmColourSelectedInExcel : Form
	{
		public enum ColourAreaEnum
		{
			None = 0,
			Background = 1,
			ForeGround = 2
		}

		public frmColourSelectedInExcel()
		{
			InitializeComponent();
			// Starts as Cancel, so closing the form any way other than Select reports Cancel.
			DialogResult = DialogResult.Cancel;
			clrMain.Color = SpatialXL.Properties.Settings.Default.LastColourInExcel;
			chkNone.Checked = SpatialXL.Properties.Settings.Default.LastColourInExcelNone;
			SetColourPanelVisibility();
		}

		public System.Drawing.Color ColourToSet
		{
			get { return clrMain.Color; }
			set
			{
				clrMain.Color = value; 
			}
		}

		public Boolean UseNoColour
		{
			get
			{
				return chkNone.Checked;
			}
			set
			{
				chkNone.Checked = value;
			}
		}

		private void SaveDefaults()
		{
			SpatialXL.Properties.Settings.Default.LastColourInExcel = clrMain.Color;
			SpatialXL.Properties.Settings.Default.LastColourInExcelNone = chkNone.Checked;
		}

		public ColourAreaEnum ColourArea
		{
			get
			{
				// Background takes precedence over text; with neither box checked the result is
				// None.
				if (chkColourBackground.Checked)
           {
					return ColourAreaEnum.Background;
				}else if (chkColourText.Checked)
           {
					return ColourAreaEnum.ForeGround;
				}else
              return 	ColourAreaEnum.None;
			}
		}

		private void chkNone_CheckedChanged(object sender, EventArgs e)
		{
			clrMain.Enabled = !chkNone.Checked;
		}

		private void cmdSelect_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			SaveDefaults();			
			Close();
		
		}

		private void SetColourPanelVisibility()
      {
			pnlColour.Visible = chkColourBackground.Checked || chkColourText.Checked;
      }

      private void chkColourText_CheckedChanged(object sender, EventArgs e)
      {
			// Clearing the other box runs its handler too; the panel stays visible because this
			// box is still checked.
			if (chkColourText.Checked)
				chkColourBackground.Checked = false;
			SetColourPanelVisibility();
      }

      private void chkColourBackground_CheckedChanged(object sender, EventArgs e)
      {
			if (chkColourBackground.Checked)
				chkColourText.Checked = false;
			SetColourPanelVisibility();
      }
   }
}
