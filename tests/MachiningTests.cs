/*
 * Tests the machining process pipeline. G-code and APT files are parsed into per-program target
 * lists, which are converted into robot instruction nodes with solved joints and configurations
 * and written out as a RAPID module. Parse and ParseGCode write each program to a per-test
 * temporary directory and collect parser errors in _errors, and Dispose deletes that directory.
 * Other tests cover external-axis converters, a wrist-turn limit case, the shipped rule libraries,
 * RAPID name checks and a tool rotation reachability sweep.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using ExampleHost;
using Xunit;

namespace DRAVEVIO.Robotics.Tests
{
    /// <summary>
    /// The Machining part: G-code and APT parsing, conversion to a solved robot path, RAPID export,
    /// the shipped templates, name checks and the tool rotation sweep.
    /// </summary>
    public class MachiningTests : IDisposable
    {
        /// <summary>
        /// Shipped libraries are read from the test binaries' directory, not from the working
        /// directory.
        /// </summary>
        private static readonly string CncDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "System Library", "System CNC Library");
        private static readonly string ExportDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "System Library", "System Export Library");
        private const string CncFile = "GcodeRuleLibrary.xml";
        private const string ExportFile = "ExportRuleLibrary.xml";

        private readonly RsTask _task;
        /// <summary>
        /// A new GUID per instance gives each test its own directory, since xUnit builds a new
        /// instance for every test.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "MachiningTests" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled by the handler set in Parse, one entry per rejected line, in the form
        /// "line:words".
        /// </summary>
        private readonly List<string> _errors = new List<string>();

        public MachiningTests()
        {
            _task = ExampleStation.Open().ActiveTask;
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // Deletes the temporary directory recursively, together with any program, rule or
            // export files written there.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Every call overwrites program.txt in the test directory. ParseSingleFile must return
        /// true even when lines were reported, so tests check _errors separately.
        /// </summary>
        private NcPathGroupData Parse(CNCCodeParser parser, params string[] lines)
        {
            string file = Path.Combine(_dir, "program.txt");
            File.WriteAllLines(file, lines);
            parser.CurrentAddErrorTextHandler = (line, words) => _errors.Add(line + ":" + string.Join(" ", words));
            NcPathGroupData data = new NcPathGroupData();
            Assert.True(parser.ParseSingleFile(file, data));
            return data;
        }

        private NcPathGroupData ParseGCode(params string[] lines)
        {
            GCodeParser parser = new GCodeParser();
            // The third argument is true for the shipped library and false in the test that loads
            // its own rules from the temporary directory.
            parser.UpdateCNCRuleLibrary(CncDir, CncFile, true);
            return Parse(parser, lines);
        }

        private static void AssertNear(Vector3 expected, Vector3 actual, double tolerance)
        {
            Assert.True((expected - actual).Length() <= tolerance, expected + " != " + actual);
        }

        /// <summary>
        /// Checks position within 0.001 and that the target's Z axis points straight down, the
        /// pointing every parsed target in these tests is expected to have.
        /// </summary>
        private static void AssertTarget(TargetInfo target, e_MotionType type, double x, double y, double z)
        {
            Assert.Equal(type, target.Type);
            AssertNear(new Vector3(x, y, z), target.Mat.Translation, 0.001);
            AssertNear(-Vector3.ZVector, target.Mat.GetAxisVector(Axis.Z), 1e-9);
        }

        private PathConvertSettings Settings(RsToolData tool)
        {
            return new PathConvertSettings(new TargetConfigSetting(), new StationSetting(), tool);
        }

        /// <summary>
        /// Pulls every number, with an optional exponent, from a RAPID line using invariant
        /// culture. For example "[100,0,-10]" yields 100, 0 and -10, and "9E9" yields 9e9.
        /// </summary>
        private static double[] Numbers(string text)
        {
            return Regex.Matches(text, @"-?[\d.]+(E[-+]?\d+)?").Cast<Match>().Select(m => double.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
        }

        [Fact]
        public void GCodeProgramParsesToTargetsInProgramGroups()
        {
            GCodeParser parser = new GCodeParser();
            parser.UpdateCNCRuleLibrary(CncDir, CncFile, true);
            // Sub coordinate system 1 is shifted 200 in y, so the target after G55 lands at y 200.
            parser.SetSubCoordSys(1, new double[] { 0, 200, 0 });
            string[] program =
            {
                "%", "N10 G71 G90 G17 G54", "N20 G0 X0 Y0 Z50", "N30 G1 Z-10 F600 (plunge)", "N40 G1 X100 E2",
                "N50 G2 X150 Y50 I50 J0", "N60 G1 X-10 U7", "N70 G55 (second offset)", "N80 G0 X0 Y0 Z50",
            };
            File.WriteAllLines(Path.Combine(_dir, "program.txt"), program);
            // PreProcess is expected to report the two offsets the program uses, 0 and 1.
            Assert.Equal(new[] { 0, 1 }, parser.PreProcess(Path.Combine(_dir, "program.txt")).SubCoords);
            NcPathGroupData data = Parse(parser, program);

            Assert.Empty(_errors);
            // Each offset starts its own path collection, so the G55 move goes into a second one.
            Assert.Equal(2, data.PathCollectionList.Count);
            List<TargetInfo> first = data.PathCollectionList[0].Single().ToolPath;
            Assert.Equal(6, first.Count);
            AssertTarget(first[0], e_MotionType.Joint, 0, 0, 50);
            AssertTarget(first[1], e_MotionType.Linear, 0, 0, -10);
            AssertTarget(first[2], e_MotionType.Linear, 100, 0, -10);
            Assert.Equal("ToolChange=2", string.Join(",", first[2].UDElist.Select(u => u._UDEbehavior + "=" + u._value)));
            // The G2 move from (100, 0) with centre (150, 0) turns clockwise from 180° to 90°. Its
            // midpoint at 135° is (150 - 50/√2, 50/√2), which becomes the via point before the end
            // target.
            AssertTarget(first[3], e_MotionType.CircularVia, 150 - 50 / System.Math.Sqrt(2), 50 / System.Math.Sqrt(2), -10);
            AssertTarget(first[4], e_MotionType.Circular, 150, 50, -10);
            AssertTarget(first[5], e_MotionType.Linear, -10, 50, -10);
            Assert.Equal("Test=7", string.Join(",", first[5].UDEAttList.Select(u => u._UDEbehavior + "=" + u._value)));
            // F600 per minute becomes 600 / 60 = 10 per second. Every target in the first group,
            // the earlier rapid one included, is expected to carry that value.
            Assert.All(first, target => Assert.Equal(10f, target.Federate));
            TargetInfo second = data.PathCollectionList[1].Single().ToolPath.Single();
            AssertTarget(second, e_MotionType.Joint, 0, 200, 50);
            // The U word on N60 must not carry over to the move after G55.
            Assert.Empty(second.UDEAttList);
        }

        [Fact]
        public void GCodeWordsThatARuleRejectsAreReportedAsErrors()
        {
            GcodeRuleLibrary library = new GcodeRuleLibrary(CncDir, CncFile);
            // The rule library is changed in memory, saved to the temporary directory and loaded
            // from there, so the parser runs on rules that differ from the shipped ones.
            library._rules.First(rule => rule._name == "G1")._atts.Add(new GcodeAtt("D", e_CNCBehavior.D, string.Empty));
            library._rules.First(rule => rule._name == "G1")._atts.Add(new GcodeAtt("U", e_CNCBehavior.UDE, "Test"));
            // A keyword-less rule that accepts either keyword or attributes lets a line holding
            // only H be matched through its attribute.
            GcodeRule heightRule = new GcodeRule("H") { _keyWord = string.Empty, _keynumber = -1, _acceptType = e_acceptType.KeyWordOrAtts };
            heightRule._atts.Add(new GcodeAtt("H", e_CNCBehavior.UDE, "Height"));
            library._rules.Add(heightRule);
            XMLSerializer<GcodeRuleLibrary>.Save(library, Path.Combine(_dir, "rules.xml"));
            GCodeParser parser = new GCodeParser();
            parser.UpdateCNCRuleLibrary(_dir, "rules.xml", false);

            NcPathGroupData data = Parse(parser, "G1 X10 Y5 D7 Z-2 F60", "G2 X20 Y15 I10 J0", "G1 Y-5");

            Assert.Equal(new[] { "1:D7" }, _errors);
            List<TargetInfo> path = data.PathCollectionList.Single().Single().ToolPath;
            Assert.Equal(new[] { e_MotionType.Linear, e_MotionType.CircularVia, e_MotionType.Circular, e_MotionType.Linear }, path.Select(t => t.Type).ToArray());
            // The last G1 gives only Y, so X 20 and Z -2 carry over from the earlier moves.
            AssertTarget(path[3], e_MotionType.Linear, 20, -5, -2);

            // A rule met through its attributes alone, and a letter that is both an attribute and a UDE attribute.
            _errors.Clear();
            // The H3 line yields no target. A new parse starts with z at 0, so the G1 target lies
            // at z 0.
            TargetInfo height = Parse(parser, "H3", "G1 X-10 U7 Y5").PathCollectionList.Single().Single().ToolPath.Single();
            Assert.Empty(_errors);
            AssertTarget(height, e_MotionType.Linear, -10, 5, 0);
            Assert.Equal("Test=7", string.Join(",", height.UDEAttList.Select(u => u._UDEbehavior + "=" + u._value)));

            _errors.Clear();
            ParseGCode("G17", "G2 X20 Y10 I10 J0", "G1 X0");
            // A file whose first motion is an arc is reported on that arc's line.
            Assert.Contains("2:Don't start program with circular motion", _errors);
        }

        [Fact]
        public void AptFileParsesToTheSameKindOfTargets()
        {
            // FEDRAT MMPM 1200 gives 1200 / 60 = 20 per second. Each target is expected to keep 20
            // after the IPM line, and the SPINDL and MSYS lines add no targets, which leaves 4.
            NcPathGroupData data = Parse(new APTParser(),
                "TOOL PATH/PROFILE", "LOADTL/3", "FEDRAT/MMPM,1200", "FEDRAT/50,IPM", "RAPID", "GOTO/0,0,50", "GOTO/100,0,0",
                "CIRCLE/100,50,0,0,0,1,50", "GOTO/150,50,0", "SPINDL/RPM,3000,CLW", "MSYS/0,0,0,1,0,0,0,1,0", "END");

            Assert.Empty(_errors);
            Assert.Equal("T3", data.PathCollectionList.Single().CutterTag);
            List<TargetInfo> path = data.PathCollectionList.Single().Single().ToolPath;
            Assert.Equal(4, path.Count);
            AssertTarget(path[0], e_MotionType.Joint, 0, 0, 50);
            AssertTarget(path[1], e_MotionType.Linear, 100, 0, 0);
            // The circle has centre (100, 50) and axis +Z. Going from (100, 0) to (150, 50) turns
            // counterclockwise from -90° to 0°, and the midpoint at -45° is (100 + 50/√2, 50 -
            // 50/√2).
            AssertTarget(path[2], e_MotionType.CircularVia, 100 + 50 / System.Math.Sqrt(2), 50 - 50 / System.Math.Sqrt(2), 0);
            AssertTarget(path[3], e_MotionType.Circular, 150, 50, 0);
            Assert.All(path, target => Assert.Equal(20f, target.Federate));

            // A parser that read a file ending in a circle without its goto reads the next file whole.
            APTParser parser = new APTParser();
            Parse(parser, "GOTO/0,0,50", "GOTO/100,0,0", "CIRCLE/100,50,0,0,0,1,50", "END");
            path = Parse(parser, "GOTO/0,0,50", "GOTO/10,0,0", "END").PathCollectionList.Single().Single().ToolPath;
            Assert.Empty(_errors);
            Assert.Equal(2, path.Count);
            // With no RAPID in this file the first GOTO is linear, and 2 targets show that nothing
            // from the first file was added.
            AssertTarget(path[0], e_MotionType.Linear, 0, 0, 50);
        }

        [Fact]
        public void TargetsConvertToJointsThatReachTheirPoses()
        {
            // The G3 move from (0, 0) with centre (-50, 0) turns counterclockwise from 0° to 90°,
            // giving the via point (50/√2 - 50, 50/√2). X5000 lies outside the robot's reach.
            List<TargetInfo> targets = ParseGCode("G0 X0 Y0 Z50", "G1 Z0 F600", "G3 X-50 Y50 I-50 J0", "G1 X5000").PathCollectionList.Single().Single().ToolPath;
            List<RobotInstructionNode> path;
            ConfigurationResult result = new ConfigurationResult();

            Assert.Equal(0, ConvertCalculator.ConvertTargetInfo2RobotPathNode(targets, Settings(_task.ActiveTool), out path, ref result));

            Assert.Equal(new[] { MoveType.Joint, MoveType.Linear, MoveType.Circular, MoveType.Linear }, path.Select(n => n.MotionType).ToArray());
            // There are four nodes, and the circular node holds two targets, so 5 targets are
            // counted: 4 get a configuration and the last linear one is outside reach.
            Assert.Equal(5, result.Count);
            Assert.Equal(4, result.HasConfig);
            Assert.Equal(1, result.OutsideReach);
            Assert.Equal(MotionErrorType.OutsideReach, path.Last().Target1.ErrorType);
            Matrix4 wobj = _task.ActiveWorkObject.ObjectFrame.GlobalMatrix;
            // Only the first three nodes are reachable. For each of their targets, the robot is
            // set to the solved joints and the tool pose is read back.
            foreach (RobotTarget target in path.Take(3).SelectMany(n => n.Targets))
            {
                Assert.True(_task.Mechanism.SetJointValues(target.Joints.Select(j => (double)j).ToArray(), false));
                Matrix4 reached = wobj.Inverse().Multiply(_task.ActiveTool.Frame.GlobalMatrix);
                // The reached pose is in metres and the target in millimetres, hence the factor
                // 1000.
                AssertNear(target.MatInActiveWobj.Translation, reached.Translation * 1000, 0.01);
                AssertNear(target.MatInActiveWobj.GetAxisVector(Axis.X), new Vector3(reached.x), 1e-5);
                AssertNear(target.MatInActiveWobj.GetAxisVector(Axis.Z), new Vector3(reached.z), 1e-5);
            }
            AssertTarget(targets[2], e_MotionType.CircularVia, 50 / System.Math.Sqrt(2) - 50, 50 / System.Math.Sqrt(2), 0);
        }

        [Fact]
        public void AFullWristTurnThatWouldBreakALimitLeavesEveryTargetAsSolved()
        {
            // Joint 6 climbs past 360 degrees in steps under 100, then has to jump back; turning
            // the path a full turn down would put the second target past -400 degrees.
            double D = System.Math.PI / 180;
            // Each pose turns about Z by 192.5 - j6 degrees, so joint 6 must follow the listed
            // values: a step from 350 to 370 and on to 450.
            List<TargetInfo> targets = new[] { 30.0, -50, 20, 100, 175, 272, 350, 370, 450 }.Select(j6 =>
            {
                Matrix4 pose = new Matrix4(new Vector3(900, 200, 600), new Vector3(System.Math.PI, 0, (192.5 - j6) * D));
                return new TargetInfo { Type = e_MotionType.Linear, MatInActiveWobj = pose, MatInWobj0 = pose };
            }).ToList();
            TargetConfiguration configuration = new TargetConfiguration();
            configuration.PrepareRobotPath(ref targets);
            configuration.PrepareCalculation(Settings(_task.DataDeclarations.OfType<RsToolData>().Single(t => t.Name == "tool0")));

            // Exactly one large joint change is expected, and the first two targets keep 30 and
            // -50 rather than being shifted a full turn.
            Assert.Equal(1, configuration.CalculatePath(configuration.Path).LargeJointChange);
            Assert.Equal(new[] { 30.0, -50 }, configuration.Path.Take(2).Select(n => System.Math.Round(n.Target1.Joints[5] / D, 1)));
        }

        [Fact]
        public void TrackAndPositionerConvertersPlaceTargetsWithTheirInterpolaters()
        {
            PathConvertSettings settings = Settings(_task.ActiveTool);
            // The work object is carried by the TABLE unit, so targets are given in the table's
            // frame and have to be moved into world space.
            settings._robotConfigSettings.WorkObject = new RsWorkObject { Name = "OnTable", UserFrameProgrammed = false, UserFrameMechanicalUnit = "TABLE" };
            settings._robotConfigSettings.ExAxisList = new[]
            {
                Unit("TABLE", JointType.ExternalRotationalJoint, -3.2, 3.2, new Vector3(1.0, 0.5, 0.2)),
                Unit("TRACK", JointType.ExternalLinearJoint, 0, 4, Vector3.ZeroVector),
            };
            // The positioner is held at 30, and the track follows the pose at a distance of 100
            // behind the target's x.
            settings._targetConfigSettings.ExAxisSetting[0] = new PositionerInterpolationSetting("TABLE") { FixedValue = 30 };
            settings._targetConfigSettings.ExAxisSetting[1] = new TrackInterpolationSetting("TRACK: J1", 0, 1) { mode = LinearTrackInterpolationMode.POSE, DistanceValue = 100 };
            TargetInfo target = new TargetInfo(new Matrix4(new Vector3(100, 0, 0)), true, e_MotionType.Linear, 10);

            // The factory returns one converter per setting, and each converter runs in turn on
            // the same target: the table one first, then the track one.
            foreach (ITranslateOriginMat2Wobj0 converter in Mat2Wobj0Factory.Create(settings))
            {
                converter.SetRobotBaseFrame(settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix);
                converter.Prepare(new List<TargetInfo> { target });
                converter.Translate(target, 0);
            }

            // Turning (100, 0, 0) by 30° about the table's Z axis gives (86.6, 50). Added to the
            // table origin at (1000, 500, 200) mm, that is (1086.6, 550, 200).
            Vector3 carried = new Vector3(1000 + 100 * System.Math.Sqrt(3) / 2, 550, 200);
            Assert.Equal(30, target.ExAxisValues[0], 6);
            AssertNear(carried, target.MatInWobj0.Translation, 1e-6);
            Assert.Equal(carried.x + 100, target.ExAxisValues[1], 6);
            // Adjusting the target back into the table's frame must give its original position.
            TargetInfo onTable = TargetConfigCalculater.GetAdjustedTargetInfo(new List<TargetInfo> { target }, settings).Single();
            AssertNear(target.Mat.Translation, onTable.MatInActiveWobj.Translation, 1e-6);

            // A path that ends with a plunge at the same track x keeps the last offset, not NaN.
            TranslateOriginMat2Wobj0LinearTrack bounding = new TranslateOriginMat2Wobj0LinearTrack
            {
                Interpolator = new LinearTrackInterpolater { Mode = LinearTrackInterpolationMode.MINIMUM_BOUNDING, FirstTargetOffset = 100, LastTargetOffset = 300, ReturnValve = 50 }
            };
            // Offsets run linearly from 100 at x 0 to 300 at x 1000, giving 100, 200 and 300. The
            // last two targets share x 1000 and only move in y, so they keep 300.
            bounding.Prepare(new[] { 0, 500, 1000, 1000, 1000 }.Select((x, i) => new TargetInfo { MatInWobj0 = new Matrix4(new Vector3(x, 10 * System.Math.Max(0, i - 2), 0)) }).ToList());
            Assert.Equal(new double[] { 100, 200, 300, 300, 300 }, bounding.OffsetList);
        }

        /// <summary>
        /// Builds a one-joint external-axis unit with the given limits, placed at a fixed position.
        /// </summary>
        private static RsMechanicalUnit Unit(string name, JointType type, double min, double max, Vector3 position)
        {
            Mechanism mechanism = new Mechanism(name, MechanismType.ExternalAxis, new[] { new DenavitHartenbergParameters() },
                new[] { type }, new[] { min }, new[] { max }, Matrix4.Identity);
            mechanism.Transform.Matrix = new Matrix4(position);
            return new RsMechanicalUnit { Name = name, Mechanism = mechanism };
        }

        [Fact]
        public void ExportWritesTheModuleWithTargetsInMillimetresAndQuaternions()
        {
            List<TargetInfo> targets = ParseGCode("G0 X0 Y0 Z50", "G1 X100 Z-10 F600 E2", "G3 X50 Y50 I-50 J0").PathCollectionList.Single().Single().ToolPath;
            List<RobotInstructionNode> path;
            ConfigurationResult result = new ConfigurationResult();
            ConvertCalculator.ConvertTargetInfo2RobotPathNode(targets, Settings(_task.ActiveTool), out path, ref result);
            // A MoveAbsJ node reusing the linear target's joints is added, so the export must also
            // write joint values.
            path.Add(new RobotInstructionNode(MoveType.AbsJoint, path[1].Target1.Clone(), 10));
            OperationData operation = new OperationData { ToolPath = targets, RobotPath = path, ToolData = _task.ActiveTool, WorkObject = _task.ActiveWorkObject };
            RapidGenerator generator = new RapidGenerator { BaseDir = _dir, TemplateDir = ExportDir };
            ExportUserDefinedAtts user = generator._ExportSettings.exportUserDefinedAtts;
            user.ModuleName = "MainModule";
            user.RoutineName = "Main";
            user.SubModuleName = "SubModule";
            user.SubRoutineName = "SubPath";
            user.Speed = new Speedinfo("v_cut", 10, 50);

            Assert.True(generator.Export(new List<ProgramGroupData> { new ProgramGroupData { operation } }));

            Assert.Contains(Path.Combine(_dir, "MainModule"), generator.ExportResult());
            Assert.Contains("\tMainModule.mod\n", generator.ExportResult());
            string[] lines = File.ReadAllLines(Path.Combine(_dir, "MainModule", "MainModule.mod"));
            // The module header is expected on the fifth line of the file.
            Assert.Equal("MODULE MainModule", lines[4]);
            Assert.Contains("  PERS tooldata Spindle := [TRUE,[[0,0,200],[1,0,0,0]],[0,[0,0,0],[1,0,0,0],0,0,0]];", lines);
            Assert.Contains("  PERS wobjdata Workobject_1 := [FALSE,TRUE,\"\",[[900,-300,400],[1,0,0,0]],[[0,0,0],[1,0,0,0]]];", lines);
            Assert.Contains("  VAR speeddata v_cut := [10,50,5000,50];", lines);
            Assert.Contains(lines, line => line.StartsWith("  VAR zonedata customized_zone"));
            // The moves appear in path order: one instruction each for the joint, linear, circular
            // and absolute-joint nodes.
            Assert.Equal(new[] { "MoveJ", "MoveL", "MoveC", "MoveAbsJ" }, lines.Where(l => l.StartsWith("  Move")).Select(l => l.Trim().Split(' ')[0]));
            // The E2 tool change is written as its own instruction just before the linear move it
            // was attached to.
            Assert.Equal("toolchange 2;", lines[lines.ToList().FindIndex(l => l.StartsWith("  MoveL")) - 1].Trim());

            RobotTarget linear = path[1].Target1;
            Quaternion q = linear.MatInActiveWobj.Quaternion;
            double[] moveL = Numbers(lines.Single(l => l.StartsWith("  MoveL")));
            // The first seven numbers on the MoveL line are the position in millimetres and the
            // quaternion of the target's pose in the active work object. The next four are its
            // configuration.
            Assert.Equal(new[] { 100, 0, -10, q.q1, q.q2, q.q3, q.q4 }, moveL.Take(7), new DoublesWithin(1e-6));
            Assert.Equal(linear.Config.Select(c => (double)c), moveL.Skip(7).Take(4));
            Assert.EndsWith("[9E9,9E9,9E9,9E9,9E9,9E9]], v_cut, customized_zone, Spindle \\wobj:=Workobject_1 ;", lines.Single(l => l.StartsWith("  MoveL")));
            string absJ = lines.Single(l => l.StartsWith("  MoveAbsJ"));
            // MoveAbsJ writes the joints in degrees, so each radian value is multiplied by 180/π
            // before comparing.
            Assert.Equal(linear.Joints.Select(j => j * 180 / System.Math.PI), Numbers(absJ).Take(6), new DoublesWithin(1e-4));
            Assert.Contains("],[9E9, 9E9, 9E9, 9E9, 9E9, 9E9]], v_cut,", absJ);
        }

        [Fact]
        public void ExportedModuleDeclaresEachSpeedItsMovesNameWithTheirFeed()
        {
            // The first two moves run at F1200, 20 per second. The third is set to F600, 10 per
            // second.
            List<TargetInfo> targets = ParseGCode("G1 X0 Y0 Z50 F1200", "G1 Z0", "G1 X50 F600").PathCollectionList.Single().Single().ToolPath;
            List<RobotInstructionNode> path;
            ConfigurationResult result = new ConfigurationResult();
            ConvertCalculator.ConvertTargetInfo2RobotPathNode(targets, Settings(_task.ActiveTool), out path, ref result);
            RapidGenerator generator = new RapidGenerator { BaseDir = _dir, TemplateDir = ExportDir };
            ExportUserDefinedAtts user = generator._ExportSettings.exportUserDefinedAtts;
            user.ModuleName = "MainModule";
            user.RoutineName = "Main";
            user.SubModuleName = "SubModule";
            user.SubRoutineName = "SubPath";

            Assert.True(generator.Export(new List<ProgramGroupData> { new ProgramGroupData { new OperationData { ToolPath = targets, RobotPath = path } } }));

            string[] lines = File.ReadAllLines(Path.Combine(_dir, "MainModule", "MainModule.mod"));
            string[] moves = lines.Where(l => l.StartsWith("  Move")).ToArray();
            Assert.Equal(new[] { 20.0, 20.0, 10.0 }, path.Select(n => n.Speed));
            for (int i = 0; i < moves.Length; i++)
            {
                string[] words = moves[i].Split(',');
                // The speed name is the third comma field from the end of a move line. The first
                // number in its VAR speeddata declaration must equal that node's speed.
                Assert.Equal(path[i].Speed, Numbers(lines.Single(l => l.StartsWith("  VAR speeddata" + words[words.Length - 3] + " := ")).Split('[')[1])[0]);
            }
        }

        [Fact]
        public void ShippedTemplatesRoundTripAndMalformedOnesAreRefused()
        {
            string cnc = Path.Combine(CncDir, CncFile);
            string export = Path.Combine(ExportDir, ExportFile);
            // The shipped CNC and export libraries must both pass their checks before the round
            // trip.
            Assert.True(GcodeRuleLibraryBuilder.CheckCNCCodeLibrary(cnc));
            Assert.True(ExportRuleLibraryBuilder.CheckExportLibrary(export));

            GcodeRuleLibrary rules = new GcodeRuleLibrary(CncDir, CncFile);
            Assert.Equal(24, rules._rules.Count);
            string current = Environment.CurrentDirectory;
            // Save writes to the current directory, so the directory is switched to the temporary
            // one and always restored afterwards.
            Environment.CurrentDirectory = _dir;
            try
            {
                rules.Save();
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
            // Saving the loaded rules must reproduce the shipped file exactly.
            Assert.Equal(File.ReadAllText(cnc), File.ReadAllText(Path.Combine(_dir, rules._name + ".XML")));
            ExportRuleLibrary exportRules = ExportRuleLibraryBuilder.BuildInitLibrary(ExportDir, ExportFile);
            XMLSerializer<ExportRuleLibrary>.Save(exportRules, Path.Combine(_dir, "export.xml"));
            // The first line is skipped, so only the content after the first line must match.
            Assert.Equal(File.ReadAllLines(export).Skip(1), File.ReadAllLines(Path.Combine(_dir, "export.xml")).Skip(1));

            // Truncated XML: the CNC check and loader throw, and the loader's message names the
            // file as not a valid template. The export check returns false instead of throwing.
            File.WriteAllText(Path.Combine(_dir, "bad.xml"), "<GcodeRuleLibrary><_rules><GcodeRule>");
            Assert.ThrowsAny<Exception>(() => GcodeRuleLibraryBuilder.CheckCNCCodeLibrary(Path.Combine(_dir, "bad.xml")));
            Exception refused = Assert.ThrowsAny<Exception>(() => new GCodeParser().UpdateCNCRuleLibrary(_dir, "bad.xml", false));
            Assert.Contains("is not a valid CNC code template", refused.Message);
            Assert.False(ExportRuleLibraryBuilder.CheckExportLibrary(Path.Combine(_dir, "bad.xml")));
            Assert.ThrowsAny<Exception>(() => ExportRuleLibraryBuilder.BuildInitLibrary(_dir, "bad.xml"));
        }

        [Fact]
        public void NameChecksAcceptRapidNamesAndRefuseEmptyLongAndDuplicateOnes()
        {
            // An empty result means the name is accepted. Each rejection returns its own resource
            // message: blank, longer than 32 characters, starting with a digit, or containing a
            // hyphen.
            Assert.Equal(string.Empty, RASyntaxChecker.Check(InputType.ProgramName, "Main_1"));
            Assert.Equal(Resources.TXT_INVALIDINPUTERROR_EMPTYSTRING, RASyntaxChecker.Check(InputType.ProgramName, " "));
            Assert.Equal(Resources.TXT_INVALIDINPUTERROR_TOOLONG, RASyntaxChecker.Check(InputType.ProgramName, new string('a', 33)));
            Assert.Equal(Resources.TXT_INVALIDINPUTERROR_FORMATERROR, RASyntaxChecker.Check(InputType.ProgramName, "1Main"));
            Assert.Equal(Resources.TXT_INVALIDINPUTERROR_INVALIDCHAR, RASyntaxChecker.Check(InputType.PathName, "Path-1"));

            Assert.True(RASyntaxChecker.CheckName(new List<string> { "Path_1", "Path_2" }));
            Assert.False(RASyntaxChecker.CheckName(new List<string> { "Path_1", "Path_2", "Path_1" }));
            Assert.Equal(string.Empty, RASyntaxChecker.CheckDuplicateName(new List<NameType> { new NameType("Main", "Routine"), new NameType("Sub", "Module") }));
            // Duplicate checks ignore case, so "Main" and "main" clash even when one is a routine
            // and the other a module.
            Assert.Equal("The name of Routine \"Main\" is duplicated with Module \"main\".",
                RASyntaxChecker.CheckDuplicateName(new List<NameType> { new NameType("Main", "Routine"), new NameType("main", "Module") }));
        }

        [Fact]
        public void ToolRotationSweepReportsReachabilityPerStep()
        {
            RsToolData tool = new RsToolData { Name = "Offset" };
            Flange flange = _task.Mechanism.GetFlanges()[0];
            // The tool frame hangs off the flange and is offset 0.3 in x and 0.2 in z, so turning
            // the tool about its axis swings the flange and changes what the robot can reach.
            tool.Frame.Parent = () => flange.GlobalMatrix;
            tool.Frame.Matrix = new Matrix4(new Vector3(0.3, 0, 0.2));
            TargetInfo target = new TargetInfo(new Matrix4(new Vector3(600, 300, 0)), true, e_MotionType.Linear, 10);
            PathConvertSettings settings = Settings(tool);
            settings._targetConfigSettings.AxisSettings.Type = ToolRollInterpolationType.FOLLOW_TYPE;
            PathConvertSettings program = new PathConvertSettings();
            program._childs.Add(settings);
            // The optimizer gets one program group holding one single-target operation, plus a
            // parent settings object whose only child is the operation's settings.
            TargetConfigOptimizer optimizer = new TargetConfigOptimizer(new List<ProgramGroupData> { new ProgramGroupData { new OperationData { ToolPath = { target } } } },
                new List<PathConvertSettings> { program }, PathGroupType.Operation, 0);
            double[] reach;
            int[] valid;

            optimizer.CalculateData(settings._targetConfigSettings.Clone(), out reach, out valid);

            // The sweep samples the tool roll in 73 steps. The first and last samples are
            // reachable, the middle one is not, and at least one among the first 35 after the
            // start is not.
            Assert.Equal(73, reach.Length);
            Assert.Equal(1.0, reach[0]);
            Assert.Equal(0.0, reach[36]);
            Assert.Equal(1.0, reach[72]);
            // Each valid entry equals its reach value cast to int.
            Assert.Equal(reach.Select(r => (int)r), valid);
            Assert.Contains(reach.Skip(1).Take(35), r => r == 0.0);
        }

        /// <summary>
        /// Compares doubles within a tolerance.
        /// </summary>
        private class DoublesWithin : IEqualityComparer<double>
        {
            private readonly double _tolerance;

            public DoublesWithin(double tolerance)
            {
                _tolerance = tolerance;
            }

            public bool Equals(double a, double b)
            {
                return System.Math.Abs(a - b) <= _tolerance;
            }

            /// <summary>
            /// A constant hash sends every pair to Equals. Tolerant equality does not fit hashing,
            /// because values within the tolerance can have different exact bits.
            /// </summary>
            public int GetHashCode(double value)
            {
                return 0;
            }
        }
    }
}
