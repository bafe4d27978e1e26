// Stand-in for the host's API (the virtual controller of a station controller and its RAPID
// domain), written from the add-in's callers. The virtual controller keeps its mode, motor state,
// mastership and the modules loaded into its tasks (module and routine names read from the file);
// it does not execute RAPID. It runs on this machine only: the scanner finds the open station's
// controllers whose virtual controller is connected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace RobotStudio.API.Internal
{
    /// <summary>
    /// State of the connection to a virtual controller.
    /// </summary>
    public enum ApiControllerConnectionState
    {
        Disconnected,
        Connected
    }

    /// <summary>
    /// The connection of a station controller to its virtual controller.
    /// </summary>
    public class ApiControllerConnection
    {
        /// <summary>
        /// The state.
        /// </summary>
        public ApiControllerConnectionState State { get; set; }
    }
}

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public partial class RsIrc5Controller
    {
        /// <summary>
        /// The folder of the controller's system.
        /// </summary>
        public string SystemPath { get; set; }

        /// <summary>
        /// The connection to the running virtual controller, or null when none runs.
        /// </summary>
        public global::RobotStudio.API.Internal.ApiControllerConnection ControllerConnection { get; set; }

        /// <summary>
        /// The virtual controller, made on first use.
        /// </summary>
        internal Controller VirtualController { get; set; }
    }
}

namespace DRAVEVIO.Robotics.Controllers
{
    /// <summary>
    /// The operating mode of a controller.
    /// </summary>
    public enum ControllerOperatingMode
    {
        Auto
    }

    /// <summary>
    /// The motor state of a controller.
    /// </summary>
    public enum ControllerState
    {
        MotorsOff,
        MotorsOn
    }

    /// <summary>
    /// The run level of a controller.
    /// </summary>
    public enum Level
    {
        Ready
    }

    /// <summary>
    /// Which controllers a scan returns.
    /// </summary>
    public enum NetworkScannerSearchCriterias
    {
        Virtual
    }

    /// <summary>
    /// A user of a controller.
    /// </summary>
    public class UserInfo
    {
        private static readonly UserInfo _defaultUser = new UserInfo { Name = "Default User" };

        /// <summary>
        /// The name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The user every controller knows.
        /// </summary>
        public static UserInfo DefaultUser
        {
            get { return _defaultUser; }
        }
    }

    /// <summary>
    /// A controller found by a scan.
    /// </summary>
    public class ControllerInfo
    {
        internal ControllerInfo(RobotStudio.Stations.RsIrc5Controller stationController)
        {
            StationController = stationController;
            BaseDirectory = new DirectoryInfo(stationController.SystemPath);
        }

        /// <summary>
        /// The folder of the controller's system.
        /// </summary>
        public DirectoryInfo BaseDirectory { get; private set; }

        internal RobotStudio.Stations.RsIrc5Controller StationController { get; private set; }
    }

    /// <summary>
    /// Connects to controllers.
    /// </summary>
    public static class ControllerFactory
    {
        /// <summary>
        /// The controller a scan found.
        /// </summary>
        public static Controller CreateFrom(ControllerInfo info)
        {
            RobotStudio.Stations.RsIrc5Controller station = info.StationController;
            if (station.VirtualController == null)
            {
                station.VirtualController = new Controller(station);
            }
            return station.VirtualController;
        }
    }

    /// <summary>
    /// A virtual controller: its mode, motors, user and RAPID domain.
    /// </summary>
    public class Controller : System.IDisposable
    {
        private readonly Rapid _rapid;

        internal Controller(RobotStudio.Stations.RsIrc5Controller stationController)
        {
            _rapid = new Rapid(stationController.Tasks.ConvertAll(task => new Task(task.Name)));
        }

        /// <summary>
        /// Whether the controller is connected; a virtual controller found by a scan is.
        /// </summary>
        public bool Connected
        {
            get { return true; }
        }

        /// <summary>
        /// The run level.
        /// </summary>
        public Level RunLevel
        {
            get { return Level.Ready; }
        }

        /// <summary>
        /// The user logged on, or null.
        /// </summary>
        public UserInfo CurrentUser { get; private set; }

        /// <summary>
        /// Logs a user on.
        /// </summary>
        public void Logon(UserInfo user)
        {
            CurrentUser = user;
        }

        /// <summary>
        /// Releases the connection; a virtual controller holds none.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// The operating mode.
        /// </summary>
        public ControllerOperatingMode OperatingMode { get; internal set; }

        /// <summary>
        /// The motor state; setting it switches the motors.
        /// </summary>
        public ControllerState State { get; set; }

        /// <summary>
        /// The RAPID domain.
        /// </summary>
        public Rapid Rapid
        {
            get { return _rapid; }
        }
    }

    /// <summary>
    /// Write access to a controller's RAPID domain, held until disposed.
    /// </summary>
    public class Mastership : IDisposable
    {
        private readonly Rapid _rapid;

        private Mastership(Rapid rapid)
        {
            _rapid = rapid;
            _rapid.IsMaster = true;
        }

        /// <summary>
        /// Takes mastership of a RAPID domain.
        /// </summary>
        public static Mastership Request(Rapid rapid)
        {
            return new Mastership(rapid);
        }

        /// <summary>
        /// Gives mastership back.
        /// </summary>
        public void Dispose()
        {
            _rapid.IsMaster = false;
        }
    }

    /// <summary>
    /// The virtual controller's panel: the mode switch.
    /// </summary>
    public class VirtualPanel
    {
        private readonly Controller _controller;

        private VirtualPanel(Controller controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// The panel of a controller.
        /// </summary>
        public static VirtualPanel Attach(Controller controller)
        {
            return new VirtualPanel(controller);
        }

        /// <summary>
        /// Whether mode changes are acknowledged on the panel by themselves.
        /// </summary>
        public bool AcknowledgeModeChanges { get; set; }

        /// <summary>
        /// Turns the mode switch, waiting at most the timeout (ms).
        /// </summary>
        public void ChangeMode(ControllerOperatingMode mode, int timeout)
        {
            _controller.OperatingMode = mode;
        }
    }
}

namespace DRAVEVIO.Robotics.Controllers.Discovery
{
    /// <summary>
    /// Finds the controllers on this machine.
    /// </summary>
    public class NetworkScanner
    {
        private readonly List<ControllerInfo> _found = new List<ControllerInfo>();

        /// <summary>
        /// Looks for the virtual controllers of the open station that are connected.
        /// </summary>
        public void Scan()
        {
            _found.Clear();
            RobotStudio.Stations.Station station = RobotStudio.Stations.Station.ActiveStation;
            if (station == null)
            {
                return;
            }
            foreach (RobotStudio.Stations.RsIrc5Controller controller in station.Irc5Controllers)
            {
                if (controller.SystemPath != null && controller.ControllerConnection != null
                    && controller.ControllerConnection.State == global::RobotStudio.API.Internal.ApiControllerConnectionState.Connected)
                {
                    _found.Add(new ControllerInfo(controller));
                }
            }
        }

        /// <summary>
        /// The controllers the last scan found.
        /// </summary>
        public ControllerInfo[] GetControllers(NetworkScannerSearchCriterias criterias)
        {
            return _found.ToArray();
        }
    }
}

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    /// <summary>
    /// Whether RAPID runs.
    /// </summary>
    public enum ExecutionStatus
    {
        Stopped
    }

    /// <summary>
    /// How a module is loaded.
    /// </summary>
    public enum RapidLoadMode
    {
        Replace
    }

    /// <summary>
    /// The RAPID domain of a controller: its tasks.
    /// </summary>
    public class Rapid
    {
        private readonly List<Task> _tasks;

        internal Rapid(List<Task> tasks)
        {
            _tasks = tasks;
        }

        /// <summary>
        /// Whether this client holds mastership.
        /// </summary>
        public bool IsMaster { get; internal set; }

        /// <summary>
        /// Whether RAPID runs; the virtual controller does not execute it.
        /// </summary>
        public ExecutionStatus ExecutionStatus
        {
            get { return ExecutionStatus.Stopped; }
        }

        /// <summary>
        /// The tasks.
        /// </summary>
        public Task[] GetTasks()
        {
            return _tasks.ToArray();
        }
    }

    /// <summary>
    /// A RAPID task of the controller with its loaded modules.
    /// </summary>
    public class Task
    {
        private readonly List<Module> _modules = new List<Module>();

        internal Task(string name)
        {
            Name = name;
            Enabled = true;
        }

        /// <summary>
        /// The name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Whether the task runs.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Whether the task's program runs; the virtual controller does not execute it.
        /// </summary>
        public ExecutionStatus ExecutionStatus
        {
            get { return ExecutionStatus.Stopped; }
        }

        /// <summary>
        /// Loads a module file, replacing a loaded module of the same name; throws when the file
        /// holds no module.
        /// </summary>
        public void LoadModuleFromFile(string path, RapidLoadMode mode)
        {
            Module module = null;
            foreach (string line in File.ReadAllLines(path))
            {
                Match name = Regex.Match(line, @"^\s*MODULE\s+(\w+)", RegexOptions.IgnoreCase);
                Match routine = Regex.Match(line, @"^\s*(LOCAL\s+)?(PROC|FUNC\s+\w+|TRAP)\s+(\w+)", RegexOptions.IgnoreCase);
                if (module == null && name.Success)
                {
                    module = new Module(name.Groups[1].Value);
                }
                else if (module != null && routine.Success)
                {
                    module.Routines.Add(new Routine(routine.Groups[3].Value));
                }
            }
            if (module == null)
            {
                throw new InvalidDataException(path + " holds no RAPID module.");
            }
            _modules.RemoveAll(m => string.Equals(m.Name, module.Name, StringComparison.OrdinalIgnoreCase));
            _modules.Add(module);
        }

        /// <summary>
        /// Unloads all modules.
        /// </summary>
        public void DeleteProgram()
        {
            _modules.Clear();
        }

        /// <summary>
        /// The loaded modules.
        /// </summary>
        public Module[] GetModules()
        {
            return _modules.ToArray();
        }
    }

    /// <summary>
    /// A loaded RAPID module.
    /// </summary>
    public class Module
    {
        internal Module(string name)
        {
            Name = name;
            Routines = new List<Routine>();
        }

        /// <summary>
        /// The name.
        /// </summary>
        public string Name { get; private set; }

        internal List<Routine> Routines { get; private set; }

        /// <summary>
        /// The routines.
        /// </summary>
        public Routine[] GetRoutines()
        {
            return Routines.ToArray();
        }
    }

    /// <summary>
    /// A routine of a module.
    /// </summary>
    public class Routine
    {
        internal Routine(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The name.
        /// </summary>
        public string Name { get; private set; }
    }
}
