/*
 * Records a Set Position edit on a group of robot targets as an undoable change. The constructor
 * snapshots each target's current MatInActiveWobj as the before state and stores the new matrices
 * as the after state. Undo and Redo pass the same target list, with the before or after matrices,
 * to PathEdit.ApplyNewPositionImpl. Because the snapshot is taken at construction, the change must
 * be created before the new positions are applied.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// Undo change for SetPosition
    /// </summary>
    public class SetPositionUndoChange : RAUndoChange
    {
        /// <summary>
        /// Paired by index with _matrices and _curMatrices; the caller's list reference is kept.
        /// </summary>
        List<RobotTarget> _targets;
        List<Matrix4> _matrices;
        List<Matrix4> _curMatrices;
        PathEdit _pathEdit;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="targets">target list</param>
        /// <param name="matrices">new matrix list</param>
        /// <param name="pathEdit">path editor object</param>
        public SetPositionUndoChange(List<RobotTarget> targets, List<Matrix4> matrices, PathEdit pathEdit)
            : base("Set Position")
        {
            _targets = targets;
            _matrices = matrices;
            _pathEdit = pathEdit;
            // Entry i holds _targets[i]'s matrix as it was when this change was built.
            _curMatrices = new List<Matrix4>();
            foreach (var item in targets)
            {
                _curMatrices.Add(item.MatInActiveWobj);
            }
        }

        /// <summary>
        /// Undo
        /// </summary>
        public override void Undo()
        {
            // Base bookkeeping runs before the stored before-matrices are reapplied.
            base.Undo();
            _pathEdit.ApplyNewPositionImpl(_targets, _curMatrices);
        }

        /// <summary>
        /// Redo
        /// </summary>
        public override void Redo()
        {
            base.Redo();
            _pathEdit.ApplyNewPositionImpl(_targets, _matrices);
        }
    }
}
