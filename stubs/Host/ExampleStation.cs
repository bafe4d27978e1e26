// Example host (stand-in for the host program): builds the small station it opens.
using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace ExampleHost
{
    /// <summary>
    /// A small station: one controller with a six-axis robot, its task, tools and work objects,
    /// and a box to machine.
    /// </summary>
    public static class ExampleStation
    {
        /// <summary>
        /// A six-axis robot of 1.65 m reach (modified Denavit-Hartenberg parameters, metres and radians).
        /// </summary>
        public static Mechanism CreateRobot()
        {
            double h = System.Math.PI / 2;
            DenavitHartenbergParameters[] dh =
            {
                new DenavitHartenbergParameters { Alpha = 0, A = 0, D = 0.445 },
                new DenavitHartenbergParameters { Alpha = -h, A = 0.15, ThetaOffset = -h },
                new DenavitHartenbergParameters { Alpha = 0, A = 0.7 },
                new DenavitHartenbergParameters { Alpha = -h, A = 0.115, D = 0.795 },
                new DenavitHartenbergParameters { Alpha = h },
                new DenavitHartenbergParameters { Alpha = -h, ThetaOffset = System.Math.PI },
            };
            JointType[] types = new JointType[6];
            double[] lower = { -180, -95, -180, -400, -120, -400 };
            double[] upper = { 180, 155, 75, 400, 120, 400 };
            for (int i = 0; i < 6; i++)
            {
                lower[i] *= System.Math.PI / 180;
                upper[i] *= System.Math.PI / 180;
            }
            Matrix4 flange = Matrix4.Identity;
            flange.Translation = new Vector3(0, 0, 0.085);
            return new Mechanism("IRB_6AX", MechanismType.Robot, dh, types, lower, upper, flange);
        }

        /// <summary>
        /// Builds the station and makes it the active project.
        /// </summary>
        public static Station Open()
        {
            Station station = new Station { Name = "Example station" };
            // The controller's virtual controller runs, with its system in the temporary folder.
            RsIrc5Controller controller = new RsIrc5Controller
            {
                Name = "Controller1",
                SystemPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Controller1"),
                ControllerConnection = new global::RobotStudio.API.Internal.ApiControllerConnection
                {
                    State = global::RobotStudio.API.Internal.ApiControllerConnectionState.Connected
                }
            };
            RsTask task = new RsTask { Name = "T_ROB1", Mechanism = CreateRobot(), Parent = controller };
            task.MechanicalUnits.Add(new RsMechanicalUnit { Name = "ROB_1", Mechanism = task.Mechanism });
            Flange flange = task.Mechanism.GetFlanges()[0];

            RsToolData tool0 = new RsToolData { Name = "tool0" };
            tool0.Frame.Parent = () => flange.GlobalMatrix;
            RsToolData spindle = new RsToolData { Name = "Spindle" };
            spindle.Frame.Parent = () => flange.GlobalMatrix;
            spindle.Frame.Matrix = Translation(0, 0, 0.2);

            RsWorkObject wobj0 = new RsWorkObject { Name = "wobj0" };
            RsWorkObject table = new RsWorkObject { Name = "Workobject_1" };
            table.UserFrame.Matrix = Translation(0.9, -0.3, 0.4);

            task.DataDeclarations.Add(tool0);
            task.DataDeclarations.Add(spindle);
            task.DataDeclarations.Add(wobj0);
            task.DataDeclarations.Add(table);
            task.ActiveTool = spindle;
            task.ActiveWorkObject = table;
            controller.Tasks.Add(task);
            station.Irc5Controllers.Add(controller);
            station.ActiveTask = task;

            // The part to machine: a box of 0.3 m by 0.2 m by 0.1 m standing at the work object.
            Part box = new Part { Name = "Box" };
            box.Bodies.Add(Body.Extrude(Body.CreateSurfaceRectangle(Matrix4.Identity, 0.3, 0.2).Faces[0],
                new Vector3(0, 0, 0.1), null, new SweepOptions { MakeSolid = true })[0]);
            box.Transform.GlobalMatrix = table.ObjectFrame.GlobalMatrix;
            station.GraphicComponents.Add(box);
            Project.ActiveProject = station;
            return station;
        }

        private static Matrix4 Translation(double x, double y, double z)
        {
            Matrix4 m = Matrix4.Identity;
            m.Translation = new Vector3(x, y, z);
            return m;
        }
    }
}
