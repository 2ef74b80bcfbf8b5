using System;
using System.Windows.Forms;
using Veldevik.Editor;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Scripting;

namespace BrireLix.Spatial.Controls
{
  public static partial class ScriptEditHelpers
  {
    /// <summary>
    /// Test run of an editor's script (Ctrl+P and the "Test Run" menu): the text runs once through the JavaScript executor
    /// on a scene manager of its own; the outcome, or the error with its line, is shown.
    /// </summary>
    static void TestRun(SyntaxEdit tb)
    {
      try
      {
        new JavaScriptExecutor(new SceneManager()).Execute(new ScriptItem { Script = tb.Text });
        MessageBox.Show("The script ran without errors.", "Test Run");
      }
      catch (ScriptExecutionException ex)
      {
        MessageBox.Show("Line " + ex.Line + ", column " + ex.Column + ": " + ex.Message, "Test Run", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Test Run", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
  }
}
