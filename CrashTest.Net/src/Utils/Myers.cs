using System;
using System.Collections.Generic;

namespace CrashTest.Net.Utils
{
    /// <summary>
    /// Kuerzeste Editierfolge zweier Zeichenfolgen nach dem Differenz-Algorithmus von Myers.
    /// </summary>
    static class Myers
    {
        /// <summary>
        /// One bool per edit in script order: true deletes a character of a, false inserts a
        /// character of b; characters both keep give nothing. "backward" (any case) searches from
        /// the strings' ends, any other direction from their starts.
        /// </summary>
        public static IEnumerator<bool> GenerateMyersDiff(string a, string b, string direction)
        {
            bool backward = string.Equals(direction, "backward", StringComparison.OrdinalIgnoreCase);
            if (backward)
            {
                a = Reverse(a);
                b = Reverse(b);
            }
            List<bool> script = ShortestEditScript(a, b);
            // The script of the reversed strings, read from its end, is a script of the originals.
            if (backward)
                script.Reverse();
            return script.GetEnumerator();
        }

        private static string Reverse(string s)
        {
            char[] chars = s.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }

        private static List<bool> ShortestEditScript(string a, string b)
        {
            int n = a.Length, m = b.Length, offset = n + m + 1;
            // v[offset + k] is the furthest x reached on diagonal k = x - y; trace keeps v as it
            // was before each round d, for the way back.
            int[] v = new int[2 * offset + 1];
            var trace = new List<int[]>();
            int d = 0;
            for (bool done = false; !done; d++)
            {
                trace.Add((int[])v.Clone());
                for (int k = -d; k <= d && !done; k += 2)
                {
                    int x = (k == -d || (k != d && v[offset + k - 1] < v[offset + k + 1]))
                        ? v[offset + k + 1] : v[offset + k - 1] + 1;
                    int y = x - k;
                    while (x < n && y < m && a[x] == b[y])
                    {
                        x++;
                        y++;
                    }
                    v[offset + k] = x;
                    done = x >= n && y >= m;
                }
            }

            var script = new List<bool>();
            int cx = n, cy = m;
            for (d -= 1; d > 0; d--)
            {
                int[] before = trace[d];
                int k = cx - cy;
                bool insertion = k == -d || (k != d && before[offset + k - 1] < before[offset + k + 1]);
                int previousK = insertion ? k + 1 : k - 1;
                int previousX = before[offset + previousK];
                // The edit of round d comes right before the diagonal run that ends at (cx, cy).
                script.Add(!insertion);
                cx = previousX;
                cy = previousX - previousK;
            }
            script.Reverse();
            return script;
        }
    }
}
