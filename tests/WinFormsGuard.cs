using System;
using System.Linq;
using System.Windows.Forms;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace BrireLix.Tests
{
    /// <summary>Sends posted continuations to a form's own thread (Mono's WindowsFormsSynchronizationContext posts to the thread that first made one).</summary>
    internal sealed class WinFormsFormContext : System.Threading.SynchronizationContext
    {
        private readonly Control control;
        public WinFormsFormContext(Control control) { this.control = control; }
        public override void Post(System.Threading.SendOrPostCallback d, object state) => control.BeginInvoke(d, state);
    }

    /// <summary>
    /// Keeps one screen's fault from stopping the whole run under Mono: an exception thrown in a window procedure is written out
    /// (without a handler Mono calls Application.Exit, which closes every form of the run), and a message box that no test
    /// closes is closed after a few seconds instead of waiting for a click forever.
    /// </summary>
    internal static class WinFormsGuard
    {
        private static System.Threading.Timer timer;
        private static System.Collections.Generic.List<Form> openAtLastTick = new System.Collections.Generic.List<Form>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Start()
        {
            Application.ThreadException += (s, e) => Console.Error.WriteLine("WinForms exception: " + e.Exception);
            timer = new System.Threading.Timer(_ =>
            {
                // Only a box already open at the previous tick is closed, so a test still has time to read a box opened just now.
                var open = Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox") && f.IsHandleCreated).ToList();
                foreach (var box in open.Where(openAtLastTick.Contains))
                {
                    Console.Error.WriteLine("Message box left open, closed: " + box.Text);
                    box.BeginInvoke((Action)box.Close);
                }
                openAtLastTick = open;
            }, null, 5000, 5000);
        }
    }
}
