using System;
using System.Windows.Forms;

namespace GLSVengine
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Starting starting = new Starting();
                DateTime last = DateTime.Now;
                // Each idle pass redraws the window and hands it the frame rate. The controls are
                // refreshed (painted at once) rather than only invalidated: under Mono a paint left
                // pending at idle time keeps the window's timers from firing.
                Application.Idle += delegate
                {
                    DateTime now = DateTime.Now;
                    double milliseconds = Math.Max(1, (now - last).TotalMilliseconds);
                    last = now;
                    starting.SetSecondsPerFrame((int)Math.Round(1000 / milliseconds));
                    foreach (Control control in starting.Controls)
                        control.Refresh();
                };
                Application.Run(starting);
            }
            catch (Exception e)
            {
                System.IO.StreamWriter file = new System.IO.StreamWriter("error.txt");
                file.WriteLine("error: " + e.Message + "\n");
                file.Flush();
                file.Close();
            }
        }
    }
}
