/*
 * Describes a plane by a normal direction, a height along that normal, a MoveL distance and the
 * frame it is mounted to. GetFrameOfSafePlane builds the plane's frame, and both transfer and
 * CalculateDistanceToSafePlane use it. The distance method measures how far a pose must travel
 * along its own Z axis to reach the plane.
 */
using Vector3 = DRAVEVIO.Robotics.Math.Vector3;
using Matrix4 = DRAVEVIO.Robotics.Math.Matrix4;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public class SafePlane
    {
        public enum SafePlaneMountEnum
        {
            CurrentWobj, WCS
        }
        public string Name
        {
            get;
            set;
        }

        public Vector3 Direction
        {
            get;
            set;
        }
        public double Height { get; set; }

        public double MoveLDistance
        {
            get;
            set;
        }
        public SafePlane()
        {

        }

        public SafePlaneMountEnum SafePlaneAlignTo { get; set; }

        public SafePlane(string name, Vector3 vec, double hei, double dis)
        {
            this.Name = name;

            this.Direction = vec;

            this.Height = hei;

            this.MoveLDistance = dis;

            // The parameterless constructor also ends up with CurrentWobj, because that is the
            // enum's zero value.
            SafePlaneAlignTo = SafePlaneMountEnum.CurrentWobj;
        }
        public SafePlane(string name, Vector3 vec, double hei, double dis, SafePlaneMountEnum a) : this(name, vec, hei, dis)
        {
            SafePlaneAlignTo = a;
        }

        public SafePlane Clone()
        {
            return new SafePlane(Name, Direction, Height, MoveLDistance, SafePlaneAlignTo);
        }
        public Matrix4 GetFrameOfSafePlane()
        {
            SafePlane sfp = this;
            Vector3 zDir = sfp.Direction;
            double z = sfp.Height;

            Matrix4 mtx = Matrix4.Identity;
            zDir.Normalize();
            Vector3 xDir = zDir.Normal();
            Vector3 yDir = zDir.Cross(xDir);

            mtx.x = new DRAVEVIO.Robotics.Math.Vector4(xDir, 0);
            mtx.y = new DRAVEVIO.Robotics.Math.Vector4(yDir, 0);
            mtx.z = new DRAVEVIO.Robotics.Math.Vector4(zDir, 0);
            // The frame starts at the identity origin and is moved along its own Z by Height/1000,
            // so the origin lies on the plane.
            mtx.TranslateLocal(0, 0, z / 1000);

            return mtx;
        }

        public Matrix4 transfer(Matrix4 from, Matrix4 to)
        {
            return Matrix4.RelativeMatrix(to, from * GetFrameOfSafePlane());
        }

        public double CalculateDistanceToSafePlane(Matrix4 basePos)
        {
            // Scaling the translation by 1/1000 matches the Height scaling, so the result is in
            // the scaled units.
            basePos.Translation = basePos.Translation / 1000;
            double result = -1;
            if (basePos.IsNaN)
                return result;

            Matrix4 safeFrame = GetFrameOfSafePlane();
            Matrix4 temMtx = Matrix4.RelativeMatrix(safeFrame, basePos);
            double z = System.Math.Abs(temMtx.Translation.z);

            Vector3 baseVec = basePos.GetAxisVector(Math.Axis.Z);
            Vector3 safeVec = safeFrame.GetAxisVector(Math.Axis.Z);
            double angel = baseVec.Angle(safeVec);
            if (System.Math.Cos(angel) == 0)
                return 1000;
            // Example: a pose 0.2 from the plane, tilted 60 degrees, gives 0.2 / cos 60° = 0.4.
            double distance = System.Math.Abs(z / System.Math.Cos(angel));

            Matrix4 newPos = basePos;
            newPos.TranslateLocal(0, 0, -distance);
            Matrix4 testPos = Matrix4.RelativeMatrix(safeFrame, newPos);
            // The pose is moved back by distance along its own Z. If it does not land on the plane
            // within 1e-7, for example because its axis points away from the plane, 1000 is
            // returned.
            if (System.Math.Abs(testPos.Translation.z) > 1e-7)
                return 1000;

            return distance;
        }

    }
}
