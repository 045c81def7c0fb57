/*
 * Runs the duplicate-label form as the application's main window on a single-threaded apartment
 * thread, after turning on visual styles, until that form closes.
 */
using System;
using System.Windows.Forms;
using ALDELIN.NET.FixDuplicateLabels.WaterGEMS.Forms;

namespace ALDELIN.NET.FixDuplicateLabels.WaterGEMS
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FixDuplicateLabelsForm());
        }
    }
}
