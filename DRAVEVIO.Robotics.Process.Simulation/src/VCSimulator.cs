/*
 * Runs a simulation of the robot program on a virtual controller. Start makes sure the RAPID
 * module file is loaded into the controller task, puts the robot and external axes at home, and
 * starts the station simulation. Pause, Resume and Stop drive that same simulation and the
 * collision and state-change handlers Start subscribes. A reload happens only when NeedReloadRapid
 * finds the entry point changed, the module file's hash different from the one last loaded, or the
 * entry routine missing. In that case LoadToVC sets the simulated controller, auto mode and motors
 * on before replacing the program. Both hashes are static, so all instances share which file was
 * last loaded.
 */
using System;
using System.Collections.Generic;

using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using System.Windows.Forms;

using System.Threading;
using System.Security.Cryptography;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Overrides Start, Pause, Resume and Stop; each first calls the base version and then acts on
    /// the station Simulator.
    /// </summary>
    public class VCSimulator: CAMSimulator
    {
        private Controller _controller;
        private Task _task;
        private Mechanism _robot;
        private RsMechanicalUnit[] _exAxisList;

        private bool _stopCalled;


        /// <summary>
        /// Hash of the module file taken when Load last succeeded. It is null until the first load,
        /// so the first Start, which sets a non-null current hash, always reloads.
        /// </summary>
        private static string _loadedProgramHashCode = null;

        /// <summary>
        /// Set by Start from the file on disk; a value different from the loaded hash forces a
        /// reload.
        /// </summary>
        private static string _currentProgramHashCode;

        public static string CurrentProgramHashCode
        {
            get
            {
                return _currentProgramHashCode;
            }
            set
            {
                _currentProgramHashCode = value;
            }
        }

        /// <summary>
        /// The robot and the external axes are sent home in Start; null entries in exAxisList are
        /// skipped there.
        /// </summary>
        public VCSimulator(Mechanism robot, RsMechanicalUnit[] exAxisList)
        {
            _robot = robot;
            _exAxisList = exAxisList;
            Reset();
        }

        /// <summary>
        /// Reads controller and task again from SimulationGlobal; Start fails with a message when
        /// either is null.
        /// </summary>
        public void Reset()
        {
            _controller = SimulationGlobal.CONTROLLER;
            _task = SimulationGlobal.TASK;
        }

        /// <summary>
        /// Builds folder/name/name.mod from SimulationGlobal, the one path used both for hashing in
        /// Start and for loading in Load.
        /// </summary>
        private string GetAbsolutePathOfMainRapidModule()
        {
            return System.IO.Path.Combine(SimulationGlobal.VCFileFolder, SimulationGlobal.VCModulename, SimulationGlobal.VCModulename + ".mod");
        }

        /// <summary>
        /// Returns false when the file is missing. When this process already holds mastership it
        /// loads directly; otherwise it requests mastership and releases it at the end of the using
        /// block. UnLoad deletes the program before the module is loaded in Replace mode, and each
        /// step is followed by a one-second sleep.
        /// </summary>
        private bool LoadRapid(string filePath)
        {
            if (!System.IO.File.Exists(filePath))
            {
                return false;
            }
            // Loading happens only while RAPID is stopped; otherwise the method returns false
            // without loading anything.
            Logger.AddMessage("Load Rapid, isMaster:" + _controller.Rapid.IsMaster + " task state: " + _task.ExecutionStatus);
            if (_controller.Rapid.IsMaster)
            {
                if (_controller.Rapid.ExecutionStatus == ExecutionStatus.Stopped)
                {
                    UnLoad();
                    _task.LoadModuleFromFile(filePath, RapidLoadMode.Replace);
                    System.Threading.Thread.Sleep(1000);
                }
                else
                {
                    return false;
                }

            }
            else
            {
                using (Mastership m = Mastership.Request(_controller.Rapid))
                {
                    if (_controller.Rapid.ExecutionStatus == ExecutionStatus.Stopped)
                    {
                        UnLoad();
                        _task.LoadModuleFromFile(filePath, RapidLoadMode.Replace);
                        System.Threading.Thread.Sleep(1000);
                    }
                    else
                    {
                        return false;
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// PrepareVC runs before Load so that the controller is in auto mode with motors on before
        /// the program is replaced; it stops at the first failure.
        /// </summary>
        public bool LoadToVC()
        {
            if (!PrepareVC()) return false;
            if (!Load()) return false;
            return true;
        }

        private void UnLoad()
        {
            _task.DeleteProgram();
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Leaves the robot task's parent as the only one of the station's IRC5 controllers among
        /// the simulated objects: every one of them is removed, then the parent is added. A
        /// controller not in auto mode is switched through the virtual panel with a 5000 ms
        /// timeout; a failed switch or an exception returns false. Motors are then switched on.
        /// </summary>
        private bool PrepareVC()
        {
            Station station = Station.ActiveStation;

            foreach (RsIrc5Controller controller in station.Irc5Controllers)
            {
                if (Simulator.ActiveConfiguration.SimulatedObjects.Contains(controller))
                {
                    Simulator.ActiveConfiguration.SimulatedObjects.Remove(controller);
                }
            }

            Simulator.ActiveConfiguration.SimulatedObjects.Add(_robot.Task.Parent);

            if (_controller.OperatingMode != ControllerOperatingMode.Auto)
            {
                try
                {
                    VirtualPanel vp = VirtualPanel.Attach(_controller);
                    vp.AcknowledgeModeChanges = true;
                    vp.ChangeMode(ControllerOperatingMode.Auto, 5000);
                    if (_controller.OperatingMode != ControllerOperatingMode.Auto)
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }

            if (!SetControllerState(ControllerState.MotorsOn)) return false;
            return true;
        }
        /// <summary>
        /// Reloads only when NeedReloadRapid still says so. On success it records the file hash, so
        /// later Starts skip the reload while the file is unchanged. It then enables the task, sets
        /// the entry point, turns on simulation of the task, clears the trace and refreshes the
        /// graphics.
        /// </summary>
        private bool Load()
        {
            if (NeedReloadRapid())
            {
                Station sta = Station.ActiveStation;

                string path = GetAbsolutePathOfMainRapidModule();

                if (LoadRapid(path))
                {
                    _loadedProgramHashCode = ComputeHash(path);
                    SetEnable(true);
                    _robot.Task.EntryPoint = SimulationGlobal.VCEntryPoint;
                    _robot.Task.Simulate = true;
                    _robot.Task.Mechanism.ClearTrace();
                    System.Threading.Thread.Sleep(100);
                    GraphicControl.ActiveGraphicControl.Update();
                    System.Windows.Forms.Application.DoEvents();
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Chooses the virtual time mode from the options. With AutoVTMode on, it uses Average only
        /// when the event table has entries. With AutoVTMode off or missing, it uses Average only
        /// when FreeRun is set and false. Otherwise it uses None.
        /// </summary>
        private void HandleVirtualTimeMode()
        {
            bool vt = false;
            bool haveEvents = Simulator.ActiveConfiguration.EventTable.EventTableEntries.Count > 0;

            object autovt = Options.GetValue("RobotStudio", "VirtualTime.AutoVTMode");
            object freerun = Options.GetValue("RobotStudio", "VirtualTime.FreeRun");
            if (autovt != null && (bool)autovt)
            {
                if (haveEvents)
                {
                    vt = true;
                }
            }
            else if (freerun != null && !(bool)freerun)
            {
                vt = true;
            }

            if (vt)
            {
                Simulator.ActiveConfiguration.VirtualTimeMode = VirtualTimeMode.Average;
            }
            else
            {
                Simulator.ActiveConfiguration.VirtualTimeMode = VirtualTimeMode.None;
            }
        }
        /// <summary>
        /// Only Completed is acted on: it runs Stop, which also removes this handler.
        /// </summary>
        private void Simulator_StateChanged(object sender, System.EventArgs e)
        {
            if (Simulator.State == SimulationState.Running)
            {
            }
            else if (Simulator.State == SimulationState.Completed)
            {
                Stop();
            }
            else
            {
            }
        }
        /// <summary>
        /// Returns true at once when the task already has the wanted state; otherwise it sets it,
        /// requesting mastership when none is held. Load ignores the result.
        /// </summary>
        private bool SetEnable(bool enabled)
        {
            bool result = false;
            if (_task.Enabled != enabled)
            {
                if (_controller.Rapid.IsMaster)
                {
                    _task.Enabled = enabled;
                    result = true;
                }
                else
                {
                    using (Mastership m = Mastership.Request(_controller.Rapid))
                    {
                        _task.Enabled = enabled;
                        result = true;
                    }
                }
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Works only in auto mode, otherwise it returns false. It sets the state and polls every
        /// 100 ms up to 200 times, so it waits about 20 seconds at most before reporting false.
        /// </summary>
        private bool SetControllerState(ControllerState State)
        {
            if (_controller.State == State)
                return true;

            bool ret = false;
            if (_controller.OperatingMode == ControllerOperatingMode.Auto)
            {
                _controller.State = State;

                int waittimes = 0;
                while (_controller.State != State && waittimes < 200)
                {
                    System.Threading.Thread.Sleep(100);
                    waittimes++;
                }

                if (_controller.State == State)
                    ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Returns true when the entry point differs or the hashes differ. It returns false only
        /// when both match and a routine named VCEntryPoint exists in the module VCModulename.
        /// </summary>
        public bool NeedReloadRapid()
        {
            if (_robot.Task.EntryPoint != SimulationGlobal.VCEntryPoint)
                return true;

            if (CurrentProgramHashCode != _loadedProgramHashCode)
                return true;

            Module[] modules = _task.GetModules();
            if (modules != null)
            {
                foreach (DRAVEVIO.Robotics.Controllers.RapidDomain.Module module in modules)
                {
                    if (module.Name == SimulationGlobal.VCModulename)
                    {
                        DRAVEVIO.Robotics.Controllers.RapidDomain.Routine[] routines = module.GetRoutines();
                        if (routines != null)
                        {
                            foreach (DRAVEVIO.Robotics.Controllers.RapidDomain.Routine routine in routines)
                            {
                                if (routine.Name == SimulationGlobal.VCEntryPoint)
                                    return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Both callbacks are invoked without a null check, ResetCollisionIcon at every Start and
        /// ShowCollisionIcon on each entered collision, so both must be set before Start.
        /// </summary>
        public delegate bool CollisionIconControl();

        public CollisionIconControl ShowCollisionIcon;
        public CollisionIconControl ResetCollisionIcon;

        /// <summary>
        /// When true, a collision while the simulation is running stops it through
        /// StopWhenCollision.
        /// </summary>
        public bool SetStopWhenHaveCollision;
        /// <summary>
        /// Shows a message, calls Stop and returns false when the controller or task is missing,
        /// the module file can't be hashed, or loading fails.
        /// </summary>
        public override bool Start()
        {
            base.Start();

            // Subscribed before the checks below; each failure path calls Stop, which removes it
            // again.
            CollisionDetector.Collision += new CollisionEventHandler(StopWhenCollision);
            ResetCollisionIcon();

            string error = string.Empty;

            if (_controller == null || _task == null)
                error = "Fail to Start, make sure the controller is ready!";

            if (error.Length > 0)
            {
                MessageBox.Show(error);
                Stop();
                return false;
            }

            try
            {
                // Hashing the file on disk here is what lets NeedReloadRapid see an edited module.
                VCSimulator.CurrentProgramHashCode = ComputeHash(GetAbsolutePathOfMainRapidModule());
            }
            catch (Exception)
            {
                MessageBox.Show("Fail to Start, the RAPID module file cannot be read!");
                Stop();
                return false;
            }

            if (NeedReloadRapid())
            {
                if (!LoadToVC())
                {
                    MessageBox.Show("Failed to prepare for vc!");
                    Stop();
                    return false;
                }
            }

            Simulator.ProcessTimerEnabled = true;
            Simulator.ResetProcessTimer();
            // Removing before adding keeps a single StateChanged subscription even when Start runs
            // again from Resume.
            Simulator.StateChanged -= new System.EventHandler(Simulator_StateChanged);
            Simulator.StateChanged += new System.EventHandler(Simulator_StateChanged);

            System.Threading.Thread.Sleep(100);
            System.Windows.Forms.Application.DoEvents();
            
            HandleVirtualTimeMode();
            Simulator.RecordingEnabled = false;

            // Each external axis and then the robot are set to their home joint values, so every
            // run starts from the same pose.
            foreach (RsMechanicalUnit joint in _exAxisList)
            {
                if (joint != null)
                    joint.Mechanism.SetJointValues(joint.Mechanism.GetHomePosition(), true, true);
            }
            _robot.SetJointValues(_robot.GetHomePosition(), true, true);
            System.Threading.Thread.Sleep(300);
            Simulator.Start();

            return true;
        }

        /// <summary>
        /// Runs OnStop, when set, then pauses only a running simulation; other states are left as
        /// they are.
        /// </summary>
        public override void Pause()
        {
            base.Pause();

            if (OnStop != null)
                OnStop();

            if (Simulator.State == SimulationState.Running)
            {
                Simulator.Pause();
            }
        }

        /// <summary>
        /// A paused simulation resumes, and a completed one runs Start again, which reloads RAPID
        /// only when NeedReloadRapid asks for it. Any other state does nothing here.
        /// </summary>
        public override void Resume()
        {
            base.Resume();

            if (Simulator.State == SimulationState.Paused)
            {
                Simulator.Resume();
            }
            else if (Simulator.State == SimulationState.Completed)
            {
                Start();
            }
        }

        /// <summary>
        /// Stops the simulation only when it is running or paused, then removes both handlers. A
        /// new delegate instance removes the earlier subscription because delegates compare by
        /// target and method.
        /// </summary>
        public override void Stop()
        {
            base.Stop();

            if (OnStop != null)
                OnStop();

            if (Simulator.State == SimulationState.Running ||
                Simulator.State == SimulationState.Paused)
            {
                Simulator.Stop();
            }

            CollisionDetector.Collision -= new CollisionEventHandler(StopWhenCollision);

            Simulator.StateChanged -= new System.EventHandler(Simulator_StateChanged);
        }

        /// <summary>
        /// Hashes the file with the default HashAlgorithm and returns BitConverter text, hex byte
        /// pairs joined by hyphens such as 0A-1B-2C.
        /// </summary>
        public static string ComputeHash(string filePath)
        {
            using (HashAlgorithm crypto = HashAlgorithm.Create())
            {
                // Throws when the module file does not exist; Start catches the exception.
                using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open))
                {
                    byte[] hash = crypto.ComputeHash(fs);
                    return BitConverter.ToString(hash);
                }
            }
        }


        /// <summary>
        /// The simulation is stopped only with SetStopWhenHaveCollision set and a running
        /// simulation; the icon is shown on every CollisionEntered event either way.
        /// </summary>
        public void StopWhenCollision(object sender, CollisionEventArgs e)
        {
            if (SetStopWhenHaveCollision && Simulator.State == SimulationState.Running)
            {
                Stop();
            }

            if (e.CollisionEvent == CollisionEvent.CollisionEntered)
            {
                ShowCollisionIcon();
            }
        }
    }
}
