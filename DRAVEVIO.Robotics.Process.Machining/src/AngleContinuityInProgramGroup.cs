/*
 * Carries rotary-table angle continuity across the operations of a program group. Each operation
 * after the first is shifted by the whole turns reached at the end of the previous one, so the
 * table keeps counting turns instead of restarting at every operation.
 */
using System;
using System.Linq;
using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class AngleContinuityInProgramGroup
    {
        public static double LastExAngle(this ProgramGroupData pg, int IndexOpe, int rotaryIndex)
        {
            double exAngle = 0;
            // An out-of-range index gives 0, but an empty tool path at a valid index makes Last
            // throw.
            if (IndexOpe < 0 || IndexOpe >= pg.OperationDataList.Count)
                return exAngle;
            exAngle = pg.OperationDataList[IndexOpe].ToolPath.Last().ExAxisValues[rotaryIndex];
            return exAngle;
        }

        public static void AngleContinuity(this ProgramGroupData pg, StationSetting stationSetting)
        {
            if (stationSetting.RotaryTable != null)
            {
                // Any exception, such as operation 0 having no tool path, ends the pass with
                // nothing reported, and operations already shifted keep their new values.
                try
                {
                // Subtracting 7 turns the table's first logical axis number into an ExAxisValues
                // index, so axis 7 maps to index 0.
                int rotaryIndex =
                    stationSetting.RotaryTable.GetLogicalAxis()[0] - 7;

                //
                // first operation
                //
                double exAngle = pg.LastExAngle(0, rotaryIndex);

                int numOfTurn = AngleCalcHelper.CalcTurnNum(exAngle);

                // Example: operation 0 ending at 750 gives 2 turns and a 720 offset.
                int baseAngle = numOfTurn * 360;

                //
                // other operation
                //
                for (int indexOperation = 1;
                         indexOperation < pg.OperationDataList.Count;
                         ++indexOperation)
                {
                    // adjust tool path
                    pg.OperationDataList[indexOperation].ToolPath.ForEach(x => x.ExAxisValues[rotaryIndex] += baseAngle);

                    // adjust robot path
                    pg.OperationDataList[indexOperation].RobotPath.ForEach(
                        x =>
                        {
                            x.Target1.ExAxisValues[rotaryIndex] += baseAngle;
                            if (x.Target2 != null)
                                x.Target2.ExAxisValues[rotaryIndex] += baseAngle;
                        });

                    // The last angle is read after the shift, so offsets build up from one
                    // operation to the next. An empty tool path keeps the previous angle and
                    // offset.
                    if (pg.OperationDataList[indexOperation].ToolPath.Any())
                        exAngle = pg.LastExAngle(indexOperation, rotaryIndex);

                    numOfTurn = AngleCalcHelper.CalcTurnNum(exAngle);

                    baseAngle = numOfTurn * 360;
                }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
