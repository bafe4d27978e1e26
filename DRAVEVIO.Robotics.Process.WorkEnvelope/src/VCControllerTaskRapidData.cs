using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.Discovery;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    /// <summary>
    /// VC Controller Task & Rapid Data, public class/attributes
    /// </summary>
    public class VCControllerTaskRapidData
    {
        // VC Controller, Task and RapidData
        private DRAVEVIO.Robotics.Controllers.Controller m_vcController = null;
        /// <summary>
        /// Holds only references handed in by the caller; nothing here creates, disposes or checks
        /// them, so any of the three may be null.
        /// </summary>
        private DRAVEVIO.Robotics.Controllers.RapidDomain.Task m_vcTask = null;
        private DRAVEVIO.Robotics.Controllers.RapidDomain.RapidData m_vcRapidData = null;

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="controller">Controller</param>
        /// <param name="task">Task</param>
        /// <param name="rapidData">RapidData</param>
        public VCControllerTaskRapidData(DRAVEVIO.Robotics.Controllers.Controller controller, DRAVEVIO.Robotics.Controllers.RapidDomain.Task task,
                                        DRAVEVIO.Robotics.Controllers.RapidDomain.RapidData rapidData)
        {
            // The constructor stores the arguments as given, with no null check or consistency
            // check, so the task and data are not guaranteed to belong to this controller.
            m_vcController = controller;
            m_vcTask = task;
            m_vcRapidData = rapidData;
        }

        /// <summary>
        /// VC Controller
        /// </summary>
        public DRAVEVIO.Robotics.Controllers.Controller VC_Controller
        {
            // Each setter replaces one reference on its own; a caller that switches controller
            // must also reset task and data, or the holder mixes objects from different
            // controllers.
            get { return m_vcController; }
            set { m_vcController = value; }
        }

        /// <summary>
        /// VC Task
        /// </summary>
        public DRAVEVIO.Robotics.Controllers.RapidDomain.Task VC_Task
        {
            get { return m_vcTask; }
            set { m_vcTask = value; }
        }

        /// <summary>
        /// VC RapidData
        /// </summary>
        public DRAVEVIO.Robotics.Controllers.RapidDomain.RapidData VC_RapidData
        {
            get { return m_vcRapidData; }
            set { m_vcRapidData = value; }
        }

    } // public class VCControllerTaskRapidData

} // namespace DRAVEVIO.Robotics.Process.WorkEnvelope
