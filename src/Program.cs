/*
 * Enables visual styles and runs the main window on favourites.xml in the executable's folder.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Favourite
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm(Path.Combine(Application.StartupPath, "favourites.xml")));
        }
    }
}
