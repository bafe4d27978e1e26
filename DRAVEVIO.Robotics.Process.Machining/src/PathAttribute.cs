/*
 * Tags a point in a machining path with one of four kinds of event: rapid move, tool change, or
 * one of two plane changes, plus a text parameter. Instances come only from the static factory
 * methods because the constructor is private.
 */
using System;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class PathAttribute
    {
        public const byte TYPE_RAPID_MOVE = 0;
        public const byte TYPE_TOOL_CHANGE = 1;
        public const byte TYPE_PLANE_CHANGE = 2;
        public const byte TYPE_PLANE_CHANGE_3_2 = 3;

        public byte type;
        public string param;

        private PathAttribute(byte type, string param)
        {
            this.type = type;
            this.param = param;
        }

        /// <summary>
        /// Only a rapid move asks for a new operation, and every other type asks for a new program
        /// group instead, so the two properties are always opposite.
        /// </summary>
        public bool NeedChangeOperation
        {
            get
            {
                return type == TYPE_RAPID_MOVE;
            }
        }

        public bool NeedChangeProgramGroup
        {
            get
            {
                return type != TYPE_RAPID_MOVE;
            }
        }

        public static PathAttribute rapidMove()
        {
            return new PathAttribute(TYPE_RAPID_MOVE, "G0");
        }

        public static PathAttribute toolChange(int toolNumber)
        {
            return new PathAttribute(TYPE_TOOL_CHANGE, Convert.ToString(toolNumber));
        }

        public static PathAttribute planeChange(int subCoord)
        {
            return new PathAttribute(TYPE_PLANE_CHANGE, Convert.ToString(subCoord));
        }

        public static PathAttribute planeChange3_2()
        {
            // This kind carries no parameter, so param is null.
            return new PathAttribute(TYPE_PLANE_CHANGE_3_2, null);
        }
    }
}
