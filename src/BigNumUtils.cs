/*
 * Formats big integers with a suffix for each step of a thousand and up to digits decimals.
 */
using System.Numerics;

namespace Common
{
    public static class BigNumUtils
    {
        public static string ToString(BigInteger num, int digits)
        {
            var length = BigInteger.Abs(num).ToString().Length;
            if (length <= 3)
            {
                return num.ToString();
            }
            // Example: 1234567 with 2 digits has length 7 and unit 2; 1234567 / 10⁴ = 123, then /
            // 10² = 1.23, giving 1.23M. Units past 4 (T) use two letters, so unit 5 is aa.
            var unit = (length - 1) / 3;
            var scaled = (decimal)(num / BigInteger.Pow(10, 3 * unit - digits)) / (decimal)BigInteger.Pow(10, digits);
            var name = unit <= 4 ? "KMBT"[unit - 1].ToString() : "" + (char)('a' + (unit - 5) / 26) + (char)('a' + (unit - 5) % 26);
            return scaled.ToString("0." + new string('#', digits)) + name;
        }
    }
}
