/*
 * Enables visual styles, sets the default text rendering, then runs the main form's message loop
 * until the form closes.
 */
using System;
using System.Windows.Forms;

namespace DrareTro
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
