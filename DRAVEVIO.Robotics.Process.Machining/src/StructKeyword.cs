/*
 * Holds one keyword letter with its decimal value and the start and last indices of its text, and
 * exposes the value as an int, a double or an index range.
 */
using System;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public struct StructKeyword
    {
        public char Key;
        public decimal Decimal;
        public int StartIndex;
        public int LastIndex;

        public static readonly decimal INVALID_VALUE = 65535;

        public int IntValue
        {
            // Casting decimal to int truncates toward zero, so 2.7 gives 2; values outside the int
            // range throw OverflowException.
            get { return (int)Decimal; }
        }

        public double DoubleValue
        {
            get { return (double)Decimal; }
        }

        public IndexRangeData IndexRange
        {
            get { return new IndexRangeData(StartIndex, LastIndex); }
        }
    }
    
}
