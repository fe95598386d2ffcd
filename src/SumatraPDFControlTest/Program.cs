/*
 * Fills Globals' hardware code and info, then runs the main MDI window until it closes, so forms
 * it opens can read both.
 */
using System;
using System.Windows.Forms;
using SumatraPDFControlTest.Utils;

namespace SumatraPDFControlTest
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Tools.SetHardwareCode();
            Tools.SetHardwareInfo();
            Application.Run(new MDIParent1());
        }
    }
}
