/*
 * Dialog for naming a date hierarchy and choosing whether quarters, months and days are included.
 * The caller sets the properties and optionally InvalidNames, then shows the dialog and reads the
 * values back after OK. OK closes with DialogResult.OK only when the trimmed name is non-empty and
 * matches no invalid name; otherwise a message appears and focus returns to the name box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Forms
	{
	public partial class frmDateHierarchySettings : Form
		{
		public frmDateHierarchySettings()
			{
			InitializeComponent();
			}

		private IEnumerable<string> invalidNames;

		public IEnumerable<string> InvalidNames
			{
			get
				{
				return invalidNames;
				}

			set
				{
				invalidNames = value;
				}
			}

		public string HierarchyName
			{
			get
				{
				// Trimmed on read, so a name of only spaces counts as empty, while the setter
				// stores text untrimmed.
				return txtName.Text.Trim();
				}

			set
				{
				txtName.Text = value;
				}
			}

		public bool IncludeQuarters
			{
			get
				{
				return chkIncludeQuarters.Checked;
				}

			set
				{
				chkIncludeQuarters.Checked = value;
				}
			}

		public bool IncludeMonths
			{
			get
				{
				return chkIncludeMonths.Checked;
				}

			set
				{
				chkIncludeMonths.Checked = value;
				}
			}

		public bool IncludeDays
			{
			get
				{
				return chkIncludeDays.Checked;
				}

			set
				{
				chkIncludeDays.Checked = value;
				}
			}

		private void btnOK_Click(object sender, EventArgs e)
			{
			if(HierarchyName == string.Empty)
				{
				MessageBox.Show(ResourceStrings.fu(-550229400));
				txtName.Focus();
				return;
				}

			// The comparison ignores case, so "Year" is rejected when "year" is listed.
			if(InvalidNames != null && InvalidNames.FirstOrDefault(n => String.Compare(n, HierarchyName, true) == 0) != null)
				{
				MessageBox.Show(ResourceStrings.fu(-550229428));
				txtName.Focus();
				return;
				}

			DialogResult = DialogResult.OK;
			Close();
			}

		private void btnCancel_Click(object sender, EventArgs e)
			{
			DialogResult = DialogResult.Cancel;
			Close();
			}
		}
	}
