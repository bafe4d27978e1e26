using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// What the owner of the edited operations does for PathEdit: every edit of the instruction
    /// list reaches the operation through it. The operation is the one with the index that the
    /// list shows; poses are in millimetres in the active work object.
    /// </summary>
    public interface IPathEdit
    {
        /// <summary>
        /// The robot path, work object and tool of an operation of a group, for the instruction
        /// list to show; null when there is no such operation.
        /// </summary>
        OperationData GetOperationData(string operationGroup, int operationIndex);

        /// <summary>
        /// Gives each target its new pose (same order as the targets); also runs for undo and redo.
        /// </summary>
        void TargetsUpdated(int operationIndex, List<RobotTarget> targets, List<Matrix4> matrices);

        /// <summary>
        /// Gives each node its new tool contact height, in millimetres, one value per node; with
        /// toolAxisFixed the tool axis keeps its direction, else the surface normal does.
        /// </summary>
        void TargetsHValuesUpdated(int operationIndex, List<RobotInstructionNode> nodes, double[] hValues,
            bool toolAxisFixed);

        /// <summary>
        /// Gives each node its new rotation around the tool contact, radians, one value per node.
        /// </summary>
        void TargetsRotationUpdated(int operationIndex, List<RobotInstructionNode> nodes, double[] angles);

        /// <summary>
        /// The poses the nodes would get with these contact heights, one per node; changes nothing.
        /// </summary>
        void TargetsConvertHValue(int operationIndex, List<RobotInstructionNode> nodes, double[] hValues,
            bool toolAxisFixed, out List<Matrix4> matrices);

        /// <summary>
        /// The poses the nodes would get with these contact angles, one per node; changes nothing.
        /// </summary>
        void TargetsConvertContactAngle(int operationIndex, List<RobotInstructionNode> nodes, double[] angles,
            out List<Matrix4> matrices);

        /// <summary>
        /// Inserts a node at an index of the operation's robot path.
        /// </summary>
        void TargetsAdded(int operationIndex, int index, RobotInstructionNode node);

        /// <summary>
        /// Removes nodes from the operation's robot path.
        /// </summary>
        void TargetsDeleted(int operationIndex, List<RobotInstructionNode> nodes);

        /// <summary>
        /// Tells which targets the user has selected.
        /// </summary>
        void TargetSelectionChanged(List<RobotTarget> targets);

        /// <summary>
        /// Puts the tool model at a pose in the world (metres); the part may be null.
        /// </summary>
        void MoveToolPart(Part toolPart, Matrix4 globalMatrix);
    }
}
