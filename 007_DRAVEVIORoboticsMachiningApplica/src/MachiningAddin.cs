using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Calibration;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.WorkEnvelope;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// The add-in's start: the host calls AddinMain when it loads the add-in.
    /// </summary>
    public static class MachiningAddin
    {
        /// <summary>
        /// Id of the add-in's ribbon tab.
        /// </summary>
        public const string RibbonTabId = "Addin_CamConvert_ID";

        /// <summary>
        /// The add-in's name, version and recorded version.
        /// </summary>
        public static RAApp App { get; private set; }

        /// <summary>
        /// The calibration sets that the explorer shows and the export writes: the machining
        /// setup's, saved with the station.
        /// </summary>
        public static CCCalibrationCollection CalibrationCollection
        {
            get { return CAMSetup.Instance.CalibrationCollection; }
        }

        /// <summary>
        /// Called by the host when it loads the add-in: records the version, starts the version
        /// check and, with a valid licence, sets the add-in going.
        /// </summary>
        public static void AddinMain()
        {
            App = new RAApp("MachiningPowerPac", "Machining PowerPac",
                Assembly.GetExecutingAssembly().GetName().Version.ToString());
            App.SaveVersion();
            App.VersionChecker.OnResult = OnVersionCheckResult;
            App.VersionChecker.Start(false);
            if (!LicenseChecker.IsValidLicense())
            {
                RALogger.Warning("{0}: no valid licence, the add-in is not started.", App.DisplayName);
                return;
            }
            Initialize();
        }

        /// <summary>
        /// What the add-in does once its licence is valid: points the machining setup at the
        /// add-in's folder (its libraries lie there), hooks the setup to the station's save and
        /// load, and adds its ribbon tab and commands.
        /// </summary>
        public static void Initialize()
        {
            CAMSetup.AppDir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            Station.Saving -= OnStationSaving;
            Station.Saving += OnStationSaving;
            Station.Loaded -= OnStationLoaded;
            Station.Loaded += OnStationLoaded;
            RibbonTab tab = new RibbonTab(RibbonTabId, "Machining PowerPac");
            UIEnvironment.RibbonTabs.Add(tab);
            AddCommand("GroupPathEdit", "Path", "BtnEditRobotPath", "Edit Robot Path", (sender, e) => CAMPathEdit.ShowLastOperation());
            AddCommand("GroupWorkEnvelope", "Work Envelope", "BtnSetWorkEnvelope", "Work Envelope", OnWorkEnvelope);
            CCCalibrationCollection.AddInId = RibbonTabId;
            AddCommand("GroupCalibration", "Calibration", CCCalibrationCollection.BTN_CALIBRATION_EXPLORER,
                "Calibration Explorer", OnCalibrationExplorer);
            AddCommand("GroupCalibration", "Calibration", CCCalibrationCollection.BTN_CALIBRATION_EXPORT,
                "Export Calibrations", OnCalibrationExport);
        }

        /// <summary>
        /// Stores the machining setup in the station the host saves.
        /// </summary>
        private static void OnStationSaving(object sender, EventArgs e)
        {
            new StationSerializer().OnSave();
        }

        /// <summary>
        /// Reads the machining setup from the station the host has opened.
        /// </summary>
        private static void OnStationLoaded(object sender, EventArgs e)
        {
            new StationSerializer().OnLoad();
        }

        /// <summary>
        /// Opens the calibration explorer on the add-in's calibration sets.
        /// </summary>
        private static void OnCalibrationExplorer(object sender, ExecuteCommandEventArgs e)
        {
            CalibrationExplorer explorer = CalibrationExplorer.Instance;
            explorer.CalibrationCollection = CalibrationCollection;
            explorer.UpdateTreeView();
            ToolWindowManager.Add(CalibrationExplorer.kCalibrationExplorer, "Calibration Explorer", explorer,
                DockStyle.Left, RibbonTabId);
        }

        /// <summary>
        /// Writes each calibration set as a RAPID module into a folder the user picks, then shows
        /// the files written or the error.
        /// </summary>
        private static void OnCalibrationExport(object sender, ExecuteCommandEventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(UIEnvironment.MainWindow) != DialogResult.OK)
                {
                    return;
                }
                List<string> files;
                string error;
                bool written = new CCCalibrationFormatter(CalibrationCollection).ToFiles(dialog.SelectedPath, out files,
                    out error);
                string message = written ? string.Join("\n", files) : error;
                new CalibrationExportResult(message, dialog.SelectedPath).ShowDialog(UIEnvironment.MainWindow);
            }
        }

        /// <summary>
        /// Opens the robot work-envelope editor in a tool window.
        /// </summary>
        private static void OnWorkEnvelope(object sender, ExecuteCommandEventArgs e)
        {
            ToolWindowManager.Add("EditorRobotWorkspace", "Robot Workspace", new EditorRobotWorkspace(), DockStyle.Left,
                RibbonTabId);
        }

        /// <summary>
        /// Adds a command button to a group of the add-in's tab, making the group when it is new.
        /// </summary>
        private static CommandBarButton AddCommand(string groupId, string groupCaption, string id, string caption,
            ExecuteCommandEventHandler execute)
        {
            RibbonTab tab = UIEnvironment.RibbonTabs[RibbonTabId];
            RibbonGroup group = tab.Groups[groupId];
            if (group == null)
            {
                group = new RibbonGroup(groupId, groupCaption);
                tab.Groups.Add(group);
            }
            CommandBarButton button = new CommandBarButton(id, caption);
            button.ExecuteCommand += execute;
            group.Controls.Add(button);
            return button;
        }

        private static void OnVersionCheckResult(MachiningVersionChecker checker)
        {
            if (checker.HasNewVersion)
            {
                RALogger.Info("A new version of {0} is available: {1}", App.DisplayName, checker.Version);
            }
            else
            {
                RALogger.Info("{0} is up to date (check result: {1}).", App.DisplayName, checker.Result);
            }
        }
    }
}
