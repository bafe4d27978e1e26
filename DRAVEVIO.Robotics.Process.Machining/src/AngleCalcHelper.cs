/*
 * Counts whole 360-degree turns in an angle; truncation makes -30 give 0.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class AngleCalcHelper
    {
        public static int CalcTurnNum(double angle)
        {
            return (int)(angle / 360);
        }
    }
}
