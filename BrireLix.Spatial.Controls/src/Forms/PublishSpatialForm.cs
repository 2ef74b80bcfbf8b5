/*
 * Collects publish options for the scene in Scene and hands a filtered copy of its settings to the
 * ISpatialPublisher passed to the constructor. The constructor refills the controls from
 * Settings.Default. Save checks the inputs, loads unloaded publishable layers and clones the
 * settings through a Publish filter. It then stamps the password, expiry, copy, lock, logos and
 * website on the copy's LayerSet, drops unpublished scripts, applies the read-only flags and
 * optional clipping, and publishes. Settings are persisted only after Publish returns, and the
 * dialog closes with OK only when Save succeeds.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Properties;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.VU.Scene;

namespace BrireLix.Spatial.Controls.Forms
{
    public partial class PublishSpatialForm : Form
    {
        private ISpatialPublisher _Publisher = null;
		private SpatialVUScene _Scene;

		/// <summary>
		/// The publisher supplies the save dialog's title, filter and extension and the wait
		/// notifier, so it must not be null. Scene must also be assigned before Save runs.
		/// </summary>
		public PublishSpatialForm(ISpatialPublisher publisher)
        {
            InitializeComponent();

			_Publisher = publisher;

            PublisherWebsiteTextBox.Text = Settings.Default.LastPublisherWebsite;

            var lastPublisherLogo = Settings.Default.LastPublisherLogo;
            // An empty or blank stored string means no logo, which is what Save writes when the
            // picture is cleared.
            if (!string.IsNullOrWhiteSpace(lastPublisherLogo))
                PublisherLogoPictureEdit.Image = ImageHelper.ImageFromString(lastPublisherLogo);

            var lastClientLogo = Settings.Default.LastClientLogo;
            if (!string.IsNullOrWhiteSpace(lastClientLogo))
                ClientLogoPictureEdit.Image = ImageHelper.ImageFromString(lastClientLogo);

            ((Control)FileLocationButtonEdit).Text = Settings.Default.LastPublishFile;
            txtLockMachine.Text = Settings.Default.LastMachineLock;
		}
		#region Event Handlers

		private void FileLocationButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
            dlg.Title = _Publisher.Title;
            dlg.Filter = _Publisher.Filter;
            dlg.DefaultExt = _Publisher.DefaultExt;

            // Cancelling the file dialog leaves the current path text unchanged.
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                ((Control)FileLocationButtonEdit).Text = dlg.FileName;
            }
            }
		}

        public SpatialVUScene Scene
		{
			get
			{
				return _Scene;
			}

			set
			{
				_Scene = value;
			}
		}

		public string FileName => ((Control)FileLocationButtonEdit).Text;

		private bool CheckRequiredFields()
		{
			if (string.IsNullOrWhiteSpace(((Control)FileLocationButtonEdit).Text))
			{
				MessageBox.Show("Please enter a filename.");
				return false;
			}
			// A password mismatch returns false without a message from this method.
			if (!PublishPasswordUserControl.PasswordsMatch)
			{
				return false;
			}

            var warning = "Please specify a valid machine loch in the format: domain\\machine@user";
            if (!LayerSet.VerifyMachineName(txtLockMachine.Text))
            {
               MessageBox.Show(warning);
               return false;
            }
			return true;
		}

		private void SaveButton_Click(object sender, EventArgs e)
        {
			// On failure the dialog stays open so the user can correct the input and retry.
			if (Save())
			{
				DialogResult = DialogResult.OK;
				Close();
			}
        }

		private bool Save()
		{
			if (!CheckRequiredFields())
			{
				return false;
			}
			Cursor.Current = Cursors.WaitCursor;
			_Publisher.Notify.ShowWait("Publishing...", System.IO.Path.GetFileName(FileName));

            try
			{
				// A null Scene throws here, inside the try, so it ends as a "Publish Failed"
				// message rather than escaping.
				foreach (Layer item in from s in _Scene.SceneSettings.Engine.AllLayers
                                        where s.Publish
                                        select s)
				{
					// Only publishable layers without data that are neither background nor
					// dynamically loaded are loaded. The first load error aborts the publish, and
					// finally still resets the cursor and hides the wait notice.
					if (!item.IsThisOrAncestorBackgroundLayer && !item.DynamicLoad)
					{
                        if (item.Data == null)
                        {
                            item.Load();
                            if (item.Loader?.Error != null)
                            {
                                MessageBox.Show($"Layer '{item.Description}' failed to load: {item.Loader.Error.Message}");
                                return false;
                            }
                        }
					}
				}
				SceneSettings settings = new SceneSettings();
                settings.Engine.StoryBoardData = new StoryBoardList();
				// The filter passes only layers whose Publish flag is set, and the fresh target
				// carries an empty StoryBoardList.
				SceneSettings publishableSettings = _Scene.SceneSettings.Clone((Layer lay) => lay.Publish, settings);

                publishableSettings.Engine.LayerSet.SetPassword(PublishPasswordUserControl.Password);
                publishableSettings.Engine.LayerSet.HasExpiry = ExpiryDateCheckBox.Checked;
                // The date is copied even when HasExpiry is false.
                publishableSettings.Engine.LayerSet.ExpiryDate = ExpiryDateEdit.DateTime;
                publishableSettings.Engine.LayerSet.AllowDataCopy = AllowDataCopyCheckBox.Checked;
				
                publishableSettings.Engine.LayerSet.MachineLock = txtLockMachine.Text;

				// i advances only when an item is kept, because RemoveAt shifts the next item into
				// slot i. For example, with [kept, dropped, dropped, kept], i goes 0 to 1, two
				// removals at 1, then 1 to 2, which equals Count.
				for (int i = 0; i < publishableSettings.Engine.ScriptItems.Count; )
				{
					if (!publishableSettings.Engine.ScriptItems[i].Publish)
					{
						publishableSettings.Engine.ScriptItems.RemoveAt(i);
						continue;
					}
					i++;
				}
				// These flags are only ever switched on here, never cleared.
				foreach (Layer layer in publishableSettings.Engine.AllLayers)
				{
					if (layer.PublishReadOnly)
					{
						layer.IsReadOnly = true;
					}
					if (layer.PublishDataReadOnly)
					{
						layer.IsDataReadOnly = true;
					}
				}
                // The stored string lets the constructor restore the same logo next time, and a
                // cleared picture stores an empty string.
                Image image = PublisherLogoPictureEdit.Image;
                if (image != null)
                {
                    publishableSettings.Engine.LayerSet.PublisherLogo = ImageHelper.ImageToString(image);
                    Settings.Default.LastPublisherLogo = ImageHelper.ImageToString(image);
                }
                else
                {
                    publishableSettings.Engine.LayerSet.PublisherLogo = null;
                    Settings.Default.LastPublisherLogo = string.Empty;
                }
                publishableSettings.Engine.LayerSet.PublisherWebsite = PublisherWebsiteTextBox.Text;
                Settings.Default.LastPublisherWebsite = PublisherWebsiteTextBox.Text;


                Image image2 = ClientLogoPictureEdit.Image;
				if (image2 != null)
				{
					publishableSettings.Engine.LayerSet.ClientLogo = ImageHelper.ImageToString(image2);
                    Settings.Default.LastClientLogo = ImageHelper.ImageToString(image2);
                }
                else
				{
					publishableSettings.Engine.LayerSet.ClientLogo = null;
                    Settings.Default.LastClientLogo = string.Empty;
				}

                Settings.Default.LastMachineLock = txtLockMachine.Text;

				// Clipping uses the live scene's view bounds and skips dynamically loaded layers.
				if (ClipDataCheckBox.Checked)
				{
					BoundingBox viewBounds = _Scene.ViewBounds;
					foreach (Layer layer2 in publishableSettings.Engine.AllLayers)
					{
						if (!layer2.DynamicLoad)
							layer2.ClipToBounds(viewBounds);
					}
				}

                // The remembered values are saved only if Publish does not throw. On failure,
                // Settings.Default.Save is skipped.
                Settings.Default.LastPublishFile = FileName;
				_Publisher.Publish(FileName, publishableSettings);
                Settings.Default.Save();
            }
			catch (Exception ex)
			{
				MessageBox.Show("Publish Failed: " + ex.Message);
				return false;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				_Publisher.Notify.HideWait();
			}
			return true;
		}

		private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

		private void PublisherLogoPictureEdit_DoubleClick(object sender, EventArgs e)
		{
			PublisherLogoPictureEdit.LoadImage();
		}

		private void ClientLogoPictureEdit_DoubleClick(object sender, EventArgs e)
		{
			ClientLogoPictureEdit.LoadImage();
		}

		#endregion
	}
}
