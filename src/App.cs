/*
 * Keeps the command-line arguments from application startup in a static field that the main window
 * reads.
 */
using System.Windows;

namespace Assembler
{
    public partial class App: Application
    {
        public App()
        {

        }

        /// <summary>
        /// Stays null when the application starts with no arguments.
        /// </summary>
        public static string[] mArgs;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (e.Args.Length != 0)
            {
                mArgs = e.Args;
            }
        }
    }
}
