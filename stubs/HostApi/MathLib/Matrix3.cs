// Stand-in for the host's math API (an orientation as three axes), written from the add-in's
// callers.
using System;

namespace DRAVEVIO.Robotics.Math
{
    /// <summary>
    /// A 3x3 matrix of column vectors x, y and z (a frame's axes).
    /// </summary>
    [Serializable]
    public struct Matrix3
    {
        public Vector3 x;
        public Vector3 y;
        public Vector3 z;
    }
}
