/*
 * Runs MainForm as the application's main window on a multithreaded-apartment thread until it
 * closes.
 */
namespace Lines4PPC
{
    using System;
    using System.Windows.Forms;

    internal static class Program
    {
        [MTAThread]
        public static void Main(string[] args)
        {
            Application.Run(new MainForm());
        }
    }
}
