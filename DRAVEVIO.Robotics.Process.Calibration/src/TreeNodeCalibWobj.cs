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
            AddPopupButton("CalibrationDeleteWobj", "Delete", null, new ExecuteCommandEventHandler(DeleteWobj));
        }

        /// <summary>
        /// Takes the work object out of its calibration, then the node out of the tree.
        /// </summary>
        private void DeleteWobj(object sender, ExecuteCommandEventArgs e)
        {
            TreeNodeCalibration calibrationNode = Parent as TreeNodeCalibration;
            calibrationNode.Calibration.WorkObjects.Remove(m_wobj);

            Remove();
        }

        /// <summary>
        /// Shows the work object's current name.
        /// </summary>
        public void UpdateTreeNode()
        {
            Name = m_wobj.Name;
            Text = m_wobj.Name;
        }
    }
}
