/*
 * Models a flame cutter whose tip profile is a spline curve rather than a straight taper. The
 * curve starts at radius 0 at the tool-frame origin and widens to HolderDiameter/2 at z =
 * -Tiplength. Contact radius and include angle are found numerically by bisecting along that curve
 * for the point at depth -contactH, and CreatePart builds the tip from the same curve. The cutter
 * is meant for side machining only: the parented constructor turns it on, and Check rejects end
 * machining.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [XmlRoot("FlameCutter", Namespace = "", IsNullable = false)]
    public class FlameCutter : CAMTool
    {
        public FlameCutter()
        { }

        /// <summary>
        /// Default sizes with the contact at mid-tip, 0.045. SideMachining is set true here because
        /// Check rejects end machining.
        /// </summary>
        public FlameCutter(CAMGroup parent) : base(parent)
        {
            this.Name = SyntaxChecker.GetUniqueCAMName("FlameCutter");
            HolderDiameter = 0.05;
            HolderLength = 0.18;
            TipDiameter = 0.045;
            Tiplength = 0.09;
            ContactHValue = this.Tiplength / 2;
            this.SideMachining = true;
        }


        #region IClone Members

        /// <summary>
        /// Copies parameters held from the CAMObject parameter.
        /// </summary>
        /// <param name="obj">
        /// The CAMObject to copy parameters from.
        /// </param>
        public override void CopyParam(CAMObject obj)
        {
            // Geometry is copied only from another FlameCutter; SideMachining arrives through the
            // base call.
            base.CopyParam(obj);
            FlameCutter tool = obj as FlameCutter;
            if (null != tool)
            {
                this.HolderDiameter = tool.HolderDiameter;
                this.HolderLength = tool.HolderLength;
                this.TipDiameter = tool.TipDiameter;
                this.Tiplength = tool.Tiplength;
                this.ContactHValue = tool.ContactHValue;
            }
        }

        /// <summary>
        /// Clones this CAMObject.
        /// </summary>
        /// <returns>
        /// A copied instance of this CAMObject.
        /// </returns>
        public override CAMObject Clone()
        {
            // The parameterless constructor leaves SideMachining false until CopyParam copies it
            // over.
            FlameCutter cutter = new FlameCutter();
            cutter.CopyParam(this);
            return cutter;
        }

        #endregion

        #region ITool Members

        /// <summary>
        /// Heights outside [0, Tiplength] fall back to mid-tip. The search bisects the first edge's
        /// parameter range, assuming depth falls as the parameter grows. A point deeper than
        /// -contactH moves the upper bound down, otherwise the lower bound moves up, until the
        /// depth is within 0.00001 of -contactH. The x coordinate at that parameter is the radius.
        /// </summary>
        public override double GetContactCircleRadius(double contactH)
        {
            if (contactH < 0 || contactH > Tiplength)
                contactH = Tiplength/2;
            // The spline is rebuilt from the current sizes on every call, so changed diameters
            // take effect immediately.
            Wire tipWire = _getTipDraftWire();
            Edge e = tipWire.GetEdges()[0];
            ParameterRange range = new ParameterRange();
            e.GetParameterRange(ref range);
            double p1 = range.Start, p2 = range.End;
            double p = (p1 + p2) / 2;
            while (System.Math.Abs(e.GetPointAtParameter(p).z + contactH) > 0.00001)
            {
                if (contactH + e.GetPointAtParameter(p).z < 0)
                    p2 = p;
                else
                    p1 = p;
                p = (p1 + p2) / 2;
            }
            // Example: with the defaults and contactH 0.045 the target is the middle control
            // point, so if the spline passes through its points the result is about TipDiameter/3
            // = 0.015.
            return e.GetPointAtParameter(p).x;
        }
        public override double GetToolContactHeightRange()
        {
            return Tiplength;
        }
        /// <summary>
        /// Uses the same bisection as GetContactCircleRadius to find the point at depth -contactH.
        /// </summary>
        public override double GetIncludeAngle(double contactH)
        {
            if (contactH < 0 || contactH > Tiplength)
                contactH = Tiplength / 2;
            Wire tipWire = _getTipDraftWire();
            Edge e = tipWire.GetEdges()[0];
            ParameterRange range = new ParameterRange();
            e.GetParameterRange(ref range);
            double p1 = range.Start, p2 = range.End;
            double p = (p1 + p2) / 2;
            while (System.Math.Abs(e.GetPointAtParameter(p).z + contactH) > 0.00001)
            {
                if (contactH + e.GetPointAtParameter(p).z < 0)
                    p2 = p;
                else
                    p1 = p;
                p = (p1 + p2) / 2;
            }
            // The reversed tangent points back toward the origin. The result is π/2 minus its
            // angle to Z, so a flank parallel to the axis gives π/2 and a flat flank gives 0.
            Vector3 tangent = -e.GetTangent(p);
            return System.Math.PI / 2 - tangent.Angle(Vector3.ZVector);
        }

        /// <summary>
        /// The profile lies in the XZ plane, with x as the radius and z as the depth. The control
        /// points at quarter depths have radii TipDiameter/6, /3 and /2, and the end point reaches
        /// HolderDiameter/2, so TipDiameter shapes the curve but does not set its end width.
        /// </summary>
        private Wire _getTipDraftWire()
        {
            Body tipOriginalBody = Body.CreateSpline(new List<Vector3>()
                                                         {
                                                             new Vector3(0, 0, 0), new Vector3(TipDiameter/6, 0, -Tiplength/4),
                                                             new Vector3(TipDiameter*2/6, 0, -Tiplength/2), new Vector3(TipDiameter*6/12, 0, -Tiplength*0.75),
                                                             new Vector3(HolderDiameter/2,0,-Tiplength)
                                                         }.ToArray(), 0);
            return tipOriginalBody.Wires[0];
        }

        public override Part CreatePart()
        {
            Part part = new Part();

            // Uses the same frame layout as the chamfer cutter: tip at the origin, holder at
            // negative z.
            part.Transform.GlobalMatrix = BaseMatrix;


            try
            {
                double Tl = Tiplength * HolderDiameter / (HolderDiameter - TipDiameter);
                double h1 = GetContactCircleRadius(ContactHValue);
                double h2 = GetContactCircleRadius(MaxContactHValue);
                Matrix4 baseMatrix = Matrix4.Identity;
                baseMatrix.TranslateLocal(0, 0, -(HolderLength + Tiplength));
                Body cylinder = Body.CreateSolidCylinder(baseMatrix, HolderDiameter / 2, HolderLength);
                baseMatrix.TranslateLocal(0, 0, HolderLength);
                // This is a circle of the holder radius at z = -Tiplength, not a cone. The
                // profile's last point (HolderDiameter/2, 0, -Tiplength) lies on it, and its wire
                // goes with the profile to Body.Extrude to form the tip solid. The circle itself
                // is also added to the part.
                Body cone = Body.CreateCircle(baseMatrix, HolderDiameter / 2);

                Wire tipWire = _getTipDraftWire();

                SweepOptions opt = new SweepOptions();
                opt.MakeSolid = true;
                Body[] tipBodies = Body.Extrude(tipWire, Vector3.ZeroVector, cone.Wires[0], opt);

                Body contactBody = null, drillBody = null;
                
                // Only side machining draws contact circles; end machining draws none.
                if (SideMachining)
                {
                    baseMatrix.TranslateLocal(0, 0, Tiplength - MaxContactHValue);
                    if (h2 > 0)
                        drillBody = Body.CreateCircle(baseMatrix, h2);
                    baseMatrix.TranslateLocal(0, 0, MaxContactHValue - ContactHValue);
                    if (h1 > 0)
                        contactBody = Body.CreateCircle(baseMatrix, h1);
                    baseMatrix.TranslateLocal(0, 0, ContactHValue);
                }

                tipBodies[0].Color = System.Drawing.Color.Yellow;
                cylinder.Color = System.Drawing.Color.Gray;
                part.Bodies.Add(cylinder);
                part.Bodies.Add(tipBodies[0]);
                part.Bodies.Add(cone);
                if (contactBody != null)
                {
                    contactBody.Color = System.Drawing.Color.Red;
                    part.Bodies.Add(contactBody);
                }
                if (drillBody != null)
                {
                    drillBody.Color = System.Drawing.Color.Red;
                    part.Bodies.Add(drillBody);
                }
            }
            catch
            {
                // Modelling errors are only logged, and a partly built or empty part is returned.
                Logger.AddMessage("Machining PowerPac: Failed to create tool model!");
            }
            return part;
        }

        /// <summary>
        /// Checks the validity of this CAMObject.
        /// </summary>
        /// <returns>
        /// If no error found, returns 0 else returns the error code.
        /// </returns>
        public override int Check()
        {
            // After the base range check, TipDiameter must be positive and at least a tenth of
            // HolderDiameter (0.005 for the default 0.05), and it may exceed HolderDiameter. In
            // end machining the base check already returns 1308 for any positive contact height,
            // because the bottom diameter is 0, so 1316 is reached only with ContactHValue 0.
            int num = base.Check();

            if (num == 0)
            {
                if (HolderDiameter <= 0)
                {
                    num = 1302;
                }
                else if (HolderLength <= 0)
                {
                    num = 1301;
                }
                else if (TipDiameter <= 0)
                {
                    num = 1304;
                }
                else if(TipDiameter < HolderDiameter*0.1)
                {
                    num = 1304;
                }
                else if (Tiplength <= 0)
                {
                    num = 1303;
                }
                else if (!SideMachining)
                {
                    num = 1316;
                }
            }
            return num;
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// The tip is pointed, so its bottom diameter is 0.
        /// </summary>
        public override double GetBottomDiameter()
        {
            return 0;
        }
        #endregion
    }
}
