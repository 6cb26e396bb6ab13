using System;
using System.Windows.Forms;

namespace nsRandomPhotoScreensaver
{
    static class Program
    {
        /// <summary>
        /// /s runs the screensaver; /c (also /c:1234) or no argument opens the settings dialog;
        /// anything else, such as the preview's /p, exits.
        /// </summary>
        [STAThread]
        static void Main (string[] args)
        {
            string arg = args.Length > 0 ? args[0].ToLower () : "/c";

            Application.EnableVisualStyles ();
            if (arg == "/s")
                Application.Run (new fScreensaver (new fConfig ()));
            else if (arg.StartsWith ("/c"))
                Application.Run (new fConfig ());
        }
    }
}
