using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.DashBoard;
using BrireLix.Spatial.VU.Scene;
using BrireLix.SelfExtractor;

namespace BrireLix.Spatial.Presentation.Spatial_Publish {
    public class BriefcasePublisher: ISpatialPublisher
    {
        private string briefcasePath;
        private bool publishDashboard;
        IUINotify notify; 

        public BriefcasePublisher(string briefcasePath)
        {
            this.briefcasePath = briefcasePath;
        }

        public bool PublishDashboard
        {
            get { return publishDashboard; }
            set { publishDashboard = value; }
        }

        public void Publish(string fileName, SceneSettings scene)
        {
            // The extension alone picks the route, compared without regard to case. ".exe" goes
            // through the self-extractor, and anything else is written as a plain scene file.
            if (String.Compare(Path.GetExtension(fileName), ".exe", true) == 0)  // self-extracting executable
            {
                PublishToBriefcase(briefcasePath, fileName, scene);
            }
            else
            {
                SaveScene(fileName, scene);
            }
        }

        void SaveScene(string fileName, SceneSettings scene)
        {
            // A blank name writes nothing, and File.Create replaces any existing file.
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                using (Stream ofs = File.Create(fileName))
                {
                    scene.SaveToStream(ofs, true);
                }
            }
        }
        /// <summary>
        /// Creates a temporary .hvc file and then appends it to the existing briefcase. 
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="scene"></param>
        void PublishToBriefcase(string briefcasePath, string fileName, SceneSettings scene)
        {
            string tempFile;

            // if no briefcase is identified, create one using the current SelfExtractor and the .hvc file (assume it is an .exe)
            if (briefcasePath == string.Empty)
            {
                // The fallback changes only the parameter, so the field stays empty and the
                // extractor beside this assembly is looked up on every publish. A null path does
                // not take this branch.
                string eName = "brirelix.selfextractor.exe";
                string uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path ; 
                string seFile = Path.Combine(Path.GetDirectoryName(Uri.UnescapeDataString(uri)), eName);

                if (!File.Exists(seFile))
                {
                    throw new SpatialVUException("Archive Extractor is not present : " + uri);
                }

                briefcasePath = seFile;
                
            }
            // Build the temporary .hvc file. 
            tempFile = Path.GetTempFileName();    
            try
            {
            using ( FileStream temp = File.Create(tempFile))
            {
                // The dashboards are copied first so they can be put back after a save that leaves
                // them out.
                List<DashBoardItem> kept = new List<DashBoardItem>(scene.Engine.DashBoards);

                try
                {
                    if (!publishDashboard)
                    {
                        scene.Engine.DashBoards.Clear();
                    }

                    scene.SaveToStream(temp, false);
                }
                finally
                {
                    // Restoring in finally keeps the live scene's dashboards even when saving
                    // throws.
                    if (!publishDashboard)
                    {
                        foreach(DashBoardItem d in kept)
                        {
                            scene.Engine.DashBoards.Add(d);
                        }
                    }
                }
                
                // The stream must be closed before the temporary file is appended to the extractor
                // below.
                temp.Close();
            }

            // Now add the .hvc file to the briefcase to form a new .exe published .hvc file. 
            SelfExtractorUtils.AppendSFX(briefcasePath, tempFile, "scenefile.hvc", fileName);                              
            }
            finally
            {
                File.Delete(tempFile);
            }
        }

        #region ISpatialPublisher Members

        public string Title
        {
            get { return "Publish Visualization Project"; }
        }

        public string Filter
        {
            get { return "Holoview Project|*.hvc;*.exe"; }
        }

        public string DefaultExt
        {
            get { return ".hvc"; }
        }

        public IUINotify Notify
        {
            get
            {
                return notify;
            }
            set
            {
                notify = value;
            }
        }

        #endregion
    }
}
