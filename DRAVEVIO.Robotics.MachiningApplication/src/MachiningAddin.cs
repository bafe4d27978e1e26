using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Calibration;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Simulation;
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
            AddCommand("GroupWorkEnvelope", "Work Envelope", "BtnSetWorkEnvelope", "Work Envelope", OnWorkEnvelope);
            CCCalibrationCollection.AddInId = RibbonTabId;
            AddCommand("GroupCalibration", "Calibration", CCCalibrationCollection.BTN_CALIBRATION_EXPLORER,
                "Calibration Explorer", OnCalibrationExplorer);
            AddCommand("GroupCalibration", "Calibration", CCCalibrationCollection.BTN_CALIBRATION_EXPORT,
                "Export Calibrations", OnCalibrationExport);
            AddCommand("GroupPathEdit", "Path", "BtnEditRobotPath", "Edit Robot Path", (sender, e) => CAMPathEdit.ShowLastOperation());
            AddCommand("GroupPathEdit", "Path", "BtnExportRapid", "Export to RAPID", OnExportRapid);
            AddCommand("GroupSimulation", "Simulation", "BtnSimulation", "Simulation", OnSimulation);
            AddCommand("GroupSimulation", "Simulation", "BtnEditCollisionSet", "Collision Set", OnEditCollisionSet);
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
                using (CalibrationExportResult result = new CalibrationExportResult(message, dialog.SelectedPath))
                {
                    result.ShowDialog(UIEnvironment.MainWindow);
                }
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
        /// Opens the simulation bar on the operations of the last program. The quick simulator
        /// solves the targets (in wobj0) with the task's robot and the program's tool; the path
        /// editor follows its slider; recalculating generates the operations again; a
        /// virtual-controller run first writes the program as the module it loads, whose zone the
        /// bar shows. A program without a robot path opens nothing; a warning says so.
        /// </summary>
        private static void OnSimulation(object sender, ExecuteCommandEventArgs e)
        {
            RsTask task = Station.ActiveStation.ActiveTask;
            ProgramGroupData program = SimulationProgram(false);
            if (program.All(op => op.RobotPath.Count == 0))
            {
                RALogger.Warning("The last program has no robot path to simulate.");
                return;
            }
            Kin kin = new Kin();
            kin.DefineRobotDH(task.Mechanism);
            kin.SetTool(program.Select(op => op.ToolData).FirstOrDefault(tool => tool != null) ?? task.ActiveTool, task.Mechanism);
            kin.SetWorkObject(null, task.Mechanism);
            kin.PrepareIKCalculation();
            Simulation simulation = new Simulation(task.Mechanism, CAMSetup.Instance.StationSettings.ExAxisList);
            simulation.QuickSimulator.kin = kin;
            UCProcessBar bar = new UCProcessBar(0);
            bar.SetSimulate(simulation);
            Action load = () =>
            {
                simulation.QuickSimulator.Setpath(program.ConvertAll(op => new SimPathProcedure(op)));
                bar.SetControl(simulation.Data.ShowPoints.Count, simulation.Data.PathNodes.Count);
            };
            load();
            bar.Recalculate += (s, args) =>
            {
                program = SimulationProgram(true);
                load();
            };
            bar.TrackBarUpdated += (operation, instruction) =>
            {
                if (CAMPathEdit.PathEdit != null)
                {
                    CAMPathEdit.PathEdit.UpdateSelectedNode(operation, instruction);
                }
            };
            bar.SimRunOrPause += running =>
            {
                if (running && !simulation.IsQuickSimulatorOn)
                {
                    RapidGenerator generator = new RapidGenerator { BaseDir = SimulationGlobal.VCFileFolder, TemplateDir = CAMSetup.Instance.RapidGenerator.TemplateDir };
                    generator._ExportSettings.exportUserDefinedAtts.updateValuesforVCSimulation(SimulationGlobal.VCModulename, SimulationGlobal.VCEntryPoint);
                    generator.Export(new List<ProgramGroupData> { program });
                    ExportUserDefinedAtts user = generator._ExportSettings.exportUserDefinedAtts;
                    bar.UpdateVCSimParam(user.Speed?.Name, user.Speed?.ToString(), user.Zone, user.ZONE.ToString());
                }
            };
            simulation.Show("Simulation", bar, RibbonTabId);
        }

        /// <summary>
        /// The operation data of the last program's operations, generated again first if asked.
        /// </summary>
        private static ProgramGroupData SimulationProgram(bool generate)
        {
            ProgramGroupData program = new ProgramGroupData();
            foreach (CAMOperation operation in CAMSetup.Instance.GetLastProgram().GetAllOperations())
            {
                if (generate)
                {
                    operation.GenerateOperation();
                }
                program.Add(operation.GetOperationData());
            }
            return program;
        }

        /// <summary>
        /// Edits the station's collision set; OK applies the tolerance (mm) to the collision check.
        /// </summary>
        private static void OnEditCollisionSet(object sender, ExecuteCommandEventArgs e)
        {
            using (FrmEditCS editor = new FrmEditCS())
            {
                editor.Tolerance = SimulationGlobal.CollisionTolerance * 1000;
                if (editor.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
                {
                    SimulationGlobal.CollisionTolerance = editor.Tolerance / 1000;
                }
            }
        }

        /// <summary>
        /// Writes the last program's operations as RAPID modules and logs the files written.
        /// </summary>
        private static void OnExportRapid(object sender, ExecuteCommandEventArgs e)
        {
            CAMProgramGroup program = CAMSetup.Instance.GetLastProgram() as CAMProgramGroup;
            string report = program != null ? program.ExportToRapid() : null;
            if (report != null)
                RALogger.Info("{0}", report);
            else
                RALogger.Warning("No program was exported to RAPID.");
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
            else if (string.IsNullOrEmpty(checker.Version))
            {
                RALogger.Info("{0}: no version could be read (check result: {1}).", App.DisplayName, checker.Result);
            }
            else
            {
                RALogger.Info("{0} is up to date (check result: {1}).", App.DisplayName, checker.Result);
            }
        }
    }
}
