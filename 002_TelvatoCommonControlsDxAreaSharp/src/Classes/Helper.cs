/*
 * Integer and byte-array extension helpers: a percentage of a maximum, and a copy of part of an
 * array.
 */
namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    public static class Helper
    {
        /// <summary>
        /// Integer division truncates, so 1 of 3 gives 33. When maxValue is zero or below, the
        /// result is 100 if value is at least maxValue, otherwise 0.
        /// </summary>
        public static int ToPercent(this int value, int maxValue)
        {
            int returnPercent=0;
            if (maxValue > 0)
            {
                returnPercent = (100 * value) / maxValue;
            } else
            {
                if (value >= maxValue)
                    returnPercent = 100;
            }
            return returnPercent;
        }

        /// <summary>
        /// A copy of count bytes from start.
        /// </summary>
        public static byte[] SubArray(this byte[] data, int start, int count)
        {
            byte[] result = new byte[count];
            System.Array.Copy(data, start, result, 0, count);
            return result;
        }
    }
}
