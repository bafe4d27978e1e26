/*
 * Two-dimensional vector arithmetic in which every operator returns a new instance and leaves its
 * operands unchanged, though X and Y stay public and writable.
 */
using System;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public class MPPVector2
    {
        public double X;
        public double Y;

        public MPPVector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// With both coordinates NaN, Equals returns false against any vector, this one included.
        /// </summary>
        public MPPVector2():this(double.NaN,double.NaN)
        {
        }
        
        public static MPPVector2 operator -(MPPVector2 v, MPPVector2 w)
        {
            MPPVector2 d = new MPPVector2(v.X - w.X, v.Y - w.Y);
            return d;
        }

        public static MPPVector2 operator +(MPPVector2 v, MPPVector2 w)
        {
            MPPVector2 d = new MPPVector2(v.X + w.X, v.Y + w.Y);
            return d;
        }

        /// <summary>
        /// Vector times vector is the dot product, a number: (1,2)*(3,4) gives 3+8 = 11.
        /// </summary>
        public static double operator *(MPPVector2 v, MPPVector2 w)
        {
            double d = v.X * w.X + v.Y * w.Y;
            return d;
        }

        public static MPPVector2 operator *(MPPVector2 v, double mult)
        {
            MPPVector2 d = new MPPVector2(v.X * mult, v.Y * mult);
            return d;
        }

        public static MPPVector2 operator *(double mult, MPPVector2 v)
        {
            MPPVector2 d = new MPPVector2(v.X * mult, v.Y * mult);
            return d;
        }

        /// <summary>
        /// Z part of the 3D cross product, positive when v turns counterclockwise from this vector:
        /// (1,0).Cross((0,1)) = 1.
        /// </summary>
        public double Cross(MPPVector2 v)
        {
            double d = ((X) * v.Y) - ((Y) * v.X);
            return d;
        }

        public override bool Equals(object obj)
        {

            MPPVector2 v = obj as MPPVector2;
            if (v == null)
                return false;
            // Exact match with no tolerance; NaN or equal infinite coordinates give NaN
            // differences and so compare unequal.
            return (X - v.X).Equals(0) && (Y - v.Y).Equals(0);
        }

    }
}
