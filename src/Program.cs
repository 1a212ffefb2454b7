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
                Application.Run(new Starting());
            }
            catch (Exception e)
            {
                System.IO.StreamWriter file = new System.IO.StreamWriter("error.txt");
                String tmp = "error: " + e.Message +"\n";
                file.WriteLine(tmp);
                file.Flush();
            }
        }
    }
}
