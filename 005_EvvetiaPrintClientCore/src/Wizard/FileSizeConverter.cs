/*
 * Converts a byte count to a truncated whole number in the largest fitting 1024-based unit,
 * returning that unit's label through the out parameter.
 */
using System;

namespace Evvetia.Print.Client.Core.Wizard
{
    public class FileSizeConverter
    {
        private const long kb = 1024;

        private static readonly string[] _dimension = new[] {"байт", "КБ", "МБ", "ГБ", "ТБ", "ПБ", "ЭБ"};

        public static long GetFreeSpaceFormat(long totalFreeSpace, out string dim)
        {
            dim = "Размер не определен";
            try
            {
                var i = 1;
                var l = totalFreeSpace / kb;
                if (l == 0)
                {
                    dim = _dimension[0];
                    return totalFreeSpace;
                }
                // For 5,000,000 bytes, l starts at 4882, and one pass leaves 4 with i = 2, the
                // megabyte label.
                while (i < 6 && l / kb > 0)
                {
                    l /= kb;
                    i++;
                }
                dim = _dimension[i];
                return l;
            }
            catch (Exception) { }
            return 0;
        }
    }
}
