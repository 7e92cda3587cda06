/*
 * Extension methods that test, set or clear bits of a uint, by bit number or by mask. The byte
 * overloads widen to uint and reuse them.
 */
namespace IEC61850App.Utils
{
    /// <summary>
    /// Операции с битами
    /// </summary>
    public static class BitsExtension
    {
        public static bool CheckBitByNum(this uint value, int num)
        {
            // Bit numbers count from 0 at the lowest bit; C# uses only the low five bits of a uint
            // shift count, so num 33 tests bit 1.
            return (value & (1u << num)) != 0;
        }

        /// <summary>
        /// Установлены ли все биты маски
        /// </summary>
        public static bool CheckBits(this uint value, uint mask)
        {
            return (value & mask) == mask;
        }

        public static bool CheckBitByNum(this byte value, int num)
        {
            return CheckBitByNum((uint)value, num);
        }

        public static bool CheckBits(this byte value, uint mask)
        {
            return CheckBits((uint)value, mask);
        }

        public static uint SetBitByNum(this uint value, int num)
        {
            return value | (1u << num);
        }

        public static uint ClearBitByNum(this uint value, int num)
        {
            return value & ~(1u << num);
        }
    }
}
