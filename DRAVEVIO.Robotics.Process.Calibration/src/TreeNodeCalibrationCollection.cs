/*
 * Builds the root node of the calibration tree and handles its popup commands. Create wraps a
 * calibration collection in a root node labelled Calibrations. It then adds one child per
 * calibration, in list order, each built by TreeNodeCalibration.Create with its points and work
 * objects. The root's two buttons open a create-calibration editor docked on the left, built over
 * the same collection. Child calibration nodes reach that collection through Parent when they
 * rename or delete a calibration.
 */
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    public class TreeNodeCalibrationCollection : TreeNodeCalib
    {
        private CCCalibrationCollection m_calibrationCollection = null;
        /// <summary>
        /// Get or Set the calibration collection used by this node
        /// </summary>
        public CCCalibrationCollection CalibrationCollection
        {
            get { return m_calibrationCollection; }
            set { m_calibrationCollection = value; }
        }

        public TreeNodeCalibrationCollection(string name) : base(name)
        {
            ImageIndex = (int)NodeImageIndex.Calibrations;
            SelectedImageIndex = ImageIndex;

            AddPopupButton("BtnCalibrationRobotHoldTool", "Create Calibration (Robot Hold Tool)", null,
                new ExecuteCommandEventHandler(CreateCalibration_ExecuteCommand));
            AddPopupButton("BtnCalibrationRobotHoldWobj", "Create Calibration (Robot Hold Wobj)", null,
                new ExecuteCommandEventHandler(CreateCalibrationRobotHoldWobj_ExecuteCommand));
        }

        private void CreateCalibration_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            // Each click builds a new editor over the current collection. The flag is false here
            // and true for the Wobj button, matching the two button labels.
            ToolWindowManager.Add("CalibrationCreateEditorIdRobotHoldTool", "Create Calibration (RobotHold Tool)", new CreateCalibEditor(CalibrationCollection, false), 
                DockStyle.Left, CCCalibrationCollection.AddInId);
        }

        private void CreateCalibrationRobotHoldWobj_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            ToolWindowManager.Add("CalibrationCreateEditorIdRobotHoldWobj", "Create Calibration (RobotHold Wobj)", new CreateCalibEditor(CalibrationCollection, true),
                DockStyle.Left, CCCalibrationCollection.AddInId);
        }

        public static TreeNodeCalibrationCollection Create(CCCalibrationCollection calibrationCollection)
        {
            TreeNodeCalibrationCollection treeRoot = new TreeNodeCalibrationCollection("Calibrations");
            // Child calibration nodes cast Parent to this type and read this collection when
            // renamed or deleted, so the root must hold it.
            treeRoot.CalibrationCollection = calibrationCollection;
            foreach (CCCalibration calibration in calibrationCollection.Calibrations)
            {
                TreeNodeCalibration treeCalibration = TreeNodeCalibration.Create(calibration);
                treeRoot.Nodes.Add(treeCalibration);
            }
            return treeRoot;
        }
    }
}
