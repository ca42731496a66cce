using System.Collections.Generic;
using System.Drawing;

namespace Scanner.Engine.Core
{
    /// <summary>
    /// Содержит константы со значениями изображений сканирования
    /// </summary>
    public static class ScanConstants
    {
        /// <summary>
        /// Код штаба
        /// </summary>
        public const int StaffCode = 7777;

        /// <summary>
        /// Код аудитории тестового сканирования
        /// </summary>
        public const int TestScanCode = 10000;
        
        /// <summary>
        /// Размер изображений предпросмотра
        /// </summary>
        public static Size PreviewSize => new Size(198, 280);

        /// <summary>
        /// Размер максимального компонента управления просмотра
        /// </summary>
        public static Size MaxPreviewSize => new Size(396, 560);

        /// <summary>
        /// Static flag shared by the whole process; nothing here resets it.
        /// </summary>
        public static bool ForceShutdown { get; set; }
    }

    /// <summary>
    /// Используется для выбора, какие изображения будут отображены первыми в приложении: ПС или Обработчика
    /// </summary>
    internal class ScanDefaultComparer : IComparer<Scanner.Core.Entities.Scan>
    {
        /// <summary>
        /// Order: nulls compare equal; scans with BlankNumber 0 go first, ordered among themselves
        /// by ScanTime; the rest ascend by BlankNumber. E.g. numbers 5, 0, 3 sort as 0, 3, 5.
        /// </summary>
        public int Compare(Scanner.Core.Entities.Scan x, Scanner.Core.Entities.Scan y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            if (x.BlankNumber == 0 && y.BlankNumber == 0)
            {
                return x.ScanTime.CompareTo(y.ScanTime);
            }

            if (x.BlankNumber == 0 || y.BlankNumber == 0)
            {
                // The 0 side compares as less, placing zeros ahead of any
                // positive number.
                return x.BlankNumber.CompareTo(y.BlankNumber);
            }

            return x.BlankNumber.CompareTo(y.BlankNumber);
        }
    }
}
