// Example host (stand-in for the host program): opens the example station and loads the add-in.
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.MachiningApplication;

namespace ExampleHost
{
    /// <summary>
    /// The example host's entry point.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Opens the station, then the window, which loads the add-in through its start.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            ExampleStation.Open();
            Application.Run(new HostForm(MachiningAddin.AddinMain));
        }
    }
}
