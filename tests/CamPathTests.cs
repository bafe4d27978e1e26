/*
 * Runs the CAM part end to end on the box in the example station. The constructor opens the
 * station, clears the UI and the static CAM setup, reinitializes the add-in, and takes the box
 * face whose centre is highest as the top. TopEdgeOperation builds edge geometry from that face
 * and its edges and wraps it in an operation with a T-cutter and a new program. Each test then
 * generates that operation and checks one part of the result: path order and tool orientation,
 * reach against the robot's joints, safe paths, home-position copying, station save and load,
 * RAPID export and parameter checks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using ExampleHost;
using Xunit;

namespace DRAVEVIO.Robotics.Tests
{
    /// <summary>
    /// The CAM jobs on the example station's box: an operation's robot path, the home position of a
    /// program, the setup kept with the station and the RAPID export of a program.
    /// </summary>
    public class CamPathTests
    {
        private readonly Station _station;
        private readonly Face _top;

        public CamPathTests()
        {
            _station = ExampleStation.Open();
            UIEnvironment.RibbonTabs.Clear();
            UIEnvironment.Windows.Clear();
            // Both statics are cleared so no setup or folder from an earlier test carries over
            // into this one.
            CAMSetup.AppDir = null;
            CAMSetup.Instance = null;
            MachiningAddin.Initialize();
            Part box = (Part)_station.GraphicComponents["Box"];
            // Sorting the faces by centre height and taking the last gives the top of the box.
            _top = box.Bodies[0].Shells[0].Faces.OrderBy(face => Center(face).z).Last();
        }

        private static Vector3 Center(Face face)
        {
            Vector3 center = Vector3.ZeroVector;
            // GetCenterPoint fills the vector passed by reference.
            face.GetCenterPoint(ref center);
            return center;
        }

        /// <summary>
        /// An operation with a T-cutter along the four edges of the box's top, in a new program.
        /// </summary>
        private CAMOperation TopEdgeOperation()
        {
            CAMSetup setup = CAMSetup.Instance;
            EdgeGeometry geometry = new EdgeGeometry(new CAMWorkobject(setup.GeomRoot));
            geometry.Area.BuildArea(new List<Face> { _top });
            geometry.SelectedEdges.BuildChain(_top.GetEdges().ToList());
            // 0 marks a successful geometry build.
            Assert.Equal(0, geometry.GenerateGeometry());
            return new CAMOperation(geometry, new TCutter(setup.ToolRoot), new CAMProgramGroup(setup.ProgramRoot));
        }

        [Fact]
        public void EdgeOperationOnTheBoxGivesASolvedPathFromApproachToDeparture()
        {
            CAMOperation operation = TopEdgeOperation();
            Assert.Equal(0, operation.GenerateOperation());

            Assert.Equal(CAMStatus.Right, operation.Status);
            List<PosInfo> points = operation.PosInfoList.Cast<PosInfo>().ToList();
            // The path starts with an approach and ends with a departure.
            Assert.True(points.First().IsApproach() && points.Last().IsDeparting());
            Assert.Equal(ProcessType.ApproachEnd, operation.CAMPath.First().ProcessType);
            Assert.Equal(ProcessType.DepartStart, operation.CAMPath.Last().ProcessType);
            Vector3 normal = Vector3.ZeroVector, onTop = Vector3.ZeroVector;
            _top.GetNormalToSurface(Center(_top), ref onTop, ref normal);
            // ContactHValue is scaled by 1000 before comparing with HValue, so a contact height of
            // 0.005 would appear as 5 in every point.
            double contactHeight = ((CAMTool)operation.ToolParent).ContactHValue * 1000;
            // Every point's tool Z axis is opposite the top's normal, pointing into the face.
            Assert.All(points, p => Assert.True(p.TCSMat.GetAxisVector(Axis.Z).AlmostEquals(-normal) && p.HValue == contactHeight));
            List<Vector3> cut = points.Where(p => p.Type == ProcessType.ProcVia).Select(p => p.RCSMat.Translation).ToList();
            // Cut points lie at height 100 to six decimals, and the four corners of the 300 by 200
            // top must each be among them.
            Assert.All(cut, p => Assert.Equal(100, p.z, 6));
            foreach (Vector3 corner in new[] { new Vector3(0, 0, 100), new Vector3(300, 0, 100), new Vector3(300, 200, 100), new Vector3(0, 200, 100) })
            {
                Assert.Contains(cut, p => p.AlmostEquals(corner));
            }

            Mechanism robot = _station.ActiveTask.Mechanism;
            Matrix4 wobj = _station.ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix;
            foreach (RobotTarget target in operation.CAMPath.SelectMany(node => node.Targets))
            {
                // Each target's joints must be accepted by the robot, and the resulting TCP,
                // flange times tool frame, must match the target.
                Assert.True(robot.SetJointValues(target.Joints.Select(j => (double)j).ToArray(), false));
                Matrix4 tcp = robot.GetFlanges()[0].GlobalMatrix.Multiply(_station.ActiveTask.ActiveTool.Frame.Matrix);
                Matrix4 want = target.MatInActiveWobj;
                // Target translations are in millimetres and the station's in metres, so they are
                // scaled by 0.001 before the work object frame puts them in the world; the 1e-4
                // tolerance is 0.1 mm.
                want.Translation *= 0.001;
                want = wobj.Multiply(want);
                Assert.True(tcp.Translation.Distance(want.Translation) < 1e-4 && tcp.GetAxisVector(Axis.Z).AlmostEquals(want.GetAxisVector(Axis.Z)));
            }

            // A 2000 approach length puts the first target out of reach, which marks the operation
            // Wrong with OutsideReach on that target.
            operation.ApproachLength = 2000;
            operation.GenerateOperation();
            Assert.Equal(CAMStatus.Wrong, operation.Status);
            Assert.Equal(MotionErrorType.OutsideReach, operation.CAMPath.First().Target1.ErrorType);
        }

        [Fact]
        public void FixedToolAxisPathIsTurnedAboutTheAxisUntilTheRobotReachesIt()
        {
            CAMOperation operation = TopEdgeOperation();
            Vector3 axis = new Vector3(0.3, 0, -1);
            operation.ToolAxis = ToolAxisType.Fixed_Axis;
            operation.ToolAxisVector = axis;
            Assert.Equal(0, operation.GenerateOperation());

            Assert.Equal(CAMStatus.Right, operation.Status);
            // (0.3, 0, -1) has length about 1.044, so it normalizes to about (0.287, 0, -0.958);
            // every node's target Z axis must match that.
            axis.Normalize();
            Assert.All(operation.CAMPath, node => Assert.True(node.Target1.MatInActiveWobj.GetAxisVector(Axis.Z).AlmostEquals(axis)));
        }

        [Fact]
        public void AutoSafePathsRiseToTheSafePlaneWithTheContactHeightsOfThePathsEnds()
        {
            CAMOperation operation = TopEdgeOperation();
            operation.CAMWorkobj.SafePlaneHeight = 300;
            operation.CAMWorkobj.SafePlaneWithdrawDistance = 20;
            operation.StartSafePathType = SafePathType.Auto;
            operation.EndSafePathType = SafePathType.Auto;
            operation.UseContactArea = true;
            operation.ContactAreaHeight = 0.01;
            Assert.Equal(0, operation.GenerateOperation());

            // With Auto safe paths, the first and last targets sit at the safe-plane height of
            // 300.
            Assert.Equal(300, operation.CAMPath.First().Target1.MatInActiveWobj.Translation.z, 6);
            Assert.Equal(300, operation.CAMPath.Last().Target1.MatInActiveWobj.Translation.z, 6);
            List<CAMInstructionNode> safe = operation.CAMPath.Where(node => node.ProcessType == ProcessType.SafePosition).ToList();
            // There are four safe-position nodes: the first two take the contact height of the
            // first path point, the last two that of the last point.
            Assert.Equal(4, safe.Count);
            Assert.All(safe.Take(2), node => Assert.Equal(operation.PosInfoList[0].HValue, node.ToolContactHeight, 3));
            Assert.All(safe.Skip(2), node => Assert.Equal(operation.PosInfoList[operation.PosInfoList.Count - 1].HValue, node.ToolContactHeight, 3));
        }

        [Fact]
        public void SubscriberKeepsTheHomeItCopiedWhenTheSourceIsMovedOn()
        {
            CAMProgramGroup source = new CAMProgramGroup(CAMSetup.Instance.ProgramRoot);
            CAMProgramGroup subscriber = new CAMProgramGroup(CAMSetup.Instance.ProgramRoot);
            RsTarget home = new RsTarget();
            home.Transform.GlobalMatrix = new Matrix4(new Vector3(1, 0, 1), new Vector3(0, System.Math.PI, 0));
            home.RobTarget.ConfigurationData.Cf1 = -1;
            source.hp.CopyData(home);
            // CloneFromSource copies the home data: after the source takes another target with Cf1
            // = 2, the subscriber still has the first pose and Cf1 = -1.
            subscriber.hp.CloneFromSource(source.hp);

            RsTarget moved = new RsTarget();
            moved.RobTarget.ConfigurationData.Cf1 = 2;
            source.hp.CopyData(moved);

            Assert.True(subscriber.hp.Pos.AlmostEquals(home.Transform.GlobalMatrix));
            Assert.Equal(new short[] { -1, 0, 0, 0 }, subscriber.hp.Config);
            Assert.Equal(2, source.hp.Config[0]);
            // A program ID seven past the source's is refused.
            Assert.False(subscriber.hp.AddProgramToSubscribeList(source.ProgramID + 7));
        }

        [Fact]
        public void StationSaveAndLoadKeepTheOperationsParametersAndPath()
        {
            CAMOperation operation = TopEdgeOperation();
            operation.ApproachLength = 40;
            operation.UserFields.Add(new UserField { key = "Spindle", value = "On" });
            Assert.Equal(0, operation.GenerateOperation());

            _station.Save();
            // Load rebuilds the objects: the reloaded operation is a new instance, yet it is
            // linked again under its geometry, the program root and its tool, and its cut area
            // refers to the same top face.
            _station.Load();

            CAMOperation back = CAMSetup.Instance.GeomRoot.GetAllGeometry().Single().Children.OfType<CAMOperation>().Single();
            Assert.NotSame(operation, back);
            Assert.Same(back, CAMSetup.Instance.ProgramRoot.GetAllOperations().Single());
            Assert.Same(back, CAMSetup.Instance.ToolRoot.Children.OfType<TCutter>().Single().Children.Single());
            Assert.Same(_top, ((GeometryGroup)back.GeomParent).GetCutArea().Single());
            Assert.Equal(40, back.ApproachLength);
            Assert.Equal("On", back.UserFields.Single().value);
            Assert.Equal(operation.PosInfoList.Count, back.PosInfoList.Count);
            Assert.Equal(operation.CAMPath.Count, back.CAMPath.Count);
            // Node by node, the reloaded path must match the saved one in type, translation,
            // joints and speed name.
            for (int i = 0; i < back.CAMPath.Count; i++)
            {
                Assert.Equal(operation.CAMPath[i].ProcessType, back.CAMPath[i].ProcessType);
                Assert.True(back.CAMPath[i].Target1.MatInActiveWobj.Translation.AlmostEquals(operation.CAMPath[i].Target1.MatInActiveWobj.Translation));
                Assert.Equal(operation.CAMPath[i].Target1.Joints, back.CAMPath[i].Target1.Joints);
                Assert.Equal(operation.CAMPath[i].SpeedInfo.Name, back.CAMPath[i].SpeedInfo.Name);
            }

            // Removing the geometry container and loading again leaves the operation without
            // geometry, so generating it fails with NotSelectGeometry.
            _station.GraphicComponents.Remove(((GeometryGroup)back.GeomParent).GetGeomContainer());
            _station.Load();
            CAMOperation withoutWires = CAMSetup.Instance.ProgramRoot.GetAllOperations().Single();
            Assert.Equal((int)UIWarningCode.NotSelectGeometry, withoutWires.GenerateOperation());
            Assert.Equal(CAMStatus.Wrong, withoutWires.Status);

            DummyGeometryCollection seams = new DummyGeometryCollection { BoxId = 3, SafePlaneHeight = 250 };
            StationSerializer serializer = new StationSerializer();
            Assert.True(serializer.SaveGeometries(new List<DummyGeometryCollection> { seams }));
            // The saved collection loads once; a second load gives null.
            Assert.Equal(250, serializer.LoadGeometries().Single().SafePlaneHeight);
            Assert.Null(serializer.LoadGeometries());

            Project.ActiveProject = null;
            // With no active project, OnSave returns false.
            Assert.False(serializer.OnSave());
        }

        [Fact]
        public void ProgramExportWritesAMainModuleWhoseMovesFollowThePath()
        {
            CAMOperation operation = TopEdgeOperation();
            Assert.Equal(0, operation.GenerateOperation());

            // The export command writes the program to a Main_test folder under AppDir, and the
            // last log message names the module.
            CommandBarButton.FromID("BtnExportRapid").Execute();

            Assert.Contains("Main_test.mod", Logger.Messages.Last().Text);
            string folder = Path.Combine(CAMSetup.AppDir, "Main_test");
            List<string> moves = File.ReadAllLines(Path.Combine(folder, "Main_test.mod")).Where(line => line.Trim().StartsWith("Move")).ToList();
            // The folder is removed before the asserts, so a failing assert leaves no files
            // behind.
            Directory.Delete(folder, true);
            // There is one Move line per path node, in order.
            Assert.Equal(operation.CAMPath.Count, moves.Count);
            for (int i = 0; i < moves.Count; i++)
            {
                // The regex takes the text between "[[" and the next "]", the target's three
                // coordinates, which must equal the node's target translation in the work object.
                double[] xyz = Regex.Match(moves[i], @"\[\[([^\]]*)\]").Groups[1].Value.Split(',').Select(double.Parse).ToArray();
                Assert.True(new Vector3(xyz[0], xyz[1], xyz[2]).AlmostEquals(operation.CAMPath[i].Target1.MatInActiveWobj.Translation));
                // Each move ends with the Spindle tool and Workobject_1.
                Assert.EndsWith("Spindle \\wobj:=Workobject_1 ;", moves[i]);
            }
        }

        [Fact]
        public void OperationWithBadParametersFailsItsCheckWithTheirCodes()
        {
            CAMOperation operation = TopEdgeOperation();
            operation.InterTorlerance = -0.001;
            // A negative interpolation tolerance fails with its own code and marks the operation
            // Wrong.
            Assert.Equal((int)UIWarningCode.InterolateToleranceLessThanZero, operation.GenerateOperation());
            Assert.Equal(CAMStatus.Wrong, operation.Status);

            operation.InterTorlerance = 0.001;
            // With the tolerance valid again, an approach angle of 3.5 is out of range, and Check
            // reports that code.
            operation.ApproachAngle = 3.5;
            Assert.Equal((int)UIWarningCode.ApproachAngleOutOfRange, operation.Check());
        }
    }
}
