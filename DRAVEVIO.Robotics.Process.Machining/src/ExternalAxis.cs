using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Describe an external axis of machining station.
    /// RotaryTable、LinearTrack、Postioner.
    /// </summary>
    public abstract class ExternalAxis
    {
        /// <summary>
        /// Backing field for MechanicalUnit; assigning it directly skips InitJoints, so set the
        /// property when joints should be built.
        /// </summary>
        protected RsMechanicalUnit _unit = null;

        #region public parameter
        /// <summary>
        /// Gets or sets the mechanism name of a external axis.
        /// </summary>
        public string MechanismName
        {
            // Null until a unit is assigned; otherwise the name comes from the unit's mechanism.
            get
            {
                if (MechanicalUnit != null)
                    return MechanicalUnit.Mechanism.Name;
                return null;
            }
            set
            {
                // Looks the unit up in the active task of the active station, so a station with an
                // active task must exist when this is set.
                MechanicalUnit = RAHelper.GetExternalAxisUnit(Station.ActiveStation.ActiveTask, value);
            }
        }

        /// <summary>
        /// Gets or sets the mechanical unit of a external axis.
        /// </summary>
        public RsMechanicalUnit MechanicalUnit
        {
            get
            {
                return _unit;
            }
            set
            {
                // The unit is stored before InitJoints runs because the overrides read _unit and
                // MechanismName.
                _unit = value;
                InitJoints();
            }
        }

        #endregion

        #region Joint of an external axis
        private Joint[] _joints;
        /// <summary>
        /// Gets or sets the joints of external axis.
        /// </summary>
        public Joint[] Joints
        {
            get { return _joints; }
            set { _joints = value; }
        }
        #endregion

        /// <summary>
        /// Called on every MechanicalUnit assignment; overrides build Joints from the current unit.
        /// </summary>
        protected abstract void InitJoints();
    }
}
