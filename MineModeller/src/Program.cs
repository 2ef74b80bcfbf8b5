/*
 * Entry point with two modes. With no arguments it detaches from the console and runs MainForm as
 * a windowed application. With arguments it prints a banner and, when the first one is configure,
 * runs Configurator.UpdateUserSettings and prints either its Message or its ErrorCode.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MineModeller
{
    static class Program
    {
        [DllImport("Kernel32", EntryPoint="FreeConsole")]
        private static extern bool FreeConsole();


        [STAThread]
        static void Main(string[] args)
        {
            // GetLength(0) is the array length, so any argument at all, even an unknown one,
            // selects console mode.
            if (args.GetLength(0) == 0)
            {
                try
                {
                    FreeConsole();
                }
                catch (DllNotFoundException)
                {
                    // Kernel32 is a Windows library: under Mono there is nothing to release.
                }
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
            }
            else
            {
                Console.WriteLine();
                Console.WriteLine("MineModeller Connect Configurator");
                Console.WriteLine("Copyright (c) BrireLix Software Solutions 2019");
                Console.WriteLine("https://brirelix.biz");
                Console.WriteLine();
                // The true argument makes the comparison case-insensitive, so CONFIGURE also
                // works; only args[0] is examined.
                if (string.Compare(args[0], "configure", true) == 0)
                {
                    var c = new Configurator();
                    if (c.UpdateUserSettings())
                    {
                        Console.WriteLine($"Succeeded:\r\n {c.Message}");
                    }
                    else
                    {
                        Console.WriteLine($"Failed:\r\n {c.ErrorCode}");
                    }
                }
                else
                {
                    Console.WriteLine("Usage:\r\n MineModeller [configure]");
                }
            }
        }
    }
}
