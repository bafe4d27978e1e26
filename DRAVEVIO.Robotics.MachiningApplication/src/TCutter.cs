/*
 * Models a flat-ended cutter: a holder cylinder plus a cylindrical tip whose contact radius and
 * angle don't depend on contact height. The parented constructor sets default sizes and a contact
 * height halfway up the tip, and CopyParam and Clone copy all five dimensions. CreatePart builds
 * the holder, the tip and red contact circles in a part placed at BaseMatrix, with the tip end at
 * local z = 0, and Check requires positive dimensions.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using System.Drawing;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [XmlRoot("TCutter", Namespace = "", IsNullable = false)]
    public class TCutter : CAMTool
    {
        public TCutter() : base()
        {
        }

        public TCutter(CAMGroup parent)
            : base(parent)
        {
            Name = SyntaxChecker.GetUniqueCAMName("TCutter");

            //Defalut Value
            HolderDiameter = 0.035;
            HolderLength = 0.06;
            TipDiameter = 0.05;
            Tiplength = 0.03;
            // With the defaults this is 0.015, half of the 0.03 tip length.
            ContactHValue = Tiplength / 2.0;
        }

        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);
            TCutter curtool = obj as TCutter;
            // A source of another type leaves this tool's dimensions as they were.
            if (curtool == null)
                return;

            HolderDiameter = curtool.HolderDiameter;
            HolderLength = curtool.HolderLength;
            TipDiameter = curtool.TipDiameter;
            Tiplength = curtool.Tiplength;
            ContactHValue = curtool.ContactHValue;
        }

        public override CAMObject Clone()
        {
            TCutter newTool = new TCutter();
            newTool.CopyParam(this);

            return newTool;
        }

        public override double GetToolContactHeightRange()
        {
            // Any height along the tip's side can be a contact height, unlike the ball cutter's
            // hemisphere limit.
            return Tiplength;
        }

        public override double GetContactCircleRadius(double contactH)
        {
            // A straight side touches at the tip radius at every height.
            return TipDiameter / 2.0;
        }

        public override double GetIncludeAngle(double contactH)
        {
            // The side wall is parallel to the axis, which is the same angle a ball has at its
            // equator.
            return System.Math.PI / 2.0;
        }

        public override Part CreatePart()
        {
            Part toolPart = new Part();

            toolPart.Transform.GlobalMatrix = BaseMatrix;

            try
            {
                double contactRadius = TipDiameter / 2.0;
                Matrix4 mat = Matrix4.Identity;

                // The holder spans z from -(HolderLength + Tiplength) to -Tiplength and the tip
                // spans -Tiplength to 0. The defaults give -0.09 to -0.03 and -0.03 to 0.
                mat.TranslateLocal(0.0, 0.0, -(HolderLength + Tiplength));
                Body holder = Body.CreateSolidCylinder(mat, HolderDiameter / 2.0, HolderLength);

                mat.TranslateLocal(0.0, 0.0, HolderLength);
                Body tipBody = Body.CreateSolidCylinder(mat, TipDiameter / 2.0, Tiplength);

                Body contactBody = null, maxContactBody = null;
                // Side machining places the max-contact circle at z = -MaxContactHValue and the
                // contact circle at z = -ContactHValue (-0.015 with the defaults), each at the tip
                // radius and skipped for a zero radius. Otherwise circles of diameter
                // ContactHValue and MaxContactHValue lie in the tip end plane, each drawn only for
                // a positive value.
                if (SideMachining)
                {
                    //satart shift to the beginning range of effective cutting height
                    mat.TranslateLocal(0.0, 0.0, Tiplength - MaxContactHValue);
                    if (contactRadius > 0.0)
                        maxContactBody = Body.CreateCircle(mat, contactRadius);

                    //end to the first contact line
                    mat.TranslateLocal(0.0, 0.0, (MaxContactHValue - ContactHValue));
                    if (contactRadius > 0.0)
                        contactBody = Body.CreateCircle(mat, contactRadius);
                }
                else
                {
                    //satart shift to the beginning of tip
                    mat.TranslateLocal(0.0, 0.0, Tiplength);

                    //contact height line
                    if (ContactHValue > 0.0)
                        contactBody = Body.CreateCircle(mat, ContactHValue / 2.0);

                    //max contact height line
                    if (MaxContactHValue > 0.0)
                        maxContactBody = Body.CreateCircle(mat, MaxContactHValue / 2.0);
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
                if (maxContactBody != null)
                {
                    maxContactBody.Color = Color.Red;
                    toolPart.Bodies.Add(maxContactBody);
                }
            }
            catch
            {
                // Failures are only logged; the part is still returned with its transform,
                // possibly without bodies.
                Logger.AddMessage("Machining PowerPac: Failed to create tool model!");
            }

            return toolPart;
        }

        public override int Check()
        {
            // Base errors come first, then the first non-positive dimension in the order holder
            // diameter, holder length, tip diameter, tip length.
            int normalResult = base.Check();
            if (normalResult != 0)
                return normalResult;

            if (HolderDiameter <= 0)
            {
                return 1302; //Error HolderDiameter
            }

            if (HolderLength <= 0)
            {
                return 1301; //Error HolderLength
            }

            if (TipDiameter <= 0)
            {
                return 1304; //Error TipDiameter
            }

            if (Tiplength <= 0)
            {
                return 1303; //Error Tiplength
            }

            return 0;
        }

        public override double GetBottomDiameter()
        {
            // The flat end cuts across its full diameter.
            return TipDiameter;
        }

    }
}
