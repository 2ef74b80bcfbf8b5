/*
 * Saves a scene to a user-chosen file and supplies the file dialog's filter, title and default
 * extension.
 */
using System.IO;

namespace BrireLix.Spatial.VU
{
    public class FilePublisher : ISpatialPublisher
    {
        #region Variables
        private IUINotify writer = null;
        #endregion
        #region Constructor
        public FilePublisher()
        { }
        #endregion
        #region ISpatialPublisher Members
        public void Publish(string fileName, BrireLix.Spatial.VU.Scene.SceneSettings scene)
        {
            // A null, empty or whitespace name does nothing; otherwise File.Create overwrites any
            // existing file of that name.
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                using (FileStream fs = File.Create(fileName))
                {
                    scene.SaveToStream(fs, true);
                }
            }
        }

        public string Filter { get { return "BrireLix Scene|*.sccz|All Files|*.*"; } }

        public string Title { get { return "Click to pick a file to save the scene to"; } }
        public string DefaultExt { get { return "sccz"; } }

        public IUINotify Notify
        {
            get { return writer; }
            set { writer = value; }
        }
        #endregion
    }
}
