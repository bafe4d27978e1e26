/*
 * Reads machine kinematic settings from a text file in which each relevant line pairs a quoted
 * "$key" with a quoted value. It also converts between rotary-axis plane enums and unit axis
 * vectors. Get5AxisDataFromPui scans the file line by line until an end-of-kinematics marker. From
 * whichever known keys appear, it fills a machine type, a pivot distance and two rotary axis
 * records, then derives each axis plane with GetPlaneFromVector. GetVectorFromPlane is the inverse
 * mapping for the three principal planes. The KEY constants are the only keys recognised, and they
 * serve both to build the matching pattern and to dispatch on the captured key.
 */
using System;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class Kin5AxisHelper
    {
        /// <summary>
        /// The KEY strings are matched literally against the text after "$" in the file; those
        /// ending in "(0)", "(1)" and "(2)" address the x, y and z components of a vector. Changing
        /// one changes both the pattern built in Get5AxisDataFromPui and the switch that dispatches
        /// on the captured key.
        /// </summary>
        public const string KEY_mom_kin_machine_type = "mom_kin_machine_type";
        public const string KEY_mom_kin_pivot_gauge_offset = "mom_kin_pivot_gauge_offset";
        public const string KEY_mom_kin_4th_axis_center_offset_x = "mom_kin_4th_axis_center_offset(0)";
        public const string KEY_mom_kin_4th_axis_center_offset_y = "mom_kin_4th_axis_center_offset(1)";
        public const string KEY_mom_kin_4th_axis_center_offset_z = "mom_kin_4th_axis_center_offset(2)";
        public const string KEY_mom_kin_4th_axis_leader = "mom_kin_4th_axis_leader";
        public const string KEY_mom_kin_4th_axis_rotation = "mom_kin_4th_axis_rotation";
        public const string KEY_mom_kin_4th_axis_type = "mom_kin_4th_axis_type";
        public const string KEY_mom_kin_4th_axis_vector_x = "mom_kin_4th_axis_vector(0)";
        public const string KEY_mom_kin_4th_axis_vector_y = "mom_kin_4th_axis_vector(1)";
        public const string KEY_mom_kin_4th_axis_vector_z = "mom_kin_4th_axis_vector(2)";
        public const string KEY_mom_kin_5th_axis_center_offset_x = "mom_kin_5th_axis_center_offset(0)";
        public const string KEY_mom_kin_5th_axis_center_offset_y = "mom_kin_5th_axis_center_offset(1)";
        public const string KEY_mom_kin_5th_axis_center_offset_z = "mom_kin_5th_axis_center_offset(2)";
        public const string KEY_mom_kin_5th_axis_leader = "mom_kin_5th_axis_leader";
        public const string KEY_mom_kin_5th_axis_rotation = "mom_kin_5th_axis_rotation";
        public const string KEY_mom_kin_5th_axis_type = "mom_kin_5th_axis_type";
        public const string KEY_mom_kin_5th_axis_vector_x = "mom_kin_5th_axis_vector(0)";
        public const string KEY_mom_kin_5th_axis_vector_y = "mom_kin_5th_axis_vector(1)";
        public const string KEY_mom_kin_5th_axis_vector_z = "mom_kin_5th_axis_vector(2)";

        /// <summary>
        /// Maps a plane to the unit normal of that plane: XY gives (0,0,1), YZ gives (1,0,0) and ZX
        /// gives (0,1,0). OTHER, or any value outside these three, throws, so callers may only pass
        /// one of the principal planes. Each result maps back to the same plane through
        /// GetPlaneFromVector.
        /// </summary>
        public static Vector3 GetVectorFromPlane(Kin5AxisCNCM.RotoaryAxisPlane plane)
        {
            Vector3 v = Vector3.ZeroVector;
            switch (plane)
            {
                case Kin5AxisCNCM.RotoaryAxisPlane.XY:
                    {
                        v.z = 1;
                        v.x = 0;
                        v.y = 0;
                        break;
                    }
                case Kin5AxisCNCM.RotoaryAxisPlane.YZ:
                    {
                        v.x = 1;
                        v.y = 0;
                        v.z = 0;
                        break;
                    }
                case Kin5AxisCNCM.RotoaryAxisPlane.ZX:
                    {
                        v.y = 1;
                        v.z = 0;
                        v.x = 0;
                        break;
                    }
                case Kin5AxisCNCM.RotoaryAxisPlane.OTHER:
                default:
                    throw new Exception("Invalid RotoaryAxisPlane");
            }
            return v;
        }

        /// <summary>
        /// Inverse of GetVectorFromPlane, using exact floating-point equality, so only the three
        /// exact unit vectors are recognised. For example (0,0,1) gives XY, but (0,0,-1),
        /// (0,0,0.9999) and the zero vector of an axis whose components never appeared all give
        /// OTHER.
        /// </summary>
        public static Kin5AxisCNCM.RotoaryAxisPlane GetPlaneFromVector(Vector3 v)
        {
            Kin5AxisCNCM.RotoaryAxisPlane p = Kin5AxisCNCM.RotoaryAxisPlane.OTHER;
            if (v.x == 0 && v.y == 0 && v.z == 1)
            {
                p = Kin5AxisCNCM.RotoaryAxisPlane.XY;
            }
            else if (v.x == 1 && v.y == 0 && v.z == 0)
            {
                p = Kin5AxisCNCM.RotoaryAxisPlane.YZ;
            }
            else if (v.x == 0 && v.y == 1 && v.z == 0)
            {
                p = Kin5AxisCNCM.RotoaryAxisPlane.ZX;
            }
            return p;
        }

        /// <summary>
        /// The given puiFile is read for the kin 5 axis variables
        /// based on the information availabe in the pui, the method 
        /// will determine the data corresponding to the 4rth and 5th axis
        /// </summary>
        /// <param name="puiFile"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool Get5AxisDataFromPui(string puiFile, out Kin5AxisCNCM.Kin5AxisData data)
        {
            // ret stays false unless the whole read completes without an exception.
            bool ret = false;
            Kin5AxisCNCM.RotaryAxis axisA = new Kin5AxisCNCM.RotaryAxis();
            Kin5AxisCNCM.RotaryAxis axisB = new Kin5AxisCNCM.RotaryAxis();
            // data is assigned before the try block, so the out parameter is set on every path,
            // including failure. After a failure it may already hold a Type or pivot_distance read
            // earlier, but Axis4 and Axis5 are not assigned.
            data = new Kin5AxisCNCM.Kin5AxisData();
            // given a pui file, find the 5 axis variables, else return false
            // all the set of strings are below, they can present in any order for any no times or they be never there as well
            // the data structures are populated based on what ever is found in the pui file
            string[] props = new string[] { KEY_mom_kin_machine_type, KEY_mom_kin_pivot_gauge_offset, 
                KEY_mom_kin_4th_axis_center_offset_x,KEY_mom_kin_4th_axis_center_offset_y,KEY_mom_kin_4th_axis_center_offset_z,KEY_mom_kin_4th_axis_leader,
                KEY_mom_kin_4th_axis_rotation, KEY_mom_kin_4th_axis_type, KEY_mom_kin_4th_axis_vector_x,KEY_mom_kin_4th_axis_vector_y,KEY_mom_kin_4th_axis_vector_z,
                KEY_mom_kin_5th_axis_center_offset_x,KEY_mom_kin_5th_axis_center_offset_y,KEY_mom_kin_5th_axis_center_offset_z,
                KEY_mom_kin_5th_axis_leader,KEY_mom_kin_5th_axis_rotation,KEY_mom_kin_5th_axis_type,KEY_mom_kin_5th_axis_vector_x,
                KEY_mom_kin_5th_axis_vector_y,KEY_mom_kin_5th_axis_vector_z};

            // Matches the marker line that ends the search, such as "## KINEMATIC VARIABLES END";
            // nothing after it is read.
            Regex puiCompleteRegex = new Regex(@"^\s*#+\s*KINEMATIC VARIABLES END", RegexOptions.Compiled);
            // Any line whose first non-blank character is '#' is treated as a comment and ignored.
            Regex puiCommentRegex = new Regex(@"^\s*#", RegexOptions.Compiled);
            for (int i = 0; i < props.Length; ++i)
            {
                // The keys contain literal parentheses, which would form regex groups if left as
                // they are; escaping turns mom_kin_4th_axis_vector(0) into
                // mom_kin_4th_axis_vector\(0\). Only the local props copies change, so the KEY
                // constants used by the switch stay unescaped and still equal the captured text.
                props[i] = props[i].Replace("(", @"\(").Replace(")", @"\)");
            }
            string getRegexGroupStr = string.Join("|", props);
            // Group 1 captures the key after "$" and group 2 the non-empty value, each inside
            // double quotes, with only whitespace allowed around and between them. A line holding
            // "$mom_kin_pivot_gauge_offset" and "150.0" yields key mom_kin_pivot_gauge_offset and
            // value 150.0. A line with an unknown key, or without the quotes, does not match and
            // is ignored.
            Regex kinvarValueGetRegex = new Regex(string.Format(@"^\s*""\$({0})""\s+""(.+)""\s*$", getRegexGroupStr), RegexOptions.Compiled);
            StreamReader puiReader = null;
            try
            {
                // The reader is closed in the finally block on every path.
                puiReader = new StreamReader(puiFile);
                string line;
                System.Text.RegularExpressions.Match match;
                // read the whole file
                while (!puiReader.EndOfStream)
                {
                    line = puiReader.ReadLine();
                    // This test must come before the comment test, because the marker itself
                    // starts with '#' and would otherwise be skipped as a comment, letting the
                    // scan run past it.
                    if (puiCompleteRegex.IsMatch(line))
                    {
                        // search is complete
                        break;
                    }
                    if (!puiCommentRegex.IsMatch(line))
                    {
                        match = kinvarValueGetRegex.Match(line);
                        if (match.Success)
                        {
                            // Keys may appear in any order and any number of times. Each match
                            // overwrites the previous value, so the last occurrence before the end
                            // marker wins. Keys that never appear leave the defaults of the
                            // freshly created objects.
                            switch (match.Groups[1].Captures[0].Value)
                            {
                                case KEY_mom_kin_machine_type:
                                    // Values are compared case-sensitively; a machine type outside
                                    // the five listed strings leaves data.Type unchanged.
                                    if (match.Groups[2].Captures[0].Value.Equals("5_axis_dual_head"))
                                        data.Type = Kin5AxisCNCM.MachineType._5_Axis_Dual_Head;
                                    else if (match.Groups[2].Captures[0].Value.Equals("5_axis_dual_table"))
                                        data.Type = Kin5AxisCNCM.MachineType._5_Axis_Dual_Table;
                                    else if (match.Groups[2].Captures[0].Value.Equals("5_axis_head_table"))
                                        data.Type = Kin5AxisCNCM.MachineType._5_Axis_Head_Table;
                                    else if (match.Groups[2].Captures[0].Value.Equals("4_axis_head"))
                                        data.Type = Kin5AxisCNCM.MachineType._4_Axis_Head;
                                    else if (match.Groups[2].Captures[0].Value.Equals("4_axis_table"))
                                        data.Type = Kin5AxisCNCM.MachineType._4_Axis_Table;
                                    break;
                                case KEY_mom_kin_pivot_gauge_offset:
                                    // Values are parsed with the invariant culture. Any parse failure
                                    // makes the whole method return false.
                                    data.pivot_distance = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                case KEY_mom_kin_4th_axis_center_offset_x:
                                    axisA.axis_center_offset.x = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                case KEY_mom_kin_4th_axis_center_offset_y:
                                    axisA.axis_center_offset.y = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                case KEY_mom_kin_4th_axis_center_offset_z:
                                    axisA.axis_center_offset.z = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                case KEY_mom_kin_4th_axis_leader:
                                    // Turns the first letter of the leader value into an enum
                                    // value by its distance from 'A' plus one: "A" gives 1, "B"
                                    // gives 2, "C" gives 3. The (.+) group guarantees at least one
                                    // character, so Value[0] always exists.
                                    axisA.axis_name = (Kin5AxisCNCM.RotoaryAxisName)(1 + (match.Groups[2].Captures[0].Value[0] - 'A'));
                                    break;
                                case KEY_mom_kin_4th_axis_rotation:
                                    // Exactly "standard" maps to enum value 0; every other text,
                                    // including other casings, maps to 1.
                                    axisA.axis_rotation = (Kin5AxisCNCM.AxisRotation)(match.Groups[2].Captures[0].Value.Equals("standard") ? 0 : 1);
                                    break;
                                case KEY_mom_kin_4th_axis_type:
                                    // Anything other than exactly "Head" or "Table" becomes None.
                                    if (match.Groups[2].Captures[0].Value.Equals("Head"))
                                        axisA.axis_type = Kin5AxisCNCM.RotoaryAxisType.Head;
                                    else if (match.Groups[2].Captures[0].Value.Equals("Table"))
                                        axisA.axis_type = Kin5AxisCNCM.RotoaryAxisType.Table;
                                    else
                                        axisA.axis_type = Kin5AxisCNCM.RotoaryAxisType.None;
                                    break;
                                case KEY_mom_kin_4th_axis_vector_x:
                                    axisA.axis_vector.x = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                case KEY_mom_kin_4th_axis_vector_y:
                                    axisA.axis_vector.y = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                case KEY_mom_kin_4th_axis_vector_z:
                                    axisA.axis_vector.z = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                case KEY_mom_kin_5th_axis_center_offset_x:
                                    axisB.axis_center_offset.x = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                case KEY_mom_kin_5th_axis_center_offset_y:
                                    axisB.axis_center_offset.y = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                case KEY_mom_kin_5th_axis_center_offset_z:
                                    axisB.axis_center_offset.z = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                case KEY_mom_kin_5th_axis_leader:
                                    // Same letter-to-enum mapping as for the 4th axis leader.
                                    axisB.axis_name = (Kin5AxisCNCM.RotoaryAxisName)(1 + (match.Groups[2].Captures[0].Value[0] - 'A'));
                                    break;
                                case KEY_mom_kin_5th_axis_rotation:
                                    axisB.axis_rotation = (Kin5AxisCNCM.AxisRotation)(match.Groups[2].Captures[0].Value.Equals("standard") ? 0 : 1);
                                    break;
                                case KEY_mom_kin_5th_axis_type:
                                    if (match.Groups[2].Captures[0].Value.Equals("Head"))
                                        axisB.axis_type = Kin5AxisCNCM.RotoaryAxisType.Head;
                                    else if (match.Groups[2].Captures[0].Value.Equals("Table"))
                                        axisB.axis_type = Kin5AxisCNCM.RotoaryAxisType.Table;
                                    else
                                        axisB.axis_type = Kin5AxisCNCM.RotoaryAxisType.None;
                                    break;
                                case KEY_mom_kin_5th_axis_vector_x:
                                    axisB.axis_vector.x = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                case KEY_mom_kin_5th_axis_vector_y:
                                    axisB.axis_vector.y = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                case KEY_mom_kin_5th_axis_vector_z:
                                    axisB.axis_vector.z = double.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                // Planes are derived only after the whole scan, because the three vector
                // components may arrive on separate lines in any order. An axis whose vector is
                // not one of the three exact unit vectors gets OTHER.
                axisA.axis_plane = GetPlaneFromVector(axisA.axis_vector);
                axisB.axis_plane = GetPlaneFromVector(axisB.axis_vector);
                data.Axis4 = axisA;
                data.Axis5 = axisB;
                // Reached whenever the file opened and every recognised numeric value parsed, so a
                // true result does not imply that any kinematic key was found.
                ret = true;
            }
            catch (Exception)
            {
                // this is preproc path calc so just catch it
                ret = false;
            }
            finally
            {
                // The null check covers a StreamReader constructor that threw before puiReader was
                // assigned, for example for a missing file or a null path.
                if (puiReader != null)
                    puiReader.Close();
            }
            return ret;
        }
    }
}
