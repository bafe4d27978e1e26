/*
 * Records where a removed group or operation sat in the tree so that an undo can put it back.
 * CAMGroupUndoInfo stores a group's parent and child index, plus the operations found directly
 * under it or under each child of a work object, and asks each of those operations to cache its
 * own undo state. Its Undo reinserts the group, then restores the operations in three passes.
 * CAMOperationUndoInfo stores one operation's status and its index in its geometry, tool and
 * program parents, and its Add methods put it back into each parent it had. Both must be built
 * before the removal, because they read the current parents and indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.App;
namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Keeps a CAMGroup together with its parent and position, and the operations it holds,
    /// so that its removal can be undone.
    /// </summary>
    public class CAMGroupUndoInfo
    {
        private CAMGroup _camGroup = null;
        private CAMGroup _parent = null;
        /// <summary>
        /// Position within _parent's children when this object was built; it stays 0 and is not
        /// used when there is no parent.
        /// </summary>
        private int _index = 0;
        private List<CAMOperation> _operations = null;

        /// <summary>
        /// Constructor for class <see cref="DRAVEVIO.Robotics.MachiningApplication.CAMGroupUndoInfo"/> based on 
        /// the provided CAMGroup object.
        /// This constructor cannot be used in user code.
        /// </summary>
        /// <param name="group"><see cref="DRAVEVIO.Robotics.MachiningApplication.CAMGroup"/>
        ///  Specifies <see cref="DRAVEVIO.Robotics.MachiningApplication.CAMGroup"/> object that will be restored. </param>
        public CAMGroupUndoInfo(CAMGroup group)
        {
            _camGroup = group;
            _parent = _camGroup.Parent;
            // The index has to be read while the group is still in its parent, which is why this
            // object is built before the group is taken out.
            if (_parent != null) { _index = _parent.Children.IndexOf(_camGroup); }
            _operations = new List<CAMOperation>();
            // For a work object, operations are gathered from each of its children instead of from
            // the group itself; the foreach casts every child to GeometryGroup, so each child must
            // be one.
            if (group is CAMWorkobject)
            {
                foreach (GeometryGroup child in group.Children)
                {
                    KeepOperations(child);
                }
            }
            else KeepOperations(group);
        }

        /// <summary>
        /// Instructions to undo the action represented by <see cref="DRAVEVIO.Robotics.MachiningApplication.CAMGroupUndoInfo"/>
        /// object.  This method cannot be called in user code.
        /// </summary>
        public void Undo()
        {
            // With no parent recorded, only the operations are restored.
            if (_parent != null)
            {
                _parent.Children.Insert(_index, _camGroup);
                _camGroup.Parent = _parent;
            }

            // Each pass sorts by the index in the parent kind it restores, so ascending
            // reinsertion puts every operation back in its recorded slot. With operations recorded
            // at 1 and 3, inserting 1 and then 3 restores both. Inserting 3 first would let the
            // later insert at 1 push it to 4. Status is restored here, before any tool or program
            // parent gets the operation back.
            foreach (CAMOperation opr in _operations.OrderBy(opr => opr.IndexInGeo).ToList())
            {
                opr.UndoStatus();
                opr.UndoForGeo();
            }
            foreach (CAMOperation opr in _operations.OrderBy(opr => opr.IndexInTool).ToList())
            {
                opr.UndoForTool();
            }
            foreach (CAMOperation opr in _operations.OrderBy(opr => opr.IndexInProgram).ToList())
            {
                opr.UndoForProgram();
                // UndoEnd runs last for each operation, after its geometry, tool and program
                // restores.
                opr.UndoEnd();
            }
        }
        /// <summary>
        /// Caches and stores the operations of the specified <see cref="DRAVEVIO.Robotics.MachiningApplication.CAMGroup"/> object.  
        /// This method cannot be called in user code and is for internal use only.
        /// </summary>
        /// <param name="group"><see cref="DRAVEVIO.Robotics.MachiningApplication.CAMGroup"/> Specifies
        /// object to keep.</param>
        private void KeepOperations(CAMGroup group)
        {
            // Only direct children are scanned, so operations inside nested groups are not
            // collected; UndoCache is called as each operation is kept.
            foreach (CAMObject child in group.Children)
            {
                if (child is CAMOperation)
                {
                    CAMOperation op = child as CAMOperation;
                    op.UndoCache();
                    _operations.Add(op);
                }
            }
        }
    }
    /// <summary>
    /// Snapshot of one operation's status and its slot in each of its three parents.
    /// </summary>
    public class CAMOperationUndoInfo
    {
        private CAMOperation _camOpr = null;
        private CAMStatus _status;
        private CAMGroup _geo = null;
        private int _indexInGeo = 0;

        private CAMGroup _tool = null;
        private int _indexInTool = 0;

        private CAMGroup _program = null;
        private int _indexInProgram = 0;
        public int IndexInGeo { get { return _indexInGeo; } }
        public int IndexInTool { get { return _indexInTool; } }
        public int IndexInProgram { get { return _indexInProgram; } }

        /// <summary>
        /// Constructor for class <see cref="DRAVEVIO.Robotics.MachiningApplication.CAMOperationUndoInfo"/> based on 
        /// the provided CAMOperation object.
        /// This constructor cannot be used in user code.
        /// </summary>
        /// <param name="opr"><see cref="DRAVEVIO.Robotics.MachiningApplication.CAMOperation"/>
        ///  Specifies <see cref="DRAVEVIO.Robotics.MachiningApplication.CAMOperation"/> object that will be restored. </param>
        public CAMOperationUndoInfo(CAMOperation opr)
        {
            _camOpr = opr;
            _status = _camOpr.Status;
            _geo = _camOpr.GeomParent;
            if (_geo != null)
            {
                _indexInGeo = _geo.Children.IndexOf(_camOpr);
            }
            _tool = _camOpr.ToolParent;
            if (_tool != null)
            {
                _indexInTool = _tool.Children.IndexOf(_camOpr);
            }
            _program = _camOpr.ProgramParent;
            if (_program != null)
            {
                _indexInProgram = _program.Children.IndexOf(_camOpr);
            }
        }

        /// <summary>
        /// Status goes first, then each parent in turn; a parent that was null is skipped.
        /// </summary>
        public void AddToAllParents()
        {
            ResumeStatus();
            AddToGeo();
            AddToTool();
            AddToProgram();
        }
        /// <summary>
        /// Restores the stored status of the operation.  This method cannot be called in user code.
        /// </summary>
        public void ResumeStatus()
        {
            _camOpr.Status = _status;
        }
        public void AddToGeo()
        {
            // The Contains check keeps a repeated call from inserting a duplicate; the stored
            // index assumes the siblings ahead of it are already back in place.
            if (_geo != null && !_geo.Children.Contains(_camOpr))
            {
                _geo.Children.Insert(_indexInGeo, _camOpr);
                _camOpr.GeomParent = _geo;
            }
        }

        public void AddToTool()
        {
            if (_tool != null && !_tool.Children.Contains(_camOpr))
            {
                _tool.Children.Insert(_indexInTool, _camOpr);
                _camOpr.ToolParent = _tool;
            }
        }
        public void AddToProgram()
        {
            if (_program != null && !_program.Children.Contains(_camOpr))
            {
                _program.Children.Insert(_indexInProgram, _camOpr);
                _camOpr.ProgramParent = _program;
            }
        }
    }

}
