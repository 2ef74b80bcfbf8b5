/*
 * A coordinate projection is edited here as WKT text in a syntax-highlighting editor, or picked
 * from a combo box. The combo lists the saved favourite WKTs by name first. A process-wide list of
 * default spatial reference names is appended later, on the first popup or text change. Selecting
 * an item copies its WKT into the editor, and the buttons save the editor text as a favourite,
 * delete a selected favourite, or validate it and show its details. Combo indexes map onto the
 * favourites list first and the defaults after it, so item order must stay aligned with both
 * lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireLix.Spatial;
using BrireLix.Survey.MineModeller.Properties;
using Syncfusion.Windows.Forms.Edit;
using Syncfusion.Windows.Forms.Edit.Implementation.Config;
using Syncfusion.Windows.Forms.Edit.Interfaces;

namespace BrireLix.Survey.MineModeller
{
   /// <summary>
   /// This user control allows the user to enter and define a coordinate
   /// projection system via WKT
   /// </summary>
   public class ucProjection : UserControl
   {
      /// <summary>
      /// Static, so every instance shares one copy that is built once by InitSpatialReferences.
      /// Entry i of _spatialReferencesAsString is the name of entry i of _spatialReferences.
      /// </summary>
      private static List<string> _spatialReferences;
      private static List<string> _spatialReferencesAsString;

      private IContainer components;
      private Button btnLookupWKT;
      private Button btnRemoveFavourite;
      private Button btnAddFavorite;
      private Label lblSpatialReference;
      private Label lblProjection;
      private ToolTip toolTip;
      private ComboBoxEdit combSpatialReference;
      private EditControl fctProjection;

      #region properties

      /// <summary>
      /// event handler for when the proejctions wkt needs to be looked up
      /// </summary>
      public event LookupProjectionDelegate OnLookupProjection;

      /// <summary>
      /// Returns the wkt for the current projection. This might be a lookup
      /// </summary>
      private string GetWkt()
      {
         // If a handler is attached and returns null, the space-stripped editor text is used
         // unchanged.
         string wkt = ProjectionWKT;
         LookupProjectionDelegate lookupProjection = OnLookupProjection;
         if (lookupProjection != null)
         {
            string strLookup = lookupProjection(wkt);
            if (strLookup != null) return strLookup;
            return wkt;
         }
         return wkt;
      }

      /// <summary>
      /// Gets or sets the content of the projection textbox
      /// </summary>
      public string ProjectionWKT
      {
         // Removes every space character, including spaces inside quoted names, so "GEOGCS [\"A
         // B\"]" reads back as "GEOGCS[\"AB\"]". Tabs and line breaks are kept.
         get { return fctProjection.Text.Replace(oldValue: @" ", string.Empty); }
         set
         {
            fctProjection.Text = value;
            // Returns the caret to the first column of the first line after replacing the text.
            fctProjection.CurrentPosition = new Point(x: 1, y: 1);
         }
      }

      /// <summary>
      /// Returns true is the WKT is valid
      /// </summary>
      public bool ValidateProjection()
      {
         // Validation runs on the looked-up WKT, which may differ from the editor text. An empty
         // string counts as valid, so having no projection is accepted without a message.
         string wkt = GetWkt();
         if (wkt == string.Empty)
         {
            return true;
         }
         try
         {
            if (CoordinateTransformation.Isvalid(wkt: wkt)) return true;

            MessageBox.Show(text: @"Not a valid WKT.");
            return false;
         }
         catch (Exception e)
         {
            MessageBox.Show(text: @"Not a valid WKT : " + e.Message);
            return false;
         }
      }

      #endregion properties

      #region constructor

      public ucProjection()
      {
         InitializeComponent();

         // The highlighting configuration must be opened from the embedded resource before
         // Language is read, because the language comes from the configurator's default.
         fctProjection.Configurator.Open(resourceStream: GetType().Assembly.GetManifestResourceStream(name: @"BrireLix.Survey.MineModeller.SmileyText.WKT.xml"));
         fctProjection.Language = fctProjection.Configurator.DefaultLanguage;
         fctProjection.FileExtensions = new[] { @"WKT" };
         fctProjection.SaveOnClose = false;
      }
      #endregion constructor

      private void LookUpWKTClick(object sender, EventArgs e)
      {
         if (ValidateProjection())
         {
            // GetWkt runs again here, so an attached lookup handler is called twice per click:
            // once in ValidateProjection and once for GetInfo.
            var frm = new BrireLix.Spatial.Controls.frmObjectProperties(co: CoordinateTransformation.GetInfo(wkt: GetWkt()))
            {
               Text = @"Lookup Projection String"
            };
            frm.ShowDialog(owner: this);
         }
      }

      private void HandleLoad(object sender, EventArgs e)
      {
         // Favourites are added before any default entries. SelectedWKT and _FillComboProjections
         // both depend on that order.
         foreach (string erf in
            Settings.GetInstance().StandardProjectionWKTs)
         {
            combSpatialReference.Properties
               .Items.Add(CoordinateTransformation.Name(wkt: erf));
         }
         _SetSensitivity();
      }

      private void InitSpatialReference()
      {
         try
         {
            Cursor.Current = Cursors.WaitCursor;
            // Only the first caller in the process pays for building the default lists. The
            // finally block restores the cursor even if loading throws.
            if (_spatialReferencesAsString == null)
            {
               InitSpatialReferences();
            }
            _FillComboProjections();
         }
         finally
         {
            Cursor.Current = Cursors.Default;
         }
      }

      private void _FillComboProjections()
      {
         // An item count no larger than the favourites count means the defaults are not yet in
         // this combo. For example, with 3 favourites and 3 items the defaults are appended; with
         // 3 + N items the step is skipped, so repeated popups add nothing twice.
         if (combSpatialReference.Properties
                .Items.Count <=
             Settings.GetInstance().StandardProjectionWKTs.Count)
         {
            if (_spatialReferencesAsString != null)
            {
               foreach (string str in _spatialReferencesAsString)
               {
                  combSpatialReference.Properties
                     .Items.Add(str);
               }
            }
         }
      }

      /// <summary>
      /// Each list is built only while it is still null. The name list is derived from the WKT list
      /// in the same order.
      /// </summary>
      private static void InitSpatialReferences()
      {
         if (_spatialReferences == null)
         {
            _spatialReferences = CoordinateTransformation
               .GetdefaultSpatialReferenceSystems();
         }

         if (_spatialReferencesAsString == null)
         {
            _spatialReferencesAsString = new List<string>();
            foreach (string str in _spatialReferences)
            {
               _spatialReferencesAsString
                  .Add(item: CoordinateTransformation.Name(wkt: str));
            }
         }
      }

      public string SelectedWKT
      {
         get
         {
            // With 2 favourites, index 1 returns favourite 1 and index 5 returns default entry 3.
            // A result of -1, or defaults that were never loaded, gives an empty string.
            int selectedIndex = combSpatialReference.SelectedIndex;
            if (selectedIndex != -1)
            {
               if (selectedIndex <
                   Settings.GetInstance().StandardProjectionWKTs.Count)
               {
                  return Settings.GetInstance().StandardProjectionWKTs[index: combSpatialReference.SelectedIndex];
               }
               if ((_spatialReferencesAsString != null) &&
                   (_spatialReferences != null))
               {
                  return _spatialReferences[index: combSpatialReference.SelectedIndex -
                                       Settings.GetInstance()
                                          .StandardProjectionWKTs.Count];
               }
            }
            return string.Empty;
         }
      }

      /// <summary>
      /// True once the editor holds any undoable edit.
      /// </summary>
      public bool TextEdited => fctProjection.CanUndo;

      private void HandleFavouriteAdd(object sender, EventArgs e)
      {
         // Stores the space-stripped editor text, not the looked-up WKT. The new item is appended
         // to the end of the combo, and the settings are saved immediately.
         Settings.GetInstance().StandardProjectionWKTs.Add(ProjectionWKT);
         combSpatialReference.Properties.Items.Add(CoordinateTransformation.Name(wkt: ProjectionWKT));
         Settings.GetInstance().Save();
      }

      private void HandleFavouritesRemove(object sender, EventArgs e)
      {
         // Only indexes inside the favourites range can be removed. Removing the same index from
         // the settings list and from the combo keeps the two aligned. Any answer other than Yes
         // cancels.
         int selectedIndex = combSpatialReference.SelectedIndex;
         if ((selectedIndex != -1) && (selectedIndex <
                                       Settings.GetInstance()
                                          .StandardProjectionWKTs.Count))
         {
            if (MessageBox.Show(text: @"Are you sure you want to delete the selected WKT?", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
               return;
            }
            Settings.GetInstance().StandardProjectionWKTs
               .RemoveAt(index: combSpatialReference.SelectedIndex);
            combSpatialReference.Properties
               .Items.RemoveAt(index: combSpatialReference.SelectedIndex);
            Settings.GetInstance().Save();
            return;
         }
         MessageBox.Show(text: @"Can not remove.");
      }

      private void HandleWKTSelected(object sender, EventArgs e)
      {
         // An empty result, such as no selection, leaves the editor text untouched.
         string selectedString = SelectedWKT;
         if (selectedString != string.Empty)
         {
            fctProjection.Text = selectedString;
            fctProjection.CurrentPosition = new Point(x: 1, y: 1);
         }
         _SetSensitivity();
      }

      private void _SetSensitivity()
      {
         // Remove is enabled for any selection, including default entries, which
         // HandleFavouritesRemove then refuses.
         btnAddFavorite.Enabled = ProjectionWKT != string.Empty;
         btnRemoveFavourite.Enabled = combSpatialReference.SelectedIndex != -1;
      }

      #region callbacks

      /// <summary>
      /// This handler is attached to the combo's TextChanged event, so typing in the combo also
      /// loads the defaults.
      /// </summary>
      private void HandleCombSpatialReferenceClick1(object sender, EventArgs e)
      {
         InitSpatialReference();
      }

      private void HandleQuery(object sender,
         CancelEventArgs e)
      {
         // The popup is allowed to open, and the defaults are loaded before it appears.
         e.Cancel = false;
         InitSpatialReference();
      }

      private void HandleFctProjectionTextChanging(object sender,
         TextChangingEventArgs e)
      {
         _SetSensitivity();
      }

      #endregion callbacks

      #region designer

      /// <summary>
      /// Disposing the container also disposes the tooltip, which was created with it.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Builds the layout and wires Load, the three button clicks, the combo's
      /// SelectedIndexChanged, QueryPopUp and TextChanged events, and the editor's TextChanging
      /// event. The config assigned here is what the constructor later opens the resource into.
      /// </summary>
      private void InitializeComponent()
      {
         components = new Container();
         var config = new Syncfusion.Windows.Forms.Edit.Implementation.Config.Config();
         btnLookupWKT = new Button();
         btnRemoveFavourite = new Button();
         btnAddFavorite = new Button();
         lblSpatialReference = new Label();
         lblProjection = new Label();
         toolTip = new ToolTip(components);
         combSpatialReference = new ComboBoxEdit();
         fctProjection = new EditControl();
         ((ISupportInitialize)combSpatialReference.Properties).BeginInit();
         ((ISupportInitialize)fctProjection).BeginInit();
         SuspendLayout();
         //
         // btnLookupWKT
         //
         btnLookupWKT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
         btnLookupWKT.Location = new Point(239, 119);
         btnLookupWKT.Name = StringTable.ip(-1571748226);
         btnLookupWKT.Size = new Size(129, 23);
         btnLookupWKT.TabIndex = 7;
         btnLookupWKT.Text = StringTable.ip(-1571748350);
         toolTip.SetToolTip(btnLookupWKT, StringTable.ip(-1571748331));
         btnLookupWKT.UseVisualStyleBackColor = true;
         btnLookupWKT.Click += LookUpWKTClick;
         //
         // btnRemoveFavourite
         //
         btnRemoveFavourite.Anchor = AnchorStyles.Top | AnchorStyles.Right;
         btnRemoveFavourite.Location = new Point(239, 90);
         btnRemoveFavourite.Name = StringTable.ip(-1571748301);
         btnRemoveFavourite.Size = new Size(129, 23);
         btnRemoveFavourite.TabIndex = 6;
         btnRemoveFavourite.Text = StringTable.ip(-1571748144);
         toolTip.SetToolTip(btnRemoveFavourite, StringTable.ip(-1571748112));
         btnRemoveFavourite.UseVisualStyleBackColor = true;
         btnRemoveFavourite.Click += HandleFavouritesRemove;
         //
         // btnAddFavorite
         //
         btnAddFavorite.Anchor = AnchorStyles.Top | AnchorStyles.Right;
         btnAddFavorite.Location = new Point(239, 61);
         btnAddFavorite.Name = StringTable.ip(-1571748166);
         btnAddFavorite.Size = new Size(129, 23);
         btnAddFavorite.TabIndex = 5;
         btnAddFavorite.Text = StringTable.ip(-1571749546);
         toolTip.SetToolTip(btnAddFavorite, StringTable.ip(-1571749506));
         btnAddFavorite.UseVisualStyleBackColor = true;
         btnAddFavorite.Click += HandleFavouriteAdd;
         //
         // lblSpatialReference
         //
         lblSpatialReference.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
         lblSpatialReference.AutoSize = true;
         lblSpatialReference.Location = new Point(3, 0);
         lblSpatialReference.Name = StringTable.ip(-1571715484);
         lblSpatialReference.Size = new Size(113, 13);
         lblSpatialReference.TabIndex = 0;
         lblSpatialReference.Text = StringTable.ip(-1571749586);
         //
         // lblProjection
         //
         lblProjection.AutoSize = true;
         lblProjection.Location = new Point(6, 41);
         lblProjection.Name = StringTable.ip(-1571715492);
         lblProjection.Size = new Size(138, 13);
         lblProjection.TabIndex = 2;
         lblProjection.Text = StringTable.ip(-1571749581);
         //
         // combSpatialReference
         //
         combSpatialReference.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
         combSpatialReference.Location = new Point(6, 16);
         combSpatialReference.Name = StringTable.ip(-1571749424);
         combSpatialReference.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
         {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
         });
         combSpatialReference.Properties.DropDownRows = 16;
         combSpatialReference.Size = new Size(362, 20);
         combSpatialReference.TabIndex = 1;
         combSpatialReference.SelectedIndexChanged += HandleWKTSelected;
         combSpatialReference.QueryPopUp += HandleQuery;
         combSpatialReference.TextChanged += HandleCombSpatialReferenceClick1;
         //
         // fctProjection
         //
         fctProjection.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
         fctProjection.CodeSnipptSize = new Size(100, 100);
         fctProjection.Configurator = config;
         fctProjection.EnableMD5 = false;
         fctProjection.IndicatorMarginBackColor = Color.Empty;
         fctProjection.LineNumbersFont = new Font(StringTable.ip(-1571686377), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
         fctProjection.Location = new Point(10, 61);
         fctProjection.Name = StringTable.ip(-1571749390);
         fctProjection.RenderRightToLeft = false;
         fctProjection.ScrollPosition = new Point(0, 0);
         fctProjection.ShowHorizontalSplitters = false;
         fctProjection.ShowLineNumbers = false;
         fctProjection.ShowVerticalSplitters = false;
         fctProjection.Size = new Size(223, 166);
         fctProjection.StatusBarSettings.StatusPanel.MinWidth = 70;
         fctProjection.StatusBarSettings.TextPanel.AutoSize = true;
         fctProjection.TabIndex = 9;
         fctProjection.Text = string.Empty;
         fctProjection.VisualColumn = 1;
         fctProjection.WordWrap = true;
         fctProjection.TextChanging += HandleFctProjectionTextChanging;
         //
         // ucProjection
         //
         AutoScaleDimensions = new SizeF(6F, 13F);
         AutoScaleMode = AutoScaleMode.Font;
         Controls.Add(fctProjection);
         Controls.Add(combSpatialReference);
         Controls.Add(btnLookupWKT);
         Controls.Add(btnRemoveFavourite);
         Controls.Add(btnAddFavorite);
         Controls.Add(lblSpatialReference);
         Controls.Add(lblProjection);
         Name = StringTable.ip(-1571749475);
         Size = new Size(381, 238);
         Load += HandleLoad;
         ((ISupportInitialize)combSpatialReference.Properties).EndInit();
         ((ISupportInitialize)fctProjection).EndInit();
         ResumeLayout(false);
         PerformLayout();
      }

      #endregion designer

      #region methods

      /// <summary>
      /// The handler receives the current WKT and returns a replacement, or null to keep the WKT it
      /// was given.
      /// </summary>
      public delegate string LookupProjectionDelegate(string key);

      #endregion methods
   }
}
