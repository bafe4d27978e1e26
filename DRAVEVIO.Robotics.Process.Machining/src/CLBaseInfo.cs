/*
 * Holds one CL record (position, tool direction, move type, feed, path attributes and UDE entries)
 * and turns it into target frames. GetTargetMatrix takes the travel direction from the
 * neighbouring records and builds a frame whose Z axis is Direction, while the circular subclass
 * returns no frames. The Add methods fill the attribute lists, and path attributes are kept to one
 * per type.
 */
using DRAVEVIO.Robotics.Math;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class CLBaseInfo
    {
        public Vector3 Position;
        public Vector3 Direction;
        public CL_MoveType Type;
        public float Feed;
        /// <summary>
        /// Stays null until AddPathAttr first runs, so readers must check for null; the two UDE
        /// lists start empty instead.
        /// </summary>
        public List<PathAttribute> pathAttrs = null;
        public List<UDE> UDElist = new List<UDE>();

        public List<UDEAtt> UDEAttList = new List<UDEAtt>();
        public CLBaseInfo()
        {
            // Defaults are an origin position, a tool direction along +Z and a linear move; Feed
            // keeps its default of 0.
            Position = Vector3.ZeroVector;
            Direction = Vector3.ZVector;
            Type = CL_MoveType.Linear;
        }

        /// <summary>
        /// Returns at most one target. The travel direction points toward nextCLInfo when it is
        /// given, otherwise it comes from preCLInfo, and with neither it stays +X. A zero travel
        /// vector yields an empty list. refMat is only read, either for a fallback X axis or as the
        /// returned frame.
        /// </summary>
        public virtual List<TargetInfo> GetTargetMatrix(CLBaseInfo preCLInfo, CLBaseInfo nextCLInfo, ref Matrix4 refMat)
        {
            List<TargetInfo> result = new List<TargetInfo>();
            Vector3 tmpVector = Vector3.XVector;

            if (nextCLInfo != null)
            {
                tmpVector = nextCLInfo.Position - Position;
            }
            else if (preCLInfo != null)
            {
                tmpVector = Position - preCLInfo.Position;
            }

            if (tmpVector.AlmostEquals(Vector3.ZeroVector))
                return result;

            tmpVector.Normalize();

            // Travel along the tool axis cannot define X, so refMat's X axis is used instead; if
            // that also lies along the travel, refMat itself is returned as the target.
            if (tmpVector.AlmostEquals(Direction) || tmpVector.AlmostEquals(-Direction))
            {
                Vector3 xaxis = refMat.GetAxisVector(Axis.X);
                if (!tmpVector.AlmostEquals(xaxis) && !tmpVector.AlmostEquals(-xaxis))
                {
                    tmpVector = xaxis;
                }
                else
                {
                    TargetInfo targetm = new TargetInfo();
                    targetm.Mat = refMat;
                    targetm.Type = e_MotionType.Linear;
                    result.Add(targetm);
                    return result;
                }
            }

            // Y = Direction × travel, then X = Y × Direction, so X is the travel projected
            // perpendicular to the tool axis. Example: Direction (0,0,1) and travel (1,0,1)/√2
            // give Y (0,1,0) and X (1,0,0).
            Vector3 yAxis = Direction.Cross(tmpVector);
            yAxis.Normalize();
            tmpVector = yAxis.Cross(Direction);
            tmpVector.Normalize();
            TargetInfo target = new TargetInfo();
            target.Mat = new Matrix4(tmpVector, yAxis, Direction, Position);
            target.Type = e_MotionType.Linear;
            result.Add(target);
            return result;
        }

        /// <summary>
        /// Keeps at most one attribute per type: the first existing entry with the same type is
        /// removed and the new one is appended at the end.
        /// </summary>
        public void AddPathAttr(PathAttribute attr)
        {
            if (pathAttrs == null)
            {
                pathAttrs = new List<PathAttribute>();
            }
            else
            {
                foreach (PathAttribute att in pathAttrs)
                {
                    if (att.type == attr.type)
                    {
                        // Breaking right after Remove stops the enumeration before it continues
                        // over the changed list.
                        pathAttrs.Remove(att);
                        break;
                    }
                }
            }
            pathAttrs.Add(attr);
        }

        public void AddUDE(UDE ude)
        {
            UDElist.Add(ude);
        }
        public void AddUDEAtt(UDEAtt att)
        {
            UDEAttList.Add(att);
        }


        /// <summary>
        /// Appends in order and keeps duplicates, unlike AddPathAttr.
        /// </summary>
        public void AddUDEs(List<UDE> udes)
        {
            UDElist.AddRange(udes);
        }
        public void AddUDEAtts(List<UDEAtt> atts)
        {
            UDEAttList.AddRange(atts);
        }
    }

    public class CLCircleInfo : CLBaseInfo
    {
        public Vector3 RefNormal = Vector3.ZVector;
        public Vector3 IJKOffset = Vector3.ZeroVector;
        public bool IsClockwise;
        public double Radius;

        public bool IsIJKFlag;

        /// <summary>
        /// The base constructor runs first, so Type ends as Circular rather than Linear.
        /// </summary>
        public CLCircleInfo()
        {
            Type = CL_MoveType.Circular;
        }

        /// <summary>
        /// Circular records produce no targets: this returns an empty list whatever the neighbours
        /// are.
        /// </summary>
        public override List<TargetInfo> GetTargetMatrix(CLBaseInfo preCLInfo, CLBaseInfo nextCLInfo, ref Matrix4 refMat)
        {
            List<TargetInfo> result = new List<TargetInfo>();
            return result;
        }
    }
}
