/*
 * Runs and checks JavaScript script items against one scene manager. Execute attaches a
 * JavaScriptEnvironment to an item the first time it runs, then reuses it on later runs, so engine
 * state and handlers stay with that item. Validate only parses the script and reports syntax
 * errors without running anything.
 */
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Acornima;
using Acornima.Ast;

namespace BrireLix.Spatial.Controls.Scripting
{
    public class JavaScriptExecutor : IScriptExecute
    {
        private SceneManager manager;
        private object hostObject;

        public JavaScriptExecutor(SceneManager sceneManager)
        {
            this.manager = sceneManager;
        }
        public string Language => "JavaScript";

        public object HostObject { get => hostObject; set => hostObject = value; }

        public void Execute(ScriptItem item)
        {
            if (item.Environment == null)
            {
                // Created once per item and kept on it, so a second run sees what the first left
                // behind.
                item.Environment = new JavaScriptEnvironment(manager);
            }
            var jse = item.Environment as JavaScriptEnvironment;
            // The using block ends the wait cursor even when the script throws.
            using (new WaitCursor(null))
            {
                try { jse.Execute(item.Script); } finally { item.LastException = jse.LastException; }
            }
        }

        public IList<ScriptExecutionException> Validate(ScriptItem item)
        {
            // An empty list means the script parsed; parsing stops at the first syntax error, so
            // the list holds at most one entry.
            List<ScriptExecutionException> list = new List<ScriptExecutionException>();
            try
            {
                var p = new Acornima.Parser();
                var ast = p.ParseScript(item.Script);
            }
            catch (Acornima.ParseErrorException ex)
            {
                list.Add(new ScriptExecutionException(ex.Message, ex.LineNumber, ex.Column));
            }
            catch (Exception ex)
            {
                list.Add(new ScriptExecutionException(ex.Message, 0, 0));
            }
            return list;
        }
    }
}
