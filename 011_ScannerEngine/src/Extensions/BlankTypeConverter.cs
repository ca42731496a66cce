/*
 * Maps a blank set type to the barcode types it admits and to the list of forms expected in an
 * auditory.
 */
using System.Collections.Generic;
using Evvetia.Common.Infrastructure.Enums;
using Scheduler.Core.Enums;
using Scheduler.Core.Models;

namespace Scanner.Engine.Extensions
{
    public static class BlankTypeConverter
    {
        /// <summary>
        /// Full admits Ppe and PpeOther; NotRecruitStaff and Calibration admit Ppe alone; any other
        /// set type gets a fixed flag value cast from a number.
        /// </summary>
        public static BlankBarcodeType GetAllowedBlanks(this BlankSetType blankSetType) =>
            blankSetType switch
            {
                BlankSetType.Full => BlankBarcodeType.Ppe |
                                     BlankBarcodeType.PpeOther,
                BlankSetType.NotRecruitStaff => BlankBarcodeType.Ppe,
                BlankSetType.Calibration => BlankBarcodeType.Ppe,
                _ => (BlankBarcodeType)47
            };

        /// <summary>
        /// Always three entries, and only NotRecruitStaff puts ShapePpe instead of Ppe in the first
        /// slot. This is not an extension method.
        /// </summary>
        public static List<FormStationCodes> GetAuditoryForms(BlankSetType blankSetType) =>
            new List<FormStationCodes>
            {
                blankSetType == BlankSetType.NotRecruitStaff ? FormStationCodes.ShapePpe : FormStationCodes.Ppe,
                FormStationCodes.MashIknbrTest,
                FormStationCodes.MashIknbrEtalon
            };
    }
}
