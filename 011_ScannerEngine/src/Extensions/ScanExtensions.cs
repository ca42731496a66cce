/*
 * Orders and classifies scans. It renumbers a sequence, places Mash1204 sheets after the sheets
 * they link to, chooses the blank type used on export, and detects the back side of the subtype
 * that exports as AppealBlank.
 */
using Evvetia.Common.Infrastructure.Enums;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Scanner.Engine.Extensions
{
    public static class ScanExtensions
    {
        public static IEnumerable<T> ChangeSequence<T>(this IEnumerable<T> sequence) where T : IOrderable
        {
            // Null gives an empty list. Otherwise the items are materialised and their BlankNumber
            // is set to 1, 2, 3 and so on in their current order, which changes the items
            // themselves.
            if (sequence == null) return new List<T>();

            int n = 0;
            var list = sequence.ToList();
            foreach (T item in list)
            {
                item.BlankNumber = ++n;
            }

            return list;
        }

        public static IEnumerable<T> SortBo2<T>(this IEnumerable<T> collection) where T : IOrderable
        {
            // Null is returned as it is, unlike ChangeSequence.
            if (collection == null) return collection;
            var result = new List<T>();

            // Mash1204 sheets keep their incoming order. All other sheets are sorted by
            // BlankNumber before the Mash1204 sheets are inserted.
            var bo2list = collection.Where(s => s.BlankType == BlankBarcodeType.Mash1204).ToList();
            result = collection.Where(s => s.BlankType != BlankBarcodeType.Mash1204).OrderBy(s => s.BlankNumber).ToList();
            foreach (var item in bo2list)
            {
                // Searches the list being built, so a Mash1204 sheet may also link to a Mash1204
                // sheet inserted before it.
                int idx = result.FindIndex(i => string.Equals(i.Barcode, item.LinkedBarcode));
                // Without a linked sheet the item goes to the end. Sheets linked to the same
                // barcode follow it in their order: A, x1 and x2 both linked to A give A, x1, x2.
                int pos = idx == -1 ? result.Count : idx + 1;
                while (idx != -1 && pos < result.Count && bo2list.Contains(result[pos])) pos++;
                result.Insert(pos, item);
            }

            return result;
        }

        /// <summary>
        /// Bd1800_001 exports as AppealBlank and three Bd13xx subtypes as GVE; any other scan keeps
        /// its own BlankType.
        /// </summary>
        public static BlankBarcodeType GetExportBlankType(this Scan scan)
        {
            switch (scan.BlankSubType)
            {
                case FormStationCodes.Bd1800_001:
                    return BlankBarcodeType.AppealBlank;

                case FormStationCodes.Bd1302:
                case FormStationCodes.Bd13031:
                case FormStationCodes.Bd13033:
                    return BlankBarcodeType.GVE;

                default:
                    return scan.BlankType;
            }
        }

        public static bool IsBackSide(this Scan scan)
        {
            // A null scan or any other subtype is never a back side.
            if (scan?.BlankSubType != FormStationCodes.Bd1800_001) return false;

            // When the DataMatrixCompare flag is set, the QR code prefix decides; otherwise only
            // an exact barcode match counts.
            if (scan.BadFormatType.HasFlag(BadFormatType.DataMatrixCompare))
                return scan.QrCode.StartsWith("1800002");

            return string.Equals(scan.Barcode, "2160000020038");
        }
    }
}
