/*
 * Defines string constants for gripper sensor type names: a line and a plane in the default set,
 * and a line and a volume in the SPA set. The class has no other members.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.App;
using System.Drawing.Drawing2D;


namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public class SPA_Kit_Def
    {
        /// <summary>
        /// The Sensor type of SPA kit
        /// </summary>
        public const String GripperSensorType_Default_Line = "Default_Line";
        public const String GripperSensorType_Default_Plane = "Default_Plane";
        public const String GripperSensorType_SPA_Line = "SPA_Line";
        public const String GripperSensorType_SPA_Volume = "SPA_Volume";
    }
}
