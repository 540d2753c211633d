/*
 * Runs a new KemuForm as the main window on a single-threaded apartment thread.
 */
using System;
using System.Windows.Forms;

namespace Winform_Spread7_2_DemoShow
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new KemuForm());
        }
    }
}
