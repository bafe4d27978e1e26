/*
 * Models a ball-nosed cutter: a sphere trimmed where a narrower holder cylinder joins it, with tip
 * length, contact radius and contact angle derived from the two diameters. The parented
 * constructor sets default sizes, and CopyParam and Clone copy them. CreatePart builds the holder,
 * the ball and a red contact circle in a part placed at BaseMatrix, with the tip point at local z
 * = 0. Check validates the sizes after the base checks.
 */
using System;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using System.Drawing;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [XmlRoot("BallCutter", Namespace = "", IsNullable = false)]
    public class BallCutter : CAMTool
    {
        //length in z direction
        public override double Tiplength
        {
            get
            {
                // Tip point to holder junction: the sphere radius plus the half-chord height where
                // the holder cylinder meets the far side of the sphere. The defaults give 0.03 +
                // sqrt(0.0009 - 0.000625) ≈ 0.0466. A holder wider than the ball gives NaN, which
                // Check rejects with 1318.
                return TipDiameter / 2 + System.Math.Sqrt(System.Math.Pow(TipDiameter / 2, 2) - System.Math.Pow(HolderDiameter / 2, 2));
            }
        }

        public BallCutter() : base()
        {
        }

        public BallCutter(CAMGroup parent)
            : base(parent)
        {
            Name = SyntaxChecker.GetUniqueCAMName("SphericalTipCutter");

            //Defalut Value
            HolderDiameter = 0.05;
            HolderLength = 0.08;
            TipDiameter = 0.06;
            ContactHValue = Tiplength / 2.0;
            SideMachining = true;//The BallCutter worked by what arc contacts with the boudaries.
        }

        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);
            BallCutter curtool = obj as BallCutter;
            if (curtool == null)
                return;

            HolderDiameter = curtool.HolderDiameter;
            HolderLength = curtool.HolderLength;
            TipDiameter = curtool.TipDiameter;
            ContactHValue = curtool.ContactHValue;
        }

        public override CAMObject Clone()
        {
            BallCutter newTool = new BallCutter();
            newTool.CopyParam(this);

            return newTool;
        }

        public override double GetContactCircleRadius(double contactH)
        {
            // Heights outside 0..Tiplength fall back to mid-tip. The radius is the sphere chord at
            // height h above the tip point, r² = R² - (R - h)² = D·h - h². For D = 0.06, h = 0.01
            // gives ≈ 0.0224 and h = 0.03 gives 0.03.
            if (contactH < 0 || contactH > Tiplength)
                contactH = Tiplength / 2.0;

            double r = System.Math.Sqrt(TipDiameter * contactH - contactH * contactH);
            return r;
        }

        //the height of the specified point relative to center of the ball
        public override double GetToolContactHeightRange()
        {
            // Limits contact heights to the lower hemisphere; Check enforces the same bound with
            // 1319.
            return TipDiameter / 2;
        }

        public override double GetIncludeAngle(double contactH)
        {
            // acos((R - h) / R) is the angle between the tool axis and the radius to the contact
            // circle: 0 at the tip point and π/2 at the equator.
            return System.Math.Acos((TipDiameter - 2 * contactH) / TipDiameter);
        }

        public override double GetBottomDiameter()
        {
            // A ball touches a flat floor only at a point.
            return 0.0;
        }

        //used in RS
        public override Part CreatePart()
        {
            Part toolPart = new Part();

            toolPart.Transform.GlobalMatrix = BaseMatrix;

            try
            {
                double contactRadius = GetContactCircleRadius(ContactHValue);
                Matrix4 mat = Matrix4.Identity;

                // The holder spans z from -(HolderLength + Tiplength) to -Tiplength, so the
                // trimmed ball ends at the part origin.
                mat.TranslateLocal(0.0, 0.0, -(HolderLength + Tiplength));
                Body holder = Body.CreateSolidCylinder(mat, HolderDiameter / 2, HolderLength);

                Body holder2 = holder;//for combine to tipBody
                // The sphere cap beyond the junction is D - Tiplength deep. If the holder is no
                // longer than that, a cylinder of length TipDiameter does the trimming instead, so
                // the whole cap is removed.
                if (HolderLength <= TipDiameter - Tiplength)//using holder2 to create an normal cutter.
                    holder2 = Body.CreateSolidCylinder(mat, HolderDiameter / 2, TipDiameter);

                // Now at z = -D/2, the sphere center, so the ball spans z from -D to 0.
                mat.TranslateLocal(0.0, 0.0, HolderLength + Tiplength - TipDiameter / 2.0);
                Body tipBody = Body.CreateSolidSphere(mat.Translation, TipDiameter / 2.0);
                tipBody = tipBody.Cut2(holder2)[0];

                Body contactBody = null;//Used as an aid to create boundery 

                // Side machining puts the contact circle at z = -ContactHValue with the chord
                // radius there; otherwise a circle of diameter ContactHValue lies in the tip
                // plane.
                if (SideMachining) //contact height by height
                {
                    //satart shift to the beginning of tip
                    mat.TranslateLocal(0.0, 0.0, (TipDiameter / 2) - ContactHValue);

                    //contact height line
                    if (contactRadius > 0)
                        contactBody = Body.CreateCircle(mat, contactRadius);

                    //end to the first contact line
                    mat.TranslateLocal(0.0, 0.0, ContactHValue);
                }
                else //contact height by width
                {
                    //satart shift to the beginning of ball
                    mat.TranslateLocal(0.0, 0.0, (TipDiameter / 2));

                    //contact height line
                    if (ContactHValue > 0.0)
                        contactBody = Body.CreateCircle(mat, ContactHValue / 2.0);
                }

                //body color
                tipBody.Color = Color.Yellow;
                holder.Color = Color.Gray;

                //add bodies
                toolPart.Bodies.Add(holder);
                toolPart.Bodies.Add(tipBody);
                if (contactBody != null)
                {
                    contactBody.Color = Color.Red;
                    toolPart.Bodies.Add(contactBody);
                }
            }
            catch
            {
                // Failures are only logged. The part is still returned with its transform, and has
                // no bodies if the failure came before they were added.
                Logger.AddMessage("Machining PowerPac: Failed to create tool model!");
            }

            return toolPart;
        }

        public override int Check()
        {
            int normalResult = base.Check();
            if (normalResult != 0)
                return normalResult;

            if (HolderDiameter <= 0)
            {
                return 1302; 
            }

            if (HolderLength <= 0)
            {
                return 1301; 
            }

            // Zero passes here but, with a positive holder diameter, fails the 1318 check next.
            if (TipDiameter < 0)
            {
                return 1304; 
            }

            //Ball radius big than tool
            if (TipDiameter < HolderDiameter)
            {
                return 1318; 
            }

            if (ContactHValue > TipDiameter / 2)
            {
                return 1319; 
            }

            //The  specified point is above the plane where the tool contact, the wrong tool.
            if (!SideMachining)
            {
                // Any tool without side machining fails here with 1316.
                return 1316; 
            }

            return 0;
        }
    }
}
