using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    /// <summary>
    /// TreeNodeCalibWobj contains a RsWorkObject
    /// </summary>
    public class TreeNodeCalibWobj : TreeNodeCalib
    {
        private RsWorkObject m_wobj = null;
        public RsWorkObject WorkObj
        {
            get { return m_wobj; }
            set { m_wobj = value; }
        }

        /// <summary>
        /// wobj must not be null, because its Name is read for the node text.
        /// </summary>
        public TreeNodeCalibWobj(RsWorkObject wobj)
            : base(wobj.Name)
        {
            ImageIndex = (int)NodeImageIndex.WorkObject;
            SelectedImageIndex = ImageIndex;

            this.WorkObj = wobj;
            // The Delete button is wired to DeleteWobj, which has an empty body, so the command
            // leaves the tree and the work object unchanged.
            AddPopupButton("CalibrationDeleteWobj", "Delete", null, new ExecuteCommandEventHandler(DeleteWobj));
        }

        private void DeleteWobj(object sender, ExecuteCommandEventArgs e)
        {
        }

        public void UpdateTreeNode()
        {
        }
    }
}
