using System;
using System.Windows.Forms;
using RoutingDBControls.Properties;

namespace RoutingDBControls.Build_Network
{
    /// <summary>
    /// Build-network loader for an OpenStreetMap PBF file: the file, the largest segment length and
    /// the distance and time scripts (kept in the user settings), and a Build button.
    /// </summary>
    public class ucOsmNetworkBuilder : NetworkBuilderControl
    {
        readonly TextBox txtFile = new TextBox { Dock = DockStyle.Top };
        readonly NumericUpDown numMaxSegment = new NumericUpDown { Dock = DockStyle.Top, Maximum = 100000, Value = 0 };
        readonly ucJscriptEditor distance = new ucJscriptEditor { Dock = DockStyle.Top, Height = 80 };
        readonly ucJscriptEditor time = new ucJscriptEditor { Dock = DockStyle.Top, Height = 80 };
        readonly Button btnBuild = new Button { Dock = DockStyle.Top, Text = "Build Network" };

        public ucOsmNetworkBuilder()
        {
            var btnBrowse = new Button { Dock = DockStyle.Top, Text = "Choose PBF file..." };
            Controls.Add(btnBuild);
            Controls.Add(time);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Time script" });
            Controls.Add(distance);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Distance script" });
            Controls.Add(numMaxSegment);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Largest segment length" });
            Controls.Add(btnBrowse);
            Controls.Add(txtFile);
            distance.Script = Settings.GetInstance().LastOsmDistanceScript;
            time.Script = Settings.GetInstance().LastOsmTimeScript;
            btnBrowse.Click += (o, e) =>
            {
                using (var dlg = new OpenFileDialog { Filter = "OpenStreetMap PBF files (*.pbf)|*.pbf" })
                    if (dlg.ShowDialog() == DialogResult.OK) txtFile.Text = dlg.FileName;
            };
            btnBuild.Click += BuildNetwork;
        }

        void BuildNetwork(object sender, EventArgs e)
        {
            Settings.GetInstance().LastOsmDistanceScript = distance.Script;
            Settings.GetInstance().LastOsmTimeScript = time.Script;
            Settings.GetInstance().Save();
            OnStatusAlert("Building network...", 0);
            // OSM node ids are large and sparse: a fresh network keeps them as mapped ids, as the shell's router does.
            Router.Clear();
            Router.MapIds = true;
            DisableControls(this);
            _NetworkBuilder.BuildNetworkFromOsmPbfFile(txtFile.Text, (double)numMaxSegment.Value, distance.Script, time.Script);
        }
    }
}
