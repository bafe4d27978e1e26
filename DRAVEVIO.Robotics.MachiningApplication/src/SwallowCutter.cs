/*
 * Models a cutter whose tip widens from HolderDiameter at the holder to a larger TipDiameter at
 * the end over Tiplength. Its contact radius and include angle follow this reverse taper.
 * CreatePart draws the tip as an inverted cone trimmed by the holder, and Check demands a
 * TipDiameter above HolderDiameter.
 */
using System;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [XmlRoot("SwallowCutter", Namespace = "", IsNullable = false)]
    public class SwallowCutter : CAMTool
    {
        #region Constructor
        public SwallowCutter()
        { }

        /// <summary>
        /// Defaults give a 0.065 tip on a 0.05 holder, with the contact at mid-tip, 0.01.
        /// </summary>
        public SwallowCutter(CAMGroup parent) : base(parent)
        {
            this.Name = SyntaxChecker.GetUniqueCAMName("SwallowCutter");

            this.HolderDiameter = 0.05;
            this.HolderLength = 0.08;
            this.TipDiameter = 0.065;
            this.Tiplength = 0.02;
            this.ContactHValue = this.Tiplength / 2;
        }
        #endregion Constructor

        #region IClone Members

        /// <summary>
        /// Copies parameters held from the CAMObject parameter.
        /// </summary>
        /// <param name="obj">
        /// The CAMObject to copy parameters from.
        /// </param>
        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);
            SwallowCutter tool = obj as SwallowCutter;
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
        /// Starts from the parameterless constructor, so every value comes from this object through
        /// CopyParam.
        /// </summary>
        public override CAMObject Clone()
        {
            SwallowCutter cutter = new SwallowCutter();
            cutter.CopyParam(this);
            return cutter;
        }

        #endregion

        #region ITool Members
        /// <summary>
        /// Heights outside [0, Tiplength] use mid-tip. The radius is linear in contactH, from
        /// TipDiameter/2 at contactH 0 (the tip end) down to HolderDiameter/2 at Tiplength.
        /// Defaults with 0.01 give 0.025 + 0.01 × 0.015 / 0.04 = 0.02875.
        /// </summary>
        public override double GetContactCircleRadius(double contactH)
        {
            if (contactH < 0 || contactH > Tiplength)
                contactH = Tiplength/2;
            // Tl/T2 = r1/r2
            double contactRadius = HolderDiameter / 2 + (Tiplength - contactH) * (TipDiameter - HolderDiameter) / (2 * Tiplength);

            return contactRadius;
        }

        public override double GetToolContactHeightRange()
        {
            return Tiplength;
        }

        /// <summary>
        /// HolderDiameter - TipDiameter is negative, so atan gives a negative angle and adding π
        /// puts the result between π/2 and π. The defaults give π - 1.212 ≈ 1.930 rad, independent
        /// of contactH.
        /// </summary>
        public override double GetIncludeAngle(double contactH)
        {
            return System.Math.PI + System.Math.Atan(2 * this.Tiplength / (this.HolderDiameter - this.TipDiameter));
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// End machining therefore allows ContactHValue up to TipDiameter.
        /// </summary>
        public override double GetBottomDiameter()
        {
            return TipDiameter;
        }
        public override Part CreatePart()
        {
            Part part = new Part();
            part.Transform.GlobalMatrix = BaseMatrix;
            try
            {
                // Tl is the height of the full cone from its wide end, of radius TipDiameter/2, to
                // its apex. The defaults give 0.02 × 0.065 / 0.015 ≈ 0.0867.
                double Tl = Tiplength * TipDiameter / (TipDiameter - HolderDiameter);
                double H = GetContactCircleRadius(ContactHValue);
                Matrix4 baseMatrix = Matrix4.Identity;
                baseMatrix.TranslateLocal(0, 0, -(HolderLength + Tiplength));
                Body cylinder = Body.CreateSolidCylinder(baseMatrix, HolderDiameter / 2, HolderLength);
                Body holder = cylinder;
                // When HolderLength is shorter than Tl - Tiplength, a cylinder of length Tl from
                // the same start is used for cutting instead. Only the original holder cylinder is
                // added to the part.
                if (HolderLength < Tl - Tiplength)
                    holder = Body.CreateSolidCylinder(baseMatrix, HolderDiameter / 2, Tl);
                baseMatrix.TranslateLocal(0, 0, HolderLength + Tiplength);
                // The cone is built at the origin and flipped about X, so its wide base lies at
                // the tip end, z = 0, and it runs toward the holder. Cutting it by the holder
                // leaves the tip.
                Matrix4 rotateMatrix = Matrix4.Identity;
                rotateMatrix.Rotate(Vector3.XVector, System.Math.PI);
                Body cone = Body.CreateSolidCone(rotateMatrix, TipDiameter / 2, Tl);
                cone = cone.Cut2(holder)[0];
                Body contactBody = null;

                // Side machining puts the contact circle at z = -ContactHValue with the taper
                // radius there. End machining puts a circle of radius ContactHValue/2 at z = 0.
                if (SideMachining)
                {
                    baseMatrix.TranslateLocal(0, 0, -ContactHValue);
                    if (H > 0)
                        contactBody = Body.CreateCircle(baseMatrix, H);
                    baseMatrix.TranslateLocal(0, 0, ContactHValue);
                }
                else
                {
                    if (ContactHValue > 0)
                        contactBody = Body.CreateCircle(baseMatrix, ContactHValue/2);
                }
                cone.Color = System.Drawing.Color.Yellow;
                cylinder.Color = System.Drawing.Color.Gray;
                part.Bodies.Add(cylinder);
                part.Bodies.Add(cone);

                if (contactBody != null)
                {
                    contactBody.Color = System.Drawing.Color.Red;
                    part.Bodies.Add(contactBody);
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
            // The base range check runs first. TipDiameter must then exceed HolderDiameter, which
            // also keeps the divisor TipDiameter - HolderDiameter in CreatePart positive.
            int num = base.Check();
            if(num==0)
            {
                if (HolderDiameter <= 0)
                {
                    num = 1302;
                }
                else if (HolderLength <= 0)
                {
                    num = 1301;
                }
                else if (Tiplength <= 0)
                {
                    num = 1303;
                }
                else if(TipDiameter <= HolderDiameter)
                {
                    num = 1318;
                }
            }
            return num;
        }

        #endregion
    }
}
