using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Edits the robot path of a CAM operation through the path editor's instruction list. An
    /// operation is found by its program group's name and its index among the group's operations.
    /// Poses are target matrices in millimetres; an edited target is solved again, then the whole
    /// robot path, with the conversion GenerateOperation uses.
    /// </summary>
    public class CAMPathEdit : IPathEdit
    {
        private const string kTargetsViewId = "OperationInstructions";
        private static PathEdit _pathEdit;
        private static readonly CAMPathEdit _instance = new CAMPathEdit();
        private string _group;

        /// <summary>
        /// The path editor showing the instruction list, or null while none is open.
        /// </summary>
        public static PathEdit PathEdit
        {
            get { return _pathEdit; }
        }

        /// <summary>
        /// The targets last selected in the instruction list or the graphics.
        /// </summary>
        public List<RobotTarget> SelectedTargets { get; private set; }

        /// <summary>
        /// Opens the instruction list of an operation with its speeds, external axes, the contact
        /// height limit of its tool and a model of that tool to preview edits with.
        /// </summary>
        public static void ShowOperation(CAMOperation operation)
        {
            if (_pathEdit == null || ToolWindowManager.SearchToolWindow(kTargetsViewId) == null)
            {
                _pathEdit = new PathEdit();
                _pathEdit.Delegate = _instance;
                RsMechanicalUnit[] exAxes = CAMSetup.Instance.StationSettings.ExAxisList;
                _pathEdit.ExAxisList = exAxes != null && exAxes.Length >= StationSetting.kExAxisCount
                    ? exAxes : new RsMechanicalUnit[StationSetting.kExAxisCount];
                _pathEdit.SpeedList = CAMSetup.Instance.Preferences.SpeedList;
                _pathEdit.IsPositionRelative = true;
                _pathEdit.OnClose += (sender, e) => _pathEdit = null;
                UIEnvironment.ActiveRibbonTabChanged -= OnActiveRibbonTabChanged;
                UIEnvironment.ActiveRibbonTabChanged += OnActiveRibbonTabChanged;
            }
            CAMTool tool = operation.ToolParent as CAMTool;
            _pathEdit.ToolHLimit = tool != null ? tool.MaxContactHValue : 0;
            _pathEdit.ToolPart = tool != null ? tool.CreatePart() : null;
            CAMGroup program = operation.ProgramParent;
            _pathEdit.ShowTargetsView(program.Name, program.Children.OfType<CAMOperation>().ToList().IndexOf(operation), true);
        }

        /// <summary>
        /// Opens the instruction list of the last operation that has a robot path.
        /// </summary>
        public static void ShowLastOperation()
        {
            CAMOperation operation = CAMSetup.Instance.ProgramRoot.GetAllOperations().LastOrDefault(op => op.CAMPath.Count > 0);
            if (operation == null)
            {
                RALogger.Warning("No operation has a robot path to edit.");
                return;
            }
            ShowOperation(operation);
        }

        private static void OnActiveRibbonTabChanged(object sender, EventArgs e)
        {
            if (_pathEdit != null && UIEnvironment.ActiveRibbonTab != null)
                _pathEdit.UIEnvironment_ActiveRibbonTabChanged();
        }

        private CAMOperation Find(int operationIndex)
        {
            CAMProgramGroup program = CAMSetup.Instance.FindProgramByName(_group);
            List<CAMOperation> operations = program != null ? program.Children.OfType<CAMOperation>().ToList() : new List<CAMOperation>();
            return operationIndex >= 0 && operationIndex < operations.Count ? operations[operationIndex] : null;
        }

        public OperationData GetOperationData(string operationGroup, int operationIndex)
        {
            _group = operationGroup;
            CAMOperation operation = Find(operationIndex);
            if (operation == null)
                return null;
            GeometryGroup geometry = operation.GeomParent as GeometryGroup;
            OperationData data = new OperationData();
            data.ExportName = operation.ExportName;
            data.RobotPath = operation.CAMPath.Cast<RobotInstructionNode>().ToList();
            data.WorkObject = geometry != null ? geometry.WorkObj : null;
            data.ToolData = operation.ToolData;
            return data;
        }

        /// <summary>
        /// Solves the whole robot path again and sets the operation's status from it.
        /// </summary>
        private static void Recalculate(CAMOperation operation)
        {
            ConfigurationResult result = new ConfigurationResult();
            ConvertCalculator.RecalculateRobotPath(operation.CAMPath.Cast<RobotInstructionNode>().ToList(),
                operation.GetPathConvertSetting(), ref result);
            operation.Status = result.HasConfig == result.Count ? CAMStatus.Right : CAMStatus.Wrong;
        }

        /// <summary>
        /// The matrices are the targets' poses in the active work object, which equal their
        /// tool-path poses while no positioner turns the work object.
        /// </summary>
        public void TargetsUpdated(int operationIndex, List<RobotTarget> targets, List<Matrix4> matrices)
        {
            CAMOperation operation = Find(operationIndex);
            ConvertCalculator.UpdateRobotPath(null, targets, matrices, operation.GetPathConvertSetting());
            Recalculate(operation);
        }

        /// <summary>
        /// The tool pose of a contact point at a contact height (mm), as the operation's tool-axis
        /// setting computes it.
        /// </summary>
        private static Matrix4 ContactPose(CAMOperation operation, PosInfo contact, double hValue, bool toolAxisFixed)
        {
            return contact.CCSMat.Multiply(ContactToTool(operation, contact, hValue, toolAxisFixed));
        }

        /// <summary>
        /// The tool pose relative to a contact point's frame at a contact height (mm).
        /// </summary>
        private static Matrix4 ContactToTool(CAMOperation operation, PosInfo contact, double hValue, bool toolAxisFixed)
        {
            CAMTool tool = (CAMTool)operation.ToolParent;
            bool ccw = operation.SideMachining ? contact.IsCCW : operation.CCWDirection;
            return CAMTool.GetContactConvertMarix(tool, hValue / 1000, ccw, toolAxisFixed);
        }

        /// <summary>
        /// A target's pose once its contact point's tool pose becomes toolPose: the target keeps the
        /// turn it has over the contact point's present tool pose, the roll about the tool axis that
        /// the operation's tool-roll setting gave it at generation.
        /// </summary>
        private static Matrix4 KeepRoll(RobotTarget target, PosInfo contact, Matrix4 toolPose)
        {
            return toolPose.Multiply(Matrix4.RelativeMatrix(contact.TCSMat, target.MatInActiveWobj));
        }

        /// <summary>
        /// The pose of a node's target j at a new contact height (mm). In the panel's Tool Axis mode
        /// (toolAxisFixed) the orientation is kept and the contact point stays on the tool's surface:
        /// the target moves along its tool axis by the change of height and toward the contact point
        /// by the change of the contact circle's radius; otherwise the contact frame gives the tool
        /// pose, the roll kept.
        /// </summary>
        private static Matrix4 HeightPose(CAMOperation operation, RobotInstructionNode node, int j, double hValue,
            bool toolAxisFixed)
        {
            Matrix4 pose = node.Targets[j].MatInActiveWobj;
            PosInfo contact = Contacts(node)[j];
            if (!toolAxisFixed)
                return KeepRoll(node.Targets[j], contact, ContactPose(operation, contact, hValue, false));
            CAMTool tool = (CAMTool)operation.ToolParent;
            Vector3 toContact = pose.Inverse().MultiplyPoint(contact.CCSMat.Translation);
            toContact.z = 0;
            double radiusChange = tool.GetContactCircleRadius(node.ToolContactHeight / 1000) - tool.GetContactCircleRadius(hValue / 1000);
            pose.TranslateLocal(toContact.Normal() * radiusChange * 1000 + new Vector3(0, 0, hValue - node.ToolContactHeight));
            return pose;
        }

        /// <summary>
        /// The contact points of a node's targets: PositionInfo for Target1, PositionInfo2 for Target2.
        /// </summary>
        private static List<PosInfo> Contacts(RobotInstructionNode node)
        {
            CAMInstructionNode camNode = (CAMInstructionNode)node;
            return node.Target2 != null ? new List<PosInfo> { camNode.PositionInfo, camNode.PositionInfo2 }
                : new List<PosInfo> { camNode.PositionInfo };
        }

        public void TargetsConvertHValue(int operationIndex, List<RobotInstructionNode> nodes, double[] hValues,
            bool toolAxisFixed, out List<Matrix4> matrices)
        {
            CAMOperation operation = Find(operationIndex);
            matrices = nodes.Select((node, i) => HeightPose(operation, node, 0, hValues[i], toolAxisFixed)).ToList();
        }

        public void TargetsHValuesUpdated(int operationIndex, List<RobotInstructionNode> nodes, double[] hValues,
            bool toolAxisFixed)
        {
            CAMOperation operation = Find(operationIndex);
            List<RobotTarget> targets = new List<RobotTarget>();
            List<Matrix4> matrices = new List<Matrix4>();
            for (int i = 0; i < nodes.Count; i++)
            {
                List<PosInfo> contacts = Contacts(nodes[i]);
                for (int j = 0; j < contacts.Count; j++)
                {
                    Matrix4 pose = HeightPose(operation, nodes[i], j, hValues[i], toolAxisFixed);
                    // The contact point's tool pose moves with the target, so the roll stays.
                    contacts[j].TCSMat = pose.Multiply(Matrix4.RelativeMatrix(nodes[i].Targets[j].MatInActiveWobj,
                        contacts[j].TCSMat));
                    contacts[j].HValue = hValues[i];
                    // The contact frame follows, so that a later rotate starts from the edited pose.
                    if (toolAxisFixed)
                        contacts[j].CCSMat = contacts[j].TCSMat.Multiply(ContactToTool(operation, contacts[j], hValues[i],
                            operation.ToolAxis == ToolAxisType.Fixed_Axis).Inverse());
                    targets.Add(nodes[i].Targets[j]);
                    matrices.Add(pose);
                }
                nodes[i].ToolContactHeight = hValues[i];
            }
            TargetsUpdated(operationIndex, targets, matrices);
        }

        /// <summary>
        /// The contact frame turned about its x axis (the work angle's axis) from the node's
        /// contact angle to a new one (radians).
        /// </summary>
        private static Matrix4 TurnedContact(RobotInstructionNode node, PosInfo contact, double angle)
        {
            Matrix4 turn = Matrix4.Identity;
            turn.Rotate(Vector3.XVector, angle - node.ToolContactAngle);
            return contact.CCSMat.Multiply(turn);
        }

        public void TargetsConvertContactAngle(int operationIndex, List<RobotInstructionNode> nodes, double[] angles,
            out List<Matrix4> matrices)
        {
            CAMOperation operation = Find(operationIndex);
            matrices = new List<Matrix4>();
            for (int i = 0; i < nodes.Count; i++)
            {
                PosInfo contact = Contacts(nodes[i])[0];
                PosInfo turned = new PosInfo();
                turned.CCSMat = TurnedContact(nodes[i], contact, angles[i]);
                turned.IsCCW = contact.IsCCW;
                matrices.Add(KeepRoll(nodes[i].Target1, contact,
                    ContactPose(operation, turned, nodes[i].ToolContactHeight, operation.ToolAxis == ToolAxisType.Fixed_Axis)));
            }
        }

        public void TargetsRotationUpdated(int operationIndex, List<RobotInstructionNode> nodes, double[] angles)
        {
            CAMOperation operation = Find(operationIndex);
            List<RobotTarget> targets = new List<RobotTarget>();
            List<Matrix4> matrices = new List<Matrix4>();
            for (int i = 0; i < nodes.Count; i++)
            {
                List<PosInfo> contacts = Contacts(nodes[i]);
                for (int j = 0; j < contacts.Count; j++)
                {
                    contacts[j].CCSMat = TurnedContact(nodes[i], contacts[j], angles[i]);
                    Matrix4 toolPose = ContactPose(operation, contacts[j], nodes[i].ToolContactHeight,
                        operation.ToolAxis == ToolAxisType.Fixed_Axis);
                    matrices.Add(KeepRoll(nodes[i].Targets[j], contacts[j], toolPose));
                    contacts[j].TCSMat = toolPose;
                    targets.Add(nodes[i].Targets[j]);
                }
                nodes[i].ToolContactAngle = angles[i];
            }
            TargetsUpdated(operationIndex, targets, matrices);
        }

        public void TargetsAdded(int operationIndex, int index, RobotInstructionNode node)
        {
            CAMOperation operation = Find(operationIndex);
            operation.CAMPath.Insert(index, (CAMInstructionNode)node);
            Recalculate(operation);
        }

        public void TargetsDeleted(int operationIndex, List<RobotInstructionNode> nodes)
        {
            CAMOperation operation = Find(operationIndex);
            operation.CAMPath.RemoveAll(nodes.Contains);
            Recalculate(operation);
        }

        public void TargetSelectionChanged(List<RobotTarget> targets)
        {
            SelectedTargets = targets;
        }

        /// <summary>
        /// Shows the tool model with its tool centre point at a pose in the world.
        /// </summary>
        public void MoveToolPart(Part toolPart, Matrix4 globalMatrix)
        {
            if (toolPart != null)
            {
                toolPart.Transform.GlobalMatrix = globalMatrix;
                toolPart.Visible = true;
            }
        }
    }
}
