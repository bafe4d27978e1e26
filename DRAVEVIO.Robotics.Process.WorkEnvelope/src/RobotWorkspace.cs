/*
 * Builds and manages one solid showing how far a robot reaches, and places it in the active
 * station. Create records the robot and tool and clears the point lists. createpart then asks
 * GetRobotWorkspaceContour for a side outline, traced by sweeping Joints[1] and Joints[2] between
 * their limits. It turns that outline about the z axis over the axis-1 range and places the result
 * at the robot's location. The part enters the station only through Show and leaves through Hide,
 * both matched by the part's name. WS_Limit flags decide whether the reach includes the tool
 * offset, and they can narrow the axis-1 range.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Linq;
namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public class RobotWorkspace
    {
        double _wristExtention;
        WS_Robot _wsRobot;
        WS_Tool _wsTool;
        Part _partWorkspace;
        /// <summary>
        /// Points from the three backward sweeps in GetRobotWorkspaceContour, 301 when filled.
        /// </summary>
        readonly List<double> _bwdPosX = new List<double>();
        readonly List<double> _bwdPosZ = new List<double>();
        /// <summary>
        /// Points from the five forward sweeps, 501 for a standard robot. They are only ever
        /// appended to, so Init must clear them before each rebuild.
        /// </summary>
        readonly List<double> _posX = new List<double>();
        readonly List<double> _posZ = new List<double>();
        double _opacity = 0.25;
        Color _color = Color.Green;
        WS_Limit _wsLimit = new WS_Limit();
        eRobotType _robotType = eRobotType.eStandard;

        /// <summary>
        /// Private, so the static Instance is the one object made here, and its robot, tool, part
        /// and settings persist between Create calls.
        /// </summary>
        RobotWorkspace() { }

        public WS_Limit WSLimit
        {
            get { return _wsLimit; }
            // Clears the point lists before taking the new limits. The existing part is not
            // rebuilt, so new limits show only after the next Create.
            set
            {
                Init();
                _wsLimit = value;
            }

        }

        /// <summary>
        /// Adds the length of Arms[5] to the z of the tool frame translation and takes the vector
        /// length. A translation of (0, 0, 0.1) with an arm length of 0.085 gives 0.185. Returns 0
        /// before a robot is set, but also needs _wsTool once a robot exists.
        /// </summary>
        public double WristExtention
        {
            get
            {
                if (_wsRobot == null) return 0;
                var transExt = _wsTool.RsToolData.Frame.Translation;
                transExt.z += _wsRobot.Arms[5].Length;
                _wristExtention = transExt.Length();
                return _wristExtention;
            }

        }

        public bool IsShown
        {
            // Matching is by name, so any station component with the same name counts as shown.
            get { return _partWorkspace != null && IsPartInStation(_partWorkspace.Name); }
        }

        public bool IsCreated
        {
            get { return _partWorkspace != null; }
        }

        public double Opacity
        {
            get { return _opacity; }
            // Any value is stored, but it reaches the part only when it lies in [0, 1]; the
            // negated comparisons also reject NaN. A stored value outside that range is still
            // applied later by the Color setter and by Create.
            set
            {
                _opacity = value;
                if (!(value >= 0) || !(value <= 1)) return;
                if (_partWorkspace != null)
                {
                    _partWorkspace.Opacity = _opacity;
                }
            }
        }

        public Color Color
        {
            // Write-only. It reapplies opacity along with color; with no part yet, the color is
            // kept for the next Create.
            set
            {
                _color = value;
                if (_partWorkspace == null) return;
                _partWorkspace.Color = _color;
                _partWorkspace.Opacity = _opacity;
            }
        }

        public bool EnvironmentChanged
        {
            // Compares the robot by name and the tool by reference with the active task. Create
            // must have set both, and the active project must be a Station.
            get
            {
                var stn = Project.ActiveProject as Station;
                if (_wsRobot.Name != stn.ActiveTask.Mechanism.Name)
                    return true;
                if (_wsTool.RsToolData != stn.ActiveTask.ActiveTool)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// A linear scan of the station's graphic components by name; an empty name is never found.
        /// </summary>
        bool IsPartInStation(string partname)
        {
            if (partname == "") return false;
            var station = Project.ActiveProject as Station;

            foreach (GraphicComponent partDraw in station.GraphicComponents)
            {
                if (partDraw.Name == partname)
                    return true;
            }

            return false;
        }

        public static RobotWorkspace Instance = new RobotWorkspace();

        /// <summary>
        /// Takes the robot and tool from the active task. Any earlier part is removed from the
        /// station and deleted, then a new one is built with a sweep radius of 0.1. The new part is
        /// not added to the station until Show is called.
        /// </summary>
        public void Create()
        {
            Init();
            var station = Project.ActiveProject as Station;
            _wsRobot = new WS_Robot(station.ActiveTask.Mechanism);
            _wsTool = new WS_Tool(station.ActiveTask.ActiveTool);
            if (_partWorkspace != null)
            {
                station.GraphicComponents.Remove(_partWorkspace, false);
                _partWorkspace.Delete();
                _partWorkspace = null;
            }
            _partWorkspace = createpart(true, 0.1);
            _partWorkspace.Color = _color;
            _partWorkspace.Opacity = _opacity;
        }

        /// <summary>
        /// The same rebuild with a given robot and tool. The station is touched only when an old
        /// part must be removed.
        /// </summary>
        public void Create(WS_Robot wr, WS_Tool wt)
        {
            Init();
            _wsRobot = wr; _wsTool = wt;
            if (_partWorkspace != null)
            {
                var station = Project.ActiveProject as Station;
                station.GraphicComponents.Remove(_partWorkspace, false);
                _partWorkspace.Delete();
                _partWorkspace = null;
            }
            _partWorkspace = createpart(true, 0.1);
            _partWorkspace.Color = _color;
            _partWorkspace.Opacity = _opacity;
        }

        /// <summary>
        /// Adds the part only when no component with its name is present, so repeated calls add it
        /// once.
        /// </summary>
        public void Show()
        {
            var station = Project.ActiveProject as Station;
            if (_partWorkspace != null)
            {
                if (!IsPartInStation(_partWorkspace.Name))
                {
                    station.GraphicComponents.Add(_partWorkspace);
                }
            }

        }

        /// <summary>
        /// The part is taken out of the station but not deleted, so Show can put it back.
        /// </summary>
        public void Hide()
        {
            if (_partWorkspace != null)
            {
                var station = Project.ActiveProject as Station;
                station.GraphicComponents.Remove(_partWorkspace, false);
            }
        }
        /// <summary>
        /// The contour builder appends to all four lists, so without this step a rebuild would add
        /// a second outline after the first.
        /// </summary>
        void Init()
        {
            _posX.Clear();
            _posZ.Clear();
            _bwdPosX.Clear();
            _bwdPosZ.Clear();
        }

        /// <summary>
        /// Angles are in radians: a[1] is the Joints[1] angle and a[2] the Joints[2] angle, with
        /// a[2] starting at −π/2 + theta. Returns an empty, unnamed collection when no robot is
        /// set.
        /// </summary>
        RangeInfoCollection GetRobotWorkspaceContour(bool forward)
        {
            var theta = 0.0;
            var h = 0.0;
            var da1 = 0.0;
            // Stays at zero when no tool is set, so only Arms[5] then adds to da1.
            Vector3 toolframe = new Vector3(0, 0, 0);

            if (_wsTool != null)
            {
                toolframe = _wsTool.RsToolData.Frame.Translation;
            }
            var rangeInfos = new RangeInfoCollection();
            if (_wsRobot == null) return rangeInfos;
            rangeInfos.Name = _wsRobot.Name;
            var da = new double[6];
            var a = new double[6];


            // Only eStandard sets h, theta and da[0]. eHLW_paint runs the same sweeps with all
            // three left at 0. ePalletizer adds no points and returns an empty collection.
            if (_robotType == eRobotType.eStandard || _robotType == eRobotType.eHLW_paint)
            {
                if (_robotType == eRobotType.eStandard)
                {
                    // da1 is the tool frame translation length with Arms[5] added to z, the same
                    // value WristExtention gives. If WristDown and WristHorizontal are both set,
                    // WristDown wins because it is assigned last.
                    toolframe.z += _wsRobot.Arms[5].Length;
                    da1 = toolframe.Length();
                    //from J3 axis to Flange axis
                    if (_wsLimit.WristHorizontal) h = _wsRobot.Arms[2].Length + da1;
                    //from J3 axis to Wrist axis
                    if (_wsLimit.WristDown) h = _wsRobot.Arms[2].Length;
                    // theta tilts the start angle of a[2] by the Arms[2] z offset over h: an
                    // offset of 0.2 over an h of 0.8 gives atan(0.25), about 0.245 rad.
                    theta = System.Math.Atan(_wsRobot.Arms[2].Offset_z / h);

                    // Base height added to every z below.
                    da[0] = _wsRobot.Arms[0].Length + _wsRobot.Arms[0].Offset_z;//dz0
                }
                else if (_robotType == eRobotType.eHLW_paint)
                {

                }
                // First forward leg: a[1] goes from 0 toward its upper limit with a[2] held at the
                // start angle. It makes 100 points, the last one step short of the limit, and the
                // next leg starts exactly at the limit.
                a[1] = 0;
                a[2] = -1.5707963267948966 + theta;
                da[1] = (_wsRobot.Joints[1].Upper - a[1]) / 100;
                for (var i = 0; i < 100; i++)
                {
                    // x = L1·sin a1 + h·sin(π/2 − a1 − a2) + oz2·sin(a1 + a2) + ox1, and z =
                    // L1·cos a1 − h·cos(π/2 − a1 − a2) + oz2·cos(a1 + a2) + da[0]. Here L1 is
                    // Arms[1].Length, oz2 is Arms[2].Offset_z and ox1 is Arms[1].Offset_x. With
                    // zero offsets and theta, L1 0.7, h 0.8 and base 0.5, the first point is (0,
                    // 2.0).
                    _posX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(a[1]) + h * System.Math.Sin(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Sin(a[1] + a[2]) + _wsRobot.Arms[1].Offset_x);
                    _posZ.Add(_wsRobot.Arms[1].Length * System.Math.Cos(a[1]) - h * System.Math.Cos(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Cos(a[1] + a[2]) + da[0]);
                    a[1] = a[1] + da[1];
                }

                // Second leg: a[1] held at its upper limit while a[2] moves from the start angle
                // toward its upper limit.
                a[1] = _wsRobot.Joints[1].Upper;
                a[2] = -1.5707963267948966 + theta;
                da[2] = (_wsRobot.Joints[2].Upper - a[2]) / 100;
                for (int i = 100; i < 200; i++)
                {
                    _posX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(a[1]) + h * System.Math.Sin(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Sin(a[1] + a[2]) + _wsRobot.Arms[1].Offset_x);
                    _posZ.Add(_wsRobot.Arms[1].Length * System.Math.Cos(a[1]) - h * System.Math.Cos(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Cos(a[1] + a[2]) + da[0]);
                    a[2] = a[2] + da[2];
                }

                // Third leg: a[2] held at its upper limit while a[1] moves from upper to lower.
                a[1] = _wsRobot.Joints[1].Upper;
                a[2] = _wsRobot.Joints[2].Upper;
                da[1] = (_wsRobot.Joints[1].Lower - a[1]) / 100;
                for (int i = 200; i < 300; i++)
                {
                    _posX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(a[1]) + h * System.Math.Sin(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Sin(a[1] + a[2]) + _wsRobot.Arms[1].Offset_x);
                    _posZ.Add(_wsRobot.Arms[1].Length * System.Math.Cos(a[1]) - h * System.Math.Cos(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Cos(a[1] + a[2]) + da[0]);
                    a[1] = a[1] + da[1];
                }

                // Fourth leg: a[1] held at its lower limit while a[2] returns from its upper limit
                // to the start angle.
                a[1] = _wsRobot.Joints[1].Lower;
                a[2] = _wsRobot.Joints[2].Upper;
                da[2] = (-1.5707963267948966 + theta - a[2]) / 100;
                for (int i = 300; i < 400; i++)
                {
                    _posX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(a[1]) + h * System.Math.Sin(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Sin(a[1] + a[2]) + _wsRobot.Arms[1].Offset_x);
                    _posZ.Add(_wsRobot.Arms[1].Length * System.Math.Cos(a[1]) - h * System.Math.Cos(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Cos(a[1] + a[2]) + da[0]);
                    a[2] = a[2] + da[2];
                }

                // The fifth leg has 101 points, so the last one lands on a[1] = 0 up to rounding
                // and closes the outline at its first point.
                a[1] = _wsRobot.Joints[1].Lower;
                a[2] = -1.5707963267948966 + theta;
                da[1] = (0 - a[1]) / 100;
                for (int i = 400; i < 501; i++)
                {
                    _posX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(a[1]) + h * System.Math.Sin(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Sin(a[1] + a[2]) + _wsRobot.Arms[1].Offset_x);
                    _posZ.Add(_wsRobot.Arms[1].Length * System.Math.Cos(a[1]) - h * System.Math.Cos(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Cos(a[1] + a[2]) + da[0]);
                    a[1] = a[1] + da[1];
                }

                // The backward route goes through the lower limit of a[2]. It takes a[2] down to
                // that limit with a[1] at its lower limit, then moves a[1] to its upper limit.
                // Finally it brings a[2] back to the start angle, and that last leg has 101
                // points.
                a[1] = _wsRobot.Joints[1].Lower;
                a[2] = -1.5707963267948966 + theta;
                da[2] = (_wsRobot.Joints[2].Lower - a[2]) / 100;
                for (int i = 0; i < 100; i++)
                {
                    _bwdPosX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(a[1]) + h * System.Math.Sin(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Sin(a[1] + a[2]) + _wsRobot.Arms[1].Offset_x);
                    _bwdPosZ.Add(_wsRobot.Arms[1].Length * System.Math.Cos(a[1]) - h * System.Math.Cos(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Cos(a[1] + a[2]) + da[0]);
                    a[2] = a[2] + da[2];
                }

                a[1] = _wsRobot.Joints[1].Lower;
                a[2] = _wsRobot.Joints[2].Lower;
                da[1] = (_wsRobot.Joints[1].Upper - a[1]) / 100;
                for (int i = 100; i < 200; i++)
                {
                    _bwdPosX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(a[1]) + h * System.Math.Sin(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Sin(a[1] + a[2]) + _wsRobot.Arms[1].Offset_x);
                    _bwdPosZ.Add(_wsRobot.Arms[1].Length * System.Math.Cos(a[1]) - h * System.Math.Cos(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Cos(a[1] + a[2]) + da[0]);
                    a[1] = a[1] + da[1];
                }

                a[1] = _wsRobot.Joints[1].Upper;
                a[2] = _wsRobot.Joints[2].Lower;
                da[2] = (-1.5707963267948966 + theta - a[2]) / 100;
                for (int i = 200; i < 301; i++)
                {
                    _bwdPosX.Add(_wsRobot.Arms[1].Length * System.Math.Sin(a[1]) + h * System.Math.Sin(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Sin(a[1] + a[2]) + _wsRobot.Arms[1].Offset_x);
                    _bwdPosZ.Add(_wsRobot.Arms[1].Length * System.Math.Cos(a[1]) - h * System.Math.Cos(1.5707963267948966 - a[1] - a[2]) + _wsRobot.Arms[2].Offset_z * System.Math.Cos(a[1] + a[2]) + da[0]);
                    a[2] = a[2] + da[2];
                }
            }

            else if (_robotType == eRobotType.ePalletizer)
            {
            }
            // The returned entries come from _posX and _posZ, each holding x and then z.
            for (int j = 0; j < _posX.Count; j++)
                rangeInfos.Add(new RangeInfo(_posX[j], _posZ[j]));
            return rangeInfos;
        }

        /// <summary>
        /// Places the outline in the vertical plane at the start angle of axis 1. It sweeps the
        /// outline about the z axis over the axis-1 range along a circle or arc of the given
        /// radius. The swept solids are joined into one part.
        /// </summary>
        Part createpart(bool forward, double radius)
        {
            const double pi = System.Math.PI;
            var work_info = GetRobotWorkspaceContour(forward);
            if (work_info == null) return null;
            // The axis-1 range comes from Joints[0] unless WS_Limit narrows it. The pair is
            // swapped when needed so that start_theta is the smaller angle, and the outline sits
            // at that end.
            var start_theta = _wsRobot.Joints[0].Upper;
            var end_theta = _wsRobot.Joints[0].Lower;
            if (_wsLimit.Axis1Limited)
            {
                start_theta = _wsLimit.Axis1Start;
                end_theta = _wsLimit.Axis1End;
            }
            if (start_theta > end_theta)
            {
                double temp = start_theta;
                start_theta = end_theta;
                end_theta = temp;
            }
            var vector3List = new List<Vector3>();
            for (var j = 0; j < work_info.Count; j++)
            {
                // Each outline x becomes a radius at angle start_theta, giving (x·cos, x·sin, z).
                var x = work_info[j].ParaValues[0] * System.Math.Cos(start_theta);
                var y = work_info[j].ParaValues[0] * System.Math.Sin(start_theta);
                // Points within 0.00001 of the axis are dropped, so the profile does not touch the
                // rotation axis.
                if (System.Math.Abs(work_info[j].ParaValues[0]) > 0.00001)
                {
                    vector3List.Add(new Vector3(x, y, work_info[j].ParaValues[1]));
                }
            }

            Body outcontourSurface = null;
            var backvector3s = vector3List.ToArray();
            // When Axis12_Exist_offset is false the points form a polygon surface directly;
            // otherwise a polyline is built and a surface is made from its first wire.
            if (!_wsRobot.Axis12_Exist_offset)
            {
                outcontourSurface = Body.CreateSurfacePolygon(backvector3s);
            }
            else
            {
                var templine = Body.CreatePolyLine(backvector3s);
                outcontourSurface = Body.CreateSurfaceFromCurve(templine.Wires[0]);
            }
            // cut_plane is a rectangle 0.004 wide, centred on the z axis and spanning z from −10
            // to 10, in the same vertical plane as the outline. The outline surface is cut by it,
            // and each resulting piece is swept on its own.
            var cur_r = 0.002;
            var vector3List_Cut = new List<Vector3>();
            vector3List_Cut.Add(new Vector3(cur_r * System.Math.Cos(start_theta), cur_r * System.Math.Sin(start_theta), -10));
            vector3List_Cut.Add(new Vector3(cur_r * System.Math.Cos(start_theta + pi), cur_r * System.Math.Sin(start_theta + pi), -10));
            vector3List_Cut.Add(new Vector3(cur_r * System.Math.Cos(start_theta + pi), cur_r * System.Math.Sin(start_theta + pi), 10));
            vector3List_Cut.Add(new Vector3(cur_r * System.Math.Cos(start_theta), cur_r * System.Math.Sin(start_theta), 10));
            var cut_plane = Body.CreateSurfacePolygon(vector3List_Cut.ToArray());
            var split_surfaces = outcontourSurface.Cut2(cut_plane);
            Body circle_0 = null;

            // A span of 6.283175307179587 rad or more, just under 2π, is swept along a full
            // circle. A smaller span uses an arc through the midpoint angle: a start of −π/2 and
            // an end of π/2 give an arc through (radius, 0, 0).
            if (System.Math.Abs(start_theta - end_theta) >= 6.283175307179587)
            {
                circle_0 = Body.CreateCircle(Matrix4.Identity, radius);
                circle_0.Name = "Circle";
            }
            else
            {
                var start_point = new Vector3(System.Math.Cos(start_theta) * radius, System.Math.Sin(start_theta) * radius, 0);
                var end_point = new Vector3(System.Math.Cos(end_theta) * radius, System.Math.Sin(end_theta) * radius, 0);
                var middle_theta = (start_theta + end_theta) / 2;
                var middle_point = new Vector3(System.Math.Cos(middle_theta) * radius, System.Math.Sin(middle_theta) * radius, 0);
                circle_0 = Body.CreateArc(start_point, end_point, middle_point);
                circle_0.Name = "Arc";
            }

            // The first face of each piece is extruded along the path wire, made solid.
            var sweepopt = new SweepOptions { MakeSolid = true };
            var splitedbodys = new List<Body>();
            foreach (var splitsurface in split_surfaces)
            {
                var bodys = Body.Extrude(splitsurface.Faces[0], new Vector3(0, 0, 1), circle_0.Wires[0], sweepopt);
                foreach (var sweepbody in bodys)
                {
                    splitedbodys.Add(sweepbody);
                }
            }
            // Each step joins the front body of splitedbody2 with one remaining piece, taken from
            // the end of splitedbodys. It then removes that front body and appends every body the
            // join returns. With no pieces, the loop does not run and the part has no bodies.
            var splitedbody2 = new List<Body>();
            if (splitedbodys.Count > 0)
            {
                splitedbody2.Add(splitedbodys[0]);
                splitedbodys.RemoveAt(0);
            }
            for (var j = splitedbodys.Count - 1; j >= 0; j--)
            {
                var joinedbodys = splitedbody2[0].Join(splitedbodys[j], false);
                splitedbody2.RemoveAt(0);
                foreach (var joinedbody in joinedbodys)
                {
                    splitedbody2.Add(joinedbody);
                }
                splitedbodys.RemoveAt(j);
            }
            var part = new Part();
            // IsShown, Show and IsPartInStation look for this name.
            part.Name = "WorkSpace_" + _wsRobot.Name;
            foreach (Body b in splitedbody2)
            {
                part.Bodies.Add(b);
            }
            // The part is placed at the robot's location. WristDown combines that location with a
            // −WristExtention shift in z. WristHorizontal then resets the placement, so with both
            // flags set no shift applies.
            part.Transform.GlobalMatrix = _wsRobot.Location;
            var robotTran = _wsRobot.Location;
            if (_wsLimit.WristDown)
            {
                var transmatrix = Matrix4.Identity;
                transmatrix.Translation = new Vector3(0, 0, -WristExtention);
                part.Transform.GlobalMatrix = robotTran.Multiply(transmatrix);
            }
            if (_wsLimit.WristHorizontal)
            {
                part.Transform.GlobalMatrix = robotTran;
            }
            return part;
        }
    }
}
