/*
 * Declares the simulation enums. Every ErrorType value except None is one distinct bit, so a
 * point's errors are OR-ed together and each status bar clears the ones it ignores with & ~.
 */
namespace DRAVEVIO.Robotics.Process.Simulation
{
    public enum ErrorType
    {
        Collision = 2,

        InterCollision = 1,

        InterLargeJointChange = 8,

        InterOther = 4,

        InterOutOfRange = 0x400,

        InterOutsideReach = 0x800,

        InterSingularity = 0x20,

        InterWristFlip = 0x10,

        LargeJointChange = 0x80,

        None = 0,

        NotReady = 0x4000,

        Other = 0x40,

        OutOfRange = 0x1000,

        OutsideReach = 0x2000,

        Singularity = 0x200,

        WristFlip = 0x100
    }

    public enum SimMode
    {
        Quick,
        VC
    }

    public enum SimMoveType
    {
        Joint,
        Linear,
        Circular,
        CircularTo
    }
}
