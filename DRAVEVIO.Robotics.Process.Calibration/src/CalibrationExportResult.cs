/*
 * Shows an export result message in a read-only text box under localized captions, with a button
 * that opens the export directory.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    public partial class CalibrationExportResult : Form
    {
        private string _exportDir = null;
        public CalibrationExportResult(string message, string dir)
        {
            InitializeComponent();
            _exportDir = dir;
            _textBox.Text = message;
            _textBox.ReadOnly = true;
            //Set Text
            this.Text = App.Resources.CalibrationExportResult;
            _groupBox.Text = App.Resources.Result;
            _openDirLocationButton.Text = App.Resources.EXPORT_OPEN_LOCATION;
        }

        private void _openDirLocationButton_Click(object sender, EventArgs e)
        {
            // Hands the stored directory path to the shell through Process.Start, which opens it
            // with the system's default handler for that path.
            System.Diagnostics.Process.Start(_exportDir);
        }
 
    }
}
