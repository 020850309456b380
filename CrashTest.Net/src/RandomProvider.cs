/*
 * Draws random values within [min, max] for filling in equivalence-class values, using one shared
 * Random for every overload. Integer and DateTime overloads map onto the ulong overload, and the
 * floating-point and decimal overloads blend both ends and then clamp.
 */
using System;
using System.Text;

namespace CrashTest.Net
{
    /// <summary>
    /// Zufallswerte fuer die Eingabe von Aequivalenzklassen-Werten; jeder Wert liegt in [min, max].
    /// </summary>
    static class RandomProvider
    {
        private static readonly Random random = new Random();

        public static bool NextBoolean()
        {
            // Next(2) yields 0 or 1, so true and false are about equally likely.
            return random.Next(2) == 0;
        }

        public static string NextString(int length)
        {
            const string characters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var sb = new StringBuilder(length);
            // Each character is picked uniformly from the 62 letters and digits; a length of 0
            // returns an empty string.
            for (int i = 0; i < length; i++)
                sb.Append(characters[random.Next(characters.Length)]);
            return sb.ToString();
        }

        public static ulong Next(ulong min, ulong max)
        {
            byte[] bytes = new byte[8];
            random.NextBytes(bytes);
            ulong value = BitConverter.ToUInt64(bytes, 0);
            ulong range = max - min;
            // Example: min 10, max 12 gives range 2, so value % 3 lies in 0..2 and the result in
            // 10..12. For the full range, range + 1 would wrap to 0, so the raw value is returned
            // instead.
            return range == ulong.MaxValue ? value : min + value % (range + 1);
        }

        /// <summary>
        /// Example: min -5, max 5 gives a distance of 10, and Next(0, 10) added to (ulong)-5 wraps
        /// back to -5..5.
        /// </summary>
        public static long Next(long min, long max)
        {
            // Two's complement arithmetic keeps the distance right for the full range.
            return unchecked((long)((ulong)min + Next(0UL, (ulong)(max - min))));
        }

        public static int Next(int min, int max)
        {
            return (int)Next((long)min, (long)max);
        }

        public static double Next(double min, double max)
        {
            // Weighting both ends avoids max - min, which overflows for the full range.
            double t = random.NextDouble();
            // Rounding in the blend can land just outside the bounds, so the result is clamped
            // back into [min, max].
            return Math.Max(min, Math.Min(max, min * (1 - t) + max * t));
        }

        public static float Next(float min, float max)
        {
            return (float)Next((double)min, (double)max);
        }

        public static decimal Next(decimal min, decimal max)
        {
            decimal t = (decimal)random.NextDouble();
            return Math.Max(min, Math.Min(max, min * (1 - t) + max * t));
        }

        public static DateTime Next(DateTime min, DateTime max)
        {
            // The result is built from a tick count, so it has DateTimeKind.Unspecified whatever
            // the kinds of min and max.
            return new DateTime(Next(min.Ticks, max.Ticks));
        }
    }
}
