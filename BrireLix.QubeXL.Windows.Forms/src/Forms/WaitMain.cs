using System;
using System.Windows.Forms;
using DevExpress.XtraWaitForm;
using BrireLix.QubeXL.Objects;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    /// <summary>
    /// The wait form of the workspace and its editors: caption and description, and the model being built (SendALModel) whose
    /// Cancel button asks it to stop.
    /// </summary>
    public class WaitMain : WaitForm
    {
        public enum WaitFormCommand { SendALModel }

        private readonly ProgressPanel progress = new ProgressPanel { Dock = DockStyle.Fill, Caption = "Please Wait", Description = "Loading ..." };
        private readonly Button cancelButton = new Button { Text = "Cancel", Dock = DockStyle.Bottom, Visible = false };
        private ALModel model;

        public WaitMain()
        {
            Controls.Add(progress);
            Controls.Add(cancelButton);
            cancelButton.Click += (s, e) => model?.CancelOperation();
        }

        public override void ProcessCommand(Enum cmd, object arg)
        {
            if (cmd is WaitFormCommand c && c == WaitFormCommand.SendALModel)
            {
                model = arg as ALModel;
                cancelButton.Visible = model != null;
            }
        }
    }
}
