/*
 * Opens a scope unit, runs the main form on that handle until its message loop ends, then closes
 * the unit.
 */
using System;
using System.Windows.Forms;

namespace jPicoFishfinder1._0
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            short handle;
            Imports.OpenUnit(out handle);
            Application.Run(new Form1(handle));
            Imports.CloseUnit(handle);
        }
    }
}
