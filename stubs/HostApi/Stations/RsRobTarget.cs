// Stand-in for the host's API (a task's targets and their RAPID robtargets), written from the
// add-in's callers.
using System.Collections.Generic;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// The values of the six external axes of a robtarget.
    /// </summary>
    public class ExternalAxisValues
    {
        public double Eax_a { get; set; }

        public double Eax_b { get; set; }

        public double Eax_c { get; set; }

        public double Eax_d { get; set; }

        public double Eax_e { get; set; }

        public double Eax_f { get; set; }
    }

    /// <summary>
    /// A RAPID robtarget declaration: its frame in the work object (metres), configuration and
    /// external axes.
    /// </summary>
    public class RsRobTarget : RsDataDeclaration
    {
        private readonly Transform _frame = new Transform();
        private readonly ConfData _configurationData = new ConfData();
        private ExternalAxisValues _externalAxes = new ExternalAxisValues();

        /// <summary>
        /// The frame in its work object.
        /// </summary>
        public Transform Frame
        {
            get { return _frame; }
        }

        public ConfData ConfigurationData
        {
            get { return _configurationData; }
        }

        /// <summary>
        /// Sets the external axis values; the flag (whether the robot is moved there) changes
        /// nothing in the plain model.
        /// </summary>
        public void SetExternalAxes(ExternalAxisValues values, bool moveRobot)
        {
            _externalAxes = values;
        }
    }

    public partial class RsTarget
    {
        /// <summary>
        /// Creates a target with a new robtarget.
        /// </summary>
        public RsTarget()
        {
        }

        /// <summary>
        /// Creates the target of a robtarget in a work object.
        /// </summary>
        public RsTarget(RsWorkObject workObject, RsRobTarget robTarget)
        {
            _robTarget = robTarget;
            WorkObject = workObject;
            Name = robTarget.Name;
        }

        /// <summary>
        /// The work object the robtarget's frame is given in.
        /// </summary>
        public RsWorkObject WorkObject { get; set; }

        /// <summary>
        /// Whether it is drawn in the graphics.
        /// </summary>
        public bool Visible { get; set; } = true;

        /// <summary>
        /// Whether its name is drawn beside it.
        /// </summary>
        public bool ShowName { get; set; }
    }

    /// <summary>
    /// The data declarations of a task.
    /// </summary>
    public class RsDataDeclarationCollection : List<RsDataDeclaration>
    {
    }

    public partial class RsTask
    {
        private readonly List<RsTarget> _targets = new List<RsTarget>();

        /// <summary>
        /// The targets of the task.
        /// </summary>
        public List<RsTarget> Targets
        {
            get { return _targets; }
        }

        /// <summary>
        /// The declaration with a name in a module, or null; the plain model keeps all declarations
        /// of a task in one module scope, so the module name matches any.
        /// </summary>
        public RsDataDeclaration FindDataDeclarationFromModuleScope(string name, string moduleName)
        {
            return DataDeclarations.Find(d => d.Name == name);
        }
    }
}
