/*
 * Models a belt-sander tool as solid and wire geometry around a roller whose axis is local z: an
 * inner roller, a roller with the belt on it, two belt strips, and a red wire frame that marks the
 * sanding range between the left and right angles at both belt edges. Warp, a percentage along the
 * contact arc, and Weft, a percentage of the belt width, pick one contact point, which is drawn as
 * a blue line across the belt and a blue arc at a given height. Whenever BeltSander needs numbers
 * it builds a scratch Part through Part4Calculation and reads bodies back by name, and it caches
 * the results in WarpInfo each time an angle or Warp setter runs. BeltSanderFit compares each
 * robot target's rotation about z with limits derived from the tool's angles and turns any target
 * that falls outside them onto the nearest limit.
 */
using DRAVEVIO.Robotics.Math;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Lengths are in metres and angles in degrees, and the geometry is built in a frame whose z
    /// axis is the roller axis, with the belt spanning z from 0 to BeltWidth.
    /// </summary>
    [XmlRoot("BeltSander", Namespace = "", IsNullable = false)]
    public class BeltSander : CAMTool
    {
        public double BeltWidth { get; set; } = 20 / 1000.0; //m
        public double BeltThickness { get; set; } = 1 / 1000.0;//m
        public double RollerRadiusWithoutBelt { get; set; } = 10 / 1000.0;//m
        /// <summary>
        /// With the defaults this is 0.001 + 0.010 = 0.011 m; the contact arcs and WarpInfo use
        /// this outer radius rather than the bare roller radius.
        /// </summary>
        public double RollerRadius => BeltThickness + RollerRadiusWithoutBelt;
        public double Weft { get; set; } = 50;//beltwidth的投影
        /// <summary>
        /// This must stay a field rather than a property: RefreshWarpInfo sets members through it,
        /// which only changes the stored struct in place when it is a field.
        /// </summary>
        public WarpInfo WarpInfo;
        /// <summary>
        /// Each of the three setters below rebuilds the scratch geometry twice through
        /// RefreshWarpInfo, so every assignment, including those made by XML deserialization and by
        /// CopyParam, costs two geometry builds.
        /// </summary>
        public double LeftAngle
        {
            get { return leftAngle; }
            set
            {
                leftAngle = value;
                RefreshWarpInfo();
            }
        }

        public double RightAngle
        {
            get { return rightAngle; }
            set
            {
                rightAngle = value;
                RefreshWarpInfo();
            }
        }

        /// <summary>
        /// Percentage of the contact arc's parameter span, so 50 means halfway along the arc.
        /// </summary>
        public double Warp
        {
            get { return warp; }
            set
            {
                warp = value;
                RefreshWarpInfo();
            }
        }

        /// <summary>
        /// Shifts the given frame by half the belt width along its own negative z axis; with the
        /// default 0.02 m belt that is −0.01 m, which puts the frame on the mid-plane of the belt.
        /// </summary>
        public static Matrix4 AlignTCP(Matrix4 offset, BeltSander tool)
        {
            var originalOffset = offset;
            originalOffset.TranslateLocal(0, 0, -tool.BeltWidth / 2);
            return originalOffset;
        }

        double warp = 50; //弧线长度または角度は事前に定義された配線長の割合
        double leftAngle = 45; //ベルトサンダーの両側の鋭角
        double rightAngle = 45; //ベルトサンダーの両側の鋭角
        /// <summary>
        /// Builds the display model at BaseMatrix. Unlike Part4Calculation it adds no Warp line,
        /// and it takes the weft height from the Weft property.
        /// </summary>
        public override Part CreatePart()
        {
            var part = new Part();
            part.Transform.GlobalMatrix = this.BaseMatrix;
            var inRoller = CreateRollerWithoutBelt();
            part.Bodies.Add(inRoller);
            var rollerWithBelt = CreateRollerWithBelt();
            part.Bodies.Add(rollerWithBelt);
            var beltLeftRight = CreateBelts(inRoller);
            foreach (var item in beltLeftRight)
            {
                part.Bodies.Add(item);
            }

            var arcTopBottom = CreateSandingRangeLine(RightAngle, LeftAngle, out var bodiesSandRange, out var bottomARCPoints);
            foreach (var item in arcTopBottom)
            {
                part.Bodies.Add(item);
            }

            var weft = CreateWeft(bottomARCPoints);
            part.Bodies.Add(weft);
            return part;
        }

        /// <summary>
        /// Builds a scratch copy of the model from explicit parameters. It includes the "Warp" line
        /// and the "Weft" arc, which GetIntersectionPointInLocal and GetIncludedAngle look up by
        /// name.
        /// </summary>
        public Part Part4Calculation(double warp, double weft, double rightAngle, double leftAngle)
        {
            var part = new Part();
            part.Transform.GlobalMatrix = this.BaseMatrix;
            var inRoller = CreateRollerWithoutBelt();
            part.Bodies.Add(inRoller);
            var rollerWithBelt = CreateRollerWithBelt();
            part.Bodies.Add(rollerWithBelt);
            var beltLeftRight = CreateBelts(inRoller);
            foreach (var item in beltLeftRight)
            {
                part.Bodies.Add(item);
            }

            var arcTopBottom = CreateSandingRangeLine(rightAngle, leftAngle, out var bodiesSandRange, out var bottomARCPoints);
            foreach (var item in arcTopBottom)
            {
                part.Bodies.Add(item);
            }

            part.Bodies.Add(CreateWarp(bodiesSandRange, warp));
            part.Bodies.Add(CreateWeft(weft, bottomARCPoints));
            return part;
        }

        Body CreateRollerWithoutBelt()
        {
            // Both rollers are cylinders on the local z axis with a height of BeltWidth, so they
            // line up with the arcs drawn at z = 0 and z = BeltWidth.
            var roller = Body.CreateSolidCylinder(Matrix4.Identity, RollerRadiusWithoutBelt, BeltWidth);
            roller.Name = "inerRoller";
            roller.Color = Color.Yellow;
            return roller;
        }

        Material RollerMaterail()
        {
            var rollerMaterial = new Material();
            rollerMaterial.SetSimpleColor(Color.FromArgb(154, 102, 44));
            rollerMaterial.Ambient = Color.FromArgb(202, 112, 106);
            rollerMaterial.Diffuse = Color.FromArgb(154, 102, 44);
            rollerMaterial.Specular = Color.FromArgb(253, 239, 205);
            rollerMaterial.Emissive = Color.FromArgb(17, 17, 17);
            rollerMaterial.Shininess = 28;
            return rollerMaterial;
        }

        Body CreateRollerWithBelt()
        {
            var roller = Body.CreateSolidCylinder(Matrix4.Identity, RollerRadius, BeltWidth);
            roller.Name = "outerRoller";
            roller.Color = Color.Green;
            return roller;
        }

        Body[] CreateBelts(Body roller)
        {
            List<Body> bodies = new List<Body>();
            // Each strip is BeltThickness thick in x, 2·BeltWidth long in y and BeltWidth high in
            // z, and it starts 2·BeltWidth below the roller centre in y.
            var belt = new Vector3(BeltThickness, 2 * BeltWidth, BeltWidth);
            var matrix = Matrix4.Identity;
            matrix.TranslateLocal(new Vector3(RollerRadiusWithoutBelt, -2 * BeltWidth, 0));
            var left = Body.CreateSolidBox(matrix, belt);
            // The second strip's offset moves by −(2·R0 + t) from the first; with the defaults x
            // goes from 0.010 to −0.011 m, which puts it on the opposite side of the roller.
            matrix.TranslateLocal(new Vector3(-2 * RollerRadiusWithoutBelt - BeltThickness, 0, 0));
            var right = Body.CreateSolidBox(matrix, belt);
            right.Color = left.Color = Color.Green;
            left.Name = "beltLeft";
            right.Name = "beltRight";
            bodies.Add(left);
            bodies.Add(right);
            return bodies.ToArray();
        }

        /// <summary>
        /// Draws the sanding range as a closed sector at z = 0 and the same sector at z =
        /// BeltWidth, joined by two vertical edges. The arcs list gets the bottom arc first and the
        /// top arc second, and CreateWarp depends on that order.
        /// </summary>
        Body[] CreateSandingRangeLine(double rightAngle, double leftAngle, out List<Body> arcs, out List<Vector3> bottomARCPoints)
        {
            List<Body> bodies = new List<Body>();
            arcs = new List<Body>();
            Vector3 p0 = new Vector3(0.0, 0.0, 0.0);
            bottomARCPoints = GetBottomARCStartViaEnd(rightAngle, leftAngle);
            Vector3 p1 = bottomARCPoints[0];
            Vector3 p3 = bottomARCPoints[2];
            Vector3 p4 = bottomARCPoints[1];
            // The arc runs from p1 to p3 through the middle point p4; CreateWeft passes its points
            // in the same order.
            var arcBottom = Body.CreateArc(p1, p3, p4);
            var arcBottomLineR = Body.CreateLine(p0, p1);
            var arcBottomLineL = Body.CreateLine(p0, p3);
            arcBottom.Name = "arcBottom";
            arcs.Add(arcBottom);//取下弧を保存し、ベルト幅の制御線を描くのは困難
            arcBottomLineR.Name = "arcBottomLineRight";
            arcBottomLineL.Name = "arcBottomLineLeft";
            bodies.Add(arcBottom);
            bodies.Add(arcBottomLineR);
            bodies.Add(arcBottomLineL);
            // The top outline is the bottom outline lifted by BeltWidth along the roller axis.
            Vector3 p0Top = p0 + new Vector3(0, 0, BeltWidth);
            Vector3 p1Top = p1 + new Vector3(0, 0, BeltWidth);
            Vector3 p4Top = p4 + new Vector3(0, 0, BeltWidth);
            Vector3 p3Top = p3 + new Vector3(0, 0, BeltWidth);
            var arcTop = Body.CreateArc(p1Top, p3Top, p4Top);
            var arcTopLineR = Body.CreateLine(p0Top, p1Top);
            var arcTopLineL = Body.CreateLine(p0Top, p3Top);
            arcTop.Name = "arcTop";
            arcTopLineR.Name = "arcTopLineRight";
            arcTopLineL.Name = "arcTopLineLeft";
            bodies.Add(arcTop);
            arcs.Add(arcTop);
            bodies.Add(arcTopLineR);
            bodies.Add(arcTopLineL);

            var vertical = Body.CreateLine(p1, p1Top);
            var vertical1 = Body.CreateLine(p3, p3Top);
            vertical.Name = "HLineA";
            vertical1.Name = "HLineB";
            bodies.Add(vertical);
            bodies.Add(vertical1);
            foreach (var item in bodies)
            {
                item.Color = Color.Red;
            }
            return bodies.ToArray();
        }
        /// <summary>
        /// Returns the start, middle and end points of the contact arc on the outer roller at z =
        /// 0. Each point lies at an angle θ from +y and is built as (±R·sinθ, R·cosθ). If both
        /// angles are 90 or more, the first case is the one taken.
        /// </summary>
        List<Vector3> GetBottomARCStartViaEnd(double rightAngle, double leftAngle)
        {
            List<Vector3> arcPoints = new List<Vector3>();
            Vector3 p1 = default;
            Vector3 p2 = default;
            Vector3 p3 = default;
            // When one side's angle is 90 or more, the whole arc stays on that side of +y: the
            // right-angle case gives negative x and the left-angle case gives positive x. The
            // middle point lies at the mean of the two end angles.
            switch (rightAngle >= 90)
            {
                case true:
                    var theta1 = (90 - leftAngle) * System.Math.PI / 180;
                    var theta2 = (90 - ((180 - rightAngle + leftAngle) / 2)) * System.Math.PI / 180;
                    // Example with right = 120 and left = 30: θ3 = 30°, θ2 = 90 − (180 − 120 +
                    // 30)/2 = 45° and θ1 = 60°, so all three points have negative x.
                    var theta3 = (90 - (180 - rightAngle)) * System.Math.PI / 180;
                    p1 = new Vector3(-RollerRadius * System.Math.Sin(theta3), RollerRadius * System.Math.Cos(theta3), 0);//首要点
                    p2 = new Vector3(-RollerRadius * System.Math.Sin(theta2), RollerRadius * System.Math.Cos(theta2), 0);//中值点
                    p3 = new Vector3(-RollerRadius * System.Math.Sin(theta1), RollerRadius * System.Math.Cos(theta1), 0);//结束点
                    break;
                case false:
                    switch (leftAngle >= 90)
                    {
                        case true:
                            var theta4 = (90 - rightAngle) * System.Math.PI / 180;
                            var theta5 = (90 - ((180 - leftAngle + rightAngle) / 2)) * System.Math.PI / 180;
                            var theta6 = (90 - (180 - leftAngle)) * System.Math.PI / 180;
                            p1 = new Vector3(RollerRadius * System.Math.Sin(theta4), RollerRadius * System.Math.Cos(theta4), 0);
                            p2 = new Vector3(RollerRadius * System.Math.Sin(theta5), RollerRadius * System.Math.Cos(theta5), 0);
                            p3 = new Vector3(RollerRadius * System.Math.Sin(theta6), RollerRadius * System.Math.Cos(theta6), 0);
                            break;
                        case false:
                            // With the default 45/45 angles, p1 = (0.0078, 0.0078), p3 = (−0.0078,
                            // 0.0078) and p2 = (0, 0.011), so the arc is symmetric about +y.
                            var theta7 = (90 - rightAngle) * System.Math.PI / 180;
                            var theta8 = (90 - leftAngle) * System.Math.PI / 180;
                            p1 = new Vector3(RollerRadius * System.Math.Sin(theta7), RollerRadius * System.Math.Cos(theta7), 0);
                            p3 = new Vector3(-RollerRadius * System.Math.Sin(theta8), RollerRadius * System.Math.Cos(theta8), 0);
                            p2 = new Vector3(0, RollerRadius, 0);
                            break;
                    }
                    break;
            }

            arcPoints.Add(p1);//取底部弧线，制作断面起点的板、中点的板和终点的板，作为控制面，转动主弧线
            arcPoints.Add(p2);
            arcPoints.Add(p3);
            return arcPoints;
        }



        /// <summary>
        /// Draws a line from the bottom arc to the top arc at the same fraction of each arc's
        /// parameter span, so the line is parallel to the roller axis. This overload reads the warp
        /// field, and the one below takes warp as an argument.
        /// </summary>
        Body CreateWarp(List<Body> arcs)
        {
            var arc1 = arcs[0];
            var arc2 = arcs[1];
            var edge = arc1.Wires[0].GetEdges()[0];//0点，劣弧底部弧线
            var edge2 = arc2.Wires[0].GetEdges()[0];//0点，劣弧顶部弧线
            var arc1Parameter = new ParameterRange();
            edge.GetParameterRange(ref arc1Parameter);
            var arc2Parameter = new ParameterRange();
            edge2.GetParameterRange(ref arc2Parameter);
            // The parameter is warp/100 times the span, counted from zero rather than from Start;
            // with warp 50 and a span of 0 to L it is L/2.
            var s1 = edge.GetPointAtParameter(warp / 100 * (arc1Parameter.End - arc1Parameter.Start));//计算变形范围中的起点
            var e1 = edge2.GetPointAtParameter(warp / 100 * (arc2Parameter.End - arc2Parameter.Start));
            var warp1 = Body.CreateLine(s1, e1);
            warp1.Name = "Warp";
            warp1.Color = Color.Blue;
            return warp1;
        }

        Body CreateWarp(List<Body> arcs, double warp)
        {
            var arc1 = arcs[0];
            var arc2 = arcs[1];
            var edge = arc1.Wires[0].GetEdges()[0];//0点，劣弧底部弧线
            var edge2 = arc2.Wires[0].GetEdges()[0];//0点，劣弧顶部弧线
            var arc1Parameter = new ParameterRange();
            edge.GetParameterRange(ref arc1Parameter);
            var arc2Parameter = new ParameterRange();
            edge2.GetParameterRange(ref arc2Parameter);
            var s1 = edge.GetPointAtParameter(warp / 100 * (arc1Parameter.End - arc1Parameter.Start));//计算变形范围中的起点
            var e1 = edge2.GetPointAtParameter(warp / 100 * (arc2Parameter.End - arc2Parameter.Start));
            var warp1 = Body.CreateLine(s1, e1);
            warp1.Name = "Warp";
            warp1.Color = Color.Blue;
            return warp1;
        }

        /// <summary>
        /// Lifts the three contact-arc points to a height of BeltWidth·Weft/100 and draws an arc
        /// through them. With the defaults that is 0.02·50/100 = 0.01 m, which is the middle of the
        /// belt.
        /// </summary>
        Body CreateWeft(List<Vector3> bottomARCPoints)
        {
            var p1 = bottomARCPoints[0];
            var p2 = bottomARCPoints[1];
            var p3 = bottomARCPoints[2];
            var height = BeltWidth * Weft / 100;
            var p1Weft = p1 + new Vector3(0, 0, height);
            var p2Weft = p2 + new Vector3(0, 0, height);
            var p3Weft = p3 + new Vector3(0, 0, height);
            var weftArc = Body.CreateArc(p1Weft, p3Weft, p2Weft);
            weftArc.Name = "Weft";
            weftArc.Color = Color.Blue;
            return weftArc;
        }

        Body CreateWeft(double weft, List<Vector3> bottomARCPoints)
        {
            var p1 = bottomARCPoints[0];
            var p2 = bottomARCPoints[1];
            var p3 = bottomARCPoints[2];
            var height = BeltWidth * weft / 100;
            var p1Weft = p1 + new Vector3(0, 0, height);
            var p2Weft = p2 + new Vector3(0, 0, height);
            var p3Weft = p3 + new Vector3(0, 0, height);
            var weftArc = Body.CreateArc(p1Weft, p3Weft, p2Weft);
            weftArc.Name = "Weft";
            weftArc.Color = Color.Blue;
            return weftArc;
        }

        /// <summary>
        /// Maps the point with the PartModel's global matrix, finds the nearest point on the outer
        /// roller's curved face in a scratch model, and maps the resulting normal back with the
        /// same matrix pair in reverse order.
        /// </summary>
        public Vector3 GetRollerNormalInLocal(Vector3 pOnRollerInLocalO, double warp)
        {
            var pOnRollerInWorld = pOnRollerInLocalO.TransformPoint(this.PartModel.Transform.GlobalMatrix, Matrix4.Identity);
            var res = Part4Calculation(warp, Weft, RightAngle, LeftAngle);
            var faces = GetBodyByName("outerRoller", res).Faces;
            Face plane = null;
            foreach (var item in faces)
            {
                // The curved side of the cylinder is recognised by its Conical face type. If more
                // than one face matches, the last one is used.
                if (item.FaceType == FaceType.Conical)
                {
                    plane = item;//穷举圆柱形面
                }
            }

            Vector3 pOnSurfaceInWObj = default;
            Vector3 normalInWobj = default;
            plane.GetNormalToSurface(pOnRollerInWorld, ref pOnSurfaceInWObj, ref normalInWobj);
            var normalInWorld = normalInWobj.TransformVector(Matrix4.Identity, this.PartModel.Transform.GlobalMatrix);
            return normalInWorld;
        }

        /// <summary>
        /// 给定ToolRand动作，找到可以与ToolContactTCP额切线动作一起移动的最佳配线长度
        /// </summary>
        public double FindWarpMatchWithRandomMat(Matrix4 randowMat)
        {
            double warp = 50;
            var pOnRoller = GetIntersectionPointInLocal(warp, Weft, RightAngle, LeftAngle);
            var normalOnRoller = GetRollerNormalInLocal(pOnRoller, warp);
            var randomDir = randowMat.Translation;
            var orgAngle = randomDir.Angle(normalOnRoller);
            return 0;
        }


        /// <summary>
        /// Returns the point on the "Weft" arc at the warp fraction, which is where the warp line
        /// crosses the weft arc.
        /// </summary>
        public Vector3 GetIntersectionPointInLocal(double warp, double weft, double rightAngle, double leftAngle)
        {
            var res = Part4Calculation(warp, weft, rightAngle, leftAngle);
            var arc2 = GetBodyByName("Weft", res);
            var edge = arc2.Wires[0].GetEdges()[0];//0点
            var pPararmeter = new ParameterRange();
            edge.GetParameterRange(ref pPararmeter);
            var deltaParameter = (warp / 100);
            // This computes (End + Start)·warp/100; with a span of 0 to L and warp 50 that gives
            // L/2.
            var middleParameter = (pPararmeter.End + pPararmeter.Start) * deltaParameter;
            var p = edge.GetPointAtParameter(middleParameter);
            return p;
        }

        public Vector3 GetIntersectionPointInTCP(double warp, double weft, double rightAngle, double leftAngle)
        {
            var pInLocal = GetIntersectionPointInLocal(warp, weft, rightAngle, leftAngle);
            var pInTCP = TransfFromLocalO2TCP(pInLocal);
            return pInTCP;
        }

        /// <summary>
        /// Re-expresses a local point against a frame moved BeltWidth/2 along z, matching the
        /// half-width shift made by AlignTCP. The x and y values are unchanged.
        /// </summary>
        public Vector3 TransfFromLocalO2TCP(Vector3 pInLocal)
        {
            var transMat = Matrix4.Identity;
            transMat.TranslateLocal(0, 0, BeltWidth / 2);
            return pInLocal.TransformPoint(Matrix4.Identity, transMat);
        }
        /// <summary>
        /// Returns the last body whose name matches, or null if no body has that name.
        /// </summary>
        Body GetBodyByName(string name, Part res)
        {
            Body res1 = null;
            foreach (var item in res.Bodies)
            {
                if (item.Name == name)
                    res1 = item;
            }
            return res1;
        }
        /// <summary>
        /// Assumes unit vectors, and counts opposite directions as parallel. For example, a dot
        /// product of 0.999 with gap 0.01 gives 0.001 &lt; 0.01, which returns true.
        /// </summary>
        public bool IsParallel(Vector3 n1, Vector3 n2, double gap)
        {
            var inner=System.Math.Abs(n1.Dot(n2));
            if(1 - inner < gap)
            {
                return true;
            }
                return false;
        }

        public BeltSander() : base() { }

        /// <summary>
        /// Gives the tool a unique name, sets the holder and tip dimensions inherited from the base
        /// tool to zero, and turns off side machining and counter-clockwise direction.
        /// </summary>
        public BeltSander(CAMGroup parent) : base(parent)
        {

            this.Name = SyntaxChecker.GetUniqueCAMName("BeltSander");
            this.HolderDiameter = 0;
            this.HolderLength = 0;
            this.TipDiameter = 0;
            this.Tiplength = 0;
            this.ContactHValue = 0;
            this.SideMachining = false;
            this.CCWDirection = false;
        }
        /// <summary>
        /// Returns right after the base copy when the source is not a BeltSander. The angle and
        /// Warp setters run RefreshWarpInfo as they are assigned.
        /// </summary>
        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);
            var ballMill = obj as BeltSander;
            if (ballMill == null)
                return;
            if (obj is BeltSander)
            {
                this.BeltWidth = ballMill.BeltWidth;
                this.BeltThickness = ballMill.BeltThickness;
                this.LeftAngle = ballMill.LeftAngle;
                this.RightAngle = ballMill.RightAngle;
                this.Warp = ballMill.Warp;
                this.Weft = ballMill.Weft;
                this.RollerRadiusWithoutBelt = ballMill.RollerRadiusWithoutBelt;
            }
            this.HolderDiameter = ballMill.HolderDiameter;
            this.HolderLength = ballMill.HolderLength;
            this.TipDiameter = ballMill.TipDiameter;
            this.Tiplength = ballMill.Tiplength;
            this.ContactHValue = ballMill.ContactHValue;
        }

        public override CAMObject Clone()
        {
            // Builds the copy through the parameterless constructor and then CopyParam, so the
            // setters refresh WarpInfo on the new object.
            var belt = new BeltSander();
            belt.CopyParam(this);
            return belt;
        }

        /// <summary>
        /// Caches the sign and depth of the contact point. Only x is read from the TCP point, and
        /// the z-only shift leaves x equal to its local value.
        /// </summary>
        public void RefreshWarpInfo()
        {
            var warpInTcp = GetIntersectionPointInTCP(this.warp, this.Weft, this.RightAngle, this.LeftAngle);
            this.WarpInfo.IsPositive = warpInTcp.x >= 0 ? true : false;
            this.WarpInfo.WarpContactH = GetIncludedAngle(warp);
            this.WarpInfo.WarpIncludeAngle = CalIncludeAngle(this.WarpInfo.WarpContactH);
        }

        /// <summary>
        /// Returns radians: with cH = R(1 − cosθ), (R − cH)/R = cosθ, so the result is |θ|.
        /// </summary>
        double CalIncludeAngle(double cH)
        {
            return System.Math.Acos((RollerRadius - cH) / RollerRadius);
        }

        /// <summary>
        /// The warp line starts on the bottom arc at (R·sinθ, R·cosθ), so this returns R − R·cosθ,
        /// the depth below the top of the roller. With the default 45/45 angles and warp 50, if the
        /// arc is parametrised evenly, the point sits at the top and the depth is 0.
        /// </summary>
        double GetIncludedAngle(double warp)
        {
            var res = Part4Calculation(warp, this.Weft, this.RightAngle, this.LeftAngle);
            var warpBody = GetBodyByName("Warp", res);
            var edge = warpBody.Wires[0].GetEdges()[0];//0点
            ParameterRange edgeParameter = new ParameterRange();
            edge.GetParameterRange(ref edgeParameter);
            var p = edge.GetPointAtParameter(edgeParameter.Start);
            return System.Math.Abs(this.RollerRadius - p.y);
        }
    }

    /// <summary>
    /// Holds three lists that line up with the operation's PosInfoList: whether each target fits,
    /// its z angle in degrees, and the correction it needs. The constructor fills them, so
    /// CheckThenRotTCPRz always works on up-to-date data.
    /// </summary>
    public class BeltSanderFit
    {
        private List<bool> fits;
        private List<double> angles;
        private List<double> deltaAngles;
        private CAMOperation Opr;
        private double obsoleteReach;

        public BeltSanderFit(CAMOperation opr)
        {
            Opr = opr;
            // Records the operation's solvability before any targets are rotated.
            obsoleteReach = Opr.Solvability;
            Calculate();
        }

        public void CheckThenRotTCPRz()
        {
            this.CorrectRotZ();
        }

        private void Calculate()
        {
            fits = new List<bool>();
            angles = new List<double>();
            deltaAngles = new List<double>();
            double[] res = GetLimitAnglesInTargetConfig(Opr);
            for (int i = 0; i < Opr.PosInfoList.Count; i++)
            {
                var tcsMat = Opr.PosInfoList[i].TCSMat;
                var targetMat = Opr.RobotTargets[i].MatInActiveWobj;
                var gap = Opr.PosInfoList[i].BeltSanderRzGap;
                // The target's rotation relative to its TCS frame is read as the Euler z angle,
                // offset by the stored BeltSanderRzGap and converted to degrees. RobotTargets must
                // have at least as many entries as PosInfoList.
                var relMat = Matrix4.RelativeMatrix(tcsMat, targetMat);
                var rpy = relMat.EulerXYZ;
                var angleZ1 = (rpy.z + gap) * 180 / System.Math.PI;
                angles.Add(angleZ1);
                bool fit = angleZ1 >= res[1] && angleZ1 <= res[2];
                fits.Add(fit);
                deltaAngles.Add(GetAdjustAngle(angleZ1, res));
            }
        }

        /// <summary>
        /// Returns the signed change that puts the angle on the nearest limit. With limits of ±45,
        /// an angle of 60 gives −15, an angle of −50 gives 5, and any angle inside the limits gives
        /// 0.
        /// </summary>
        private static double GetAdjustAngle(double angleZ1, double[] res)
        {
            if (angleZ1 > res[2])
            {
                return -(angleZ1 - res[2]);
            }
            else if (angleZ1 < res[1])
            {
                return res[1] - angleZ1;
            }

            return 0;
        }

        /// <summary>
        /// Rotates only the targets that do not fit. It post-multiplies a pure rotation about z, so
        /// each target turns about its own z axis and keeps its position. The ori and newMats lists
        /// stay in the same order.
        /// </summary>
        private void CorrectRotZ()
        {
            var newMats = new List<Matrix4>();
            List<RobotTarget> ori = new List<RobotTarget>();
            for (int i = 0; i < Opr.PosInfoList.Count; i++)
            {
                Matrix4 tempMat = Matrix4.Identity;
                if (fits[i] == true)
                    continue;
                var orig = Opr.RobotTargets[i];
                ori.Add(orig);
                var offsetAngleR = deltaAngles[i] / 180 * System.Math.PI;
                tempMat.Rotate(tempMat.Translation, tempMat.GetAxisVector(Axis.Z), offsetAngleR);
                var newMat = orig.MatInActiveWobj.Multiply(tempMat);
                newMats.Add(newMat);
            }

            // The path update starts from the first path node's target, and it still runs when no
            // target needed a correction.
            ConvertCalculator.UpdateRobotPath(((RobotInstructionNode)Opr.CAMPath[0]).Target1, ori, newMats, Opr.GetPathConvertSetting());
            // The status is set to Right only when solvability is exactly 1; any other value marks
            // the operation Wrong.
            if (Opr.Solvability == 1)
            {
                Opr.Status = CAMStatus.Right;
                return;
            }

            Opr.Status = CAMStatus.Wrong;
        }
        /// <summary>
        /// 根据targetconfig获取要求行程的限制，目前仅beltsnader需要
        /// </summary>
        /// <param name="opr"></param>
        /// <returns></returns>
        public static double[] GetLimitAnglesInTargetConfig(CAMOperation opr)
        {
            // Holds a flag and the lower and upper limits. Tools that are not belt sanders get 0
            // and ±180, which every Euler angle satisfies.
            double[] res = new double[] { 0, -180, 180 };
            if (opr.ToolParent is BeltSander)
            {
                var tool = opr.ToolParent as BeltSander;
                double rightAngle = tool.RightAngle;
                double leftAngle = tool.LeftAngle;
                double newRightAngle = 90-rightAngle;
                double newLeftAngle = 90-leftAngle;
                // The limit is the mean of the two complements: 45/45 gives ±45, 60/30 gives ±45,
                // and 120/30 gives (−30 + 60)/2 = ±15.
                var newAngle = (newRightAngle + newLeftAngle) / 2;
                res[0] = 1;
                res[1] = -newAngle;
                res[2] = newAngle;
            }

            return res;
        }

        /// <summary>
        /// Shows a modal warning and returns true when a belt sander is used with a free tool-roll
        /// setting; otherwise it returns false without showing anything.
        /// </summary>
        public static bool RotationZCheckWhenBeltSanderUsing(CAMOperation opr)
        {
            if (opr.ToolParent is BeltSander && opr.TargetConfig.AxisSettings.Type == ToolRollInterpolationType.Free)
            {
                string localizedStr = Resources.Warning;
                MessageBox.Show(Resources.RotationZNotFitBeltSander, localizedStr);
                return true;
            }

            return false;
        }

    }

    /// <summary>
    /// Filled by RefreshWarpInfo. WarpContactH is in metres, like RollerRadius, and
    /// WarpIncludeAngle is in radians.
    /// </summary>
    public struct WarpInfo
    {
        public double WarpContactH { get; set; }
        public double WarpIncludeAngle { get; set; }
        public bool IsPositive { get; set; }
    }

}
