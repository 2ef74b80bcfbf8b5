using System.Drawing;
using System.Windows.Forms;

namespace MineModeller
{
    /// <summary>
    /// The configurator's window: the button runs the same Configurator.UpdateUserSettings() as
    /// "MineModeller configure" and the box shows its message or error code.
    /// </summary>
    public class MainForm : Form
    {
        private readonly Button configureButton = new Button { Text = "Configure", Dock = DockStyle.Top };
        private readonly TextBox resultBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };

        public MainForm()
        {
            Text = "MineModeller Connect Configurator";
            ClientSize = new Size(600, 240);
            Controls.Add(resultBox);
            Controls.Add(configureButton);
            configureButton.Click += (s, e) => Configure();
        }

        private void Configure()
        {
            var c = new Configurator();
            resultBox.Text = c.UpdateUserSettings() ? "Succeeded:\r\n" + c.Message : "Failed:\r\n" + c.ErrorCode;
        }
    }
}
