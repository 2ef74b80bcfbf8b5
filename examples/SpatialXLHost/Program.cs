// Excel's part for the SpatialXL add-in: the stand-in Excel application, then what VSTO does on loading the add-in
// (construct the [StartupObject] class with a factory and a service provider holding the application, then Initialize,
// InitializeDataBindings, FinishInitialization, which raises Startup), then the user's part: a workbook with X/Y/value
// rows and a click on the ribbon's "Show Map". Dialogs the add-in shows are printed and closed, as a user
// reading them and pressing OK.
using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Excel = Microsoft.Office.Interop.Excel;

namespace SpatialXLHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            var excel = new Excel.Application();
            var assembly = Assembly.Load(args.Length > 0 ? args[0] : "SpatialXL");
            var addInType = assembly.GetTypes().FirstOrDefault(t => typeof(AddInBase).IsAssignableFrom(t) && t.GetCustomAttribute<StartupObjectAttribute>() != null);
            if (addInType == null)
            {
                Console.WriteLine("No [StartupObject] add-in class in " + assembly.GetName().Name + ": nothing to run.");
                return 2;
            }

            var services = new ServiceContainer();
            services.AddService(typeof(Excel.Application), excel);
            var addIn = (AddInBase)Activator.CreateInstance(addInType, new Microsoft.Office.Tools.Excel.ApplicationFactory(), services);
            IEntryPoint entry = addIn;
            entry.Initialize();
            entry.InitializeDataBindings();
            entry.FinishInitialization();
            excel.COMAddIns.Add(new Microsoft.Office.Core.COMAddIn("SpatialXL", addIn.ComAddInObject));
            Console.WriteLine("Add-in " + addInType.FullName + " started; ribbons: " + addIn.RibbonObjects.Count);

            var book = excel.Workbooks.Add();
            var sheet = (Excel.Worksheet)book.ActiveSheet;
            sheet.Range["A1:C5"].Value2 = new object[,] { { "X", "Y", "Value" }, { 100.0, 200.0, 1.5 }, { 150.0, 260.0, 2.5 }, { 210.0, 240.0, 4.0 }, { 260.0, 300.0, 3.0 } };
            // Not selected: the ribbon's "Auto Select" is on, so a selection would already ask for the map (and the licence).
            Console.WriteLine("Workbook " + book.Name + ": " + sheet.UsedRange.Address);

            var showMap = addIn.RibbonObjects.OfType<RibbonBase>().SelectMany(r => r.Tabs).SelectMany(t => t.Groups).SelectMany(g => g.Items)
                .OfType<RibbonButton>().FirstOrDefault(b => b.Label == "Show Map");
            if (showMap == null)
            {
                Console.WriteLine("No \"Show Map\" button on the add-in's ribbon.");
                return 3;
            }

            // The user's part while the add-in runs: read each dialog it opens and close it; stop when none is left.
            var timer = new Timer { Interval = 500 };
            int idle = 0, seen = 0;
            timer.Tick += (s, e) =>
            {
                var dialogs = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList();
                foreach (var dialog in dialogs)
                {
                    seen++;
                    Console.WriteLine("Dialog \"" + dialog.Text + "\": " + string.Join(" | ", Texts(dialog)));
                    dialog.Close();
                }
                idle = dialogs.Count == 0 ? idle + 1 : 0;
                if (idle >= 6 || seen > 10) Application.ExitThread();
            };
            var host = new Form { ShowInTaskbar = false, Opacity = 0 };
            host.Shown += (s, e) => { timer.Start(); Console.WriteLine("Clicking \"Show Map\""); showMap.PerformClick(); };
            Application.Run(host);
            Console.WriteLine("Done: " + (excel.StatusBar ?? ""));
            return 0;
        }

        private static string[] Texts(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c.Text }.Concat(Texts(c))).Concat(MessageText(control)).Where(t => !string.IsNullOrWhiteSpace(t)).ToArray();

        // Mono's message box draws its text itself (a private field), not through a label.
        private static string[] MessageText(Control control) =>
            control.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(string) && f.Name.IndexOf("text", StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(f => (string)f.GetValue(control)).ToArray();
    }
}
