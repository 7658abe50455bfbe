/*
 * Entry point: runs MainForm on a single-threaded apartment thread.
 */
using System;
using System.Windows.Forms;

namespace Explorer
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
