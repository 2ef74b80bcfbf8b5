/*
 * Runs script text in the engine and turns any failure into a ScriptExecutionException, which is
 * kept in lastException so LastException reports it. Scene manager events arrive through the nine
 * private handlers at the end, and each passes its own event name to Raise.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.Scripting;
using Jint;
using Jint.Native;

namespace BrireLix.Spatial.Controls.Scripting
{
    /// <summary>
    /// The running half of the environment: Execute runs a script in the engine (made on first use),
    /// and each scene event subscribed through AddHandler calls the script function bound to it.
    /// </summary>
    public partial class JavaScriptEnvironment
    {
        public void Execute(string script)
        {
            if (je == null)
                RefreshEngine();
            try
            {
                // Cleared before each run, so a successful run leaves LastException null.
                lastException = null;
                je.Execute(script);
            }
            catch (Jint.Runtime.JavaScriptException ex)
            {
                // Jint errors carry a script location, so the line and column come from its start.
                lastException = new ScriptExecutionException(ex.Message, ex.Location.Start.Line, ex.Location.Start.Column);
                throw lastException;
            }
            catch (Exception ex) when (!(ex is ScriptExecutionException))
            {
                // Other failures have no position, so both are 0; the filter lets a
                // ScriptExecutionException pass through without being wrapped again.
                lastException = new ScriptExecutionException(FullMessage(ex), 0, 0);
                throw lastException;
            }
        }

        private void Raise(string evt, object sender, object args)
        {
            HandlerInfo hi = eventMaps[evt];
            // The script function runs only while the handler is active and defined, with sender
            // and args converted into its two arguments.
            if (hi.Active && hi.Handler != null && !hi.Handler.IsUndefined())
                je.Invoke(hi.Handler, JsValue.FromObject(je, sender), JsValue.FromObject(je, args));
        }

        /// <summary>
        /// A click, for example, reaches Raise as "MouseClick" along with its MouseEventArgs.
        /// </summary>
        private void MouseClick(object sender, MouseEventArgs e) => Raise("MouseClick", sender, e);
        private void MouseDoubleClick(object sender, MouseEventArgs e) => Raise("MouseDoubleClick", sender, e);
        private void MouseMove(object sender, MouseEventArgs e) => Raise("MouseMove", sender, e);
        private void MouseDown(object sender, MouseEventArgs e) => Raise("MouseDown", sender, e);
        private void MouseUp(object sender, MouseEventArgs e) => Raise("MouseUp", sender, e);
        private void MouseWheel(object sender, MouseEventArgs e) => Raise("MouseWheel", sender, e);
        private void KeyPress(object sender, KeyPressEventArgs e) => Raise("KeyPress", sender, e);
        private void Click(object sender, EventArgs e) => Raise("Click", sender, e);
        private void DoubleClick(object sender, EventArgs e) => Raise("DoubleClick", sender, e);
    }
}
