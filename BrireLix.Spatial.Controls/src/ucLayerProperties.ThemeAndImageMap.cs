/*
 * Copies the settings panel's controls into the layer's current theme, rebuilds the image lookup
 * from the image grid, and handles the buttons that fill colour and image lookups from the layer's
 * data. The grid dgImageMap holds one row per mapped value: column 0 is the key text, column 1 a
 * preview image, column 2 the image path and column 3 the proportion. Editing handlers keep column
 * 1 in step with column 2, and LoadThemeFromControl later reads columns 0, 2 and 3 back into the
 * theme. The loader combobox goes through GetCurrentLoader and then SetupLoaderUIFromCombo, which
 * assigns the loader to _Layer and hosts its editor inside gbLoaderProperties. The font preview
 * label is drawn by DrawTextSample and DrawBorder, and it repaints when the padding or border
 * width changes.
 */
#define TEST
#define INPROD

using BrireLix.Spatial.Dialogs;
using BrireLix.Spatial.ReportControls;
using BrireLix.Spatial.Scripting.Dialogs;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Aggregation;
using BrireLix.Spatial.Controls.Dialogs;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU.LayerLoaders;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial.Extensions;
using BrireLix.Spatial.Properties;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU.PostGIS;

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerProperties : System.Windows.Forms.UserControl
    {
		/// <summary>
		/// Rebuilds only the current theme's image map from the grid rows. It reads the key and
		/// path columns but not the proportion column, so each ImageWrapper keeps whatever
		/// proportion its constructor gives it.
		/// </summary>
		private void LoadThemeFromImageMap()
		{
			// clear it
			_Layer.CurrentTheme.ImageMap.Clear();

			// The loop leaves out the final row; in a DataGridView that lets users add rows, that
			// row is the empty entry row.
			for (int i = 0; i < dgImageMap.Rows.Count - 1; i++)
			{
				LayerThemeItem lti = new LayerThemeItem(_Layer);
				object strMapped = dgImageMap.Rows[i].Cells[0].Value;
				// Null cells become empty strings, so rows with a blank key all map to the key "".
				if (strMapped == null)
				{
					strMapped = "";
				}
				object path = dgImageMap.Rows[i].Cells[2].Value;
				if (path == null)
				{
					path = "";
				}
				lti.StringMapped = strMapped.ToString();
				lti.ImageWrapper = new VU.ImageWrapper(path.ToString());
				// Items are stored through the indexer, keyed by StringMapped, so duplicate keys
				// never throw; the later row wins. For example, two rows keyed "A" leave one entry
				// built from the second row.
				lti.Description = lti.StringMapped;

 				// add to the current theme
				_Layer.CurrentTheme.ImageMap[lti.StringMapped] = lti;
			}
		}

		/// <summary>
		/// Reads every setting control and writes it into _Layer.CurrentTheme in one pass. Where
		/// order matters: the number format is set before the mapper regenerates its descriptions,
		/// the image map is cleared before it is rebuilt, and the placement priorities are written
		/// after TextPlacements is assigned.
		/// </summary>
		private void LoadThemeFromControl()
		{
			LayerTheme theme = _Layer.CurrentTheme;

			theme.TextBorderColor = cpTextBorderColour.Color;
			theme.TextBackgroundColor = cpTextBackColour.Color;
			// Casting the decimal Value of a NumericUpDown to int truncates toward zero, so 2.7
			// becomes 2.
			theme.TextBorderWidth = (int)numBW.Value;
			theme.TextPadding = (int)numPadding.Value;
			theme.TextHaloWidth = (int)numHaloWidth.Value;
			theme.TextHaloColour = cpTextHaloColour.Color;
			theme.UseThemeColourForTextBackGround = TextBackgroundUseThemeColourCheckBox.Checked;
			// The nine placement priorities further down are written into whatever object this
			// assignment leaves in theme.TextPlacements.
			theme.TextPlacements = _Layer.TextPlacements;
			theme.TextFormat = txtTextFormat.Text;
			theme.Font = lblFontExample.Font;
			theme.FontColour = lblFontExample.ForeColor;
			// NumericUpDown values are decimals, so each one is converted to the double or float
			// type the theme property expects.
			theme.LineWidth = Convert.ToDouble(numLineWidth.Value);
			theme.LineSpaceLength = Convert.ToSingle(numSpaceLength.Value);
			theme.LinePatternLength = Convert.ToSingle(numDashLength.Value);

			theme.BorderDashLength = Convert.ToSingle(numBorderDash.Value);
			theme.BorderDashSpaceLength = Convert.ToSingle(numBorderSpace.Value);

			// Line and border patterns are parsed from the combobox captions, so the combobox
			// items must use the text XmlHelper.LinePatternFromString understands.
			theme.LinePattern = XmlHelper.LinePatternFromString(cbLinePattern.Text);
			theme.BorderPattern = XmlHelper.LinePatternFromString(cbBorderPattern.Text);

			theme.MinimumThemeScale = Convert.ToDouble(numUpDownThemFrom.Value);
			theme.MaximumThemeScale = Convert.ToDouble(numUpDownThemTo.Value);

			theme.MinimumScale = Convert.ToDouble(numScaleFrom.Value);
			theme.MaximumScale = Convert.ToDouble(numScaleTo.Value);

			theme.MinimumScaleText = Convert.ToDouble(numTextScaleFrom.Value);
			theme.MaximumScaleText = Convert.ToDouble(numTextScaleTo.Value);

			// SVUColor converts the picker's System.Drawing colour into the colour type the theme
			// stores.
			theme.DefaultColour = cpDefault.Color.SVUColor();
			theme.SelectedColour = cpSelected.Color.SVUColor();
			theme.SelectedThickness = (double)numSelectedThickness.Value;

			theme.FillSelected = chkFillSelected.Checked;

			// The control value is divided by ten; a setting of 7 gives a transparency of 0.7.
			theme.Transparency = zcTransparency.Value/10.0F;

			theme.BorderWidth = Convert.ToDouble(numLineBorderWidth.Value);
			theme.BorderColor = cpBorderColour.Color;
			theme.ColourColumn = ctlDataExpressionColourColumn.Value;
			theme.TextColumn = ctlDataExpressionTextColumn.Value;
			theme.TextVisible = chkVisibility.Checked;
			theme.ImageColumn = ctlDataExpressionImageColumn.Value;
			theme.ImageGap = (double)numImageGap.Value;
			
			theme.UseImageAsFill = chkUseImageAsFill.Checked;
			theme.AlignImageAlongObject = chkAlignImageAlongObject.Checked;
			theme.ShowEndImageIfClosed = chkShowEndImage.Checked;
			theme.AlignEndImage = chkAlignEnd.Checked;
			theme.AlignStartImage = chkAlignStart.Checked;

			// The format string is set first so that the descriptions and icons regenerated next
			// use the new format.
			theme.NumberColourMapperFormatString = cmbThemeNumberFormat.Text;
			theme.NumberColourMapper.RegenerateDescriptions();
			theme.NumberColourMapper.RegenerateIcons();

			// The selected index is cast straight to the enum, so the combobox items must be in
			// the same order as the PresentationStyles members.
			theme.GridDisplay = (GridZ.PresentationStyles)cbGridDisplay.SelectedIndex;
			theme.SelectedGridDisplay = (GridZ.PresentationStyles)cbSelectedGridDisplay.SelectedIndex;

			// An existing ImageWrapper is reused and only its path changes; a new one is made only
			// when none exists. Either way the proportion is set afterwards, so the proportion
			// control always applies.
			if (theme.DefaultImage == null)
			{
				theme.DefaultImage = new VU.ImageWrapper(txtDefaultImage.Text);
			}
			else
			{
				theme.DefaultImage.Path = txtDefaultImage.Text;
			}
			theme.DefaultImage.Proportion = (float)numDefltImageScale.Value;

			if (theme.SelectedImage == null)
			{
				theme.SelectedImage = new VU.ImageWrapper(txtSelectedImage.Text);
			}
			else
			{
				theme.SelectedImage.Path = txtSelectedImage.Text;
			}

			theme.SelectedImage.Proportion = (float)numSelImageScale.Value;
			
			if (theme.StartImage == null)
			{
				theme.StartImage = new VU.ImageWrapper(txtStartImage.Text);
			}
			else
			{
				theme.StartImage.Path = txtStartImage.Text;
			}

            theme.StartImage.Proportion = (float)numStartImageScale.Value;

			if (theme.EndImage == null)
			{
				theme.EndImage = new VU.ImageWrapper(txtEndImage.Text);
			}
			else
			{
				theme.EndImage.Path = txtEndImage.Text;
			}

            theme.EndImage.Proportion = (float)numEndImageScale.Value;

			theme.ShowSceneTip = chkShowSceneTips.Checked;

			// Image map
			//  clear it
			theme.ImageMap.Clear();

			// Builds the image map in the same way as LoadThemeFromImageMap, and also reads each
			// row's proportion from column 3.
			for (int i = 0; i < dgImageMap.Rows.Count - 1; i++)
			{
				LayerThemeItem lti = new LayerThemeItem(_Layer);
				object strMapped = dgImageMap.Rows[i].Cells[0].Value;
				if (strMapped == null)
				{
					strMapped = "";
				}
				object path = dgImageMap.Rows[i].Cells[2].Value;
				if (path == null)
				{
					path = "";
				}
                // A missing proportion becomes "1", and text that float.TryParse can't read also
                // falls back to 1. For example, "0.5" gives 0.5 and "abc" gives 1. Parsing uses
                // the current culture's decimal separator.
                object prop = dgImageMap.Rows[i].Cells[3].Value;
				if (prop == null)
				{
					prop = "1";
				}

                if (!float.TryParse(prop.ToString(), out var imgProp))
                {
                    imgProp = 1F;
                }

				lti.StringMapped = strMapped.ToString();
				lti.ImageWrapper = new VU.ImageWrapper(path.ToString())
				{
					Proportion = imgProp
				};
				lti.Description = lti.StringMapped;

				// add to the current theme
				theme.ImageMap[lti.StringMapped] = lti;
			}

			//common
			theme.VerticalPlacement = (VerticalPlacement)cbVertical.SelectedIndex;
			// As with the vertical placement, the combobox order must match the
			// HorizontalPlacement enum order.
			theme.HorizontalPlacement = (HorizontalPlacement)cbHorizontal.SelectedIndex;
			theme.AlignText = chkAlineAlong.Checked;
			theme.UniqueTextLabels = chkUniquelbl.Checked;
			theme.AnnotationPriority = Convert.ToInt32(numAnnotationPriority.Value);
			//TextPlacement
			theme.TextPlacements.TopLeft = (PositioningPriority)(byte)int.Parse(button1.Text);
			// Each placement button shows its priority as its caption. int.Parse throws
			// FormatException if a caption isn't a whole number, and the byte cast keeps only the
			// low eight bits, so 257 would become 1 before the cast to PositioningPriority.
			theme.TextPlacements.TopCenter = (PositioningPriority)(byte)int.Parse(button2.Text);
			theme.TextPlacements.TopRight = (PositioningPriority)(byte)int.Parse(button3.Text);
			theme.TextPlacements.MiddleLeft = (PositioningPriority)(byte)int.Parse(button4.Text);
			theme.TextPlacements.MiddleCenter = (PositioningPriority)(byte)int.Parse(button5.Text);
			theme.TextPlacements.MiddleRight = (PositioningPriority)(byte)int.Parse(button6.Text);
			theme.TextPlacements.BottomLeft = (PositioningPriority)(byte)int.Parse(button7.Text);
			theme.TextPlacements.BottomCenter = (PositioningPriority)(byte)int.Parse(button8.Text);
			theme.TextPlacements.BottomRight = (PositioningPriority)(byte)int.Parse(button9.Text);

			//Chart
			theme.ChartWidth = (int)numChartWidth.Value;
			theme.ChartHeight = (int)numChartHeight.Value;
			// currentChartProvider is a field of this control, so the theme receives the same
			// provider instance the control holds.
			theme.ChartProvider = currentChartProvider;
			theme.ChartVisible = chkChartVisible.Checked;

			//Line thickness

			theme.ThicknessColumn = ctlExpressionThickness.Value;
			theme.ThicknessMinValue = (double)numMinThicknessValue.Value;
			theme.ThicknessMaxValue = (double)numMaxThicknessValue.Value;

			theme.MinThickness = (float)numMinThickness.Value;
			theme.MaxThickness = (float)numMaxThickness.Value;

			//Image size
			theme.ImageSizeColumn = ctlDataExpressionImageSizeColumn.Value;

			theme.ImageScaleMinValue = (double)numMinImageScalingValue.Value;
			theme.ImageScaleMaxValue = (double)numMaxImageScalingValue.Value;

			theme.ImageScaleFrom = (float)numScaleImageFrom.Value;
			theme.ImageScaleTo = (float)numScaleImageTo.Value;
			
			//Heat map
			theme.HeatMapColumn = cmbHeatMapColumn.Value;

			// The aggregation is parsed from the selected item's text. With no item selected,
			// SelectedItem is null and ToString throws. Text that doesn't name an AggregationEnum
			// member makes Enum.Parse throw ArgumentException.
			theme.HeatMapAggregation = (AggregationEnum)Enum.Parse(typeof(AggregationEnum), cmbHeatMapAggregation.SelectedItem.ToString());
			theme.HeatMapXCells = (int)numHeatMapXCells.Value;
			theme.HeatMapYCells = (int)numHeatMapYCells.Value;
			// set the descriptions appropriately
			if (theme.HeatMapColours.Count > 0)
			{
				// With one heat map colour, only "Low" is set. With two or more, the first is
				// "Low", the last is "High", and any colours between them keep their descriptions.
				theme.HeatMapColours[0].Description = "Low";
			}
			if (theme.HeatMapColours.Count > 1)
			{
				theme.HeatMapColours[theme.HeatMapColours.Count - 1].Description = "High";
			}
		}

		/// <summary>
		/// Returns null when the selected combobox item isn't an ILayerLoader.
		/// </summary>
		private ILayerLoader GetCurrentLoader()
		{
			// if the _Layer.Loader is of the same type as the selected one (seeing as we can create multiple instances of the combobox
			//	then just return that instance of the layer loader, otherwise we will lose its settings.
			ILayerLoader ld = cbLoader.SelectedItem as ILayerLoader;
			if (ld != null && _Layer.Loader != null && _Layer.Loader.GetType() ==
ld.GetType())
				return _Layer.Loader;
			else
				return ld;
		}

		/// <summary>
		/// Scans the assembly's exported types for a class that implements ILayerLoader and whose
		/// full name equals typeName exactly, including case. It builds that class through its
		/// public parameterless constructor. If the class has no such constructor, GetConstructor
		/// returns null and the Invoke call throws. If no type matches, the method returns null.
		/// </summary>
		private static ILayerLoader GetLoaderFromAssembly(string typeName, System.Reflection.Assembly ass)
		{
			foreach (Type t in ass.GetExportedTypes())
			{
				if (typeof(ILayerLoader).IsAssignableFrom(t))
				{
					if (t.IsClass && String.Compare(typeName, t.FullName) == 0)
					{
						return t.GetConstructor(Type.EmptyTypes).Invoke(new object[0]) as ILayerLoader;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Keeps the preview text readable: white text gets a black background, and any other
		/// colour gets a white one.
		/// </summary>
		private void lblFontExample_ForeColorChanged(object sender, System.EventArgs e)
		{			
			if (lblFontExample.ForeColor == Color.White)
			{
				lblFontExample.BackColor = Color.Black;
			}
			else
			{
				lblFontExample.BackColor = Color.FromKnownColor(KnownColor.White);
			}
		}

		/// <summary>
		/// Switches the layer's number colour mapper between step (index 1) and linear (any other
		/// index). It returns early when the mapper is already of the chosen type. Otherwise the
		/// new mapper takes over the existing Items before it replaces the old one, so the
		/// value-to-colour entries survive the switch.
		/// </summary>
		private void cbMapType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// NOTE: Important: We need to change the actual colour theme thats in use now

			// 0=linear
			// 1=step

			INumberColourMapper numMapper;
			if (cbMapType.SelectedIndex == 1) //step
			{
				if (_Layer.NumberColourMapper is StepColourMapper) // abort
				{
					return;
				}
				else
				{
					numMapper = new StepColourMapper(_Layer);
				}
			}
			else // linear
			{
				if (_Layer.NumberColourMapper is LinearColourMapper) // abort
				{
					return;
				}
				else
				{
					numMapper = new LinearColourMapper(_Layer);
				}
			}
			numMapper.Items = _Layer.NumberColourMapper.Items;
			_Layer.NumberColourMapper = numMapper;
		}

		
		/// <summary>
		/// RefreshStringTheme returns an error message, or null on success. The finally block
		/// closes the wait form even when an error message returns early or an exception escapes.
		/// After success, the number mapper's items are cleared so that only the string mapping
		/// remains.
		/// </summary>
		private void cmdUniqueStringValues_Click(object sender, System.EventArgs e)
		{
			// simply get unique values from the layer and add them to the mapping table
			if (string.IsNullOrWhiteSpace(ctlDataExpressionColourColumn.Value))
			{
				MessageBox.Show("Please choose a colour column.", "No colour columns selected", MessageBoxButtons.OK,
				                MessageBoxIcon.Information);
				return;
			}

			_Layer.ColourColumn = ctlDataExpressionColourColumn.Value;

			try
			{
				splashMain.ShowWaitForm();
				// populates the _Layer.StringColourMapper.
				var res = _Layer.RefreshStringTheme();
				if (res != null)
				{
					MessageBox.Show(res, "Error getting unique colours", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			finally
			{
				splashMain.CloseWaitForm();
			}

			// clear
			_Layer.NumberColourMapper.Items.Clear();

			// safeguard
			if (_Layer.StringColourMapper.Count > 1000)
			{
				MessageBox.Show("Too many values. Only 1000 used");
				return;
			}
		}

		/// <summary>
		/// Reload is refused for dependent layers, and for layers with a NullLayerLoader and a
		/// blank connection string. A layer with unsaved changes goes ahead only when the user
		/// answers Yes; No and Cancel both stop it. ClearData then discards the loaded data.
		/// </summary>
		private void cmdReload_Click(object sender, System.EventArgs e)
		{
			// layer reload its data
			if (_Layer.IsDependent)
			{
				MessageBox.Show(
					"This is a dependent layer. Reload data for the containing layer to cause data to be reloaded");
				return;
			}

			if (_Layer.Loader is NullLayerLoader)
			{
				if (string.IsNullOrWhiteSpace(_Layer.ConnectionString))
				{
					MessageBox.Show(
					"Reload does not apply to this type of layer");
					return;
				}
			}
            

			if (_Layer.DataDirty)
			{
				if (MessageBox.Show(
					"This layer has unsaved data changes. Continuing will cause you to lose these changes. Are you sure you want to continue?",
					"", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
					return;
			}

			_Layer.ClearData();
		}

		/// <summary>
		/// The dialog opens at the current path. Writing the chosen file back to the text box fires
		/// txtDefaultImage_TextChanged, which refreshes the preview picture.
		/// </summary>
		private void cmdDefaultImage_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.Title = "Select image file";
			fd.Filter =
				"Image files (*.jpg; *.jpeg; *.bmp; *.wmf; *.emf;*.png;*.gif;*.svg)|*.jpg;*.jpeg;*.bmp;*.wmf;*.emf;*.png;*.gif;*.svg| All files (*.*) | *.*";
			fd.FileName = txtDefaultImage.Text;
			fd.CheckFileExists = true;
			if (fd.ShowDialog(this) == DialogResult.OK)
			{
				txtDefaultImage.Text = fd.FileName;
			}
		}

		private void cmdSelectedImage_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.Title = "Select image file";
			fd.Filter =
				"Image files (*.jpg; *.jpeg; *.bmp; *.wmf; *.emf;*.png;*.gif;*.svg)|*.jpg;*.jpeg;*.bmp;*.wmf;*.emf;*.png;*.gif;*.svg| All files (*.*) | *.*";
			fd.CheckFileExists = true;
			fd.FileName = txtSelectedImage.Text;
			if (fd.ShowDialog(this) == DialogResult.OK)
			{
				txtSelectedImage.Text = fd.FileName;
			}
		}

		/// <summary>
		/// A double-click on the image or path column opens the image properties dialog; a
		/// double-click on the key column does nothing. On OK, both the path and the preview image
		/// in that row are replaced.
		/// </summary>
		private void dgImageMap_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// 0 = string match
			// 1 = image
			// 2 = image path
			if (e.ColumnIndex < 1)
			{
				return;
			}

			object path = dgImageMap.Rows[e.RowIndex].Cells[2].Value;
			if (path == null)
			{
				path = "";
			}
			string pathStr = path.ToString();

			using frmImageProps f = new frmImageProps();
			f.Path = pathStr;
			if (f.ShowDialog(this) == DialogResult.OK)
			{
				dgImageMap.Rows[e.RowIndex].Cells[2].Value = f.Path;

				dgImageMap.Rows[e.RowIndex].Cells[1].Value = new ImageWrapper(f.Path).Image;

				dgImageMap.Refresh();
			}
		}

		/// <summary>
		/// Only edits to the path column matter here. After such an edit, the preview in column 1
		/// is rebuilt from the new path so the two stay consistent.
		/// </summary>
		private void dgImageMap_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// 0 = string match
			// 1 = image
			// 2 = image path
			if (e.ColumnIndex != 2)
			{
				return;
			}

			object path = dgImageMap.Rows[e.RowIndex].Cells[2].Value;
			if (path == null)
			{
				path = "";
			}
			string pathStr = path.ToString();

			ImageWrapper iw = new ImageWrapper(pathStr);
			dgImageMap.Rows[e.RowIndex].Cells[1].Value = iw.Image;
		}

		/// <summary>
		/// A new ImageWrapper is built on every text change, so the preview follows each keystroke.
		/// </summary>
		private void txtDefaultImage_TextChanged(object sender, System.EventArgs e)
		{
			ImageWrapper iw = new ImageWrapper(txtDefaultImage.Text);
			pbDefaultImage.Image = iw.Image;
		}

		private void txtSelectedImage_TextChanged(object sender, System.EventArgs e)
		{
			ImageWrapper iw = new ImageWrapper(txtSelectedImage.Text);
			pbSelectedImage.Image = iw.Image;
		}

		/// <summary>
		/// The character chooser starts from the current value. On OK, its Path is written back to
		/// the text box, and that refreshes the preview through TextChanged.
		/// </summary>
		private void cmdDefaultImageChar_Click(object sender, System.EventArgs e)
		{
			frmChooseChar f = new frmChooseChar();
			f.Path = txtDefaultImage.Text;
			if (f.ShowDialog() == DialogResult.OK)
			{
				txtDefaultImage.Text = f.Path;
			}
		}

		private void cmdSelectedImageChar_Click(object sender, System.EventArgs e)
		{
			frmChooseChar f = new frmChooseChar();
			f.Path = txtSelectedImage.Text;
			if (f.ShowDialog() == DialogResult.OK)
			{
				txtSelectedImage.Text = f.Path;
			}
		}

		/// <summary>
		/// Compiles the image size expression against the layer and writes the lowest and highest
		/// values it yields into the two scaling boxes. min starts at double.MaxValue and max at
		/// double.MinValue, so any real value replaces them.
		/// </summary>
		private void cmdAutoSetImageScaleRange_Click(object sender, System.EventArgs e)
		{
			// just try to create the computed value
			if (ctlDataExpressionImageSizeColumn.Value.Trim() == "")
			{
				MessageBox.Show("Please choose an image size column");
				return;
			}

			DataSourceComputedValue cv = new DataSourceComputedValue(this._Layer);
			cv.Expression = this.ctlDataExpressionImageSizeColumn.Value;
			if (cv.Compile() == false)
			{
				MessageBox.Show("Image size column is invalid:" + cv.ErrorString);
				return;
			}

			if (cv.HasData == false)
			{
				MessageBox.Show("No data to work with, or layer does not support this feature");
				return;
			}

			double min = double.MaxValue;
			double max = double.MinValue;
			int cnt;
			cv.GetNumericRange(ref min, ref max, out cnt);

			SetNumericUpdownSafeValue(numMinImageScalingValue, min);
			SetNumericUpdownSafeValue(numMaxImageScalingValue, max);
		}

		/// <summary>
		/// RefreshNumberTheme builds the number mapping with the chosen count and returns an error
		/// message, or null on success. On success the grid's number column takes the chosen
		/// format, and the string mapping is cleared so only one kind of mapping is filled.
		/// </summary>
		private void cmdAutoFillNumbers_Click(object sender, System.EventArgs e)
		{
			// fills from min to max using selected interval
			if (ctlDataExpressionColourColumn.Value.Trim() == "")
			{
				MessageBox.Show("Please choose a colour column");
				return;
			}

			this._Layer.ColourColumn = ctlDataExpressionColourColumn.Value;
			var res = _Layer.RefreshNumberTheme((int)numAutoFillNumberCount.Value);
			if (res != null)
			{
				MessageBox.Show("Failed: " + res);
				return;
			}
			this.gcNumberValue.DisplayFormat.FormatString = this.cmbThemeNumberFormat.Text;
			// clear the other
			this._Layer.StringColourMapper.Clear();
		}

		/// <summary>
		/// Same as the auto fill, but ThemeHelpers.SetBestFitColors chooses the values. It has no
		/// error return, so the format is applied and the string mapping cleared every time.
		/// </summary>
		private void cmdBestFillNumbers_Click(object sender, System.EventArgs e)
		{
			// fills from Min - Max using certains steps
			if (ctlDataExpressionColourColumn.Value.Trim() == "")
			{
				MessageBox.Show("Please choose a colour column");
				return;
			}

			ThemeHelpers.SetBestFitColors(_Layer, ctlDataExpressionColourColumn.Value, (int)numAutoFillNumberCount.Value);
			gcNumberValue.DisplayFormat.FormatString = cmbThemeNumberFormat.Text;
			this._Layer.StringColourMapper.Clear();
		}

		private void btnStartImage_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.Title = "Select image file";
			fd.Filter =
				"Image files (*.jpg; *.jpeg; *.bmp; *.wmf; *.emf;*.png;*.gif;*.svg)|*.jpg;*.jpeg;*.bmp;*.wmf;*.emf;*.png;*.gif;*.svg| All files (*.*) | *.*";
			fd.CheckFileExists = true;
			fd.FileName = txtStartImage.Text;
			if (fd.ShowDialog(this) == DialogResult.OK)
			{
				txtStartImage.Text = fd.FileName;
			}
		}

		private void btnEndImage_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.Title = "Select image file";
			fd.Filter =
				"Image files (*.jpg; *.jpeg; *.bmp; *.wmf; *.emf;*.png;*.gif;*.svg)|*.jpg;*.jpeg;*.bmp;*.wmf;*.emf;*.png;*.gif;*.svg| All files (*.*) | *.*";
			fd.CheckFileExists = true;
			fd.FileName = txtEndImage.Text;
			if (fd.ShowDialog(this) == DialogResult.OK)
			{
				txtEndImage.Text = fd.FileName;
			}
		}

		private void btnStartImageChar_Click(object sender, System.EventArgs e)
		{
			frmChooseChar f = new frmChooseChar();
			f.Path = txtStartImage.Text;
			if (f.ShowDialog() == DialogResult.OK)
			{
				txtStartImage.Text = f.Path;
			}
		}

		private void btnEndImageChar_Click(object sender, System.EventArgs e)
		{
			frmChooseChar f = new frmChooseChar();
			f.Path = txtEndImage.Text;
			if (f.ShowDialog() == DialogResult.OK)
			{
				txtEndImage.Text = f.Path;
			}
		}

		private void txtStartImage_TextChanged(object sender, System.EventArgs e)
		{
			ImageWrapper iw = new ImageWrapper(txtStartImage.Text);
			pbStartImage.Image = iw.Image;
		}

		private void txtEndImage_TextChanged(object sender, System.EventArgs e)
		{
			ImageWrapper iw = new ImageWrapper(txtEndImage.Text);
			pbEndImage.Image = iw.Image;
		}

		/// <summary>
		/// Fills the image grid with one row for each distinct value of the image expression,
		/// giving each new value the next symbol from SymbolCharIterator.
		/// </summary>
		private void btnImageAutofill_Click(object sender, System.EventArgs e)
		{
			// validate
			if (ctlDataExpressionImageColumn.Value.Trim() == "")
			{
				MessageBox.Show("Please choose an image column");
				return;
			}

			DataSourceComputedValue cv = new DataSourceComputedValue(this._Layer);
			cv.Expression = this.ctlDataExpressionImageColumn.Value;
			var dt = _Layer.Data; //force refilling
			if (cv.Compile() == false)
			{
				MessageBox.Show("Image column is invalid:" + cv.ErrorString);
				return;
			}

			if (cv.HasData == false)
			{
				MessageBox.Show("No data found");
				return;
			}

			//; When assiging a unique character to each data value, we will never use more than 10 000 symbols. This
			//  means that if there are more than 10 000 unique items in the data we will throw an error. this
			//  will prevent accidents and causing the user to wait a long time without considering that they entered
			//  the wrong column.

			// get the data values first, we will need to remove duplicates.
			SortedList<string, LayerThemeItem> uniqueVals = new SortedList<string, LayerThemeItem>();

			// first add already mapped values
			for (int i = 0; i < dgImageMap.Rows.Count - 1; i++)
			{
				// Existing keys go in first, with the row's Tag, or a placeholder item, as their
				// value. In the final loop only keys whose value is null get a new row.
				string str = dgImageMap.Rows[i].Cells[0].Value?.ToString() ?? "";
				if (!uniqueVals.ContainsKey(str))
				{
					uniqueVals.Add(str, dgImageMap.Rows[i].Tag as LayerThemeItem ?? new LayerThemeItem(_Layer));
				}
			}

			foreach (object obj in cv.GetValues())
			{
				string str = String.Empty;
				// Null and DBNull values both map to the key "".
				if (obj != null && obj != DBNull.Value)
				{
					str = obj.ToString();
				}
				if (!uniqueVals.ContainsKey(str))
				{
					uniqueVals.Add(str, null);
					// check for too many vals
					if (uniqueVals.Count > 10000)
					{
						MessageBox.Show(
							"Too many values (Over 10 000). Please choose a column with less distinct values");
						return;
					}
				}
			}

			SymbolCharIterator it = new SymbolCharIterator();
			// we have a list of unique keys, we can now loop through and add images
			for (int i = 0; i < uniqueVals.Count; i++)
			{
				// SortedList keeps its keys sorted, so new rows are added in key order and not in
				// data order.
				if (uniqueVals.Values[i] == null)
				{
					// new value
					int ix = dgImageMap.Rows.Add(new object[] {uniqueVals.Keys[i]});
					// The row is added before the symbol is requested. When the iterator runs out
					// and returns null, that last row keeps its key without an image, and the rows
					// added before it remain.
					string filename = it.NextChar();
					if (filename != null)
					{
						ImageWrapper iw = new ImageWrapper(filename);
						dgImageMap.Rows[ix].Cells[1].Value = iw.Image;
						dgImageMap.Rows[ix].Cells[2].Value = iw.Path;
					}
					else
					{
						MessageBox.Show(
							"Unable to choose any more unique symbols. Not all possible values have been added");
						return;
					}
				}
			}
		}

		/// <summary>
		/// Forces the preview label to repaint so the new padding shows.
		/// </summary>
		private void numPadding_ValueChanged(object sender, System.EventArgs e)
		{
			lblFontExample.Invalidate();
		}

		private void cmdClearStringColourMap_Click(object sender, System.EventArgs e)
		{
			_Layer.StringColourMapper.Clear();
		}

		private void cmdClearNumMap_Click(object sender, System.EventArgs e)
		{
			this._Layer.NumberColourMapper.Items.Clear();
		}

		private void cmdClearImageMap_Click(object sender, System.EventArgs e)
		{
			dgImageMap.Rows.Clear();
		}

		/// <summary>
		/// Rows are removed only after the user answers Yes; No and Cancel leave the grid
		/// unchanged.
		/// </summary>
		private void cmdDeleteImageMapItems_Click(object sender, System.EventArgs e)
		{
			// deletes selected items in the img lookup table
			DataGridViewSelectedRowCollection sel = dgImageMap.SelectedRows;

			if (sel.Count > 0)
			{
				if (
					MessageBox.Show("Are yopu sure you want to delete the selected items?", "Delete selecxted",
						MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
				{
					// satisfy the collection first
					foreach (DataGridViewRow row in sel)
					{
						if (!row.IsNewRow)
						{
							dgImageMap.Rows.Remove(row);
						}
					}
				}
			}
		}

		private void lblFontExample_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// we will no longer use word wrapping, rather honour the carriage return
			//  because we will use multi line text place holders to create our text
			//  story.

			var g = e.Graphics; //this is the grpahics object for the label control

			//Determines a Bounding Rectangle
			var w = lblFontExample.Width;
			var h = lblFontExample.Height;
			DrawTextSample(g, w, h);
		}

		/// <summary>
		/// Centres the sample on the label. For example, in a 300x50 label a text 200 by 20 pixels
		/// starts at (50, 15). The background and border are drawn first so the text sits on top of
		/// them.
		/// </summary>
		private void DrawTextSample(Graphics g, int w, int h)
		{
			string text = "This is a sample of how the font looks";
			SizeF txtSf = g.MeasureString(text, lblFontExample.Font);

			float rectStartLocationX = (w - txtSf.Width) / 2;
			float rectStartLocationY = (h - txtSf.Height) / 2;
			using (var sb = new SolidBrush(cpTextBorderColour.Color))
			{
				DrawBorder(g, txtSf, rectStartLocationX, rectStartLocationY, sb, (int)numPadding.Value);
			}


			// With no halo, the text is drawn directly. Otherwise the text becomes a path that is
			// stroked with the halo pen and then filled, so the halo outlines each glyph.
			if (numHaloWidth.Value == 0)
			{
				using (var textBrush = new SolidBrush(lblFontExample.ForeColor))
				{
					g.DrawString(text, lblFontExample.Font, textBrush, rectStartLocationX,
						rectStartLocationY);
				}
			}
			else
			{
				//write text halo
				using (var gp = new GraphicsPath())
				using (var foreBrush = new SolidBrush(lblFontExample.ForeColor))
				{
					// The halo width is treated as pixels at 96 DPI and scaled to the device, so a
					// width of 2 at 144 DPI gives a 3-pixel pen. Round joins stop sharp glyph
					// corners from producing spikes.
					Pen haloPen = new Pen(cpTextHaloColour.Color, (int)numHaloWidth.Value / 96F * g.DpiX);
					haloPen.LineJoin = LineJoin.Round;
					using (haloPen)
					{
						// AddString takes its size in world units, so the font's point size is
						// converted to pixels: 12 pt at 96 DPI becomes 16.
						gp.AddString(
							text,
							lblFontExample.Font.FontFamily,
							(int)lblFontExample.Font.Style,
							lblFontExample.Font.SizeInPoints / 72F * g.DpiX,
							new PointF(rectStartLocationX, rectStartLocationY),
							new StringFormat());

						g.DrawPath(haloPen, gp);
						g.FillPath(foreBrush, gp);

					}
				}
			}
		}

		/// <summary>
		/// The background rectangle reaches 2 pixels left of and above the text and 1 pixel past it
		/// on the right and bottom, plus the padding on every side. For text 200x20 at (50, 15)
		/// with padding 4, it covers (44, 9) at a size of 211x31. The border is drawn on the same
		/// rectangle, and only when the border width is above zero.
		/// </summary>
		private void DrawBorder(Graphics g, SizeF txtSf, float rectStartLocationX, float rectStartLocationY,
			SolidBrush sb, int borderPadding)
		{
			using (var backBrush = new SolidBrush(cpTextBackColour.Color))
			{
				g.FillRectangle(backBrush,
					rectStartLocationX - 2F - borderPadding,
					rectStartLocationY - 2F - borderPadding,
					txtSf.Width + 3F + (borderPadding * 2),
					txtSf.Height + 3F + (borderPadding * 2));
			}
			if (numBW.Value > 0)
			{
				using (var borderPen = new Pen(sb, Convert.ToSingle(numBW.Value)))
				{
					g.DrawRectangle(borderPen,
						rectStartLocationX - 2F - borderPadding,
						rectStartLocationY - 2F - borderPadding,
						txtSf.Width + 3F + (borderPadding * 2),
						txtSf.Height + 3F + (borderPadding * 2));
				}
			}
		}

		/// <summary>
		/// Forces the preview label to repaint so the new border width shows.
		/// </summary>
		private void numBW_ValueChanged(object sender, System.EventArgs e)
		{
			lblFontExample.Invalidate();
		}

		private void cbLoader_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// While autoSelecting is set, the loader UI is not rebuilt.
			if (autoSelecting)
				return;

			SetupLoaderUIFromCombo();
		}

		/// <summary>
		/// Clears the loader property area, then assigns the current loader to the layer and resets
		/// CommandText to "". The reset happens even when GetCurrentLoader returned the layer's
		/// existing loader. A loader with no mapped editor gets DefaultLayerLoaderUICtl instead.
		/// When there is no loader, the area is left empty and the layer's loader is not changed.
		/// </summary>
		private void SetupLoaderUIFromCombo()
		{
			var newLoader = GetCurrentLoader();
			gbLoaderProperties.Controls.Clear();

			if (newLoader != null)
			{
				newLoader.Layer = this._Layer;

				// create the UI for it
				this._Layer.Loader = newLoader;
				this._Layer.CommandText = ""; // set default in case the user doesn't change it
				Control loaderUI = LayerLoaderUIMaps.GetUI(newLoader) as Control;

				if (loaderUI != null)
				{
					(loaderUI as ILayerLoaderUI).EditCommandText = true;
				}
				else
				{
					loaderUI = new DefaultLayerLoaderUICtl(newLoader);
				}

				loaderUI.Dock = DockStyle.Fill;
				// Setting Parent adds the editor to gbLoaderProperties.Controls, and the dock
				// style makes it fill the group box.
				loaderUI.Parent = gbLoaderProperties;
			}
		}

	}
}
