/*
 * Starts the Windows Forms program on a single-threaded apartment thread and opens the main
 * window, passing the first command-line argument when there is one.
 */
using System;
using System.Windows.Forms;

namespace _350Client
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length > 0)
            {
                Application.Run(new Form1(args[0]));
            }
            else
            {
                Application.Run(new Form1());
            }
        }
    }
}
