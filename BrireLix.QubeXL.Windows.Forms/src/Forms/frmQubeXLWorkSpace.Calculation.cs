/*
 * Runs model calculations for the workspace form on a background task while a timer keeps adding
 * new log lines to the UI. Each run hides or disables the bars through SetBarsEnabled and shows
 * the reset-skin button until it ends, then logs a summary with the error count and elapsed time.
 * The three entry points differ in scope: the focused dependency item, the whole model, or
 * CalculateModelForItem while keeping the existing log. A small holder type and a parameter-save
 * and license step for the about form are also kept here.
 */
using BrireLix.QubeXL.Objects;
using BrireLix.QubeXL.Windows.Forms.Forms.About;
using BrireLix.Spatial;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public partial class frmQubeXLWorkSpace : DevExpress.XtraBars.Ribbon.RibbonForm, IUIUpdate, Spatial.StoryBoard.IStoryBoard, Spatial.VU.IViewState
    {
        /// <summary>
        /// Holds a tree node together with its display mode, text, compiled pattern and caption,
        /// each read and written only through its own get and set pair.
        /// </summary>
        private sealed class NavigationEntry
        {
            private TreeListNode Node;
            private DisplayType Mode;
            private string Text;
            private Regex Pattern;
            private string Caption;

            public TreeListNode GetNode()
            {
                return Node;
            }

            public void SetNode(TreeListNode node)
            {
                Node = node;
            }

            public DisplayType GetMode()
            {
                return Mode;
            }

            public void SetMode(DisplayType mode)
            {
                Mode = mode;
            }

            public string GetText()
            {
                return Text;
            }

            public void SetText(string text)
            {
                Text = text;
            }

            public Regex GetPattern()
            {
                return Pattern;
            }

            public void SetPattern(Regex pattern)
            {
                Pattern = pattern;
            }

            public string GetCaption()
            {
                return Caption;
            }

            public void SetCaption(string caption)
            {
                Caption = caption;
            }
        }

        /// <summary>
        /// The about text is read only after the awaited license check finishes, so it is taken
        /// after whatever the check changes; the parameters are saved from their ToString form
        /// before that check starts.
        /// </summary>
        private async Task SetParameters(frmAbout about)
        {
            Model.TheParameters.SaveParameters(Model.TheParameters.ToString());

            await Model.TheParameters.CheckLicense();

            about.QubleXLStatusText = Model.TheParameters.AboutString;             
        }

        /// <summary>
        /// Works only when the focused tree node's data column holds an IDependencyItem; otherwise
        /// it shows a prompt and changes no state. The setup steps run before the try block, so an
        /// exception there is not caught by this method's handler.
        /// </summary>
        public async void LogAndCalculate()
        {
            if (treeList.FocusedNode?.GetValue(dataColumn) is IDependencyItem dependencyItem)
            {
                this.Model.ClearLog();
                // Reset to -1 because the log was just cleared, so no earlier entry index stays
                // valid.
                this.LastSelectedIndex = -1;
                this.RefreshTimer.Interval = 1000;
                // Removing the handler before adding it keeps exactly one subscription, however
                // many times a calculation is started.
                this.RefreshTimer.Tick -= AppendNewLogLines;
                this.RefreshTimer.Tick += AppendNewLogLines;
                RefreshTimer.Start();
                this.AppendLogLine("Calculating...", 0);
                this.ResetSkinButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.SetBarsEnabled(false);

                try
                {
                    // The calculation runs on a worker task so the form stays responsive while the
                    // timer keeps adding log lines; the code after the await touches controls
                    // again.
                    await System.Threading.Tasks.Task.Factory.StartNew(() => this.Model.Calculate(dependencyItem));

                    // The summary is picked from the model's error list after the run, for example
                    // "(12) Calculation has 3 Error(s) and took ..." when three errors were
                    // recorded.
                    if (this.model.Errors.Count > 0)
                    {
                        this.AppendLogLine($"({Script.EvaluationCount}) Calculation has {this.model.Errors.Count} Error(s) and took {Model.MilliSecondsToDisplay(this.model.LastCalculateMilliseconds)}", 0);
                    }
                    else
                    {
                        this.AppendLogLine($"({Script.EvaluationCount}) Calculation complete in {Model.MilliSecondsToDisplay(model.LastCalculateMilliseconds)}.", 0);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Calculation error: " + FormatExceptionMessages(ex));
                    this.AppendLogLine("Calculation error", 0);
                }
                finally
                {
                    // Runs on success and on failure alike, so the timer always stops and the bars
                    // are always turned back on.
                    RefreshTimer.Stop();
                    this.SetBarsEnabled(true);
                    this.ResetSkinButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                }
            }
            else
            {
                MessageBox.Show("Please select a dependency formula or detail item to log and calculate");
            }
        }

        /// <summary>
        /// Calculates the whole model without needing a selection; setup is inside the try block
        /// here, so setup failures are also shown to the user.
        /// </summary>
        public async void LogAndCalculateAll()
        {
            try
            {
                this.Model.ClearLog();
                this.LastSelectedIndex = -1;
                this.RefreshTimer.Interval = 1000;
                this.RefreshTimer.Tick -= AppendNewLogLines;
                this.RefreshTimer.Tick += AppendNewLogLines;
                RefreshTimer.Start();
                this.AppendLogLine("Calculating...", 0);
                this.ResetSkinButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.SetBarsEnabled(false);
                // Writes a timestamp header to the results log so each full run can be told apart
                // there.
                this.LogResults($"Calculating all at {DateTime.Now}");

                await System.Threading.Tasks.Task.Factory.StartNew(() => this.CalculateModel());
                // A direct call picks up log lines written after the last timer tick, so they
                // appear before the summary line.
                AppendNewLogLines(this, EventArgs.Empty);

                if (this.model.Errors.Count > 0)
                {
                    // The same text goes to the on-screen log and to the results log.
                    var text = $"({Script.EvaluationCount}) Calculation has {this.model.Errors.Count} Error(s) and took {Model.MilliSecondsToDisplay(this.model.LastCalculateMilliseconds)}";
                    this.AppendLogLine(text, 0);
                    this.LogResults(text);
                }
                else
                {
                    var text = $"({Script.EvaluationCount}) Calculation complete in {Model.MilliSecondsToDisplay(model.LastCalculateMilliseconds)}.";
                    this.AppendLogLine(text, 0);
                    this.LogResults(text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Calculation error: " + FormatExceptionMessages(ex));
                this.AppendLogLine("Calculation error", 0);
            }
            finally
            {
                RefreshTimer.Stop();
                this.SetBarsEnabled(true);
                this.ResetSkinButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Unlike the other two entry points, the log is not cleared. The index starts at the last
        /// existing entry, for example 4 when five entries are logged, or -1 when the log is empty.
        /// </summary>
        private async void CalculateAndLog()
        {
            try
            {
                this.LastSelectedIndex = this.Model.LogCount - 1;
                this.RefreshTimer.Interval = 1000;
                this.RefreshTimer.Tick -= AppendNewLogLines;
                this.RefreshTimer.Tick += AppendNewLogLines;
                RefreshTimer.Start();
                this.AppendLogLine("Calculating...", 0);
                this.ResetSkinButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.SetBarsEnabled(false);
                this.LogResults($"Calculating at {DateTime.Now}");

                // Only this step differs from the whole-model run: CalculateModelForItem runs on
                // the worker task in place of CalculateModel.
                await System.Threading.Tasks.Task.Factory.StartNew(() => this.CalculateModelForItem());
                AppendNewLogLines(this, EventArgs.Empty);

                if (this.model.Errors.Count > 0)
                {
                    var text = $"({Script.EvaluationCount}) Calculation has {this.model.Errors.Count} Error(s) and took {Model.MilliSecondsToDisplay(this.model.LastCalculateMilliseconds)}";
                    this.AppendLogLine(text, 0);
                    this.LogResults(text);
                }
                else
                {
                    var text = $"({Script.EvaluationCount}) Calculation complete in {Model.MilliSecondsToDisplay(model.LastCalculateMilliseconds)}.";
                    this.AppendLogLine(text, 0);
                    this.LogResults(text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Calculation error: " + FormatExceptionMessages(ex));
                this.AppendLogLine("Calculation error", 0);
            }
            finally
            {
                RefreshTimer.Stop();
                this.SetBarsEnabled(true);
                this.ResetSkinButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Gives callers that need a void method a way to start ProcessWorkspaceAsync; those
        /// callers cannot wait for it to finish.
        /// </summary>
        private async void ProcessWorkspace()
        {
            await ProcessWorkspaceAsync();
        }
    }
}
