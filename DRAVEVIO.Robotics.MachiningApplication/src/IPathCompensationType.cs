/*
 * Defines the contract for a path compensation step, which adjusts a collection of positions in
 * place. Because the collection is passed by ref, an implementation may also replace it.
 */
using CenterPosInfoCollction = DRAVEVIO.Robotics.Process.Machining.PosInfoCollection;
using PosInfo = DRAVEVIO.Robotics.Process.Machining.PosInfo;
using Vector3 = DRAVEVIO.Robotics.Math.Vector3;
using Vector4 = DRAVEVIO.Robotics.Math.Vector4;
using Matrix4 = DRAVEVIO.Robotics.Math.Matrix4;
using System;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public interface IPathCompensationType
    {
        void Compensate(ref CenterPosInfoCollction collection);
    }
}
