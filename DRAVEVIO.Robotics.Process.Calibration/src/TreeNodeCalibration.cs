using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    /// <summary>
    /// A treenode represent a <see cref="CCCalibration"/> added
    /// to <see cref="CalibrationExplorer"/>. 
    /// By default, it will be created with:
    ///    1 Calibration
    ///      - 5 Calibration points
    ///      - the WorkObjects of the calibration
    /// </summary>
    /// <seealso cref="TreeNodeCalibrationCollection"/>
    /// <seealso cref="TreeNodeCalibPoint"/>
    /// <seealso cref="TreeNodeCalibWobj"/>
    public class TreeNodeCalibration : TreeNodeCalib
    {
        #region Variables
        private CCCalibration _calibration;
        #endregion

        #region Constructors
        /// <summary>
        /// Calibration must not be null; its Name becomes the node text before the body runs.
        /// </summary>
        public TreeNodeCalibration(CCCalibration calibration)
            : base(calibration.Name)
        {
            ImageIndex = (int)NodeImageIndex.Calibration;
            // Same icon whether the node is selected or not.
            SelectedImageIndex = ImageIndex;
            this._calibration = calibration;

            AddPopupButton("CalibrationRenameCalibration", "Rename", null,
                new ExecuteCommandEventHandler(renameButton_ExecuteCommand));
            AddPopupButton("CalibrationDeleteCalibration", "Delete", null,
                new ExecuteCommandEventHandler(deleteButton_ExecuteCommand));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get the calibration object that this TreeNode is referencing.
        /// </summary>
        public CCCalibration Calibration
        {
            get { return _calibration; }
        }
        #endregion

        #region Event handlers
        private void renameButton_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            // The explorer is prepared for label editing before BeginEdit, so that the edit
            // actually opens on this node.
            CalibrationExplorer.Instance.LabelEdit();
            BeginEdit();
        }

        private void deleteButton_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            // Assumes this node sits directly under a TreeNodeCalibrationCollection; any other
            // parent gives null here and the next line throws.
            TreeNodeCalibrationCollection collectionNode = Parent as TreeNodeCalibrationCollection;
            // The calibration is taken out of the collection first, then the node is removed from
            // the tree, so both stay in step.
            collectionNode.CalibrationCollection.Remove(this._calibration);

            Remove();
        }
        #endregion

        #region Functions
        /// <summary>
        /// Try to rename a calibration. If it success it will return true.
        /// </summary>
        /// <param name="name">
        ///      New name for calibration 
        /// </param>
        /// <returns>
        /// True : If it successfully rename a calibration.
        /// </returns>
        /// <seealso cref="CCCalibrationCollection.IsValidRapidName"/>
        public bool TryRename(string name)
        {
            // Same parent assumption as delete; a node not yet added to the tree has no parent and
            // fails here.
            TreeNodeCalibrationCollection collection = Parent as TreeNodeCalibrationCollection;
            // The calibration is taken out for the name check, so its own current name does not
            // count as taken, and put back in its place either way.
            int index = collection.CalibrationCollection.Calibrations.IndexOf(this._calibration);
            collection.CalibrationCollection.Remove(this._calibration);
            bool valid = collection.CalibrationCollection.IsValidRapidName(name);
            collection.CalibrationCollection.Calibrations.Insert(index, this._calibration);
            if (valid)
            {
                // Node text and calibration name are set together only when the name is valid.
                Text = name;
                _calibration.Name = name;

                return true;
            }
            else return false;
        }

        /// <summary>
        /// Create a treenode with a given calibration and instantiate the calibration object 
        /// with five <see cref="TreeNodeCalibPoint"/>
        /// </summary>
        /// <returns>
        /// TreeNodeCalibration object that is fully instantiated with all its child nodes
        /// </returns>
        public static TreeNodeCalibration Create(CCCalibration calibration)
        {
            TreeNodeCalibration treeCalibration = new TreeNodeCalibration(calibration);

            // Exactly five points are read, so CalibPoints must hold at least five entries or the
            // indexer throws.
            for (int i = 0; i < 5; i++)
            {
                treeCalibration.Nodes.Add(TreeNodeCalibPoint.Create(calibration.CalibPoints[i]));
            }
            // WorkObjects may be null, giving a calibration node with only its five point
            // children.
            if (calibration.WorkObjects != null)
            {
                foreach (RsWorkObject wobj in calibration.WorkObjects)
                {
                    TreeNodeCalibWobj wobjNode = new TreeNodeCalibWobj(wobj);
                    treeCalibration.Nodes.Add(wobjNode);
                }
            }

            return treeCalibration;
        }
        #endregion

    }
}
