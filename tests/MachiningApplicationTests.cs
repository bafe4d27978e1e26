using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using ExampleHost;
using Xunit;

namespace DRAVEVIO.Robotics.Tests
{
    /// <summary>
    /// The MachiningApplication part: the machining setup the start sets going, a tool path made
    /// from a face's edges, and the setup kept with the station.
    /// </summary>
    public class MachiningApplicationTests
    {
        private readonly Station _station;

        public MachiningApplicationTests()
        {
            _station = ExampleStation.Open();
            UIEnvironment.RibbonTabs.Clear();
            UIEnvironment.Windows.Clear();
            CAMSetup.AppDir = null;
            CAMSetup.Instance = null;
            MachiningAddin.Initialize();
        }

        /// <summary>
        /// A 0.2 m by 0.1 m plate lying at the active work object, facing up; an edge geometry of
        /// its four edges and an operation on it with a T-cutter.
        /// </summary>
        private CAMOperation EdgeOperation(out Face plate)
        {
            Part part = new Part { Name = "Plate" };
            part.Bodies.Add(Body.CreateSurfaceRectangle(Matrix4.Identity, 0.2, 0.1));
            part.Transform.GlobalMatrix = _station.ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix;
            _station.GraphicComponents.Add(part);
            plate = part.Bodies[0].Shells[0].Faces[0];

            CAMSetup setup = CAMSetup.Instance;
            EdgeGeometry geometry = new EdgeGeometry(new CAMWorkobject(setup.GeomRoot));
            geometry.Area.BuildArea(new List<Face> { plate });
            geometry.SelectedEdges.BuildChain(plate.GetEdges().ToList());
            Assert.Equal(0, geometry.GenerateGeometry());
            return new CAMOperation(geometry, new TCutter(setup.ToolRoot), new CAMProgramGroup(setup.ProgramRoot));
        }

        [Fact]
        public void SetupComesUpWithItsRootsAndLibraries()
        {
            CAMSetup setup = CAMSetup.Instance;

            Assert.IsType<CAMUncategorized>(setup.GeomRoot.Children[0]);
            Assert.IsType<CAMUncategorized>(setup.ToolRoot.Children[0]);
            Assert.IsType<CAMUncategorized>(setup.ProgramRoot.Children[0]);
            Assert.Equal(CAMToolTypes.T_Cutter, setup.ToolLib.FindTemplate("TCutter_D10").Type);
            Assert.NotEmpty(setup.TempLib.ApproachCol.FindTemplate("Vertical_50").posList);
            Assert.NotEmpty(setup.TempLib.DepartCol.FindTemplate("Vertical_50").posList);
        }

        [Fact]
        public void EdgeGeometryGivesAPathRoundTheFaceWithTheToolIntoIt()
        {
            Face plate;
            CAMOperation operation = EdgeOperation(out plate);

            Assert.Equal(0, operation.GenerateOperation());
            List<PosInfo> points = operation.PosInfoList.Cast<PosInfo>().ToList();
            List<Vector3> onPlate = points.Select(p => p.RCSMat.Translation).Where(t => System.Math.Abs(t.z) < 1e-6).ToList();
            foreach (Vector3 corner in new[] { new Vector3(0, 0, 0), new Vector3(200, 0, 0), new Vector3(200, 100, 0), new Vector3(0, 100, 0) })
            {
                Assert.Contains(onPlate, p => p.AlmostEquals(corner));
            }
            Assert.All(onPlate, p => Assert.True(p.x < 1e-6 || p.x > 200 - 1e-6 || p.y < 1e-6 || p.y > 100 - 1e-6));
            Assert.All(points, p => Assert.True(p.RCSMat.GetAxisVector(Axis.Z).AlmostEquals(new Vector3(0, 0, -1))));
            Assert.True(points.First().RCSMat.Translation.z > 0 && points.Last().RCSMat.Translation.z > 0);
        }

        [Fact]
        public void StationSaveAndLoadKeepTheSetupWithItsLinks()
        {
            Face plate;
            CAMOperation operation = EdgeOperation(out plate);
            CAMSetup saved = CAMSetup.Instance;

            _station.Save();
            _station.Load();

            CAMSetup loaded = CAMSetup.Instance;
            Assert.NotSame(saved, loaded);
            CAMOperation back = loaded.ProgramRoot.GetAllOperations().Single();
            Assert.Equal(operation.Name, back.Name);
            Assert.Same(back, loaded.ToolRoot.Children.OfType<TCutter>().Single().Children.Single());
            Assert.Same(plate, ((GeometryGroup)back.GeomParent).GetCutArea().Single());
        }
    }
}
