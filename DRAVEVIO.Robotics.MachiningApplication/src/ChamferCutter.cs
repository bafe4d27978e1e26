/*
 * Models a chamfer cutter whose tip is a cone frustum narrowing from HolderDiameter at the holder
 * to TipDiameter at the end over Tiplength. The contact radius and include angle follow from that
 * straight taper and feed CAMTool.GetContactConvertMarix. CreatePart draws the holder, the frustum
 * and the contact circles from the same numbers, and Check requires TipDiameter below
 * HolderDiameter so the taper math never divides by zero or by a negative width.
 */
using System;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [XmlRoot("ChamferCutter", Namespace = "", IsNullable = false)]
    public class ChamferCutter : CAMTool
    {
        #region Constructor

        /// <summary>
        /// Default construction function.
        /// </summary>
        public ChamferCutter()
        {}
        /// <summary>
        /// Gives default sizes and a unique name, and puts the contact height at mid-tip, 0.01.
        /// </summary>
        public ChamferCutter(CAMGroup parent) : base(parent)
        {
            Name = SyntaxChecker.GetUniqueCAMName("ChamferCutter");
            this.HolderDiameter = 0.05;
            this.HolderLength = 0.08;
            this.TipDiameter = 0.035;
            this.Tiplength = 0.02;
            this.ContactHValue = this.Tiplength / 2;
        }

        #endregion Constructor

        #region MachiningPowerPack.IClone members

        /// <summary>
        /// Copies parameters held from the CAMObject parameter.
        /// </summary>
        /// <param name="obj">
        /// The CAMObject to copy parameters from.
        /// </param>
        public override void CopyParam(CAMObject obj)
        {
            // Geometry is copied only from another ChamferCutter; the base call has already copied
            // task, tool data, flags and part.
            base.CopyParam(obj);
            ChamferCutter tool = obj as ChamferCutter;
            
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
            ChamferCutter cutter = new ChamferCutter();
            cutter.CopyParam(this);
            return cutter;
        }

        #endregion

        #region MachiningPowerPac.ITool members
        /// <summary>
        /// Contact heights outside [0, Tiplength] are replaced by mid-tip. Tl is the full cone
        /// height to the apex, and the radius grows linearly from TipDiameter/2 at contactH 0 to
        /// HolderDiameter/2 at Tiplength. Example with defaults 0.05, 0.035 and 0.02: Tl ≈ 0.0667,
        /// and contactH 0.01 gives 0.05 × 0.0567 / 0.1333 ≈ 0.02125.
        /// </summary>
        public override double GetContactCircleRadius(double contactH)
        {
            if (contactH < 0 || contactH > Tiplength)
                contactH = Tiplength/2;
            // Tl/T2 = r1/r2
            double Tl = Tiplength * HolderDiameter / (HolderDiameter - TipDiameter);

            double contactRadius = HolderDiameter * (Tl - Tiplength + contactH) / (2 * Tl);

            return contactRadius;
        } 
        public override double GetToolContactHeightRange()
        {
            return Tiplength;
        }
        /// <summary>
        /// Slope of the straight flank, atan of the rise over the radial step, so it ignores
        /// contactH. The defaults give atan(0.04 / 0.015) ≈ 1.212 rad.
        /// </summary>
        public override double GetIncludeAngle(double contactH)
        {
            return System.Math.Atan(2 * Tiplength/(HolderDiameter - TipDiameter));
        }

        public override Part CreatePart()
        {
            Part part = new Part();

            // The model sits in the tool frame, with the tip end at the frame origin and the
            // holder and tip at negative local z.
            part.Transform.GlobalMatrix = BaseMatrix;


            try
            {
                double Tl = Tiplength * HolderDiameter / (HolderDiameter - TipDiameter);
                double h1 = GetContactCircleRadius(ContactHValue);
                double h2 = GetContactCircleRadius(MaxContactHValue);
                Matrix4 baseMatrix = Matrix4.Identity;
                // The holder starts at z = -(HolderLength + Tiplength), and the full cone begins
                // where the holder ends, at z = -Tiplength.
                baseMatrix.TranslateLocal(0, 0, -(HolderLength + Tiplength));
                Body cylinder = Body.CreateSolidCylinder(baseMatrix, HolderDiameter / 2, HolderLength);
                baseMatrix.TranslateLocal(0, 0, HolderLength);
                Body cone = Body.CreateSolidCone(baseMatrix, HolderDiameter / 2, Tl);

                Body contactBody = null, drillBody = null;
                
                if (SideMachining)
                {
                    // Side machining draws marker circles at z = -ContactHValue with the taper
                    // radius there, then returns the frame to z = 0 for the cutting cylinder.
                    baseMatrix.TranslateLocal(0, 0, Tiplength - MaxContactHValue);
                    if (h2 > 0)
                        drillBody = Body.CreateCircle(baseMatrix, h2);
                    baseMatrix.TranslateLocal(0, 0, MaxContactHValue - ContactHValue);
                    if (h1 > 0)
                        contactBody = Body.CreateCircle(baseMatrix, h1);
                    baseMatrix.TranslateLocal(0, 0, ContactHValue);
                }
                else
                {
                    // End machining draws circles at the tip end with a radius of half the contact
                    // value.
                    baseMatrix.TranslateLocal(0, 0, Tiplength);
                    if (ContactHValue > 0)             
                        contactBody = Body.CreateCircle(baseMatrix, ContactHValue / 2);
                    if (MaxContactHValue > 0)
                        drillBody = Body.CreateCircle(baseMatrix, MaxContactHValue / 2);
                }

                // The cylinder at the tip end removes the part of the cone beyond Tiplength,
                // leaving the frustum.
                Body tip = Body.CreateSolidCylinder(baseMatrix, HolderDiameter / 2, Tl);
                cone = cone.Cut2(tip)[0];
                cone.Color = System.Drawing.Color.Yellow;
                cylinder.Color = System.Drawing.Color.Gray;
                part.Bodies.Add(cylinder);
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
                // Any modelling error is only logged, and the part is returned with whatever
                // bodies were added, possibly none.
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
            // The base contact-height check runs first and its code wins; the sizes are then
            // checked in this order. TipDiameter may be 0, giving a pointed tip, but it must stay
            // below HolderDiameter.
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
                else if (TipDiameter < 0)
                {
                    num = 1304;
                }
                else if (Tiplength <= 0)
                {
                    num = 1303;
                }
                else if(TipDiameter >= HolderDiameter)
                {
                    num = 1306;
                }
            }
            return num;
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
        #endregion
    }
}
