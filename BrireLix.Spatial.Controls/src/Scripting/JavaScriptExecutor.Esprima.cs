using System;
using System.Collections.Generic;
using System.Linq;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.VU;
using Jint;

namespace BrireLix.Spatial.Controls.Scripting
{
  /// <summary>
  /// Implementaiton of an IScriptExecute which executes ScriptItems
  /// </summary>
  public class JavaScriptExecutor : BrireLix.Spatial.Scripting.IScriptExecute
  {
    SceneManager sceneManager;

    /// <summary>
    /// Construct a new ScriptExecutor
    /// </summary>
    /// <param name="sceneManager"></param>
    public JavaScriptExecutor(SceneManager sceneManager)
    {
      this.sceneManager = sceneManager;
    }

    /// <summary>
    /// Ecexute the script supplied by sy.ScriptItem.Script, and sets the sy.ScriptItem.Environment
    /// to a new JavaScript environment if it is not already set
    /// </summary>
    /// <param name="item"></param>
    public void Execute(ScriptItem item)
    {
      // The first execution creates an environment and stores it on the item. Later runs reuse it,
      // so the handlers registered on that environment stay attached.
      if (item.Environment == null)
      {
        item.Environment = new JavaScriptEnvironment(sceneManager);
      }
      // If an environment of a different type is already set, this cast yields null, and the
      // Execute call below will fail.
      var environment = item.Environment as JavaScriptEnvironment;
      // The wait cursor is shown only for the duration of execution and is restored on dispose,
      // even when the script throws.
      using (var cursor = new WaitCursor())
      {
        environment.Execute(item.Script);
      }
    }

    /// <summary>
    /// Gets the string identifier of the langauge supported by this executor
    /// </summary>
    public string Language
    {
      get { return ParserType.JAVASCRIPT; }
    }

    /// <summary>
    /// Validate a script, returning the result
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public IList<ScriptExecutionException> Validate(ScriptItem item)
    {
      var r = new List<ScriptExecutionException>();
      try
      {
        // Validation only parses the script with Esprima and never runs it. Only the first syntax
        // error is reported, and an empty list means the script parsed successfully.
        new Esprima.JavaScriptParser().ParseScript(item.Script);
      }
      catch (Esprima.ParserException e)
      {
        r.Add(new ScriptExecutionException(e.Message, e.LineNumber, e.Column));
      }
      catch (Exception e)
      {
        // Failures that are not parse errors carry no position, so they are reported at line 0,
        // column 0.
        r.Add(new ScriptExecutionException(e.Message, 0, 0));
      }
      return r;
    }

    object hostObject;
    /// <summary>
    /// Host object used to resolve references from the script
    /// </summary>
    public object HostObject
    {
      get { return hostObject; }
      set { hostObject = value; }
    }
  }
}
